using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TabHeader whose tabs are bound at run time; binding selects the first tab.
/// </summary>
public class TabControl : TabHeader
{
    public List<TabControlEntry> TabEntrys = new List<TabControlEntry>();

    protected override int TabCount
    {
        get { return TabEntrys == null ? 0 : TabEntrys.Count; }
    }

    protected override string GetTitle(int index)
    {
        return TabEntrys[index].TabHeadTitle;
    }

    protected override GameObject GetTarget(int index)
    {
        return TabEntrys[index].Target;
    }

    public void BindTabs(List<TabControlEntry> entrys)
    {
        TabEntrys = entrys;
        BuildHeads();
        OnHeadClick(0);
    }
}
