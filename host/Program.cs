// The start: does Unity's part for the game's scripts. It starts the stand-in game server (unless
// --server URL names one; each --invite-required NAME flags that account for the invite code),
// points the game's version call and the 2144 SDK's web API at it, boots the first scene and then
// runs the typed commands of the player (click, type, wait, show, quit) read from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string serverUrl = null;
        string dataPath = Path.Combine(Path.GetTempPath(), "game-host");
        List<string> inviteNames = new List<string>();
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--server") serverUrl = args[++i];
            else if (args[i] == "--data") dataPath = args[++i];
            else if (args[i] == "--invite-required") inviteNames.Add(args[++i]);
        }
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;

        GameServer server = null;
        if (serverUrl == null)
        {
            server = GameServer.Start(0, Path.Combine(AppContext.BaseDirectory, "Resources", "Config"));
            serverUrl = server.Url;
            inviteNames.ForEach(server.RequireInvite);
        }
        Request.VersionUrl = serverUrl;
        G2144PCSDKAPIInterface.api_domain = serverUrl.TrimEnd('/');
        G2144PCSDKAPI.ForgetPasswordWebUrl = serverUrl + "password";
        Player.AddBusyCheck(() => Request.Pending > 0);

        Player.Boot("StartupScene");
        Player.RunCommands(Console.In, Console.Out);
        server?.Stop();
        return 0;
    }
}
