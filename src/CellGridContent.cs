using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid of cells made from CellTemplate under this object, one per list element, reusing hidden
/// ones. Each cell is filled by the view's handler taking (TableViewCell, object).
/// </summary>
public class CellGridContent : MonoBehaviour
{
    public GameObject CellTemplate;

    private List<TableViewCell> mCells = new List<TableViewCell>();
    private int mUsed;

    public void Reload(IList list)
    {
        mUsed = list == null ? 0 : list.Count;
        for (int i = mCells.Count; i < mUsed; i++)
        {
            CellTemplate.SetActiveEx(false);
            GameObject go = Instantiate(CellTemplate, transform);
            TableViewCell cell = go.GetComponent<TableViewCell>();
            cell.OnCreate();
            mCells.Add(cell);
        }
        for (int i = 0; i < mCells.Count; i++)
        {
            TableViewCell cell = mCells[i];
            cell.gameObject.SetActiveEx(i < mUsed);
            if (i < mUsed)
            {
                cell.Index = i;
                UIMessage.SendUpwards(this, null, cell, list[i]);
            }
        }
    }

    public List<TableViewCell> GetUsedCells()
    {
        return mCells.GetRange(0, mUsed);
    }
}
