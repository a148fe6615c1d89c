using UnityEngine.UI;

/// <summary>
/// A held trump in full (WareHouseTrumpPage): name, stars, values, skill, lock. When the trump
/// list was opened to choose one (TrumpModel.TrumpFor), UseBtn takes this one: as the master trump
/// of the team being edited, as the helper trump of its element (User/SetHelperTrump), or its
/// element as the main helper element (User/SetMainElement); the list then closes.
/// </summary>
public class TrumpInfoView : ViewController
{
    public UIImage Icon;
    public UIText Name;
    public UIText StarText;
    public UIText HpText;
    public UIText AtkText;
    public UIText SpdText;
    public UIText SkillName;
    public UIText LockText;
    public Button UseBtn;

    private TrumpModel _model;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }

    protected override void Awake()
    {
        base.Awake();
        UseBtn.onClick.AddListener(OnUseClick);
    }

    public void SetModel(string uuid)
    {
        _model = TrumpModel.Get(uuid);
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (_model == null)
        {
            return;
        }
        Icon.spriteInfo = _model.Config.GetIcon();
        Name.text = _model.Config.trump_name;
        StarText.text = _model.star + "/" + _model.max_evolution_level;
        HpText.text = _model.Hp.ToString();
        AtkText.text = _model.Atk.ToString();
        SpdText.text = _model.Spd.ToString();
        SkillName.text = _model.skill == null ? string.Empty : _model.skill.skill_name;
        LockText.SetActiveEx(_model.is_lock);
        TrumpChooseFrom choose = TrumpModel.TrumpFor;
        UseBtn.SetActiveEx(choose == TrumpChooseFrom.Team || choose == TrumpChooseFrom.PlayerMainElementTrump
            || (choose == TrumpChooseFrom.PlayerElementTrump && _model.Config.element == PlayerModel.I.GetTrumpElement()));
    }

    private void OnUseClick()
    {
        switch (TrumpModel.TrumpFor)
        {
            case TrumpChooseFrom.Team:
                TeamEditView.ChooseTrump(_model);
                Chosen();
                break;
            case TrumpChooseFrom.PlayerElementTrump:
                PlayerModel.I.ReplaceElementTrump(_model);
                break;
            case TrumpChooseFrom.PlayerMainElementTrump:
                PlayerModel.I.SetMainElementTrump(_model);
                break;
        }
    }

    private void Chosen()
    {
        OnCloseClick();
        Navigation.CloseView<TrumpListView>();
    }

    private void __User_SetHelperTrump()
    {
        Chosen();
    }

    private void __User_SetMainElement()
    {
        Chosen();
    }
}
