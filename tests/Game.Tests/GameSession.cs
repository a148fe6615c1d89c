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
    private readonly bool ownServer;

    /// <summary>Boots to the login view against the given server, or a new one set up by setUp.</summary>
    public GameSession(Action<GameServer> setUp = null, GameServer server = null)
    {
        Player.Reset();
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        ownServer = server == null;
        Server = server ?? GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "Resources", "Config"));
        setUp?.Invoke(Server);
        Request.VersionUrl = Server.Url;
        Player.AddBusyCheck(() => Request.Pending > 0);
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
    /// the player and enters the game (the README's example session).
    /// </summary>
    public string RegisterAndEnter(string account, string password, string nickname)
    {
        Run("click LoginScene/LoginView/StartBtn",
            "type LoginScene/LoginInputView/AccountInput " + account,
            "type LoginScene/LoginInputView/PasswordInput " + password,
            "click LoginScene/LoginInputView/RegisterBtn");
        for (int i = 0; i < 5; i++)
        {
            Run("click AVGScene/YLAVGView/NextBtn");
        }
        return Run("type AVGScene/YLAVGView/NameInput " + nickname, "click AVGScene/YLAVGView/NameOkBtn", "show");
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
