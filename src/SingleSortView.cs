/*
 * Shows a sort dialog with a single row of tab choices. SetViewInfo fills the tabs and resizes the
 * panels, and it also stores the callback. Clicking a tab only records the index. OnConfirm hands
 * the recorded index to the callback and then closes. Both the background height and the tab block
 * height come from the number of sort strings, rounded up to whole rows.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public class SingleSortView : ViewController
{
    public TabHeader Sort1Type;
    public RectTransform BGTrans;
    public RectTransform Sort1Trans;
    public Transform AniTrans;

    string[] Sort1Infos;
    int _sort1Value;
    UnityAction<int> _callBack;


    static GameObject _sortViewGo;
    static Transform _sortTrans;

    /// <summary>
    /// The y values are negative, and the height code uses their absolute value. Both cell sizes
    /// share y = -73, so the row height is the same whichever size is applied.
    /// </summary>
    public Vector2 CellSize = new Vector2(158, -73);
    public Vector2 BigCellSize = new Vector2(206, -73);
    /// <summary>
    /// Despite its name, this is passed as the header's ColumnCount, so it is the number of tabs
    /// per row.
    /// </summary>
    public int RowCount = 3;
    int BGHeight = 236;
    int Sort1Height = 22;

    Vector3 _rotation = Vector3.forward * 20;


    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }



    /// <summary>
    /// Fills the single tab header from the sort strings for this table and sizes the panels to
    /// fit. If there are no strings for the table, the header is left as it was, and the height
    /// code below sizes the tab block for zero rows.
    /// </summary>
    public void SetViewInfo(SortType table, int sort1, UnityAction<int> callBack)
    {
        Sort1Infos = SortstringConfig.GetStrings(table);
        _sort1Value = sort1;
        int length = 0;
        TabTarget[] tabInfos = null;

        if (Sort1Infos != null)
        {
            length = Sort1Infos.Length;
            tabInfos = new TabTarget[length];
            for (int i = 0; i < length; i++)
            {
                tabInfos[i] = new TabTarget { TabHeadString = Sort1Infos[i] };
            }
            Sort1Type.TabTargets = tabInfos;

            // One or two tabs switch to the wider cells with a 44-unit offset.
            if (length < 3)
            {
                Sort1Type.OffSet = new Vector2(44, 0);
                Sort1Type.CellSize = BigCellSize;
            }
            else
            {
                Sort1Type.CellSize = CellSize;
            }

            Sort1Type.ColumnCount = RowCount;
            Sort1Type.TabIndex = _sort1Value;
        }
      
        Vector2 Size = BGTrans.sizeDelta;
        // Example with 4 strings: 2 rows, so the tab block is 22 + 73*2 = 168 and the background
        // is 236 + 168 = 404.
        Size.y = GetBGHeight();
        BGTrans.sizeDelta = Size;

        Vector2 Size1 = Sort1Trans.sizeDelta;
        Size1.y = GetSort1Height(length);
        Sort1Trans.sizeDelta = Size1;

        _callBack = callBack;

    }

    public override void RefreshUI()
    {
        base.RefreshUI();
       
    }

    /// <summary>
    /// Only records the choice. Nothing reaches the caller until OnConfirm.
    /// </summary>
    public void OnClickTab1(int index, GameObject go)
    {
        _sort1Value = index;
    }

    public void OnConfirm()
    {
        if (_callBack != null)
        {
            _callBack(_sort1Value);

        }
        OnCloseClick();
    }

    public float GetBGHeight()
    {
        float value = BGHeight;
        float value1 = GetSort1Height(Sort1Infos != null ? Sort1Infos.Length : 0);
        value += value1;
        return value;
    }

    /// <summary>
    /// The length argument is ignored. The row count is recomputed from Sort1Infos, with 0 rows
    /// when it is null.
    /// </summary>
    public float GetSort1Height(int length)
    {
        float value = Sort1Height;
        int count = Sort1Infos != null ? Sort1Infos.Length : 0;
        int row = count / RowCount;
        int y = count % RowCount;
        if (y != 0)
            row++;

        value += Mathf.Abs(CellSize.y) * row;
        return value;
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
    }

    /// <summary>
    /// Makes a pop-in effect: it scales to 1.1 over 0.1 s, then back to 1 over 0.08 s.
    /// </summary>
    public void OnViewOpenBegan()
    {
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() =>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }

    public void OnViewOpenEnded()
    {
    }

    public void OnViewCloseBegan()
    {
    }

    public void OnViewCloseEnded()
    {
       
    }
}
