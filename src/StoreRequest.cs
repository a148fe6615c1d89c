/*
 * Sends shop, FaithToAp and business requests and updates the local store and business models from
 * the replies. GetBusiness can post a manual refresh, whose reply nests the data under business.
 * It can instead post a plain fetch, whose reply goes straight to UpdateBusiness. Both end in the
 * same rebuild of the business list.
 */
using LitJson;
using UnityEngine;
using System.Collections;

/// <summary>
/// 商店数据请求
/// </summary>
public class StoreRequest : Request
{
	public StoreRequest()
	{

	}

	//--------------Item Buy
	public static void StoreBuy(string goods_id , int num)
	{
		PostData data = new PostData();
		data.Add("goods_id", goods_id);
		data.Add("num",num.ToString());
		Request.Post("Store/BuyGoods" , data , delegate (JsonData o) 
		{
            // cur grows by the num sent, not by a value read back: cur 2 and num 3 gives 5.
            UserModel<StoreModel, StoreConfig>.Get(goods_id).cur += num;
		},false);
	}

	public static void BuySuccess(JsonData data)
	{
    }

	public static void FaithToAp(int type)
	{
		PostData data = new PostData();
		data["type"] = type.ToString();
		Request.Post("User/FaithToAp" , data ,delegate (JsonData json) {
			// Only type 3 adds to ApBuyTimes.
			if(type==3)
			{
				PlayerModel.I.ApBuyTimes ++;
			}
		}, false);
	}

    public static void GetRecord(Callback callback = null)
    {
        Request.Post("Store/GoodsRecord", null, delegate (JsonData ret) 
        {
			StoreModel.UpdateBuyTimes(ret);
            if (callback != null) callback();
        }, false);
    }


    #region 商会
    public static void GetBusiness(bool refresh)
    {
        if (refresh)
        {
            //手动刷新
            Request.Post("business/FlushObject", null, delegate (JsonData json)
            {
                UpdateBusiness(json["business"]);
            }, false);
            return;
        }
        Request.Post("business/BusinessObject", null, UpdateBusiness, false);
    }

    /// <summary>
    /// next_fresh_date is always read, and fresh_cost only when present, so a missing fresh_cost
    /// keeps the old one. Datas is cleared before objects is checked, so an array there leaves the
    /// list empty. Otherwise each key becomes a BusinessModel with cost, reward and flag.
    /// </summary>
    private static void UpdateBusiness(JsonData json)
    {
        ModelMgr.GetInstance().GetModel<BusinessDataModel>().next_fresh_date = json["next_fresh_date"].ToInt();
        if (json["fresh_cost"] != null)
            ModelMgr.GetInstance().GetModel<BusinessDataModel>().fresh_cost = JsonMapper.ToObject<Cost>(json["fresh_cost"].ToJson());
        UserModel<BusinessModel, StoreConfig>.Datas.Clear();
        JsonData datalist = json["objects"];
        if (datalist.IsArray)
        {
            return;
        }
        System.Collections.Generic.IDictionary<string, JsonData> dic = datalist.ToObject();
        foreach (System.Collections.Generic.KeyValuePair<string, JsonData> kv in dic)
        {
            BusinessModel bd = new BusinessModel();
            bd.cost = JsonMapper.ToObject<Cost>(kv.Value["cost"].ToJson());
            bd.reward = JsonMapper.ToObject<Reward>(kv.Value["reward"].ToJson());
            bd.flag = kv.Value["flag"].ToInt();
            bd.id = kv.Key;
            UserModel<BusinessModel, StoreConfig>.Datas[kv.Key] = bd;
        }
    }

    public static void BusinessExchanged(string item_id)
    {
        PostData data = new PostData();
        data["item_id"] = item_id;
        Request.Post("business/ExchangeObject", data, delegate (JsonData json)
        {
            // Marks the exchanged entry with flag 1 locally, looked up by the item_id that was
            // sent.
            UserModel<BusinessModel, StoreConfig>.Datas[item_id].flag = 1;
        }, false);
    }

    #endregion
}
