/*
 * Implementation chosen on platforms other than Android and iOS. Every operation routes through
 * the base class into CallPlugin or CallPluginR, which are overridden here to do nothing or return
 * defaults. As a result, login, pay, exit and the other calls have no effect and trigger no
 * callback. GetChannelID reports a fixed 1 and IsFuncSupported reports true.
 */
using LitJson;
using UnityEngine;

namespace DrariRo.ChannelSDK
{
    public class YLChannelWindowsSDKImpl : LanraLorImpl
    {
        public YLChannelWindowsSDKImpl()
        {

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
            // Fixed value, so any caller that converts the channel ID to an enum always gets the
            // member whose value is 1.
            return 1;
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
            return true;
        }

        /// <summary>
        /// Empty, so every base-class operation that reaches this point makes no native call.
        /// </summary>
        public override void CallPlugin(string methodName, params object[] args)
        {
        }

        public override T CallPluginR<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public override void RunPublicFunction(string methodName, string mParams)
        {
        }

        public override string GetPublicFunction(string methodName, string mParams)
        {

            return string.Empty;
        }
    }
}
