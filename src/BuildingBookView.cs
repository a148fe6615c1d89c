/*
 * Awake sets up the grid, the configs, the selection and the function tab, then requests the book
 * info. The __Gallery_get reply clears the selection and reloads the grid from
 * BookModel.BuildingBookConfigs. A tab change switches the shared tab type and requests again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building book: function buildings (tab 0, unlocked by the buildings the player has) and
/// decorations (tab 1, all shown), with the selected building's details.
/// </summary>
public class BuildingBookView : SubTabBookBriefInfoView<BuildingConfig>
{
    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
    public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }

    protected override void Awake()
    {
        base.Awake();
        GridCellVector2 = new Vector2(125f, 135f);
        SetJumpInfo();
        SetBookConfigs();
        // The shared book and tab types are set before the first request is sent.
        SelectedIndex = 0;
        BookModel.SelectedBookType = BookType.Building;
        BookModel.SelectedBookTabType = BookTabType.Building_Function;
        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        SetSelectedBookInfo();
        GridView.Reload();
    }

    public override void __Gallery_get()
    {
        SelectedBookConfig = null;
        SelectedBookItem = null;
        // A new list is built, so later changes to BookModel's list do not alter the page the grid
        // shows.
        PageBookConfigs = new List<BuildingConfig>(BookModel.BuildingBookConfigs);
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetBuildingBookInfos();
    }

    protected override void TabChanged()
    {
        base.TabChanged();
        // Tab 1 means decorations; any other index means function buildings.
        BookModel.SelectedBookTabType = TabIndex == 1 ? BookTabType.Building_Decorate : BookTabType.Building_Function;
        GetNetBookInfo();
    }

    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();
        BuildingBookInfoView info = BookInfoView as BuildingBookInfoView;
        if (SelectedBookConfig != null && info != null)
        {
            info.SetBookConfig(SelectedBookConfig);
        }
    }

    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // The cell's config is stored in CurrBookConfig before the base update runs for the same
        // cell.
        CurrBookConfig = PageBookConfigs[cell.Index];
        (cell as BuildingBookItem).SetBookConfig(CurrBookConfig);
        base.OnCellUpdate(table, cell);
    }
}
