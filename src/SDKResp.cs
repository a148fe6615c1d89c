/*
 * Serializable shapes for SDK server replies: a generic envelope with code, message, payload and
 * timestamp, plus payload types for user, captcha, pay and config data.
 */
using System;
using UnityEngine;

[Serializable]
public class SDKResp<TData>
{
    public int code;
    public string message;
    public TData data;
    public long timestamp;
    /// <summary>
    /// Success means exactly code 200; any other code, including other 2xx values, counts as
    /// failure.
    /// </summary>
    public bool IsSuccess
    {
        get
        {
            return code == 200;
        }
    }
}

[Serializable]
public class SDKUserResp
{
	public string user_id;
	public string username;
	public int user_type;
	public string user_token;
	public int is_adult;
	public int is_real_name;
	public int real_auth;
}

[Serializable]
//前端图形验证码响应
public class SDKCaptchaResp
{
    public string captcha_url;
    public string captcha_token;
}

[Serializable]
//支付响应
public class SDKPayResp
{
    public string url;
}

[Serializable]
//配置响应
public class SDKConfigResp
{
    public int real_auth;
}
