using System.Collections.Generic;
using AVG;
using AVG.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story reader of AVGScene. SwitchToAVG loads the scenarios in turn: each line shows with its
/// speaker's name and the roles on stage (Live2D), types out at the speed of the options
/// (SettingDataModel.AVGSpeed) and waits for a click (Next); Auto goes on by itself, Skip runs to
/// the end, Log shows the lines read (History, BacklogView). At the end a story not yet read is
/// marked read (Story/StoryFinish, its reward shown where the reader returns) and the reader goes
/// back to MainScene, which reopens what NavigateController.SwitchState names. The new account's
/// opening story ends with the nickname: Auth/SetNickname, then User/IntoGame.
/// </summary>
public class YLAVGView : ViewController
{
    private enum Wait
    {
        None,
        Typing,
        Click,
        Time,
        Nickname,
        Request,
        Ended,
    }

    public UIText NameText;
    public UIText TalkText;
    public Live2DRole LeftRole;
    public Live2DRole CenterRole;
    public Live2DRole RightRole;
    public Button NextBtn;
    public Button AutoBtn;
    public Button SkipBtn;
    public Button LogBtn;
    public InputField NameInput;
    public Button NameOkBtn;

    public bool Auto;
    public bool Skip;

    private static readonly Queue<string> mPending = new Queue<string>();
    private static readonly HashSet<string> mRead = new HashSet<string>();
    private List<KSElm> mElms;
    private int mPos;
    private Wait mWait = Wait.None;
    private float mTimer;
    private string mLine = string.Empty;
    private float mShown;
    private int mSpeaker;
    private string mVoice = string.Empty;

    public override ViewQueue MyViewQueue { get { return ViewQueue.MasterView; } }

    /// <summary>
    /// Reads the scenarios one after the other in AVGScene (empty names are passed over).
    /// </summary>
    public static void SwitchToAVG(params string[] scenarios)
    {
        mPending.Clear();
        mRead.Clear();
        foreach (string name in scenarios)
        {
            if (!string.IsNullOrEmpty(name))
            {
                mPending.Enqueue(name);
            }
        }
        History.Clear();
        YLAVGView view = Navigation != null ? Navigation.IsReOpen<YLAVGView>() : null;
        if (view != null)
        {
            view.LoadNext();
        }
        else
        {
            NavigateController.SwitchScene<AVGScene>();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        NextBtn.onClick.AddListener(OnNextClick);
        AutoBtn.onClick.AddListener(() => { Auto = !Auto; });
        SkipBtn.onClick.AddListener(() => { Skip = true; });
        LogBtn.onClick.AddListener(OnLogClick);
        NameOkBtn.onClick.AddListener(OnNameOk);
        NameInput.SetActiveEx(false);
        NameOkBtn.SetActiveEx(false);
        NameText.text = string.Empty;
        TalkText.text = string.Empty;
        LoadNext();
    }

    private float CharsPerSecond
    {
        get
        {
            switch (ModelMgr.GetInstance().GetModel<SettingDataModel>().AVGSpeed)
            {
                case AVGSpeedType.Slow:
                    return 15f;
                case AVGSpeedType.Fast:
                    return 60f;
                default:
                    return 30f;
            }
        }
    }

    /// <summary>
    /// Seconds a full line stays before Auto goes on.
    /// </summary>
    private float AutoDelay
    {
        get { return 60f / CharsPerSecond; }
    }

    /// <summary>
    /// Starts the next scenario; a missing one is passed over (logged), and with none left the
    /// reading ends.
    /// </summary>
    private void LoadNext()
    {
        mElms = null;
        while (mElms == null && mPending.Count > 0)
        {
            string name = mPending.Dequeue();
            mElms = KSElm.Load(name);
            if (mElms == null)
            {
                Utils.LogError("no scenario " + name);
            }
            else
            {
                mRead.Add(name);
            }
        }
        mPos = 0;
        mWait = Wait.None;
        if (mElms == null)
        {
            Finish();
        }
    }

    private void Update()
    {
        switch (mWait)
        {
            case Wait.Typing:
                mShown += Time.deltaTime * CharsPerSecond;
                if (Skip || mShown >= mLine.Length)
                {
                    EndTyping();
                }
                else
                {
                    TalkText.text = mLine.Substring(0, (int)mShown);
                }
                break;
            case Wait.Click:
                mTimer += Time.deltaTime;
                if (Skip || Auto && mTimer >= AutoDelay)
                {
                    NextLine();
                }
                break;
            case Wait.Time:
                mTimer -= Time.deltaTime;
                if (Skip || mTimer <= 0)
                {
                    mWait = Wait.None;
                }
                break;
        }
        if (mWait == Wait.None)
        {
            Run();
        }
    }

    /// <summary>
    /// Runs commands until one waits.
    /// </summary>
    private void Run()
    {
        while (mWait == Wait.None)
        {
            if (mElms == null || mPos >= mElms.Count)
            {
                LoadNext();
                return;
            }
            Exec(mElms[mPos++]);
        }
    }

    private void Exec(KSElm elm)
    {
        switch (elm.Name)
        {
            case "ch":
                mLine += elm.String("text", string.Empty);
                break;
            case "r":
                mLine += "\n";
                break;
            case "name":
                mSpeaker = elm.Int("role", 0);
                RoleConfig role = mSpeaker > 0 ? ConfigModel<RoleConfig>.Get(mSpeaker, true) : null;
                NameText.text = role != null ? role.role_name : elm.String("text", string.Empty);
                break;
            case "cv":
                mVoice = elm.String("file", string.Empty);
                if (!Skip && mVoice != string.Empty)
                {
                    AudioPlayer.PlayCV(mVoice);
                }
                break;
            case "chara":
                ShowRole(Slot(elm.String("pos", "center")), elm.Int("role", 0));
                break;
            case "chara_hide":
                if (elm.isVoid("pos"))
                {
                    LeftRole.RemoveLive2D();
                    CenterRole.RemoveLive2D();
                    RightRole.RemoveLive2D();
                }
                else
                {
                    Slot(elm.String("pos", "center")).RemoveLive2D();
                }
                break;
            case "motion":
                Slot(elm.String("pos", "center")).SetMotion(elm.String("name", string.Empty));
                break;
            case "face":
                Slot(elm.String("pos", "center")).SetExpression(elm.String("name", string.Empty));
                break;
            case "p":
                mShown = 0;
                TalkText.text = string.Empty;
                mWait = Wait.Typing;
                break;
            case "wait":
                mTimer = elm.Int("time", 0) / 1000f;
                mWait = Wait.Time;
                break;
            case "jump":
                if (!elm.isVoid("storage"))
                {
                    mElms = KSElm.Load(elm.String("storage", string.Empty));
                }
                mPos = Mathf.Max(0, KSElm.FindLabel(mElms, elm.String("target", string.Empty)));
                break;
            case "s":
                mElms = null;
                mPending.Clear();
                break;
            case "nickname":
                NameInput.SetActiveEx(true);
                NameOkBtn.SetActiveEx(true);
                mWait = Wait.Nickname;
                break;
        }
    }

    private Live2DRole Slot(string pos)
    {
        switch (pos)
        {
            case "left":
                return LeftRole;
            case "right":
                return RightRole;
            default:
                return CenterRole;
        }
    }

    /// <summary>
    /// Puts the role (its default skin) on stage at that place.
    /// </summary>
    private void ShowRole(Live2DRole slot, int roleId)
    {
        RoleConfig config = ConfigModel<RoleConfig>.Get(roleId, true);
        SkinConfig skin = config != null ? config.GetDefaultSkin() : null;
        if (skin != null)
        {
            slot.AddLive2D(skin.skin_id, 0);
        }
    }

    private void EndTyping()
    {
        TalkText.text = mLine;
        if (mLine != string.Empty)
        {
            History.Add(mSpeaker > 0 ? "Head/head_" + mSpeaker : null, (NameText.text != string.Empty ? NameText.text + ": " : string.Empty) + mLine, mVoice);
        }
        mTimer = 0;
        mWait = Wait.Click;
    }

    private void NextLine()
    {
        mLine = string.Empty;
        mVoice = string.Empty;
        mWait = Wait.None;
    }

    /// <summary>
    /// A click ends the typing of the line, or goes on to the next; it also ends Auto and Skip.
    /// </summary>
    public void OnNextClick()
    {
        if (Skip || Auto)
        {
            Skip = false;
            Auto = false;
            return;
        }
        if (mWait == Wait.Typing)
        {
            EndTyping();
        }
        else if (mWait == Wait.Click)
        {
            NextLine();
        }
    }

    /// <summary>
    /// Shows the back-log, or closes it when it is open.
    /// </summary>
    public void OnLogClick()
    {
        BacklogView log = Navigation.IsReOpen<BacklogView>();
        if (log != null)
        {
            Navigation.CloseView(log);
            return;
        }
        Navigation.OpenViewAsync<BacklogView>(false, ret => (ret as BacklogView).OnOpenClick());
    }

    /// <summary>
    /// The new account's name: sent, then the game is entered (its IntoGameSuccess leaves the
    /// reader).
    /// </summary>
    public void OnNameOk()
    {
        string name = NameInput.text.Trim();
        if (mWait != Wait.Nickname || name == string.Empty)
        {
            return;
        }
        NameInput.SetActiveEx(false);
        NameOkBtn.SetActiveEx(false);
        mWait = Wait.Request;
        PlayerRequest.SetNickName(name);
        PlayerRequest.IntoGame(null, PlayerRequest.UsageScenario.Login);
    }

    public void __IntoGameSuccess()
    {
        if (mWait == Wait.Request)
        {
            mWait = Wait.None;
            mPending.Clear();
            mElms = null;
            MainScene.SwitchToMain(true);
        }
    }

    /// <summary>
    /// The end of the reading: the story entered is marked read (once) when its scenario was read
    /// (a missing one is not), and the reader goes back.
    /// </summary>
    private void Finish()
    {
        mWait = Wait.Ended;
        Skip = false;
        Auto = false;
        StoryModel story = StoryRequest.CurrentAVG;
        string file = story == null ? null : story.StoryTownConfig != null ? story.StoryTownConfig.file_name : story.StoryRoleConfig.file_name;
        if (story == null || story.State == StoryState.Done || !mRead.Contains(file))
        {
            NavigateController.SwitchScene<MainScene>();
            return;
        }
        PostData data = new PostData();
        data.Add("story_id", story.Config.id);
        Request.Post("Story/StoryFinish", data, (JsonData json) =>
        {
            story.State = StoryState.Done;
            if (story.StoryTownConfig != null)
            {
                story.StoryTownConfig.isOpened = true;
            }
            RewardModel.LoadResponseData(json);
            NavigateController.SwitchScene<MainScene>();
        });
    }
}
