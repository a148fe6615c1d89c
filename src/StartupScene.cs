/// <summary>
/// On start it initializes view paths, reloads the UI module config synchronously from the uimodule
/// file, stops background animation and reads local version info.
/// </summary>
public class StartupScene : NavigateController
{
	public StartupView Startup;
	public StartupScene()
	{
	}
	protected override void OnStart()
	{
		base.OnStart();
		ViewPath.Init();
		UimoduleConfig.Reset();
		ConfigModel<UimoduleConfig>.LoadFromFileSync("uimodule");
		Bg.AnimEnabled = false;
		UpdateModel.InitLocalVersionInfo();
	}
}
