/// <summary>
/// The two kinds of a trump's passive (SubSkillConfig.skill_type, a SkillConfigType number).
/// </summary>
public static class SkillExclusiveType
{
    public const int MasterTrump = (int)SkillConfigType.MasterSubSkill;
    public const int Aid = (int)SkillConfigType.TrumpSubSkill;
}
