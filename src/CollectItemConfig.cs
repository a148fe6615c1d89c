/*
 * Describes an item collected in an activity. After load it converts the string level map into
 * integer keys, and it offers item and count lookups. OnCheckLoadEnded rebuilds CollectLvDict from
 * CollectLv each time it runs. GetCRUnit hands back one reused unit object per row, so its id and
 * count change on the next call.
 */
using System.Collections.Generic;


public class CollectItemConfig : ConfigModel<CollectItemConfig>
{
    public int id;
    public int collect_item_id;
    public string collect_item_name;
    public int collect_event_id;
    public Reward CollectValue;
    public Dictionary<string, string> CollectLv;

    public Dictionary<int, int> CollectLvDict { get; private set; }


    protected int mKey;
    protected CRUnit mItemUnit = new CRUnit() { type = CRUnit.Type.item };
    protected static ItemConfig mTempItem;


    public static void Reset()
    {
    }


    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (CollectLvDict == null)
            CollectLvDict = new Dictionary<int, int>();
        CollectLvDict.Clear();
        if (CollectLv == null || CollectLv.Count == 0)
            return;
        foreach (KeyValuePair<string, string> pair in CollectLv)
        {
            // Keys and values both go through ToInt; keys that convert to the same integer keep
            // the last value seen.
            mKey = pair.Key.ToInt();
            if (CollectLvDict.ContainsKey(mKey))
                CollectLvDict[mKey] = pair.Value.ToInt();
            else
                CollectLvDict.Add(mKey, pair.Value.ToInt());
        }
    }

    /// <summary>
    /// With no configured unit the item count is returned unchanged; otherwise it is scaled, e.g. 3
    /// items at unit num 5 give 15.
    /// </summary>
    public int GetCollectVaule(int itemNum)
    {
        if (CollectValue == null || CollectValue.Unit == null)
            return itemNum;
        return itemNum * CollectValue.Unit.num;
    }

    public CRUnit GetCRUnit()
    {
        mItemUnit.id = this.collect_item_id;
        mItemUnit.num = (int)ItemModel.GetCount(this.collect_item_id);
        return mItemUnit;
    }

    public ItemConfig GetItem()
    {
        return ItemConfig.Get(this.collect_item_id, true);
    }


    protected static List<CollectItemConfig> mActCollectItems = new List<CollectItemConfig>();

    /// <summary>
    /// For ids of 0 or less this returns the shared static list just emptied, so callers get an
    /// empty list.
    /// </summary>
    public static List<CollectItemConfig> GetItemsBySubActID(int subActID)
    {
        mActCollectItems.Clear();
        if (subActID <= 0)
        {
            return mActCollectItems;
        }
        mActCollectItems = Datas.ConfigListWith((CollectItemConfig c) => c.collect_event_id == subActID);
        return mActCollectItems;
    }

}
