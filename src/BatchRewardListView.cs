using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The rewards just taken (RewardModel's pending rewards and memories) and the tips about those
/// that could not be; closing clears them.
/// </summary>
public class BatchRewardListView : ViewController
{
    public Button OkBtn;
    public ListRowCell RewardRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        OkBtn.onClick.AddListener(OnCloseClick);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<RewardModel> rewards = new List<RewardModel>(RewardModel.Rewards);
        rewards.AddRange(RewardModel.MemoryRewards);
        int count = rewards.Count + RewardModel.Tips.Count;
        ListRowCell.Show(RewardRow, mRows, count, null);
        for (int i = 0; i < count; i++)
        {
            if (i < rewards.Count)
            {
                mRows[i].Set(rewards[i].GetName(), "x" + rewards[i].num, false);
            }
            else
            {
                mRows[i].Set(RewardModel.Tips[i - rewards.Count], string.Empty, false);
            }
        }
    }

    /// <summary>
    /// Opens the list when the last replies left rewards; otherwise shows the warning of a reward
    /// that could not be taken, if any.
    /// </summary>
    public static void ShowPending()
    {
        if (RewardModel.NeedShow)
        {
            ViewSequence.I.AddView<BatchRewardListView>();
        }
        else if (!string.IsNullOrEmpty(RewardModel.NeedWarning))
        {
            TextChangedView.AddChangedAndShow(RewardModel.NeedWarning);
            RewardModel.NeedWarning = null;
        }
    }

    public override void OnCloseClick()
    {
        RewardModel.ResetData();
        base.OnCloseClick();
    }
}
