/*
 * Base channel SDK implementation that turns each SDK operation into a CallPlugin or CallPluginR
 * call keyed by a FuncConstants name. Here those two hooks do nothing and return default values,
 * so subclasses override them to reach a native plugin. SubmitExtraData serializes its argument
 * with JsonUtility before passing it on.
 */
using LitJson;
using UnityEngine;

namespace DrariRo.ChannelSDK
{
    public class LanraLorImpl : IChannelSDKImpl
    {
        public LanraLorImpl()
        {

        }

        public virtual void SetListener(string gameObject, string callback)
        {
            // Sends the receiving object's name and method name to native code so it knows where
            // to deliver results.
            CallPlugin(FuncConstants.Func_SetListener, gameObject, callback);
        }

        public virtual void InitSDK(string mParams)
        {
            CallPlugin(FuncConstants.Func_InitSDK, mParams);
        }

        public virtual int GetChannelID()
        {
            // In this class CallPluginR returns default(int), so the ID is 0 unless a subclass
            // overrides it.
            return CallPluginR<int>(FuncConstants.Func_GetChannel);
        }

        public virtual void Login(string mParams)
        {
            CallPlugin(FuncConstants.Func_Login, mParams);
        }

        public virtual void Logout()
        {
            CallPlugin(FuncConstants.Func_Logout);
        }

        public virtual void SwitchAccount()
        {
            CallPlugin(FuncConstants.Func_SwitchAccount);
        }

        public virtual void SubmitExtraData(ExtraGameData extraGameData)
        {
            CallPlugin(FuncConstants.Func_SubmitExtraData, JsonUtility.ToJson(extraGameData));
        }

        public virtual void Pay(string mParams)
        {
            CallPlugin(FuncConstants.Func_Pay, mParams);
        }

        public virtual void Exit()
        {
            CallPlugin(FuncConstants.Func_Exit);
        }

        public virtual bool IsFuncSupported(string methodName)
        {
            // Reports every method name as supported.
            return true;
        }

        public virtual void CallPlugin(string methodName, params object[] args)
        {

        }

        public virtual T CallPluginR<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public virtual void RunPublicFunction(string methodName, string mParams)
        {

        }

        public virtual string GetPublicFunction(string methodName, string mParams)
        {
            return string.Empty;
        }
    }
}
