using UnityEngine.UI;

/// <summary>
/// Account sign-in of a build without a channel SDK: Login signs in (Auth/Login); Register makes
/// the account (Auth/Register) and then signs in with it. The account last signed in is filled
/// in; the reply's login state leads on (LoginRequest.OnReceiveLogin).
/// </summary>
public class LoginInputView : ViewController
{
    public InputField AccountInput;
    public InputField PasswordInput;
    public Button LoginBtn;
    public Button RegisterBtn;
    public Button CloseBtn;

    private string mAccount;
    private string mPassword;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        LoginBtn.onClick.AddListener(OnLoginClick);
        RegisterBtn.onClick.AddListener(OnRegisterClick);
        CloseBtn.onClick.AddListener(OnCloseClick);
        AccountInput.text = LocalData.GetString(LocalDataType.Account, 0);
    }

    private bool ReadInput()
    {
        mAccount = AccountInput.text.Trim();
        mPassword = PasswordInput.text;
        return mAccount.Length > 0 && mPassword.Length > 0;
    }

    private void OnLoginClick()
    {
        if (ReadInput())
        {
            SignRequest.GetRequestID(() => LoginRequest.Login(mAccount, mPassword));
        }
    }

    private void OnRegisterClick()
    {
        if (ReadInput())
        {
            SignRequest.GetRequestID(() => RegisterRequest.Register(mAccount, mPassword));
        }
    }

    private void __Auth_Register()
    {
        LoginRequest.Login(mAccount, mPassword);
    }

    private void __Auth_Login()
    {
        LocalData.SetString(LocalDataType.Account, 0, mAccount);
        OnCloseClick();
        LoginRequest.OnReceiveLogin();
    }
}
