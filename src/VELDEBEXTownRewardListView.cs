/*
 * Dialog that lists rewards in a table grid with a title and a description. Either SetModel
 * overload replaces the whole list and reloads the grid. Each cell is a fixed-size
 * VELDEBEXRewardItem bound by index, and a tap opens the asset info view for that reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class VELDEBEXTownRewardListView : ViewController, ITableViewDataSource
{
    public TableViewController Grid;
    public RectTransform AniTrans;
    public UIText Title;
    public UIText DesText;
    List<RewardModel> _models = new List<RewardModel>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public void SetModel(List<RewardModel> rewards)
    {
        _models.Clear();
        // AddRange copies the items into _models, so later changes to the passed list do not reach
        // the grid until SetModel is called again.
        _models.AddRange(rewards);
        Grid.Reload();
    }

    public void SetModel(RewardModel reward)
    {
        _models.Clear();
        _models.Add(reward);
        Grid.Reload();
    }

    #region ITableViewDataSource implementation

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(290,128);
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _models.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as VELDEBEXRewardItem).SetReward(_models[cell.Index]);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        CommonInfoViewHelper.OpenAssetInfoView(_models[cell.Index]);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {

    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetDes(string title)
    {
        DesText.text = title;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion
}
