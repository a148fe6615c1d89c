/*
 * Table data source for the dialogue history. History supplies the row count and each entry's
 * text, icon and voice path. Row heights are estimated from the text before cells are filled. Both
 * the estimate and the fill choose the plain or icon layout by whether the icon is empty.
 */
using AVG;
using AVG.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BacklogView : ViewController, ITableViewDataSource
{
    public VFreeListController vlctlr;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Counts wrapped lines. A newline, or 26 characters (18 with an icon), starts a new line, and
    /// a line left empty at the end is dropped. Each line is 33 high, plus 10, or plus 60 with an
    /// icon. Example: 30 plain characters wrap at 26 and leave 4, so 2 lines give 76. Exactly 26
    /// characters give 1 line and 43.
    /// </summary>
    private float GetCellHeight(string iconPath, string v)
    {
        int f = 1;
        int k = 0;
        for (int i = 0; i < v.Length; i++)
        {
            if (v[i] == '\n')
            {
                k = 0;
                f++;
            }
            else
            {
                k++;
                if (string.IsNullOrEmpty(iconPath) && k == 26)
                {
                    k = 0;
                    f++;
                }
                else if (!string.IsNullOrEmpty(iconPath) && k == 18)
                {
                    k = 0;
                    f++;
                }
            }
        }
        if (k == 0)
        {
            f--;
        }
        return string.IsNullOrEmpty(iconPath) ? (f * 33 + 10) : (f * 33 + 60);
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        var size = new Vector2();
        size.x = 660;
        // Rows past the end of the history get a fixed height of 150.
        if (index >= History.Count)
        {
            size.y = 150;
        }
        else
        {
            HistoryUnit unit = History.GetUnit(index);
            if (string.IsNullOrEmpty(unit.icon))
            {
                float height = GetCellHeight(null, unit.text);
                // Sets minimums of 43, one plain line, and 150 for icon rows. An empty text would
                // otherwise compute 10 or 60.
                if (height < 43)
                {
                    height = 43;
                }
                size.y = height;
            }
            else
            {

                float height = GetCellHeight(unit.icon, unit.text);
                if (height < 150)
                {
                    height = 150;
                }
                size.y = height;
            }

        }
        return size;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return History.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {

        var item = cell as BacklogCell;
        HistoryUnit unit = History.GetUnit(cell.Index);
        // Checks null or empty, as the height estimate does, so an empty icon shows the plain layout.
        if (string.IsNullOrEmpty(unit.icon))
        {
            item.Head.gameObject.SetActiveEx(false);
            item.Txt2.gameObject.SetActiveEx(true);
            item.Bg.gameObject.SetActiveEx(false);
            item.Txt2.text = unit.text;
        }
        else
        {
            item.Head.gameObject.SetActiveEx(true);
            item.Head.spriteInfo = Loader.GetSpriteInfo(unit.icon);
            item.Head.SetNativeSize();
            item.Txt2.gameObject.SetActiveEx(false);
            item.Bg.gameObject.SetActiveEx(true);
            item.Txt.text = unit.text;
        }
        item.CvPath = unit.cv;
        if(unit.cv != string.Empty)
        {
            item.BtnCv.gameObject.SetActiveEx(true);
        }else
        {
            item.BtnCv.gameObject.SetActiveEx(false);
        }
    }

    public void OnOpenClick()
    {
        gameObject.SetActiveEx(true);
        // Reload runs before the scroll, so the bottom it moves to is the bottom of the current
        // history.
        vlctlr.Reload();
        vlctlr.MoveContentBottom();
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }
}
