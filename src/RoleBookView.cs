/*
 * Role book page that can jump to a role chosen elsewhere. When
 * BookModel.SelectedRoleIDInRoleDetails is set and differs from SelectedRoleID, RefreshUI finds
 * that role's index and scrolls there. OnCellUpdate then clicks the cell at that index and clears
 * both ids. Otherwise clicks and updates follow the usual flow: select, re-highlight, and handle a
 * repeated click. The details button opens RoleDetailsBookView for the selected role.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//角色书界面
public class RoleBookView : SubGridBookBriefInfoView<RoleConfig>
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
            return StringConst.TITLE_BOOK_ROLE;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Role cells are 500 wide by 120 high.
        GridCellVector2 = new Vector2(500f, 120f);
        //跳转判断
        SetJumpInfo();

        SelectedIndex = 0;
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Role;
        BookModel.SelectedBookTabType = BookTabType.Role;

        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        SetSelectedBookInfo();
        // 如果有指定的人物 自动选中对应的人物
        if (BookModel.SelectedRoleIDInRoleDetails != 0 && BookModel.SelectedRoleIDInRoleDetails != BookModel.SelectedRoleID)
        {            
            // FindIndex returns -1 for a missing role, and the check below turns that into 0; for
            // example, an unknown id scrolls to the first role and auto-clicks it.
            BookModel.SelectedRoleIndexInRoleDetails = PageBookConfigs.FindIndex(p => p.role_id == BookModel.SelectedRoleIDInRoleDetails);
            if (BookModel.SelectedRoleIndexInRoleDetails <= 0)
                BookModel.SelectedRoleIndexInRoleDetails = 0;
            // Only the scroll happens here; the grid is reloaded only in the branch with no
            // pending target.
            GridView.MoveToIndex(BookModel.SelectedRoleIndexInRoleDetails);
        }
        else
        {
            GridView.Reload();
        }
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        PageBookConfigs = BookModel.RoleBookConfigs;
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetRoleBookInfos();
    }

    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();

        (BookInfoView as RoleBookInfoView).SetBookConfig(SelectedBookConfig);
    }

    //设置节点操作
    public override void SetCellOperate(TableViewController table, TableViewCell cell, int selectedTime)
    {
        base.SetCellOperate(table, cell, selectedTime);
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        CurrBookConfig = PageBookConfigs[cell.Index];
        // The clicked role id is recorded before either branch, so the pending-target check in
        // OnCellUpdate compares against it.
        BookModel.SelectedRoleID = CurrBookConfig.role_id;

        // A repeated click on the selected role, matched by role_id, becomes selection time 2.
        if ((SelectedBookItem != null && CurrBookConfig.role_id == SelectedBookConfig.role_id))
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
        CurrBookConfig = PageBookConfigs[cell.Index];

        (cell as RoleBookItem).SetBookConfig(CurrBookConfig);

        // While a target is pending, cells skip the base update and the highlight. Only the cell
        // at the stored index is clicked, and clearing both ids ends the pending state, so later
        // updates take the normal path.
        if (BookModel.SelectedRoleIDInRoleDetails != 0 && BookModel.SelectedRoleIDInRoleDetails != BookModel.SelectedRoleID)
        {
            if (BookModel.SelectedRoleIndexInRoleDetails == cell.Index)
            {
                (cell as RoleBookItem).OnCellClick();                
                BookModel.SelectedRoleIDInRoleDetails = 0;
                BookModel.SelectedRoleID = 0;
            }
        }
        else
        {
            base.OnCellUpdate(table, cell);

            if (SelectedBookItem != null && CurrBookConfig.role_id == SelectedBookConfig.role_id)
            {
                (cell as RoleBookItem).SetSelected(true);
            }
        }
    }

    public override void OnCellDetailsClick()
    {
        if (SelectedBookConfig != null)
        {
            // The view is opened asynchronously, and the selected role's config is handed over in
            // the callback once the view exists.
            ViewController.Navigation.OpenViewAsync<RoleDetailsBookView>(true, ret =>
            {
                (ret as RoleDetailsBookView).SetConfig(SelectedBookConfig);
            });
        }
    }
}
