using UnityEngine;

/// <summary>
/// Role icon in role lists: picture, frame, element, nickname, a sort-dependent info line and a
/// mark on the role that would be taken off.
/// </summary>
public class RoleIcon : TableViewCell
{
    public static Vector2 CellSize = new Vector2(160, 160);

    public UIImage Icon;
    public UIImage Frame;
    public UIImage Element;
    public UIText NameText;
    public UIText InfoText;
    public GameObject RemoveTag;

    public void SetModelInLookUp(RoleModel model, RoleSortType sortType)
    {
        Icon.spriteInfo = model.GetIcon();
        Frame.spriteInfo = model.Config.GetFrameBG();
        Element.spriteInfo = model.Config.GetElementIcon();
        NameText.text = model.GetNickName();
        InfoText.text = model.GetText(sortType);
        RemoveTag.SetActiveEx(false);
    }

    public void SetModelInChooseRole(RoleModel model, RoleSortType sortType, bool isRemove)
    {
        SetModelInLookUp(model, sortType);
        RemoveTag.SetActiveEx(isRemove);
    }
}
