/*
 * Item book page with two tabs, 道具 and 装备, filtered by tag_in_book from BookModel.PropBookConfigs.
 * A click selects through the base class, a second click on the selected item calls SetCellOperate
 * with 2, and the details button opens the selected item's info view. The item detail panel is
 * updated only while an item is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//道具界面
public class PropBookView : SubTabBookBriefInfoView<ItemConfig>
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
            return StringConst.TITLE_BOOK_PROP;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        GridCellVector2 = new Vector2(125f, 135f);
        //跳转判断
        SetJumpInfo();

        // Here the book configs are prepared before SelectedIndex is reset to 0.
        SetBookConfigs();

        SelectedIndex = 0;

        BookModel.SelectedBookType = BookType.Prop;
        BookModel.SelectedBookTabType = BookTabType.Item_Common;
    }

    //更新显示
    public override void RefreshUI()
    {
        SetSelectedBookInfo();
        GridView.Reload();
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        // With the selection cleared, SetSelectedBookInfo below runs only its base step and leaves
        // the item panel as it was.
        SelectedBookConfig = null;
        SelectedBookItem = null;
        SetSelectedBookInfo();
        // Tab 1 keeps 装备 items, while tab 0 and any other index keep 道具 items; the result is
        // wrapped in a new list.
        PageBookConfigs = new List<ItemConfig>(BookModel.PropBookConfigs.ConfigListWith(o =>
        {
            switch (TabIndex)
            {
                case 0:
                    return o.tag_in_book == (int)ItemTagInBook.道具;
                case 1:
                    return o.tag_in_book == (int)ItemTagInBook.装备;
                default:
                    return o.tag_in_book == (int)ItemTagInBook.道具;
            }
        }));

        // Scrolling to the top before reloading makes each tab start at its first row.
        GridView.MoveToTop();
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetPropBookInfos();
    }

    //切换标签
    protected override void TabChanged()
    {
        base.TabChanged();
        // Tab 1 selects Item_Recipes and every other index selects Item_Common before
        // GetNetBookInfo runs.
        switch (TabIndex)
        {
            case 0:
                BookModel.SelectedBookTabType = BookTabType.Item_Common;
                break;
            case 1:
                BookModel.SelectedBookTabType = BookTabType.Item_Recipes;
                break;
            default:
                BookModel.SelectedBookTabType = BookTabType.Item_Common;
                break;
        }

        GetNetBookInfo();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();

        // The panel is skipped entirely when nothing is selected.
        if (SelectedBookConfig != null)
        {
            PropBookInfoView propBookInfoView = BookInfoView as PropBookInfoView;

            propBookInfoView.SetBookConfig(SelectedBookConfig);
        }
    }

    //设置节点操作
    public override void SetCellOperate(TableViewController table, TableViewCell cell, int selectedTime)
    {
        base.SetCellOperate(table, cell, selectedTime);
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // A repeated click on the selected item, matched by item_id, becomes selection time 2; any
        // other click goes to the base selection.
        if(SelectedBookItem != null && PageBookConfigs[cell.Index].item_id == SelectedBookConfig.item_id)
        {
            SetCellOperate(table, cell, 2);
        }
        else
        {
            base.OnCellClick(table, cell);
        }
    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // CurrBookConfig is set first, so the base update and the highlight check see this cell's
        // config.
        CurrBookConfig = PageBookConfigs[cell.Index];
        (cell as PropBookItem).SetBookConfig(CurrBookConfig);

        base.OnCellUpdate(table, cell);

        // Reused cells regain the highlight only when their item_id matches the selection.
        if (SelectedBookItem != null && CurrBookConfig.item_id == SelectedBookConfig.item_id)
        {
            (cell as PropBookItem).SetSelected(true);
        }
    }

    public override void OnCellDetailsClick()
    {
        // Does nothing while no item is selected.
        if (SelectedBookConfig != null)
        {
            SelectedBookConfig.OpenInfoView();
        }
    }
}
