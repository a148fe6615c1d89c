/*
 * Shows one server-side page of followers, with a total count, a pager, a sort choice and
 * selection in batch mode. RefreshUI rebuilds the rows from FriendDataModel.Fans, reloads and
 * scrolls the table to the top, and updates the pager and labels. Page changes and sort choices
 * write FriendDataModel's page index or filter and call FriendRequest.GetFansList instead of
 * refreshing directly. Batch mode is read from the model's BlackBatch flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TouchScript.Gestures;
using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// 粉丝页
/// </summary>
public class FansPage : ViewController, ITableViewDataSource
{
    public TableViewController Table;

    public PageIndex Page;

    public UIText Count;

    public UIText BatchText;

    public UIText SortText;

    private int Index;
    private List<FriendModel> _models = new List<FriendModel>();
    private List<FriendModel> _batchChoices = new List<FriendModel>();
    private bool isBatched = false;

    protected FriendDataModel mFriendDataModel;

    public override ViewQueue MyViewQueue => ViewQueue.ViewPage;

    public override AidViewType MyAidType => AidViewType.None;
    protected override void Awake()
    {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        Table.Reload();
        Table.MoveToTop();
        // PageIndex is 0-based and the pager is 1-based: PageIndex 0 shows as page 1 of PageMax.
        Page.SetPageShow(mFriendDataModel.PageIndex + 1, mFriendDataModel.PageMax);
        // Displays the model's total_num, not the number of rows on the current page.
        Count.text = mFriendDataModel.total_num.ToString();
        SortText.text = SortstringConfig.GetString(SortType.Friend, Index);
        BatchText.text = isBatched ? "#$47ed5a$#" : "#$ad72ade9$#";
    }

    private void ResetData()
    {
        _models.Clear();
        isBatched = mFriendDataModel.BlackBatch;
        if (!isBatched)
        {
            _batchChoices.Clear();
        }
        // The stored filter is 1-based: a stored 1 gives Index 0 and sorts by level, and anything
        // else sorts by last login time.
        Index = mFriendDataModel.GetFansFilter() - 1;
        foreach (var value in mFriendDataModel.Fans)
        {
            _models.Add(value.Value);
        }
        if (Index == 0)
        {
            _models.Sort((a, b) =>
            {
                return b.level - a.level;
            });
        }
        else
        {
            _models.Sort((a, b) =>
            {
                return b.last_logintime - a.last_logintime;
            });
        }
    }

    public void OnTabChanged(int index, GameObject page)
    {
        RefreshUI();
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return FriendListCell.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _models != null ? _models.Count : 0;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var model = _models[cell.Index];
        var _cell = cell as FriendListCell;
        _cell.SetModel(model, FriendViewPage.Fans, _batchChoices.IndexOf(model) > -1);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        if (!isBatched)
        {
            // Outside batch mode a click requests that user's info by user_id.
            FriendRequest.GetFriendInfo(_models[cell.Index].user_id);
        }
        else
        {
            var model = _models[cell.Index];
            // In batch mode fans whose relation is All cannot be selected; the click only logs and
            // stops.
            if (model.Relation == FriendRelation.All)
            {
                Utils.Log("已关注");
                return;
            }
            var _cell = cell as FriendListCell;
            var index = _batchChoices.IndexOf(model);
            if (index > -1)
            {
                _cell.OnFriendSelected(false);
                _batchChoices.RemoveAt(index);
            }
            else
            {
                _cell.OnFriendSelected(true);
                _batchChoices.Add(model);
            }
        }
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell) { }

    public void OnClickBacth()
    {
    }

    public void PageChanged(int index)
    {
        // The pager gives a 1-based page; picking the page already shown sends no request.
        if (mFriendDataModel.PageIndex == index - 1)
        {
            return;
        }
        mFriendDataModel.PageIndex = index - 1;
        // Clamped to the last page: page 3 with PageMax 2 stores 2, which becomes 1.
        if (mFriendDataModel.PageIndex >= mFriendDataModel.PageMax)
        {
            mFriendDataModel.PageIndex = mFriendDataModel.PageMax - 1;
        }
        FriendRequest.GetFansList();
    }

    public void OnSort()
    {
        Navigation.OpenViewAsync<SingleSortView>(false, (ret) =>
        {
            (ret as SingleSortView).SetViewInfo(SortType.Friend, Index, SortResult);
        });
    }

    public void SortResult(int index)
    {
        Index = index;
        // A new sort restarts at the first page; only the fans request is sent here, RefreshUI is
        // not called.
        mFriendDataModel.PageIndex = 0;
        mFriendDataModel.SetFansFilter(index + 1);
        FriendRequest.GetFansList();
    }
}
