/*
 * A grid page that lists the rewards a batch action would give. TrumpBatchView supplies the list
 * through SetModels. RefreshUI reloads the grid, which calls back into the data-source methods for
 * the count and for each GetIcon cell at its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrumpBatchGetPage : ViewController, ITableViewDataSource
{
    public GridListController Gird;

    private List<CRUnit> _models = new List<CRUnit>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.ViewPage; } 
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        Gird.Reload();
    }

    public void SetModels(List<CRUnit> models)
    {
        // Keeps a reference to the caller's list, so changes the caller makes to that list appear
        // on the next reload.
        _models = models;
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _models.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        // Every row uses the same 400 by 30 size, whatever the index.
        return new Vector2(400, 30);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as GetIcon).SetModel(_models[cell.Index]);
    }
}
