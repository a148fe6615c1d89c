/*
 * Lists main story entries in one grid and plays the clicked entry's story file. The click stores
 * the story model for the entry's id in StoryRequest.CurrentAVG, then switches to the AVG view
 * with the entry's file_name. Gallery mode shows only configs whose type is 2, and RefreshUI
 * updates only the detail panel without reloading the grid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class MainStoryBookView : SubGridBookBriefInfoView<StoryTownConfig>
{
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

        GridCellVector2 = new Vector2(500f, 120f);

        //跳转判断
        SetJumpInfo();

        // The configs are prepared before the book type and tab type are set, and the network book
        // info is requested last.
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Story;

        BookModel.SelectedBookTabType = BookTabType.Story_Main;

        //获取实时数据
        GetNetBookInfo();
    }
    
    //更新显示
    public override void RefreshUI()
    {
        SetSelectedBookInfo();
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        // Only entries with type 2 are listed, and the grid is reloaded to show them.
        PageBookConfigs = BookModel.MainStoryBookConfigs.ConfigListWith(m => m.type == 2);

        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetMainStoryBookInfos();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        (BookInfoView as StoryBookInfoView).SetBookConfig(SelectedBookConfig);
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        NavigateController.SwitchState = SceneSwitchState.BookToAvg;

        // The current AVG is looked up from the entry's id before the view switch, and the same
        // cell index is used for both the id and file_name.
        StoryRequest.CurrentAVG = StoryModel.Get(PageBookConfigs[cell.Index].id);

        YLAVGView.SwitchToAVG(PageBookConfigs[cell.Index].file_name);
    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as MainStoryBookItem).SetBookConfig(PageBookConfigs[cell.Index]);
    }
}
