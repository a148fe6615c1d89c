// Stand-in for the game's server: the version call, sign-in and the login-screen calls (Common, Auth, Debug, Version).
using LitJson;

public partial class GameServer
{
    /// <summary>The version call (root path): the shipped version, and this server as game server and CDN.</summary>
    JsonData GetVersion(Call c)
    {
        return Obj("version", Obj("base", Shipped("base"), "new", CdnVersion), "update_url", Url + "update", "server", verify ? Url + "verify/" : Url,
            "cdn", Url + "cdn", "note", Url + "notice", "help_url", Url + "help", "gift_code_url", Url + "giftcode");
    }

    JsonData Common_GetRequestId(Call c)
    {
        string id = NewId();
        requestIds.Add(id);
        return Obj("request_id", id);
    }

    JsonData Common_Note(Call c)
    {
        return Obj("note", note);
    }

    JsonData Common_Stop(Call c)
    {
        return Obj("stop", maintenance ? 1 : 0, "startTime", stopStart, "endTime", stopEnd);
    }

    JsonData Version_Log(Call c)
    {
        logs.Add(c["content"]);
        return Obj();
    }

    /// <summary>Register and Login carry a request_id that Common/GetRequestId gave out.</summary>
    void CheckRequestId(Call c)
    {
        CheckOpen();
        if (!requestIds.Contains(c["request_id"]))
        {
            throw new GameError(Errors.UnknownRequestId, "unknown request id");
        }
    }

    JsonData Auth_Register(Call c)
    {
        CheckRequestId(c);
        string name = c["username"].Trim();
        if (name == "" || c["password"] == "")
        {
            throw new GameError(Errors.BadRequest, "username and password are required");
        }
        if (accounts.ContainsKey(name))
        {
            throw new GameError(Errors.NameTaken, "name taken");
        }
        Account a = NewAccount(name, c["password"]);
        accounts[name] = a;
        return Obj("user_id", a.Id);
    }

    /// <summary>status 1: invite code needed (flagged accounts), 2: no nickname yet, 3: into the game.</summary>
    JsonData Auth_Login(Call c)
    {
        CheckRequestId(c);
        Account a;
        if (!accounts.TryGetValue(c["username"].Trim(), out a) || a.Password != c["password"])
        {
            throw new GameError(Errors.WrongPassword, "wrong username or password");
        }
        tokens.Remove(a.Token);
        a.Token = NewId();
        tokens[a.Token] = a;
        int status = inviteNames.Contains(a.Name) ? 1 : a.Nickname == "" ? 2 : 3;
        return Obj("status", status, "token", a.Token, "user_id", a.Id);
    }

    /// <summary>The invite code is an access gate that stays in force: no code is accepted.</summary>
    JsonData Auth_InputInvite(Call c)
    {
        throw new GameError(Errors.Invite, "invite code not accepted");
    }

    JsonData Auth_SetNickname(Call c)
    {
        Account a = c.User;
        string name = c["nickname"].Trim();
        if (name == "")
        {
            throw new GameError(Errors.BadNickname, "nickname is empty");
        }
        a.Nickname = name;
        return Obj("nickname", name);
    }

    JsonData Debug_Login(Call c)
    {
        throw new GameError(Errors.NoDebugLogin, "no debug sign-in");
    }
}
