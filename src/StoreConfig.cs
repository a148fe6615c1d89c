/// <summary>
/// A shop's goods: what one purchase gives (Reward) for what (Cost), under a tag (parent_cate_id,
/// a ShopTag) and a tab (cate_id, a ShopType). stock below 0 is unlimited; a stock that refreshes
/// (stock_refresh_type above 0) stays listed when sold out.
/// </summary>
public class StoreConfig : ConfigModel<StoreConfig>
{
    public int goods_id;
    public int parent_cate_id;
    public int cate_id;
    public int sort;
    public int enabled;
    public int stock;
    public int stock_refresh_type;
    public Reward Reward;
    public Cost Cost;
    public Condition Condition;
}
