/*
 * Shows the ranking of the current collect activity in a dialog, with one tab for the world
 * ranking and one for friends. Start captures the current activity from OperateActivityData and
 * keeps its id for every later request. A tab change sends the matching rank request. Its callback
 * copies the model's RankInfos list, fills the self row and the title, and reloads the table. The
 * reward button requests the rank reward list for the same activity and then opens the reward view
 * with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectActRankView : ViewController, ITableViewDataSource
{
    public UIText RankTitleText; //--排行榜标题
    public TabControl TabControl;
    public TableViewController TableView;
    public TableViewCell SelfRankCell;

    protected List<CollectRankInfo> mRankInfos;
    protected OperateActivityData mOperateActData;
    protected OperateActivityModel mOperateActModel;
    protected CollectActDataModel mCollectActDataModel;
    protected int mCurActID;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    void Start()
    {
        mCollectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
        mOperateActData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
        mOperateActModel = mOperateActData.currAct;
        // The id is fixed here, so every request made by this view uses the activity that was
        // current when the view started.
        mCurActID = mOperateActModel.act_id;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void OnTabChanged(int index, GameObject obj)
    {
        // Index 0 asks for the world ranking and index 1 for the friend ranking. Both callbacks
        // read the same RankInfos field, so whichever request answers last fills the table. Other
        // indices do nothing.
        switch (index)
        {
            case 0:
                CollectActRequest.CollectRankWorld(mCurActID, () =>
                {
                    mRankInfos = mCollectActDataModel.RankInfos;
                    SetRankInfos();
                });
                break;
            case 1:
                CollectActRequest.CollectRankFriend(mCurActID, () =>
                {
                    mRankInfos = mCollectActDataModel.RankInfos;
                    SetRankInfos();
                });
                break;
        }
    }

    protected void SetRankInfos()
    {
        RankTitleText.SetText(TextConfig.Tr(11900048, mOperateActModel.act_name)); //--{0}排行榜
        (SelfRankCell as CollectActRankCell).SetInfo(mCollectActDataModel.SelfRankInfo);
        TableView.Reload();
    }

    #region TableView Callback

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public int OnCellCountGet(TableViewController table)
    {
        if (mRankInfos == null)
            return 0;
        return mRankInfos.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(650f, 125f);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as CollectActRankCell).SetInfo(mRankInfos[cell.Index]);
    }

    #endregion

    #region Button CallBack

    public void OnRankRewardClick()
    {
        if(mOperateActData == null || mOperateActData.currAct == null)
            return;
        OperateActRequest.RankReward(mCurActID,//--收集排行榜
            5,
            () =>
            {
                // The reward list is read from currAct at callback time, after the request has
                // completed.
                Navigation.OpenViewAsync<RankRewardView>(false, ret => { (ret as RankRewardView).SetModel(mOperateActData.currAct.rankRewardList); });
            });
    }

    #endregion
}
