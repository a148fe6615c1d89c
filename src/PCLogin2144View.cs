/*
 * Checks that both fields are filled, then posts the trimmed account and the password to the 2144
 * login API. On a verified reply, it closes itself and hands the returned user id and token to
 * LanraLorHelper as a successful G2144 login. On an error, it shows the reply's toast.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sign-in of the 2144 PC channel build: the account and password go to the 2144 web API; the
/// user it answers with signs in to the game server as a channel login (LanraLorHelper).
/// </summary>
public class PCLogin2144View : ViewController
{
    public InputField AccountInput;
    public InputField PasswordInput;
    public Button LoginBtn;
    public Button ForgetPasswordBtn;
    public Button CloseBtn;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        LoginBtn.onClick.AddListener(OnLoginClick);
        ForgetPasswordBtn.onClick.AddListener(() => Application.OpenURL(G2144PCSDKAPI.ForgetPasswordWebUrl));
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    private void OnLoginClick()
    {
        // Only the account is trimmed. An empty account or an empty password sends nothing.
        string account = AccountInput.text.Trim();
        if (account.Length == 0 || PasswordInput.text.Length == 0)
        {
            return;
        }
        // The SDK globals are set up before the post data and API url are built from them.
        G2144PCSDKAPI.InitSDKGlobalParas();
        SDKPostData data = SDKPostData.Create();
        data.TryAdd("username", account);
        data.TryAdd("password", PasswordInput.text);
        HttpWebRequestWrapper.Post(G2144PCSDKAPIInterface.GenAPIUrl(G2144PCSDKAPIInterface.APIInterfaceType.Login), data.ToFormData())
            .OnSuccess(resp =>
            {
                SDKResp<SDKUserResp> user;
                // A reply that fails verification does nothing, and the dialog stays open.
                if (resp.Verify(out user))
                {
                    Hashtable result = new Hashtable();
                    result["uid"] = user.data.user_id;
                    result["token"] = user.data.user_token;
                    // The dialog closes before the login handler runs with the uid and token.
                    OnCloseClick();
                    LanraLorHelper.onLoginHandler(RespState.Success, ChannelType.G2144, result);
                }
            })
            .OnError(resp => resp.ShowToast())
            .Execute(true);
    }
}
