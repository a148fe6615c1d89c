/*
 * Entry page for story books. Awake marks the main story tab, and each click handler opens one
 * story category's view. The special category only shows a text notice.
 */
using UnityEngine;

public class StoryBookView : SubGridBookBriefInfoView<StoryTownConfig>
{
	public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
	public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }
	public override string ViewNameStr { get { return TextConfig.Tr(11901202); } }
	protected override void Awake()
	{
		base.Awake ();
		SetJumpInfo();
		BookModel.SelectedBookType = BookType.Story;
		BookModel.SelectedBookTabType = BookTabType.Story_Main;
	}
	public override void RefreshUI()
	{
		SetSelectedBookInfo();
	}
	protected override void SetSelectedBookInfo()
	{
		(this.BookInfoView as StoryBookInfoView).SetBookConfig(SelectedBookConfig);
	}
	public void OnMainStoryClick()
	{
		ViewController.Navigation.OpenViewAsync<MainStoryBookView>(true);
	}
	public void OnRoleStoryClick()
	{
		ViewController.Navigation.OpenViewAsync<RoleStoryBookView>(true);
	}
	public void OnExploreStoryClick()
	{
		ViewController.Navigation.OpenViewAsync<ExploreStoryBookView>(true);
	}

	public void OnBaiYaoStoryClick()
	{
		ViewController.Navigation.OpenViewAsync<BYTownStoryBookView>(true);
	}
	public void OnActivityStoryClick()
	{
		ViewController.Navigation.OpenViewAsync<ActivityStoryBookView>(true);
	}
	public void OnSpecialStoryClick()
	{
		TextChangedView.AddChangedAndShow(TextConfig.Tr(10000004));
	}
}
