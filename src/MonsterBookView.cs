/*
 * Monster book page: a single grid of enemy info configs from BookModel, with a detail panel for
 * the selected entry. Clicks go to the base class. OnCellUpdate fills each reused cell and
 * re-highlights the one whose enemy_info_id matches the selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//魔物书界面
public class MonsterBookView : SubGridBookBriefInfoView<EnemyInfoConfig>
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
            return StringConst.TITLE_BOOK_MONSTER;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Monster cells are 125 wide by 135 high.
        GridCellVector2 = new Vector2(125f, 135f);
        //跳转判断
        SetJumpInfo();

        SelectedIndex = 0;
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Monster;
        BookModel.SelectedBookTabType = BookTabType.Monster;

        GetNetBookInfo();
    }

    //更新显示
    public override void RefreshUI()
    {
        // Only updates the detail panel; the grid is reloaded in __Gallery_get.
        SetSelectedBookInfo();
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        // All monster configs from the model are shown, with no filter.
        PageBookConfigs = BookModel.MonsterBookConfigs;
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetMonsterBookInfos();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();

        (BookInfoView as MonsterBookInfoView).SetBookConfig(SelectedBookConfig);
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        base.OnCellClick(table, cell);
    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // Set before base.OnCellUpdate, so the base call sees this cell's config.
        CurrBookConfig = PageBookConfigs[cell.Index];
        (cell as MonsterBookItem).SetBookConfig(CurrBookConfig);

        base.OnCellUpdate(table, cell);

        // A reused cell is highlighted when its enemy_info_id equals the selected entry's.
        if (SelectedBookItem != null && CurrBookConfig.enemy_info_id == SelectedBookConfig.enemy_info_id)
        {
            (cell as MonsterBookItem).SetSelected(true);
        }
    }
}
