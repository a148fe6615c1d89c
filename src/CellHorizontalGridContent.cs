/*
 * Keeps one GameObject per item of a data list under a GridLayoutGroup, reusing pooled inactive
 * cells before it instantiates CellTemplate. Reload<T> stores a non-null list in DataList and
 * pools the cells whose index lies past the new count. It then activates a cell for every item
 * index and raises OnCellUpdate with the cell and its item, so listeners fill the cell in. Finally
 * it sets the RectTransform width from the grid's constraint count and cell width, and resets its
 * anchored position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
[RequireComponent(typeof(ContentSizeFitter))]
public class CellHorizontalGridContent : MonoBehaviour
{
    /// <summary>
    /// The subclass is marked Serializable so that this two-argument UnityEvent can be shown and
    /// wired in the Inspector.
    /// </summary>
    [Serializable]
    public class CellUpdateHandler : UnityEvent<TableViewCell, object>
    {
    }

    public GameObject CellTemplate;
    /// <summary>
    /// Maps an item index to its live cell object; after a non-empty Reload the keys run from 0 to
    /// the item count minus one.
    /// </summary>
    public Dictionary<int, GameObject> cells = new Dictionary<int, GameObject>();
    public object DataList;

    /// <summary>
    /// Holds deactivated cells for reuse; Reload takes from the end of the list, so the most
    /// recently pooled cell comes back first.
    /// </summary>
    [HideInInspector] public List<GameObject> unusedCells = new List<GameObject>();

    public CellUpdateHandler OnCellUpdate = new CellUpdateHandler();

    /// <summary>
    /// Applied as anchoredPosition at the end of every Reload; its default of (0,0) snaps the
    /// content back to its origin.
    /// </summary>
    protected Vector2 SkillScrollRectVec2 = new Vector2(0, 0);

    public void Reload<T>(object list)
    {
        // Passing null keeps the previous DataList, so Reload<T>(null) re-renders the same data.
        if (list != null)
        {
            DataList = list;
        }

        // If DataList is not exactly a List<T>, the cast yields null and every cell is pooled as
        // if the list were empty.
        var actualList = DataList as List<T>;
        if (actualList == null || actualList.Count == 0)
        {
            foreach (var pair in cells)
            {
                pair.Value.SetActiveEx(false);
                unusedCells.Add(pair.Value);
            }

            cells.Clear();
        }
        else
        {
            //减少数量
            if (actualList.Count < cells.Count)
            {
                // Walks down from the highest key so only indices at or past the new count are
                // pooled; the remaining cells are refreshed below.
                for (int i = cells.Count - 1; i >= actualList.Count; i--)
                {
                    if (cells.ContainsKey(i))
                    {
                        var go = cells[i];
                        if(go != null)
                        {
                            go.gameObject.SetActive(false);
                            unusedCells.Add(cells[i]);
                        }
                        cells.Remove(i);
                    }
                }
            }
            // Every index is refreshed, so existing cells get OnCellUpdate even when their
            // data did not change.
            for (int i = 0; i < actualList.Count; i++)
            {
                GameObject go = null;
                if (!cells.ContainsKey(i))
                {
                    // Example: with no live cells, 3 pooled cells and 5 items, indices 0 to 2 take
                    // pooled cells from the end and indices 3 and 4 instantiate new ones.
                    if (unusedCells.Count == 0)
                        go = Instantiate(CellTemplate.gameObject, transform);
                    else
                    {
                        go = unusedCells[unusedCells.Count - 1];
                        unusedCells.RemoveAt(unusedCells.Count - 1);
                    }

                    cells[i] = go;
                }
                else
                {
                    go = cells[i];
                }

                var cell = go.GetComponent<TableViewCell>();
                cell.gameObject.SetActive(true);
                cell.Index = i;
                OnCellUpdate.Invoke(cell, actualList[i]);
            }
        }

        var rect = GetComponent<RectTransform>();
        var grid = GetComponent<GridLayoutGroup>();

        // Example: 4 columns of width 120 give a width of 480. Grid spacing and padding are not
        // added, and the height is set to 0.
        rect.sizeDelta = new Vector2(grid.constraintCount * grid.cellSize.x,0);
        rect.anchoredPosition = SkillScrollRectVec2;
    }

    public List<TableViewCell> GetUsedCells()
    {
        List<TableViewCell> cs = new List<TableViewCell>();

        // The order follows Dictionary enumeration, not necessarily index order.
        foreach (var c in cells)
            cs.Add(c.Value.GetComponent<TableViewCell>());

        return cs;
    }
}
