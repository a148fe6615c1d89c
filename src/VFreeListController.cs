using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical list whose rows each take the height the data source gives for their index; rows are
/// stacked from the top of the content and only those near the view are made, from the pool.
/// </summary>
public class VFreeListController : TableViewController
{
    // Top of each row (0 or below, going down) and its height, by index.
    private List<float> mTops = new List<float>();
    private List<float> mHeights = new List<float>();
    private float mHeight;

    protected override void ResizeContent()
    {
        CellCount = DataSource.OnCellCountGet(this);
        mTops.Clear();
        mHeights.Clear();
        float y = 0;
        for (int i = 0; i < CellCount; i++)
        {
            Vector2 size = DataSource.OnCellSizeGet(this, i);
            mTops.Add(-y);
            mHeights.Add(size.y);
            y += size.y;
        }
        mHeight = Mathf.Max(y, _viewRect.sizeDelta.y);
        _content.sizeDelta = new Vector2(_content.sizeDelta.x, mHeight);
    }

    protected override void UpdateTableCells()
    {
        // The visible band in content space, widened by half a view on each side.
        float margin = _viewRect.sizeDelta.y * 0.5f;
        float top = -_content.anchoredPosition.y + margin;
        float bottom = -_content.anchoredPosition.y - _viewRect.sizeDelta.y - margin;

        List<int> hidden = new List<int>();
        foreach (var pair in _usedCells)
        {
            int i = pair.Key;
            if (i >= CellCount || mTops[i] - mHeights[i] > top || mTops[i] < bottom)
            {
                hidden.Add(i);
            }
        }
        foreach (int i in hidden)
        {
            TableViewCell cell = _usedCells[i];
            _usedCells.Remove(i);
            cell.gameObject.SetActiveEx(false);
            _unusedCells.Add(cell);
        }

        for (int i = 0; i < CellCount; i++)
        {
            if (mTops[i] - mHeights[i] > top)
            {
                continue;
            }
            if (mTops[i] < bottom)
            {
                break;
            }
            TableViewCell cell = GetCell(i);
            cell.rectTransform.anchoredPosition = new Vector2(CellOffset.x, mTops[i] - CellOffset.y);
        }
    }

    /// <summary>
    /// Scrolls so that the row starts at the top of the view, as far as the content allows.
    /// </summary>
    public override void MoveToIndex(int cellIndex)
    {
        if (cellIndex < 0 || cellIndex >= mTops.Count)
        {
            return;
        }
        float y = Mathf.Min(-mTops[cellIndex], Mathf.Max(mHeight - _viewRect.sizeDelta.y, 0));
        _content.anchoredPosition = new Vector2(_content.anchoredPosition.x, y);
    }
}
