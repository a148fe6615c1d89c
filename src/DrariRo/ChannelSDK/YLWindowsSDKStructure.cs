/*
 * Serializable records for SDK results: ErrorMsg carries error text, UserInfo adds login identity
 * fields to it, and PayResult holds the platform order ID, the game's order ID and an extra
 * parameter.
 */
using System;

namespace DrariRo.ChannelSDK
{
    [Serializable]
    public class ErrorMsg
    {
        /// <summary>
        /// 错误时候返回的错误信息
        /// </summary>
        public string errMsg;
    }

    [Serializable]
    public class UserInfo : ErrorMsg
    {
        /// <summary>
        /// sdk平台统一用户id
        /// </summary>
        public string uid;
        public string userName;
        public string token;
    }

    [Serializable]
    public class PayResult
    {
        /// <summary>
        /// sdk平台订单号
        /// </summary>
        public string orderId;
        public string cpOrderId;
        public string extraParam;
    }
}
