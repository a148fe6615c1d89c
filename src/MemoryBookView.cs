/*
 * Memory album page: a grid of memory entries beside a detail panel that is hidden while nothing
 * is selected. A first click selects an entry, moves the highlight off the cell at the previous
 * SelectedIndex and clears the new tag. A second click on the selected entry opens the full memory
 * view with the matching MemoryModel. MoveTo stores a target that the next gallery load scrolls
 * to. OnCellUpdate clicks the first obtained cell it updates while nothing is selected yet.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//回忆录界面
public class MemoryBookView : SubGridBookBriefInfoView<MemoryConfig>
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
            return StringConst.TITLE_BOOK_MEMORY;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Memory cells are 165 wide by 172 high.
        GridCellVector2 = new Vector2(165f, 172f);
        //跳转判断
        SetJumpInfo();

        SelectedIndex = 0;
        // Called before anything is selected, so the right area starts hidden.
        SetSelectedBookInfo();
        SetBookConfigs();

        BookModel.SelectedBookType = BookType.Memory;
        BookModel.SelectedBookTabType = BookTabType.Memory;

        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    /// <summary>
    /// Pending scroll target; it stays set until a gallery load finds an entry with the same
    /// main_id.
    /// </summary>
    protected MemoryConfig mNeedMoveMemoryConfig;

    public void MoveTo(MemoryConfig config)
    {
        // Only stores the target; the scroll happens in __Gallery_get after the grid is reloaded.
        mNeedMoveMemoryConfig = config;
    }

    //艺廊模式
    public override void __Gallery_get()
    {
        PageBookConfigs = BookModel.MemoryBookConfigs;
        GridView.Reload();

        if (mNeedMoveMemoryConfig != null && PageBookConfigs != null)
        {
            // The target is matched by main_id. For example, a target found at position 3 scrolls
            // to index 3 and is cleared; a target that is not found is kept for a later load.
            var findindex = PageBookConfigs.FindIndex(m => m.main_id == mNeedMoveMemoryConfig.main_id);
            if (findindex != -1)
            {
                GridView.MoveToIndex(findindex);
                mNeedMoveMemoryConfig = null;
            }
        }
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetMemoryBookInfos();
    }
    //设置选中节点
    protected override void SetSelectedBookInfo()
    {
        if (RightArea != null)
        {
            RightArea.gameObject.SetActiveEx(SelectedBookConfig != null);
        }

        (BookInfoView as MemoryBookInfoView).SetBookConfig(SelectedBookConfig);
    }

    //设置节点操作
    public override void SetCellOperate(TableViewController table, TableViewCell cell, int selectedTime)
    {
        base.SetCellOperate(table, cell, selectedTime);

        // The model is looked up with CurrBookConfig.main_id as a string, and CurrBookConfig is
        // set by OnCellClick before this call; if no model is found, nothing opens.
        MemoryModel memoryModel = MemoryModel.Get(CurrBookConfig.main_id.ToString());
        if (memoryModel != null)
        {
            switch (selectedTime)
            {
                // Only selection time 2, the repeated click, opens the full memory view.
                case 2:
                    //打开回忆录长图
                    ViewController.Navigation.OpenViewAsync<MemoryFullView>(false, ret =>
                    {
                        (ret as MemoryFullView).SetModel(memoryModel);
                    });
                    break;

                default:
                    break;
            }
        }
    }

    //点击节点事件
    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // Set first, because SetCellOperate reads CurrBookConfig to find the memory model.
        CurrBookConfig = PageBookConfigs[cell.Index];

        // A repeated click is detected by memory_id against the current selection.
        if (SelectedBookItem != null && CurrBookConfig.memory_id == SelectedBookConfig.memory_id)
        {
            SetCellOperate(table, cell, 2);
        }
        else
        {
            if (cell.Index >= 0 && cell.Index < PageBookConfigs.Count)
            {
                SelectedBookConfig = PageBookConfigs[cell.Index];
                // The new flag is cleared on the config and the new tag on the cell, so a reused
                // cell does not show the tag again.
                PageBookConfigs[cell.Index].IsNew = false;

                // The previously highlighted cell is fetched by SelectedIndex; if it comes back
                // null, no cell is un-highlighted and only the stored selection moves.
                TableViewCell cell1 = table.GetCell(SelectedIndex, false);
                if (cell1 != null)
                {
                    (cell1 as SubBookItem).SetSelected(false);
                }

                SelectedIndex = cell.Index;
                SelectedBookItem = cell as SubBookItem;
                SelectedBookItem.SetSelected(true);
                SelectedBookItem.SetNewTag(false);

                // Selection time 1 marks a first click; SetCellOperate opens nothing for it.
                SetCellOperate(table, cell, 1);
            }
        }

    }

    //更新节点
    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        CurrBookConfig = PageBookConfigs[cell.Index];

        (cell as MemoryBookItem).SetBookConfig(CurrBookConfig);

        // While nothing is selected, the first obtained cell to be updated triggers its own click,
        // which selects it.
        if (SelectedBookItem == null && CurrBookConfig.IsGet)
        {
            cell.OnCellClick();
        }

        // Puts the highlight back on a reused cell whose memory_id matches the selection.
        if (SelectedBookItem != null && CurrBookConfig.memory_id == SelectedBookConfig.memory_id)
        {
            (cell as MemoryBookItem).SetSelected(true);
        }
    }
}
