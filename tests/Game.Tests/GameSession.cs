using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as host/ does: the stand-in server in-process, the player booting StartupScene, the
/// typed commands of the player. The engine and the game keep static state, so tests run one at a time.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly GameServer Server;
    /// <summary>The player's data folder (PlayerPrefs); pass it to a new session to restart the same device.</summary>
    public readonly string DataPath;
    /// <summary>The game's log (the host's standard error) since the boot.</summary>
    public readonly StringWriter Log = new StringWriter();
    private readonly bool ownServer;

    /// <summary>Boots to the login view against the given server, or a new one set up by setUp, on the given
    /// data folder or a new one.</summary>
    public GameSession(Action<GameServer> setUp = null, GameServer server = null, string dataPath = null)
    {
        Player.Reset();
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
        ownServer = server == null;
        Server = server ?? GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "Resources", "Config"));
        setUp?.Invoke(Server);
        Request.VersionUrl = Server.Url;
        G2144PCSDKAPIInterface.api_domain = Server.Url.TrimEnd('/');
        G2144PCSDKAPI.ForgetPasswordWebUrl = Server.Url + "password";
        Player.AddBusyCheck(() => Request.Pending > 0);
        Player.LogWriter = Log;
        Player.Boot("StartupScene");
    }

    /// <summary>Runs the commands one by one and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands)
        {
            Player.Execute(command, output);
        }
        return output.ToString();
    }

    /// <summary>
    /// From the login view: registers a new account, reads the opening story to its name input, names
    /// the player and enters the game (the README's example session). The day's first home screen
    /// opens the login calendar with the day's reward popup; they are closed unless keepCalendar.
    /// </summary>
    public string RegisterAndEnter(string account, string password, string nickname, bool keepCalendar = false)
    {
        Run("click LoginScene/LoginView/StartBtn",
            "type LoginScene/LoginInputView/AccountInput " + account,
            "type LoginScene/LoginInputView/PasswordInput " + password,
            "click LoginScene/LoginInputView/RegisterBtn");
        for (int i = 0; i < 5; i++)
        {
            Run("click AVGScene/YLAVGView/NextBtn");
        }
        Run("type AVGScene/YLAVGView/NameInput " + nickname, "click AVGScene/YLAVGView/NameOkBtn");
        for (int page = 0; page < 5 && !keepCalendar && GameObject.Find("MainScene/LoginRewardView") != null; page++)
        {
            Run("click MainScene/AlertRewardView/BtnConfirm", "click MainScene/LoginRewardView/OnCloseClick");
        }
        return Run("show");
    }

    /// <summary>A new player (account, password "pw" and nickname all name) on the home screen.</summary>
    public static GameSession AtHome(string name, GameServer server = null)
    {
        var game = new GameSession(null, server);
        game.RegisterAndEnter(name, "pw", name);
        return game;
    }

    public string Show()
    {
        return Run("show");
    }

    public void Dispose()
    {
        if (ownServer)
        {
            Server.Stop();
        }
    }
}
