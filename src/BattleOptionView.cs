using UnityEngine.UI;

/// <summary>
/// The battle's option dialog: the battle pauses while it is open; continue, or give up (the
/// battle is lost).
/// </summary>
public class BattleOptionView : ViewController
{
    public Button ContinueBtn;
    public Button QuitBtn;

    private bool paused;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        ContinueBtn.onClick.AddListener(OnCloseClick);
        QuitBtn.onClick.AddListener(OnQuitClick);
        paused = GameOption.BattlePause;
        GameOption.BattlePause = true;
    }

    public void OnQuitClick()
    {
        // The battle is over (End lifts the pause): nothing to restore on closing.
        paused = false;
        ECS.Progress.End(false);
        OnCloseClick();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameOption.BattlePause = paused;
    }
}
