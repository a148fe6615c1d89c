/*
 * SetModel must run before any button is clicked, because every handler reads mAct.act_id.
 * RefreshUI looks up the activity's BossActivityModel in modelDic by act_id, then fills the floor,
 * rank, boss rows and cost from it. The buttons send requests keyed by the same act_id. The rank
 * replies fill the rank rows from the world or friend page models. Fight and the rank reward first
 * call SelectAct, so that code run later through the shared current activity finds this one.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The boss activity (BossAct/BossActInfo): the floor reached of the highest, the rank, the
/// bosses of the floor and what a fight costs. Fight goes through the team choice to the battle;
/// Reset starts again from the first floor (BossAct/ResetFloor); the rank buttons list the world's
/// or the friends' best (BossAct/BossActRankWorld, BossActRankFriend) and the rank rewards
/// (OperateAct/RankReward).
/// </summary>
public class BossActivityEntryView : ViewController
{
    public UIText TitleText;
    public UIText FloorText;
    public UIText RankText;
    public UIText CostText;
    public ListRowCell BossRow;
    public ListRowCell RankRow;
    public Button FightBtn;
    public Button ResetBtn;
    public Button WorldRankBtn;
    public Button FriendRankBtn;
    public Button RankRewardBtn;

    /// <summary>
    /// Reused row copies. The loops index these lists up to the count given to ListRowCell.Show, so
    /// Show must leave at least that many rows in them.
    /// </summary>
    private readonly List<ListRowCell> mBossRows = new List<ListRowCell>();
    private readonly List<ListRowCell> mRankRows = new List<ListRowCell>();
    private OperateActivityModel mAct;
    /// <summary>
    /// The cost of the current floor's fight, set by the last RefreshUI and passed to the team
    /// choice. When it is null, the text shows "0".
    /// </summary>
    private CRUnit mCost;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        // The templates stay hidden; only their copies in the lists are shown.
        BossRow.gameObject.SetActiveEx(false);
        RankRow.gameObject.SetActiveEx(false);
        FightBtn.onClick.AddListener(OnFightClick);
        // After the reset reply, RefreshUI reads modelDic again, so the floor and bosses show the
        // restarted state.
        ResetBtn.onClick.AddListener(() => BossActivityRequest.ResetFloor(mAct.act_id, RefreshUI));
        WorldRankBtn.onClick.AddListener(() => BossActivityRequest.BossActRankWorld(mAct.act_id, () => ShowRank(BossActivityRankPageModel.worldPageData)));
        FriendRankBtn.onClick.AddListener(() => BossActivityRequest.BossActRankFriend(mAct.act_id, () => ShowRank(BossActivityRankPageModel.friendPageData)));
        RankRewardBtn.onClick.AddListener(() =>
        {
            SelectAct();
            BossActivityRequest.RankReward(mAct.act_id, mAct.type);
        });
    }

    public void SetModel(OperateActivityModel model)
    {
        mAct = model;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        BossActivityModel model;
        // Without a model the method returns early, and the texts and rows keep whatever they
        // showed before.
        if (mAct == null || !BossActivityModel.modelDic.TryGetValue(mAct.act_id, out model))
        {
            return;
        }
        TitleText.text = mAct.act_name;
        FloorText.text = model.curFloor + "/" + model.maxFloor;
        RankText.text = model.rank.ToString();
        // A null boss_list counts as empty, which leaves no boss rows and hides Fight.
        List<BossActivityModel.BossInfo> bosses = model.boss_list ?? new List<BossActivityModel.BossInfo>();
        ListRowCell.Show(BossRow, mBossRows, bosses.Count, null);
        for (int i = 0; i < bosses.Count; i++)
        {
            EnemyConfig enemy = ConfigModel<EnemyConfig>.Get(bosses[i].boss_id);
            // With no enemy config or info, the row shows the raw boss_id instead of a name.
            string name = enemy != null && enemy.Info != null ? enemy.Info.enemy_name : bosses[i].boss_id.ToString();
            mBossRows[i].Set(name + " Lv." + bosses[i].level, bosses[i].leftBlood + "/" + bosses[i].maxBlood, false);
        }
        // The cost depends on both the event and the floor, so reaching floor 3 reads floor 3's
        // reward config.
        BossEventRewardConfig config = BossEventRewardConfig.GetConfigByEventId(mAct.boss_event_id, model.curFloor);
        mCost = config != null && config.Cost != null ? config.Cost.Unit : null;
        CostText.text = mCost == null ? "0" : mCost.num.ToString();
        FightBtn.SetActiveEx(bosses.Count > 0 && mAct.IsValid());
    }

    private void ShowRank(BossActivityRankPageModel page)
    {
        // A missing page or rank list clears the rank rows instead of throwing.
        List<BossActivityRankModel> ranks = page == null || page.rank == null ? new List<BossActivityRankModel>() : page.rank;
        ListRowCell.Show(RankRow, mRankRows, ranks.Count, null);
        for (int i = 0; i < ranks.Count; i++)
        {
            mRankRows[i].Set(ranks[i].rank + " " + ranks[i].nickname, "Lv." + ranks[i].level + " " + ranks[i].floor, false);
        }
    }

    /// <summary>
    /// This activity becomes the current one: the rank reward reply and the return from the battle
    /// read it.
    /// </summary>
    private void SelectAct()
    {
        BossActivityModel.SetCurrActId(mAct.act_id);
        ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct = mAct;
    }

    private void OnFightClick()
    {
        SelectAct();
        TeamChooseView.OpenWithBossActivity(mCost);
    }

    void __OperateAct_RankReward()
    {
        Navigation.OpenViewAsync<RankRewardView>(false, ret => (ret as RankRewardView).SetModel(mAct.rankRewardList));
    }
}
