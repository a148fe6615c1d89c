/*
 * Tracks the mystery shop's closing time, open state and goods from server JSON. ParseData
 * rebuilds the goods list with one ShopItemModel per key under items. UpdateOpen and Disable
 * switch the shop on or off and start or stop MysteryShopTime.
 */
using System.Collections.Generic;
using LitJson;

public class ShopItemModel
{
	public int goods_id;
	public int num;
	public Reward reward;
	public Cost cost;
	public int buyNum;
	public MysteryStoreConfig config;

	/// <summary>
	/// goods_id must already be set, because the store config is looked up by it;
	/// MysteryShopData.ParseData assigns it before calling this.
	/// </summary>
	public void ParseData(JsonData json)
	{
		num = json["num"].ToInt();
		buyNum = json["buyNum"].ToInt();
		config = ConfigModel<MysteryStoreConfig>.Get(goods_id);
		reward = JsonMapper.ToObject<Reward>(json["reward"].ToJson());
		cost = JsonMapper.ToObject<Cost>(json["cost"].ToJson());
	}
}

public class MysteryShopData : BaseDataModel
{	
	public int ShutdownTime { get; private set; }
	public bool IsOpen { get; private set; }
	public bool ShowTrader { get; private set; }
	
	private List<ShopItemModel> _itemList = new List<ShopItemModel>();
	public List<ShopItemModel> ItemList
	{
		get { return _itemList; }
	}

	public void ParseData(JsonData json)
	{
		ShutdownTime = json["shutdownTime"].ToInt();
		JsonData items = json["items"];
		var keys = items.Keys;
		_itemList.Clear();
		foreach (string key in keys)
		{
			var model = new ShopItemModel();
			model.goods_id = int.Parse(key);
			model.ParseData(items[key]);
			_itemList.Add(model);
		}
	}

	public void UpdateOpen(JsonData json, bool showTrader = false)
	{
		var time = json.ToInt();
		// A time of zero or less leaves every state unchanged, so the shop stays as it was.
		if (time > 0)
		{
			ShutdownTime = time;
			IsOpen = true;
			ShowTrader = showTrader;
			MysteryShopTime.Instance.Init();
		}
	}

	public void Disable()
	{
		IsOpen = false;
		MysteryShopTime.Instance.Stop();
	}

	public void ShowTraderFinished()
	{
		ShowTrader = false;
	}
	
	/// <summary>
	/// 是否有可购买的商品
	/// </summary>
	public bool HaveCanBuyItem()
	{
		foreach (var item in _itemList)
		{
			// An item counts as buyable while num exceeds buyNum: num 3 with buyNum 2 is buyable,
			// num 3 with buyNum 3 is not.
			if (item.num > item.buyNum)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 是否要提示神秘商店功能开启
	/// </summary>
	public bool ShowSystemEnableTip()
	{
		var isShow = LocalData.GetInt(LocalDataType.MysteryShopSystemEnabled, PlayerModel.I.user_id);
		// Returns true at most once, because switching the stored status to Open makes every later
		// call return false.
		if (isShow == (int) TipsStatus.Close && ConfigModel<GameConfigConfig>.User.MysteryShopOpen.CanEnter())
		{
			LocalData.SetInt(LocalDataType.MysteryShopSystemEnabled, PlayerModel.I.user_id, (int) TipsStatus.Open);
			return true;
		}
		return false;
	}
}
