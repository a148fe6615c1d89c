/*
 * A grid page that shows the items chosen for a batch sell or decompose. TrumpBatchView supplies
 * them through SetModelsForSelected. RefreshUI reloads the grid, which fills each TrumpIconNew
 * cell from the list at the cell's index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrumpBatchSelectedPage : ViewController, ITableViewDataSource
{
    public GridListController Grid;

	/// <summary>
	/// Starts as null, so SetModelsForSelected must run before the grid asks for a count.
	/// </summary>
	private List<TrumpModel> _models;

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
        Grid.Reload();
    }

    public void SetModelsForSelected(List<TrumpModel> models)
    {
        _models = models;
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        Utils.LogWarning("功能已删除");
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
        return new Vector2(117, 112);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // The scale is set to 0.75 on every update, so reused cells keep the same size.
        cell.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        (cell as TrumpIconNew).SetModel(_models[cell.Index], TrumpSortType.Evo, TrumpChooseFrom.None);
    }
}
