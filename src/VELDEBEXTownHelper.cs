/*
 * Static helper that moves the player between their own town and other players' towns and records
 * where the last jump went. UserID holds the last target and NavigationState the way it was
 * reached. The friend jump writes both only after its switch completes, while a jump to the
 * player's own uid sets UserID at once. Friend jumps are refused for uid 0, blacklist relations
 * and a repeat of the last target. JumpSourceBuilding routes an item's source to its building.
 */
using UnityEngine;

// 记录上次点击跳转的用户 防止连续点击
public class VELDEBEXTownHelper
{
    public static long UserID = 0;

    public static TownNavigationState NavigationState { get; private set; }

    public static void Reset()
    {
        SetTownNavigation(TownNavigationState.None);

        UserID = 0;
    }

    public static void SetTownNavigation(TownNavigationState state)
    {
        NavigationState = state;
    }
    /// <summary>
    /// 跳转到自己的主城
    /// </summary>
    public static void JumpToTown(Callback_Object callback = null)
    {
        TownScene.SwitchToTown((ret) =>
        {
            // Going home clears the navigation state but leaves UserID unchanged.
            SetTownNavigation(TownNavigationState.None);

            TownModel.User.uid = PlayerModel.I.user_id;
            TownModel.User.username = PlayerModel.I.nickname;
            TownModel.User.TownType = VELDEBEXTownType.Self;
            if (callback != null)
            {
                callback(ret);
            }
        });
    }
    /// <summary>
    /// 跳转到好友的主城
    /// </summary>
    public static void JumpToTown(long uid, string username, 
                                  FriendRelation relation, TownNavigationState state,
                                  Callback_Object callback = null)
    {
        //主城未初始化完毕
        if (uid == 0)
        {
            return;
        }

        //自己的主城
        if (PlayerModel.I.user_id == uid)
        {
            // Setting UserID to the player's uid lets a later jump to any friend, including the
            // last one visited, pass the repeat check.
            UserID = uid;
            TownModel.RestoreTownBuildingDatas();

            JumpToTown(callback);
            return;
        }


		// 黑名单
        if (relation == FriendRelation.InMyBlack)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200077, username)); 
			return;
		}

        if (relation == FriendRelation.InOtherBlack)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200078, username));
			return;
		}

        // 防多点击
        if (VELDEBEXTownHelper.UserID == uid)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200079));
            return;
        }
        // Caching runs only when the requested state differs from the stored one; for
        // MainToFriendTown, TownToFriendTown, TownProsperityToFriendTown and
        // TownBuildRankToFriendTown, the player's building data is stored under the player's uid
        // before the switch.
        if (state != NavigationState)
        {
            switch (state)
            {
                case TownNavigationState.None:
                    break;

                case TownNavigationState.MainToFriendTown:
                    TownModel.CacheBuildingDatas(PlayerModel.I.user_id, BuildingModel.Datas);
                    break;

                case TownNavigationState.MainFriendTownToFriendTown:
                    break;

                case TownNavigationState.FriendTownToFriendTown:
                    break;

                case TownNavigationState.TownToFriendTown:
                    TownModel.CacheBuildingDatas(PlayerModel.I.user_id, BuildingModel.Datas);
                    break;

                case TownNavigationState.TownProsperityToFriendTown:
                case TownNavigationState.TownBuildRankToFriendTown:
                    {
                        TownModel.CacheBuildingDatas(PlayerModel.I.user_id, BuildingModel.Datas);
                    }
                    break;
            }
        }
        // Stays true until the switch callback runs, and the town user fields change only there.
        TownModel.User.IsSwitching = true;

        TownScene.SwitchToFriendTown(uid, (ret) =>
        {
            UserID = uid;

            SetTownNavigation(state);

            TownModel.User.uid = uid;
            TownModel.User.relation = relation;
            TownModel.User.username = username;
            TownModel.User.TownType = VELDEBEXTownType.Friend;
            TownModel.User.IsSwitching = false;
            if (callback != null)
            {
                callback(ret);
            }
        });
    }

    /// <summary>
    /// 跳转到道具来源的地方
    /// </summary>
    /// <param name="cfgid">道具cfgid</param>
    /// <param name="jumpFrom">从哪里跳转的</param>
    public static void JumpSourceBuilding(int cfgid, JumpSourceBuildingFrom jumpFrom = JumpSourceBuildingFrom.Item)
    {
        // A building with jump entries is entered directly; otherwise the town path runs with
        // isCreate true when the building exists and false when it does not.
        var building = BuildingModel.GetFromConfigId(cfgid);
        if (building != null)
        {
            if (building.Config.Jump.Count > 0)
            {
                building.Config.Jump.Unit.Enter();
            }
            else
            {
                JumpTownView(true, cfgid, jumpFrom);
            }
        }
        else
        {
            JumpTownView(false, cfgid, jumpFrom);
        }
    }

    /// <summary>
    /// 跳转到主城处理
    /// </summary>
    private static void JumpTownView(bool isCreate, int cfgid, JumpSourceBuildingFrom jumpFrom = JumpSourceBuildingFrom.Item)
    {
        // When IsOpend returns -1, the player is first sent home and the follow-up runs in that
        // jump's callback.
        if (ViewController.Navigation.IsOpend<TownView>() == -1)
            VELDEBEXTownHelper.JumpToTown(ret =>
                {
                    JumpSourceBuildingPostProcessing(isCreate, cfgid, jumpFrom);
                });
        else
            JumpSourceBuildingPostProcessing(isCreate, cfgid, jumpFrom);
    }

    private static void JumpSourceBuildingPostProcessing(bool isCreate, int buildID, JumpSourceBuildingFrom jumpFrom = JumpSourceBuildingFrom.Item)
    {
        //避免不存在的道具不会打开任何处理设施
        if (buildID != 0)
        {
            // Without a building, BuildingView opens on the tab for this id. With one, the
            // building is looked up again and the map is centred on it. Then its jump unit, the
            // strengthen view for Task jumps, or the info view opens, in that order of preference.
            if (!isCreate)
            {
                ViewController.Navigation.OpenViewAsync<BuildingView>(false, ret =>
                {
                    (ret as BuildingView).JumpTab(buildID);
                });
            }
            else
            {
                var building = BuildingModel.GetFromConfigId(buildID);
                if (building != null)
                {
                    TilemapInterface.I.MapMovePos(building.Pos, true);
                    if (building.Config.Jump.Count > 0)
                    {
                        NavigateController.JumpTo(building.Config.Jump.Unit);
                    }
                    else if (jumpFrom == JumpSourceBuildingFrom.Task)//任务提及的道具来源 是跳转到强化界面
                    {
                        if (TilemapInterface.I.BuildMenus != null)
                          TilemapInterface.I.BuildMenus.OpenBuildingStrengthenView(building);
                    }
                    else if (TilemapInterface.I.BuildMenus != null)
                    {
                        TilemapInterface.I.BuildMenus.OpenBuildingInfoView(building);
                    }
                }
            }
        }
    }
}
