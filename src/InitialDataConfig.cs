using UnityEngine;

/// <summary>
/// Starting reward bundle plus a code jump keyword.
/// </summary>
public class InitialDataConfig : ConfigModel<InitialDataConfig>
{
    //ID
	public int id;

    //内容
	public Reward Reward;

    //代码跳转	代码跳转关键字;;;;
	public string tro;
}
