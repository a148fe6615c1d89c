using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads assets by path. The game ships no asset bundles, so every asset comes from Resources:
/// clips under Sound/, sprite atlases under Atlas/ (through AtlasLoadMgr), prefabs anywhere else.
/// A prefab is handed back as an instance under the given parent. Loads finish at once.
/// </summary>
public class AssetsLoadMgr
{
    public delegate void AssetsLoadCallback(string name, Object obj);

    public static readonly AssetsLoadMgr I = new AssetsLoadMgr();

    /// <summary>
    /// Whether an asset bundle holds the asset: never, since none ships.
    /// </summary>
    public bool IsAssetExist(string path)
    {
        return false;
    }

    public void PreLoad(string path)
    {
        if (path.StartsWith("Atlas/"))
        {
            AtlasLoadMgr.I.LoadAtlas(path.Substring("Atlas/".Length), null);
            return;
        }
        LoadAsset(path);
    }

    public Object LoadSync(string path, Transform parent)
    {
        Object asset = LoadAsset(path);
        GameObject prefab = asset as GameObject;
        return prefab != null ? Object.Instantiate(prefab, parent) : asset;
    }

    public void LoadAsync(string path, AssetsLoadCallback callback, Transform parent)
    {
        Object obj = LoadSync(path, parent);
        if (callback != null)
        {
            callback(path, obj);
        }
    }

    /// <summary>
    /// Runs the callback once the loads under way have finished (now, as loads finish at once).
    /// </summary>
    public void AddAssetsLoadEndCallback(Callback callback)
    {
        callback();
    }

    /// <summary>
    /// Destroys an instance made by a load; loaded assets stay cached.
    /// </summary>
    public void Destroy(Object obj)
    {
        if (obj is GameObject || obj is Component)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// A Live2D model prefab carries the project's Live2DObject, which the blank placeholder lacks.
    /// </summary>
    private static Object LoadAsset(string path)
    {
        Object asset = Resources.Load(path, path.StartsWith("Sound/") ? typeof(AudioClip) : typeof(GameObject));
        if (asset != null && path.StartsWith("Live2D/"))
        {
            (asset as GameObject).GetOrAddComponent<Live2DObject>();
        }
        return asset;
    }
}
