using UnityEngine.UI;

/// <summary>
/// The invite code asked of an account the server lets in by invitation only (login state 1):
/// the code goes to Auth/InputInvite; once accepted, login goes on to the nickname step.
/// </summary>
public class LoginInviteCodeView : ViewController
{
    public InputField CodeInput;
    public Button ConfirmBtn;
    public Button CloseBtn;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        ConfirmBtn.onClick.AddListener(OnConfirmClick);
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    private void OnConfirmClick()
    {
        string code = CodeInput.text.Trim();
        if (code.Length > 0)
        {
            LoginRequest.InputInvite(code);
        }
    }

    private void __Auth_InputInvite()
    {
        OnCloseClick();
        LoginRequest.OnReceiveLogin();
    }
}
