/// <summary>
/// A passive skill of a role, trump or memory (skill_type is a SkillConfigType). Condition says
/// when it works in battle, Opencondition when it opens, PropertyRate what it changes.
/// </summary>
public class SubSkillConfig : ConfigModel<SubSkillConfig>, ISkillConfig
{
    public int sub_skill_id;
    public int skill_type;
    public string name;
    public string description;
    public string target_range;
    public int resource_id;
    public Condition Condition = new Condition();
    public Condition Opencondition = new Condition();
    public Operation PropertyRate = new Operation();

    public bool OpenState { get; set; }
    public SkillConfigType ConfigType { get; private set; }

    /// <summary>
    /// Converts skill_type to ConfigType, which the corner and type sprites and the type text read,
    /// so those only reflect the row once loading has ended; it then registers the skill with
    /// SkillConfigManager.
    /// </summary>
    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        ConfigType = (SkillConfigType)skill_type;
        SkillConfigManager.AddSkill(this);
    }

    public int GetID()
    {
        return sub_skill_id;
    }

    public string GetDescription()
    {
        return description;
    }

    /// <summary>
    /// Looks up any sub-skill by id through the config table; the instance it is called on plays no
    /// part.
    /// </summary>
    public ISkillConfig GetConfig(int id)
    {
        return Get(id, true);
    }

    public string GetSkillName()
    {
        return name;
    }

    public SpriteInfo GetCornerSprite()
    {
        return GameImageTool.GetSkillCornerIcon(ConfigType);
    }

    public SpriteInfo GetTypeSprite()
    {
        return GameImageTool.GetSkillTypeIcon(ConfigType);
    }

    public SpriteInfo GetSkillSprite()
    {
        return GetIcon(false);
    }

    public SpriteInfo GetBigIcon()
    {
        return GetIcon(true);
    }

    /// <summary>
    /// Finds the ResourcesConfig row for resource_id and appends its big or small icon name to the
    /// skill image path; with no row, or no sprite at that path, it falls back to the fight_skill_1
    /// sprite.
    /// </summary>
    private SpriteInfo GetIcon(bool big)
    {
        ResourcesConfig source = ConfigModel<ResourcesConfig>.Get(resource_id, true);
        SpriteInfo icon = source == null ? null : Loader.GetSpriteInfo(PathInfo.ImageSkillPath + (big ? source.icon_big : source.icon));
        if (icon == null)
        {
            icon = Loader.GetSpriteInfo(PathInfo.ImageSkillPath + "fight_skill_1");
        }
        return icon;
    }

    /// <summary>
    /// Describes the opening condition (Opencondition), not the battle Condition.
    /// </summary>
    public string GetConditionText(RoleModel role = null)
    {
        return Opencondition.GetConditionDes();
    }

    public string GetSkillTypeText()
    {
        return ConfigType.ToString();
    }

    public ConditionUnit GetOpenUnit()
    {
        return Opencondition.Unit;
    }
}
