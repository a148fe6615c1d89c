/*
 * Uploads a log entry with timestamp, channel and platform, building the content from an exception
 * when one is given.
 */
using System;
using UnityEngine;
using LitJson;

public class LogUploadRequest : Request
{
    public static void LogUpload(Exception err, string content = "")
    {
        // A non-null err replaces any content passed in with the user id, message and stack trace.
        if (err != null)
            content = "==========\n" + "<" + PlayerModel.I.user_id + ">\t" + err.Message + "\n" + err.StackTrace + "\n";

        PostData postData = new PostData();
        long temp = GameTimeTool.LocalTime();
        postData.Add("timestamp", temp.ToString());
        postData.Add("channel", Request.Channel);
        postData.Add("content", content);
        postData.Add("platform", Request.Platform);
        RequestEvent ievent = Request.Post("Version/Log", postData, null);
        ievent.ignoreError = true;
    }
}
