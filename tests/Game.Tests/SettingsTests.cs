/*
 * Covers settings and account-side flows. Volumes and story speed are saved on disk and restored
 * by a second session on the same data folder, and switching account returns to login. Web pages
 * are addressed from the server URL, and the gift code is hidden on a verify server. The
 * in-process server refuses SDK sign-in, answers payment as unpaid, receives log uploads and
 * refuses the debug login. Tests that restart the player start their own server so the account
 * outlives the first session, and they stop it themselves.
 */
using System;
using System.IO;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Opens settings from the home top bar and is reused before each settings check.
    /// </summary>
    const string Settings = "click MainScene/HomeView/HomeTopView/OnClickSettings";

    static GameServer NewServer()
    {
        return GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "Resources", "Config"));
    }

    [Fact]
    public void SettingsAreKeptAcrossARestartAndSwitchAccountGoesToLogin()
    {
        GameServer server = NewServer();
        // Carries the first session's data folder to the second one, where PlayerPrefs hold the
        // saved settings.
        string data;
        using (var game = new GameSession(null, server))
        {
            game.RegisterAndEnter("erin", "pw", "Erin");
            // The sliders are typed as numbers and NextAVGType steps the story speed once.
            // OnConfirm saves the settings and closes the view.
            string screen = game.Run(Settings, "type MainScene/GameOptionView/MusicSlider 0.25",
                "type MainScene/GameOptionView/VoiceSlider 0.5", "type MainScene/GameOptionView/EffectSlider 0",
                "click MainScene/GameOptionView/NextAVGType", "click MainScene/GameOptionView/OnConfirm", "show");
            Assert.DoesNotContain("GameOptionView", screen);
            data = game.DataPath;
        }
        // The same server keeps the account and the same data folder keeps the settings; this
        // session logs in instead of registering.
        using (var game = new GameSession(null, server, data))
        {
            game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput erin",
                "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn");
            string screen = game.Run(Settings, "show");
            Assert.Contains("MusicSlider [slider 0.25]", screen);
            Assert.Contains("VoiceSlider [slider 0.5]", screen);
            Assert.Contains("EffectSlider [slider 0]", screen);
            Assert.Contains("AVGType \"Fast\"", screen);
            SettingDataModel model = ModelMgr.GetInstance().GetModel<SettingDataModel>();
            Assert.Equal(0.25f, model.MusicVolume);
            Assert.Equal(AVGSpeedType.Fast, model.AVGSpeed);

            // The story speed is stored on confirm only; Fast is the last step.
            game.Run("click MainScene/GameOptionView/NextAVGType", "click MainScene/GameOptionView/LastAVGType",
                "click MainScene/GameOptionView/OnCloseClick");
            Assert.Equal(AVGSpeedType.Fast, model.AVGSpeed);

            // Switch account unloads MainScene and returns to the login start view.
            screen = game.Run(Settings, "click MainScene/GameOptionView/OnSwitchAccountClick", "show");
            Assert.Contains("[scene LoginScene]", screen);
            Assert.Contains("StartBtn [button]", screen);
            Assert.DoesNotContain("[scene MainScene]", screen);
        }
        // The session did not create this server, so its Dispose leaves it running and the test
        // stops it here.
        server.Stop();
    }

    [Fact]
    public void NoticeHelpAndGiftCodeShowTheVersionReplyAddresses()
    {
        using (var game = new GameSession())
        {
            game.RegisterAndEnter("fay", "pw", "Fay");
            string url = game.Server.Url;
            string screen = game.Run("click MainScene/HomeView/OnClickNotice", "show");
            // Each web view shows the server URL followed directly by its page name.
            Assert.Contains("WebView \"" + url + "notice\"", screen);
            screen = game.Run("click MainScene/UINoticeView/OnCloseClick", "click MainScene/HomeView/OnClickHelp", "show");
            Assert.Contains("WebView \"" + url + "help\"", screen);
            screen = game.Run("click MainScene/UIHelpView/CloseBtn", Settings, "click MainScene/GameOptionView/OnExchangeClick", "show");
            Assert.Contains("WebView \"" + url + "giftcode\"", screen);
        }
    }

    [Fact]
    public void GiftCodeIsHiddenOnTheVerifyServer()
    {
        // Setting the verify server changes static Request state that outlives the session. The
        // finally block restores the official server and clears the flag for later tests, whether
        // this one passes or fails.
        try
        {
            using (var game = new GameSession(server => server.SetVerifyServer(true)))
            {
                game.RegisterAndEnter("gus", "pw", "Gus");
                string screen = game.Run(Settings, "show");
                // The verify flag has reached the client, and settings keep the switch account
                // button but drop the gift code button.
                Assert.True(Request.IsVerifyServer);
                Assert.Contains("OnSwitchAccountClick [button]", screen);
                Assert.DoesNotContain("OnExchangeClick", screen);
            }
        }
        finally
        {
            Request.Server = Request.ServerRes = "official";
            Request.IsVerifyServer = false;
        }
    }

    [Fact]
    public void SdkSignInIsRefusedAndPaymentAnswersUnpaidAtTheStandIn()
    {
        using (var game = new GameSession())
        {
            // The session set the SDK domain to the server URL without its trailing slash, so the
            // login API address is the server URL plus v1/auth/login.
            Assert.Equal(game.Server.Url + "v1/auth/login", G2144PCSDKAPIInterface.GenAPIUrl(G2144PCSDKAPIInterface.APIInterfaceType.Login));

            // The 2144 PC sign-in opens only in a channel build; here it is opened by hand.
            ViewController.Navigation.OpenViewSync<PCLogin2144View>();
            // The refused sign-in keeps the SDK view open, never reaches MainScene and leaves the
            // SDK uid empty.
            string screen = game.Run("type LoginScene/PCLogin2144View/AccountInput hal", "type LoginScene/PCLogin2144View/PasswordInput pw",
                "click LoginScene/PCLogin2144View/LoginBtn", "show");
            Assert.Contains("sign-in refused", screen);
            Assert.Contains("PCLogin2144View", screen);
            Assert.DoesNotContain("[scene MainScene]", screen);
            Assert.Equal("", Request.SDK_UID);

            // paid starts as true, so the assertion below fails unless the success callback ran
            // and set it.
            bool paid = true;
            SDKResp<SDKPayResp> pay = null;
            // Posts the SDK form data straight to the product API and checks the reply inside the
            // success callback.
            HttpWebRequestWrapper.Post(G2144PCSDKAPIInterface.GenAPIUrl(G2144PCSDKAPIInterface.APIInterfaceType.Product), SDKPostData.Create().ToFormData())
                .OnSuccess(resp => paid = resp.VerifyPayResp(out pay)).Execute(false);
            Assert.False(paid);
            Assert.Null(pay.data);
            // The server records each SDK path in call order: the sign-in above, then this
            // payment.
            Assert.Equal(new[] { "v1/auth/login", "v1/pay/product" }, game.Server.SdkCalls);
        }
    }

    [Fact]
    public void LogUploadReachesTheServerAndDebugLoginIsRefused()
    {
        using (var game = new GameSession())
        {
            // Both requests are sent directly from code; the wait command runs the player so their
            // replies are handled before the screen is shown.
            LogUploadRequest.LogUpload(null, "client log line");
            LoginRequest.UIDLogin("1");
            string screen = game.Run("wait 0.5", "show");
            Assert.Contains("client log line", game.Server.Logs);
            // The debug UID login fails with the server's NoDebugLogin code printed in
            // parentheses, and the game stays out of MainScene.
            Assert.Contains("(" + GameServer.Errors.NoDebugLogin + ")", screen);
            Assert.DoesNotContain("[scene MainScene]", screen);
        }
    }
}
