/*
 * Fills the monster detail panel with name, element icon, description and a Spine skeleton of the
 * enemy, after the base reset.
 */
using Spine.Unity;
public class MonsterBookInfoView : SubBookIntroduceInfoView<EnemyInfoConfig>
{
	public UIImage Element;

	public SkeletonGraphic SkeletonGraphic;

	public override void SetBookConfig (EnemyInfoConfig config)
	{
		base.SetBookConfig (config);

		if (config != null) {
			SetNameText (config.enemy_name);
			Element.spriteInfo = config.GetElementIcon ();
			VELDEBEXIntroduceText.text = config.description;

			BookHelper.UpdateSkeleton (SkeletonGraphic, config);
		}
	}
}
