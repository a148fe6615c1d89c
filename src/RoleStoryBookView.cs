/*
 * Lists role stories in a grid and opens a role's story detail view. Awake sets the book type and
 * tab to role stories, then requests book info. __Gallery_get replaces the current page with
 * BookModel.RoleStoryBookConfigs. Clicking the selected role a second time passes selectedTime 2,
 * which reaches OnCellDetailsClick and asks for that role's story list. __Story_StoryList then
 * opens RoleStoryDetailsBookView with the same mRoleModel.
 */
using System;
using UnityEngine;

public class RoleStoryBookView : SubGridBookBriefInfoView<RoleConfig>
{
	public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
	public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }
	public override string ViewNameStr { get { return TextConfig.Tr(11901202); } }
	RoleModel mRoleModel;
    protected override void Awake()
    {
        base.Awake();
        GridCellVector2 = new Vector2(500f, 125f);
        SelectedIndex = 0;
        SetBookConfigs();
		BookModel.SelectedBookType = BookType.Story;
        BookModel.SelectedBookTabType = BookTabType.Story_Role;
		GetNetBookInfo ();
    }
    public override void RefreshUI()
    {
		SetJumpInfo ();
        SetSelectedBookInfo();
        GridView.Reload();
    }
    public override void __Gallery_get()
    {
        this.PageBookConfigs = BookModel.RoleStoryBookConfigs;
        GridView.Reload();
    }
    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetRoleStoryBookInfos();
    }
    protected override void SetSelectedBookInfo()
    {
		// With no selected config, mRoleModel keeps its previous value and is still passed to the
		// info view.
		if (SelectedBookConfig != null)
			mRoleModel = UserModel<RoleModel,RoleConfig>.Get(SelectedBookConfig.role_id.ToString ());
		(this.BookInfoView as StoryBookInfoView).SetModel(mRoleModel);
    }
	public override void SetCellOperate (TableViewController table, TableViewCell cell, int selectedTime)
	{
		base.SetCellOperate (table, cell, selectedTime);
	}
	public override void OnCellClick (TableViewController table, TableViewCell cell)
	{
		CurrBookConfig = PageBookConfigs [cell.Index];
		// A repeat click on the selected role skips the base selection and goes straight to the
		// details step.
		if (SelectedBookItem != null && CurrBookConfig.role_id == SelectedBookConfig.role_id) {
			SetCellOperate (table, cell, 2);
			return;
		}
		base.OnCellClick (table, cell);
	}
	
	public override void OnCellUpdate (TableViewController table, TableViewCell cell)
	{
		// CurrBookConfig must be set before the base call, which reads its IsGet to auto-select
		// the first obtained cell.
		CurrBookConfig = PageBookConfigs [cell.Index];
		(cell as RoleStoryBookItem).SetBookConfig(CurrBookConfig);
		base.OnCellUpdate (table, cell);
		if (SelectedBookItem != null && CurrBookConfig.role_id == SelectedBookConfig.role_id)
		{
			(cell as RoleStoryBookItem).SetSelected(true);
		}
	}
    //开始剧情
    public override void OnCellDetailsClick()
    {
		if(mRoleModel != null)
        	StoryRequest.GetRoleStoryList(mRoleModel.id);
    }

	public void __Story_StoryList()
	{
		ViewController.Navigation.OpenViewAsync<RoleStoryDetailsBookView>(false, ret =>
        {
			var view = ret as RoleStoryDetailsBookView;
			view.SetModel(mRoleModel);
		});
	}
	public override void OnCloseClick ()
	{
		base.OnCloseClick ();
	}
}
