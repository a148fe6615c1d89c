/// <summary>
/// A row of table town_build_mask; no code reads more than its id.
/// </summary>
public class TownBuildMaskConfig : ConfigModel<TownBuildMaskConfig>
{
    public int id;
}
