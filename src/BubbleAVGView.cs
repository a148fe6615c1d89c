using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial (and battle talk) overlay, over the scene's views but not one of them (the views
/// the guide points at stay on top of the stack): it runs a scenario's commands through
/// BubbleAVGHandlers, showing talk bubbles, the mask on the control to touch and images, and waits
/// where a command says: a click (Next), a touch on the target, a view opening or closing, the
/// guide/Trigger reply, or some milliseconds. At the end of the scenario it closes.
/// </summary>
public class BubbleAVGView : ViewController
{
    /// <summary>
    /// A condition registered by regist_cond: once the view named target is on top, the guide
    /// opens and the trigger guide is sent.
    /// </summary>
    private class Cond
    {
        public string check;
        public string target;
        public string guide;
        public string trigger;
    }

    public static BubbleAVGView View;

    public GuideMask Mask;
    public AVGTalkCell TipTalk;
    public AVGTalkCell ReadyCell;
    public AVGNoneCell NoneTalk;
    public Button BtnSkip;
    public Button NextBtn;
    public RectTransform ImageRoot;

    private static readonly List<Cond> mConds = new List<Cond>();
    private readonly List<AVGTalkCell> mBubbles = new List<AVGTalkCell>();
    private List<KSElm> mElms;
    private int mPos;
    private int mWait;
    private float mTimer;
    private ViewController mWaitCloseView;

    public override ViewQueue MyViewQueue { get { return ViewQueue.GuideView; } }

    /// <summary>
    /// The talk bubble the next line goes in, shown once taken.
    /// </summary>
    public AVGTalkCell Ready
    {
        get
        {
            ReadyCell.SetActiveEx(true);
            return ReadyCell;
        }
    }

    public static bool IsActive()
    {
        return View != null && View.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// The battle talk of a wave (its event_path scenario).
    /// </summary>
    public static void BattleOpen(BattleTalkConfig config)
    {
        Open(config.event_path, string.Empty);
    }

    /// <summary>
    /// Opens the guide step (its story scenario, from its label) unless the player has done it or
    /// its condition is not met.
    /// </summary>
    public static void CheckAndOpen(GuideConfig guide)
    {
        if (guide == null || UserModel<GuideModel, GuideConfig>.User.CheckFinished(guide.guide_id)
            || guide.Condition != null && !guide.Condition.CanEnter())
        {
            return;
        }
        UserModel<GuideModel, GuideConfig>.User.StageGuideId = guide.guide_id;
        Open(guide.story, guide.label);
    }

    private static void Open(string storage, string target)
    {
        if (View == null && ViewController.Navigation != null)
        {
            GameObject go = Loader.GetViewPrefab(ViewPath.GetViewPath("BubbleAVGView"), ViewController.Navigation.transform, "BubbleAVGView");
            go.transform.SetAsLastSibling();
        }
        if (View != null)
        {
            View.LoadFromScenario(storage, target);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        View = this;
        NextBtn.onClick.AddListener(OnNextClick);
        BtnSkip.onClick.AddListener(OnSkipClick);
        BtnSkip.SetActiveEx(false);
        Mask.gameObject.SetActiveEx(false);
        Clear(true);
    }

    protected override void OnDestroy()
    {
        if (View == this)
        {
            View = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Runs the scenario (the one loaded, when storage is empty) from the label target (the start
    /// when empty).
    /// </summary>
    public void LoadFromScenario(string storage, string target)
    {
        if (!string.IsNullOrEmpty(storage))
        {
            mElms = KSElm.Load(storage);
            if (mElms == null)
            {
                Utils.LogError("no scenario " + storage);
            }
        }
        mPos = string.IsNullOrEmpty(target) ? 0 : Mathf.Max(0, KSElm.FindLabel(mElms, target));
        mWait = 0;
        Run();
    }

    /// <summary>
    /// Runs commands until one waits: -1 for a guide event, -2 for a click, -3 stops, a positive
    /// number waits that many milliseconds, 0 and -4 (jumped) go on.
    /// </summary>
    private void Run()
    {
        BubbleAVGHandlers handler = BubbleAVGHandlers.Handler;
        handler.View = this;
        while (mWait == 0)
        {
            if (mElms == null || mPos >= mElms.Count)
            {
                Close();
                return;
            }
            KSElm elm = mElms[mPos++];
            if (elm.Name == "label")
            {
                continue;
            }
            int ret = handler.Exec(elm.Name, elm);
            if (this == null || View != this)
            {
                return;
            }
            if (ret == -3)
            {
                Close();
                return;
            }
            if (ret > 0)
            {
                mTimer = ret / 1000f;
            }
            if (ret == -1 && UserModel<GuideModel, GuideConfig>.User.WaitType == GuideModel.Wait.ViewClose)
            {
                mWaitCloseView = Navigation.LastView;
            }
            mWait = ret == -4 ? 0 : ret;
        }
    }

    private void Resume()
    {
        UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.WaitNone;
        mWait = 0;
        Run();
    }

    private void Update()
    {
        if (mWait > 0)
        {
            mTimer -= Time.deltaTime;
            if (mTimer <= 0)
            {
                Resume();
            }
        }
        else if (mWait == -1)
        {
            GuideModel user = UserModel<GuideModel, GuideConfig>.User;
            if (user.WaitType == GuideModel.Wait.ViewOpen && Navigation.LastViewName == user.ViewName)
            {
                Mask.gameObject.SetActiveEx(true);
                int ready = Mask.ReadyGuideId;
                Mask.ReadyGuideId = 0;
                if (ready != 0)
                {
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.WaitNone;
                    CheckAndOpen(ConfigModel<GuideConfig>.Get(ready, true));
                    return;
                }
                Resume();
            }
            else if (user.WaitType == GuideModel.Wait.ViewClose && Navigation.LastView != mWaitCloseView)
            {
                Resume();
            }
        }
        foreach (Cond cond in mConds.ToArray())
        {
            if (Navigation != null && Navigation.LastViewName == cond.target)
            {
                mConds.Remove(cond);
                if (!string.IsNullOrEmpty(cond.trigger))
                {
                    GuideRequest.Trigger(cond.trigger, null);
                }
                if (!string.IsNullOrEmpty(cond.guide))
                {
                    CheckAndOpen(ConfigModel<GuideConfig>.Get(cond.guide.ToInt(), true));
                }
            }
        }
    }

    /// <summary>
    /// A click on the screen goes on where the scenario waits for one.
    /// </summary>
    public void OnNextClick()
    {
        if (mWait == -2)
        {
            Resume();
        }
    }

    /// <summary>
    /// The target under the mask was touched.
    /// </summary>
    public void OnTouch()
    {
        GuideModel.Wait wait = UserModel<GuideModel, GuideConfig>.User.WaitType;
        if (mWait != 0 && (wait == GuideModel.Wait.Success || wait == GuideModel.Wait.Focus || wait == GuideModel.Wait.TouchBuild || mWait == -2))
        {
            Mask.SetTarget(null);
            Resume();
        }
    }

    public void OnSkipClick()
    {
        Close();
    }

    /// <summary>
    /// The guide/Trigger reply: the scenario goes on (from the receive label when one was given).
    /// </summary>
    public void __guide_Trigger()
    {
        GuideModel user = UserModel<GuideModel, GuideConfig>.User;
        if (mWait == -1 && user.WaitType == GuideModel.Wait.WaitRequest)
        {
            string label = user.ReceiveLabel;
            user.ReceiveLabel = string.Empty;
            if (!string.IsNullOrEmpty(label))
            {
                user.WaitType = GuideModel.Wait.WaitNone;
                LoadFromScenario(string.Empty, label);
            }
            else
            {
                Resume();
            }
        }
    }

    /// <summary>
    /// Removes the bubbles moved up; all also removes the images and hides the talk bubbles.
    /// </summary>
    public void Clear(bool all)
    {
        foreach (AVGTalkCell bubble in mBubbles)
        {
            if (bubble != null)
            {
                Destroy(bubble.gameObject);
            }
        }
        mBubbles.Clear();
        if (all)
        {
            ImageRoot.RemoveAllChildren();
            TipTalk.SetActiveEx(false);
            NoneTalk.SetActiveEx(false);
            ReadyCell.SetActiveEx(false);
        }
    }

    /// <summary>
    /// The bubble just said stays (a copy) and moves up over the earlier ones, which fade out past
    /// the second.
    /// </summary>
    public void CellMoveUp()
    {
        AVGTalkCell said = Instantiate(ReadyCell.gameObject, ReadyCell.transform.parent).GetComponent<AVGTalkCell>();
        said.name = "Said";
        said.transform.localPosition = ReadyCell.transform.localPosition;
        mBubbles.Insert(0, said);
        ReadyCell.SetActiveEx(false);
        for (int i = 0; i < mBubbles.Count; i++)
        {
            mBubbles[i].MoveUp(ReadyCell.transform.localPosition.y + 150 * (i + 1), i >= 2);
        }
    }

    /// <summary>
    /// Shows the image (an atlas path) at pos "x,y".
    /// </summary>
    public void AddImage(string path, string pos)
    {
        GameObject go = new GameObject(path);
        go.transform.SetParent(ImageRoot, false);
        UIImage image = go.AddComponent<UIImage>();
        image.spriteInfo = Loader.GetSpriteInfo(path);
        string[] xy = pos.Split(',');
        if (xy.Length == 2)
        {
            go.transform.localPosition = new Vector3(xy[0].ToInt(), xy[1].ToInt());
        }
    }

    /// <summary>
    /// Waits for the view target (check names what is checked; only "view" is known) to open the
    /// guide and send the trigger guide.
    /// </summary>
    public void RegistCond(string check, string target, string guide, string trigger)
    {
        mConds.Add(new Cond { check = check, target = target, guide = guide, trigger = trigger });
    }

    private void Close()
    {
        mElms = null;
        mWait = 0;
        Mask.SetTarget(null);
        View = null;
        Destroy(gameObject);
    }
}
