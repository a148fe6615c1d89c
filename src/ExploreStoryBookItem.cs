/// <summary>
/// Labels a map-event story cell with its event name; selection is shown by scaling the Selected
/// node.
/// </summary>
public class ExploreStoryBookItem : SubGridBookItem<MapEventConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public override void SetBookConfig (MapEventConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			RoleName.text = config.event_name;
		}
	}
}
