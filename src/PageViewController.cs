using UnityEngine;

/// <summary>
/// Shows one page at a time in a cell made from PagePrefab. Moving past either end wraps when
/// PageLoop is set and stops otherwise. Each page shown calls the view's handler taking
/// (PageViewCell, int) to fill the cell, then its page-change-complete handler.
/// </summary>
public class PageViewController : MonoBehaviour
{
    private static readonly string[] CompleteNames = { "OnPageChangeComplete", "OnPageChengeComplete", "OnPageChangeComplate" };

    public GameObject PagePrefab;
    public int PageCount;
    public int PageIndex;
    public bool PageLoop;

    private PageViewCell mCell;
    private bool mShown;

    void Update()
    {
        if (!mShown && PageCount > 0)
        {
            Reload();
        }
    }

    /// <summary>
    /// Shows the current page again, kept inside the page count; while hidden (its view under
    /// another), at the first Update once shown, as TableViewController lays out its cells.
    /// </summary>
    public void Reload()
    {
        if (!gameObject.activeInHierarchy)
        {
            mShown = false;
            return;
        }
        SetPageIndex(PageIndex);
    }

    public void SetPageIndex(int index)
    {
        if (PageCount <= 0)
        {
            return;
        }
        PageIndex = Mathf.Clamp(index, 0, PageCount - 1);
        ShowPage();
    }

    public void MovePage(bool next)
    {
        if (PageCount <= 0)
        {
            return;
        }
        int index = PageIndex + (next ? 1 : -1);
        if (index < 0 || index >= PageCount)
        {
            if (!PageLoop)
            {
                return;
            }
            index = (index + PageCount) % PageCount;
        }
        PageIndex = index;
        ShowPage();
    }

    private void ShowPage()
    {
        if (mCell == null)
        {
            PagePrefab.SetActiveEx(false);
            GameObject go = Instantiate(PagePrefab, transform);
            go.name = "Page";
            go.SetActiveEx(true);
            mCell = go.GetComponent<PageViewCell>();
            if (mCell == null)
            {
                mCell = go.AddComponent<PageViewCell>();
            }
        }
        mShown = true;
        mCell.PageIndex = PageIndex;
        UIMessage.SendUpwards(this, null, mCell, PageIndex);
        UIMessage.SendUpwards(this, CompleteNames);
    }
}
