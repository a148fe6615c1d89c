using LitJson;

/// <summary>
/// A shop's goods (keyed by goods id, one per store row) with the count the player bought; Init
/// makes them from the store table at login. GetRecord's reply is {goods_id: count bought}.
/// Also remembers which shop tag and tab were open, to reopen them after a story.
/// </summary>
public class StoreModel : UserModel<StoreModel, StoreConfig>
{
    private static ShopTag lastTag = ShopTag.gold;
    private static ShopType lastType;
    private static int lastTagValue = (int)ShopTag.gold;

    public int cur;

    /// <summary>
    /// How many more may be bought; -1 when the stock is unlimited.
    /// </summary>
    public int Rest
    {
        get
        {
            if (Config.stock < 0)
            {
                return -1;
            }
            return Config.stock > cur ? Config.stock - cur : 0;
        }
    }

    /// <summary>
    /// The count left as text; empty when unlimited.
    /// </summary>
    public string RestTip
    {
        get { return Rest < 0 ? string.Empty : Rest.ToString(); }
    }

    public static void Init()
    {
        Datas.Clear();
        foreach (StoreConfig config in ConfigModel<StoreConfig>.Datas.Values)
        {
            StoreModel model = new StoreModel();
            model.id = config.goods_id.ToString();
            model.config_id = config.goods_id;
            model.Config = config;
            Datas[model.id] = model;
        }
    }

    public static void UpdateBuyTimes(JsonData record)
    {
        foreach (StoreModel model in Datas.Values)
        {
            JsonData count = JsonField.Get(record, model.id);
            model.cur = count == null ? 0 : count.ToInt();
        }
    }

    public static void SetLastTagAndType(ShopTag tag, ShopType type, int tagValue)
    {
        lastTag = tag;
        lastType = type;
        lastTagValue = tagValue;
    }

    public static void GetLastTagAndType(out ShopTag tag, out ShopType type, out int tagValue)
    {
        tag = lastTag;
        type = lastType;
        tagValue = lastTagValue;
    }

    /// <summary>
    /// An event shop was chosen: its goods are those whose parent_cate_id is its id.
    /// </summary>
    public static void SetCurrentTag(int storeEventId)
    {
        lastTag = ShopTag.activities;
        lastTagValue = storeEventId;
    }
}
