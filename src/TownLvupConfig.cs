/// <summary>
/// A town level (town_id): how many roles may stay in town, and what the next level costs.
/// </summary>
public class TownLvupConfig : ConfigModel<TownLvupConfig>
{
    public int town_id;
    public int role_stay;
    public Cost Cost;
}
