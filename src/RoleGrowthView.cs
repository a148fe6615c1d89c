using UnityEngine.UI;

/// <summary>
/// Base of the role growth dialogs that RoleInfoView opens (strengthen, evolution, awaken, break):
/// the role's values, what the next step costs (CostText, from the step's config row) and, once
/// the server answers, the values before and after (ResultText). OkBtn checks the cost and sends
/// the step's RoleRequest; not holding enough shows the game's shortage message.
/// </summary>
public abstract class RoleGrowthView : ViewController
{
    public UIText RoleName;
    public UIText LevelText;
    public UIText ExpText;
    public UIText StarText;
    public UIText BrokeText;
    public UIText AwakeText;
    public UIText HpText;
    public UIText AtkText;
    public UIText SpdText;
    public UIText CostText;
    public UIText ResultText;
    public Button OkBtn;

    protected RoleModel _model;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        OkBtn.onClick.AddListener(OnOkClick);
    }

    public void SetModel(RoleModel model)
    {
        _model = model;
        ResultText.text = string.Empty;
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (_model == null)
        {
            return;
        }
        RoleName.text = _model.GetNickName();
        LevelText.text = _model.level + "/" + _model.max_level;
        ExpText.text = _model.exp + "/" + _model.exp_max;
        StarText.text = _model.star.ToString();
        BrokeText.text = _model.broke.ToString();
        AwakeText.text = _model.awakeLv.ToString();
        HpText.text = _model.hp.ToString();
        AtkText.text = _model.attack.ToString();
        SpdText.text = _model.speed.ToString();
        CostText.text = TemplateButtons.CostText(NextCost());
    }

    /// <summary>
    /// Whether the role can take the step; when not, shows why.
    /// </summary>
    protected abstract bool CanGrow();

    /// <summary>
    /// What the step costs (null: nothing).
    /// </summary>
    protected abstract Cost NextCost();

    protected abstract void Send();

    private void OnOkClick()
    {
        if (_model != null && CanGrow() && TemplateButtons.CheckCost(NextCost()))
        {
            Send();
        }
    }

    protected void ShowResult(string result)
    {
        ResultText.text = result;
        RefreshUI();
    }
}
