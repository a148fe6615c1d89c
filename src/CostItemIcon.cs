using UnityEngine;

/// <summary>
/// One cost of an action: its small icon and "held/needed".
/// </summary>
public class CostItemIcon : MonoBehaviour
{
    public UIImage Icon;
    public UIText CountText;

    public void SetItemCost(CRUnit cost)
    {
        Icon.spriteInfo = cost.GetSmallIcon();
        CountText.text = cost.GetMax() + "/" + cost.num;
    }
}
