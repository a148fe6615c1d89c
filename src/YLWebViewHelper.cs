using System;
using UnityEngine;

/// <summary>
/// Makes the game's web views: one over a view's rect, loading an address, and closes them.
/// </summary>
public class YLWebViewHelper
{
    public static readonly YLWebViewHelper Instance = new YLWebViewHelper();

    /// <summary>
    /// A web view as a child of rect, showing url. The callback hears when the page begins and
    /// ends loading.
    /// </summary>
    public UniWebView CreateUniWebView(MonoBehaviour owner, string url, RectTransform rect, Action<WebLoadStatus> callback)
    {
        GameObject go = new GameObject("WebView");
        go.transform.SetParent(rect, false);
        UniWebView view = go.AddComponent<UniWebView>();
        if (callback != null)
        {
            callback(WebLoadStatus.Begin);
        }
        view.Load(url);
        view.Show();
        if (callback != null)
        {
            callback(string.IsNullOrEmpty(url) ? WebLoadStatus.Fail : WebLoadStatus.Success);
        }
        return view;
    }

    public void Close(UniWebView view)
    {
        view.Hide();
        UnityEngine.Object.Destroy(view.gameObject);
    }
}
