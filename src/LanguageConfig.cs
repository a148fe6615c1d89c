using UnityEngine;

/// <summary>
/// Localized string row looked up by key.
/// </summary>
public class LanguageConfig : ConfigModel<LanguageConfig>
{
    //ID
	public int id;

    //获取用的关键字
	public string key;

    //设定的语句
	public string value;

    //备注
	public string remark;
}
