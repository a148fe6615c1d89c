using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One draw button of LotteryMainView: the action's button art and cost; grayed (GrayColor on
/// its object, not clickable) when the action's draw limit is used up. A click asks the view to
/// draw with it.
/// </summary>
public class LotteryButtonItem : MonoBehaviour
{
    public Button Btn;
    public UIImage Icon;
    public UIImage CostIcon;
    public UIText CostText;

    void Awake()
    {
        Btn.onClick.AddListener(OnClick);
    }

    public void SetModel(GachaActionConfig config, bool usedUp)
    {
        Btn.interactable = !usedUp;
        Icon.spriteInfo = config.GetGachaButtonIcon();
        CRUnit cost = config.GetCostUnit();
        CostIcon.SetActiveEx(cost != null);
        CostText.SetText(cost != null ? cost.num.ToString() : string.Empty);
        if (cost != null)
        {
            CostIcon.spriteInfo = cost.GetSmallIcon();
        }
        GrayColor gray = GetComponent<GrayColor>();
        if (usedUp && gray == null)
        {
            gameObject.AddComponent<GrayColor>();
        }
        else if (!usedUp && gray != null)
        {
            Destroy(gray);
        }
    }

    private void OnClick()
    {
        UIMessage.SendUpwards(this, new[] { "OnClickActionBtn" }, this);
    }
}
