/*
 * A warehouse item list with tabs. Each tab change stores the tab index and refreshes. The refresh
 * filters all items by their config item_type and reloads the grid. The grid reads the count and
 * each cell's contents from _currentItems, and both tap and long press open the item's info view.
 * Destroying the view resets RewardModel data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WareHouseListView : ViewController, ITableViewDataSource
{
    public GridListController GridListView;


    /// <summary>
    /// The selected tab index, starting at 0.
    /// </summary>
    private int PageIndex;
    private ItemModelType CurrentType;
    private List<ItemModel> _currentItems;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.TopLeft;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return TextConfig.Tr(12500023);
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        GridListView.Reload();
    }

    void ResetData()
    {
        // Maps tabs to item types: 0 upgrade stuff, 1 fragments, 2 enhance, 3 gifts, gift boxes
        // and materials together, 4 keys. Any other index shows Other.
        _currentItems = ItemModel.ListWith((o) =>
        {
            switch (PageIndex)
            {
                case 0:
                    return o.Config.item_type == (int)ItemModelType.UpgradeStuff;
                case 1:
                    return o.Config.item_type == (int)ItemModelType.Fragment;
                case 2:
                    return o.Config.item_type == (int)ItemModelType.Enhance;
                case 3:
                    return o.Config.item_type == (int)ItemModelType.Gift ||
                        o.Config.item_type == (int)ItemModelType.GiftBox ||
                        o.Config.item_type == (int)ItemModelType.Material;
                case 4:
                    return o.Config.item_type == (int)ItemModelType.Key;
                default:
                    return o.Config.item_type == (int)ItemModelType.Other;
            }
        });

    }

    public void OnTabChanged(int index, GameObject go)
    {
        PageIndex = index;
        RefreshUI();
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        ItemModel item = _currentItems[cell.Index];
        item.OpenInfoView();
    }

    public int OnCellCountGet(TableViewController table)
    {
        // _currentItems stays null until the first RefreshUI, so a count request before then gives
        // an empty grid.
        if (_currentItems == null)
        {
            return 0;
        }
        return _currentItems.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        ItemModel item = _currentItems[cell.Index];
        item.OpenInfoView();
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(165, 170);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        ItemModel model = _currentItems[cell.Index];
        var iconView = cell as ItemIconNew;
        iconView.SetNormalModel(model);
    }

    protected override void OnDestroy()
    {
        RewardModel.ResetData();
        base.OnDestroy();
    }
}
