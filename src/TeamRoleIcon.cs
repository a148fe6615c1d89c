using UnityEngine;

/// <summary>
/// A role slot of a team; null shows the slot empty. Detail also shows level and nickname.
/// </summary>
public class TeamRoleIcon : TableViewCell
{
    public UIImage Icon;
    public UIText NameText;
    public UIText LevelText;

    public void SetTeamRole(RoleModel model, TeamShowState state)
    {
        Icon.SetActiveEx(model != null);
        bool detail = model != null && state == TeamShowState.Detail;
        NameText.text = detail ? model.GetNickName() : string.Empty;
        LevelText.text = detail ? "Lv." + model.level : string.Empty;
        if (model != null)
        {
            Icon.spriteInfo = model.GetIcon();
        }
    }
}
