/// <summary>
/// What a trump of a rarity gains at one upgrade level: flat stats and rates in thousandths.
/// </summary>
public class TrumpBupConfig : ConfigModel<TrumpBupConfig>
{
    public int id;
    public int rarity;
    public int level;
    public int hp_up;
    public int hp_rate;
    public int attack_up;
    public int attack_rate;
    public int speed_up;
    public int speed_rate;
}
