/*
 * Ranking dialog for the current world boss activity with two tabs, world and friends. Start
 * caches the data models and the current activity id. Each tab change requests that ranking and,
 * on reply, takes the model's shared RankInfos list, fills the self rank row and reloads the
 * table. The rank reward button requests reward data and then opens the reward view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldBossActRankView : ViewController, ITableViewDataSource
{
    public UIText RankTitleText;
    public TabControl TabControl;
    public TableViewController TableView;
    public TableViewCell SelfRankCell;

    protected List<WorldBossRankInfo> mRankInfos;

    protected OperateActivityData mOperateActData;
    protected OperateActivityModel mOperateActModel;

    protected WorldBossActDataModel mWorldBossActDataModel;

    protected int mCurActID;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    /// <summary>
    /// Assumes the activity data has a current activity; the cached id is used for every later
    /// request.
    /// </summary>
    void Start()
    {
        this.mWorldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
        this.mOperateActData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
        this.mOperateActModel = this.mOperateActData.currAct;
        this.mCurActID = this.mOperateActModel.act_id;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    /// <summary>
    /// Both tabs read the same RankInfos field, so the table shows whichever reply arrived last.
    /// </summary>
    public void OnTabChanged(int index, GameObject obj)
    {
        switch (index)
        {
            case 0:
                WorldBossActRequest.BossActRankWorld(this.mCurActID, delegate()
                {
                    this.mRankInfos = this.mWorldBossActDataModel.RankInfos;
                    this.SetRankInfos();
                });
                break;
            case 1:
                WorldBossActRequest.BossActRankFriend(this.mCurActID, delegate()
                {
                    this.mRankInfos = this.mWorldBossActDataModel.RankInfos;
                    this.SetRankInfos();
                });
                break;
        }
    }

    protected void SetRankInfos()
    {
        // The fixed self row is a cell outside the table, filled directly with the viewer's own
        // entry.
        RankTitleText.SetText(TextConfig.Tr(11900048, this.mOperateActModel.act_name));
        (this.SelfRankCell as WorldBossActRankCell).SetInfo(this.mWorldBossActDataModel.SelfRankInfo);
        this.TableView.Reload();
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public int OnCellCountGet(TableViewController table)
    {
        // Stays empty until the first tab reply arrives.
        if (this.mRankInfos == null)
        {
            return 0;
        }
        return this.mRankInfos.Count;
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
        (cell as WorldBossActRankCell).SetInfo(this.mRankInfos[cell.Index]);
    }

    public void OnRankRewardClick()
    {
        // Checks currAct again here, because the reward list is read from it when the reply
        // arrives.
        if (this.mOperateActData == null || this.mOperateActData.currAct == null)
        {
            return;
        }

        OperateActRequest.RankReward(this.mCurActID, 6, delegate ()
        {
            ViewController.Navigation.OpenViewAsync<RankRewardView>(false, delegate (ViewController ret)
            {
                (ret as RankRewardView).SetModel(this.mOperateActData.currAct.rankRewardList);
            });
        });
    }
}
