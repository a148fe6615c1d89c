/*
 * Resolves the position id from a text file in StreamingAssets and turns API kinds into full
 * request URLs. LoadSDKInfo sets the shared PosID and falls back to 0 on any other platform, when
 * the file is missing, or when reading fails. GenAPIUrl joins api_domain with the path mapped from
 * the enum name, so api_domain must be set before any URL is built.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class G2144PCSDKAPIInterface
{
    /// <summary>
    /// Path inside StreamingAssets, read only by LoadSDKInfo.
    /// </summary>
    protected static string filenPath = Application.streamingAssetsPath + "/2144SDKConfig.txt";
    public static int PosID = 0;

    public enum APIInterfaceType
    {
        Login, //登录
        Register, //注册账号
        Product, //根据产品ID获取产品信息
        SendSMS, //发送验证码
        ValidateSMS, //验证验证码
        CreateCaptcha,//创建图片验证码
        SendCaptchaSMS,//发送短信验证码
        Config, // 查询游戏配置
        
    }

    public static void LoadSDKInfo()
    {
        // Only the Windows editor and Windows player read the file; every other platform uses
        // PosID 0.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (File.Exists(filenPath))
            {
                byte[] bytes;

                try
                {
                    using (FileStream fs = File.OpenRead(filenPath))
                    {
                        int length = (int)fs.Length;
                        bytes = new byte[1024];
                        fs.Read(bytes, 0, length);

                        string str = System.Text.Encoding.UTF8.GetString(bytes);
                        // int.TryParse writes 0 into PosID when the text isn't a plain integer, so
                        // a malformed file also ends at 0.
                        int.TryParse(str, out PosID);
                        Utils.Log("读取到的PosID：" + PosID);
                    }
                }
                catch (Exception e)
                {
                    Utils.Log("配置文件读取异常：" + e.Message);
                    PosID = 0;
                }
            }
            else
            {
                Utils.Log("配置文件不存在：" + filenPath);
                PosID = 0;
            }

        }
        else
        {
            Utils.Log("当前平台不是目标平台：" + Application.platform);
            PosID = 0;
        }

    }

    //域名API
    public static string api_domain = string.Empty; // set by the host: the stand-in server

    /// <summary>
    /// 交互接口类型-对应[关键字]
    /// </summary>
    protected static Dictionary<string, string> mAPIInterfaceDict = new Dictionary<string, string>()
        {
            { APIInterfaceType.Login.ToString(), "v1/auth/login"}, //登录
            { APIInterfaceType.Register.ToString(), "v1/auth/register"}, //注册
            { APIInterfaceType.Product.ToString(), "v1/pay/product"}, //根据产品ID获取产品信息
            { APIInterfaceType.SendSMS.ToString(), "v1/sms/send"}, //发送验证码
            { APIInterfaceType.ValidateSMS.ToString(), "v1/sms/validate-code"}, //验证验证码
            { APIInterfaceType.CreateCaptcha.ToString(), "v1/captcha/create"}, //创建图片验证码
            { APIInterfaceType.SendCaptchaSMS.ToString(), "v1/sms/send-code"}, //发送图片验证码中的短信验证码
            { APIInterfaceType.Config.ToString(), "config/info"},// 查询游戏配置
        };

    //生成完整API地址[备注:供外部调用]
    public static string GenAPIUrl(APIInterfaceType interfaceType)
    {
        string urlPath = string.Empty;

        // Keys are enum names, so with api_domain D, Config yields D/config/info; a type with no
        // entry leaves an empty path, giving D followed by a bare slash.
        if (!mAPIInterfaceDict.TryGetValue(interfaceType.ToString(), out urlPath))
            urlPath = string.Empty;

        return string.Format("{0}/{1}", api_domain, urlPath);
    }
}
