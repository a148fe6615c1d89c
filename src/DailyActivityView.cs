/*
 * Dialog listing daily activities as DailyActivityCell rows. SetType, called from the open
 * callback, chooses the filter, and RefreshUI fetches the filtered list from DailyActivityData and
 * reloads the table. Without SetType the filter stays All with a type value of -1. Row clicks do
 * nothing here; navigation goes through each cell's jump button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日活动列表
/// </summary>
public class DailyActivityView : ViewController, ITableViewDataSource
{
    public TableViewController Table;

    private List<DailyActivityModel> activities;

    private DailyActivityData.ActivityType m_Type = DailyActivityData.ActivityType.All;

    /// <summary>
    /// -1 is the value used when no exact type is wanted, matching SetType's default.
    /// </summary>
    private int m_TypeValue = -1;

    /// <summary>
    /// 视图所处层
    /// </summary>
    public override ViewQueue MyViewQueue => ViewQueue.DialogView;

    /// <summary>
    /// 锁屏时机
    /// </summary>
    public override AidViewType MyAidType => AidViewType.None;

    /// <summary>
    /// 设置活动类型
    /// </summary>
    public void SetType(DailyActivityData.ActivityType type, int typeValue = -1)
    {
        m_Type = type;
        m_TypeValue = typeValue;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        Table.Reload();
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    private void ResetData()
    {
        DailyActivityData data = ModelMgr.GetInstance().GetModel<DailyActivityData>();
        // Fetched anew on every refresh, so the rows follow the current model data.
        activities = data.GetDailyActivities(m_Type, m_TypeValue);
    }

    /// <summary>
    /// cell点击
    /// </summary>
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
    }

    /// <summary>
    /// 获取table长度
    /// </summary>
    public int OnCellCountGet(TableViewController table)
    {
        // Zero rows until the first refresh has fetched a list.
        if (activities != null)
        {
            return activities.Count;
        }
        return 0;
    }

    /// <summary>
    /// 长按
    /// </summary>
    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    /// <summary>
    /// 设置cell的size
    /// </summary>
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return DailyActivityCell.CellSize;
    }

    /// <summary>
    /// cell数据更新
    /// </summary>
    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as DailyActivityCell).SetModel(activities[cell.Index]);
    }
}
