using UnityEngine;
using LitJson;

/// <summary>
/// Login bonus event; the start and end times are UTC ints, while hour and weekday are raw JSON.
/// </summary>
public class LoginBonusListConfig : ConfigModel<LoginBonusListConfig>
{
    //活动设定ID
	public int id;

    //签到类型
	public int type;

    //名字
	public string name;

    //前端显示优先级
	public int sort;

    //活动背景图
	public int bg_pic;

    //UTC开始时间
	public int start_time;

    //UTC结束时间
	public int end_time;

    //每天可参与时间段
	public JsonData hour;

    //每天可参与星期段
	public JsonData weekday;

    //是否显示在维生素活动吃鸡蛋界面 255 则需要显示
	public int appear_in_cornucopia;
}
