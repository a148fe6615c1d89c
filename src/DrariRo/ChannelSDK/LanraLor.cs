using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace DrariRo.ChannelSDK
{
    /// <summary>
    /// The listener component must sit on the same GameObject, because Initialization fetches it
    /// with GetComponent and passes its GameObject name to the native plugin as the callback
    /// target.
    /// </summary>
    [RequireComponent(typeof(LanraLorListener))]
    public class LanraLor : MonoSingleton<LanraLor>, IChannelSDK
    {
        protected IChannelSDKImpl mChannelSDKImpl = null;
        protected LanraLorListener mChannelSDKListener = null;
        private Dictionary<string, System.Action<LitJson.JsonData>> _publicFunCallbackList = new Dictionary<string, System.Action<LitJson.JsonData>>();

        public LanraLor()
        {

        }

        /// <summary>
        /// Runs once when the singleton is created; every public method below calls through
        /// mChannelSDKImpl, so none of them may be used before this has run.
        /// </summary>
        protected override void Initialization()
        {
            mChannelSDKListener = GetComponent<LanraLorListener>();

            // The platform is checked at run time, so the editor and desktop players always get
            // the Windows implementation, which has no native plugin behind it.
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android 上sdk插件对象
                mChannelSDKImpl = new YLChannelAndroidSDKImpl();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // IOS 上sdk插件对象
                mChannelSDKImpl = new YLChanneliOSSDKImpl();
            }
            else
            {
                // 这里是其它平台(ios、android、win、mac）的逻辑实现，自动化打包识别用的这个脚本，所以打空逻辑
                mChannelSDKImpl = new YLChannelWindowsSDKImpl();
            }

            // Native code reports results by messaging the GameObject with this name and calling
            // its "_Callback" method, so renaming either the object or
            // LanraLorListener._Callback breaks every callback.
            mChannelSDKImpl.SetListener(mChannelSDKListener.name, "_Callback");
        }

        /// <summary>
        /// 添加SDK回调监听器
        /// </summary>
        /// <param name="funName">功能参数名；如：FuncConstants.Func_InitSDK</param>
        /// <param name="listener">回调</param>
        public void AddListener(string funName, LanraLorListener.ChannelEventHandler listener)
        {
            // Null arguments are ignored quietly instead of throwing, and the same applies when
            // Initialization has not run yet.
            if (funName == null || listener == null)
            {
                return;
            }
            if (mChannelSDKListener == null)
            {
                return;
            }
            mChannelSDKListener.AddListener(funName, listener);
        }

        /// <summary>
        /// 移除SDK回调监听器
        /// </summary>
        /// <param name="funName">  功能参数名；如：FuncConstants.Func_InitSDK</param>
        /// <param name="listener">回调</param>
        public void RemoveListener(string funName, LanraLorListener.ChannelEventHandler listener)
        {
            if (funName == null || listener == null)
            {
                return;
            }
            if (mChannelSDKListener == null)
            {
                return;
            }
            mChannelSDKListener.RemoveListener(funName, listener);
        }

        /// <summary>
        /// 获取当前SDK渠道ID
        /// </summary>
        ///
        /// <returns>
        /// SDK渠道ID
        /// </returns>
        public int GetChannelID()
        {
            return mChannelSDKImpl.GetChannelID();
        }

        /// <summary>
        /// 初始化SDK
        /// 参数类型： 根据各个渠道的接口确定 mParams 类型 ；
        /// </summary>
        public void InitSDK(string mParams)
        {
            mChannelSDKImpl.InitSDK(mParams);
        }

        /// <summary>
        /// 登录
        /// 参数类型： 根据各个渠道的接口确定 mParams 类型 ；
        /// </summary>
        public void Login(string mParams)
        {
            mChannelSDKImpl.Login(mParams);
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void Logout()
        {
            mChannelSDKImpl.Logout();
        }

        /// <summary>
        /// 切换账户
        /// (如果SDK支持多个账号切换 在此函数实现.#)
        /// </summary>
        public void SwitchAccount()
        {
            mChannelSDKImpl.SwitchAccount();
        }

        /// <summary>
        /// 上传额外数据
        /// 参数类型：此方法强制参数类型为 ExtraGameData
        /// </summary>
        public void SubmitExtraData(ExtraGameData extraGameData)
        {
            mChannelSDKImpl.SubmitExtraData(extraGameData);
        }

        /// <summary>
        /// 支付
        /// 参数类型： 根据各个渠道的接口确定 mParams 类型 ；
        /// </summary>
        public void Pay(string mParams)
        {
            mChannelSDKImpl.Pay(mParams);
        }

        /// <summary>
        /// 退出SDK
        /// </summary>
        public void Exit(string mParams)
        {
            // mParams is accepted but never passed on; the implementation's Exit takes no
            // arguments.
            mChannelSDKImpl.Exit();
        }

        /// <summary>
        /// 进入暂停状态
        /// </summary>
        public void Pause()
        {
        }

        /// <summary>
        /// 显示用户中心
        /// </summary>
        public void ShowUserCenter()
        {
            mChannelSDKImpl.CallPlugin("showUserCenter");
        }
        
        /// <summary>
        /// 显示浮标，SDK需要展示浮标时提供相应外部接口
        /// </summary>
        public void ShowToolBar(ToolbarPlace place)
        {
            mChannelSDKImpl.CallPlugin("showToolBar", (int)place);
        }
        
        /// <summary>
        /// 隐藏浮标
        /// </summary>
        public void HideToolBar()
        {
            mChannelSDKImpl.CallPlugin("hideToolBar");
        }

        /// <summary>
        /// 检查当前SDK接口是否支持
        /// 为某些特别接口预留，如：切换账户功能
        /// <param name="methodName">方法名 如:"switchAccount"</param>
        /// <returns></returns>
        /// </summary>
        public bool IsFuncSupported(string methodName)
        {
            return mChannelSDKImpl.IsFuncSupported(methodName);
        }

        /// <summary>
        /// 为将来方法拓展预留接口
        /// 比如有意外情况的发生[渠道SDK同时新增的相关接口]
        /// </summary>
        /// <param name="methodName">自定义参数 如:"switchAccount"</param>
        public void CallPlugin(string methodName, params object[] args)
        {
            mChannelSDKImpl.CallPlugin(methodName, args);
        }

        /// <summary>
        /// 为将来方法拓展预留接口
        /// 比如有意外情况的发生[渠道SDK同时新增的相关接口]
        /// </summary>
        /// <param name="methodName">自定义参数 如:"switchAccount"</param>
        public ReturnType CallPluginR<ReturnType>(string methodName, params object[] args)
        {
            return mChannelSDKImpl.CallPluginR<ReturnType>(methodName, args);
        }

        /// <summary>
        /// 公共方法
        /// 比如需要调用渠道的实名化功能
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="mParams">参数</param>
        /// <param name="callback">回调 如果有传值就调用这个回掉处理</param>
        public void RunPublicFunction(string methodName, JsonData mParams, System.Action<JsonData> callback)
        {
            // Only one callback is kept per method name, so a second call replaces the first one's
            // callback, and a call with a null callback clears any callback that is still pending.
            if (_publicFunCallbackList.ContainsKey(methodName))
            {
                _publicFunCallbackList.Remove(methodName);
            }
            if (callback != null)
            {
                _publicFunCallbackList.Add(methodName, callback);
            }
            // mParams is modified in place and must not be null; the method name travels inside
            // the JSON so that OnCallbackPublicFunction can match the reply to its callback.
            mParams["methodName"] = methodName;
            mChannelSDKImpl.RunPublicFunction(methodName, mParams.ToJson());
        }

        /// <summary>
        /// 没有回掉的公共方法传参
        /// 没啥用， 可能有用的地方
        /// 比如: 实名化EngameID 随便传个ID什么的都可以
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="mParams"></param>
        public string GetPublicFunction(string methodName, JsonData mParams)
        {
            mParams["methodName"] = methodName;
            return mChannelSDKImpl.GetPublicFunction(methodName, mParams.ToJson());
        }

        /// <summary>
        /// 功能：回调公共方法
        /// </summary>
        public void OnCallbackPublicFunction(string mParams)
        {
            // The reply must be JSON with a "methodName" field, otherwise the indexer fails. A
            // matched callback stays registered and fires again on later replies under the same
            // name.
            JsonData mSendData = JsonMapper.ToObject(mParams);
            string methodName = mSendData["methodName"].ToString();
            if (_publicFunCallbackList.ContainsKey(methodName) && _publicFunCallbackList[methodName] != null)
            {
                _publicFunCallbackList[methodName](mSendData);
            }
        }
    }
}
