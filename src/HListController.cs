/*
 * Lays out a single horizontal row of pooled cells on top of TableViewController, with ColumnCount
 * holding the item count. ResizeContent sets the content width and the first cell's centre.
 * UpdateTableCells pools cells that have left a band around the viewport, then places columns from
 * the first visible one rightward. The paging overrides shift the content by one viewport width,
 * clamp it to the scroll range, and call Reload so the next Update lays the cells out again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HListController : TableViewController
{
    //一行几个
    [HideInInspector] public int ColumnCount = 1;

    private void Start()
    {
        _scrollRect.horizontal = true;
        _scrollRect.vertical = false;
    }

    protected override void UpdateTableCells()
    {
        // Left edge of the band in content coordinates, half a cell beyond the visible edge.
        // Example: content width 2000, anchored x -300 and cell width 200 give -1000 + 300 - 100 =
        // -800. A view width of 800 puts rightLimitX at 100.
        float leftLimitX = -_content.sizeDelta.x * 0.5f - _content.anchoredPosition.x - CellSize.x * 0.5f;
        float rightLimitX = leftLimitX + this._viewRect.sizeDelta.x + CellSize.x * 0.5f;

        var iter = _usedCells.GetEnumerator();

        List<int> invisibleCells = new List<int>();
        while (iter.MoveNext())
        {
            TableViewCell cell = iter.Current.Value;
            if (cell.rectTransform.anchoredPosition.x + CellSize.x < leftLimitX ||
                cell.rectTransform.anchoredPosition.x > rightLimitX ||
                cell.Index >= ColumnCount)
            {
                invisibleCells.Add(cell.Index);
                // Cells are deactivated and pooled during the enumeration, but their keys are
                // removed only after it ends.
                cell.gameObject.SetActiveEx(false);
                _unusedCells.Add(cell);
            }
        }

        for (int i = 0, n = invisibleCells.Count; i < n; ++i)
        {
            _usedCells.Remove(invisibleCells[i]);
        }

        int x = 0;
        // With the numbers above, (1000 - 800) / 200 = 1, so layout starts at column 1.
        x = (int)((_content.sizeDelta.x * 0.5f + leftLimitX) / CellSize.x);
        if (x < 0) x = 0;

        for (; x < ColumnCount; x++)
        {
            TableViewCell cell = this.GetCell(x);
            float new_x = StartX + CellSize.x * x;
            cell.rectTransform.anchoredPosition = new Vector2(new_x, StartY);
            // The test runs after placement, so the first cell past rightLimitX is still placed.
            if (new_x > rightLimitX)
            {
                break;
            }
        }
    }

    protected override void ResizeContent()
    {
        // Unlike the base CellCount, the item count is kept in ColumnCount, which the loops above
        // use.
        ColumnCount = DataSource.OnCellCountGet(this);
        if (ColumnCount == 0)
        {
            CellSize = new Vector2(100, 100);
            // With no items, the content is exactly as wide as the viewport.
            _content.sizeDelta = new Vector2(_viewRect.sizeDelta.x, 0);
            return;
        }

        // Obtains cell size
        CellSize = DataSource.OnCellSizeGet(this, 0);

        float viewWidth = _viewRect.sizeDelta.x;
        float contentWidth = Mathf.Max(CellSize.x * ColumnCount + CellOffset.x, viewWidth);
        _content.sizeDelta = new Vector2(contentWidth, 0);

        StartY = -CellOffset.y;
        // The first cell's centre sits half a cell in from the content's left edge, plus the
        // offset; StartY uses only the offset.
        StartX = -contentWidth * 0.5f + CellSize.x * 0.5f + CellOffset.x;
    }

    public override bool CanShowLastPage()
    {
        // Going back is allowed once the content has scrolled left by more than one cell width.
        if (_content.anchoredPosition.x < -CellSize.x)
            return true;
        return base.CanShowLastPage();
    }
    public override void ShowLastPage()
    {
        // Moves one viewport width toward the start, clamped at 0.
        Vector2 pos = _content.anchoredPosition + Vector2.right * _viewRect.sizeDelta.x;
        if (pos.x > 0)
        {
            pos.x = 0;
        }
        _content.anchoredPosition = pos;
        Reload();
    }

    public override bool CanShowNextPage()
    {
        // The right limit of scrolling is view width minus content width. Example: view 800 and
        // content 2000 give -1200, so this holds while x is above -1000.
        if (_content.anchoredPosition.x > _viewRect.sizeDelta.x - _content.sizeDelta.x + CellSize.x)
            return true;
        return base.CanShowNextPage();
    }

    public override void ShowNextPage()
    {
        Vector2 pos = _content.anchoredPosition + Vector2.left * _viewRect.sizeDelta.x;
        if (pos.x < _viewRect.sizeDelta.x - _content.sizeDelta.x)
        {
            pos.x = _viewRect.sizeDelta.x - _content.sizeDelta.x;
        }
        _content.anchoredPosition = pos;
        Reload();
    }
}
