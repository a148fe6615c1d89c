/*
 * Detail panel for a trump. It shows name, element, HP/ATK/SPD, the main skill with its power in
 * seconds, an optional second description, and optional aid and master sub-skills. SetBookConfig
 * fills the stats, then SetBupEffect fills all skill widgets from the configs looked up by id, and
 * finally the scroll is reset so each trump opens at the top.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrumpBookInfoView : SubBookIntroduceInfoView<TrumpConfig>
{
	public UIImage Element;

	public UIText HP;

	public UIText ATK;

	public UIText SPD;

	public UIText SkillName;

	public UIText SkillTime;

	public SkillIcon Skill;

	public UIText SkillDes1;

	public GameObject Skill2Go;

	public UIText SkillDes2;

	public GameObject AidSkillGo;

	public UIText AidSkillDes;

    public UIText AidSkillCount;

	public GameObject MasterSkillGo;

	public UIText MasterSkillDes;

    public UIText MasterSkillCount;

    public UIText TrumpDes;

	public ScrollRect ScrollRect;
	/// <summary>
	/// Scroll content position restored for each trump shown.
	/// </summary>
	private Vector2 mStartVec2 = new Vector2(0,125);

	public override void SetBookConfig (TrumpConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			SetNameText (config.trump_name);
			Element.spriteInfo = config.GetElementIcon ();
			// mBookConfig is the same config stored by the base call just above.
			HP.text = mBookConfig.hp.ToString ();
			ATK.text = mBookConfig.attack.ToString ();
			SPD.text = mBookConfig.speed.ToString ();

			SetBupEffect ();

			BookHelper.SetTrumpIcon (Icon, config);

			ScrollRect.content.anchoredPosition = mStartVec2;
		}
	}

	private void SetBupEffect ()
	{
		SkillConfig skillConfig = ConfigModel<SkillConfig>.Get (mBookConfig.skill_id);
        SkillName.text = skillConfig.skill_name;
        SkillDes1.text = skillConfig.description;
        // Power is shown as seconds, e.g. 5 → "5s".
        SkillTime.text = string.Format("{0}s", skillConfig.power);

        if (string.IsNullOrEmpty(skillConfig.description2))
        {
            Skill2Go.SetActiveEx(false);
        }
        else
        {
            Skill2Go.SetActiveEx(true);
            RectTransform p_SkillDes1Trans = SkillDes1.transform.parent as RectTransform;
            RectTransform trans = Skill2Go.transform as RectTransform;
            // Places the second description below the first block: parent at y -40 with a text
            // height of 60 gives y -40 - 68 = -108. This relies on SkillDes1's text being set
            // first.
            trans.anchoredPosition = p_SkillDes1Trans.anchoredPosition - Vector2.up * (SkillDes1.preferredHeight + 8);
            SkillDes2.text = skillConfig.description2;
        }
        
		Skill.SetConfig (skillConfig, null, false);


		SubSkillConfig aidSkillConfig = null;
		SubSkillConfig masterSkillConfig = null;
		// Ids with no config are skipped; if several share a type, the last one in SubSkillId is
		// shown.
		foreach (int subSkillId in mBookConfig.SubSkillId) {
			SubSkillConfig subSkillConfig = ConfigModel<SubSkillConfig>.Get (subSkillId);

            if (subSkillConfig == null)
            {
                continue;
            }
            if (subSkillConfig.skill_type == SkillExclusiveType.Aid)
            {
				aidSkillConfig = subSkillConfig;
            }
            else if (subSkillConfig.skill_type == SkillExclusiveType.MasterTrump)
            {
				masterSkillConfig = subSkillConfig;
			}
		}

		if (aidSkillConfig != null) {
			AidSkillGo.SetActiveEx (true);
			AidSkillDes.text = aidSkillConfig.description;
        } else {
			AidSkillGo.SetActiveEx (false);
		}

		if (masterSkillConfig != null) {
			MasterSkillGo.SetActiveEx (true);
			MasterSkillDes.text = masterSkillConfig.description;
        } else {
			MasterSkillGo.SetActiveEx (false);
		}

		TrumpDes.text = mBookConfig.description;
    }
}
