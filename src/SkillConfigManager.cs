using System.Collections.Generic;

/// <summary>
/// Every skill by id, active (skill) and passive (sub_skill) alike: each config row registers itself
/// as it loads.
/// </summary>
public static class SkillConfigManager
{
    private static Dictionary<int, ISkillConfig> skills = new Dictionary<int, ISkillConfig>();

    public static void AddSkill(ISkillConfig config)
    {
        skills[config.GetID()] = config;
    }

    /// <summary>The skill of that id, or null; loads both skill tables on first use.</summary>
    public static ISkillConfig Get(int id)
    {
        ISkillConfig config;
        if (!skills.TryGetValue(id, out config))
        {
            ConfigModel<SkillConfig>.Get(id, true);
            ConfigModel<SubSkillConfig>.Get(id, true);
            skills.TryGetValue(id, out config);
        }
        return config;
    }
}
