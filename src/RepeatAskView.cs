using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks how many times to run the quest battle in a row (1 up to what the player's AP pays for, at
/// the event's AP cost a run); OK sets BattleHelper.RepeatBattle and goes on to the team choice.
/// </summary>
public class RepeatAskView : ViewController
{
    public UIText CountText;
    public UIText CostText;
    public Button MinusBtn;
    public Button PlusBtn;
    public Button MaxBtn;
    public Button OkBtn;

    private int mCost;
    private int mCount;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        MinusBtn.onClick.AddListener(() => SetCount(mCount - 1));
        PlusBtn.onClick.AddListener(() => SetCount(mCount + 1));
        MaxBtn.onClick.AddListener(() => SetCount(MaxCount));
        OkBtn.onClick.AddListener(OnOkClick);
    }

    /// <summary>
    /// costPerRun: the AP one run of the event costs.
    /// </summary>
    public void SetModel(int costPerRun)
    {
        mCost = costPerRun;
        mCount = MaxCount;
    }

    private int MaxCount
    {
        get { return mCost > 0 ? Mathf.Max(1, PlayerModel.I.ap / mCost) : 1; }
    }

    private void SetCount(int count)
    {
        mCount = Mathf.Clamp(count, 1, MaxCount);
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        CountText.SetText(mCount);
        CostText.SetText(mCount * mCost);
    }

    private void OnOkClick()
    {
        BattleHelper.RepeatBattle = mCount;
        OnCloseClick();
        Navigation.OpenViewAsync<TeamChooseView>();
    }
}
