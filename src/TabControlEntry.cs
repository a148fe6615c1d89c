using UnityEngine;

/// <summary>
/// One tab bound to a TabControl: its title and the page shown while it is selected.
/// </summary>
[System.Serializable]
public class TabControlEntry
{
    public string TabHeadTitle;
    public GameObject Target;

    public TabControlEntry(string title = null, GameObject target = null)
    {
        TabHeadTitle = title;
        Target = target;
    }
}
