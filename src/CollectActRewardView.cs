/*
 * Shows the collect activity's stage rewards in a dialog, above the same header numbers as the
 * info view. SetActInfo stores the activity, takes the CollectActDataModel and fills the header
 * from its cached data. It then loads the reward configs for the activity and reloads the table.
 * Each row receives its reward config along with the shared cached data and activity model, and
 * works out its own claim state. __CollectAct_Reward repeats the whole fill, re-reading the cache
 * and reloading every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectActRewardView : ViewController, ITableViewDataSource
{
    public UIText GlobalLevelText;
    public UIText SurplusText;
    public UIText CumulativeText;
    public UIText ActTipText;
    public TableViewController TableView;

    //---外部set
    private CollectActDataModel mCollectActDataModel;
    private CollectActData mCollectActData;
    private OperateActivityModel mActModel;
    private List<CollectRewardConfig> mCollectActRewards;

    protected CollectRewardConfig mTempCollectReward;
    protected CollectItemData mCollectItemData;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void SetActInfo(OperateActivityModel activityModel)
    {
        mActModel = activityModel;
        mCollectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
        SetCollectDetailedInfo();
    }

    protected void SetCollectDetailedInfo()
    {
        ActTipText.SetText(TextConfig.Tr(11900054));
        // The cached data is read once per fill and shared by all rows, so the rows show claim
        // state as of the last fill.
        mCollectActData = mCollectActDataModel.CacheCollectActData;
        GlobalLevelText.SetText(TextConfig.Tr(11900037, mCollectActData.global_level)); //--{0}阶
        SurplusText.SetText(TextConfig.Tr(11900038, mCollectActData.self_cur_exp)); //--剩余经验：{0}
        CumulativeText.SetText(TextConfig.Tr(11900039, mCollectActData.self_total_exp)); //--累计经验：{0}
        
        SetCollectRewardDatas();
    }

    protected void SetCollectRewardDatas()
    {
        // Without an activity model, the reward list is not loaded and the table keeps its
        // previous rows, or none.
        if (mActModel == null)
            return;
        mCollectActRewards = CollectRewardConfig.GetRewardsBySubActID(mActModel.act_id);
        TableView.Reload();
    }

    #region TableView Callback

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public int OnCellCountGet(TableViewController table)
    {
        if (mCollectActRewards == null)
            return 0;
        return mCollectActRewards.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        // All rows share one fixed size.
        return new Vector2(1000f, 180f);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // Cells must be CollectActRewardCell. Each cell gets the config at its index plus the
        // shared data and activity.
        mTempCollectReward = mCollectActRewards[cell.Index];
        (cell as CollectActRewardCell).SetCollectCellInfo(mTempCollectReward, mCollectActData, mActModel);
    }

    #endregion

    #region Response

    private void __CollectAct_Reward()
    {
        // Re-runs the full fill, so the header numbers and every row reflect whatever
        // CacheCollectActData now holds.
        SetCollectDetailedInfo();
    }

    #endregion
}
