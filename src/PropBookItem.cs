/// <summary>
/// Item grid cell that shows the stored config's icon.
/// </summary>
public class PropBookItem : SubGridBookItem<ItemConfig>
{
	public override void SetBookConfig (ItemConfig config)
	{
		base.SetBookConfig (config);

		Icon.spriteInfo = mBookConfig.GetIcon ();
	}
}
