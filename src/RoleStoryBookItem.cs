/// <summary>
/// A role in the role-story book: gallery number, name and icon.
/// </summary>
public class RoleStoryBookItem : SubGridBookItem<RoleConfig>
{
    public override void SetBookConfig(RoleConfig config)
    {
        base.SetBookConfig(config);
        if (config != null)
        {
            RoleID.text = string.Format("NO.{0:000}", config.gallery_id);
            RoleName.text = config.role_name;
            BookHelper.SetCharaIcon(Icon, config);
        }
    }
}
