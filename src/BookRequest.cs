/*
 * Sends gallery requests, passes each JSON reply to BookModel for parsing, and then calls the
 * optional callback. The gallery call reads the selected tab type from BookModel, so that tab type
 * must be set before calling.
 */
using LitJson;
using UnityEngine;
using System;

public class BookRequest : Request
{
    public static void GetBookInfo(Action callBack = null)
    {
        PostData data = new PostData();
        // The tab enum is sent as its integer value as a string, so a tab whose value is 2 is
        // posted as "2".
        data["type"] = ((int)BookModel.SelectedBookTabType).ToString();
        Post("Gallery/get", data, (json) =>
        {
            BookModel.ParsePage(json);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    public static void GetRoleVoiceInfo(int roleID, Action callBack = null)
    {
        PostData data = new PostData();
        data["role_id"] = roleID.ToString();
        Post("Gallery/RoleVoice", data, (json) =>
        {
            BookModel.ParseRoleVoicePage(json);
            if (callBack != null)
            {
                callBack();
            }
        });
    }
}
