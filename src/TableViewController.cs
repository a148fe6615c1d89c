/*
 * Base controller for a scrolling list whose cells are pooled, bound to a ScrollRect on the same
 * object. Awake caches the ScrollRect, content and viewport, and takes View as the data source. It
 * throws if View does not implement ITableViewDataSource or if there is no prefab. The first
 * Update calls Reload, which pools every cell and calls the ResizeContent override. Later Updates
 * call the UpdateTableCells override, then refresh the page buttons, whenever the data changed or
 * the content moved. GetCell supplies cells from the pool or the prefab and has the data source
 * fill them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TableViewController : MonoBehaviour
{
    [HideInInspector]
    public int CellCount = 0;
    public Vector2 CellOffset = Vector2.zero;
    //CellSize从预置体上获得；左上角为其锚点，childAnchor设为UpperLeft
    public Vector2 CellSize = new Vector2(-1, -1);
    public Vector3 CellScale = Vector3.one;
    public GameObject CellPrefab;
    public ViewController View;
    public VELDEBEXButton LastPageBtn;
    public VELDEBEXButton NextPageBtn;
    public TableCellDefaultPos DefaultPos;
    public ITableViewDataSource DataSource;

    public List<AudioClip> CellClickAudios = new List<AudioClip>();
    public List<string> AudioPaths = new List<string>();
    protected float StartY = 0f;
    protected float StartX = 0f;

    /// <summary>
    /// Live cells keyed by data index; the pool below hands out its last entry first.
    /// </summary>
    protected Dictionary<int, TableViewCell> _usedCells = new Dictionary<int, TableViewCell>();
    protected List<TableViewCell> _unusedCells = new List<TableViewCell>();

    [HideInInspector] public Scrollbar HorizontalScrollBar;
    [HideInInspector] public Scrollbar VerticalScrollBar;

    //First Update To Layout
    protected bool _dataChanged = false;
    protected bool _initialized = false;

    protected ScrollRect _scrollRect;
    protected RectTransform _content;
    protected RectTransform _viewRect;

    protected Vector3 _touchStart;
    protected Vector3 _touchLast;

    /// <summary>
    /// The content position at the last layout; any change from it triggers a new layout in Update.
    /// </summary>
    protected Vector3 _lastContent;

    public bool TouchEnabled
    {
        set
        {
            _scrollRect.horizontal = _scrollRect.vertical = value;
        }
        get
        {
            // Reads true only when both axes are enabled, so a list that scrolls only horizontally
            // reports false.
            return _scrollRect.horizontal && _scrollRect.vertical;
        }
    }

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _content = _scrollRect.content;
        DataSource = View as ITableViewDataSource;
        if (DataSource == null)
        {
            throw new Exception("ListView need DataSource");
        }
        if (CellPrefab == null)
        {
            throw new Exception("ListView need Cell Prefab");
        }
        _lastContent = _content.localPosition;
        _viewRect = GetComponent<RectTransform>();
        HorizontalScrollBar = _scrollRect.horizontalScrollbar;
        VerticalScrollBar = _scrollRect.verticalScrollbar;
        _initialized = false;
        if (CellSize.x < 0 && CellSize.y < 0)
        {
            // The data source is asked first with a null controller; the prefab's sizeDelta is
            // used only if that answer is also negative in both components.
            CellSize = DataSource.OnCellSizeGet(null, 0);
            if (CellSize.x < 0 && CellSize.y < 0)
            {
                CellSize = CellPrefab.GetComponent<RectTransform>().sizeDelta;
            }
        }
    }

    /// <summary>
    /// 刷新当前区域内容大小
    /// </summary>
    public void Reload()
    {
        // Marking the controller initialized stops Update from calling Reload again. _dataChanged
        // makes the next Update run UpdateTableCells, so cells appear one frame after Reload.
        _initialized = true;
        _dataChanged = true;
        foreach (var cell in _usedCells)
        {
            cell.Value.gameObject.SetActiveEx(false);
            _unusedCells.Add(cell.Value);
        }
        _usedCells.Clear();
        ResizeContent();
    }

    protected virtual void ResizeContent()
    {
    }

    public void MoveContentBottom()
    {
        // Puts the content's bottom at the view's bottom; the value is negative when the content
        // is shorter than the view.
        Vector2 pos = new Vector2(0, _content.sizeDelta.y - _viewRect.sizeDelta.y);
        _content.anchoredPosition = pos;
    }

    void Update()
    {
        if (CellPrefab == null || DataSource == null)
            return;

        if (!_initialized)
        {
            Reload();
            // Bottom-start lists are scrolled only on this first Reload.
            if (DefaultPos == TableCellDefaultPos.Bottom)
            {
                MoveToBottom();
            }
        }
        else
        {
            // Layout runs only when data changed or the content moved, so an idle list does no
            // work per frame.
            if (_dataChanged || _lastContent != _content.localPosition)
            {
                _lastContent = _content.localPosition;
                UpdateTableCells();
                _dataChanged = false;
                UpdatePageBtns();
            }
        }
    }

    protected virtual void UpdateTableCells()
    {
    }

    public List<TableViewCell> GetUsedCells()
    {
        List<TableViewCell> l = new List<TableViewCell>();
        foreach (var cell in _usedCells)
        {
            l.Add(cell.Value);
        }
        return l;
    }

    public TableViewCell GetCell(int index,bool needcreate = true)
    {
        TableViewCell cell = null;

        if (_usedCells.ContainsKey(index))
        {
            cell = _usedCells[index];
            cell.Index = index;
            // A cached cell is refilled only during a data-changed pass; with needcreate false an
            // uncached index returns null without creating anything.
            if (_dataChanged && needcreate)
            {
                DataSource.OnCellUpdate(this, cell);
            }
            return cell;
        }

        if (needcreate)
        {
            if (_unusedCells.Count > 0)
            {
                cell = _unusedCells[_unusedCells.Count - 1];
                _unusedCells.RemoveAt(_unusedCells.Count - 1);
                _usedCells.Add(index, cell);
                // Pooled cells keep the controller, RectTransform and scale set at creation, so
                // they only need reactivating.
                cell.gameObject.SetActiveEx(true);
            }
            else
            {
                var cellObj = GameObject.Instantiate(CellPrefab, _content);
                cellObj.SetActiveEx(true);
                cell = cellObj.GetComponent<TableViewCell>();
                if (cell == null)
                {
                    throw new Exception("TableView Need Cell");
                }
                cell.tableViewController = this;
                cell.rectTransform = cell.GetComponent<RectTransform>();
                // CellScale is applied only at creation, so changing it later affects only new
                // cells.
                cell.rectTransform.localScale = CellScale;
                _usedCells.Add(index, cell);
                cell.OnCreate();
            }

            // Index is set before OnCellUpdate so the data source can read which item to show.
            cell.Index = index;
            DataSource.OnCellUpdate(this, cell);
        }

        return cell;
    }

    private TableViewCell GetTouchCell(Vector3 touch)
    {
        TableViewCell cell = null;
        foreach (var item in _usedCells)
        {
            var rt = item.Value.transform as RectTransform;
            // The test treats the cell's world position as its lower-left corner and sizeDelta as
            // its extent; a hit needs an offset in [0, size) on both axes.
            float localX = touch.x - rt.position.x;
            float localY = touch.y - rt.position.y;
            if (localX >= 0 && localX < rt.sizeDelta.x)
            {
                if (localY >= 0 && localY < rt.sizeDelta.y)
                {
                    cell = item.Value;
                    break;
                }
            }
        }
        return cell;
    }

    private void CheckTouchDown(PointerEventData data)
    {
    }

    private void CheckTouchMove(PointerEventData data)
    {
    }

    private void CheckTouchUp(PointerEventData data)
    {
    }

    public TableViewCell GetShowCell(int index)
    {
        if (_usedCells.ContainsKey(index))
        {
            return _usedCells[index];
        }
        return null;
    }

    public ScrollRect GetScrollRect()
    {
        return _scrollRect;
    }

    public virtual bool CanShowNextPage()
    {
        return false;
    }

    public virtual void ShowNextPage()
    {

    }

    public virtual bool CanShowLastPage()
    {
        return false;
    }

    public virtual void ShowLastPage()
    {
    }

    public void UpdatePageBtns()
    {
        // Both buttons must be assigned, or neither is updated.
        if (LastPageBtn == null || NextPageBtn == null)
            return;
        LastPageBtn.SetEnabled(CanShowLastPage());
        NextPageBtn.SetEnabled(CanShowNextPage());
    }

    public void MoveToTop()
    {
        // A normalized position of 1 is the top of the vertical scroll range.
        _scrollRect.verticalNormalizedPosition = 1;
    }

    public void MoveToBottom(float height = -1)
    {
        // Example: content 1500 and view 600 scroll to 900; a given height of 800 scrolls to 200.
        // Results below 0 are clamped to 0.
        if (height < 0)
            height = _content.sizeDelta.y - _scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        else
            height -= _scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        if (height < 0)
            height = 0;
        _content.anchoredPosition = new Vector2(0, height);
    }

    public virtual void MoveToIndex(int cellIndex)
    {
    }

    public void PlayAudio(int index)
    {
        if (index < 0)
        {
            return;
        }
        // Clips take priority; the path list is consulted with the same index. Example: with 2
        // clips and 5 paths, index 3 plays AudioPaths[3].
        if (index < CellClickAudios.Count)
        {
            AudioPlayer.PlayUIClick(CellClickAudios[index]);
        }
        else if (index < AudioPaths.Count)
        {
            AudioPlayer.PlayUIClick(AudioPaths[index]);
        }
    }
}
