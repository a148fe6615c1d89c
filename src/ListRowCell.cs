using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a list: a title, a line of detail and a button. A view keeps one hidden template row
/// and shows copies of it beside it, named after it: MailRow0, MailRow1...
/// </summary>
public class ListRowCell : MonoBehaviour
{
    public int Index;
    public UIText Title;
    public UIText Info;
    public Button Btn;

    /// <summary>
    /// Shows count rows, copying the template as needed (with a click action, a copy's button
    /// calls it with the row's index), and hides the others.
    /// </summary>
    public static void Show(ListRowCell template, List<ListRowCell> rows, int count, System.Action<int> click)
    {
        template.gameObject.SetActiveEx(false);
        while (rows.Count < count)
        {
            ListRowCell row = Instantiate(template, template.transform.parent);
            row.name = template.name + rows.Count;
            row.Index = rows.Count;
            if (click != null)
            {
                row.Btn.onClick.AddListener(() => click(row.Index));
            }
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActiveEx(i < count);
        }
    }

    public void Set(string title, string info, bool button)
    {
        Title.text = title;
        Info.text = info;
        Btn.gameObject.SetActiveEx(button);
    }
}
