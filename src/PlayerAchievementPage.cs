/*
 * Achievement page that is its own table data source. Cells would be 862 by 70, but the count is
 * zero, so the grid shows no rows and the cell callbacks do nothing.
 */
using UnityEngine;

public class PlayerAchievementPage : ViewController, ITableViewDataSource
{
    public TableViewController Grid;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.ViewPage; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(862, 70);
    }

    public int OnCellCountGet(TableViewController table)
    {
        return 0;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    public void OnAchiveClick(SwitchButton btn, GameObject go, int index)
    {
        // Clicking an achievement switch only logs its index.
        Utils.Log("OnAchiveClick:" + index.ToString());
    }

    public void OnClickTag(int index, GameObject go)
    {
    }
}
