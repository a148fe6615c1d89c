/*
 * Shows a sort dialog with two tab rows. The first row comes from the caller's string table, and
 * the second from another table that defaults to UpDown. SetViewInfo fills both headers and sizes
 * the background and each block from the string counts. OnClickTab1 and OnClickTab2 only record
 * the choices. OnConfirm passes both indices to the callback and closes. Each block's height is a
 * fixed 22 plus one cell height per started row of RowCount tabs.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public class SortView : ViewController
{
    public TabHeader Sort1Type;
    public TabHeader Sort2Type;
    public RectTransform BGTrans;
    public RectTransform Sort1Trans;
    public RectTransform Sort2Trans;
    public Transform AniTrans;

    string[] Sort1Infos;
    string[] Sort2Infos;

    /// <summary>
    /// The y value is negative, and heights use its absolute value, giving 73 per row.
    /// </summary>
    public Vector2 CellSize = new Vector2(190, -73);
    public int RowCount = 3;
    int BGHeight = 236;
    int Sort1Height = 22;
  
    int Sort2Height = 22;
   

    int _sort1Value;
    int _sort2Value;
    UnityAction<int,int> _callBack;


    static GameObject _sortViewGo;
    static Transform _sortTrans;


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
    /// secondType picks the table for the second row and defaults to SortType.UpDown. sort1 and
    /// sort2 become the initially selected tab indices.
    /// </summary>
    public void SetViewInfo(SortType table, int sort1, int sort2, UnityAction<int,int> callBack, SortType secondType = SortType.UpDown)
    {
        Sort1Infos = SortstringConfig.GetStrings(table);
        Sort2Infos = SortstringConfig.GetStrings(secondType);

        _sort1Value = sort1;
        _sort2Value = sort2;
        int length = 0;
        TabTarget[] tabInfos=null;

        if (Sort1Infos != null)
        {
            length = Sort1Infos.Length;
            tabInfos = new TabTarget[length];
            for (int i = 0; i < length; i++)
            {
               tabInfos[i] = new TabTarget { TabHeadString = Sort1Infos[i] };
            }
            Sort1Type.TabTargets = tabInfos;
            Sort1Type.ColumnCount = RowCount;
            Sort1Type.CellSize = CellSize;
            Sort1Type.TabIndex = _sort1Value;
        }
        if (Sort2Infos != null)
        {
            length = Sort2Infos.Length;
            tabInfos = new TabTarget[length];
            for (int i = 0; i < length; i++)
            {
                tabInfos[i] = new TabTarget { TabHeadString = Sort2Infos[i] };
            }
            Sort2Type.ColumnCount = RowCount;
            Sort2Type.CellSize = CellSize;
            // One or two entries shift the second row right by half a cell width.
            if (Sort2Infos.Length < 3)
            {
                Sort2Type.OffSet = new Vector2(CellSize.x * 0.5f, 0f);
            }
            Sort2Type.TabTargets = tabInfos;
            Sort2Type.TabIndex = _sort2Value;
        }
        Vector2 Size = BGTrans.sizeDelta;
        Size.y = GetBGHeight();
        BGTrans.sizeDelta = Size;

        
        Vector2 Size1 = Sort1Trans.sizeDelta;
        // The size code reads Sort1Infos.Length and Sort2Infos.Length without a null check. A
        // table with no strings therefore throws a NullReferenceException here, in GetBGHeight
        // just above.
        Size1.y = GetSort1Height(Sort1Infos.Length);
        Sort1Trans.sizeDelta = Size1;
       
        
        Vector2 size2 = Sort2Trans.sizeDelta;
        size2.y = GetSort2Height(Sort2Infos.Length);
        Sort2Trans.sizeDelta = size2;

        _callBack = callBack;

    }

    public override void RefreshUI()
    {
        base.RefreshUI();
       
    }

    /// <summary>
    /// Records the first-row choice for OnConfirm.
    /// </summary>
    public void OnClickTab1(int index, GameObject go)
    {
        _sort1Value = index;
    }

    /// <summary>
    /// Records the second-row choice for OnConfirm.
    /// </summary>
    public void OnClickTab2(int index, GameObject go)
    {
        _sort2Value = index;
    }

    /// <summary>
    /// Passes both recorded indices, then closes even when there is no callback.
    /// </summary>
    public void OnConfirm()
    {
        if (_callBack != null)
        {
            _callBack(_sort1Value, _sort2Value);
           
        }
        OnCloseClick();
    }

    /// <summary>
    /// Example with 5 and 2 strings and RowCount 3: the blocks are 22 + 73*2 = 168 and 22 + 73*1 =
    /// 95, so the background is 236 + 168 + 95 = 499.
    /// </summary>
    public float GetBGHeight()
    {
        float value = BGHeight;
        float value1 = GetSort1Height(Sort1Infos.Length);
        float value2 = GetSort2Height(Sort2Infos.Length);
        value += value1;
        value += value2;
        return value;
    }

    /// <summary>
    /// The length argument is ignored. Rows come from Sort1Infos, so 5 entries give 5/3 = 1 plus 1
    /// for the remainder, which is 2.
    /// </summary>
    public float GetSort1Height(int length)
    {
        float value = Sort1Height;
        int row = Sort1Infos.Length / RowCount;
        int y = Sort1Infos.Length % RowCount;
        if (y != 0)
            row++;

        value += Mathf.Abs(CellSize.y)*row;
        return value;
    }

    /// <summary>
    /// Works like GetSort2Height's first-row twin, using Sort2Infos. The argument is also ignored.
    /// </summary>
    public float GetSort2Height(int length)
    {
        float value = Sort2Height;
        int row = Sort2Infos.Length / RowCount;
        int y = Sort2Infos.Length % RowCount;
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
