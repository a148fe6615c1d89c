namespace DrariRo.ChannelSDK
{
    /// <summary>
    /// 可用方法常量类
    /// </summary>
    public class FuncConstants
    {
        /// <summary>设置监听</summary>
        public const string Func_SetListener = "setListener";
        /// <summary>初始化SDK</summary>
        public const string Func_InitSDK = "initSDK";
        /// <summary>获取当前SDK渠道ID</summary>
        public const string Func_GetChannel = "getChannelID";
        /// <summary>登录功能</summary>
        public const string Func_Login = "login";
        /// <summary>退出登录</summary>
        public const string Func_Logout = "logout";
        /// <summary>账号失效退出登录</summary>
        public const string Func_AccountInvalid = "accountInvalid";
        /// <summary>切换账号</summary>
        public const string Func_SwitchAccount = "switchAccount";
        /// <summary>上传额外数据</summary>
        public const string Func_SubmitExtraData = "submitExtraData";
        /// <summary>支付功能</summary>
        public const string Func_Pay = "pay";
        /// <summary>退出SDK</summary>
        public const string Func_Exit = "exit";

        /// <summary>SDK功能拓展接口</summary>
        public const string Func_CallFunc = "callFunc";
        /// <summary>用户中心界面</summary>
        public const string Func_ShowUserCenter = "showUserCenter";
        /// <summary>显示浮标</summary>
        public const string Func_ShowToolBar = "showToolBar";
        /// <summary>隐藏浮标</summary>
        public const string Func_HideToolBar = "hideToolBar";

        /// <summary>是否可直接调用的方法</summary>
        public const string Func_IsFuncSupported = "isFuncSupported";
        /// <summary>公共调用方法</summary>
        public const string Func_CallPlugin = "callPlugin";
        /// <summary>公共调用方法并返回执行结果</summary>
        public const string Func_CallPluginR = "callPluginR";
    }
}
