using System;
using UnityEngine;

/// <summary>
/// One tab of a TabHeader: the title on its head and the page shown while it is selected.
/// </summary>
[Serializable]
public class TabTarget
{
    public string TabHeadString;
    public GameObject Target;
}
