/*
 * Builds the shared parameter set that SDK requests start from once: app key, device id, position
 * id, platform, timestamp and versions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class G2144PCSDKAPI
{
    //忘记密码跳转该Web网页
    public static string ForgetPasswordWebUrl = string.Empty; // set by the host: the stand-in server

    //全局的
    public static SDKPostData SDKGlobalParas { get; private set; }

    /// <summary>
    /// 初始化SDK全局参数
    /// </summary>
    public static void InitSDKGlobalParas()
    {
        // The null check turns later calls into no-ops, so timestamp and pos_id keep their
        // first-call values; LoadSDKInfo must run before this for pos_id to come from the config
        // file.
        if (SDKGlobalParas == null)
        {
            SDKGlobalParas = new SDKPostData();
            SDKGlobalParas.TryAdd("appkey", "YOUR_APP_KEY");
            SDKGlobalParas.TryAdd("device_id", SystemInfo.deviceUniqueIdentifier);
            SDKGlobalParas.TryAdd("slug","ylqt");
            SDKGlobalParas.TryAdd("pos_id", G2144PCSDKAPIInterface.PosID.ToString());
            SDKGlobalParas.TryAdd("os", "pc_win");
            SDKGlobalParas.TryAdd("timestamp", DateTimeExtensions.ToTimeStamp(DateTime.Now, true));
            SDKGlobalParas.TryAdd("sdk_version", "v1.0.0");
            SDKGlobalParas.TryAdd("game_version", "v1.0.1");
        }
    }
}
