/*
 * Table cell that shows one skill of any kind through the ISkillConfig interface: icon, corner
 * type sprite, name, description and an optional condition line. SetConfig stores the role model
 * and config, then fills all the widgets from the config.
 */
using UnityEngine;
public class RoleBookSkillItem : TableViewCell
{
	public UIImage Icon;

	public UIImage Element;

	public UIImage SkillType;

	public UIText SkillName;

	public UIText SkillInfo;

	public UIText ConditionText;

	private ISkillConfig mConfig;

	private RoleModel mRoleModel;

	public void SetConfig (ISkillConfig config, RoleModel model)
	{
		mRoleModel = model;

		mConfig = config;

		SetConfig ();
	}

	private void SetConfig ()
	{
		Icon.spriteInfo = mConfig.GetSkillSprite ();

		// Only role and trump skills have an element; those are cast to SkillConfig for the icon,
		// and other kinds hide the element image.
		if (mConfig.ConfigType == SkillConfigType.RoleSkill || mConfig.ConfigType == SkillConfigType.TrumpSkill) {
			Element.enabled = true;
			Element.spriteInfo = (mConfig as SkillConfig).GetElementIcon ();
		} else {
			Element.enabled = false;
		}

		SkillType.spriteInfo = mConfig.GetCornerSprite ();
		SkillName.SetText (mConfig.GetSkillName ());
		SkillInfo.SetText (mConfig.GetDescription ());
		// The condition row is optional in the prefab and is filled with GetConditionText(null).
		if (ConditionText != null) {
			ConditionText.SetText (mConfig.GetConditionText (null));
		}
	}
}
