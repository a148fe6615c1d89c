/// <summary>
/// name：角色称号
/// </summary>
public class BusinessNumberConfig : ConfigModel<BusinessNumberConfig>
{
    public int id;
    /// <summary>
    /// 套娃等级
    /// </summary>
    public int lv;
    /// <summary>
    /// 称号id
    /// </summary>
    public int num;
    /// <summary>
    /// 触发概率 (%)
    /// </summary>
    public int prob;
}
