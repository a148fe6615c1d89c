using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The list rows of the role, trump, team and material views: one button per entry, copied from a
/// hidden template under the same parent and named prefix + index (Item0, Item1...), its text set
/// by title.
/// </summary>
public static class TemplateButtons
{
    public static void Show(Button template, List<Button> made, string prefix, int count, UnityAction<int> click, Func<int, string> title)
    {
        template.gameObject.SetActiveEx(false);
        for (int i = made.Count; i < count; i++)
        {
            Button button = UnityEngine.Object.Instantiate(template, template.transform.parent);
            int index = i;
            button.onClick.AddListener(() => click(index));
            made.Add(button);
        }
        for (int i = 0; i < made.Count; i++)
        {
            made[i].gameObject.SetActiveEx(i < count);
            if (i >= count)
            {
                continue;
            }
            made[i].name = prefix + i;
            Text text = made[i].GetComponentInChildren<Text>(true);
            if (text == null)
            {
                text = made[i].gameObject.AddComponent<UIText>();
            }
            text.text = title(i);
        }
    }

    /// <summary>
    /// What a growth step costs, as name need/held per unit.
    /// </summary>
    public static string CostText(Cost cost)
    {
        List<string> parts = new List<string>();
        for (int i = 0; cost != null && i < cost.Count; i++)
        {
            parts.Add(cost[i].GetName() + " " + cost[i].num + "/" + cost[i].GetMax());
        }
        return string.Join(", ", parts);
    }

    /// <summary>
    /// False, with the game's shortage message, when a unit of the cost is not held in full.
    /// </summary>
    public static bool CheckCost(Cost cost)
    {
        for (int i = 0; cost != null && i < cost.Count; i++)
        {
            if (!cost[i].HaveEnough())
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200099, cost[i].GetName()));
                return false;
            }
        }
        return true;
    }
}
