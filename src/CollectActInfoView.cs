/*
 * Shows a collect activity's summary and its list of collectable items in a dialog. A caller opens
 * the view and then calls SetActInfo with the activity model. SetActInfo fetches the
 * CollectActDataModel and fills the header texts from its CacheCollectActData, then loads the item
 * configs for the activity and reloads the table. The table pulls its rows through the
 * ITableViewDataSource callbacks, pairing each item config with the matching per-item entry in the
 * cached data. The buttons open the rank, rule and stage reward views, and pass the same activity
 * model on where needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectActInfoView : ViewController, ITableViewDataSource
{
    public UIText TitleText;
    public UIText GlobalLevelText;
    public UIText SurplusText;
    public UIText CumulativeText;
    public UIText ActTimeText;
    public TableViewController TableView;

    //---外部set
    protected CollectActData mCollectActData;
    protected CollectActDataModel mCollectActDataModel;
    protected List<CollectItemConfig> mCollectActItems;
    protected OperateActivityModel mActModel;

    protected CollectItemConfig mTempCollectItem;
    protected CollectItemData mCollectItemData;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    /// <summary>
    /// Re-reads the cached activity data on every refresh. SetActInfo must have run first, because
    /// it sets the data model that is read here.
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();
        SetCollectDetailedInfo();
    }

    public void SetActInfo(OperateActivityModel activityModel)
    {
        mActModel = activityModel;
        mCollectActDataModel = ModelMgr.GetInstance().GetModel<CollectActDataModel>();
        SetCollectDetailedInfo();
    }

    /// <summary>
    /// The header texts come from the model's cached data at call time, so a refresh after the
    /// cache changes shows the new numbers. The title falls back to an empty string when there is
    /// no activity model.
    /// </summary>
    protected void SetCollectDetailedInfo()
    {
        mCollectActData = mCollectActDataModel.CacheCollectActData;
        TitleText.SetText(mActModel == null ? string.Empty : mActModel.act_name);
        GlobalLevelText.SetText(TextConfig.Tr(11900037, mCollectActData.global_level)); //--{0}阶
        SurplusText.SetText(TextConfig.Tr(11900038, mCollectActData.self_cur_exp)); //--剩余经验：{0}
        CumulativeText.SetText(TextConfig.Tr(11900039, mCollectActData.self_total_exp)); //--累计经验：{0}

        SetCollectItemDatas();
    }

    protected void SetCollectItemDatas()
    {
        // Without an activity model, the time text and the item list stay as they were and the
        // table is not reloaded, so the row count keeps its previous value or 0.
        if (mActModel == null)
            return;

        ActTimeText.SetText(TextConfig.Tr(11900040, GameTimeTool.GetFormatTime(mActModel.sub_act_start_time),
            GameTimeTool.GetFormatTime(mActModel.sub_act_end_time))); //--活动时间
        mCollectActItems = CollectItemConfig.GetItemsBySubActID(mActModel.act_id);
        TableView.Reload();
    }

    #region TableView Callback

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    public int OnCellCountGet(TableViewController table)
    {
        if (mCollectActItems == null)
            return 0;
        return mCollectActItems.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    /// <summary>
    /// Every row has the same fixed size, whatever its index.
    /// </summary>
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(1000f, 180f);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // cell.Index selects the item config. The per-item data is looked up by that config's
        // collect_item_id. It is left null when the config is null, when the cached data or its
        // item map is missing or empty, or when no entry has that id, so the cell must handle a
        // null data argument.
        mTempCollectItem = mCollectActItems[cell.Index];
        if (mTempCollectItem == null || mCollectActData == null || mCollectActData.items == null ||
            mCollectActData.items.Count == 0)
        {
            mCollectItemData = null;
        }
        else
        {
            mCollectItemData = null;
            mCollectActData.items.TryGetValue(mTempCollectItem.collect_item_id, out mCollectItemData);
        }

        (cell as CollectActInfoCell).SetCollectCellInfo(mTempCollectItem, mCollectItemData);
    }

    #endregion

    #region Button CallBack

    //--查看排行榜
    public void OnRankBtnClick()
    {
        Navigation.OpenViewAsync<CollectActRankView>();
    }

    //--查看领取规则
    public void OnRuleBtnClick()
    {
        if (mActModel == null)
            return;
        // The rule view receives only the activity id, once it has finished opening.
        Navigation.OpenViewAsync<CommonActRuleView>(true, ret => { (ret as CommonActRuleView).SetRuleInfo(mActModel.act_id); });
    }

    //--查看阶段奖励
    public void OnCollectRewardBtnClick()
    {
        if (mActModel == null)
            return;

        Navigation.OpenViewAsync<CollectActRewardView>(false, ret => { (ret as CollectActRewardView).SetActInfo(mActModel); });
    }

    #endregion

    private void OnClickResourceIcon(object data)
    {
        // The icon's Index is used as a position in the item config list, and the asset info view
        // opens for that item's CRUnit.
        var ri = data as ResourceIcon;
        if (ri == null)
            return;
        var item = mCollectActItems[ri.Index];
        if (item == null)
            return;
        CommonInfoViewHelper.OpenAssetInfoView(item.GetCRUnit());
    }
}
