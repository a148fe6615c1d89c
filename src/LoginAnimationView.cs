using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The opening shown once the configs have loaded; when it ends (or is skipped) the login scene
/// loads.
/// </summary>
public class LoginAnimationView : ViewController
{
    private const float Duration = 1f;

    public Button SkipBtn;

    private bool mDone;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    protected override void Awake()
    {
        SkipBtn.onClick.AddListener(OpenLoginScene);
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(Duration);
        OpenLoginScene();
    }

    private void OpenLoginScene()
    {
        if (mDone)
        {
            return;
        }
        mDone = true;
        StepApplyMgr.I.Apply(StepApplyPoint.OpenLoginScene);
        NavigateController.SwitchScene<LoginScene>();
    }
}
