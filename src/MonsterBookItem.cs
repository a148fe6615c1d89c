/// <summary>
/// Monster grid cell: shows a padded gallery number and an icon loaded asynchronously, and places
/// the frame differently depending on whether the monster is owned.
/// </summary>
public class MonsterBookItem : SubGridBookItem<EnemyInfoConfig>
{
	public override void SetSelected (bool selected)
	{
		Selected.SetScaleEx(selected);
	}

	public override void SetBookConfig (EnemyInfoConfig config)
	{
		base.SetBookConfig (config);

		SetSelected (false);
		RoleName.text = string.Format("NO.{0:000}", mBookConfig.gallery_id);
		mBookConfig.SetIconAsync (Icon, 1);

		// The frame is moved under the visible layer: at sibling index 1 under InfoNode for owned
		// monsters, or last under NullNode for unknown ones.
		if (config.IsGet) {
			Frame.transform.SetParent (InfoNode.transform);
			Frame.transform.SetSiblingIndex (1);
		} else {
			Frame.transform.SetParent (NullNode.transform);
			Frame.transform.SetAsLastSibling ();
		}
	}

	/// <summary>
	/// Shows any enemy as revealed, without gallery number or new tag, and does not store it as the
	/// cell's book config.
	/// </summary>
	public void SetEnemyConfig (EnemyInfoConfig config) {
		RoleName.gameObject.SetActiveEx(false);
		config.SetIconAsync (Icon, 1);
		Frame.transform.SetParent (InfoNode.transform);
		Frame.transform.SetAsLastSibling ();

		InfoNode.SetActiveEx(true);
		NullNode.SetActiveEx(false);
		SetNewTag(false);
	}
}
