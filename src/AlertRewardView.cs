/*
 * Reward and cost dialog that fills one of its panels from a CRUnit and sizes its root to match.
 * SetData chooses the item panel or the currency panel by unit type. When a buy dialog lacks
 * funds, it switches the yes label to a recharge text. It builds the Tips label from a red
 * shortage line plus any extra tips.
 */
using UnityEngine;

public class AlertRewardView : AbstractAlertView
{
    public RectTransform RootRect;
    public PropCostItem PropCostItem;
    public BattleRemindItem BattleRemindItem;
    public LoginRewardItem LoginRewardItem;
    public CurrencyCostItem CurrencyCostItem;
    public UIText Tips;
    /// <summary>
    /// Width stays 600 and only y changes: 520 for item costs, 400 otherwise. The z part is dropped
    /// when this is assigned to sizeDelta.
    /// </summary>
    Vector3 RectVector3 = new Vector3(600, 400);

    public override void SetMessage(AlertBtnType type, string[] msg, AlertTrueCallback okCallback = null,
        AlertTrueCallback canelCallback = null, AlertTrueCallback confirmCallback = null)
    {
        base.SetMessage(type, msg, okCallback, canelCallback, confirmCallback);
    }

    public void SetData(string text, Cost cost, string tips)
    {
        SetData(text, cost.Unit, tips);
    }
    
    public void SetData(string text, CRUnit unit, string tips)
    {
        // A null unit leaves the dialog unfilled.
        if (unit == null)
            return;
        mCRUnit = unit;
        if (unit.type == CRUnit.Type.item)
        {
            RectVector3.y = 520;
            RootRect.sizeDelta = RectVector3;
            PropCostItem.SetData(text, unit);
            PropCostItem.SetActiveEx(true);
        }
        else
        {
            RectVector3.y = 400;
            RootRect.sizeDelta = RectVector3;
            CurrencyCostItem.SetData(text, unit);
            CurrencyCostItem.SetActiveEx(true);

            // mBtnType is read here, so the helpers call SetAlertType before SetData.
            if (mBtnType == AlertBtnType.OkOrBuyAndCancel && !unit.HaveEnough())
            {
                BtnYesText.text = TextConfig.Tr(10103001); //充值

            }
        }

        if (!unit.HaveEnough())
        {
            string unitName = TextConfig.Tr(10200099, unit.GetName());
            unitName = $"<color=red>{unitName}</color>";

            Tips.SetText(unitName);
        }
        if (!string.IsNullOrEmpty(tips))
        {
            // Extra tips go on a new line after the shortage text when that text was set.
            string txt = string.IsNullOrEmpty(Tips.text) ? tips : Tips.text + "\n" + tips;
            Tips.text = txt;
        }
    }
}
