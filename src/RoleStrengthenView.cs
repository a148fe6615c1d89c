using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Strengthens a role with soul (Role/Strengthen): SoulInput is the soul to spend, MaxBtn fills in
/// what takes the role to its level cap (or all the soul held); each soul gives
/// game_config.soul_to_role_exp exp.
/// </summary>
public class RoleStrengthenView : RoleGrowthView
{
    public InputField SoulInput;
    public Button MaxBtn;

    protected override void Awake()
    {
        base.Awake();
        MaxBtn.onClick.AddListener(OnMaxClick);
        SoulInput.onValueChanged.AddListener(soul => RefreshUI());
    }

    private static int ExpPerSoul
    {
        get { return Mathf.Max(1, ConfigModel<GameConfigConfig>.User.soul_to_role_exp); }
    }

    private int Soul
    {
        get
        {
            int soul;
            int.TryParse(SoulInput.text, out soul);
            return soul;
        }
    }

    protected override bool CanGrow()
    {
        if (!_model.CanStrength)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200017, _model.Config.role_name));
            return false;
        }
        return Soul > 0;
    }

    protected override Cost NextCost()
    {
        return new Cost { CRUnit.Soul(Soul) };
    }

    protected override void Send()
    {
        RoleRequest.RoleStrength(_model, Soul, Soul * ExpPerSoul);
    }

    private void OnMaxClick()
    {
        long soul = (_model.NeedExpToMaxLevel() + ExpPerSoul - 1) / ExpPerSoul;
        SoulInput.text = Mathf.Max(0, (int)Mathf.Min(soul, PlayerModel.I.soul)).ToString();
        RefreshUI();
    }

    private void __Role_Strengthen()
    {
        string[] infos = RoleRequest.Infos;
        SoulInput.text = string.Empty;
        ShowResult(infos[0] + "\n" + infos[1] + "/" + infos[2] + "\n" + infos[3] + "/" + infos[4] + "\n"
            + infos[5] + "/" + infos[6] + "\n" + infos[7] + "/" + infos[8]);
    }
}
