using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A running auto exploration: its point, role and time left. Cancel ends it with no reward
/// (Quest/CancelAutoQuest); skip ends it now for game_config MapExploreCost[time_index] faith
/// after a confirm (Quest/SkipAutoQuest); once the time is up, finish takes it (Quest/FinishAutoQuest). QuestView
/// shows the rewards (AutoQuestResultView).
/// </summary>
public class AutoQuestOverView : ViewController
{
    public UIText PointName;
    public UIText RoleName;
    public UIText RestTime;
    public UIText SkipCost;
    public Button CancelBtn;
    public Button SkipBtn;
    public Button FinishBtn;

    private int mExploreId;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        CancelBtn.onClick.AddListener(() => Send(QuestRequest.CancelAutoQuest));
        SkipBtn.onClick.AddListener(OnSkipClick);
        FinishBtn.onClick.AddListener(() => Send(QuestRequest.FinishAutoQuest));
    }

    public void SetQuestInfo(int exploreId)
    {
        mExploreId = exploreId;
    }

    private AutoQuestModel Quest
    {
        get
        {
            AutoQuestModel quest;
            AutoQuestModel.AutoQuestDict.TryGetValue(mExploreId, out quest);
            return quest;
        }
    }

    /// <summary>
    /// The faith skipping costs: MapExploreCost at the run's time_index (its last value past the end).
    /// </summary>
    public static int GetSkipCost(AutoQuestModel quest)
    {
        System.Collections.Generic.List<int> costs = ConfigModel<GameConfigConfig>.User.MapExploreCost;
        if (costs == null || costs.Count == 0)
        {
            return 0;
        }
        return costs[Mathf.Clamp(quest.time_index, 0, costs.Count - 1)];
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        AutoQuestModel quest = Quest;
        if (quest == null)
        {
            return;
        }
        MapExploreModel point = MapExploreModel.Get(quest.explore_id);
        PointName.SetText(point.Config.explore_tag + " " + point.Config.explore_name);
        RoleModel role = RoleModel.Get(quest.role_id);
        RoleName.SetText(role == null ? quest.role_id : role.Config.role_name);
        SkipCost.SetText(GetSkipCost(quest));
        Update();
    }

    void Update()
    {
        AutoQuestModel quest = Quest;
        if (quest == null)
        {
            return;
        }
        int rest = quest.endtime - GameTimeTool.ServerTime();
        RestTime.SetText(GameTimeTool.GetCDTimeStr(rest));
        SkipBtn.gameObject.SetActiveEx(rest > 0);
        FinishBtn.gameObject.SetActiveEx(rest <= 0);
    }

    private void OnSkipClick()
    {
        AutoQuestModel quest = Quest;
        if (quest == null)
        {
            return;
        }
        AlertHelper.OpenUsedFaithAndBuy(PointName.text, RestTime.text, GetSkipCost(quest), () => Send(QuestRequest.SkipAutoQuest));
    }

    private void Send(Callback request)
    {
        if (Quest == null)
        {
            return;
        }
        QuestRequest.explore_id = mExploreId;
        request();
    }

    void __Quest_CancelAutoQuest()
    {
        OnCloseClick();
    }

    void __Quest_SkipAutoQuest()
    {
        OnCloseClick();
    }

    void __Quest_FinishAutoQuest()
    {
        OnCloseClick();
    }
}
