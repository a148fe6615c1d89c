using UnityEngine;

/// <summary>
/// Puts an effect prefab (AssetPath, set in the scene) under this object on Load, once, and finds
/// its parts by path.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    public string AssetPath;

    private GameObject mLoaded;

    public void Load()
    {
        if (mLoaded == null)
        {
            mLoaded = string.IsNullOrEmpty(AssetPath) ? gameObject : (GameObject)AssetsLoadMgr.I.LoadSync(AssetPath, transform);
        }
    }

    /// <summary>
    /// The part at a '/' path under the loaded effect, or null.
    /// </summary>
    public GameObject FindObject(string path)
    {
        Load();
        Transform part = mLoaded.transform.Find(path);
        return part != null ? part.gameObject : null;
    }

    public T Find<T>(string path) where T : Component
    {
        GameObject part = FindObject(path);
        return part != null ? part.GetComponent<T>() : null;
    }
}
