using UnityEngine;

/// <summary>
/// Mail template; day is the longest number of days a mail is kept.
/// </summary>
public class MailConfig : ConfigModel<MailConfig>
{
    //ID
	public int id;

    //标题
	public string title;

    //说明
	public string des;

    //最多保存天数
	public int day;
}
