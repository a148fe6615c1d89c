// Stand-in for the channel SDK's services: the 2144 PC web API (sign-in refused, payment unpaid), the game server's SDK sign-in, the verify-server flag.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    bool verify;
    readonly List<string> sdkCalls = new List<string>();

    /// <summary>The version reply names a verify server (".../verify/" under this one): the client hides what a verify build hides.</summary>
    public void SetVerifyServer(bool on)
    {
        lock (sync) verify = on;
    }

    /// <summary>The 2144 web API paths called, oldest first.</summary>
    public string[] SdkCalls
    {
        get { lock (sync) return sdkCalls.ToArray(); }
    }

    /// <summary>The SDK's reply shape: {code, message, data, timestamp}; code 200 is a success.</summary>
    JsonData SdkReply(string path, int code, string message)
    {
        sdkCalls.Add(path);
        return Obj("code", code, "message", message, "data", null, "timestamp", Now);
    }

    /// <summary>The sign-in service is not rebuilt: it signs nobody in.</summary>
    JsonData V1_auth_login(Call c)
    {
        return SdkReply("v1/auth/login", 401, "sign-in refused: the stand-in signs nobody in");
    }

    /// <summary>The billing service is not rebuilt: no payment page, nothing is paid.</summary>
    JsonData V1_pay_product(Call c)
    {
        return SdkReply("v1/pay/product", 402, "unpaid: the stand-in takes no payment");
    }

    /// <summary>No SDK token is valid here: an SDK user is not signed in to the game.</summary>
    JsonData Sdk_Login(Call c)
    {
        throw new GameError(Errors.NoSession, "no SDK sign-in");
    }
}
