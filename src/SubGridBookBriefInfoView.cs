/*
 * Grid data sources over the current page's configs. Only an obtained, in-range cell can be
 * selected; clicking one moves the highlight using SelectedIndex, clears its new flag and calls
 * SetCellOperate with 1. A call with 2 also runs OnCellDetailsClick. OnCellUpdate auto-clicks a
 * cell while nothing is selected, based on CurrBookConfig, so subclasses set CurrBookConfig first.
 * The tab variant stores the tab index before calling TabChanged, and the brief variant adds the
 * info panel.
 */
using UnityEngine;
using System;

public class SubGridPageBookView<T2> : SubPageBookView<T2>, ITableViewDataSource where T2 : ConfigModel<T2>
{
	public GridListController GridView;
	protected Vector2 GridCellVector2;
	public virtual void OnCellDetailsClick()
	{

	}
	public virtual void SetCellOperate(TableViewController table, TableViewCell cell, int selectedTime)
	{
        CurrBookConfig = PageBookConfigs[cell.Index];
        SetSelectedBookInfo();
		if (selectedTime == 2)
		{
			OnCellDetailsClick();
		}
	}
	public virtual void OnCellClick(TableViewController table, TableViewCell cell)
	{
        if(cell.Index >= 0 && cell.Index < PageBookConfigs.Count && PageBookConfigs[cell.Index].IsGet)
        {
            SelectedBookConfig = PageBookConfigs[cell.Index];
            PageBookConfigs[cell.Index].IsNew = false;
            // Finds the old highlighted cell by its stored index. It may be null if that cell is
            // not currently built.
            TableViewCell oldSelectedCell = table.GetCell(SelectedIndex, false);
            if (oldSelectedCell != null)
            {
                (oldSelectedCell as SubBookItem).SetSelected(false);
            }
            SelectedIndex = cell.Index;
            SelectedBookItem = (cell as SubBookItem);
            SelectedBookItem.SetSelected(true);
            SelectedBookItem.SetNewTag(false);
            this.SetCellOperate(table, cell, 1);
        }
    }
    public virtual int OnCellCountGet(TableViewController table)
	{
		return PageBookConfigs.Count;
	}
	public void OnCellLongTouch(TableViewController table, TableViewCell cell)
	{

	}
	public virtual Vector2 OnCellSizeGet(TableViewController table, int index)
	{
        return GridCellVector2;
	}
	
	public virtual void OnCellUpdate(TableViewController table, TableViewCell cell)
	{
		// Selects the first obtained cell updated while nothing is selected yet.
		if (SelectedBookItem == null && CurrBookConfig.IsGet)
		{
			cell.OnCellClick();
		}
	}
}
public class SubGridTabBookView<T2> : SubGridPageBookView<T2> where T2 : ConfigModel<T2>
{
	protected int TabIndex;
	protected virtual void TabChanged()
	{

	}
	public virtual void OnTabChanged(int index, GameObject go)
	{
		TabIndex = index;
		TabChanged();
	}
}

public class SubGridBookBriefInfoView<T2> : SubGridPageBookView<T2> where T2 : ConfigModel<T2>
{
	public SubBookInfoView BookInfoView;
}
