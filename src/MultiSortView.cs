/*
 * Provides a dialog for picking two groups of sort options, each shown as a MultiChooser grid
 * filled from a SortstringConfig table. SetViewInfo copies the incoming selections and fills both
 * choosers. It then sizes the background and both group rects from the option counts and moves the
 * second group below the first. The choosers report changes through ChooseType1 and ChooseType2.
 * OnConfirm passes both lists to the callback only when each list holds at least one value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MultiSortView : ViewController
{
    public MultiChooser Sort1Type;
    public MultiChooser Sort2Type;
    public RectTransform BGTrans;
    public RectTransform Sort1Trans;
    public RectTransform Sort2Trans;

    string[] Sort1Infos;
    string[] Sort2Infos;
    List<int> _sort1Value = new List<int>();
    List<int> _sort2Value = new List<int>();
    public Vector2 CellSize = new Vector2(158, -73);
    public int RowCount = 3;
    MultiChooseConfirm _callBack;
    static GameObject _sortViewGo;
    static Transform _sortTrans;
    int BGHeight = 280;
    int Sort1Height = 22;
    int Sort2Height = 22;

    public Transform AniTrans;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    Vector3 _rotation = Vector3.forward * 20f;

    /// <summary>
    /// secondType defaults to UpDown. The selection lists are copied, so the caller's lists stay
    /// unchanged while the user picks.
    /// </summary>
    public void SetViewInfo(SortType table, List<int> sort1, List<int> sort2, MultiChooseConfirm callBack, SortType secondType = SortType.UpDown)
    {
        Sort1Infos = SortstringConfig.GetStrings(table);
        Sort2Infos = SortstringConfig.GetStrings(secondType);
        
        _sort1Value = new List<int>(sort1);
        _sort2Value = new List<int>(sort2);
        if (Sort1Infos != null)
        {
            // The first group's tab title uses one text id for MailType and another for every
            // other table.
            Sort1Type.SetTabText(table == SortType.MailType ? TextConfig.Tr(10200061) : TextConfig.Tr(10400029));
            // RowCount is used as the chooser's column count, and the height methods divide option
            // counts by the same value.
            Sort1Type.ColumnCount = RowCount;
            Sort1Type.CellSize = CellSize;
            Sort1Type.SetChooseState(Sort1Infos, _sort1Value);
        }
        if (Sort2Infos != null)
        {
            Sort2Type.SetTabText(TextConfig.Tr(10400026));
            Sort2Type.ColumnCount = RowCount;
            Sort2Type.CellSize = CellSize;
            Sort2Type.SetChooseState(Sort2Infos, _sort2Value);
        }

        Vector2 dest = BGTrans.sizeDelta;
        dest.y = GetBGHeight();
        BGTrans.sizeDelta = dest;

        Vector2 dest1 = Sort1Trans.sizeDelta;
        // Sizing runs even when an info array is null; a missing string table for either type
        // is sized as an empty group.
        dest1.y = GetSort1Height(Sort1Infos == null ? 0 : Sort1Infos.Length);
        Sort1Trans.sizeDelta = dest1;

        Vector2 dest2 = Sort2Trans.sizeDelta;
        dest2.y = GetSort2Height(Sort2Infos == null ? 0 : Sort2Infos.Length);
        Sort2Trans.sizeDelta = dest2;

        Vector2 dest3 = Sort2Trans.anchoredPosition;
        // Moves the second group down by the first group's height, then back up by Sort1Height,
        // and then down again by the absolute cell height, because CellSize.y is negative. With 4
        // first-group options and the defaults, the height is 22 + 2*73 = 168, so y changes by
        // -168 + 22 + 73 = -73.
        dest3.y = dest3.y - dest1.y + Sort1Height - CellSize.y;
        Sort2Trans.anchoredPosition = dest3;
        _callBack = callBack;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void OnConfirm()
    {
        // An empty selection in either group shows a message and keeps the dialog open.
        if (_sort1Value.Count < 1 || _sort2Value.Count < 1)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200053));
            return;
        }
        if (_callBack != null)
        {
            _callBack(_sort1Value, _sort2Value);
        }
        OnCloseClick();
    }

    /// <summary>
    /// The total is the base 280 plus both group heights. With 5 and 2 options and RowCount 3, that
    /// is 280 + (22 + 146) + (22 + 73) = 543.
    /// </summary>
    public float GetBGHeight()
    {
        float ret = BGHeight;
        float sort1 = GetSort1Height(Sort1Infos == null ? 0 : Sort1Infos.Length);
        float sort2 = GetSort2Height(Sort2Infos == null ? 0 : Sort2Infos.Length);
        ret += sort1;
        ret += sort2;
        return ret;
    }

    public float GetSort1Height(int length)
    {
        float ret = Sort1Height;
        // Rows are the option count divided by RowCount, rounded up, and each row adds the
        // absolute cell height. Zero options give only the 22 header; 7 options with RowCount 3
        // give 3 rows, 22 + 219 = 241. RowCount must be non-zero.
        int temp = length/RowCount;
        int remainder = length%RowCount;
        if (remainder != 0)
        {
            temp ++;
        }
        ret += Mathf.Abs(CellSize.y) * temp;
        return ret;
    }

    public float GetSort2Height(int length)
    {
        float ret = Sort2Height;
        int temp = length / RowCount;
        int remainder = length % RowCount;
        if (remainder != 0)
        {
            temp++;
        }
        ret += Mathf.Abs(CellSize.y) * temp;
        return ret;
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
    }

    public void ChooseType1(List<int> typelist)
    {
        _sort1Value = typelist;
    }

    public void ChooseType2(List<int> typelist)
    {
        _sort2Value = typelist;
    }

    public void OnViewOpenBegan()
    {
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() => {
            AniTrans.DOScale(Vector3.one, 0.08f);
        }
        );
        // Sends a synthetic pointer click to this GameObject while the view opens.
        ExecuteEvents.Execute<IPointerClickHandler>(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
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
