/// <summary>
/// Lists a story-town or map-event entry by name. Both setters call SetDefault, show InfoNode and
/// hide NullNode directly instead of calling the base setter.
/// </summary>
public class ActivityStoryBookItem : SubGridBookItem<StoryTownConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public void SetBookConfig(MapEventConfig config)
	{
		SetDefault ();
		InfoNode.SetActiveEx(true);
		NullNode.SetActiveEx(false);
		if (config != null) {
			RoleName.text = config.event_name;
		}
	}

	public override void SetBookConfig (StoryTownConfig config)
	{
		SetDefault ();
		InfoNode.SetActiveEx(true);
		NullNode.SetActiveEx(false);
		if (config != null) {
			RoleName.text = config.name;
		}
	}
}
