/*
 * Table cell for one drop reward: SetDrop keeps the unit and sets the icon and background sprites
 * from it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SuperScrollView;

public class DropItem : TableViewCell
{
    public UIImage BG;
    public UIImage Icon;
    public UIImage Frame;

    private CRUnit _model;

    public void SetDrop(CRUnit model)
    {
        _model = model;
        Icon.spriteInfo = _model.GetIcon();
        BG.spriteInfo = _model.GetFrameBG();
    }
}
