/// <summary>
/// A skill an awakening adds (SkillOperate Adding) or puts in place of another (Replace).
/// </summary>
public class RoleAwakeSkillInfo
{
    public int SkillType;
    public SkillOperateType SkillOperate;
    public int SkillID;
    public int ReplaceSkillID;
}
