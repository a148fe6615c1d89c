/*
 * Drives the role, team, trump, memory and warehouse screens with typed click, type and show
 * commands, then checks both the printed screen and the static models. Every test starts at home
 * through GameSession.AtHome, so each player begins with the same stock: two roles, 1001 and 1002,
 * 10000 gold, 1000 soul, five of item 101 and three of item 102. The cost assertions subtract from
 * these numbers. Sort order and the open view carry over from one command to the next, so the
 * order of commands inside each Run matters.
 */
using Xunit;

public class RoleTests
{
    /// <summary>
    /// Command prefixes for the role info view and the trump list; callers append a button or child
    /// path to each.
    /// </summary>
    const string Info = "click MainScene/RoleInfoView/", Trumps = "click MainScene/TrumpListView/";
    /// <summary>
    /// Clicks the first cell of the role list, so which role opens depends on the list's current
    /// order; after BySpeed it is 1002.
    /// </summary>
    const string FirstRole = "click MainScene/RoleListView/GridListView/m_Content/CellPrefab(Clone)/OnCellClick";
    /// <summary>
    /// Clicks the first trump icon on the trump list's main page; the same path also serves picking
    /// in sell, decompose and helper modes and from the team editor.
    /// </summary>
    const string FirstTrump = Trumps + "TrumpPage/GridListView/m_Content/TrumpIconNew(Clone)/OnCellClick";

    /// <summary>
    /// The role list from home, sorted by speed up, closed and opened again (its new cells follow the
    /// saved order): role 1002 (speed 95) comes first.
    /// </summary>
    static string BySpeed(GameSession game)
    {
        // Tab7 picks speed as the first sort key and Tab0 the second. The returned text holds
        // everything the commands printed, which is mainly the final show of the reopened list.
        return game.Run("click MainScene/HomeView/OnClickRoleList", "click MainScene/RoleListView/SortBtn",
            "click MainScene/SortView/Sort1Type/Tab7", "click MainScene/SortView/Sort2Type/Tab0", "click MainScene/SortView/OnConfirm",
            "click MainScene/RoleListView/OnCloseClick", "click MainScene/HomeView/OnClickRoleList", "show");
    }

    [Fact]
    public void RolesSortOpenDetailsTakeANicknameAndTheHelper()
    {
        using (GameSession game = GameSession.AtHome("role1"))
        {
            string screen = BySpeed(game);
            // The sort label and the owned count of 2 out of 3 are read from the reopened list.
            Assert.Contains("SortText \"SpeedUp\"", screen);
            Assert.Contains("RoleCount \"2/3\"", screen);
            // Role 1002 (speed 95) listed before role 1001 (speed 100) shows that the ascending
            // speed sort was applied.
            Assert.True(screen.IndexOf("NameText \"1002\"") < screen.IndexOf("NameText \"1001\""));
            // With the sort applied, the first cell opens 1002, whose detail shows speed 95 and
            // the memory slot icons.
            screen = game.Run(FirstRole, "show");
            Assert.Contains("SpdCount \"95\"", screen);
            Assert.Contains("MemoryIcons2", screen);
            // NextRoleBtn steps to the other role, 1001 with speed 100. The nickname typed there
            // is stored on that role's model at once, with no confirm click.
            screen = game.Run(Info + "NextRoleBtn", "type MainScene/RoleInfoView/NickName Bob", "show");
            Assert.Contains("SpdCount \"100\"", screen);
            Assert.Contains("NickName [input \"Bob\"]", screen);
            Assert.Equal("Bob", RoleModel.Get("1001").nickname);
            // LastRoleBtn steps back to 1002, which carries no helper tag until HelperBtn makes it
            // the player's helper.
            Assert.DoesNotContain("HelperTagGo", game.Run(Info + "LastRoleBtn", "show"));
            Assert.Contains("HelperTagGo", game.Run(Info + "HelperBtn", "show"));
            Assert.Equal("1002", PlayerModel.I.helper_id);
        }
    }

    [Fact]
    public void TheNthRowOfTheRoleListOpensThatRole()
    {
        using (GameSession game = GameSession.AtHome("role3"))
        {
            // A [n] suffix on this path picks one of the cloned cells that share the name.
            string rows = "click MainScene/RoleListView/GridListView/m_Content/CellPrefab(Clone)";
            // Index 1 opens the role whose nickname field reads 1001.
            string screen = game.Run("click MainScene/HomeView/OnClickRoleList", rows + "[1]/OnCellClick", "show");
            Assert.Contains("RoleInfoView", screen);
            Assert.Contains("NickName [input \"1001\"]", screen);
            // With two roles owned, index 2 matches no active cell, so the command prints an error
            // and the info view, closed just before, stays closed.
            screen = game.Run(Info + "OnCloseClick", rows + "[2]/OnCellClick", "show");
            Assert.Contains("error: no active object at", screen);
            Assert.DoesNotContain("RoleInfoView", screen);
        }
    }

    [Fact]
    public void GrowthStepsSpendTheirCostAndRaiseTheRole()
    {
        using (GameSession game = GameSession.AtHome("role2"))
        {
            BySpeed(game);
            // MaxBtn and then OkBtn raise role 1002 to its level cap of 25. Soul falls from 1000
            // to 400, so the climb costs 600.
            string screen = game.Run(FirstRole, Info + "OnQiangHuaClick", "click MainScene/RoleStrengthenView/MaxBtn",
                "click MainScene/RoleStrengthenView/OkBtn", "show");
            RoleModel role = RoleModel.Get("1002");
            Assert.Equal(25, role.level);
            Assert.Equal(400, PlayerModel.I.soul);
            Assert.Contains("LevelText \"25/25\"", screen);
            Assert.Contains("Hun \"400\"", screen);
            // Evolving at the cap raises the star to 1 and lifts the cap from 25 to 45. It takes
            // 1000 gold (10000 to 9000) and two of item 101 (5 to 3).
            screen = game.Run("click MainScene/RoleStrengthenView/OnCloseClick", Info + "OnJinHuaClick",
                "click MainScene/RoleEvolutionView/OkBtn", "show");
            Assert.Equal(1, role.star);
            Assert.Contains("LevelText \"25/45\"", screen);
            Assert.Equal(9000, PlayerModel.I.gold);
            Assert.Equal(3, ItemModel.GetCount(101));
            // Break-through and awakening run back to back, each confirmed in its own view.
            // Together they cost 2500 gold (9000 to 6500) and one item 102 (3 to 2).
            game.Run("click MainScene/RoleEvolutionView/OnCloseClick", Info + "OnClickBrokeThrough", "click MainScene/RoleBreakView/OkBtn",
                "click MainScene/RoleBreakView/OnCloseClick", Info + "OnAwakeClick", "click MainScene/RoleAwakenView/OkBtn");
            Assert.Equal(1, role.broke);
            Assert.Equal(1, role.awakeLv);
            Assert.Equal(6500, PlayerModel.I.gold);
            Assert.Equal(2, ItemModel.GetCount(102));
            // Feeding the first gift item raises love to 10, and the button text reads item 201
            // with a count of 2.
            screen = game.Run("click MainScene/RoleAwakenView/OnCloseClick", Info + "OnSongLiClick", "click MainScene/RoleFeedView/Item0",
                "show");
            Assert.Contains("LoveText \"10/", screen);
            Assert.Contains("Item0 [button] \"201 2\"", screen);
            Assert.Equal(10, role.love);
        }
    }

    [Fact]
    public void NotEnoughSoulShowsTheShortageAndSpendsNothing()
    {
        using (GameSession game = GameSession.AtHome("role3"))
        {
            // Typing 5000 asks for more soul than the 1000 held, so OkBtn is refused.
            string screen = game.Run("click MainScene/HomeView/OnClickRoleList", FirstRole, Info + "OnQiangHuaClick",
                "type MainScene/RoleStrengthenView/SoulInput 5000", "click MainScene/RoleStrengthenView/OkBtn", "show");
            // The refusal prints its text id on screen, while soul stays at 1000 and the level
            // stays at 1.
            Assert.Contains("Text \"10200099\"", screen);
            Assert.Equal(1000, PlayerModel.I.soul);
            Assert.Contains("LevelText \"1/", screen);
        }
    }

    [Fact]
    public void EvolvingBelowTheLevelCapIsRefused()
    {
        using (GameSession game = GameSession.AtHome("role4"))
        {
            // The first role, still at level 1, is below its cap, so evolving is refused: the star
            // stays at 0 and no gold leaves the 10000.
            string screen = game.Run("click MainScene/HomeView/OnClickRoleList", FirstRole, Info + "OnJinHuaClick",
                "click MainScene/RoleEvolutionView/OkBtn", "show");
            Assert.Contains("Text \"10200018\"", screen);
            Assert.Contains("StarText \"0\"", screen);
            Assert.Equal(10000, PlayerModel.I.gold);
        }
    }

    [Fact]
    public void TeamsAreEditedAndOneIsPickedForBattle()
    {
        using (GameSession game = GameSession.AtHome("team1"))
        {
            // RightBtn moves the editor to team 2, and Role0 opens role select for the first slot,
            // which the first listed role fills. TrumpBtn followed by UseBtn sets the first trump
            // on that team.
            string screen = game.Run("click MainScene/HomeView/OnClickBianDui", "click MainScene/TeamEditView/RightBtn",
                "click MainScene/TeamEditView/Role0", "wait 1", "click MainScene/RoleSelectView/HTableView/m_Content/CellPrefab(Clone)/OnCellClick",
                "wait 1", "click MainScene/TeamEditView/TrumpBtn", FirstTrump, "click MainScene/TrumpInfoView/UseBtn", "show");
            Assert.Contains("TeamName \"2\"", screen);
            Assert.Contains("TrumpBtn [button] \"2003\"", screen);
            // Team 2 now holds exactly one role and the trump named 2003.
            Assert.Single(TeamModel.GetTeam(2).teamRoles);
            Assert.Equal("2003", TeamModel.GetTeam(2).teamTrumps[0].Config.trump_name);
            // The first event at map point 100101 leads to team choice, where one page to the
            // right shows team 2. The total power printed there must equal the model's value.
            screen = game.Run("click MainScene/CommonView/OnClickTanSuo", "click MainScene/QuestView/Point100101",
                "click MainScene/MapEventListView/Event10010101/OnCellClick",
                "click MainScene/TeamChooseView/OnClickPageRight", "show");
            Assert.Contains("TotalPower \"" + TeamModel.GetTeam(2).GetTotalPower() + "\"", screen);
            Assert.Contains("Roles0", screen);
            // Confirming records team 2 as the quest's team. The log check catches an exception
            // raised anywhere along the flow.
            game.Run("click MainScene/TeamChooseView/OnClickConfirm");
            Assert.Equal(2, QuestRequest.TeamId);
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }
    }

    /// <summary>In the trump list's batch sell (Tab1) or decompose (Tab2) mode, picks the first trump and confirms.</summary>
    static TrumpModel Gone(GameSession game, string tab)
    {
        // Snapshot taken before the batch action, so the removed trump can still be found
        // afterwards.
        var before = UserModel<TrumpModel, TrumpConfig>.List(true);
        // The TagHeader tab switches the list's mode and the first trump is marked. OnOkClick
        // opens the batch view, and its confirm sends the action.
        game.Run(Trumps + "TagHeader/" + tab, FirstTrump, Trumps + "TrumpPage/OnOkClick", "click MainScene/TrumpBatchView/OnClickConfirm");
        // Returns the first trump from before the batch whose id no longer resolves, or null if
        // none was removed.
        return before.Find(trump => TrumpModel.Get(trump.id) == null);
    }

    [Fact]
    public void TrumpsShowSellDecomposeAndServeAsHelpers()
    {
        using (GameSession game = GameSession.AtHome("trump1"))
        {
            // The first trump is 2003 with 700 HP.
            string screen = game.Run("click MainScene/HomeView/OnClickTrump", FirstTrump, "show");
            Assert.Contains("Name \"2003\"", screen);
            Assert.Contains("HpText \"700\"", screen);
            game.Run("click MainScene/TrumpInfoView/OnCloseClick");
            // Selling one leaves 2 of the 100 slots used. It adds the sell price for the trump's
            // rarity, taken from the game config, to the starting 10000 gold.
            TrumpModel sold = Gone(game, "Tab1");
            Assert.Contains("LimitCount \"2/100\"", game.Show());
            Assert.Equal(10000 + ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.TrumpSellGold, sold.Config.rarity), PlayerModel.I.gold);
            // Decomposing adds the count of the first decompose entry to the starting five of item
            // 101.
            TrumpModel broken = Gone(game, "Tab2");
            Assert.Equal(5 + broken.Config.Decompose[0].num, ItemModel.GetCount(101));
            // The trump left first in the list goes into the helper slot for its element. Slots
            // count from zero, so element 1 uses ElementTrumps0 and HelperTrumps[0].
            TrumpModel last = UserModel<TrumpModel, TrumpConfig>.List(true)[0];
            int element = last.Config.element;
            screen = game.Run(Trumps + "TagHeader/Tab3", Trumps + "HelperPage/ElementTrumps" + (element - 1) + "/OnCellClick", FirstTrump,
                "click MainScene/TrumpInfoView/UseBtn", "show");
            Assert.Contains("NameText \"" + last.Config.trump_name + "\"", screen);
            Assert.Same(last, PlayerModel.I.HelperTrumps[element - 1]);
            // MainElementBtn followed by UseBtn sets the main helper element to that trump's
            // element.
            game.Run(Trumps + "HelperPage/MainElementBtn", FirstTrump, "click MainScene/TrumpInfoView/UseBtn");
            Assert.Equal(element, PlayerModel.I.help_trumps_main);
        }
    }

    [Fact]
    public void MemoriesShowGoOnARoleAndUnlockTheNextForItsCost()
    {
        using (GameSession game = GameSession.AtHome("memory1"))
        {
            // From the favor page, the first memory slot opens MemoryView. Picking its first
            // memory equips 3001 on the role and closes the view.
            string screen = game.Run("click MainScene/HomeView/OnClickRoleList", FirstRole, Info + "FavoPageBtn",
                Info + "MemoryIcons0/OnCellClick", "click MainScene/MemoryView/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            Assert.DoesNotContain("MemoryView", screen);
            Assert.Contains("NameText \"3001\"", screen);
            MemoryModel memory = MemoryModel.Get(3001);
            Assert.NotNull(memory.Role);
            // The illustration screen counts one owned memory.
            screen = game.Run("click MainScene/CommonView/OnClickHome", "click MainScene/HomeView/OnClickIllustation", "show");
            Assert.Contains("MemoryCount \"1/", screen);
            // The full view of 3001 prices the next memory, 3002: 500 gold against the 10000 held
            // and one item 102 against the 3 held.
            screen = game.Run("click MainScene/MemoryView/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "click MainScene/MemoryInfoView/OnShowFull",
                "show");
            Assert.Contains("MemoryName \"3001\"", screen);
            Assert.Contains("CostText \"3002 gold 500/10000, 102 1/3\"", screen);
            // Activating unlocks 3002 and spends exactly that cost: gold goes from 10000 to 9500
            // and item 102 from 3 to 2.
            game.Run("click MainScene/MemoryFullView/ActiveBtn");
            Assert.NotNull(MemoryModel.Get(3002));
            Assert.Equal(9500, PlayerModel.I.gold);
            Assert.Equal(2, ItemModel.GetCount(102));
        }
    }

    [Fact]
    public void WarehouseTabsListItemsAndOpenTheirDetails()
    {
        using (GameSession game = GameSession.AtHome("item1"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickWareHouse", "show");
            Assert.Contains("Tab3 [button] \"Material\"", screen);
            // Tab3 is the material tab and lists item 102 with a count of 3.
            screen = game.Run("click MainScene/WareHouseListView/Tabs/Tab3", "show");
            Assert.Contains("NameText \"102\"", screen);
            Assert.Contains("CountText \"3\"", screen);
            // A material's detail lists where it can be found. Source0 points at map event
            // 10010101, and clicking it jumps to QuestView.
            screen = game.Run("click MainScene/WareHouseListView/GridListView/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            Assert.Contains("MaterialView", screen);
            Assert.Contains("Source0 [button] \"source_map_event 10010101\"", screen);
            screen = game.Run("click MainScene/MaterialView/Source0", "show");
            Assert.Contains("QuestView", screen);
            // The first cell of Tab5 opens the general item info view instead of MaterialView.
            screen = game.Run("click MainScene/CommonView/OnClickHome", "click MainScene/HomeView/OnClickWareHouse",
                "click MainScene/WareHouseListView/Tabs/Tab5", "click MainScene/WareHouseListView/GridListView/m_Content/CellPrefab(Clone)/OnCellClick",
                "show");
            Assert.Contains("CommonPropInfoView", screen);
        }
    }
}
