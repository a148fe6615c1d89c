/*
 * Serializable holders for a collection activity: world and player totals, a reward id list, and
 * one donation entry per item id. Each item entry looks up its item config the first time it is
 * asked for and keeps it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CollectActData
{
    public int world_collect_count;
    public int self_collect_count;
    public int world_total_exp;
    public int self_total_exp;
    public int self_cost_exp;
    public int self_cur_exp;
    public int global_level;

    public List<int> reward;

    //<itemid,CollectItemData>
    public Dictionary<int, CollectItemData> items;
}

[Serializable]
public class CollectItemData
{
    public int item_id;
    public int world_num; //总捐赠数
    public int world_level;
    public int self_num; //我的捐赠数

    protected ItemConfig itemConfig;

    /// <summary>
    /// The config is looked up by item_id once and then reused. If the lookup gives null, the next
    /// call looks it up again.
    /// </summary>
    public ItemConfig GetConfig()
    {
        if (itemConfig == null)
        {
            itemConfig = ConfigModel<ItemConfig>.Get(item_id, true);
        }

        return itemConfig;
    }
}
