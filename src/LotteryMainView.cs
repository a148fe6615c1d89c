/*
 * Runs the main gacha screen. A page view lists the pools in LotteryModel.LotteryList, and the
 * current pool's actions become buttons cloned from a template. Paging sets mLotteryModel in
 * OnPageChanged; OnPageChengeComplete then rebuilds the buttons, currency, title, probability
 * button and background Live2D. A button tap fills LotteryRequest with the action and opens a cost
 * alert, whose confirm sends the request. The static Index keeps the selected page across
 * refreshes and views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonU3DSDK.Network.API.ILProtocol;
using UnityEngine;
using UnityEngine.UI;

public class LotteryMainView : ViewController
{
	public UIText CurrencyTip;
	public VELDEBEXText Name;
	public VELDEBEXText VELDEBEXTimeText;
	public VELDEBEXText PageIndex;
	public VELDEBEXText FriendlyText;
	public VELDEBEXText TipText;
	public VELDEBEXText FriendlyTextExtra;
	public UIImage CurrencyIcon;
	public UIImage TitleImage;

	public UIImage CurrencyIconExtra;
	public VELDEBEXButton VELDEBEXProbabilityButton;

	public LotteryButtonItem OneLotteryBtn;
	public LotteryButtonItem TenLotteryBtn;
	public LotteryButtonItem OneLotteryBtnExtra;

	public LotteryButtonItem BtnItemTemplate;

	public PageViewController Page;

	public AVG.Live2DRole Live2DRole;
	public RectTransform CurrencyRect;
	public RectTransform CurrencyRectExtra;

	//当前轮换模型
	protected LotteryModel mLotteryModel;
	protected GachaProbConfig mProbConfig;
	/// <summary>
	/// Last selected page, shared by all instances; RefreshUI reopens it through SetModel.
	/// </summary>
	public static int Index = 0;

	/// <summary>
	/// Button pool with the template as its first entry. Clones are only ever added, never removed,
	/// so surplus buttons are hidden instead.
	/// </summary>
	private List<LotteryButtonItem> btnItems = new List<LotteryButtonItem>();

	public override ViewQueue MyViewQueue
	{
		get
		{
			return ViewQueue.NeedCommonView;
		}
	}

	public override AidViewType MyAidType
	{
		get
		{
			return AidViewType.TopLeft;
		}
	}

	public override string ViewNameStr
	{
		get
		{
			return "LotteryMainView";
		}
	}

	protected override void Awake()
	{
		base.Awake();
		btnItems.Add(BtnItemTemplate);
	}

	/// <summary>
	/// Clamps the page to the last pool: with 3 pools, index 5 shows page 2. Index itself keeps the
	/// value as it was passed.
	/// </summary>
	public void SetModel(int index)
	{
		Index = index;
		if (index >= LotteryModel.LotteryList.Count)
		{
			index = LotteryModel.LotteryList.Count - 1;
		}
		mLotteryModel = LotteryModel.LotteryList[index];

		Page.PageCount = LotteryModel.LotteryList.Count;
		Page.SetPageIndex(index);

		CurrencyTip.text = TextConfig.Tr(10400012);
	}

	public override void RefreshUI()
	{
		base.RefreshUI();
		SetModel(Index);
	}

	/// <summary>
	/// Only records the pool and sets the page image; the buttons and currency wait for
	/// OnPageChengeComplete.
	/// </summary>
	public void OnPageChanged(PageViewCell cell, int index)
	{
		Index = index;
		mLotteryModel = LotteryModel.LotteryList[index];
		(cell as LotteryMainPageCell).Bg.spriteInfo = mLotteryModel.Config.GetPageIcon();
	}

	public void OnPageChengeComplete()
	{
		CreateBtns();
		UpdateBtns();
		if (mLotteryModel.Config.gacha_prob_id == -1)
		{
			VELDEBEXProbabilityButton.SetActiveEx(false);
		}
		else
		{
			mProbConfig = ConfigModel<GachaProbConfig>.Get(mLotteryModel.Config.gacha_prob_id);
            VELDEBEXProbabilityButton.SetActiveEx(mProbConfig != null);
		}
		// The currency display uses the cost unit of the first action. For faith, the extra count
		// is taken before the type switches to faith_free. The extra icon, the main count and the
		// main icon all use the faith_free unit after the switch.
		GachaActionConfig config = mLotteryModel.actions[0];
		CRUnit unit = config.Cost.Unit;
		if (unit.type == CRUnit.Type.faith)
		{
			unit = CRUnit.CopyUnit(unit);
			CurrencyRectExtra.SetActiveEx(true);
			FriendlyTextExtra.SetText(unit.GetMax().ToString());
			unit.type = CRUnit.Type.faith_free;
			CurrencyIconExtra.spriteInfo = unit.GetSmallIcon();
		}
		else
		{
			CurrencyRectExtra.SetActiveEx(false);
		}
		FriendlyText.SetText(unit.GetMax().ToString());
		CurrencyIcon.spriteInfo = unit.GetSmallIcon();
		// An empty title_image_name hides the parent of the title image.
		if (string.IsNullOrEmpty(mLotteryModel.Config.title_image_name))
		{
			TitleImage.transform.parent.SetActiveEx(false);
		}
		else
		{
			TitleImage.transform.parent.SetActiveEx(true);
			TitleImage.spriteInfo = mLotteryModel.Config.GetTitleIcon();
			TitleImage.SetNativeSize();
		}
		SetLive2D(true);
	}

	/// <summary>
	/// Clones the template until there is one button per action: with 1 button and 3 actions it
	/// adds 2. GrayColor is removed from the template first, so the clones don't carry it.
	/// </summary>
	private void CreateBtns()
	{
		int count = mLotteryModel.actions.Count;
		for (int i = btnItems.Count; i < count; i++)
		{
			GrayColor gray = BtnItemTemplate.GetComponent<GrayColor>();
			if (gray)
			{
				Destroy(gray);
			}
			LotteryButtonItem cell = Instantiate(BtnItemTemplate, BtnItemTemplate.transform.parent);
			cell.transform.SetAsLastSibling();
			btnItems.Add(cell);
		}
	}

	/// <summary>
	/// An action shows as exhausted when it has a positive max_action_num and LotteryUsed holds a
	/// count at or above that limit. A max of 1 with 1 use disables it; a max of 0 never does.
	/// </summary>
	private void UpdateBtns()
	{
		int count = mLotteryModel.actions.Count;
		for (int i = 0; i < btnItems.Count; i++)
		{
			if (i < count)
			{
				btnItems[i].SetActiveEx(true);
				GachaActionConfig action_config = mLotteryModel.actions[i];
				btnItems[i].SetModel(action_config, action_config.max_action_num > 0 && LotteryModel.LotteryUsed.ContainsKey(action_config.action_id) && LotteryModel.LotteryUsed[action_config.action_id] >= action_config.max_action_num);
			}
			else
			{
				btnItems[i].SetActiveEx(false);
			}
		}
	}

	/// <summary>
	/// Maps the tapped button to the action at the same index in the pool on Page.PageIndex. It
	/// stores that action in LotteryRequest before any alert opens. A daily-limited action adds a
	/// note to the alert.
	/// </summary>
	public void OnClickActionBtn(LotteryButtonItem item)
	{
		int index = btnItems.IndexOf(item);
		LotteryModel lottery_model = LotteryModel.LotteryList[Page.PageIndex];
		GachaActionConfig action_cfg = lottery_model.actions[index];
		var type = action_cfg.GetCost();
		LotteryRequest.action_id = action_cfg.action_id;
		LotteryRequest.action_config = action_cfg;
		int num = action_cfg.GetPoolNum();
		String p = null;
		var max_num = action_cfg.max_action_num;
		if (max_num > 0 && action_cfg.num_refresh_type == (int)GachaActionConfig.LimitRefreshType.DAY)
		{
			p = TextConfig.Tr(11900032);
		}
		// ItemAndFaith pays with Cost0 through OpenUsedCost, and Faith pays with Cost through
		// OpenUsedCostAndBuy. Only pool sizes 1 and 10 open an alert; an unknown cost type shows a
		// message instead.
		if (type == (int)LotteryModel.CostType.ItemAndFaith)
		{
			if (num == 1)
			{
				AlertHelper.OpenUsedCost(TextConfig.Tr(10101004), TextConfig.Tr(10102004), action_cfg.Cost0, () => {
					LotteryRequest.Get1ByItem();
				}, p);
			}
			else if (num == 10)
			{
                AlertHelper.OpenUsedCost(TextConfig.Tr(10101004), TextConfig.Tr(10102005), action_cfg.Cost0, () => {
                    LotteryRequest.Get10ByItem();
                }, p);
			}
		}
		else if (type == (int)LotteryModel.CostType.Faith)
		{
			if (num == 1)
			{

                AlertHelper.OpenUsedCostAndBuy(TextConfig.Tr(10101004), TextConfig.Tr(10102004), action_cfg.Cost, () => {
                    LotteryRequest.Get1();
                }, p);
			}
			else if (num == 10)
			{
                AlertHelper.OpenUsedCostAndBuy(TextConfig.Tr(10101004), TextConfig.Tr(10102005), action_cfg.Cost, () => {
                    LotteryRequest.Get10();
                }, p);
			}
		}
		else
		{
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200027));
		}

	}


	/// <summary>
	/// The four __Lottery_ handlers are identical: each marks the switch as main-to-lottery and
	/// loads LotteryScene.
	/// </summary>
	public void __Lottery_GetOne()
	{
        NavigateController.SwitchState = SceneSwitchState.MainToLottery;
        NavigateController.SwitchScene<LotteryScene>(true);
	}

	public void __Lottery_GetOneByItem()
	{
        NavigateController.SwitchState = SceneSwitchState.MainToLottery;
		NavigateController.SwitchScene<LotteryScene>(true);
	}

	public void __Lottery_GetTen()
	{
        NavigateController.SwitchState = SceneSwitchState.MainToLottery;
        NavigateController.SwitchScene<LotteryScene>(true);
	}

	public void __Lottery_GetTenByItem()
	{
        NavigateController.SwitchState = SceneSwitchState.MainToLottery;
		NavigateController.SwitchScene<LotteryScene>(true);
	}

	public void OnPageLeft()
	{
		Page.MovePage(false);
	}

	public void OnPageRight()
	{
		Page.MovePage(true);
	}

	/// <summary>
	/// Picks a random skin from the pool's SkinInfos for the navigation background. A pool without
	/// skins falls back to the skin of the player's helper role. Both cases use offset -275 on the
	/// BG layer at order 1.
	/// </summary>
	public void SetLive2D(bool show)
	{
		if (show)
		{
			Live2DRole.gameObject.SetActiveEx(true);
			if (mLotteryModel != null && mLotteryModel.Config.SkinInfos.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, mLotteryModel.Config.SkinInfos.Count);
				SkinInfo info = mLotteryModel.Config.SkinInfos[index];
				ViewController.Navigation.Bg.SetLive2d(ConfigModel<SkinConfig>.Get(info.SkinID), info.Star, -275, false, "BG", 1);
			}
			else
			{
                var helper_model = UserModel<RoleModel, RoleConfig>.Get(PlayerModel.I.helper_id);
                ViewController.Navigation.Bg.SetLive2d(helper_model.skin, helper_model.skin_star, -275, false, "BG", 1);
			}
		}
		else
		{
			Live2DRole.gameObject.SetActiveEx(false);
		}
	}

	/// <summary>
	/// Does nothing until OnPageChengeComplete has found a probability config. The config is handed
	/// to the view once it has opened.
	/// </summary>
	public void OnLotteryProbabilityClick()
	{
		if (mProbConfig != null)
		{
			ViewController.Navigation.OpenViewAsync<LotteryProbabilityView>(false, (ret) =>
			{
				var view = ret as LotteryProbabilityView;
				view.SetConfig(mProbConfig);
			});
		}
	}

	public void OnGoHomeClick()
	{
		ViewController.Navigation.SwitchView<HomeView>();
	}
}
