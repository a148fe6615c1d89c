/// <summary>
/// Shows a building grid cell with its blueprint icon at native sprite size.
/// </summary>
public class BuildingBookItem : SubGridBookItem<BuildingConfig>
{
	public override void SetBookConfig (BuildingConfig config)
	{
		base.SetBookConfig (config);

		Icon.spriteInfo = mBookConfig.GetBlueprintIcon ();
		Icon.SetNativeSize ();
	}
}
