/// <summary>
/// Scene controller that runs the base start, opens YLAVGView asynchronously and finishes start
/// once that view loads.
/// </summary>
public class AVGScene : NavigateController
{
	public AVGScene()
	{
	}
	protected override void OnStart()
	{
		base.OnStart();
		this.OpenViewAsync<YLAVGView>(false, ret =>
		{
			OnStartFinished();
		});
	}
}
