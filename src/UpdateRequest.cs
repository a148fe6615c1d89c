/*
 * Posts a version check carrying a timestamp, server type, channel and platform. The reply fills
 * in client and CDN versions, the update and server URLs, and any help, gift code or notice URL
 * present. An "official" server may then be switched by its server URL before the CDN base URL is
 * built from the reply. DownloadAssetVersions reads that CDN base URL, so GetVersion's reply must
 * arrive first.
 */
using UnityEngine.Networking;
using UnityEngine;
using System;
using LitJson;

public class UpdateRequest : Request
{
    public static void GetVersion(Action action = null)
    {
        Utils.Log("开始检查版本");
        PostData data = new PostData();

        long now = GameTimeTool.LocalTime();
        data.Add("timestamp", now.ToString());
        data.Add("server_type", Server);
        data.Add("channel", Channel);
        data.Add("platform", Platform);

        Post(string.Empty, data, (JsonData json) =>
        {
            // A null reply returns here, so nothing is updated and action is never called.
            if (json == null)
            {
                return;
            }
            
            UpdateModel.Server.ClientVersion = json["version"]["base"].ToInt();
            UpdateModel.Server.CDNVersion = json["version"]["new"].ToInt();

            UpdateUrl = json["update_url"].ToString();
            ServerUrl = json["server"].ToString();

            JsonData helpUrl = json["help_url"];
            if (helpUrl != null)
            {
                SetHelpUrl(helpUrl.ToString());
            }
            JsonData giftCodeUrl = json["gift_code_url"];
            if (giftCodeUrl != null)
            {
                SetGiftCodeUrl(giftCodeUrl.ToString());
            }

            JsonData notice = json["note"];
            if (notice != null)
            {
                SetNoticeUrl(notice.ToString());
            }

            // This runs before the CDN URL is built because ServerRes becomes part of that path.
            // If the server URL holds both markers, the later "/commerce/" check wins.
            if (Server == "official")
            {
                if (ServerUrl.Contains("/verify/"))
                {
                    Server = "verify";
                    ServerRes = "verify";
                    IsVerifyServer = true;
                }
                if (ServerUrl.Contains("/commerce/"))
                {
                    Server = "commerce";
                    ServerRes = "verify";
                    IsVerifyServer = true;
                }
            }

            // For example, cdn "X", ServerRes "verify" and Platform "android" give
            // "X/verify/android/".
            UpdateModel.Server.CDNUrl = json["cdn"].ToString() + "/" + ServerRes + "/" + Platform + "/";

            if (action != null)
            {
                action();
            }
        }, false);
    }

    public static void DownloadAssetVersions(Action<UnityWebResponse<string>> callback = null)
    {
        // The random query value gives each request a distinct URL, so no response cached under an
        // earlier URL is reused.
        string url = UpdateModel.Server.CDNUrl + "version.json?r=" + Utils.Rand.Next();

        QWebRequest.DownloadText(url, (UnityWebResponse<string> response) =>
        {
            if (callback != null)
            {
                callback(response);
            }
        }, "GET");
    }
}
