/*
 * Currency cost row that shows the message, the required amount and the owned amount, with one
 * shared icon.
 */
using UnityEngine;

/// <summary>
/// 货币消耗
/// </summary>
public class CurrencyCostItem : TableViewCell
{
    public VELDEBEXText UsedMsg;
    public VELDEBEXText Used;
    public VELDEBEXText HaveCount;
    public UIImage UsedIcon;
    public UIImage HaveIcon;

    static string NormalFormat = "{0}";
    static string WarnFormat = "<color=#FF0000>{0}</color>";

    public virtual void SetData(string text, Cost cost)
    {
        SetData(text, cost.Unit);
    }
    
    public virtual void SetData(string text, CRUnit unit)
    {
        UsedMsg.SetText(text);
        // The owned amount from GetMax turns red when HaveEnough is false.
        if (!unit.HaveEnough())
            HaveCount.SetText(string.Format(WarnFormat, unit.GetMax()));
        else HaveCount.SetText(string.Format(NormalFormat, unit.GetMax()));
        Used.SetText(unit.num);
        // The same small icon goes on both images, each resized to the sprite's native size.
        SpriteInfo icon = unit.GetSmallIcon();
        UsedIcon.spriteInfo = icon;
        UsedIcon.SetNativeSize();
        HaveIcon.spriteInfo = icon;
        HaveIcon.SetNativeSize();
    }
}
