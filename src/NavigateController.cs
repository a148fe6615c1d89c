using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Root of a scene (the object carrying the scene's class, a canvas) and its view stack. A view
/// opens from its prefab under this object, placed among its siblings by its ViewQueue; a full
/// view opened with history hides the views under it, which show again when it closes. The top
/// full view decides the common bar (CommonView) and the background (Bg).
/// </summary>
public class NavigateController : MonoBehaviour
{
    /// <summary>
    /// What the next scene reopens (MainScene reads it); set before a scene switch.
    /// </summary>
    public static SceneSwitchState SwitchState = SceneSwitchState.Normal;

    private static Callback mSwitchCallback;

    /// <summary>
    /// The scene background, set in the scene.
    /// </summary>
    public BGNode BgNode;

    private readonly List<ViewController> mViews = new List<ViewController>();
    private CommonView mCommonView;
    private bool mStartFinished;
    private Callback mStartCallback;
    private int mLoadingViews;

    public virtual BGNode Bg
    {
        get { return BgNode; }
    }

    public CommonView CommonView
    {
        get { return mCommonView; }
    }

    public int viewCount
    {
        get { return mViews.Count; }
    }

    /// <summary>
    /// The top view, or null.
    /// </summary>
    public ViewController LastView
    {
        get { return mViews.Count > 0 ? mViews[mViews.Count - 1] : null; }
    }

    public string LastViewName
    {
        get { return LastView != null ? LastView.name : string.Empty; }
    }

    /// <summary>
    /// Title of the topmost view that has one.
    /// </summary>
    public string TopViewName
    {
        get
        {
            for (int i = mViews.Count - 1; i >= 0; i--)
            {
                string title = mViews[i].ViewNameStr;
                if (!string.IsNullOrEmpty(title))
                {
                    return title;
                }
            }
            return string.Empty;
        }
    }

    protected virtual void Awake()
    {
        ViewController.Navigation = this;
        GameOptionPrefab.Prepare();
        ShopPrefabs.Prepare();
        StoryPrefabs.Prepare();
        EventPrefabs.Prepare();
        TownPrefabs.Prepare();
        gameObject.GetOrAddComponent<Canvas>();
        BgNode.transform.SetAsFirstSibling();
        OnAwakeFinished();
    }

    /// <summary>
    /// Views that sat inside another view's prefab or a scene's file (no code opens them): they load with it.
    /// </summary>
    private static readonly Dictionary<string, string> HeldViews = new Dictionary<string, string>
    {
        { "HomeView", "HomeTopView" },
        { "CommonView", "CommonTop" },
        { "LotteryScene", "LotteryEffectView" },
    };

    private static void LoadHeldView(string owner, Transform parent)
    {
        string held;
        if (HeldViews.TryGetValue(owner, out held))
        {
            Loader.GetViewPrefab(ViewPath.GetViewPath(held), parent, held);
        }
    }

    private void Start()
    {
        LoadHeldView(GetType().Name, transform);
        OnStart();
        mStartCallback = mSwitchCallback;
        mSwitchCallback = null;
        if (!haveLoading())
        {
            OnStartFinished();
        }
        OnViewsLoaded();
    }

    /// <summary>
    /// Once no view is loading (the ones the start opened, and those their callbacks opened): the
    /// switch's callback, then the queued popups.
    /// </summary>
    private void OnViewsLoaded()
    {
        if (mLoadingViews > 0)
        {
            return;
        }
        Callback callback = mStartCallback;
        mStartCallback = null;
        if (callback != null)
        {
            callback();
        }
        ViewSequence.I.Next();
    }

    protected virtual void OnDestroy()
    {
        if (ViewController.Navigation == this)
        {
            ViewController.Navigation = null;
        }
    }

    protected virtual void OnAwakeFinished()
    {
    }

    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// The scene is ready: the loading screen (EmptyScene) goes. Scenes whose start waits for
    /// something (haveLoading) call it themselves.
    /// </summary>
    protected virtual void OnStartFinished()
    {
        if (mStartFinished)
        {
            return;
        }
        mStartFinished = true;
        EmptyScene.Clear();
    }

    protected virtual bool haveLoading()
    {
        return false;
    }

    #region scenes

    public static void SwitchScene<T>(bool loading = false, Callback callback = null) where T : NavigateController
    {
        SwitchScene(typeof(T).Name, loading, callback);
    }

    /// <summary>
    /// Loads the scene; with loading, through EmptyScene's tip screen, which loads it after a
    /// second. The callback runs once the new scene has started and the views it opened have loaded.
    /// </summary>
    public static void SwitchScene(string sceneName, bool loading = false, Callback callback = null)
    {
        mSwitchCallback = callback;
        if (loading)
        {
            EmptyScene.NextScene = sceneName;
            SceneManager.LoadScene("EmptyScene");
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    /// <summary>
    /// Fits a camera to the screen, letterboxed to the design aspect.
    /// </summary>
    public static void UpdateViewport(Camera camera)
    {
        if (camera == null || Screen.height == 0)
        {
            return;
        }
        float design = Utils.DesignWidth / Utils.DesignHeight;
        float screen = (float)Screen.width / Screen.height;
        if (screen > design)
        {
            float w = design / screen;
            camera.rect = new Rect((1f - w) / 2f, 0f, w, 1f);
        }
        else
        {
            float h = screen / design;
            camera.rect = new Rect(0f, (1f - h) / 2f, 1f, h);
        }
    }

    /// <summary>
    /// Goes where a config jump leads: its scene first if another, then its view (closing the
    /// views over the master view when closeResModule). A view method taking a JumpUnit gets it.
    /// </summary>
    public static void JumpTo(JumpUnit unit, bool closeResModule = true)
    {
        if (unit == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(unit.scenename) && (ViewController.Navigation == null || ViewController.Navigation.GetType().Name != unit.scenename))
        {
            SwitchScene(unit.scenename, false, () => ViewController.Navigation.OpenJumpView(unit, closeResModule));
            return;
        }
        if (ViewController.Navigation != null)
        {
            ViewController.Navigation.OpenJumpView(unit, closeResModule);
        }
    }

    private void OpenJumpView(JumpUnit unit, bool closeResModule)
    {
        Type type = string.IsNullOrEmpty(unit.viewname) ? null : ViewPath.GetViewType(unit.viewname);
        if (type == null)
        {
            return;
        }
        if (closeResModule)
        {
            while (LastView != null && LastView.MyViewQueue != ViewQueue.MasterView)
            {
                CloseView(LastView);
            }
        }
        OpenView(type, ViewHideType.HideAll, ret =>
        {
            ViewController view = ret as ViewController;
            view.FromJump = true;
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(JumpUnit))
                {
                    method.Invoke(view, new object[] { unit });
                    break;
                }
            }
            BubbleAVGView.CheckAndOpen(unit.guide);
        });
    }

    #endregion

    #region views

    public T OpenViewAsync<T>(bool needHistory = false, Callback_Object callback = null) where T : ViewController
    {
        return (T)OpenViewLoaded(typeof(T), HideTypeOf(ViewHideType.None, needHistory), callback);
    }

    /// <summary>
    /// For callbacks written as delegate (ViewController ret) { ... }.
    /// </summary>
    public T OpenViewAsync<T>(bool needHistory, Delegate callback) where T : ViewController
    {
        return OpenViewAsync<T>(needHistory, ret => callback.DynamicInvoke(ret));
    }

    public T OpenViewAsync<T>(ViewHideType hideType, Callback_Object callback = null, bool needHistory = false) where T : ViewController
    {
        return (T)OpenViewLoaded(typeof(T), HideTypeOf(hideType, needHistory), callback);
    }

    public ViewController OpenViewAsync(string viewName, bool needHistory, Callback_Object callback)
    {
        return OpenViewAsync(viewName, ViewHideType.None, callback, needHistory);
    }

    public ViewController OpenViewAsync(string viewName, ViewHideType hideType, Callback_Object callback, bool needHistory = false)
    {
        Type type = ViewPath.GetViewType(viewName);
        if (type == null)
        {
            Utils.LogError("no view named " + viewName);
            return null;
        }
        return OpenViewLoaded(type, HideTypeOf(hideType, needHistory), callback);
    }

    public T OpenViewSync<T>(bool needHistory = false, Callback_Object callback = null) where T : ViewController
    {
        return (T)OpenView(typeof(T), HideTypeOf(ViewHideType.None, needHistory), callback);
    }

    /// <summary>
    /// Closes every view, then opens T.
    /// </summary>
    public T SwitchView<T>(Callback_Object callback = null) where T : ViewController
    {
        return (T)OpenView(typeof(T), ViewHideType.DeleteAll, callback);
    }

    private static ViewHideType HideTypeOf(ViewHideType hideType, bool needHistory)
    {
        return hideType == ViewHideType.None && needHistory ? ViewHideType.HideAll : hideType;
    }

    /// <summary>
    /// Opens the view once its prefab has loaded: after the calling code has returned, so the view is
    /// not open yet when this returns null. Nothing opens if this scene has gone by then.
    /// </summary>
    private ViewController OpenViewLoaded(Type type, ViewHideType hideType, Callback_Object callback)
    {
        mLoadingViews++;
        Resources.LoadAsync<GameObject>(ViewPath.GetViewPath(type.Name).Replace("Prefabs/", "UI/")).completed += loaded =>
        {
            if (this != null)
            {
                mLoadingViews--;
                OpenView(type, hideType, callback);
                OnViewsLoaded();
            }
        };
        return null;
    }

    /// <summary>
    /// Loads the view's prefab under this object, hides what hideType names, stacks the view, then
    /// runs the callback, CheckNetwork and RefreshUI.
    /// </summary>
    public ViewController OpenView(Type type, ViewHideType hideType, Callback_Object callback)
    {
        if (hideType == ViewHideType.DeleteAll)
        {
            CloseViewToNum(0);
        }
        GameObject go = Loader.GetViewPrefab(ViewPath.GetViewPath(type.Name), transform, type.Name);
        if (go != null)
        {
            LoadHeldView(type.Name, go.transform);
        }
        ViewController view = go == null ? null : go.GetComponent(type) as ViewController;
        if (view == null)
        {
            Utils.LogError("no view " + type.Name);
            return null;
        }
        ViewLinks.Apply(view);
        for (int i = mViews.Count - 1; i >= 0; i--)
        {
            ViewController under = mViews[i];
            bool hide = hideType == ViewHideType.HideAll
                || (hideType == ViewHideType.HideTop && i == mViews.Count - 1)
                || (hideType == ViewHideType.HideDialog && !under.IsFullView);
            if (hide && !under.Hided)
            {
                under.Hided = true;
                under.gameObject.SetActive(false);
                view.ViewHides.Add(under);
            }
        }
        mViews.Add(view);
        PlaceByQueue(view.transform, view.MyViewQueue);
        if (view.IsFullView)
        {
            ShowCommon(view.MyAidType);
            if (Bg != null)
            {
                Bg.PushBg(type.Name);
            }
        }
        if (callback != null)
        {
            callback(view);
        }
        view.CheckNetwork();
        view.RefreshUI();
        UpdateCommonName();
        return view;
    }

    /// <summary>
    /// Keeps the views in ViewQueue order among this object's children: full views, then the
    /// common bar, dialogs, guides.
    /// </summary>
    private void PlaceByQueue(Transform trans, ViewQueue queue)
    {
        trans.SetAsLastSibling();
        int rank = QueueRank(queue);
        for (int i = 0; i < transform.childCount - 1; i++)
        {
            ViewController other = transform.GetChild(i).GetComponent<ViewController>();
            if (other != null && QueueRank(other.MyViewQueue) > rank)
            {
                trans.SetSiblingIndex(i);
                return;
            }
        }
    }

    private static int QueueRank(ViewQueue queue)
    {
        switch (queue)
        {
            case ViewQueue.CommonView:
                return 1;
            case ViewQueue.DialogView:
                return 2;
            case ViewQueue.GuideView:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Takes the view off the stack and destroys it; the views it hid show again and the new top
    /// view refreshes.
    /// </summary>
    public void CloseView(ViewController view)
    {
        if (view == null)
        {
            return;
        }
        bool stacked = mViews.Remove(view);
        RestoreHidden(view);
        Destroy(view.gameObject);
        if (!stacked)
        {
            return;
        }
        ViewController top = LastView;
        if (top != null)
        {
            if (view.IsFullView && top.IsFullView)
            {
                ShowCommon(top.MyAidType);
                if (Bg != null)
                {
                    Bg.PopBg(top.name);
                }
            }
            top.RefreshUI();
        }
        UpdateCommonName();
    }

    /// <summary>
    /// Closes the top view, or the top count views.
    /// </summary>
    public void CloseView(int count = 1)
    {
        for (int i = 0; i < count && LastView != null; i++)
        {
            CloseView(LastView);
        }
    }

    /// <summary>
    /// Closes the topmost open T, or every open T.
    /// </summary>
    public void CloseView<T>(bool all = false) where T : ViewController
    {
        for (int i = mViews.Count - 1; i >= 0; i--)
        {
            if (i < mViews.Count && mViews[i] is T)
            {
                CloseView(mViews[i]);
                if (!all)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Closes the views above go (and go itself with includeSelf); all of them if go is not a
    /// stacked view.
    /// </summary>
    public void CloseViewTo(GameObject go, bool includeSelf)
    {
        while (LastView != null && LastView.gameObject != go)
        {
            CloseView(LastView);
        }
        if (includeSelf && LastView != null)
        {
            CloseView(LastView);
        }
    }

    /// <summary>
    /// Closes top views until num are left.
    /// </summary>
    public void CloseViewToNum(int num)
    {
        while (mViews.Count > num)
        {
            CloseView(LastView);
        }
    }

    /// <summary>
    /// Stack index of the first open T, or -1.
    /// </summary>
    public int IsOpend<T>() where T : ViewController
    {
        return mViews.FindIndex(v => v is T);
    }

    /// <summary>
    /// The open T, or null.
    /// </summary>
    public T IsReOpen<T>() where T : ViewController
    {
        return mViews.Find(v => v is T) as T;
    }

    /// <summary>
    /// A view destroyed without CloseView (its scene unloading, or Destroy) leaves the stack.
    /// </summary>
    public void OnViewDestroyed(ViewController view)
    {
        if (mViews.Remove(view))
        {
            RestoreHidden(view);
        }
    }

    private static void RestoreHidden(ViewController view)
    {
        foreach (ViewController hidden in view.ViewHides)
        {
            if (hidden != null)
            {
                hidden.Hided = false;
                hidden.gameObject.SetActive(true);
            }
        }
        view.ViewHides.Clear();
    }

    #endregion

    #region common bar

    /// <summary>
    /// Loads the common bar (CommonView); it shows for full views that ask for it.
    /// </summary>
    public void CreateCommonViews()
    {
        if (mCommonView != null)
        {
            return;
        }
        GameObject go = Loader.GetViewPrefab(ViewPath.GetViewPath("CommonView"), transform, "CommonView");
        mCommonView = go.GetComponent<CommonView>();
        LoadHeldView("CommonView", mCommonView.TopInfo.transform);
        PlaceByQueue(go.transform, ViewQueue.CommonView);
        go.SetActive(false);
    }

    public void ShowCommon(AidViewType type)
    {
        if (mCommonView == null)
        {
            return;
        }
        bool show = type == AidViewType.Top || type == AidViewType.TopLeft;
        mCommonView.gameObject.SetActive(show);
        if (show)
        {
            mCommonView.SetTop(true);
            mCommonView.SetLeft(type == AidViewType.TopLeft);
            mCommonView.UpdateViewName();
        }
    }

    private void UpdateCommonName()
    {
        if (mCommonView != null && mCommonView.gameObject.activeSelf)
        {
            mCommonView.UpdateViewName();
        }
    }

    #endregion
}
