/*
 * Runs the main home screen: a button for each feature opens its view through OpenView, which
 * passes true to Navigation.OpenViewAsync. Some features load data first and open their view in a
 * callback or a later handler: tasks, mails, the mystery shop and multi boss use callbacks,
 * cooking uses __Cook_CookRecord, and friends use __Friend_FansList gated by isGetFriendData. On
 * enable it either re-enters the game on a new day or sends a heartbeat. __User_HeartBeat then
 * updates red dots and opens login or friendly rewards, and __IntoGameSuccess reloads the main
 * scene. RefreshUI shows the helper role's Live2D model, and tapping its areas shows a matching
 * voice line in RoleTalk.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using AVG;

public class HomeView : ViewController
{
    public VELDEBEXButton MoreInfo;
    public Transform MoreInfoImage;
    public VELDEBEXButton Shops;
    public VELDEBEXButton mysteryShopBtn;
	public VELDEBEXButton multyBossBtn;
	public VELDEBEXButton Tasks;
	public VELDEBEXButton Friends;
	public VELDEBEXButton Emails;
	public Transform MoreInfoTrans;
	public VELDEBEXButton DailyActivityBtn;
    public RunText RunningText;
    public TipsBar SuccessTips;
    public TextAutoSize RoleTalk;//点击人物弹出的气泡
    public OperateActivityPage OperateActivityUI;
    public Live2DRole MainRole;
    /// <summary>
    /// True while the more-info panel is out. OnClickMoreInfo moves it to x -550 when true and to
    /// 259 when false, then flips this flag.
    /// </summary>
    bool isextended = true;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.MasterView;
        }
    }
    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.Conflict;
        }
    }

    void Start()
	{
        // Starts the scrolling notice text and initialises UimodulecheckConfig once.
        RunningText.BeginRun(TextConfig.Tr(11900002));
        UimodulecheckConfig.Init();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
		ViewController.Navigation.Bg.Live2D.SetActiveEx(true);
        // On a new server day, stores the current server time first so later enables compare
        // against today. It then re-enters the game as a reconnect. Otherwise it only sends a
        // heartbeat.
        if (GameTimeTool.IsNewDay(GameTimeTool.LastServerTime))
        {
            GameTimeTool.LastServerTime = GameTimeTool.ServerTime();
            PlayerRequest.IntoGame(null, PlayerRequest.UsageScenario.ReconnectInGame);
        }
        else
        {
            HeartBeatRequest.SendHeartBeat(null);
        }
    }

    void Update()
    {
        // Pressing D forces the same re-entry as a new day.
        if (Input.GetKeyDown(KeyCode.D))
        {
            GameTimeTool.LastServerTime = GameTimeTool.ServerTime();
            PlayerRequest.IntoGame(null, PlayerRequest.UsageScenario.ReconnectInGame);
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Hides any leftover talk bubble before the role is drawn again.
        RoleTalk.SetActiveEx(false);
        ViewController.Navigation.Bg.SetLive2d(UserModel<RoleModel, RoleConfig>.Get(PlayerModel.I.helper_id), 240f, true);
        UpdateMysteryShopBtn();
        multyBossBtn.SetActiveEx(OpenModuleConfig.CheckOpenState("MultyBossView"));
        UpdateRedTipState();
    }

    public void OpenLoginReward()
    {
        LoginRewardDataModel loginModel = ModelMgr.GetInstance().GetModel<LoginRewardDataModel>();
        List<LoginRewardPage> pages = loginModel.GetPages();
        // Any page at all marks the home login reward as shown, so __User_HeartBeat will not open
        // it again.
        if (pages.Count > 0)
        {
            loginModel.homeLoginIsOpened = true;
        }
        foreach (LoginRewardPage page in pages)
        {
            // Each queued callback captures its own page, so every LoginRewardView gets a
            // different page.
            LoginRewardPage current = page;
            ViewSequence.I.AddView<LoginRewardView>(ViewHideType.None, (o) => {
                (o as LoginRewardView).PageData = current;
            }, null, true);
        }
        // Runs after queuing the pages, even when there are none.
        AlertHelper.OpenHomeFriendlyReward();
    }

    public void __Store_GoodsRecord()
    {
    }

    public void OnClickZhaoHuan()
    {
        OpenView<LotterySelectView>();
    }
	public void OnClickVELDEBEX()
	{
        VELDEBEXTownHelper.JumpToTown();
	}
	public void OnClickTanSuo()
	{
        // Opens the quest map of the latest next map event, which must exist.
        QuestView.OpenView(MapEventModel.latest_next_event.Config.map_id, 0);
	}
    public void OnClickBianDui()
    {
        OpenView<TeamEditView>();
    }
    public void OnClickRoleList()
    {
        OpenView<RoleListView>();
    }

    void OpenView<T>(Callback_Object callback = null) where T : ViewController
    {
        ViewController.Navigation.OpenViewAsync<T>(true, callback);
    }

    public void OnClickDailyActivity() {
        // Ignores the click while the bubble story view is active.
        if(BubbleAVGView.IsActive()) {
            return;
        }
        //活动界面
        ViewController.Navigation.OpenViewAsync<DailyActivityView>(false, (ret) => {
            (ret as DailyActivityView).SetType(DailyActivityData.ActivityType.All);
        });
    }

    void UpdateDailyActivityBtn() {
        DailyActivityData activityModel = ModelMgr.GetInstance().GetModel<DailyActivityData>();
        DailyActivityBtn.SetActiveEx(activityModel.GetDailyActivities(DailyActivityData.ActivityType.All).Count > 0);
    }

    void __DailyActivity() {
        UpdateDailyActivityBtn();
    }

    void UpdateOperateActivityUI()
    {
        List<ActivityBannerConfig> cfgList = ActivityBannerConfig.GetValidConfigs();
        // Hides the banner area when no config is valid, but still passes the list.
        OperateActivityUI.SetActiveEx(cfgList.Count > 0);
        OperateActivityUI.SetConfig(cfgList, OperateActJumpFrom.Home);
    }
    void __OperateActivity()
    {
        UpdateOperateActivityUI();
    }

    public void OnClickCook() {
        // Opens cooking directly once its data is loaded. Otherwise it only requests the record,
        // and __Cook_CookRecord opens the view.
        if (CookModel.IsInit)
        {
            OpenView<CookingView>();
        }
        else
        {
            CookingRequest.GetRecord();
        }
    }
    public void __Cook_CookRecord()
    {
        OpenView<CookingView>();
    }

    public void OnClickMoreInfo()
    {
        float distance = 259;
        if (isextended)
        {
            distance = -550;
        }
        // The arrow rotates only after the 0.2 s move finishes.
        MoreInfoTrans.DOLocalMoveX(distance, 0.2f, false)
            .onComplete += MoveOver;
        isextended = !isextended;
    }
    public void MoveOver() {
        // Each move turns the arrow a half turn, so it points back after every toggle.
        MoreInfoImage.transform.Rotate(Vector3.back * 180);
    }

	public void OnClickShops()
	{
        OpenView<StoreMainView>();
	}

    public void OnClickMultyBoss()
	{
        // The view opens only after the open data has arrived.
        MultyBossRequest.GetOpenData(() =>
        {
			OpenView<MultyBossView>();
        });
    }


        
    /// <summary>
    /// 记忆抽选界面
    /// </summary>
    public void OnClickMemoryLottery()
    {
        OpenView<MemoryLotteryView>();
    }

    public void OnClickMysteryShop()
    {
        MysteryShopData model = ModelMgr.GetInstance().GetModel<MysteryShopData>();
        // A closed shop ignores the click. An open one loads its items before opening.
        if (model.IsOpen)
        {
            MysteryShopRequest.GetItemList(() =>
            {
                OpenView<MysteryShopView>();
            });
        }
    }

    void UpdateMysteryShopBtn()
    {
        MysteryShopData model = ModelMgr.GetInstance().GetModel<MysteryShopData>();
        mysteryShopBtn.gameObject.SetActiveEx(model.IsOpen);
    }

    void __mystery_Close()
    {
        UpdateMysteryShopBtn();
    }

	public void OnClickTasks()
	{
        // Resets the task tab model before the list arrives. MissionCallBack then opens the list
        // and builds its tabs.
        ModelMgr.GetInstance().GetModel<MissionTabDataModel>().Initialization();
        MissionRequest.GetTaskList(new Callback(MissionCallBack));
	}
	public void MissionCallBack()
	{

        OpenView<MissionListView>((ret) =>
        {
            (ret as MissionListView).CreateTabControl();
        });
	}
    /// <summary>
    /// Set by OnClickFriends so that only the fans-list event after that click opens FriendView.
    /// Clearing it stops later list updates from opening it again.
    /// </summary>
    bool isGetFriendData = false;
	public void OnClickFriends()
	{
        isGetFriendData = true;
        // Clears the friend data before requesting the follow list.
        ModelMgr.GetInstance().GetModel<FriendDataModel>().ResetData();
        FriendRequest.GetFollowList();
	}
    public void __Friend_FansList()
    {
        if (isGetFriendData) {
            isGetFriendData = false;
            OpenView<FriendView>();
        }
    }
	public void OnClickEmails()
	{
        ModelMgr.GetInstance().GetModel<MailDataModel>().Initialization();
        MailRequest.GetMails(OpenMailView);
	}
    public void __Mail_GetMail_1()
    {
    }
    public void OpenMailView(){
        OpenView<MailListView>();
    }

	public void OnClickWareHouse()
    {
        OpenView<WareHouseListView>();
    }
    public void OnClickRoleStory()
    {
        OpenView<RolesStoryView>();
    }
    public void OnClickMerge()
    {
        // Opens the merge view for the building with config id 121003 in material mode.
        OpenView<BuildingMergeView>((ret) => {
            (ret as BuildingMergeView).SetMerge(BuildingModel.GetFromConfigId(121003), MergeType.Material);
        });
    }
    public void OnClickIllustation()
    {
        OpenView<MemoryView>();
    }
	public void OnClickBook()
	{
		OpenView<BookView>();
	}

	public void OnClickBoudoir()
    {
        BoudoirView.Open(false);
    }

	public void OnClickTrump()
	{
        OpenView<TrumpListView>();
	}

    public void OnClickNotice()
    {
        ViewController.Navigation.OpenViewAsync<UINoticeView>();
    }

    public void OnClickHelp()
    {
        ViewController.Navigation.OpenViewAsync<UIHelpView>();
    }

    /// <summary>
    /// 更新界面的红点提醒
    /// </summary>
    void UpdateRedTipState()
    {
        ModelMgr.GetInstance().GetModel<RedDotDataModel>().TriggerHomeRedDot();
    }


    /// <summary>
    /// 公告滚动
    /// </summary>
    /// <param name="o"></param>
    void RefreshRunText(object o)
	{
        Utils.Log(o);
	}
    /// <summary>
    /// 首页刷新
    /// </summary>
    void __User_HeartBeat()
    {
        UpdateRedTipState();
        // Rewards are only offered when no bubble story view exists. An unseen next login reward
        // opens the login pages, which then also run the friendly reward. Otherwise the friendly
        // reward runs directly.
        if (BubbleAVGView.View == null)
        {
            LoginRewardDataModel loginModel = ModelMgr.GetInstance().GetModel<LoginRewardDataModel>();
            if (loginModel.HaveNext() && !loginModel.homeLoginIsOpened)
            {
                OpenLoginReward();
            }
            else
            {
                AlertHelper.OpenHomeFriendlyReward();
            }
        }
    }


    /// <summary>
    /// 回目录
    /// </summary>
    public void __IntoGameSuccess()
    {
        // Reloads the main scene after a successful re-entry into the game.
        NavigateController.SwitchScene<MainScene>(true);
    }


    AudioPlayer helperAudio;
    protected override void OnDestroy()
    {
		base.OnDestroy ();
        // Releases the helper voice if one was kept.
        if (helperAudio != null) {
            helperAudio.SetVoiceDesrtoy();
        }
    }

    public void OnDrawAreaHit(string name)
    {
        var roleData = UserModel<RoleModel, RoleConfig>.Get(PlayerModel.I.helper_id);
        foreach (var item in ConfigModel<RoleVoiceConfig>.Datas)
        {
            // Only the first voice whose role, skin star (adult) and tap area name all match is
            // shown. With no match the bubble stays as it was.
            if(item.Value.role_id == roleData.config_id && item.Value.adult == roleData.skin_star && item.Value.tap == name)
            {
                RoleTalk.gameObject.SetActiveEx(true);
                RoleTalk.SetText(item.Value.text);
                break;
            }
        }
    }

    public void JumpOperateActInfoView(JumpUnit unit)
    {
        // Expects values[0] to be the activity id and values[1] the activity type name.
        if (unit == null || unit.values == null || unit.values.Count == 0)
            return;
        OperateActivityData model = ModelMgr.GetInstance().GetModel<OperateActivityData>();
        int actId = unit.values[0].ToInt();
        // Stores the activity on the model before the jump. An unknown id stops here.
        model.currAct = model.GetActivityById(actId);
        if (model.currAct == null)
            return;
        OperateActivityData.ActType actType = unit.values[1].ToEnum<OperateActivityData.ActType>();
        Utils.Log(actId + "   " + model.currAct.act_id + "   " + actType);
        Singleton<OperateActHelper>.GetInstance().JumpOperateActInfoView(model.currAct, actType, OperateActJumpFrom.Home);
    }
}
