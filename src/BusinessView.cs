/*
 * Lists up to three business offers in fixed cells and drives their refresh countdown. RefreshUI
 * reloads the offer list and the countdown end, and both __business_ handlers rerun it. Countdown
 * expiry and the paid refresh button each ask the server for a new offer list through
 * StoreRequest.GetBusiness.
 */
using System;
using GD.MiniJSON;
using System.Collections.Generic;

public class BusinessView : ViewController
{
    public BusinessCell[] Cells;
    public CoolDown CDown;

    void Start()
    {
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        var models = UserModel<BusinessModel, StoreConfig>.List(true);
        // Cells needs at least three entries. Models past the third are not shown, and cells left
        // without a model are hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < models.Count)
            {
                Cells[i].gameObject.SetActiveEx(true);
                Cells[i].SetModel(models[i]);
            }
            else
            {
                Cells[i].gameObject.SetActiveEx(false);
            }
        }
        // The next refresh time is shifted by the server time offset before the countdown uses it.
        CDown.EndTime = ModelMgr.GetInstance().GetModel<BusinessDataModel>().next_fresh_date - GameTimeTool.ServerTimeOffset;
    }

    public void OnCdOver()
    {
        StoreRequest.GetBusiness(true);
    }

    public void __business_FlushObject()
    {
        RefreshUI();
    }

    public void __business_ExchangeObject()
    {
        RefreshUI();
    }

    public void OnRefreshClick()
    {
        var model = ModelMgr.GetInstance().GetModel<BusinessDataModel>();
        var ut = model.fresh_cost.Unit;
        // The confirm callback requests a new offer list only after the user accepts the
        // fresh_cost shown in the alert.
        AlertHelper.OpenUsedCost(string.Empty, TextConfig.Tr(10102012), ut, () =>
        {
            StoreRequest.GetBusiness(true);
        });
    }

    public void OnStoreBtnClick()
    {
        // This view closes before the store opens, and the callback switches the store to its
        // exchange tab.
        this.OnCloseClick();
        Navigation.OpenViewAsync<StoreView>(true, ret =>
        {
            (ret as StoreView).OnTagChange(ShopTag.exchange, -1);
        });
    }
}
