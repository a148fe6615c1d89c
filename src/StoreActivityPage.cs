/*
 * Grid of store events whose time condition holds, highest id first. Clicking one hides this page,
 * shows the tab header, sets the store's current tag to the event id and clicks the header's first
 * tab.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreActivityPage : ViewController, ITableViewDataSource
{
    public TableViewController GridView;
    public TabHeader Header;
    private List<StoreEventConfig> _configs;
    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.ViewPage;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        GridView.Reload();
    }
    /// <summary>
    /// Rebuilt on every RefreshUI; the list is created once with capacity equal to the config
    /// count, then cleared and refilled.
    /// </summary>
    void ResetData()
    {
        if (_configs == null)
        {
            _configs = new List<StoreEventConfig>(ConfigModel<StoreEventConfig>.Count());
        }
        _configs.Clear();
        foreach (var item in ConfigModel<StoreEventConfig>.Datas.Values)
        {
            if (GameTimeTool.ConditionTime(item))
            {
                _configs.Add(item);
            }
        }
        _configs.Sort(SortModel);
    }
    public int SortModel(StoreEventConfig former, StoreEventConfig latter)
    {
        // Subtracting the ids sorts them descending, e.g. ids 3 and 7 give 4, placing 7 first.
        return latter.store_event_id - former.store_event_id;
    }
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        gameObject.SetActiveEx(false);
        Header.gameObject.SetActiveEx(true);
        StoreModel.SetCurrentTag(_configs[cell.Index].store_event_id);
        Header.OnHeadClick(0);
    }

    public int OnCellCountGet(TableViewController table)
    {
        // Relies on ResetData having run in RefreshUI, since _configs is null before that.
        return _configs.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {

    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(455, 150);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
    }
}
