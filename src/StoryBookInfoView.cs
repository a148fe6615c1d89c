/*
 * Story detail panel that puts a random Live2D role from BookHelper into the navigation
 * background, or a chosen model through SetModel; MainRole serves only as a presence check.
 */
using AVG;
using UnityEngine;
public class StoryBookInfoView : SubBookIntroduceInfoView<StoryTownConfig>
{
    public Live2DRole MainRole;
	public override void SetBookConfig (StoryTownConfig config)
	{
		base.SetBookConfig (config);

		if(MainRole != null)
		{
            RoleModel model = BookHelper.SetRandomLive2DRole();
            Navigation.Bg.SetLive2d(model, 390.0f, false);
        }
 

	}
    public void SetModel(RoleModel model)
    {
        if (MainRole != null)
        {
            if (model != null)
            {
                Navigation.Bg.SetLive2d(model, 390.0f, false);
            }
        }
    }

}
