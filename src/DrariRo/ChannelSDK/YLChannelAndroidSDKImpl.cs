/*
 * Reaches the Android Java side through the current Unity activity, which the constructor fetches
 * once with QAndroidHelper.CurrentActivity and stores in jo. The account, payment and exit
 * overrides only forward to LanraLorImpl. The plugin and public-function methods call Java methods
 * on jo by name. Each of these checks jo for null first, so without an activity they do nothing or
 * return false, default(T) or an empty string.
 */
using System;
using UnityEngine;

namespace DrariRo.ChannelSDK
{
    public class YLChannelAndroidSDKImpl : LanraLorImpl
    {
        /// <summary>
        /// 当前的Activity对象
        /// </summary>
        protected AndroidJavaObject jo;

        public YLChannelAndroidSDKImpl()
        {
            // If fetching the activity throws, the error is logged and jo stays null, which makes
            // every activity-based call below a no-op.
            try
            {
                jo = QAndroidHelper.CurrentActivity();
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("{0} Exception caught.", e);
            }
        }

        public override void SetListener(string gameObject, string callback)
        {
            base.SetListener(gameObject, callback);
        }

        public override void InitSDK(string mParams)
        {
            base.InitSDK(mParams);
        }

        public override int GetChannelID()
        {
            return base.GetChannelID();
        }

        public override void Login(string mParams)
        {
            base.Login(mParams);
        }

        public override void Logout()
        {
            base.Logout();
        }

        public override void SwitchAccount()
        {
            base.SwitchAccount();
        }

        public override void SubmitExtraData(ExtraGameData extraGameData)
        {
            base.SubmitExtraData(extraGameData);
        }

        public override void Pay(string mParams)
        {
            base.Pay(mParams);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override bool IsFuncSupported(string methodName)
        {
            if (jo != null)
            {
                // Asks the Java activity whether methodName is supported; without an activity the
                // answer is false.
                return jo.Call<bool>("isFuncSupported", methodName);
            }
            return false;
        }

        /// <summary>
        /// 调用java中的公共方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public override void CallPlugin(string methodName, params object[] args)
        {
            if (jo != null)
            {
                jo.Call(methodName, args);
            }
        }

        /// <summary>
        /// 调用java中带返回值的公共方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override T CallPluginR<T>(string methodName, params object[] args)
        {
            if (jo != null)
            {
                return jo.Call<T>(methodName, args);
            }
            return default(T);
        }

        public override void RunPublicFunction(string methodName, string mParams)
        {
            if (jo != null)
            {
                // Both names go through one Java entry point, RunPublicFunction, with methodName
                // and mParams as its two arguments, instead of calling methodName directly.
                jo.Call("RunPublicFunction", methodName, mParams);
            }
        }

        public override string GetPublicFunction(string methodName, string mParams)
        {
            if (jo != null)
            {
                // Same single-entry dispatch as RunPublicFunction, but it returns the Java string
                // result.
                return jo.Call<string>("GetPublicFunction", methodName, mParams);
            }
            return string.Empty;
        }
    }
}
