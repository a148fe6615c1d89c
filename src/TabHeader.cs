using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab heads made from HeadPrefab, ColumnCount to a row (0: one row), placed from OffSet by
/// CellSize per column and per row (y is signed: negative goes down). Selecting a tab shows its
/// target page and calls OnTabChanged(index, page) on the view above; the first tab is selected at
/// Start unless one was chosen before.
/// </summary>
public class TabHeader : MonoBehaviour
{
    private static readonly string[] HandlerNames = { "OnTabChanged", "OnTabChange" };

    public GameObject HeadPrefab;
    public int ColumnCount = 0;
    public Vector2 CellSize = new Vector2(190, -73);
    public Vector2 OffSet = Vector2.zero;

    [SerializeField] private TabTarget[] mTabTargets = new TabTarget[0];
    private int mTabIndex;
    private bool mSelected;
    protected List<GameObject> mHeads = new List<GameObject>();

    public TabTarget[] TabTargets
    {
        get
        {
            return mTabTargets;
        }
        set
        {
            mTabTargets = value ?? new TabTarget[0];
            BuildHeads();
        }
    }

    /// <summary>
    /// Setting it selects that tab, as a click on its head does.
    /// </summary>
    public int TabIndex
    {
        get
        {
            return mTabIndex;
        }
        set
        {
            OnHeadClick(value);
        }
    }

    protected virtual int TabCount
    {
        get { return mTabTargets.Length; }
    }

    protected virtual string GetTitle(int index)
    {
        return mTabTargets[index] == null ? string.Empty : mTabTargets[index].TabHeadString;
    }

    protected virtual GameObject GetTarget(int index)
    {
        return mTabTargets[index] == null ? null : mTabTargets[index].Target;
    }

    protected virtual void Start()
    {
        if (!mSelected && TabCount > 0)
        {
            OnHeadClick(mTabIndex);
        }
    }

    public void OnHeadClick(int index)
    {
        if (index < 0 || index >= TabCount)
        {
            return;
        }
        BuildHeads();
        mTabIndex = index;
        mSelected = true;
        for (int i = 0; i < TabCount; i++)
        {
            if (i < mHeads.Count)
            {
                mHeads[i].GetComponent<Button>().interactable = i != index;
            }
            GameObject target = GetTarget(i);
            if (target != null)
            {
                target.SetActiveEx(i == index);
            }
        }
        GameObject page = GetTarget(index);
        if (page == null && index < mHeads.Count)
        {
            page = mHeads[index];
        }
        UIMessage.SendUpwards(this, HandlerNames, index, page);
    }

    /// <summary>
    /// Shows the red dot (a child named RedDot) on the heads whose entry is true.
    /// </summary>
    public void RefreshHead(bool[] states)
    {
        for (int i = 0; i < mHeads.Count; i++)
        {
            Transform dot = mHeads[i].transform.Find("RedDot");
            if (dot != null)
            {
                dot.gameObject.SetActiveEx(states != null && i < states.Length && states[i]);
            }
        }
    }

    protected void BuildHeads()
    {
        if (HeadPrefab == null)
        {
            return;
        }
        HeadPrefab.SetActiveEx(false);
        int count = TabCount;
        for (int i = mHeads.Count; i < count; i++)
        {
            GameObject head = Instantiate(HeadPrefab, transform);
            int index = i;
            head.GetOrAddComponent<Button>().onClick.AddListener(() => OnHeadClick(index));
            mHeads.Add(head);
        }
        for (int i = 0; i < mHeads.Count; i++)
        {
            GameObject head = mHeads[i];
            head.SetActiveEx(i < count);
            if (i >= count)
            {
                continue;
            }
            head.name = "Tab" + i;
            Text title = head.GetComponentInChildren<Text>(true);
            if (title == null)
            {
                title = head.AddComponent<UIText>();
            }
            title.text = GetTitle(i);
            int column = ColumnCount > 0 ? i % ColumnCount : i;
            int row = ColumnCount > 0 ? i / ColumnCount : 0;
            head.GetComponent<RectTransform>().anchoredPosition = OffSet + new Vector2(CellSize.x * column, CellSize.y * row);
        }
    }
}
