using UnityEngine;

/// <summary>
/// The start screen of StartupScene: it makes the application root (AppBootStrap) and opens the
/// update view, which runs the version and asset checks.
/// </summary>
public class StartupView : MonoBehaviour
{
    private void Awake()
    {
        StepApplyMgr.I.Apply(StepApplyPoint.StartupViewAwake);
        // The application root is made with the game's first view and kept from then on.
        _ = MonoSingleton<AppBootStrap>.Instance;
    }

    private void Start()
    {
        StepApplyMgr.I.Apply(StepApplyPoint.StartupViewStart);
        StepApplyMgr.I.Apply(StepApplyPoint.OpenUpdateView);
        AlertHelper.StartupJumpLogic();
    }
}
