using UnityEngine;

/// <summary>
/// What the game's Resources folder holds.
/// </summary>
public class ResourcesLoadMgr
{
    public static readonly ResourcesLoadMgr I = new ResourcesLoadMgr();

    /// <summary>
    /// Whether Resources has a file at path (given without its extension).
    /// </summary>
    public bool IsFileExist(string path)
    {
        return Resources.Load<TextAsset>(path) != null;
    }
}
