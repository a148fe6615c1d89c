/*
 * Keeps loaded asset bundles in a static map keyed by path, and loads a GameObject whose asset
 * name is that same path.
 */
using System.Collections.Generic;
using UnityEngine;

public class ABManager
{
    public static Dictionary<string, AssetBundle> m_ABs = new Dictionary<string, AssetBundle>();

    public static bool IsUpdated(string path)
    {
        return m_ABs.ContainsKey(path);
    }

    public static GameObject LoadPrefab(string path)
    {
        string name = path;

        return m_ABs[name].LoadAsset<GameObject>(path);
    }
}
