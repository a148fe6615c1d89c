/*
 * A table cell that fills its image with a role config's default icon.
 */
using UnityEngine;

public class MemoryRoleIcon : TableViewCell
{
    public UIImage Role;

    public void SetRole(RoleConfig config)
    {
        config.SetDefaultIcon(this.Role, 0);
    }
}
