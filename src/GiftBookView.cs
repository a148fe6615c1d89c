/*
 * Gift book page with two tabs, gifts and dishes, filtered from BookModel.GiftBookConfigs by
 * tag_in_book. A first click on an entry goes to the base class selection, and a second click on
 * the already selected entry calls SetCellOperate with 2. OnCellUpdate puts the highlight back on
 * the selected entry as cells are reused. The details button opens the selected item's info view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftBookView : SubTabBookBriefInfoView<ItemConfig>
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
            return StringConst.TITLE_BOOK_GIFT;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Item cells are 125 wide by 135 high.
        GridCellVector2 = new Vector2(125f, 135f);
        //跳转判断
        SetJumpInfo();

        // Selection starts at the first cell before the book configs are prepared.
        SelectedIndex = 0;
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Gift;
        BookModel.SelectedBookTabType = BookTabType.Gift;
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
        // Selection and the detail panel are cleared before the tab's list is built.
        SelectedBookConfig = null;
        SelectedBookItem = null;
        SetSelectedBookInfo();
        // Tab 1 keeps 菜肴 items, while tab 0 and any other index keep 礼物 items; the filtered result
        // is wrapped in a new list.
        PageBookConfigs = new List<ItemConfig>(BookModel.GiftBookConfigs.ConfigListWith(o =>
        {
            switch (TabIndex)
            {
                case 0:
                    return o.tag_in_book == (int)ItemTagInBook.礼物;
                case 1:
                    return o.tag_in_book == (int)ItemTagInBook.菜肴;
                default:
                    return o.tag_in_book == (int)ItemTagInBook.礼物;
            }
        }));

        // Scrolling to the top before reloading makes each tab start at its first row.
        GridView.MoveToTop();
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetGiftBookInfos();
    }

    //切换标签
    protected override void TabChanged()
    {
        base.TabChanged();
        // Tab 1 selects the dish tab type and every other index selects the gift type;
        // GetNetBookInfo then runs with that type.
        switch (TabIndex)
        {
            case 0:
                BookModel.SelectedBookTabType = BookTabType.Gift;
                break;
            case 1:
                BookModel.SelectedBookTabType = BookTabType.Gift_Dish;
                break;
            default:
                BookModel.SelectedBookTabType = BookTabType.Gift;
                break;
        }

        GetNetBookInfo();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();

        (BookInfoView as PropBookInfoView).SetBookConfig(SelectedBookConfig);
    }

    //设置节点操作
    public override void SetCellOperate(TableViewController table, TableViewCell cell, int selectedTime)
    {
        base.SetCellOperate(table, cell, selectedTime);
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // A non-null SelectedBookItem marks that something is selected, and the match is by
        // item_id; selection time 2 marks a repeated click on the same item.
        if (SelectedBookItem != null && PageBookConfigs[cell.Index].item_id == SelectedBookConfig.item_id)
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
        // CurrBookConfig is set first, so the base update and the selection check below see this
        // cell's config.
        CurrBookConfig=PageBookConfigs[cell.Index];
        (cell as PropBookItem).SetBookConfig(CurrBookConfig);

        base.OnCellUpdate(table, cell);

        // Reused cells get the highlight back only when their item_id matches the selected item.
        if(SelectedBookItem !=null&& CurrBookConfig.item_id == SelectedBookConfig.item_id)
        {
            (cell as PropBookItem).SetSelected(true);
        }
    }

    public override void OnCellDetailsClick()
    {
        // Does nothing while no item is selected.
        if(SelectedBookConfig!=null)
        {
            SelectedBookConfig.OpenInfoView();
        }
    }
}
