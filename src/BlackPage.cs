/*
 * Shows the blocked-user list in a table, with a count against the model's limit, a sort choice
 * and a batch mode for choosing several entries to unblock. RefreshUI drives everything: ResetData
 * reads the batch state, filter and list from the shared FriendDataModel, then the table reloads
 * and pulls rows through the ITableViewDataSource callbacks. Batch state and filter are stored on
 * FriendDataModel, so a refresh restores them. A row click either requests that user's info or
 * toggles the row's selection, depending on batch mode.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TouchScript.Gestures;

public class BlackPage : ViewController, ITableViewDataSource
{
    public TableViewController Table;

    public UIText Count;

    public UIText BatchText;

    public UIText SortText;

    private List<FriendModel> _models;
    /// <summary>
    /// Users picked in batch mode, matched by reference with IndexOf; OnCellUpdate reads it so
    /// reused cells redraw their selected state.
    /// </summary>
    private List<FriendModel> _batchChoices = new List<FriendModel>();
    private bool isBatched = false;
    private int Index;
    private const string CountFormat = "<size=28>{0}</size> / {1}";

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
        // With 12 blocked users and a limit of 50 this renders "<size=28>12</size> / 50".
        Count.text = string.Format(CountFormat, _models.Count, mFriendDataModel.BlackMaxNum);
        SortText.text = SortstringConfig.GetString(SortType.Friend, Index);
        BatchText.text = isBatched ? "#$47ed5a$#" : "#$471b1cc5$#";
    }

    public void ResetData()
    {
        _batchChoices.Clear();
        isBatched = mFriendDataModel.BlackBatch;
        if (!isBatched)
        {
            _batchChoices.Clear();
        }
        // The model stores the filter 1-based while Index is 0-based: a stored 1 gives Index 0 and
        // sorts by level; any other value sorts by last login time.
        Index = mFriendDataModel.GetBlackFilter() - 1;
        _models = mFriendDataModel.Blacks;
        if (Index == 0)
        {
            _models.Sort((a, b) =>
            {
                // Descending order: for levels 30 and 45, b - a is positive when b is higher, so
                // the level 45 entry comes first.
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
        _cell.SetModel(model, FriendViewPage.Black, _batchChoices.IndexOf(model) > -1);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        if (!isBatched)
        {
            FriendRequest.GetFriendInfo(_models[cell.Index].user_id);
        }
        else
        {
            var _cell = cell as FriendListCell;
            var model = _models[_cell.Index];
            var index = _batchChoices.IndexOf(model);
            // A selected model is deselected and removed; otherwise it is marked and added, so
            // each click toggles it.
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
        // Leaving batch mode sends one UnBlack request for every selected user, and none when
        // nothing is selected; entering it only changes the label and the click sound.
        if (isBatched)
        {
            if (_batchChoices.Count > 0)
            {
                FriendRequest.UnBlack(_batchChoices);
            }
            BatchText.text = "#$471b1cc5$#";
            AudioPlayer.PlayUIClick("Sound/ui/button005");
        }
        else
        {
            BatchText.text = "#$47ed5a$#";
            AudioPlayer.PlayUIClick("Sound/ui/button001");
        }
        isBatched = !isBatched;
        // Stored on the model so the next ResetData reads the same mode back.
        mFriendDataModel.BlackBatch = isBatched;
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
        // The sort view reports a 0-based index; it is saved as index + 1 to match the subtraction
        // in ResetData, then the list is rebuilt at once.
        Index = index;
        mFriendDataModel.SetBlackFilter(index + 1);
        RefreshUI();
    }
}
