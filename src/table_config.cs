/*
 * Shared types for the table views. They are a plain holder of a count and cell size, an enum that
 * picks whether a list starts at its top or bottom, and the data-source interface. Controllers
 * call that interface for the item count, cell sizes, cell filling and cell input.
 */
using UnityEngine;

public class TableViewConfig
{
    public int CellCount;
    public Vector2 CellSize = Vector2.zero;
}

/// <summary>
/// With Bottom, TableViewController's first Update calls MoveToBottom right after Reload.
/// </summary>
public enum TableCellDefaultPos
{
    Top,  //默认从上开始
    Bottom,  //默认从下开始
}

/// <summary>
/// 数据源
/// </summary>
public interface ITableViewDataSource
{
    //区域内cell数量，配置变化
    int OnCellCountGet(TableViewController listController);

    //列表单个Cell大小
    Vector2 OnCellSizeGet(TableViewController controller, int index);

    //数据有变化，刷新单个Cell
    void OnCellUpdate(TableViewController tableView, TableViewCell cell);

    //点击变化,点击Cell
    void OnCellClick(TableViewController listController, TableViewCell cell);

    //长按
    void OnCellLongTouch(TableViewController listController, TableViewCell cell);
}
