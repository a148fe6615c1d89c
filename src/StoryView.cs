using UnityEngine.UI;

/// <summary>
/// A role's story line (its steps and the path read so far) and the story to read next; Read
/// opens that story in the reader, which comes back here (NormalStoryToAvg, or SpecialStoryToAvg
/// when Index is 1).
/// </summary>
public class StoryView : ViewController
{
    public int Index;
    public StoryPage Page;
    public UIText NameText;
    public Button ReadBtn;
    private StoryModel mCurrent;

    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }

    protected override void Awake()
    {
        base.Awake();
        ReadBtn.onClick.AddListener(OnReadClick);
    }

    public void SetModel(RoleModel role)
    {
        mCurrent = StoryModel.GetRoleStory(role.config_id).Current;
        NameText.text = mCurrent != null ? mCurrent.Config.name : string.Empty;
        ReadBtn.SetActiveEx(mCurrent != null && mCurrent.Config.CanEnter());
        Page.SetModel(role);
    }

    public void OnReadClick()
    {
        if (mCurrent == null || !mCurrent.Config.CanEnter())
        {
            return;
        }
        NavigateController.SwitchState = Index == 1 ? SceneSwitchState.SpecialStoryToAvg : SceneSwitchState.NormalStoryToAvg;
        StoryRequest.CurrentAVG = mCurrent;
        YLAVGView.SwitchToAVG(mCurrent.StoryRoleConfig.file_name);
    }
}
