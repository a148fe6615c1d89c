using UnityEngine.UI;

/// <summary>
/// One raid boss (another's found by search or in a list, or the own): its name, level, blood and
/// who found it. Fight goes through the team choice to the battle; the finder asks for help
/// (MultyBossSendView); History shows who fought it (Boss/FightRecord); Info shows the boss.
/// </summary>
public class MultyBossEnterView : ViewController
{
    public UIText BossName;
    public UIText Hp;
    public UIText Source;
    public Button FightBtn;
    public Button InviteBtn;
    public Button HistoryBtn;
    public Button InfoBtn;
    public Button CloseBtn;

    private MultyBossModel mModel;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        FightBtn.onClick.AddListener(OnFightClick);
        InviteBtn.onClick.AddListener(() => Navigation.OpenViewAsync<MultyBossSendView>(false, ret => (ret as MultyBossSendView).SetModel(mModel)));
        HistoryBtn.onClick.AddListener(() => MultyBossRequest.FightRecord(mModel, () =>
        {
            Navigation.OpenViewAsync<MultyBossHistoryView>(false, ret => (ret as MultyBossHistoryView).SetModel(mModel));
        }));
        InfoBtn.onClick.AddListener(() => Navigation.OpenViewAsync<MultyBossInfoView>(false, ret => (ret as MultyBossInfoView).SetModel(mModel)));
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    public void SetModel(MultyBossModel model)
    {
        mModel = model;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (mModel == null)
        {
            return;
        }
        bool alive = mModel.leftBlood > 0 && !mModel.IsFinished;
        bool own = mModel.source != null && mModel.source.uid == PlayerModel.I.user_id;
        BossName.text = mModel.BossName + " Lv." + mModel.BossLevel;
        Hp.text = mModel.leftBlood + "/" + mModel.maxBlood;
        Source.text = mModel.source == null ? string.Empty : mModel.source.nickname;
        FightBtn.SetActiveEx(alive);
        InviteBtn.SetActiveEx(alive && own);
    }

    private void OnFightClick()
    {
        MultyBossModel model = mModel;
        OnCloseClick();
        TeamChooseView.OpenWithMultyBoss(model);
    }
}
