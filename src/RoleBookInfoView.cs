/*
 * Detail panel for a role. It shows the role's gallery synopsis and puts the role's Live2D skin
 * into the shared navigation background. SetRoleConfig remembers which details tab is open and
 * shows the voice-actor line only on the Voice tab; the three-argument setter shows a given model
 * with an overridden star. SetRoleVoice swaps the intro text for a voice line's text.
 */
using AVG;
using UnityEngine;
public class RoleBookInfoView : SubBookIntroduceInfoView<RoleConfig>
{
	public Live2DRole MainRole;

	public UIText SkinFrom;

	public GameObject CvGo;

	protected RoleDetailsBookTab mBookTab;

	protected RoleModel mRoleModel;

	protected RoleCharaGalleryConfig characterCfg;

	protected bool mShowCv = false;


	/// <summary>
	/// The background skin comes from the player's RoleModel for this role, not from the config.
	/// </summary>
	public override void SetBookConfig (RoleConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			if (VELDEBEXIntroduceText != null) {
				VELDEBEXIntroduceText.text = ConfigModel<RoleCharaGalleryConfig>.Get(config.role_id).synopsis;
			}
            RoleModel model = UserModel<RoleModel, RoleConfig>.Get(config.role_id);
            Navigation.Bg.SetLive2d(model.skin, model.skin_star, 390.0f, false, "BG", 1);
		}
	}

	public void SetRoleConfig(RoleConfig config, RoleDetailsBookTab bookTab = RoleDetailsBookTab.Brief)
	{
		// The tab is stored before SetBookConfig so that later tab checks in this call see the new
		// value.
		this.mBookTab = bookTab;
		SetBookConfig(config);
		if (CvGo != null) {
			CvGo.SetActiveEx(mBookTab == RoleDetailsBookTab.Voice);
        }
		// The CV row stays visible only if the gallery config exists and its cv text is non-empty.
		if (config != null && mBookTab == RoleDetailsBookTab.Voice) {
			characterCfg = ConfigModel<RoleCharaGalleryConfig>.Get(config.role_id);
			mShowCv = (characterCfg != null && !string.IsNullOrEmpty(characterCfg.cv));
			CvGo.SetActiveEx(mShowCv);
			if (mShowCv) {
				SkinFrom.SetText(characterCfg.cv);
			}

		}

	}

	/// <summary>
	/// The star override is set on the object returned by DeepCopy, not on the passed model, and
	/// the voice-actor row is always hidden here.
	/// </summary>
	public void SetBookConfig(RoleConfig config, RoleModel model, int star)
	{
		base.SetBookConfig (config);
		if (CvGo != null) {
			CvGo.SetActiveEx(false);
		}
		mRoleModel = model.DeepCopy ();
		if (config != null) {
            if (VELDEBEXIntroduceText != null)
            {
                VELDEBEXIntroduceText.text = ConfigModel<RoleCharaGalleryConfig>.Get(config.role_id).synopsis;
			}
			if (mRoleModel != null) {
				mRoleModel.star = star;
                Navigation.Bg.SetLive2d(mRoleModel.skin, mRoleModel.skin_star, 390.0f, false, "BG", 1);
			}
		}
	}

	/// <summary>
	/// Hides or shows the intro text's parent before the null check, so a call without a voice
	/// config still toggles visibility.
	/// </summary>
	public void SetRoleVoice(bool value, RoleVoiceConfig roleVoiceConfig = null){
		VELDEBEXIntroduceText.transform.parent.SetActiveEx (value);
		if (roleVoiceConfig == null) {
			return;
		}
		if (value && VELDEBEXIntroduceText != null) {
			VELDEBEXIntroduceText.SetText (roleVoiceConfig.text);
		}
	}
}
