/*
 * A warehouse page for trumps with sorting and batch sell or decompose. Awake loads the sort
 * settings from LocalData, and SortConfirm saves them. RefreshUI gets the list from TrumpModel,
 * sorts it, reloads the grid, and switches the buttons between normal and batch mode. The batch
 * mode flags live in TrumpModel. ChooseModels holds the picked items, which taps toggle or the
 * element and rarity filter fills, and OnOkClick passes them to TrumpBatchView. After a sell or
 * decompose, __Trump_Sell and __Trump_Decompose reset the batch state and refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WareHouseTrumpPage : ViewController, ITableViewDataSource
{
    public GridListController GridListView;
    public UIText SortText;
    public GameObject Sell;
    public GameObject Broken;
    public GameObject Ok;
    public GameObject Cancel;
    public GameObject BatchChooseBtn;
    public UIText SelectCount;
    public UIText LimitCount;

    private TrumpSortType _sortType;
    private List<TrumpModel> _models = new List<TrumpModel>();
    /// <summary>
    /// The sign gives the sort direction. The sort view's down flag is 0 when this is positive and
    /// 1 otherwise.
    /// </summary>
    private int _increase = 1;
    /// <summary>
    /// Items picked in batch mode. They are cleared on refresh once neither batch mode is active.
    /// </summary>
    private List<TrumpModel> ChooseModels = new List<TrumpModel>();
    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.ViewPage; }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        int sortType = LocalData.GetInt(LocalDataType.WareHouseTrumpSortType, 0);
        _sortType = (TrumpSortType)sortType;
        // When nothing is stored, the direction defaults to -1 (down flag 1) and the sort type
        // defaults to 0.
        _increase = LocalData.GetInt(LocalDataType.WareHouseTrumpIncrease, -1);
    }

    public void Sort()
    {
        int down = _increase > 0 ? 0 : 1;
        // The sort view calls SortConfirm with the chosen sort type and down flag.
        Navigation.OpenViewAsync<SortView>(false, (ret) =>
        {
            (ret as SortView).SetViewInfo(SortType.Trump, (int)_sortType, down, SortConfirm, SortType.UpDown);
        });
    }

    public void SortConfirm(int sortType, int down)
    {
        _sortType = (TrumpSortType)sortType;
        // A down flag of 1 gives -1 and 0 gives 1. Both values are saved so the next Awake
        // restores them, but the new order only appears on the next RefreshUI.
        _increase = down > 0 ? -1 : 1;
        LocalData.SetInt(LocalDataType.WareHouseTrumpSortType, sortType);
        LocalData.SetInt(LocalDataType.WareHouseTrumpIncrease, _increase);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        GridListView.Reload();
        // The label joins the sort type text with the direction text: index 0 when _increase is
        // positive, otherwise 1.
        SortText.text = SortstringConfig.GetString(SortType.Trump, (int)_sortType) + SortstringConfig.GetString(SortType.UpDown, _increase > 0 ? 0 : 1);
        UpdateBtnVisible();
        // Shows the listed count against the player's trump_max, for example 45/200.
        LimitCount.text = _models.Count + "/" + PlayerModel.I.trump_max;
    }

    void ResetData()
    {
        // Choices survive refreshes while a batch mode is on. They are dropped once both modes are
        // off, such as after Cancel.
        if (!TrumpModel.GetBatchSellState() && !TrumpModel.GetBatchDecomposeState())
        {
            ChooseModels.Clear();
        }

        // The list is rebuilt and sorted on every refresh, so cell indexes always refer to the
        // current order.
        _models = TrumpModel.GetBatchModels();
        TrumpModel.SortWith(_sortType, _increase, _models);
    }

    public void OnClickBatchSell()
    {
        TrumpModel.SetBatchSellState();
        RefreshUI();
    }

    public void OnClickBatchBroken()
    {
        TrumpModel.SetBatchDecomposeState();
        RefreshUI();
    }
    public void OnOkClick()
    {
        // Decompose is checked before sell, so if both flags were set the dialog would open in
        // decompose mode.
        if (TrumpModel.GetBatchDecomposeState())
        {
            if (ChooseModels.Count > 0)
            {
                // The dialog receives the ChooseModels list itself, not a copy.
                Navigation.OpenViewAsync<TrumpBatchView>(false, (ret) =>
                {
                    (ret as TrumpBatchView).SetModelsForBatch(ChooseModels, TrumpBatchType.Broken);
                });
            }
            else
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200006));
            }
        }
        else if (TrumpModel.GetBatchSellState())
        {
            if (ChooseModels.Count > 0)
            {
                Navigation.OpenViewAsync<TrumpBatchView>(false, (ret) =>
                {
                    TrumpBatchView batchView = ret as TrumpBatchView;
                    batchView.SetModelsForBatch(ChooseModels, TrumpBatchType.Sell);
                    
                });
            }
            else
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200005));
            }
        }
        else
        {
            // Outside batch mode, Ok only shows a message; UpdateBtnVisible keeps Ok hidden in
            // that state.
            TextChangedView.AddChangedAndShow(TextConfig.Tr(11900002));
        }
    }

    public void OnCancelClick()
    {
        // Resetting the TrumpModel batch state means the refresh below clears ChooseModels.
        TrumpModel.ResetBatchProperty();
        RefreshUI();
    }
    void UpdateBtnVisible()
    {
        // In batch mode, Ok, Cancel, the filter button and the selection counter are shown, and
        // Sell and Broken are hidden; normal mode is the reverse.
        if (TrumpModel.GetBatchSellState() || TrumpModel.GetBatchDecomposeState())
        {
            Ok.SetActiveEx(true);
            Cancel.SetActiveEx(true);
            BatchChooseBtn.SetActiveEx(true);

            Sell.SetActiveEx(false);
            Broken.SetActiveEx(false);
            SelectCount.gameObject.SetActiveEx(true);
            UpdateSelectCount();
        }
        else
        {
            Ok.SetActiveEx(false);
            Cancel.SetActiveEx(false);
            BatchChooseBtn.SetActiveEx(false);

            Sell.SetActiveEx(true);
            Broken.SetActiveEx(true);
            SelectCount.gameObject.SetActiveEx(false);
        }
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        TrumpModel trump = _models[cell.Index];

        if (TrumpModel.GetBatchDecomposeState()) 
        {
            // In decompose mode, taps on items that DeleteEnabled rejects for breaking are
            // ignored.
            if (!trump.DeleteEnabled((int)TrumpModel.TrumpUseType.Break))
                return;

            var cellIcon = cell as TrumpIconNew;
            // A tap toggles the item: an absent item is added and highlighted, a present one is
            // removed and unhighlighted, then the counter updates.
            var cIndex = ChooseModels.IndexOf(trump);
            if (cIndex < 0)
            {
                cellIcon.SetSelectState(true, true);
                ChooseModels.Add(trump);
            }
            else
            {
                cellIcon.SetSelectState(false, true);
                ChooseModels.RemoveAt(cIndex);
            }
            UpdateSelectCount();
        }
        else if (TrumpModel.GetBatchSellState())
        {
            // In sell mode, taps on items that DeleteEnabled rejects for selling are ignored.
            if (!trump.DeleteEnabled((int)TrumpModel.TrumpUseType.Sell))
                return;
         
            var cellIcon = cell as TrumpIconNew;
            var cIndex = ChooseModels.IndexOf(trump);
            if (cIndex < 0)
            {
                cellIcon.SetSelectState(true, true);
                ChooseModels.Add(trump);
            }
            else
            {
                cellIcon.SetSelectState(false, true);
                ChooseModels.RemoveAt(cIndex);
            }
            UpdateSelectCount();
        }
        else
        {
            // Outside batch mode, a tap opens the info view for the tapped item.
            Navigation.OpenViewAsync<TrumpInfoView>(true, (ret) =>
            {
                var view = ret as TrumpInfoView;
                // cell.Index is read when the view finishes opening, not when the tap happens.
                view.SetModel(_models[cell.Index].id);
            });
        }

    }

    void __Trump_Sell()
    {
        TrumpModel.ResetBatchProperty();
        RefreshUI();
    }

    void __Trump_Decompose()
    {
        TrumpModel.ResetBatchProperty();
        RefreshUI();
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _models.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        Navigation.OpenViewAsync<TrumpInfoView>(true, (ret) =>
        {
            var view = ret as TrumpInfoView;
            view.SetModel(_models[cell.Index].id);
        });
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(148, 148);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var iconView = cell as TrumpIconNew;
        TrumpModel model = _models[cell.Index];
        iconView.SetModelInStrengthen(model, _sortType);
        // Selection is redrawn from ChooseModels on every cell update, so reused cells show the
        // right state. Taps pass true as the second argument; this call passes false.
        iconView.SetSelectState(ChooseModels.Contains(model), false);
    }

    void UpdateSelectCount()
    {
        // Shows chosen over listed, for example 3/45.
        SelectCount.text = ChooseModels.Count + "/" + _models.Count;
    }

    public void BatchChoose()
    {
        Navigation.OpenViewAsync<MultiSortView>(false, (ret) =>
        {
            var view = ret as MultiSortView;
            // The filter view gets the current BatchElements and BatchRarities, and calls
            // OnConfirmType with the new choices.
            view.SetViewInfo(SortType.MultiElement, TrumpModel.BatchElements, TrumpModel.BatchRarities, OnConfirmType, SortType.MailRarity);
        });
    }

    public void OnConfirmType(List<int> type1, List<int> type2)
    {
        // A filter confirm replaces the whole selection rather than adding to it.
        ChooseModels.Clear();
        TrumpModel.BatchElements = type1;
        TrumpModel.BatchRarities = type2;
        // The filters are stored before GetBatchModels is called, and its result becomes the new
        // selection.
        ChooseModels = TrumpModel.GetBatchModels();

        int count = ChooseModels.Count;
        // Walks backward so RemoveAt does not shift entries still to be checked. Locked items,
        // items in a team and the player's helper item are removed, so 10 matches with 3 of these
        // leave 7.
        for (int i = count-1; i>=0; i--)
        {
            var traget = ChooseModels[i];
            if(traget.is_lock)
            {
                ChooseModels.RemoveAt(i);
            }
            else if(TeamModel.TrumpInTeam(traget))
            {
                ChooseModels.RemoveAt(i);
            }
            else if(PlayerModel.I.IsHelperTrump(traget))
            {
                ChooseModels.RemoveAt(i);
            }
        }
        RefreshUI();
    }
}
