// Stand-in for the UniWebView plug-in: a web view that shows no page, only its address (a Text on its object), and holds the history of the URLs it loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game declares UniWebViewTransitionEdge itself (ScriptManager.cs), out of this assembly's
// reach, so the edge is taken as any enum value.
public class UniWebView : MonoBehaviour
{
    readonly List<string> history = new List<string>();

    public void Load(string url)
    {
        history.Add(url);
        ShowAddress();
    }

    public bool CanGoBack
    {
        get { return history.Count > 1; }
    }

    public void GoBack()
    {
        if (CanGoBack)
        {
            history.RemoveAt(history.Count - 1);
            ShowAddress();
        }
    }

    void ShowAddress()
    {
        Text address = GetComponent<Text>();
        if (address == null)
        {
            address = gameObject.AddComponent<Text>();
        }
        address.text = history[history.Count - 1];
    }

    // Done at once: completionHandler runs before Show returns.
    public bool Show(bool fade = false, Enum edge = null, float duration = 0.4f, Action completionHandler = null)
    {
        if (completionHandler != null)
        {
            completionHandler();
        }
        return true;
    }

    public bool Hide(bool fade = false, Enum edge = null, float duration = 0.4f, Action completionHandler = null)
    {
        if (completionHandler != null)
        {
            completionHandler();
        }
        return true;
    }
}
