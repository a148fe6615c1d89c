/*
 * Table data source that lists the model's record entries, one MultyBossHistoryCell each at a
 * fixed size. SetModel must run before the table asks for counts or cells. Click and long-touch do
 * nothing.
 */
#pragma warning disable 108,114,472

using UnityEngine;
using UnityEngine.UI;

public class MultyBossHistoryView : ViewController, ITableViewDataSource
{
    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }

    public override AidViewType MyAidType { get { return AidViewType.None; } }

    MultyBossModel _model;

    void Start()
    {
    }

    public void SetModel(MultyBossModel model)
    {
        _model = model;
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return MultyBossHistoryCell.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        // A null record list gives zero cells. Cell Index selects the matching record.
        return _model.record == null ? 0 : _model.record.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var historyCell = cell as MultyBossHistoryCell;
        historyCell.SetModel(_model, _model.record[cell.Index]);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }
}
