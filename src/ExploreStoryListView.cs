/*
 * Shows a flat list of map events in one grid, where the list is supplied from outside through
 * SetData. SetData replaces the list, reloads the grid and scrolls to the top. Clicking an entry
 * passes its begin and after scripts, in that order, to the AVG view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExploreStoryListView : SubTabBookBriefInfoView<MapEventConfig>
{
    public float ContentHeight;

    protected override void Awake()
    {
        base.Awake();

        GridCellVector2 = new Vector2(500f, 100f);
    }

    //更新显示
    public override void RefreshUI()
    {
        GridView.Reload();
    }

    public void SetData(List<MapEventConfig> eventConfigs)
    {
        // The grid is reloaded before MoveToTop, so the scroll applies to the new rows.
        PageBookConfigs = eventConfigs;

        GridView.Reload();

        GridView.MoveToTop();
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        NavigateController.SwitchState = SceneSwitchState.BookToAvg;

        MapEventConfig mapEventConfig = PageBookConfigs[cell.Index];
        // Both scripts are passed exactly as stored, begin first, without checking for empty
        // values.
        YLAVGView.SwitchToAVG(new string[] { mapEventConfig.script_begin, mapEventConfig.script_after });
    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell) 
    {
        (cell as ExploreStoryBookItem).SetBookConfig(PageBookConfigs[cell.Index]);
    }
}
