/*
 * SetActId must come before RefreshUI; the ids it stores drive both the texts and the request.
 * Each title falls back to the raw number when the shared current activity is a different one or
 * the building config is missing. For example, act 12 shows "12" while another activity is
 * current.
 */
using UnityEngine.UI;

/// <summary>
/// The rank of a building event: which event and building it is about, and the rank rewards
/// (OperateAct/RankReward).
/// </summary>
public class BuildingActivityRankView : ViewController
{
    public UIText TitleText;
    public UIText BuildingText;
    public Button RankRewardBtn;
    public Button CloseBtn;

    private int mActId;
    private int mBuildId;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        RankRewardBtn.onClick.AddListener(OnRankRewardClick);
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    public void SetActId(int actId, int buildId)
    {
        mActId = actId;
        mBuildId = buildId;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        OperateActivityModel act = ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct;
        BuildingConfig building = ConfigModel<BuildingConfig>.Get(mBuildId, true);
        TitleText.text = act != null && act.act_id == mActId ? act.act_name : mActId.ToString();
        BuildingText.text = building != null ? building.build_name : mBuildId.ToString();
    }

    private void OnRankRewardClick()
    {
        OperateActivityData data = ModelMgr.GetInstance().GetModel<OperateActivityData>();
        // The reward request is sent only when the shared current activity is this one.
        if (data.currAct == null || data.currAct.act_id != mActId)
        {
            return;
        }
        OperateActRequest.RankReward(mActId, (int)OperateActivityData.ActType.Build, () =>
        {
            // data.currAct is read when the reply arrives, not at click time.
            Navigation.OpenViewAsync<RankRewardView>(false, ret => (ret as RankRewardView).SetModel(data.currAct.rankRewardList));
        });
    }
}
