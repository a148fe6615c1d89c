/*
 * Draws one profile from a FriendInfoModel set through SetModel. RefreshUI compares its user id
 * with the player's to choose between another player's relation buttons and the own summary editor
 * with page tabs. Buttons only send requests; the matching __Friend_* and __User_SetSummary
 * handlers redraw everything from the model. mPage remembers the chosen own page across redraws.
 */
using UnityEngine.UI;

/// <summary>
/// A player's profile. Another player's shows his head and signature, follow/unfollow and
/// black/unblack buttons (Friend/Follow, UnFollow, Black, UnBlack) and his message board. The own
/// one shows the data, helper, trump and achievement pages, one at a time, and sets the signature
/// (User/SetSummary).
/// </summary>
public class FriendInfoView : ViewController
{
    public FriendHeadIcon Head;
    public UIText Summary;
    public Button FollowBtn;
    public Button UnFollowBtn;
    public Button BlackBtn;
    public Button UnBlackBtn;
    public Button MessageBtn;
    public InputField SummaryInput;
    public Button SummaryBtn;
    public Button DataTab;
    public Button HelperTab;
    public Button TrumpTab;
    public Button AchievementTab;
    public PlayerDataPage DataPage;
    public PlayerHelperPage HelperPage;
    public PlayerTrumpPage TrumpPage;
    public PlayerAchievementPage AchievementPage;

    private FriendInfoModel mModel;
    private ViewController mPage;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        FollowBtn.onClick.AddListener(() => FriendRequest.SetFollow(mModel));
        UnFollowBtn.onClick.AddListener(() => FriendRequest.UnFollow(mModel));
        BlackBtn.onClick.AddListener(() => FriendRequest.SetBlack(mModel));
        UnBlackBtn.onClick.AddListener(() => FriendRequest.UnBlack(mModel));
        MessageBtn.onClick.AddListener(OnMessageClick);
        SummaryBtn.onClick.AddListener(() => PlayerRequest.SetSummary(SummaryInput.text));
        DataTab.onClick.AddListener(() => ShowPage(DataPage));
        HelperTab.onClick.AddListener(() => ShowPage(HelperPage));
        TrumpTab.onClick.AddListener(() => ShowPage(TrumpPage));
        AchievementTab.onClick.AddListener(() => ShowPage(AchievementPage));
        // The data page is the one shown first on the own profile.
        mPage = DataPage;
    }

    public void SetModel(FriendInfoModel model)
    {
        mModel = model;
    }

    private bool IsSelf
    {
        get { return mModel.user_id == PlayerModel.I.user_id; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Nothing is drawn before SetModel; IsSelf would also fail on a null model.
        if (mModel == null)
        {
            return;
        }
        bool self = IsSelf;
        if (self)
        {
            // The own summary is taken from PlayerModel on every redraw, so a newly set signature
            // shows.
            mModel.summary = PlayerModel.I.summary;
        }
        Head.SetInfo(mModel.nickname, mModel.level, mModel.Helper.helper_id, mModel.Helper.star);
        Summary.text = mModel.summary;
        FriendRelation relation = mModel.Relation;
        bool followed = relation == FriendRelation.Follow || relation == FriendRelation.All;
        // For example, relation Fans shows Follow and Black, Follow or All shows UnFollow and
        // Black, and InMyBlack shows only UnBlack.
        FollowBtn.SetActiveEx(!self && !followed && relation != FriendRelation.InMyBlack);
        UnFollowBtn.SetActiveEx(!self && followed);
        BlackBtn.SetActiveEx(!self && relation != FriendRelation.InMyBlack);
        UnBlackBtn.SetActiveEx(!self && relation == FriendRelation.InMyBlack);
        SummaryInput.SetActiveEx(self);
        SummaryBtn.SetActiveEx(self);
        DataTab.SetActiveEx(self);
        HelperTab.SetActiveEx(self);
        TrumpTab.SetActiveEx(self);
        AchievementTab.SetActiveEx(self);
        // Passing null hides every page on another player's profile but keeps mPage for when the
        // own profile is shown again.
        ShowPage(self ? mPage : null);
    }

    /// <summary>
    /// Shows one page of the own profile (none for another player's).
    /// </summary>
    private void ShowPage(ViewController page)
    {
        ViewController[] pages = { DataPage, HelperPage, TrumpPage, AchievementPage };
        foreach (ViewController p in pages)
        {
            // Only the requested page is active; null leaves none active.
            p.SetActiveEx(p == page);
        }
        if (page != null)
        {
            mPage = page;
            // The page is redrawn each time it is shown.
            page.RefreshUI();
        }
    }

    /// <summary>
    /// Opens the board of the player shown once its first page is in.
    /// </summary>
    private void OnMessageClick()
    {
        // The own board uses the player's own data. Another player's board uses the Helper built
        // from their entry, which carries their id, name and level.
        UserStruct user = IsSelf ? UserStruct.GetFromPlayerModel() : mModel.Helper;
        MessageBoardModel.Reset(false);
        MessageBoardModel.LeaveMessage.GetData(user, () =>
        {
            // The view opens only in GetData's callback and is reloaded with the fetched board.
            Navigation.OpenViewAsync<MessageBoardView>(true, ret => (ret as MessageBoardView).ReloadView(MessageBoardModel.LeaveMessage));
        });
    }

    void __Friend_Follow()
    {
        // Each of these handlers redraws the whole view from mModel.
        RefreshUI();
    }

    void __Friend_UnFollow()
    {
        RefreshUI();
    }

    void __Friend_Black()
    {
        RefreshUI();
    }

    void __Friend_UnBlack()
    {
        RefreshUI();
    }

    void __User_SetSummary()
    {
        RefreshUI();
    }
}
