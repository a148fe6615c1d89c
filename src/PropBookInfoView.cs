/// <summary>
/// Fills the item detail panel with name, description and icon after the base reset.
/// </summary>
public class PropBookInfoView : SubBookIntroduceInfoView<ItemConfig>
{
	public override void SetBookConfig (ItemConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			SetNameText (config.item_name);
			VELDEBEXIntroduceText.text = config.description;
			Icon.spriteInfo = config.GetIcon ();
		}
	}
}
