/*
 * Shows one business exchange offer. SetModel fills the reward and cost displays from a
 * BusinessModel and activates exactly one of three buttons. The click handlers later read the
 * stored model to send the exchange or open the cost item's info, so SetModel must run before any
 * of them.
 */
using UnityEngine;

public class BusinessCell : TableViewCell
{
    public ItemIconNew CostIcon;
    public UIText CostName;
    public UIText CostCount;

    public UIImage RewardIcon;
    public UIText RewardCount;

    public GameObject[] Btns;

    private BusinessModel _model;

    void Start()
    {

    }

    public void SetModel(BusinessModel model)
    {
        _model = model;

        var reward = model.reward.Unit.GetItemConfig();
        RewardIcon.spriteInfo = reward.GetIcon();
        RewardCount.text = "X" + model.reward.Unit.num;

        var item = model.cost.Unit.GetItemConfig();
        CostIcon.SetConfig(item, true, CRUnit.Type.ap);
        CostName.text = item.item_name;
        CostCount.text = "X" + model.cost.Unit.num;

        // flag 1 wins over affordability: only Btns[2] shows even when the cost could be paid.
        // Otherwise Btns[0] shows when one unit of cost is affordable and Btns[1] when it is not.
        if (model.flag == 1)
        {
            Btns[2].SetActiveEx(true);
            Btns[1].SetActiveEx(false);
            Btns[0].SetActiveEx(false);
        }
        else if (model.cost.HaveEnough(1))
        {
            Btns[0].SetActiveEx(true);
            Btns[1].SetActiveEx(false);
            Btns[2].SetActiveEx(false);
        }
        else
        {
            Btns[0].SetActiveEx(false);
            Btns[1].SetActiveEx(true);
            Btns[2].SetActiveEx(false);
        }
    }

    public void OnChangeClick()
    {
        StoreRequest.BusinessExchanged(_model.id);
    }

    /// <summary>
    /// Long touch and click both open the cost item's info, not the reward's.
    /// </summary>
    public void OnLongTouchItemIconNew()
    {
        var config = this._model.cost.Unit.GetItemConfig();
        config.OpenInfoView();
    }

    public void OnClickItemIconNew()
    {
        var config = this._model.cost.Unit.GetItemConfig();
        config.OpenInfoView();
    }
}
