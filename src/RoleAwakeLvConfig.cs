/// <summary>
/// Holds the experience for each awakening level; GetByLv scans all rows for the first matching
/// lv_id, returning null if none matches.
/// </summary>
public class RoleAwakeLvConfig : ConfigModel<RoleAwakeLvConfig>
{
    public int id;
    public int lv_id;
    public int exp;

    public static RoleAwakeLvConfig GetByLv(int awakeLv)
    {
        foreach (var cfg in RoleAwakeLvConfig.Datas.Values)
        {
            if (cfg.lv_id == awakeLv)
            {
                return cfg;
            }
        }

        return null;
    }

    public override void OnCheckLoadEnded()
    {

    }
}
