using UnityEngine;

/// <summary>
/// One outfit (skin at an evolution, the cell's index) of a role in its book page; locked until
/// the player's role has reached it.
/// </summary>
public class RoleDetailsBookItem : TableViewCell
{
    public UIImage Icon;
    public GameObject Selected;
    public GameObject LockGo;

    public void SetBookConfig(RoleConfig config, RoleModel model, int index)
    {
        SkinConfig skin = model != null && model.skin != null ? model.skin : config.GetDefaultSkin();
        if (skin != null)
        {
            Icon.spriteInfo = skin.GetIcon(index);
        }
        LockGo.SetActiveEx(model == null || index > model.star);
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        Selected.SetActiveEx(selected);
    }
}
