using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login screen of LoginScene. It asks for the login notice (shown in NoteGo until closed) and
/// the maintenance state (StopText; the start button is off while the server is down). The start
/// button checks the version again, then begins sign-in as LanraLorHelper chooses. A sign-in reply
/// goes on by its login state (LoginRequest.OnReceiveLogin); once the game data is in, MainScene
/// loads.
/// </summary>
public class LoginView : ViewController
{
    public Text VersionText;
    public GameObject NoteGo;
    public Text NoteText;
    public Button CloseNoteBtn;
    public Text StopText;
    public Button StartBtn;
    public Button SwitchAccountBtn;

    private LoginViewState mState = LoginViewState.Note;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    protected override void Awake()
    {
        CloseNoteBtn.onClick.AddListener(OnCloseNoteClick);
        StartBtn.onClick.AddListener(OnStartClick);
        SwitchAccountBtn.onClick.AddListener(LanraLorHelper.SwitchAccountInLoginScene);
    }

    private void Start()
    {
        VersionText.text = "v" + UpdateModel.Client.ClientVersion + "." + UpdateModel.Client.CDNVersion;
        ShowNote(false);
        StopText.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(false);
        LoginRequest.GetNotes();
    }

    private void __Common_Note()
    {
        if (!string.IsNullOrEmpty(LoginRequest.noteStr))
        {
            NoteText.text = LoginRequest.noteStr;
            ShowNote(true);
            StepApplyMgr.I.Apply(StepApplyPoint.ShowNoteGo);
        }
        mState = LoginViewState.ServerStop;
        LoginRequest.GetStopNote();
    }

    private void __Common_Stop()
    {
        StopText.gameObject.SetActive(LoginRequest.serverStop);
        StopText.text = LoginRequest.fixedTimeStr;
        mState = LoginViewState.LoginStart;
        StartBtn.gameObject.SetActive(!LoginRequest.serverStop);
    }

    private void ShowNote(bool show)
    {
        NoteGo.SetActive(show);
        NoteText.gameObject.SetActive(show);
        CloseNoteBtn.gameObject.SetActive(show);
    }

    private void OnCloseNoteClick()
    {
        ShowNote(false);
        StepApplyMgr.I.Apply(StepApplyPoint.CloseNoteGo);
    }

    private void OnStartClick()
    {
        if (mState != LoginViewState.LoginStart || LoginRequest.serverStop)
        {
            return;
        }
        // A version put out while this screen was open must be fetched first: a new client build
        // (ErrorToUpdate) or new assets (UpdateRes) lead back to StartupScene.
        UpdateRequest.GetVersion(() =>
        {
            if (UpdateModel.Server.ClientVersion > UpdateModel.Client.ClientVersion)
            {
                AlertHelper.ErrorToUpdate(Request.UpdateUrl);
            }
            else if (UpdateModel.Server.CDNVersion > UpdateModel.Client.CDNVersion)
            {
                AlertHelper.UpdateRes("v" + UpdateModel.Server.ClientVersion + "." + UpdateModel.Server.CDNVersion);
            }
            else
            {
                StepApplyMgr.I.Apply(StepApplyPoint.OnClickToStart);
                LanraLorHelper.HandleLoginLogic();
            }
        });
    }

    /// <summary>
    /// A channel SDK's sign-in went through the game server.
    /// </summary>
    private void __Sdk_Login()
    {
        LoginRequest.OnReceiveLogin();
    }

    private void __IntoGameSuccess()
    {
        NavigateController.SwitchScene<MainScene>(true);
    }
}
