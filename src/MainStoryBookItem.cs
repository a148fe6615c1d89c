/// <summary>
/// Labels a main-story town cell with its name; selection is shown by scaling Selected.
/// </summary>
public class MainStoryBookItem : SubGridBookItem<StoryTownConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public override void SetBookConfig (StoryTownConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			RoleName.text = config.name;
		}
	}
}
