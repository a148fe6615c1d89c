/*
 * Hub screen of the book section. It routes to each category's book view in three ways: from its
 * button handlers, from a jump unit whose first value is parsed as a BookTabType, or from the book
 * and tab already stored in BookModel. Story tabs open StoryBookView first and then the matching
 * story sub-view after it. Jump is the way back from a memory story: it reopens MemoryBookView and
 * moves it to BookModel.NeedMoveMemoryConfig, which MemoryBookInfoView.GoStory stores before
 * switching to the AVG scene.
 */
using System;
using UnityEngine;
public class BookView : ViewController
{
	public GameObject RoleLockGo;

	public GameObject BuildLockGo;

	public GameObject TrumpLockGo;

	public GameObject MonsterrLockGo;

	public GameObject StoryLockGo;

	public GameObject MatLockGo;

	public GameObject CookLockGo;

	public GameObject OtherLockGo;

	private static Callback_Object cha;

	public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }

	public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }

	public override string ViewNameStr
	{
		get
		{
			return "#$4b485a$#";
		}
	}

	/// <summary>
	/// Runs once when the view is created, so the map info request for MapEventModel.latest_map_id
	/// goes out before any sub-book is opened from here.
	/// </summary>
	protected override void Awake()
	{
		// 强行拉取重绘，修正BUG（ 当 两种图鉴同时存在时，在没有请求数据情况下，打开第二个图鉴 ==> 会导致显示问题 ）
		QuestRequest.GetMapInfo(MapEventModel.latest_map_id, null, false);
	}

	/// <summary>
	/// Reads only values[0]; e.g. a value that converts to Story_Role opens StoryBookView and then
	/// RoleStoryBookView.
	/// </summary>
	public void JumpSubBookView(JumpUnit unit)
	{
		//unit.values check
		if (unit == null || unit.values == null || unit.values.Count == 0)
		{
			return;
		}
		//int
		int type = unit.values[0].ToInt();
		//jump
		BookTabType a = type.ToEnum<BookTabType>();
		// None, Story_Special, Story_Activity and values with no matching case open nothing,
		// because there is no default branch.
		switch (a)
		{
		case BookTabType.None:
			break;
		case BookTabType.Building:
			Navigation.OpenViewAsync<BuildingBookView>();
			break;
		case BookTabType.Building_Function:
			Navigation.OpenViewAsync<BuildingBookView>();
			break;
		case BookTabType.Building_Decorate:
			Navigation.OpenViewAsync<BuildingBookView>();
			break;
		case BookTabType.Item_Common:
			Navigation.OpenViewAsync<PropBookView>();
			break;
		case BookTabType.Item_Recipes:
			Navigation.OpenViewAsync<PropBookView>();
			break;
		case BookTabType.Gift:
			Navigation.OpenViewAsync<GiftBookView>();
			break;
		case BookTabType.Gift_Dish:
			Navigation.OpenViewAsync<GiftBookView>();
			break;
		case BookTabType.Memory:
			Navigation.OpenViewAsync<MemoryBookView>();
			break;
		case BookTabType.Monster:
			Navigation.OpenViewAsync<MonsterBookView>();
			break;
		case BookTabType.Role:
			Navigation.OpenViewAsync<RoleBookView>();
			break;
		case BookTabType.Trump:
			Navigation.OpenViewAsync<TrumpBookView>();
			break;
		// Each story sub-view is opened after StoryBookView, keeping the story shell and then the
		// chosen sub-view in that order.
		case BookTabType.Story_Main:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<MainStoryBookView>();
			break;
		case BookTabType.Story_Role:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<RoleStoryBookView>();
			break;
		case BookTabType.Story_Special:
			break;
		case BookTabType.Story_Activity:
			break;
		case BookTabType.Story_Explore_Main:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<ExploreStoryBookView>();
			break;
		case BookTabType.Story_Explore_Free:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<ExploreStoryBookView>();
			break;
		case BookTabType.Story_BYTown:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<BYTownStoryBookView>();
			break;
		case BookTabType.Story_Activity_Main:
			Navigation.OpenViewAsync<StoryBookView>();
			Navigation.OpenViewAsync<ActivityStoryBookView>();
			break;
		}
	}

	//ForOutside
	public void Jump()
	{
		if (BookModel.SelectedBookType == BookType.Memory) {
			// The callback receives the opened view and moves it to the memory stored in
			// BookModel.NeedMoveMemoryConfig.
			Navigation.OpenViewAsync<MemoryBookView>(true, delegate(object ret) {
				(ret as MemoryBookView).MoveTo(BookModel.NeedMoveMemoryConfig);
			});

		}
		else {
			// Every non-memory book type lands in StoryBookView; a tab with no case below leaves
			// only that shell open.
			Navigation.OpenViewAsync<StoryBookView>();
			switch (BookModel.SelectedBookTabType) {
				case BookTabType.Story_Main:
					Navigation.OpenViewAsync<MainStoryBookView>();
					break;
				case BookTabType.Story_Role:
					Navigation.OpenViewAsync<RoleStoryBookView>();
					break;
				case BookTabType.Story_Special:
					break;
				case BookTabType.Story_Activity:
					break;
				case BookTabType.Story_Explore_Main:
				case BookTabType.Story_Explore_Free:
					Navigation.OpenViewAsync<ExploreStoryBookView>();
					break;
				case BookTabType.Story_BYTown:
					Navigation.OpenViewAsync<BYTownStoryBookView>();
					break;
				case BookTabType.Story_Activity_Main:
					Navigation.OpenViewAsync<ActivityStoryBookView>();
					break;
			}
		}
	}

	/// <summary>
	/// Each OnClick handler opens one category view with no arguments, starting that book in its
	/// own default state.
	/// </summary>
	public void OnClickRoleBook()
	{
		Navigation.OpenViewAsync<RoleBookView>();
	}

	public void OnClickBuildBook()
	{
		Navigation.OpenViewAsync<BuildingBookView>();
	}

	public void OnClickTrumpBook()
	{
		Navigation.OpenViewAsync<TrumpBookView>();
	}

	public void OnClickMonsterBook()
	{
		Navigation.OpenViewAsync<MonsterBookView>();
	}

	public void OnClickStoryBook()
	{
		Navigation.OpenViewAsync<StoryBookView>();
	}

	public void OnClickPropBook()
	{
		Navigation.OpenViewAsync<PropBookView>();
	}

	public void OnClickGiftBook()
	{
		Navigation.OpenViewAsync<GiftBookView>();
	}

	public void OnClickMemoryBook()
	{
		Navigation.OpenViewAsync<MemoryBookView>();
	}
}
