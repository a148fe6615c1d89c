/*
 * Claims the daily login reward, loads the reply into LoginRewardDataModel, then marks its open
 * state as LookOver.
 */
using LitJson;

public class LoginRewardRequest : Request
{
    /// <summary>
    /// 领取每日奖励
    /// </summary>
    public static void GetDailyReward()
    {
        Request.Post("User/LoginReward", null, (JsonData data) =>
        {
            LoginRewardDataModel model = ModelMgr.GetInstance().GetModel<LoginRewardDataModel>();
            model.InitData(data);
            model.openState = LoginRewardOpenState.LookOver;
        });
    }
}
