using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DrariRo.ChannelSDK;

public class LanraLorHelper
{
    protected static ChannelType channel;

    public static void SDKLoginReq(string uid, string token)
    {
        Request.SDK_UID = uid;
        Request.SDK_Token = token;
        SignRequest.GetRequestID(() =>
        {
            LoginRequest.SDKLogin(Request.SDK, Request.SDK_UID, Request.SDK_Token);
        });
    }

    internal static void onAccountInvalidHandler(RespState state, ChannelType type, System.Collections.Hashtable data)
    {
        AlertHelper.Open("#$13f52af1$#", () =>
        {
            if (IsChannelBuild)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    NavigateController.SwitchScene<LoginScene>(false, null);
                }
                else
                {
                    NavigateController.SwitchScene<LoginScene>(false, () =>
                    {
                        LanraLor.Instance.SwitchAccount();
                    });
                }
            }
            else
            {
                NavigateController.SwitchScene<LoginScene>(false, null);
            }
        });
    }

    internal static void onExitHandler(RespState state, ChannelType type, System.Collections.Hashtable data)
    {
        Application.Quit();
    }

    public static void HandleLoginLogic()
    {
        if (IsChannelBuild)
        {
            channel = LanraLor.Instance.GetChannelID().ToEnum<ChannelType>();
            switch (channel)
            {
                case ChannelType.Unknown: HandleDefaultLoginLogic(); break;
                case ChannelType.G2144:
                case ChannelType.Bilibili:
                    Handle2144LoginLogic(); 
                    break;
                case ChannelType.Vivo:
                case ChannelType.Oppo:
                case ChannelType.HuaWei:
                case ChannelType.Gionee:
                case ChannelType.Lenovo:
                case ChannelType.Coolpad:
                case ChannelType.Flyme:
                case ChannelType.NineGame:
                case ChannelType.YSDK:
                case ChannelType.Dev360:
                case ChannelType.Baidu:
                case ChannelType.DevMi:
                    Handle2144LoginLogic();
                    break;
                default: HandleDefaultLoginLogic(); break;
            }
        }
        else
        {
            ViewController.Navigation.OpenViewAsync<LoginInputView>();
        }
    }

    protected static void HandleDefaultLoginLogic()
    {
        if (IsChannelBuild)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                ViewController.Navigation.OpenViewAsync<PCLogin2144View>();
            }
            else
            {
                LanraLor.Instance.Login(null);
            }
        }
        else
        {
            ViewController.Navigation.OpenViewAsync<LoginInputView>();
        }
    }

    protected static void Handle2144LoginLogic()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            ViewController.Navigation.OpenViewAsync<PCLogin2144View>();
        }
        else
        {
            LanraLor.Instance.Login(null);
        }
    }

    public static void HandlePayLogic(RechargeCommodityDataVo mRechargeData)
    {
        if (!IsChannelBuild)
        {
            TextChangedView.AddChangedAndShow("#$8eba1af2$#");
            return;
        }
        MysteryShopRequest.GenerateOrder(mRechargeData.recharge_id, delegate (JsonData json)
        {
            if (json != null)
            {
                string order_id = string.Empty;
                string transData = string.Empty;
                string sign = string.Empty;
                JsonData temp = json["order_id"];
                if (temp != null)
                    order_id = temp.ToString();
                temp = json["trans_data"];
                if (temp != null)
                    transData = temp.ToString();
                temp = json["sign"];
                if (temp != null)
                    sign = temp.ToString();

                string pass_param = string.Format("{0};{1};{2}", order_id, Request.Server, Request.Channel);
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    G2144PCSDKAPI.InitSDKGlobalParas();
                    SDKPostData spd = SDKPostData.Create();
                    spd.TryAdd("user_id", Request.SDK_UID);
                    spd.TryAdd("user_token", Request.SDK_Token);
                    spd.TryAdd("product_id", mRechargeData.recharge_id);
                    spd.TryAdd("role_id", PlayerModel.I.uid_code);
                    spd.TryAdd("role_name", PlayerModel.I.nickname);
                    spd.TryAdd("server_id", Request.Server);
                    spd.TryAdd("server_name", Request.Server);
                    spd.TryAdd("pass_param", pass_param);
                    HttpWebRequestWrapper.Post(G2144PCSDKAPIInterface.GenAPIUrl(G2144PCSDKAPIInterface.APIInterfaceType.Product), spd.ToFormData())
                        .OnSuccess(resp => {
                            if(resp.VerifyPayResp(out var tsp))
                            {
                                if (string.IsNullOrEmpty(tsp.data.url))
                                {
                                    TextChangedView.AddChangedAndShow("#$85be94f8$#");
                                    return;
                                }
                                Application.OpenURL(tsp.data.url);
                                ViewController.Navigation.CloseView<RechargePurchaseView>(true);
                                MonoSingleton<AppBootStrap>.Instance.PayProcessor(order_id);
                            }
                        })
                        .OnError(resp => {
                            resp.ShowToast();
                        })
                        .Execute(true);
                    
                }
                else
                {
                    SDKPayParams pay = new SDKPayParams();
                    pay.uid = Request.SDK_UID;
                    pay.token = Request.SDK_Token;
                    pay.cpOrderID = order_id;
                    pay.productID = mRechargeData.recharge_id;
                    pay.productName = mRechargeData.recharge_name;
                    pay.productDesc = mRechargeData.description;
                    pay.total_fee = mRechargeData.recharge_price;
                    pay.quantifier = 1;
                    string extrasParams = string.Format("{0};{1};{2}", order_id, Request.Server, Request.Channel);
                    pay.serverID = Request.Server;
                    pay.roleID = PlayerModel.I.uid_code;
                    pay.roleName = PlayerModel.I.nickname;
                    pay.extrasParams = extrasParams;

                    pay.transData = transData;
                    pay.sign = sign;

                    LanraLor.Instance.Pay(JsonUtility.ToJson(pay));
                }
            }
            else
            {
                TextChangedView.AddChangedAndShow("#$dfc19d1b$#");
            }
        });
    }

    /// <summary>
    /// 管理员点击换账号后处理
    /// </summary>
    public static void SwitchAccountInLoginScene()
    {
        if (IsChannelBuild)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                ViewController.Navigation.OpenViewAsync<PCLogin2144View>();
            }
            else
            {
                if (LanraLor.Instance.IsFuncSupported(FuncConstants.Func_SwitchAccount))
                {
                    LanraLor.Instance.SwitchAccount();
                }
                else
                {
                    TextChangedView.AddChangedAndShow("#$d89992a0$#");
                }
            }
        }
        else
        {
            ViewController.Navigation.OpenViewAsync<LoginInputView>();
        }
    }

    public static void SwitchAccount()
    {
        if (IsChannelBuild)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                NavigateController.SwitchScene<LoginScene>(false, null);
            }
            else
            {
                NavigateController.SwitchScene<LoginScene>(false, () =>
                {
                    LanraLor.Instance.SwitchAccount();
                });
            }
        }
        else
        {
            NavigateController.SwitchScene<LoginScene>(false, null);
        }
    }
    // [状态值：State={-1=初始化失败, 1=初始化成功, 2=登录成功, 3=登录失败, 4=退出账号, 5=切换账号成功, 6=切换账号失败, 7=支付成功,8=支付失败, 9=支付完成，支付最终结果以服务端回调结果为准}
    // [详细解释：Message= 登录成功时返回格式：{{"uid":"xxx", "token":"xxx", "extraMsg":"xxx" }} 默认情况下 uid token 不为空，extraMsg 可选
    //            支付成功时返回格式：{"extraParams": None, "orderID": "xxxx"} 默认情况下 支付信息不为空，extraParams 可选]
    /// <summary>
    /// 回调处理方法 -- 登陆回调处理
    /// </summary>
    /// <param name="state"></param>
    /// <param name="result"></param>
    public static void onLoginHandler(RespState state, ChannelType type, System.Collections.Hashtable data)
    {
        NavigateController.SwitchScene<LoginScene>(false, null);
        Utils.Log(MiniJSON.jsonEncode(data));
        if (state == RespState.Success)
        {
            Utils.Log("__SDKLoginSuccess:result");
            if (data == null || data["uid"] == null || data["token"] == null)
            {
                Utils.Log("__SDKLoginSuccess:result");
                return;
            }
            StepApplyMgr.I.Apply(StepApplyPoint.OnLoginHandler);
            SDKLoginReq(data["uid"].ToString(), data["token"].ToString());
        }
        else if (state == RespState.Fail)
        {
            TextChangedView.AddChangedAndShow(string.Format("{0}", data["msg"]));
        }
    }

    public static void onPayHandler(RespState state, ChannelType type, System.Collections.Hashtable data)
    {
        if (state == RespState.Success)
        {
            if (data == null || data["orderid"] == null)
            {
                return;
            }
            MonoSingleton<AppBootStrap>.Instance.PayProcessor(data["orderid"].ToString());
        }
        else if (state == RespState.Fail)
        {
        }
        else if (state == RespState.Cancel)
        {

        }
        ViewController.Navigation.CloseView<RechargePurchaseView>(true);
    }

    public static bool IsChannelBuild
    {
        get
        {
#if IS_CHANNEL_BUILD || UNITY_ANDROID || UNITY_IOS
            return true;
#else
            return false;
#endif
        }
    }

    public static bool IsPC2144ChannelBuild
    {
        get
        {
#if CHANNEL_2144PC_BUILD
            return true;
#else
            return false;            
#endif
        }
    }
}
