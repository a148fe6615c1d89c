/// <summary>
/// Evolves a role at its level cap to the next star (Role/Evolution), spending the role_eup row of
/// its star; the level cap rises.
/// </summary>
public class RoleEvolutionView : RoleGrowthView
{
    protected override bool CanGrow()
    {
        if (!_model.CanEvolution)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200018, _model.Config.role_name));
            return false;
        }
        return true;
    }

    protected override Cost NextCost()
    {
        return RoleEupConfig.Get(_model.config_id, _model.star);
    }

    protected override void Send()
    {
        RoleRequest.RoleEvolution(_model);
    }

    private void __Role_Evolution()
    {
        ShowResult(RoleRequest.Infos[1] + "/" + RoleRequest.Infos[2]);
    }
}
