/*
 * Store hub whose buttons open StoreView on the gold, faith, friend or role-coin tag, while an
 * activity button swaps the buttons for a table of activity stores. RefreshUI reloads those stores
 * from OperateActivityData and shows a lock while there are none. A table click opens StoreView on
 * the activities tag with the store's act_store_id when IsStoreValid holds, and Back restores the
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreMainView : ViewController, ITableViewDataSource
{
    public GameObject actStoreLock;
    public GameObject buttons;
    public GameObject backBtn;
    public TableViewController Table;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.TopLeft;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return "#";
        }
    }

    /// <summary>
    /// Null until RefreshUI calls ResetData, and OnActivityClick and the table count read it
    /// without a check, so they rely on RefreshUI having run.
    /// </summary>
    List<OperateActivityMainModel> actStoreModels;

    #region event
    private void Start()
    {
        StoreRequest.GetRecord();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        actStoreLock.SetActiveEx(actStoreModels.Count <= 0);
        // The background is set again on every refresh from enemy config 20000.
        Navigation.Bg.SetLive2d(ConfigModel<EnemyInfoConfig>.Get(20000, true), -275f, false, "BG", 1);
    }
    #endregion
    #region implement
    public List<OperateActivityMainModel> ResetData()
    {
        var opAct = ModelMgr.GetInstance().GetModel<OperateActivityData>();
        actStoreModels = opAct.GetActivityStores();
        return actStoreModels;
    }

    #region event
    public void OnGoldClick()
    {
        // Each shop button opens StoreView and sets its tag in the open callback, which rebuilds
        // that view's tabs and currency bar.
        Navigation.OpenViewAsync<StoreView>(true, ret =>
        {
            (ret as StoreView).OnTagChange(ShopTag.gold);
        });
    }
    public void OnFaithClick()
    {
        Navigation.OpenViewAsync<StoreView>(true, ret =>
        {
            (ret as StoreView).OnTagChange(ShopTag.faith);
        });
    }

    public void OnFriendClick()
    {
        Navigation.OpenViewAsync<StoreView>(true, ret =>
        {
            (ret as StoreView).OnTagChange(ShopTag.friend);
        });
    }

    public void OnRoleCoinClick()
    {
        Navigation.OpenViewAsync<StoreView>(true, ret =>
        {
            (ret as StoreView).OnTagChange(ShopTag.rolecoin);
        });
    }

    public void OnActivityClick()
    {
        // With no activity stores a text message is shown instead; the table is reloaded from the
        // list RefreshUI built, not fetched again.
        if(actStoreModels.Count <= 0)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200101));
            return;
        }
        buttons.SetActiveEx(false);
        Table.SetActiveEx(true);
        backBtn.SetActiveEx(true);
        Table.Reload();
    }

    public void Back()
    {
        buttons.SetActiveEx(true);
        Table.SetActiveEx(false);
        backBtn.SetActiveEx(false);
    }
    public void OnChangeClick()
    {
        StoreRequest.GetBusiness(false);
    }


    public void __business_BusinessObject()
    {
        Navigation.OpenViewAsync<BusinessView>(true);
    }
    #endregion implement
    #endregion


    #region ITableViewDataSource

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return StoreMainCell.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
       return this.actStoreModels.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var storeCell = cell as StoreMainCell;
        storeCell.SetModel(actStoreModels[cell.Index]);

    }
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        var model = actStoreModels[cell.Index];
        // Clicks on invalid stores are ignored. The act_store_id becomes StoreView's
        // parent-category filter through OnTagChange's tagValue.
        if (model.IsStoreValid())
        {
            Navigation.OpenViewAsync<StoreView>(true, ret =>
            {
                (ret as StoreView).OnTagChange(ShopTag.activities, model.act_store_id);
            });
        }
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }
    #endregion
}
