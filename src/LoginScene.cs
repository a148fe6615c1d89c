/// <summary>
/// On start it shows a non-animated login background, applies the login step, and opens the login
/// view synchronously.
/// </summary>
public class LoginScene : NavigateController
{
	public LoginScene()
	{
	}
	protected override void OnStart()
	{
		Bg.AnimEnabled = false;
		Bg.PushBg("LoginView");
		StepApplyMgr.I.Apply(StepApplyPoint.OpenLoginView);
		LoginRequest.InitStatic();
		this.OpenViewSync<LoginView>(false, null);
	}
}
