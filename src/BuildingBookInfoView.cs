/// <summary>
/// Fills the building detail panel with name, description and an icon created under Icon's
/// transform.
/// </summary>
public class BuildingBookInfoView : SubBookIntroduceInfoView<BuildingConfig>
{
	public override void SetBookConfig (BuildingConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			SetNameText (config.build_name);
			VELDEBEXIntroduceText.text = config.build_des;

			BookHelper.Create (config, Icon.transform);
		}
	}
}
