using UnityEngine;

/// <summary>
/// Reward for one sign-in day of a login bonus, grouped by login_bonus_id.
/// </summary>
public class LoginBonusConfig : ConfigModel<LoginBonusConfig>
{
    //活动设定ID
	public int id;

    //活动设定ID
	public int login_bonus_id;

    //签到日
	public int day;

    //奖励
	public Reward Reward;
}
