/// <summary>
/// Awakens an evolved role one level (Role/Awake), spending the role_awake row of its awake level
/// once its awaken score reaches the role_awake_lv row's exp.
/// </summary>
public class RoleAwakenView : RoleGrowthView
{
    private int mLevelBefore;

    protected override bool CanGrow()
    {
        if (!_model.CanOpenAwake || _model.IsMaxAwakeLv || !_model.IsAwakeExpEnough)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(11505001));
            return false;
        }
        return true;
    }

    protected override Cost NextCost()
    {
        return RoleAwakeConfig.Get(_model.config_id, _model.awakeLv);
    }

    protected override void Send()
    {
        mLevelBefore = _model.awakeLv;
        RoleRequest.RoleAwake(_model);
    }

    private void __Role_Awake()
    {
        ShowResult(mLevelBefore + "/" + _model.awakeLv);
    }
}
