/*
 * These tests cover the login scene: registering and entering the game, refusing a wrong password,
 * and the invite-code step. They drive the scene through GameSession scripts and check the dumped
 * screen and PlayerModel. RegisterAndEnter goes through the whole registration in one call and
 * returns the home screen.
 */
using Xunit;

public class LoginTests
{
    [Fact]
    public void NewAccountReachesHomeWithItsNameAndResources()
    {
        // With no arguments the session brings its own server, so this account exists only for
        // this test.
        using (var game = new GameSession())
        {
            string home = game.RegisterAndEnter("alice", "secret", "Alice");
            Assert.Contains("[scene MainScene]", home);
            Assert.Contains("HomeView", home);
            Assert.Contains("PlayerName \"Alice\"", home);
            Assert.Contains("Gold \"" + PlayerModel.I.gold + "\"", home);
            Assert.Equal("Alice", PlayerModel.I.nickname);
            // The energy tip label must be empty on arrival.
            Assert.Matches("EnergyTip\\s+Label \"\"", home);
            // The session visits the shops and comes back home, waiting 700 in between. After that
            // the banner's page must have built its icon.
            home = game.Run("click MainScene/HomeView/OnClickShops", "wait 700", "click MainScene/CommonView/OnClickHome", "show");
            Assert.Matches("OperateActivityUI\\s+Page\\s+Page\\s+Icon", home);
            // Besides the screen, the session's log must hold no exception from the whole run.
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }
    }

    [Fact]
    public void WrongPasswordKeepsTheLoginView()
    {
        // Both sessions share this server, so the account registered in the first session exists
        // when the second one logs in.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            game.RegisterAndEnter("carol", "right", "Carol");
        }
        using (var game = new GameSession(null, server))
        {
            string screen = game.Run("click LoginScene/LoginView/StartBtn",
                "type LoginScene/LoginInputView/AccountInput carol",
                "type LoginScene/LoginInputView/PasswordInput wrong",
                "click LoginScene/LoginInputView/LoginBtn", "show");
            Assert.Contains("LoginInputView", screen);
            Assert.DoesNotContain("[scene MainScene]", screen);
            // The refusal shows the server's wrong-password error code in brackets, and the game
            // stays on the input view.
            Assert.Contains("(" + GameServer.Errors.WrongPassword + ")", screen);
        }
        server.Stop();
    }

    [Fact]
    public void InviteCodeIsAskedAndNoCodeIsAccepted()
    {
        // The callback sets up the session's server to ask this account for an invite code when it
        // registers.
        using (var game = new GameSession(server => server.RequireInvite("dave")))
        {
            string screen = game.Run("click LoginScene/LoginView/StartBtn",
                "type LoginScene/LoginInputView/AccountInput dave",
                "type LoginScene/LoginInputView/PasswordInput pw",
                "click LoginScene/LoginInputView/RegisterBtn", "show");
            Assert.Contains("LoginInviteCodeView", screen);
            // Any code typed here is refused. The view stays open with the server's invite error
            // code and no scene change.
            screen = game.Run("type LoginScene/LoginInviteCodeView/CodeInput 1234",
                "click LoginScene/LoginInviteCodeView/ConfirmBtn", "show");
            Assert.Contains("LoginInviteCodeView", screen);
            Assert.Contains("MsgText \"invite code not accepted (" + GameServer.Errors.Invite + ")\"", screen);
            Assert.DoesNotContain("[scene MainScene]", screen);
        }
    }
}
