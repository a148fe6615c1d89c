/// <summary>
/// Memory-lottery scene with no background node and with a loading screen. It sets the
/// MemoryLotteryToEffect state, opens the effect view, then finishes.
/// </summary>
public class MemoryLotteryScene : NavigateController
{
	public MemoryLotteryScene()
	{
	}
	public override BGNode Bg
	{
		get
		{
			return null;
		}
	}
	protected override bool haveLoading()
	{
		return true;
	}
	protected override void OnStart()
	{
		NavigateController.SwitchState = SceneSwitchState.MemoryLotteryToEffect;
		this.OpenViewAsync<MemoryLotteryEffectView>(false, ret =>
		{
			OnStartFinished();
		});
	}
}
