/// <summary>
/// Breaks a role's limit once more (Role/Broke), spending the role_bup row of its break count.
/// </summary>
public class RoleBreakView : RoleGrowthView
{
    private int mBrokeBefore;

    protected override bool CanGrow()
    {
        if (!_model.CanBreakthrough)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200019));
            return false;
        }
        return true;
    }

    protected override Cost NextCost()
    {
        return _model.CanBreakthrough ? RoleBupConfig.Get(_model.config_id, _model.broke).Cost : null;
    }

    protected override void Send()
    {
        mBrokeBefore = _model.broke;
        RoleRequest.BrokeThrough(_model);
    }

    private void __Role_Broke()
    {
        ShowResult(mBrokeBefore + "/" + _model.broke);
    }
}
