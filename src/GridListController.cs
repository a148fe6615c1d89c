/*
 * Lays out a vertically scrolling grid of pooled cells on top of TableViewController.
 * ResizeContent fetches the item count and cell size, then sets the content height and the first
 * cell's centre (StartX, StartY). UpdateTableCells pools cells that have left a band around the
 * viewport. It then places cells row by row, starting at the first row inside the band, until a
 * row falls below it. Positions are anchoredPosition values measured from the content's centre.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridListController : TableViewController
{
    //一行几个
    public int ColumnCount = 1;
    [HideInInspector] public int RowCount = 1;

    private void Start()
    {
        _scrollRect.horizontal = false;
    }

    protected override void UpdateTableCells()
    {
        // Top of the band in content coordinates, three quarters of a cell above the visible top.
        // Example: content height 1000, anchored y 200 and cell height 100 give 500 - 200 + 75 =
        // 375. With a view height of 600 the bottom is 375 - 600 - 125 = -350.
        float topLimitY = _content.sizeDelta.y * 0.5f - _content.anchoredPosition.y + CellSize.y * 0.75f;
        float botLimitY = topLimitY - this._viewRect.sizeDelta.y - CellSize.y * 1.25f;

        var iter = _usedCells.GetEnumerator();
        List<int> invisibleCells = new List<int>();
        while (iter.MoveNext())
        {
            TableViewCell cell = iter.Current.Value;
            if (cell.rectTransform.anchoredPosition.y > topLimitY ||
                cell.rectTransform.anchoredPosition.y < botLimitY ||
                cell.Index >= CellCount)
            {
                // Indices are collected first and removed afterwards because a Dictionary cannot
                // be modified while it is being enumerated.
                invisibleCells.Add(cell.Index);
            }
        }

        for (int i = 0, n = invisibleCells.Count; i < n; ++i)
        {
            var cell = _usedCells[invisibleCells[i]];
            _unusedCells.Add(cell);
            _usedCells.Remove(invisibleCells[i]);
            cell.gameObject.SetActiveEx(false);
        }

        int x = 0;
        int y = 0;

        // First row to lay out: the distance from the content top down to topLimitY, in whole
        // cells. With the numbers above, (500 - 375) / 100 = 1, so the first index is ColumnCount.
        y = (int)((_content.sizeDelta.y * 0.5f - topLimitY) / CellSize.y);
        if (y < 0) y = 0;
        int index = y * ColumnCount + x;

        // Loop Vertical cell
        while (index < CellCount)
        {
            TableViewCell cell = this.GetCell(index);

            // Calc the exact position
            float new_x = StartX + CellSize.x * x;
            float new_y = StartY - CellSize.y * y;
            cell.rectTransform.anchoredPosition = new Vector2(new_x, new_y);

            x++;
            index++;

            // Start a new horizontal X (x = 0), Y + 1
            if (x >= ColumnCount)
            {
                y++;
                x = 0;

                // The check runs only when a row ends, so a started row is always completed before
                // the loop stops.
                if (StartY - CellSize.y * y < botLimitY)
                {
                    break;
                }
            }
        }
    }

    protected override void ResizeContent()
    {
        CellCount = DataSource.OnCellCountGet(this);
        if (CellCount == 0)
        {
            CellSize = new Vector2(100, 100);
            _content.sizeDelta = new Vector2(0, 0);
            _content.anchoredPosition = Vector2.zero;
            return;
        }
        // Example: 10 cells in 3 columns give 4 rows.
        RowCount = Mathf.CeilToInt((float)CellCount / (float)ColumnCount);

        // Obtains cell size
        CellSize = DataSource.OnCellSizeGet(this, 0);

        // The height is at least the viewport's height, so a short list still fills the view.
        float contentHeight = Mathf.Max(CellSize.y * RowCount + CellOffset.y, _viewRect.sizeDelta.y);

        _content.sizeDelta = new Vector2(0, contentHeight);

        // StartY is the centre of the first row. StartX is measured from the view's width because
        // the content's width is set to 0.
        StartY = contentHeight * 0.5f - CellSize.y * 0.5f - CellOffset.y;
        StartX = -this._viewRect.sizeDelta.x * 0.5f + CellSize.x * 0.5f + CellOffset.x;
    }

    public override void MoveToIndex(int cellIndex)
    {
        if (cellIndex <= 0)
        {
            cellIndex = 0;
        }
        // RowCount is reused here as scratch space; ResizeContent recomputes it. Example: index 7
        // with 3 columns gives ceil(7/3) - 1 = 2, so the content moves up 2 cell heights plus
        // CellOffset.y.
        RowCount = Mathf.CeilToInt((float)cellIndex / (float)ColumnCount);
        RowCount = Mathf.Max(RowCount - 1, 0);
        CellSize = DataSource.OnCellSizeGet(this, 0);
        float contentHeight = Mathf.Max(CellSize.y * RowCount + CellOffset.y, 0);
        _content.anchoredPosition = new Vector2(0, contentHeight);
    }
}
