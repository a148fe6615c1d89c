/// <summary>
/// Lottery scene with no background node and with a loading screen. Awake fits its camera's
/// viewport, and OnStart sets the MainToLottery state, then finishes at once.
/// </summary>
public class LotteryScene : NavigateController
{
	public UnityEngine.Camera Camera;
	public LotteryScene()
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
	protected override void Awake()
	{
		base.Awake();
		NavigateController.UpdateViewport(Camera);
	}
	protected override void OnStart()
	{
		NavigateController.SwitchState = SceneSwitchState.MainToLottery;
		OnStartFinished();
	}
}
