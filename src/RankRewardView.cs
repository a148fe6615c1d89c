using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The rewards of an event's ranks, one row a rank or range of ranks (e.g. "4-10").
/// </summary>
public class RankRewardView : ViewController
{
    public ListRowCell RewardRow;
    public Button CloseBtn;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private List<RankRewardModel> mModels = new List<RankRewardModel>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    public void SetModel(List<RankRewardModel> models)
    {
        mModels = models ?? new List<RankRewardModel>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ListRowCell.Show(RewardRow, mRows, mModels.Count, null);
        for (int i = 0; i < mModels.Count; i++)
        {
            RankRewardModel model = mModels[i];
            string rank = model.rankRange.y > 0 ? model.rankRange.x + "-" + model.rankRange.y : model.rank.ToString();
            List<string> rewards = new List<string>();
            for (int j = 0; model.reward != null && j < model.reward.Count; j++)
            {
                rewards.Add(model.reward[j].GetName() + " x" + model.reward[j].num);
            }
            mRows[i].Set(rank, string.Join(", ", rewards.ToArray()), false);
        }
    }
}
