using UnityEngine.UI;

/// <summary>
/// The end of a boudoir visit: the role, the grade, the score, the taps of each grade, and the
/// awakening exp gained; closing it calls back to the boudoir.
/// </summary>
public class BoudoirResultView : ViewController
{
    public UIText RoleName;
    public UIText Grade;
    public UIText Score;
    public UIText Taps;
    public UIText AwakeExp;
    public Button OkBtn;

    private RoleModel mRole;
    private int mStar;
    private int mInteraction;
    private System.Action mClosed;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        OkBtn.onClick.AddListener(OnCloseClick);
    }

    public void SetModel(RoleModel role, int star, int interaction, System.Action closed)
    {
        mRole = role;
        mStar = star;
        mInteraction = interaction;
        mClosed = closed;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (mRole == null)
        {
            return;
        }
        RoleName.text = mRole.GetNickName() + " " + mStar;
        Grade.text = BoudoirModel.Evaluate.ToString();
        Score.text = mInteraction.ToString();
        Taps.text = BoudoirModel.GetClickResult(0) + "/" + BoudoirModel.GetClickResult(1) + "/" + BoudoirModel.GetClickResult(2) + "/" + BoudoirModel.GetClickResult(3);
        AwakeExp.text = "+" + BoudoirModel.AwakeExp;
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (mClosed != null)
        {
            mClosed();
        }
    }
}
