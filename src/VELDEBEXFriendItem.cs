/*
 * Friend list row that shows a friend's names, levels, helper role icon and a selection mark, plus
 * the two cell sizes the list picks between.
 */
using UnityEngine;

public class VELDEBEXFriendItem : TableViewCell
{
    public UIImage RoleIcon; 
    public UIImage SelectedImage;

    public UIText NameText;
    public UIText LvText;
    public UIText VELDEBEXLvText;

    public void SetModel(FriendModel model)
    {
        // Clears any selection mark left by an earlier SetModel; the owning view marks the current
        // town's row afterwards.
        SetSelected(false);
        SetHelper(model.Helper);
        NameText.text = model.nickname;
        LvText.text = string.Format("Lv{0}", model.level);
        VELDEBEXLvText.text = string.Format("Lv{0}", model.town_lv);
    }

    public virtual void SetSelected(bool selected)
    {
        SelectedImage.SetActiveEx(selected);
    }

    public void SetHelper(UserStruct user)
    {
        // A null user leaves the icon as an earlier call set it, while a missing skin config hides
        // it.
        if (user == null)
        {
            return;
        }
        SkinConfig config = ConfigModel<SkinConfig>.Get(user.helper_id);
        if (config == null)
        {
            this.RoleIcon.enabled = false;
            return;
        }

        this.RoleIcon.enabled = true;
        this.RoleIcon.spriteInfo = config.GetIcon(user.star);
    }

    public static Vector2 BigCellSize
    {
        get
        {
            return new Vector2(500, 100);
        }
    }

    public static Vector2 SmallCellSize
    {
        get
        {
            return new Vector2(300, 80);
        }
    }
}
