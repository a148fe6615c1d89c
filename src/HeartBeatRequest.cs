/*
 * Keeps a countdown that posts a heartbeat and a remind request when it reaches zero, then resets
 * itself. ParserData splits the heartbeat reply into several models, handling each section only
 * when it is present. SetHeartbeatMonitor must be called to start the ticking.
 */
using System;
using LitJson;

/// <summary>
/// 心跳
/// </summary>
public class HeartBeatRequest : Request
{
    private static int Duration = 300;
    private static float RestTime = 10f;

    /// <summary>
    /// Runs after the field initializers, so RestTime starts at Duration (300), not 10.
    /// </summary>
    static HeartBeatRequest()
    {
        RestTime = Duration;
    }

    public static void SetHeartbeatMonitor()
    {
        // Removes and then re-adds the same handler, restarting the countdown from Duration on
        // each call.
        LocalTimeManager.RemoveDeltaUpdate(UpdateHeartBeat);
        Reset();
        LocalTimeManager.AddDeltaUpdate(UpdateHeartBeat);
    }

    public static void Reset()
    {
        RestTime = Duration;
    }

    public static void UpdateHeartBeat(float deltaTime)
    {
        RestTime -= deltaTime;
        // For example, with deltaTime 0.5, 600 ticks take RestTime from 300 to 0 and trigger a
        // send, which resets it to 300.
        if (RestTime <= 0)
        {
            SendHeartBeat();
        }
    }

    /// <summary>
    /// 心跳通信
    /// </summary>
    /// <param name="cb">Cb.</param>
    public static void SendHeartBeat(Callback cb = null)
    {
        // Returns before RestTime is reset, so while Token is empty every later tick calls this
        // again.
        if (Token == string.Empty)
        {
            return;
        }
        Post("User/HeartBeat", null, (data) =>
        {
            ParserData(data);

            if (cb != null)
            {
                cb.Invoke();
            }
        });
        Post("User/Remind", null, (JsonData ret) =>
        {

        });

        RestTime = Duration;
    }

    /// <summary>
    /// 分解返回的数据
    /// </summary>
    /// <param name="data"></param>
    public static void ParserData(JsonData data)
    {
        //>>红点数据
        JsonData user_dot = data["user_dot"];
        if (user_dot != null)
        {
            user_dot.SetJsonType(JsonType.Object);
            ModelMgr.GetInstance().GetModel<RedDotDataModel>().Update(user_dot);
        }
        //<<

        //>>登录
        JsonData login_reward = data["user_daily"];
        if (login_reward != null)
        {
            ModelMgr.GetInstance().GetModel<LoginRewardDataModel>().Init(login_reward);

            // Friendly data is parsed from the whole reply, but only when user_daily is present.
            PlayerModel.I.ParseFriendlyGet(data);
        }
        //<<

        //>>公共数据
        JsonData user_base = data["user_base"];
        if (user_base != null)
        {
            PlayerModel.I.UpdateCommonValues(user_base);
        }
        //<<

        //>>日常活动
        JsonData daily_act = data["act"];
        if (daily_act != null)
        {
            ModelMgr.GetInstance().GetModel<DailyActivityData>().ParserData(daily_act);
        }
        //<<

        //>>运营活动
        JsonData operate_act = data["operate_act"];
        if (operate_act != null)
        {
            ModelMgr.GetInstance().GetModel<OperateActivityData>().ParserData(operate_act);
        }
        //<<
    }
}
