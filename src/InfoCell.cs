/*
 * Row cell that shows the icon, name and description of a skill config or a sub-skill config. A
 * null config logs a warning and leaves the previous contents in place.
 */
using UnityEngine;
using DG.Tweening;

public class InfoCell : MonoBehaviour 
{
    public UIImage Icon;
    public UIText Name;
    public UIText Remark;
	
    public void SetSkillConfig(SkillConfig config)
    {
        if (config == null)
        {
            Utils.LogWarning("SkillConfig is null");
            return;
        }
        Icon.spriteInfo = config.GetBigIcon();
        Name.text = config.skill_name;
        Remark.text = config.description;
    }

    public void SetCharaAttrConfig(SubSkillConfig config)
    {
        if (config == null)
        {
            Utils.LogWarning("SubSkillConfig is null");
            return;
        }
        Icon.spriteInfo = config.GetBigIcon();
        Name.text = config.name;
        Remark.text = config.description;
    }
}
