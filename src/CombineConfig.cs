/*
 * Groups combine rows by build_id into a static index as each row finishes loading, so GetMerges
 * can return every row for a building in load order. Reset must run before a reload, or rows are
 * added twice.
 */
using System.Collections.Generic;

public class CombineConfig : ConfigModel<CombineConfig>
{
    /*协作ID*/
    public int id;
    /*类型*/
    public int type;
    /*装饰物id*/
    public int build_id;
    /*建筑等级*/
    public int build_lv;
    /*道具消耗*/
    public Cost ItemCost;
    /*额外消耗*/
    public Cost ExtraCost;
    /*奖励*/
    public Reward Reward;
    /*每日次数限制*/
    public int day_limit;
    /*总共次数限制*/
    public int total_limit;

    private static Dictionary<int, List<CombineConfig>> BuildingCombines = new Dictionary<int, List<CombineConfig>>();

    public static void Reset()
    {
        BuildingCombines.Clear();
    }

    public bool openState { get; set; }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!BuildingCombines.ContainsKey(build_id))
        {
            BuildingCombines.Add(build_id, new List<CombineConfig>());
        }
        BuildingCombines[build_id].Add(this);
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, and null for a building that has no rows.
    /// </summary>
    public static List<CombineConfig> GetMerges(int building_id)
    {
        if (BuildingCombines.ContainsKey(building_id))
        {
            return BuildingCombines[building_id];
        }
        return null;
    }

}
