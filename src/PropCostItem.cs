/*
 * Item cost row that extends the currency row with an item icon, shown for a CRUnit and hidden for
 * a Cost.
 */
using UnityEngine;

/// <summary>
/// 道具消耗
/// </summary>
public class PropCostItem : CurrencyCostItem
{
    public ItemIconNew Icon;

    CRUnit mCRUnit;
    public override void SetData(string text, Cost cost)
    {
        // The base Cost overload calls the virtual CRUnit overload, which stores the unit and
        // shows the icon; the next line hides the icon again.
        base.SetData(text, cost);

        Icon.SetActiveEx(false);
    }

    public override void SetData(string text, CRUnit unit)
    {
        mCRUnit = unit;
        base.SetData(text, unit);

        Icon.SetActiveEx(true);

        Icon.SetMapEventCrUnit(unit);
    }

    void OnClickItemIconNew(object data)
    {
        // Opens info for the unit most recently passed to the CRUnit overload.
        CommonInfoViewHelper.OpenAssetInfoView(mCRUnit);
    }
}
