/*
 * Browses explore-story entries in three nested levels (map, explore location and event), with one
 * grid per level. mViewHierarchy holds the current level, and every table callback switches on it
 * to pick the list, the cell size and the cell type. A click on a map cell stores CurrBookConfig
 * and builds mapExploreConfigs. A click on a location stores CurrMapExploreConfig and builds
 * mapEventConfigs. A click on an event hands its scripts to the AVG view. The per-level lists are
 * rebuilt on each descent, so they hold only obtained entries that belong to the parent selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExploreStoryBookView : SubTabBookBriefInfoView<MapConfig>
{
    public VELDEBEXButton VELDEBEXReturnButton;
    public GridListController ExploreGridView;
    public GridListController EventGridView;

    /// <summary>
    /// Levels in drill-down order; SetViewHierarchy uses the level to choose which of GridView,
    /// ExploreGridView and EventGridView is active.
    /// </summary>
    public enum ExploreStoryViewHierarchy
    {
        Map,
        Explore,
        Event,
    }

    //界面层级
    protected ExploreStoryViewHierarchy mViewHierarchy;


    //当前事件配置
    protected MapEventConfig CurrMapEventConfig;

    //地点配置
    protected MapExploreConfig CurrMapExploreConfig;

    /// <summary>
    /// Events of the location in CurrMapExploreConfig, rebuilt by EnterEventView and indexed by
    /// cell position while at the Event level.
    /// </summary>
    protected List<MapEventConfig> mapEventConfigs = new List<MapEventConfig>();
    /// <summary>
    /// Obtained locations of the map in CurrBookConfig, rebuilt by EnterExploreView and indexed by
    /// cell position while at the Explore level.
    /// </summary>
    protected List<MapExploreConfig> mapExploreConfigs = new List<MapExploreConfig>();

    /// <summary>
    /// Per-level cell sizes; getCellSize returns GridCellVector2 at the Map level and these two at
    /// the Explore and Event levels.
    /// </summary>
    protected Vector2 ExploreGridCellVector2;
    protected Vector2 EventGridCellVector2;

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.TopLeft;
        }
    }

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return StringConst.TITLE_BOOK_EXPLORESTORY;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Map cells are 500 by 120, while location and event cells below are 500 by 100.
        GridCellVector2 = new Vector2(500f, 120f);
        EventGridCellVector2 = new Vector2(500f, 100f);

        ExploreGridCellVector2 = new Vector2(500f, 100f);

        //跳转判断
        SetJumpInfo();

        // Also asks BookModel to prepare the explore story book infos, before the selected book
        // and tab types are set below.
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Story;

        BookModel.SelectedBookTabType = BookTabType.Story_Explore_Main;
    }

    //更新显示
    public override void RefreshUI()
    {
        // The detail panel is given a null config, and the view then always returns to the Map
        // level, so a refresh drops any location or event drill-down.
        SetSelectedBookInfo();

        EnterMapView();
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        SelectedBookConfig = null;
        SelectedBookItem = null;
        // The selection fields are cleared before the list is replaced; only maps whose IsGet flag
        // is set are listed.
        PageBookConfigs = BookModel.ExploreStoryMapBookConfigs.ConfigListWith(o => o.IsGet);

        EnterMapView();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetExploreStoryBookInfos();
    }

    //切换标签
    protected override void TabChanged()
    {
        base.TabChanged();
        // Tab 1 maps to the free explore tab, and tab 0 or any other index maps to the main one;
        // TabIndex also decides which event types EnterEventView keeps.
        switch (TabIndex)
        {
            case 0:
                BookModel.SelectedBookTabType = BookTabType.Story_Explore_Main;
                break;
            case 1:
                BookModel.SelectedBookTabType = BookTabType.Story_Explore_Free;
                break;
            default:
                BookModel.SelectedBookTabType = BookTabType.Story_Explore_Main;
                break;
        }

        GetNetBookInfo();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        (BookInfoView as StoryBookInfoView).SetBookConfig(null);
    }


    //返回节点数量
    public override int OnCellCountGet(TableViewController table)
    {
        return getCellCount();
    }

    //返回节点大小
    public override Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return getCellSize();
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // Each click descends one level; at the Event level it starts story playback instead of
        // descending.
        if (mViewHierarchy == ExploreStoryViewHierarchy.Map)
        {
            CurrBookConfig = PageBookConfigs[cell.Index];
            EnterExploreView();
        }
        else if (mViewHierarchy == ExploreStoryViewHierarchy.Explore)
        {
            CurrMapExploreConfig = mapExploreConfigs[cell.Index];
            EnterEventView();
        }
        else
        {
            // The switch state is set before SwitchToAVG is called.
            NavigateController.SwitchState = SceneSwitchState.BookToAvg;

            MapEventConfig mapEventConfig = mapEventConfigs[cell.Index];
            var avgFiles = new List<String>(2);
            // The begin script plays before the after script. When script_begin is empty, only
            // script_after is passed; when script_after is empty, only script_begin is passed;
            // otherwise both are passed, in that order.
            if (string.IsNullOrEmpty(mapEventConfig.script_begin))
            {
                avgFiles.Add(mapEventConfig.script_after);
            }
            else if (string.IsNullOrEmpty(mapEventConfig.script_after))
            {
                avgFiles.Add(mapEventConfig.script_begin);
            }
            else
            {
                avgFiles.Add(mapEventConfig.script_begin);
                avgFiles.Add(mapEventConfig.script_after);
            }

            YLAVGView.SwitchToAVG(avgFiles.ToArray());
        }
    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // Each level's list is paired with its own cell type, so the cast must match the grid that
        // is active; an unknown level falls back to the map case.
        switch (mViewHierarchy)
        {
            case ExploreStoryViewHierarchy.Map:
                (cell as ExploreStoryBookMapItem).SetBookConfig(PageBookConfigs[cell.Index]);
                break;
            case ExploreStoryViewHierarchy.Explore:
                (cell as ExploreStoryExploreBookItem).SetBookConfig(mapExploreConfigs[cell.Index]);
                break;
            case ExploreStoryViewHierarchy.Event:
                (cell as ExploreStoryBookItem).SetBookConfig(mapEventConfigs[cell.Index]);
                break;
            default:
                (cell as ExploreStoryBookMapItem).SetBookConfig(PageBookConfigs[cell.Index]);
                break;
        }
    }

    //返回地图界面
    public void OnReturnMapView()
    {
        // From events, the view goes back to locations and keeps CurrBookConfig, so the location
        // list is rebuilt for the same map; from locations, it returns to the map.
        if(mViewHierarchy==ExploreStoryViewHierarchy.Event)
        {
            EnterExploreView();
        }
        else
        {
            EnterMapView();
        }
    }

    //进入地图界面
    protected void EnterMapView()
    {
        SetViewHierarchy(ExploreStoryViewHierarchy.Map);
    }

    //进入地点界面
    protected void EnterExploreView()
    {
        // Rebuilt on every entry, including the step back from the event level, using
        // CurrBookConfig.map_id; every tab index keeps the obtained locations on that map.
        mapExploreConfigs = BookModel.ExploreStoryExploreBookConfigs.ConfigListWith(o =>
            {
                switch (TabIndex)
                {
                    case 0:
                        return o.IsGet && o.map_id == CurrBookConfig.map_id;
                    case 1:
                        return o.IsGet && o.map_id == CurrBookConfig.map_id;
                    default:
                        return o.IsGet && o.map_id == CurrBookConfig.map_id;
                }
            });
        SetViewHierarchy(ExploreStoryViewHierarchy.Explore);
    }

    //进入事件界面
    protected void EnterEventView()
    {

        // Tab 1 keeps 援交 or 打工 events, while tab 0 and any other index keep 家常 events; in every
        // case only obtained events of CurrMapExploreConfig's explore_id remain.
        mapEventConfigs = BookModel.ExploreStoryEventBookConfigs.ConfigListWith(o =>
        {
            switch (TabIndex)
                {
                    case 0:
                        return o.event_type == (int)BookMapEventType.家常 && o.IsGet && o.explore_id == CurrMapExploreConfig.explore_id;
                    case 1:
                        return (o.event_type == (int)BookMapEventType.援交 || o.event_type == (int)BookMapEventType.打工) && o.IsGet && o.explore_id == CurrMapExploreConfig.explore_id;
                    default:
                        return o.event_type == (int)BookMapEventType.家常 && o.IsGet && o.explore_id == CurrMapExploreConfig.explore_id;
                }
            });
        SetViewHierarchy(ExploreStoryViewHierarchy.Event);
    }
    //设置界面层级
    protected void SetViewHierarchy(ExploreStoryViewHierarchy hierarchy)
    {
        // The level must be stored before UpdateViewHierarchy runs, since the count, size and
        // update callbacks used by the grids read mViewHierarchy.
        mViewHierarchy = hierarchy;

        UpdateViewHierarchy();
    }

    //更新界面
    protected void UpdateViewHierarchy()
    {
        // The return button is switched through SetScaleEx: on at the Explore and Event levels,
        // off at Map.
        VELDEBEXReturnButton.SetScaleEx(mViewHierarchy != ExploreStoryViewHierarchy.Map);

        // Exactly one of the three grids is active for any level value.
        GridView.SetActiveEx(mViewHierarchy == ExploreStoryViewHierarchy.Map);
        ExploreGridView.SetActiveEx(mViewHierarchy == ExploreStoryViewHierarchy.Explore);
        EventGridView.SetActiveEx(mViewHierarchy == ExploreStoryViewHierarchy.Event);


        // Only the newly active grid is scrolled to the top and reloaded.
        if (mViewHierarchy == ExploreStoryViewHierarchy.Map)
        {
            GridView.MoveToTop();
            GridView.Reload();
        }
        else if (mViewHierarchy == ExploreStoryViewHierarchy.Explore)
        {
            ExploreGridView.MoveToTop();
            ExploreGridView.Reload();
        }
        else
        {
            EventGridView.MoveToTop();
            EventGridView.Reload();
        }
    }

    //得到节点数
    protected int getCellCount()
    {
        // A null list counts as zero cells, and an unknown level falls back to the map list.
        int count = 0;
        switch (mViewHierarchy)
        {
            case ExploreStoryViewHierarchy.Map:
                count = PageBookConfigs == null ? 0 : PageBookConfigs.Count;
                break;
            case ExploreStoryViewHierarchy.Explore:
                count = mapExploreConfigs == null ? 0 : mapExploreConfigs.Count;
                break;
            case ExploreStoryViewHierarchy.Event:
                count = mapEventConfigs == null ? 0 : mapEventConfigs.Count;
                break;
            default:
                count = PageBookConfigs == null ? 0 : PageBookConfigs.Count;
                break;
        }

        return count;
    }

    /// <summary>
    /// For example, this returns 500 by 100 at the Event level and 500 by 120 at the Map level, as
    /// set in Awake.
    /// </summary>
    protected Vector2 getCellSize()
    {
        Vector2 cellSize;
        switch (mViewHierarchy)
        {
            case ExploreStoryViewHierarchy.Map:
                cellSize = GridCellVector2;
                break;
            case ExploreStoryViewHierarchy.Explore:
                cellSize = ExploreGridCellVector2;
                break;
            case ExploreStoryViewHierarchy.Event:
                cellSize = EventGridCellVector2;
                break;
            default:
                cellSize = GridCellVector2;
                break;
        }
        return cellSize;
    }

}
