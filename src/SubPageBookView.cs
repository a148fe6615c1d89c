/*
 * Paging layer over the book views. Pager holds the full list. PageChanged copies the current page
 * into PageBookConfigs, writes the page number and shows or hides the arrows. The arrow handlers
 * only move the pager. PageChanged runs through the change action a subclass registers, as
 * RoleDetailsBookView does in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubPageBookView<T2> : SubBookView where T2 : ConfigModel<T2>
{
    public UIText VELDEBEXPageText;
	protected int SelectedIndex;
	protected Pager<T2> PagerHelper = new Pager<T2>();
	protected List<T2> BookConfigs = new List<T2>();
	protected List<T2> PageBookConfigs = new List<T2>();
	protected T2 CurrBookConfig;
	protected T2 SelectedBookConfig;
	protected SubBookItem SelectedBookItem;
	
	protected override void GetNetBookInfo ()
	{
		BookRequest.GetBookInfo ();
	}
	
	protected override void SetSelectedBookInfo ()
	{
		base.SetSelectedBookInfo ();
		if (RightArea != null)
			RightArea.gameObject.SetActiveEx (SelectedBookConfig != null && SelectedBookConfig.IsGet);
	}
	protected virtual void PageChanged()
	{
		PageBookConfigs = PagerHelper.GetData();
		if(VELDEBEXPageText != null) VELDEBEXPageText.SetText(PagerHelper.PageIndex);
		SetJumpInfo();
	}
	protected override void SetJumpInfo()
	{
		base.SetJumpInfo();
		IsLeftClick = PagerHelper.HasPrevPage();
		IsRightClick = PagerHelper.HasNextPage();
		
		// An arrow is hidden by scale when there is no page in that direction.
		VELDEBEXLeftButton.SetScaleEx(IsLeftClick);
		VELDEBEXRightButton.SetScaleEx(IsRightClick);
	}
	
	public override void OnLeftClick()
	{
		PagerHelper.Previous();
	}
	
	public override void OnRightClick()
	{
		PagerHelper.Next();
	}
}
