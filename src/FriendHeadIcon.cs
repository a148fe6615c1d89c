using UnityEngine;

/// <summary>
/// Another player's head: the icon of their helper role at its star, their name and level.
/// </summary>
public class FriendHeadIcon : MonoBehaviour
{
    public UIImage Icon;
    public UIText NameText;
    public UIText LevelText;

    public void SetInfo(string nickname, int level, int roleId, int star)
    {
        RoleConfig config = ConfigModel<RoleConfig>.Get(roleId);
        if (config != null)
        {
            Icon.spriteInfo = config.GetDefaultIcon(star);
        }
        NameText.text = nickname;
        LevelText.text = "Lv." + level;
    }
}
