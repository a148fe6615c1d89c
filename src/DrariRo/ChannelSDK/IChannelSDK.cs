namespace DrariRo.ChannelSDK
{
    /// <summary>
    /// The sign-in SDK as the game calls it (LanraLor).
    /// </summary>
    public interface IChannelSDK
    {
        int GetChannelID();
        void InitSDK(string mParams);
        void Login(string mParams);
        void Logout();
        void SwitchAccount();
        void SubmitExtraData(ExtraGameData extraGameData);
        void Pay(string mParams);
        void Exit(string mParams);
        bool IsFuncSupported(string methodName);
    }

    /// <summary>
    /// One platform's bridge to the native SDK plugin (LanraLorImpl and its Android, iOS and Windows
    /// forms); results come back as JSON to the listener object named in SetListener.
    /// </summary>
    public interface IChannelSDKImpl
    {
        void SetListener(string gameObject, string callback);
        void InitSDK(string mParams);
        int GetChannelID();
        void Login(string mParams);
        void Logout();
        void SwitchAccount();
        void SubmitExtraData(ExtraGameData extraGameData);
        void Pay(string mParams);
        void Exit();
        bool IsFuncSupported(string methodName);
        void CallPlugin(string methodName, params object[] args);
        T CallPluginR<T>(string methodName, params object[] args);
        void RunPublicFunction(string methodName, string mParams);
        string GetPublicFunction(string methodName, string mParams);
    }
}
