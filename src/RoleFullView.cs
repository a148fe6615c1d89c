/// <summary>
/// A role's picture at full size (RoleInfoView.ShowFullPic).
/// </summary>
public class RoleFullView : ViewController
{
    public UIImage Icon;
    public UIText RoleName;

    private RoleModel _model;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public void SetModel(RoleModel model)
    {
        _model = model;
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // With no model set, the name and picture stay as they were.
        if (_model != null)
        {
            RoleName.text = _model.GetNickName();
            // The picture comes from the role's current star, so an evolved role shows its picture
            // for that star.
            Icon.spriteInfo = _model.Config.GetCharaIcon(_model.star);
        }
    }
}
