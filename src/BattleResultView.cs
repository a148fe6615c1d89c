/*
 * Drives the post-battle result screen across two pages: page 1 animates player and role
 * experience, and page 2 opens the reward items. Start lays out one role cell per user and shows
 * the old level and experience from BattleECS.ECS.Reward. It may open a battle bubble dialogue and
 * return early. The status field moves through ExpAnim, WaitNext, RewardAnim and None, and the
 * skip, next and last buttons act on it. OnUserExpPlaying animates the player's gain and then asks
 * every role cell to play. Once every cell has played, the item table loads; the next click slides
 * to page 2, opens the boxes, and finally shows the exit, back and again-battle buttons.
 */
using BattleECS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算类
/// </summary>
public class BattleResultView : ViewController {
    public GameObject Page1, Page2, PageRoot;
    public UIImage VELDEBEXButton;       //跳过按钮
    public GameObject NextBtn;      //page1->page2
    public GameObject LastBtn;      //page2->page1  退出页面
    public GameObject ExitBtn;      //退出本次战斗

    public VELDEBEXButton VELDEBEXStatisticsButton;       //统计按钮
    public VELDEBEXButton VELDEBEXAgainButton;            //再次战斗按钮

    public CellGridContent ItemTable; //page2展示的物品

    public List<BattleResultRoleCell> RoleCells = new List<BattleResultRoleCell>();

    public UIText Level;                    //玩家等级
    public UIText ExpAdd;                   //经验增加 +nnnn
    public UIText NextLevelExp;             //升级所需经验
    public MaskSlider Slider;

    public UIText GoldAdd;                  //金币增加
    public UIText SoulAdd;                  //勇者印记增加
    public UIImage OtherIcon;               //改善奖励icon
    public UIText OtherAdd;                 //改善奖励value

    protected FriendDataModel mFriendDataModel;

    /// <summary>
    /// Decides what the skip button does. It only moves forward: ExpAnim, then WaitNext, then
    /// RewardAnim, then None.
    /// </summary>
    enum Status : int {
        ExpAnim = 0,    //经验条等动画
        WaitNext = 1,   //经验条动画播放结束，等待用户点击下一步
        RewardAnim = 2, //奖励条动画
        None = 3,       //动画结束
    }
    //当前状态
    private Status status;

    public override ViewQueue MyViewQueue {
        get {
            return ViewQueue.ViewPage;
        }
    }

    protected override void Awake() {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }
    void Start() {
        // Entry keys are taken to start at 1, so c = key - 1 is the cell slot. Slot 0 reuses the
        // template cell, and every other slot gets a clone under the same parent. Setting
        // RoleCells[c] needs the list to already hold at least c + 1 entries, because the List
        // indexer throws on an out-of-range set.
        foreach(var i in BattleECS.ECS.EntityManager.users) {
            GameObject g;
            int c = i.Key - 1;
            if(c != 0) {
                //修正一下位置。。。
                g = GameObject.Instantiate(RoleCells[0].gameObject, RoleCells[0].transform.parent);
                RoleCells[c] = g.GetComponent<BattleResultRoleCell>();
            } else {
                g = RoleCells[0].gameObject;
            }
            g.gameObject.SetActiveEx(true);
            RoleCells[c].ResultView = this;
            // Lays cells out three per row. The x value is (c % 3 - 1) * 320, giving -320, 0 or
            // 320; the first row sits at y 80 and later rows at -80. For example, key 5 gives c =
            // 4, which lands at (0, -80).
            g.transform.localPosition = new Vector3((c % 3 - 1) * 320, c / 3 == 0 ? 80 : -80, 0);
            RoleCells[c].SetUnitData(i.Value);
        }
        Request.SendMessage("BattleResultViewOpen", "__");

        status = Status.ExpAnim;
        ExpAdd.text = "+0";
        Level.text = BattleECS.ECS.Reward.oldlevel.ToString();
        var lv = ConfigModel<UserLvupConfig>.Get(BattleECS.ECS.Reward.oldlevel);

        // The bar starts at the pre-battle fraction of the old level: oldexp 300 against a level
        // requirement of 1200 fills 0.25.
        Slider.SetFillAmount((float)(BattleECS.ECS.Reward.oldexp) / (float)lv.exp);
        // If no config row exists for the level after the player's current one, both the
        // remaining-exp number and its sibling "Text" label are hidden.
        if(ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level + 1, false) == null) {
            var m = NextLevelExp.transform.parent.Find("Text");
            m.gameObject.SetActiveEx(false);
            NextLevelExp.gameObject.SetActiveEx(false);
        }
        // When the first type-3 talk entry matches this wave, the bubble dialogue opens and Start
        // returns. Hiding the two buttons and the mystery-shop tip below are then skipped.
        foreach(var i in ConfigModel<BattleTalkConfig>.Datas) {
            if(i.Value.wave_id == BattleECS.ECS.Stage.currentBattleConfig.wave_id && i.Value.type == 3) {
                BubbleAVGView.BattleOpen(i.Value);
                return;
            }
        }

        // These stay hidden until SetAgainState decides whether to show them at the end of the
        // reward animation.
        VELDEBEXStatisticsButton.SetActiveEx(false);
        VELDEBEXAgainButton.SetActiveEx(false);

        var mystery = ModelMgr.GetInstance().GetModel<MysteryShopData>();
        if(mystery.ShowSystemEnableTip()) {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200074));
        }

    }

    //播放用户与角色解析
    void PlayUserExp() {
        StartCoroutine(OnUserExpPlaying());
    }
    /// <summary>
    /// 当用户经验播放结束
    /// </summary>
    void OnUserExpChangeFinished() {
        PlayRoleExp();
    }

    void PlayRoleExp() {
        for(int i = 0; i < RoleCells.Count; i++) {
            if(RoleCells[i] != null) {
                RoleCells[i].PlayRoleExp();
            }
        }
    }

    /// <summary>
    /// 当用户经验与角色经验都播放结束
    /// </summary>
    public void OnRoleExpChangeFinished() {
        // Returns early while any non-null cell has not finished. Only a call made after every
        // non-null cell reports Played moves the screen to WaitNext and fills the item table.
        for(int i = 0; i < RoleCells.Count; i++) {
            if(RoleCells[i] != null) {
                if(!RoleCells[i].Played) return;
            }
        }
        status = Status.WaitNext;
        ItemTable.Reload(BattleECS.ECS.Reward.items);
    }



    public void PlayRewardGet() {
        status = Status.RewardAnim;

        var cells = ItemTable.GetUsedCells();
        // Sorts ascending by Index so that the position passed to OnPlayOpenBox follows table
        // order rather than the order of GetUsedCells.
        cells.Sort(delegate (TableViewCell a, TableViewCell b) { return a.Index - b.Index; });
        for(int i = 0; i < cells.Count; i++) {
            (cells[i] as BattleResultItemCell).OnPlayOpenBox(i);
        }

        StartCoroutine(OnPlayRewardGetEnded(cells.Count));


    }
    IEnumerator OnPlayRewardGetEnded(int count) {
        // Allows 1.2 seconds per opened item; five items wait 6 seconds, and an empty table ends
        // at once.
        yield return new UnityEngine.WaitForSeconds(count * 1.2f);
        ExitBtn.SetActiveEx(true);
        LastBtn.SetActiveEx(true);
        SetAgainState();
        status = Status.None;
        VELDEBEXButton.enabled = false;
    }

    public void PlayRewardGetSkip() {
        // Stops the pending OnPlayRewardGetEnded and any other coroutine on this behaviour, then
        // applies the same end state at once.
        StopAllCoroutines();
        var g = ItemTable.GetUsedCells();
        for(int i = 0; i < g.Count; i++) (g[i] as BattleResultItemCell).PlayOpenSkip();
        ExitBtn.SetActiveEx(true);
        LastBtn.SetActiveEx(true);
        SetAgainState();
        status = Status.None;
        VELDEBEXButton.enabled = false;
    }

    public void OnSkipClick() {
        // During ExpAnim, including the page slide, skip is ignored. WaitNext behaves like the
        // next button, and RewardAnim jumps straight to the final reward state.
        switch(status) {
            case Status.ExpAnim:
                break;
            case Status.WaitNext:
                OnNextClick();
                break;
            case Status.RewardAnim:
                StopAllCoroutines();
                PlayRewardGetSkip();
                break;
            case Status.None:
                break;
        }
    }

    public void OnNextClick() {
        NextBtn.SetActiveEx(false);
        if(status == Status.WaitNext) {
            // Skip is ignored while the page slides; PlayRewardGet sets RewardAnim afterwards.
            status = Status.ExpAnim;
            OnShowEffectNext();
        } else if(status == Status.None) {
            // Once rewards have finished, moving forward only slides the pages back and does not
            // replay the box opening.
            OnActionNext();
        }
    }
    /// <summary>
    /// Slides Page1 up to y 375 and Page2 to the origin over 0.3 seconds. The box opening starts
    /// only in Page2's onEnd, after the slide.
    /// </summary>
    void OnShowEffectNext() {
        var act1 = new AVG.ActMoveTo();
        act1.end = new Vector3(0, 375);
        act1.time = 0.3f;
        act1.run(Page1);

        var act2 = new AVG.ActMoveTo();
        act2.end = Vector3.zero;
        act2.time = 0.3f;
        act2.onEnd = delegate () {
            LastBtn.SetActiveEx(false);
            NextBtn.SetActiveEx(false);
            PlayRewardGet();
        };
        act2.run(Page2);
    }

    void OnActionNext() {
        var act1 = new AVG.ActMoveTo();
        act1.end = new Vector3(0, 375);
        act1.time = 0.3f;
        act1.run(Page1);

        var act2 = new AVG.ActMoveTo();
        act2.end = Vector3.zero;
        act2.time = 0.3f;
        act2.onEnd = delegate () {
            LastBtn.SetActiveEx(true);
            NextBtn.SetActiveEx(false);
        };
        act2.run(Page2);
    }

    /// <summary>
    /// Reverses the slide: Page1 goes back to the origin and Page2 drops to y -375. Both buttons
    /// are hidden immediately, so they cannot be pressed mid-slide, and the next button returns
    /// when the slide ends.
    /// </summary>
    public void OnLastClick() {
        var act1 = new AVG.ActMoveTo();
        act1.end = Vector3.zero;
        act1.time = 0.3f;
        act1.run(Page1);

        var act2 = new AVG.ActMoveTo();
        act2.time = 0.3f;
        act2.end = new Vector3(0, -375);
        act2.onEnd = delegate () {
            LastBtn.SetActiveEx(false);
            NextBtn.SetActiveEx(true);
        };
        act2.run(Page2);
        LastBtn.SetActiveEx(false);
        NextBtn.SetActiveEx(false);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell) {

    }

    void OnClickResourceIcon(object data) {
        // The clicked icon's Index selects the reward item. An empty or null reward list returns
        // before any lookup.
        int i = (data as ResourceIcon).Index;
        if(BattleECS.ECS.Reward.items == null || BattleECS.ECS.Reward.items.Count <= 0)
            return;
        //刷新信息界面
        CommonInfoViewHelper.OpenAssetInfoView(BattleECS.ECS.Reward.items[i]);
    }

    public int OnCellCountGet(TableViewController table) {
        return BattleECS.ECS.Reward.items.Count;
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index) {
        return BattleResultItemCell.CellSize;
    }

    public void OnCellUpdate(TableViewCell cell, object data) {
        var c = cell as BattleResultItemCell;
        c.SetCRUnit(data as CRUnit);
        // Cells are bound to their item but left inactive, so nothing shows before the box-opening
        // step.
        c.gameObject.SetActiveEx(false);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell) {
    }
    /// <summary>
    /// 去地图上
    /// </summary>
    public void __Quest_Map() {
        // A follow prompt appears only when the battle was entered from a quest, a helper was
        // used, that helper is a stranger or a fan, and the follow count is below the limit. Every
        // other case goes straight to __Friend_Follow.
        if (NavigateController.SwitchState == SceneSwitchState.QuestToBattle
            || NavigateController.SwitchState == SceneSwitchState.QuestToAvgToBattle)
        {
            if (QuestRequest.Helper != null)
            {
                if ((int)QuestRequest.Helper.friendType == (int)FriendRelation.Stranger
                    || QuestRequest.Helper.friendType == FriendRelation.Fans)
                {
                    //no frined
                    if (mFriendDataModel.FollowCount < mFriendDataModel.FollowMaxNum)
                    {
                        AlertHelper.Ask(TextConfig.Tr(10102015, QuestRequest.Helper.nickname),
                        () => {
                            // Checks the limit again inside the confirm callback, so the count is
                            // read when the player answers rather than when the prompt opened.
                            if (mFriendDataModel.FollowMaxNum <= mFriendDataModel.FollowCount)
                            {
                                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200028)); //关注的名额不够
                            }
                            else {
                                FriendRequest.FollowFromHelper(QuestRequest.Helper);
                            }
                        }, () => {
                            __Friend_Follow();
                        }, TextConfig.Tr(10101003));
                        // Returning here keeps the __Friend_Follow call below from running while
                        // the prompt is still open.
                        return;
                    }
                }
            }
        }
        __Friend_Follow();
    }

    /// <summary>
    /// 退出本次战斗
    /// </summary>
    public void OnQuitClick() {
        // For a quest battle, the marker moves past the newest event before the map is requested.
        // Activity maps compare against the activity fields, and other maps compare against the
        // normal ones. Boss and world-boss battles go back to MainScene, encounters request the
        // map only, and any other battle type does nothing.
        if(BattleHelper.Type == BattleHelper.BattleType.QuestBattle) {
            //最新事件后移
            MapType map_type = (MapType)ConfigModel<MapConfig>.Get(MapEventModel.last_map_id).map_type;
            if(map_type == MapType.Activity) {
                if(MapEventModel.last_event_id == MapEventModel.act_latest_event_id) {
                    MapEventModel.last_event_id = MapEventModel.act_latest_next_event.id.ToInt();
                }
            } else if(MapEventModel.last_event_id == MapEventModel.latest_event_id) {
                MapEventModel.last_event_id = MapEventModel.latest_next_event.id.ToInt();
            }

            QuestRequest.GetMapInfo(MapEventModel.last_map_id);
        } else if(BattleHelper.Type == BattleHelper.BattleType.BossActivityBattle) {
            //活动也是直接切换场景
            NavigateController.SwitchScene<MainScene>();
        } else if(BattleHelper.Type == BattleHelper.BattleType.WorldBossActBattle) {
            NavigateController.SwitchScene<MainScene>();
        } else if(BattleHelper.Type == BattleHelper.BattleType.EncounterBattle) {
            QuestRequest.GetMapInfo(MapEventModel.last_map_id);
        }
    }


    void SetAgainState() {
        //是否显示战斗统计
        VELDEBEXStatisticsButton.SetActiveEx(BattleHelper.RepeatBattle < 0);
        //是否显示再次战斗按钮
        if(BattleHelper.Type == BattleHelper.BattleType.QuestBattle) {
            VELDEBEXAgainButton.SetActiveEx(QuestRequest.BattleCfg.CanAgainBattle);
            QuestRequest.BattleEventModel = UserModel<MapEventModel, MapEventConfig>.Get(QuestRequest.BattleCfg.event_id.ToString());
            // Counts this finish on the event model. The increment runs once per SetAgainState
            // call, and the enabled state is read from the model after it.
            QuestRequest.BattleEventModel.FinishCount++;
            VELDEBEXAgainButton.SetEnabled(QuestRequest.BattleEventModel.CanAgainBattle);
            // During repeat battles the again button stays hidden, whatever the config allows.
            if (BattleHelper.RepeatBattle >= 0)
            {
                VELDEBEXAgainButton.SetActiveEx(false);
            }
        }
    }

    /// <summary>
    /// 战斗统计详情
    /// </summary>
    public void OnBattleStatisticsClick() {
        ViewController.Navigation.OpenViewAsync<BattleStatisicView>(ViewHideType.None);
    }

    /// <summary>
    /// 再次战斗
    /// </summary>
    public void OnAgainBattleClick() {
        //行动力是否足够
        if(QuestRequest.BattleCfg.Cost.Unit != null && PlayerModel.I.ap < QuestRequest.BattleCfg.Cost.Unit.num) {
            ViewController.Navigation.OpenViewAsync<EnergyTipView>(false);
            return;
        }
        QuestRequest.BattleEventModel = UserModel<MapEventModel, MapEventConfig>.Get(QuestRequest.BattleCfg.event_id.ToString());
        // A challenge_times of -1 skips the confirmation. Any other value shows the limit and the
        // remaining count, and adds a refresh note when times_refresh_type is 1.
        if(QuestRequest.BattleCfg.challenge_times != -1) {
            string content1 = QuestRequest.BattleCfg.times_refresh_type == 1 ? TextConfig.Tr(11900027) : null;
            AlertHelper.OpenBattleRemindg(TextConfig.Tr(10101013), string.Empty,
                QuestRequest.BattleCfg.challenge_times, QuestRequest.BattleEventModel.SurplusChallengeTime,
                () => {
                    QuestRequest.ChooseHelper();
                }
                ,     content1);
        } else {
            QuestRequest.ChooseHelper();
        }
    }

    /// <summary>
    /// 选择助战
    /// </summary>
    void __Quest_ChooseHelper() {
        ViewController.Navigation.OpenViewAsync<QuestHelperView>(false, ret => {
            (ret as QuestHelperView).SetTeam(QuestRequest.TeamId);
        });
    }

    void __Quest_QuestBegin() {
        BattleHelper.JumpBattle();
    }
    public void __Friend_Follow() {
        BattleECS.ECS.View.__Quest_Map();
    }

    //在UI层的动画
    public static float SliderValueChange(MaskSlider slider, float start, float end, float time = 0.3f) {
        slider.SetFillAmount(start);
        var t = new AVG.ActProgressTimer();
        t.end = end;
        t.time = time;
        t.run(slider.gameObject);
        return time;
    }
    public static float ValueChange(UIText text, int start, int end, string format, float time = 0.3f) {
        var t = new AVG.ActNumber();
        t.start = start;
        // Negative targets are clamped to 0, so a number never counts down below zero.
        t.end = end < 0 ? 0 : end;
        t.time = time;
        t.format = format;
        t.run(text.gameObject);
        return time;
    }

    /// <summary>
    /// Waits one second, then takes one of two paths. With no level gained, for example a 1000
    /// requirement, oldexp 200 and exp 500, the gain counts to +300, the remaining exp goes from
    /// 800 to 500, and the bar goes from 0.2 to 0.5. After a level-up, the bar fills the old level,
    /// sweeps each level in between, and then fills the final level. OnUserExpChangeFinished starts
    /// the role animation at the end.
    /// </summary>
    IEnumerator OnUserExpPlaying() {
        yield return new WaitForSeconds(1);
        var lvup = PlayerModel.I.level - BattleECS.ECS.Reward.oldlevel;
        if(lvup == 0) {//不需要增加等级
            var cfg = ConfigModel<UserLvupConfig>.Get(BattleECS.ECS.Reward.oldlevel);

            ValueChange(ExpAdd, 0, PlayerModel.I.exp - BattleECS.ECS.Reward.oldexp, "+{0}");
            ValueChange(NextLevelExp, cfg.exp - BattleECS.ECS.Reward.oldexp, cfg.exp - PlayerModel.I.exp, "{0}");
            var time = SliderValueChange(Slider,
                (float)BattleECS.ECS.Reward.oldexp / (float)cfg.exp,
                (float)PlayerModel.I.exp / (float)cfg.exp);
            yield return new WaitForSeconds(time);
        } else {
            var cfg = ConfigModel<UserLvupConfig>.Get(BattleECS.ECS.Reward.oldlevel);
            //到当前等级的总经验
            var exp = cfg.exp - BattleECS.ECS.Reward.oldexp;
            for(int i = BattleECS.ECS.Reward.oldlevel + 1; i < PlayerModel.I.level; i++) {
                cfg = ConfigModel<UserLvupConfig>.Get(i);
                exp += cfg.exp;
            }
            exp += PlayerModel.I.exp;
            //显示经验设置为总经验
            ValueChange(ExpAdd, 0, exp, "+{0}", 0.2f + (lvup - 1) * 0.1f + 0.2f);

            ValueChange(Level, BattleECS.ECS.Reward.oldlevel, PlayerModel.I.level, "{0}", 0.2f + (lvup - 1) * 0.1f + 0.2f);

            //先让最初级的经验满
            cfg = ConfigModel<UserLvupConfig>.Get(BattleECS.ECS.Reward.oldlevel);
            ValueChange(NextLevelExp, cfg.exp - BattleECS.ECS.Reward.oldexp, 0, "{0}", 0.2f);
            var time = SliderValueChange(Slider, (float)BattleECS.ECS.Reward.oldexp / (float)cfg.exp, 1, 0.2f);
            yield return new WaitForSeconds(time);
            //中心级数满级动画
            for(int i = BattleECS.ECS.Reward.oldlevel + 1; i < PlayerModel.I.level; i++) {
                cfg = ConfigModel<UserLvupConfig>.Get(i);
                ValueChange(NextLevelExp, cfg.exp, 0, "{0}", 0.1f);
                time = SliderValueChange(Slider, 0, 1, 0.1f);
                yield return new WaitForSeconds(time);
            }
            //最终级数动画
            cfg = ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level);
            time = SliderValueChange(Slider, 0, (float)PlayerModel.I.exp / (float)cfg.exp, 0.2f);
            ValueChange(NextLevelExp, cfg.exp, cfg.exp - PlayerModel.I.exp, "{0}", 0.2f);
            yield return new WaitForSeconds(time);

        }
        OnUserExpChangeFinished();
    }
}
