/// <summary>
/// Shows a map cell with the map's name and book icon, marking selection by scaling Selected.
/// </summary>
public class ExploreStoryBookMapItem : SubGridBookItem<MapConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public override void SetBookConfig (MapConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			RoleName.text = config.map_name;
			Icon.spriteInfo = config.GetBookMapIcon();
		}
	}
}
