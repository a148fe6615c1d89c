/// <summary>
/// Labels an exploration story cell with its explore name; selection scales the Selected node.
/// </summary>
public class ExploreStoryExploreBookItem : SubGridBookItem<MapExploreConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public override void SetBookConfig (MapExploreConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			RoleName.text = config.explore_name;
		}
	}
}
