/// <summary>
/// A row of table town_talk; no code reads more than its id.
/// </summary>
public class TownTalkConfig : ConfigModel<TownTalkConfig>
{
    public int id;
}
