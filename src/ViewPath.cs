using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names every view (each ViewController class) with its prefab path, "Prefabs/View/" + name unless
/// the class gives one with [ViewAsset], so views can be opened by name too.
/// </summary>
public static class ViewPath
{
    public const string ViewFolder = "Prefabs/View/";

    /// <summary>
    /// The view's cached prefab, the one Loader instantiates it from (Loader reads view paths under
    /// UI/); the area's prefab shapes are applied to it once.
    /// </summary>
    public static T CachedPrefab<T>() where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(GetViewPath(typeof(T).Name).Replace("Prefabs/", "UI/"));
        return prefab == null ? null : prefab.GetComponent<T>();
    }

    private static Dictionary<string, Type> mTypes;
    private static Dictionary<string, string> mPaths;

    public static void Init()
    {
        mTypes = new Dictionary<string, Type>();
        mPaths = new Dictionary<string, string>();
        foreach (Type type in typeof(ViewController).Assembly.GetTypes())
        {
            if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(ViewController).IsAssignableFrom(type))
            {
                continue;
            }
            mTypes[type.Name] = type;
            ViewAssetAttribute asset = (ViewAssetAttribute)Attribute.GetCustomAttribute(type, typeof(ViewAssetAttribute));
            mPaths[type.Name] = asset != null && !string.IsNullOrEmpty(asset.Path) ? asset.Path : ViewFolder + type.Name;
        }
    }

    public static string GetViewPath(string viewName)
    {
        if (mPaths == null)
        {
            Init();
        }
        string path;
        return mPaths.TryGetValue(viewName, out path) ? path : ViewFolder + viewName;
    }

    /// <summary>
    /// The view class of that name, or null.
    /// </summary>
    public static Type GetViewType(string viewName)
    {
        if (mTypes == null)
        {
            Init();
        }
        Type type;
        return mTypes.TryGetValue(viewName, out type) ? type : null;
    }
}
