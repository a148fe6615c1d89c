/*
 * Handles the mystery shop and recharge order requests. The shop list and closing go through
 * MysteryShopData, purchases adjust the item's buyNum locally, and the order endpoints hand their
 * raw response to the caller.
 */
using LitJson;


public class MysteryShopRequest : Request
{
    public static void GetItemList(Callback callback)
    {
        Post("mystery/Shop", null, (json) =>
        {
            MysteryShopData mModel = ModelMgr.GetInstance().GetModel<MysteryShopData>();
            mModel.ParseData(json);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void BuyItem(ShopItemModel itemModel, int count)
    {
        PostData data = new PostData();
        data["id"] = itemModel.goods_id.ToString();
        data["count"] = count.ToString();

        Post("mystery/Buy", data, (json) =>
        {
            // buyNum grows by the requested count on success instead of being read back from the
            // response; buyNum 1 with count 3 gives 4.
            itemModel.buyNum += count;
        });
    }

    public static void CloseShop()
    {
        Post("mystery/Close", null, (json) =>
        {
            MysteryShopData mModel = ModelMgr.GetInstance().GetModel<MysteryShopData>();
            mModel.Disable();
        });
    }

    /// <summary>
    /// Both order methods keep no state and pass the raw response to the callback only when one is
    /// given.
    /// </summary>
    public static void GenerateOrder(string recharge_id, Callback_JsonData callback)
    {
        PostData data = new PostData();
        data["recharge_id"] = recharge_id;
        Post("Order/GenerateOrder", data, (json) =>
        {
            if (callback != null)
            {
                callback(json);
            }
        });
    }

    public static void GetProducts(Callback callback)
    {
        Post("Order/Product", null, (json) =>
        {
            ModelMgr.GetInstance().GetModel<RechargeCommodityDataModel>().ParsePage(json);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void GetOrderStatus(string orderid, Callback_JsonData callback)
    {
        PostData data = new PostData();
        data["order_id"] = orderid;
        Post("Order/OrderStatus", data, (json) =>
        {
            if (callback != null)
            {
                callback(json);
            }
        });
    }
}
