using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every view. Navigation (the loaded scene's NavigateController) opens a view from its
/// prefab, stacks it by MyViewQueue, shows the common bar that MyAidType asks for and calls
/// RefreshUI once the opener's callback has set the view up; OnCloseClick takes it off the stack.
/// </summary>
public class ViewController : MonoBehaviour
{
    /// <summary>
    /// The view stack of the loaded scene; null between scenes.
    /// </summary>
    public static NavigateController Navigation;

    /// <summary>
    /// Shared UI assets.
    /// </summary>
    public static class Config
    {
        private static Object mDefaultFont;

        /// <summary>
        /// The text font (null until it has loaded).
        /// </summary>
        public static Object DefaultFont
        {
            get
            {
                if (mDefaultFont == null)
                {
                    mDefaultFont = Resources.Load("Font/SourceHanSansCN-Bold");
                }
                return mDefaultFont;
            }
        }
    }

    /// <summary>
    /// Opened through a config jump (NavigateController.JumpTo).
    /// </summary>
    public bool FromJump;

    /// <summary>
    /// Views this one hid when it opened; they show again when it closes.
    /// </summary>
    [System.NonSerialized]
    public List<ViewController> ViewHides = new List<ViewController>();

    /// <summary>
    /// Hidden by a view opened over it.
    /// </summary>
    public bool Hided;

    public virtual ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public virtual AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    /// <summary>
    /// Title shown in the common bar while this view is on top; empty keeps the one under it.
    /// </summary>
    public virtual string ViewNameStr
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// A full view (not a dialog, guide or page inside another view).
    /// </summary>
    public bool IsFullView
    {
        get { return MyViewQueue != ViewQueue.DialogView && MyViewQueue != ViewQueue.GuideView && MyViewQueue != ViewQueue.ViewPage; }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDestroy()
    {
        if (Navigation != null)
        {
            Navigation.OnViewDestroyed(this);
        }
        ViewSequence.I.OnViewClosed(this);
    }

    /// <summary>
    /// Redraws the view from its data.
    /// </summary>
    public virtual void RefreshUI()
    {
    }

    public virtual void OnCloseClick()
    {
        if (Navigation != null)
        {
            Navigation.CloseView(this);
        }
    }

    /// <summary>
    /// Asks the server for what the view shows; Navigation calls it when the view opens.
    /// </summary>
    public virtual void CheckNetwork()
    {
    }
}
