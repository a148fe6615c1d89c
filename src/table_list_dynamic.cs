/*
 * Lays out a vertical list whose rows can differ in height, built on VListController, with
 * RowCount as the item count. ResizeContent asks the data source for each row's size and stacks
 * the rows into cached top positions. UpdateTableCells pools cells whose rows leave a band around
 * the viewport. It then places rows from GetUpdateIndex onward until a row starts below the band.
 * UpdateCellPoss redoes the layout and blends the scroll position toward a chosen row by a 0 to 1
 * progress value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TableCellInfo
{
    //左上角坐标
    public Vector2 Pos = new Vector2();
    public Vector2 RectSize = new Vector2();

    /// <summary>
    /// Pos.y is the row's top and Pos.y - RectSize.y its bottom. Example: top -100 and height 50
    /// span -100 to -150, which is kept for a band from 350 to -1350.
    /// </summary>
    public bool NeedRemove(float topY, float bottomY)
    {
        if (bottomY > Pos.y)
        {
            return true;
        }
        if (Pos.y - RectSize.y > topY)
        {
            return true;
        }
        return false;
    }
}

public class ChangableTableController : VListController
{
    //content高度
    private float _height = 0f;
    /// <summary>
    /// Keyed by row index; entries are overwritten on each resize and never trimmed, so extra keys
    /// can outlive a shorter list.
    /// </summary>
    private Dictionary<int, TableCellInfo> CellInfos = new Dictionary<int, TableCellInfo>();
    protected override void ResizeContent()
    {
        //内容区域设为0
        RowCount = DataSource.OnCellCountGet(this);
        Vector2 newSize = Vector2.zero;
        if (RowCount == 0)
        {
            CellSize = new Vector2(100, 100);
            _content.sizeDelta = new Vector2(0, 0);
            CellInfos.Clear();
            return;
        }
        //默认大小
        CellSize = DataSource.OnCellSizeGet(this, -1);
        Vector2 beginPos = new Vector2(CellSize.x, -CellSize.y);
        newSize.y += CellSize.y;

        TableCellInfo info = null;
        for (int i = 0; i < RowCount; i++)
        {
            Vector2 t = DataSource.OnCellSizeGet(this, i);
            if (CellInfos.ContainsKey(i))
            {
                info = CellInfos[i];
            }
            else
            {
                info = new TableCellInfo();
                CellInfos.Add(i, info);
            }
            info.Pos.y = beginPos.y;
            info.RectSize = t;
            beginPos.y -= t.y;
            newSize.y += t.y;
        }

        // The content is never shorter than the viewport.
        _height = Mathf.Max(newSize.y, _viewRect.sizeDelta.y);
        _content.sizeDelta = new Vector2(0, _height);
    }

    protected override void UpdateTableCells()
    {
        float topY;
        float bottomY;
        var iter = _usedCells.GetEnumerator();
        List<int> invisibleCells = new List<int>();
        // The band extends 750 beyond the view on each side. Example: anchored y 400 and view
        // height 1000 give topY 350 and bottomY 350 - 1000 - 750 = -1400.
        topY = -this._content.anchoredPosition.y + 750f;
        bottomY = topY - this._viewRect.sizeDelta.y - 750f;

        while (iter.MoveNext())
        {
            TableViewCell cell = iter.Current.Value;
            // Cells past RowCount are pooled before the CellInfos lookup.
            if (cell.Index >= RowCount)
            {
                invisibleCells.Add(cell.Index);
                cell.gameObject.SetActiveEx(false);
                _unusedCells.Add(cell);
                continue;
            }
            var cellInfo = CellInfos[iter.Current.Key];
            if (cellInfo.NeedRemove(topY, bottomY))
            {
                invisibleCells.Add(cell.Index);
                cell.gameObject.SetActiveEx(false);
                _unusedCells.Add(cell);
            }
        }

        for (int iIndex = 0, n = invisibleCells.Count; iIndex < n; ++iIndex)
        {
            this._usedCells.Remove(invisibleCells[iIndex]);
        }

        TableCellInfo info = null;
        for (int i = GetUpdateIndex(topY); i < RowCount; i++)
        {
            info = CellInfos[i];
            // Tops fall as the index rises, so the first row that starts below the band ends the
            // pass.
            if (info.Pos.y < bottomY)
            {
                break;
            }
            TableViewCell cell = this.GetCell(i);
            cell.GetComponent<RectTransform>().anchoredPosition = info.Pos;
        }
    }

    public TableCellInfo GetCellInfo(int index)
    {
        return CellInfos[index];
    }

    /// <summary>
    /// Returns the row before the first one whose top lies below topY, so a row straddling the
    /// band's top is included. Example: tops -100, -180, -300 and topY -150 give index 1, which
    /// returns 0.
    /// </summary>
    public int GetUpdateIndex(float topY)
    {
        for (int i = 0; i < RowCount; i++)
        {
            if (topY > CellInfos[i].Pos.y)
            {
                if (i < 1)
                {
                    return 0;
                }
                return i - 1;
            }
        }
        return 0;
    }

    public void SetScrollTouchable(bool canTouching)
    {
        _scrollRect.vertical = canTouching;
    }

    /// <summary>
    /// Does the same placement as UpdateTableCells but without pooling.
    /// </summary>
    private void SetCellPosition()
    {
        float topY = -this._content.anchoredPosition.y + 750f;
        float bottomY = topY - this._viewRect.sizeDelta.y - 750f;
        TableCellInfo info = null;
        for (int i = GetUpdateIndex(topY); i < RowCount; i++)
        {
            info = CellInfos[i];
            if (info.Pos.y < bottomY)
            {
                break;
            }
            TableViewCell cell = this.GetCell(i);
            cell.GetComponent<RectTransform>().anchoredPosition = info.Pos;
        }
    }

    /// <summary>
    /// The row's info is read after ResizeContent, so it reflects the new sizes. contentHeight is
    /// the distance from the row's top to the content's bottom, because Pos.y is negative.
    /// </summary>
    public void UpdateCellPoss(int index, float process)
    {
        process = Mathf.Clamp(process, 0, 1);
        ResizeContent();
        SetCellPosition();
        TableCellInfo info = CellInfos[index];
        float contentHeight = _height + info.Pos.y;
        if (contentHeight > _viewRect.sizeDelta.y) //可以滚动
        {
            //计算出位置
            float newY = -info.Pos.y * (1 - process) + _content.anchoredPosition.y * process;
            _content.anchoredPosition = new Vector2(0, newY);
        }
        else //直接滚动到底部
        {
            // This reduces to _height minus the view height, which is the bottom of the scroll
            // range.
            _content.anchoredPosition = new Vector2(0, -info.Pos.y + contentHeight - _viewRect.sizeDelta.y);
        }
    }

    /// <summary>
    /// 滚动到最上面
    /// </summary>
    public void SetToTop()
    {
        _content.anchoredPosition = Vector2.zero;
    }
}
