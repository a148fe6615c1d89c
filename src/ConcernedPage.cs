/*
 * Shows the followed-user list in a table with a count against the follow limit, a sort choice and
 * a batch mode for choosing several users to unfollow. RefreshUI calls ResetData, which copies the
 * follows out of FriendDataModel and sorts them, then reloads the table, whose
 * ITableViewDataSource callbacks read the sorted list. Batch mode and the sort filter are kept on
 * FriendDataModel, so they survive a refresh. A row click requests a user's info outside batch
 * mode and toggles selection inside it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConcernedPage : ViewController, ITableViewDataSource
{
    public TableViewController Table;

    public UIText Count;

    public UIText BatchText;

    public UIText SortText;

    private int Index;
    private bool isBatched = false;

    private const string CountFormat = "<size=28>{0}</size> / {1}";

    /// <summary>
    /// Refilled on each ResetData with the values of FriendDataModel.Follows, so sorting reorders
    /// this list only, not the dictionary.
    /// </summary>
    private List<FriendModel> _models = new List<FriendModel>();
    private List<FriendModel> _batchChoices = new List<FriendModel>();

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
        Count.text = string.Format(CountFormat, _models.Count, mFriendDataModel.FollowMaxNum);
        SortText.text = SortstringConfig.GetString(SortType.Friend, Index);
        BatchText.text = isBatched ? "#$47ed5a$#" : "#$35db8d$#";
    }

    private void ResetData()
    {
        _models.Clear();
        // Selections survive a refresh while batch mode stays on and are dropped only when it is
        // off.
        isBatched = mFriendDataModel.FollowBatch;
        if (!isBatched)
        {
            _batchChoices.Clear();
        }
        // The stored filter is 1-based: a stored 1 gives Index 0 and sorts by level, and any other
        // value sorts by last login time.
        Index = mFriendDataModel.GetConcernedFilter() - 1;
        foreach (var value in mFriendDataModel.Follows)
        {
            _models.Add(value.Value);
        }
        if (Index == 0)
        {
            _models.Sort((a, b) =>
            {
                // Descending: levels 20 and 35 give b - a = 15 when b is the 35 entry, so it sorts
                // ahead.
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
        _cell.SetModel(model, FriendViewPage.Concerned, _batchChoices.IndexOf(model) > -1);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        if (!isBatched)
        {
            // Outside batch mode a click asks for that user's info by user_id.
            FriendRequest.GetFriendInfo(_models[cell.Index].user_id);
        }
        else
        {
            var model = _models[cell.Index];
            var _cell = cell as FriendListCell;
            var index = _batchChoices.IndexOf(model);
            // Toggles the row: already chosen means deselect and remove, otherwise mark and add.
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
        if (isBatched)
        {
            // One UnFollow request carries every selected user; leaving batch mode with nothing
            // selected sends nothing.
            if (_batchChoices.Count > 0)
            {
                FriendRequest.UnFollow(_batchChoices);
            }
            BatchText.text = "#$35db8d$#";
            AudioPlayer.PlayUIClick("Sound/ui/button005");
        }
        else
        {
            BatchText.text = "#$47ed5a$#";
            AudioPlayer.PlayUIClick("Sound/ui/button001");
        }
        isBatched = !isBatched;
        // Stored on the model so ResetData restores the same mode on the next refresh.
        mFriendDataModel.FollowBatch = isBatched;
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
        // Saved 1-based to match ResetData's minus one: choosing index 1 stores 2, which ResetData
        // turns back into 1 and sorts by login time.
        mFriendDataModel.SetConcernedFilter(index + 1);
        RefreshUI();
    }
}
