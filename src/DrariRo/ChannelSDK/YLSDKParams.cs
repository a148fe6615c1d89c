using System;

namespace DrariRo.ChannelSDK
{
    /// <summary>
    /// 支付透传参数类
    /// </summary>
    [Serializable]
    public class PayExtrasParams
    {
        /// <summary>
        /// CP（我方）订单号
        /// </summary>
        public string cpOrderID;
        /// <summary>
        /// 注册区服
        /// </summary>
        public string server_type;
        /// <summary>
        /// 渠道标识<!-- 0 - pc, 1 - 官网  ( APP_myk 游戏id 暂定 )-->
        /// </summary>
        public string channel;
    }

    /// <summary>
    /// 支付信息类
    /// </summary>
    [Serializable]
    public class SDKPayParams
    {
        // Channel
        public string uid;
        public string token;
        public string channel;

        /// <summary>
        /// 客户端角色ID
        /// </summary>
        public string roleID;
        /// <summary>
        /// 客户端角色名称
        /// </summary>
        public string roleName;
        /// <summary>
        /// 客户端服务器ID
        /// </summary>
        public string serverID;
        /// <summary>
        /// 客户端服务器名称
        /// </summary>
        public string serverName;
        /// <summary>
        /// 客户端分区ID
        /// </summary>
        public string zoneID;                   //111

        public string productID;                //abc
        public string productName;              //一本过账号
        public string productDesc;              //这是一本过账号
        public string productUnit;              //RMB
        /// <summary>
        /// Set from recharge_price; the sample value suggests the smallest currency unit, with
        /// 55500 meaning 555.00.
        /// </summary>
        public int total_fee;                   //55500
        public int quantifier;                  //1
        public string cpOrderID;
        /// <summary>
        /// Filled by the helper as "orderId;server;channel", for example "A1;s1;0", so no field may
        /// contain ';'.
        /// </summary>
        public string extrasParams;

        public string bill_title;               //一本过账号  opemsdk用 在验证支付参数时 直接传递给opensdk
        public string bill_no;                  //opensdk生成的账单号 服务端透传参数是使用
        public string return_url;
        public string notify_url;
        /// <summary>
        /// transData and sign are copied unchanged from the server's order response; they stay
        /// empty strings when the server leaves them out.
        /// </summary>
        public string transData;
        public string sign;

        /// <summary>
        /// 渠道区分参数<!-- 0 - pc, 1 - android, 2 - ios ( APP_myk 游戏id 暂定 )-->
        /// </summary>
        public string pay_type;
    }

    /// <summary>
    /// 额外游戏信息类
    /// </summary>
    [Serializable]
    public class ExtraGameData
    {
        /// <summary>
        /// 0进入游戏 ，1 创建角色.2 等级变化时 3 退出游戏
        /// </summary>
        public int dataType;
        /// <summary>
        /// 客户端服务器ID
        /// </summary>
        public string serverID;
        /// <summary>
        /// 客户端服务器名称
        /// </summary>
        public string serverName;
        /// <summary>
        /// 角色ID
        /// </summary>
        public string gameRoleID;
        /// <summary>
        /// 角色名称
        /// </summary>
        public string gameRoleName;
        /// <summary>
        /// 游戏币余额
        /// </summary>
        public string gameRoleBalance;
        /// <summary>
        /// 角色等级
        /// </summary>
        public string gameRoleLevel;
        /// <summary>
        /// VIP等级
        /// </summary>
        public string vipLevel;
        /// <summary>
        /// 公会名称
        /// </summary>
        public string partyName;
        /// <summary>
        /// 角色创建时间
        /// </summary>
        public string roleCreateTime;
        /// <summary>
        /// 角色性别
        /// </summary>
        public string gameRoleGender;
        /// <summary>
        /// 角色战力
        /// </summary>
        public string gameRolePower;
        /// <summary>
        /// 行会ID
        /// </summary>
        public string partyId;
        /// <summary>
        /// 职业ID
        /// </summary>
        public string professionId;
        /// <summary>
        /// 职业名称
        /// </summary>
        public string profession;
        /// <summary>
        /// 角色在帮派中的ID
        /// </summary>
        public string partyRoleId;
        /// <summary>
        /// 角色在帮派中的名字
        /// </summary>
        public string partyRoleName;
        /// <summary>
        /// 好友关系列表
        /// </summary>
        public string friendlist;
    }
}
