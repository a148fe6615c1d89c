/*
 * Main scene controller that picks the view to show on start from the static
 * NavigateController.SwitchState, which is set by other scenes such as the lottery scenes. OnStart
 * opens the matching chain of views, often after a server request, and each branch calls
 * OnStartFinished in its last callback. Most branches reset SwitchState to Normal first, so a
 * later entry falls back to the home view. SwitchToMain reuses the current scene when it is
 * already a MainScene and otherwise switches scenes.
 */
using UnityEngine;


public class MainScene : NavigateController
{
	public MainScene()
	{
	}

	/// <summary>
	/// Common views are created in this awake hook, separately from the state-driven views that
	/// OnStart opens.
	/// </summary>
	protected override void OnAwakeFinished()
	{
		CreateCommonViews();
	}

	protected override void OnStart()
	{
		SceneSwitchState state = NavigateController.SwitchState;
		switch (state)
		{
			// The select, main and result views open in sequence, each inside the previous
			// callback, so start finishes only after the result view has loaded. The main view
			// gets the static LotteryMainView.Index.
			case SceneSwitchState.MainToLottery:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<LotterySelectView>(true, ret =>
				{
					LotterySelectView selectView = ret as LotterySelectView;
					selectView.SetLive2D(true);
					this.OpenViewAsync<LotteryMainView>(true, ret2 =>
					{
						LotteryMainView mainView = ret2 as LotteryMainView;
						mainView.SetModel(LotteryMainView.Index);
						this.OpenViewAsync<LotteryResultView>(true, ret3 =>
						{
							OnStartFinished();
						});
					});
				});
				break;
			// The special and normal story cases differ only in the Index given to StoryView: 1
			// here and 0 for normal. Both load the role model of the current AVG.
			case SceneSwitchState.SpecialStoryToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<StoryView>(true, ret =>
				{
					StoryView storyView = ret as StoryView;
					storyView.Index = 1;
					storyView.SetModel(StoryRequest.CurrentAVG.GetRoleModel());
					OnStartFinished();
				});
				break;
			case SceneSwitchState.NormalStoryToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<StoryView>(true, ret =>
				{
					StoryView storyView = ret as StoryView;
					storyView.Index = 0;
					storyView.SetModel(StoryRequest.CurrentAVG.GetRoleModel());
					OnStartFinished();
				});
				break;
			// This branch switches to the activity-story tag, then finds the ActivityStoryPage
			// even when it is inactive, because the true argument includes inactive children. It
			// then opens the page's static main model.
			case SceneSwitchState.ActivityStoryToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<RolesStoryView>(true, ret =>
				{
					RolesStoryView rolesStoryView = ret as RolesStoryView;
					rolesStoryView.OnChangeTag(StoryTag.ActivityStory);
					ActivityStoryPage page = rolesStoryView.GetComponentInChildren<ActivityStoryPage>(true);
					page.OpenSub(ActivityStoryPage.s_mainModel);
					OnStartFinished();
				});
				break;
			case SceneSwitchState.StoryListToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<RolesStoryView>(true, ret =>
				{
					OnStartFinished();
				});
				break;
			// Map info for last_map_id is fetched before the quest view opens. The current showing
			// point comes from the event config keyed by last_event_id as a string.
			case SceneSwitchState.BattleToAvgToQuest:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				QuestRequest.GetMapInfo(MapEventModel.last_map_id, () =>
				{
					this.OpenViewAsync<QuestView>(true, ret =>
					{
						QuestView questView = ret as QuestView;
						// This is true only when an encounter exists and has a new trigger; it is
						// computed before the boss request.
						bool listOpen = PlayerModel.I.encounter != null && PlayerModel.I.encounter.newTrigger;
						questView.InitWithMapId(MapEventModel.last_map_id);
						MapExploreModel.CurrentShowingPoint = UserModel<MapEventModel, MapEventConfig>.Get(MapEventModel.last_event_id.ToString()).Explore;
						MultyBossRequest.GetMyBoss(() =>
						{
							// The event list view is skipped for encounter battles and for a new
							// encounter trigger; for example, a plain battle with no encounter
							// opens MapEventListView first. The reward check runs on both paths
							// just before finishing.
							if (BattleHelper.Type == BattleHelper.BattleType.EncounterBattle || listOpen)
							{
								questView.CheckCanShowRewardView();
								OnStartFinished();
								return;
							}
							this.OpenViewAsync<MapEventListView>(true, ret2 =>
							{
								questView.CheckCanShowRewardView();
								OnStartFinished();
							});
						});
					});
				}, false);
				break;
			// These three battle returns use SwitchView and finish as soon as its callback runs,
			// with no extra setup.
			case SceneSwitchState.BattleToRoleList:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.SwitchView<RoleListView>(ret =>
				{
					OnStartFinished();
				});
				break;
			case SceneSwitchState.BattleToTrumpList:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.SwitchView<TrumpListView>(ret =>
				{
					OnStartFinished();
				});
				break;
			case SceneSwitchState.BattleToLotteryView:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.SwitchView<LotterySelectView>(ret =>
				{
					OnStartFinished();
				});
				break;
			case SceneSwitchState.BookToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<BookView>(true, ret =>
				{
					BookView bookView = ret as BookView;
					bookView.Jump();
					OnStartFinished();
				});
				break;
			case SceneSwitchState.MainToFriendTown:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<FriendView>(true, ret =>
				{
					OnStartFinished();
				});
				break;
			// Unlike MainToFriendTown, this path goes through the town helper instead of opening
			// FriendView directly.
			case SceneSwitchState.TownToFriendTown:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				VELDEBEXTownHelper.JumpToTown(ret =>
				{
					OnStartFinished();
				});
				break;
			// Both memory-lottery states reopen the lottery view and then the result view;
			// MemoryLotteryScene sets the first of these states.
			case SceneSwitchState.MemoryLotteryToEffect:
			case SceneSwitchState.MemoryLotteryToAvg:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<MemoryLotteryView>(true, ret =>
				{
					this.OpenViewAsync<MemoryLotteryResultView>(false, ret2 =>
					{
						OnStartFinished();
					});
				});
				break;
			case SceneSwitchState.MultyBossToBattle:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				this.OpenViewAsync<MultyBossView>(true, ret =>
				{
					(ret as MultyBossView).SetTabIndex(2);
					OnStartFinished();
				});
				break;
			// The boss info request runs first. Its callback routes on where the activity was
			// opened from, Home or Quest. On both routes the entry view opens last and is given
			// the current operate activity.
			case SceneSwitchState.BossActivityToBattle:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				BossActivityRequest.BossActInfo(BossActivityModel.currActId, () =>
				{
					if (BossActivityModel.openFrom == OperateActJumpFrom.Home)
					{
						this.OpenViewAsync<HomeView>(true, ret =>
						{
							this.OpenViewAsync<BossActivityEntryView>(false, ret2 =>
							{
								OperateActivityData operateData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
								(ret2 as BossActivityEntryView).SetModel(operateData.currAct);
								OnStartFinished();
							});
						});
					}
					else if (BossActivityModel.openFrom == OperateActJumpFrom.Quest)
					{
						// A positive QuestViewHelper.last_map_id is used as the map; for example,
						// 0 falls back to the map of the latest next event.
						int mapId = 0;
						if (QuestViewHelper.last_map_id > 0)
						{
							mapId = QuestViewHelper.last_map_id;
						}
						else
						{
							mapId = MapEventModel.latest_next_event.Config.map_id;
						}
						QuestView.OpenView(mapId, 0, false, () =>
						{
							this.OpenViewAsync<BossActivityEntryView>(false, ret2 =>
							{
								OperateActivityData operateData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
								(ret2 as BossActivityEntryView).SetModel(operateData.currAct);
								OnStartFinished();
							});
						}, false);
					}
				}, true);
				break;
			case SceneSwitchState.WorldBossActivityToBattle:
				NavigateController.SwitchState = SceneSwitchState.Normal;
				OperateActivityData activityData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
				if (activityData.currAct != null)
				{
					// openFrom is read before the request, so the callback routes on its value at
					// OnStart time; currAct is read again inside the callbacks.
					OperateActJumpFrom openFrom = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().openFrom;
					WorldBossActRequest.ActInfo(activityData.currAct.act_id, () =>
					{
						if (openFrom == OperateActJumpFrom.Home)
						{
							this.OpenViewAsync<HomeView>(true, ret =>
							{
								this.OpenViewAsync<WorldBossActInfoView>(false, ret2 =>
								{
									(ret2 as WorldBossActInfoView).SetActInfo(activityData.currAct);
									OnStartFinished();
								});
							});
						}
						else if (openFrom == OperateActJumpFrom.Quest)
						{
							int mapId = 0;
							if (QuestViewHelper.last_map_id > 0)
							{
								mapId = QuestViewHelper.last_map_id;
							}
							else
							{
								mapId = MapEventModel.latest_next_event.Config.map_id;
							}
							QuestView.OpenView(mapId, 0, false, () =>
							{
								this.OpenViewAsync<WorldBossActInfoView>(false, ret2 =>
								{
									(ret2 as WorldBossActInfoView).SetActInfo(activityData.currAct);
									OnStartFinished();
								});
							}, false);
						}
					}, true);
				}
				break;
			case SceneSwitchState.StoreToAvg:
				StoreRequest.GetRecord(() =>
				{
					// The last tag, type and tag value are read after the main store view opens; a
					// non-activity tag opens StoreView directly.
					this.OpenViewAsync<StoreMainView>(true, ret =>
					{
						ShopTag tag;
						int tagValue;
						ShopType type;
						StoreModel.GetLastTagAndType(out tag, out type, out tagValue);
						StoreMainView storeMainView = ret as StoreMainView;
						if (tag != ShopTag.activities)
						{
							this.OpenViewAsync<StoreView>(true, ret1 =>
							{
								StoreView storeView = ret1 as StoreView;
								storeView.OnTagChange(tag, tagValue);
								// The tab is clicked only when the cache has an entry for the shop
								// type cast to int; otherwise no tab click happens.
								if (storeView.mTabEntryCache.ContainsKey((int)type))
								{
									int index = storeView.mTabEntryCache[(int)type].Index;
									storeView.TabControl.OnHeadClick(index);
								}
								OnStartFinished();
							});
						}
						else
						{
							// For the activity tag, StoreView opens only for the activity whose
							// act_store_id equals tagValue and whose store is valid. For example,
							// tagValue 12 with no match leaves the main store view showing and
							// finishes.
							System.Collections.Generic.List<OperateActivityMainModel> activities = storeMainView.ResetData();
							if (activities.Count > 0)
							{
								storeMainView.OnActivityClick();
								OperateActivityMainModel target = null;
								foreach (OperateActivityMainModel activity in activities)
								{
									if (activity.act_store_id == tagValue)
									{
										target = activity;
										break;
									}
								}
								if (target != null && target.IsStoreValid())
								{
									this.OpenViewAsync<StoreView>(true, ret1 =>
									{
										StoreView storeView = ret1 as StoreView;
										storeView.OnTagChange(tag, tagValue);
										if (storeView.mTabEntryCache.ContainsKey((int)type))
										{
											int index = storeView.mTabEntryCache[(int)type].Index;
											storeView.TabControl.OnHeadClick(index);
										}
										OnStartFinished();
									});
									// This return skips the OnStartFinished below, which would
									// otherwise run once now and again when the store view loads.
									return;
								}
							}
							OnStartFinished();
						}
					});
				});
				break;
			case SceneSwitchState.MysteryShopToAvg:
				MysteryShopData mysteryShop = ModelMgr.GetInstance().GetModel<MysteryShopData>();
				// When the shop is closed the home view is opened.
				if (mysteryShop.IsOpen)
				{
					// The item list is fetched before the shop view opens; only the closed branch
					// resets SwitchState.
					MysteryShopRequest.GetItemList(() =>
					{
						this.OpenViewAsync<MysteryShopView>(true, ret =>
						{
							OnStartFinished();
						});
					});
				}
				else
				{
					NavigateController.SwitchState = SceneSwitchState.Normal;
					this.OpenViewAsync<HomeView>(true, ret =>
					{
						OnStartFinished();
					});
				}
				break;
			// Normal and any unlisted state open the home view.
			default:
				this.OpenViewAsync<HomeView>(true, ret =>
				{
					OnStartFinished();
				});
				break;
		}
	}

	/// <summary>
	/// Only forwards to the base implementation.
	/// </summary>
	protected override void OnStartFinished()
	{
		base.OnStartFinished();
	}

	public void __RoleModelAdd()
	{
		// Queues RoleGetView only when role models were added and no lottery is running.
		if (RoleModel.modelsAdd.Count > 0 && !LotteryRequest.isLottery)
		{
			ViewSequence.I.AddView<RoleGetView>(ViewHideType.None, null, null, true);
		}
	}

	public static void SwitchToMain(bool loading)
	{
		// This compares the runtime type name, so only an exact MainScene, not a subclass,
		// switches to HomeView in place. Otherwise a full scene switch runs with the given loading
		// flag.
		if (ViewController.Navigation.GetType().ToString() == "MainScene")
		{
			ViewController.Navigation.SwitchView<HomeView>(null);
		}
		else
		{
			NavigateController.SwitchScene<MainScene>(loading, null);
		}
	}
}
