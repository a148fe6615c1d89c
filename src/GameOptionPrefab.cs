using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for what GameOptionView's prefab holds and a blank placeholder lacks: the option
/// buttons in OptionBtnRects (0 exit: the close button, 1 switch account, 2 gift code), the story
/// speed's arrow buttons, and the volume sliders wired to their handlers. Applied to the loaded
/// view prefab, so the views made from it have it.
/// </summary>
public static class GameOptionPrefab
{
    public static void Prepare()
    {
        GameOptionView view = ViewPath.CachedPrefab<GameOptionView>();
        if (view == null || view.transform.Find("NextAVGType") != null)
        {
            return;
        }
        foreach (RectTransform blank in view.OptionBtnRects)
        {
            blank.SetParent(null, false);
        }
        view.OptionBtnRects = new List<RectTransform>
        {
            (RectTransform)view.transform.Find("OnCloseClick"),
            (RectTransform)view.transform.Find("OnSwitchAccountClick"),
            (RectTransform)view.transform.Find("OnExchangeClick"),
        };
        Link(view.MusicSlider.gameObject, view, "OnMusicChanged");
        Link(view.VoiceSlider.gameObject, view, "OnVoiceChanged");
        Link(view.EffectSlider.gameObject, view, "OnEffectChanged");
        foreach (string method in new[] { "LastAVGType", "NextAVGType" })
        {
            GameObject button = new GameObject(method);
            button.transform.SetParent(view.transform, false);
            button.AddComponent<Button>();
            Link(button, view, method);
        }
    }

    private static void Link(GameObject go, MonoBehaviour target, string method)
    {
        PrefabCall call = go.AddComponent<PrefabCall>();
        call.Target = target;
        call.Method = method;
    }
}

/// <summary>
/// A prefab's inspector link: its object's Button click, or Slider change with the new value,
/// calls Method on Target.
/// </summary>
public class PrefabCall : MonoBehaviour
{
    public MonoBehaviour Target;
    public string Method;

    /// <summary>
    /// The Button on go (added if missing) calls target's method, as the inspector wired it; a part
    /// already wired keeps its link.
    /// </summary>
    public static void Wire(GameObject go, MonoBehaviour target, string method)
    {
        if (go.GetComponent<PrefabCall>() == null)
        {
            go.GetOrAddComponent<Button>();
            PrefabCall call = go.AddComponent<PrefabCall>();
            call.Target = target;
            call.Method = method;
        }
    }

    void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => Call(null));
        }
        Slider slider = GetComponent<Slider>();
        if (slider != null)
        {
            slider.onValueChanged.AddListener(value => Call(new object[] { value }));
        }
    }

    private void Call(object[] args)
    {
        if (Target != null)
        {
            Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public).Invoke(Target, args);
        }
    }
}
