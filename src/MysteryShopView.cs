using System.Collections.Generic;

/// <summary>
/// The mystery shop while it is open (mystery/Shop filled MysteryShopData): one row per goods
/// (Row0, Row1...: name and count; price, bought of stock) whose button opens BuyConfirmView on it
/// (mystery/Buy), and the time left before the shop closes.
/// </summary>
public class MysteryShopView : ViewController
{
    public ListRowCell GoodsRow;
    public UIText TimeText;

    private readonly List<ListRowCell> mGoods = new List<ListRowCell>();
    private MysteryShopData mData;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }

    public override string ViewNameStr
    {
        get { return "MysteryShopView"; }
    }

    protected override void Awake()
    {
        base.Awake();
        mData = ModelMgr.GetInstance().GetModel<MysteryShopData>();
    }

    void Update()
    {
        TimeText.SetText(GameTimeTool.GetCDTimeStr(mData.ShutdownTime - GameTimeTool.ServerTime()));
        if (!mData.IsOpen)
        {
            OnCloseClick();
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<ShopItemModel> items = mData.ItemList;
        ListRowCell.Show(GoodsRow, mGoods, items.Count, OnGoodsClick);
        for (int i = 0; i < items.Count; i++)
        {
            ShopItemModel item = items[i];
            CRUnit cost = item.cost.Unit;
            mGoods[i].Set(item.config.goods_name + " x" + item.reward.Unit.num,
                string.Format("{0} {1}  {2}/{3}", cost.GetName(), cost.num, item.buyNum, item.num), item.buyNum < item.num);
        }
    }

    public void OnGoodsClick(int index)
    {
        ShopItemModel item = mData.ItemList[index];
        Navigation.OpenViewAsync<BuyConfirmView>(false, ret =>
        {
            (ret as BuyConfirmView).SetMysteryItem(item);
        });
    }

    public void __mystery_Buy()
    {
        RefreshUI();
    }
}
