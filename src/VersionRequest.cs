/*
 * Posts a timestamp, channel and platform with an empty path and passes the raw JSON reply
 * straight to the caller without parsing it.
 */
using UnityEngine.Networking;
using UnityEngine;

public class VersionRequest : Request
{
    public static void GetVersion(Callback_JsonData callback)
    {
        PostData data = new PostData();

        // 加上时间戳
        long now = GameTimeTool.LocalTime();
        data.Add("timestamp", now.ToString());
        data.Add("channel", Channel);
        data.Add("platform", Platform);

        Post(string.Empty, data, callback, false);
    }
}
