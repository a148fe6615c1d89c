/*
 * Drives the game through scripted UI commands in a GameSession, such as clicks, typing and waits.
 * The text each run returns is searched for view and field names, and the static models are
 * checked alongside it. Enter and Login bring a session to the home screen and close the reward
 * popups that may cover it, and BuildAll and Items wrap steps several tests repeat. A test that
 * spans sessions starts one GameServer, so an account made in one session is still there in the
 * next. It edits that account's data between sessions with SetTeamRoles or SetRoleStar and stops
 * the server as its last step.
 */
using Xunit;

/// <summary>
/// The town (buildings, prosperity, name, stationed roles, a friend's town, ranks, the visit rewards), cooking,
/// combining in the workshop and the boudoir.
/// </summary>
public class TownTests
{
    /// <summary>
    /// Prefix for controls of the town view, joined to a control name as in Town + "BuildBtn".
    /// </summary>
    const string Town = "TownScene/TownView/";

    /// <summary>Registers and closes what the home screen opens over itself on a first login.</summary>
    static void Enter(GameSession game, string account, string name)
    {
        string home = game.RegisterAndEnter(account, "pw", name);
        // Both popups are looked up in the same home text, so the helper works whether the first
        // login shows neither, one or both of them.
        if (home.Contains("AlertRewardView")) game.Run("click MainScene/AlertRewardView/BtnConfirm");
        if (home.Contains("LoginRewardView")) game.Run("click MainScene/LoginRewardView/OnCloseClick");
    }

    /// <summary>Signs in an account made before (the login view to home).</summary>
    static void Login(GameSession game, string account)
    {
        // Needs an account registered earlier on the same server with the password "pw" that Enter
        // uses; the final "show" returns the home screen, which is checked for the same popups.
        string home = game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput " + account,
            "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn", "show");
        if (home.Contains("AlertRewardView")) game.Run("click MainScene/AlertRewardView/BtnConfirm");
        if (home.Contains("LoginRewardView")) game.Run("click MainScene/LoginRewardView/OnCloseClick");
    }

    /// <summary>From home: the town, then each building of the build list (its first row, as many times).</summary>
    static string BuildAll(GameSession game, int count)
    {
        game.Run("click MainScene/HomeView/OnClickVELDEBEX", "click " + Town + "BuildBtn");
        // Always taps row 0, so each pass builds whatever entry is first in the list at that
        // moment.
        for (int i = 0; i < count; i++)
        {
            game.Run("click TownScene/BuildingView/BuildingRow0/Btn");
        }
        // Returns the town view after the list closes, so callers can look for the new buildings
        // in it.
        return game.Run("click TownScene/BuildingView/OnCloseClick", "show");
    }

    static long Items(int id)
    {
        // Reads the count straight from ItemModel rather than from any view.
        return ItemModel.GetCount(id);
    }

    [Fact]
    public void OwnTownBuildsLevelsUpAndIsRenamed()
    {
        using (var game = new GameSession())
        {
            Enter(game, "tina", "Tina");
            string town = game.Run("click MainScene/HomeView/OnClickVELDEBEX", "show");
            Assert.Contains("Prosperity \"10\"", town);
            Assert.Contains("Title \"121001\"", town);
            string list = game.Run("click " + Town + "BuildBtn", "show");
            Assert.Contains("Title \"121003\"", list);
            Assert.Contains("Title \"121006\"", list);

            // Builds the first entry of the list, then taps the town's second building row to
            // level it up; 121003 reaches level 2 and prosperity goes from 10 to 20.
            town = game.Run("click TownScene/BuildingView/BuildingRow0/Btn", "click TownScene/BuildingView/OnCloseClick",
                "click " + Town + "BuildingRow1/Btn", "show");
            Assert.Contains("Info \"Lv.2 next:gold 1500\"", town);
            Assert.Contains("Prosperity \"20\"", town);
            Assert.Equal(2, BuildingModel.GetFromConfigId(121003).level);
            Assert.Equal(0, Items(1501));
            // Start gold minus two charges: 10000 - 500 - 1000 = 8500.
            Assert.Equal(10000 - 500 - 1000, PlayerModel.I.gold);

            // The first "show" lets the rename view open before its input is typed into; the new
            // name is then checked both in the view and in TownModel.
            town = game.Run("click " + Town + "RenameBtn", "show", "type TownScene/ModifyTownNameView/NameInput Tinaton",
                "click TownScene/ModifyTownNameView/OnModifyTownNameClick", "show");
            Assert.Contains("Title \"10101020\"", town);
            Assert.Contains("TownName \"Tinaton\"", town);
            Assert.Equal("Tinaton", TownModel.User.town_name);
            // The log is scanned as well, so an exception that is logged without breaking the flow
            // still fails the test.
            Assert.DoesNotContain("Exception", game.Log.ToString());
        }
    }

    [Fact]
    public void BuildListEmptiesAndTopLevelStops()
    {
        using (var game = new GameSession())
        {
            Enter(game, "ugo", "Ugo");
            string town = BuildAll(game, 2);
            Assert.Contains("build_121006(Clone)", town);
            // Splitting at "BuildingView" keeps only the text after that view's first mention, so
            // the town's own BuildingRow entries earlier in the text don't count.
            Assert.DoesNotContain("BuildingRow", game.Run("click " + Town + "BuildBtn", "show").Split("BuildingView")[1]);
            game.Run("click TownScene/BuildingView/OnCloseClick", "click " + Town + "BuildingRow0/Btn");
            // A new building starts at level 1 and each tap adds one, so two taps reach level 3,
            // where the info shows "max" and the level stays at 3.
            town = game.Run("click " + Town + "BuildingRow0/Btn", "show");
            Assert.Contains("Info \"Lv.3 max\"", town);
            Assert.Equal(3, BuildingModel.GetFromConfigId(121001).level);
            // The town's own level (town_lvup rows 1-3: gold 1000, 2000, 3000): level 4 is the top.
            town = game.Run("click " + Town + "LevelUpBtn", "show");
            Assert.Contains("TownLevel \"Lv.2 next:gold 2000\"", town);
            town = game.Run("click " + Town + "LevelUpBtn", "click " + Town + "LevelUpBtn", "show");
            Assert.Contains("TownLevel \"Lv.4\"", town);
            // At the top level the button is gone from the view, not just disabled.
            Assert.DoesNotContain("LevelUpBtn", town);
            Assert.Equal(4, TownModel.User.level);
            // Zero gold means the two builds, the building level-ups and the three town level-ups
            // used up the whole starting amount.
            Assert.Equal(0, PlayerModel.I.gold);
        }
    }

    [Fact]
    public void RoleLeavesItsTeamToBeStationedAndIsUnstationed()
    {
        // One server serves every session of this test, so vera's account and the team edits below
        // carry across sessions.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            // Both roles are in team 1 at first: the town refuses them (the player is asked to pick again).
            Enter(game, "vera", "Vera");
            // Opens the first stationing slot, waits a second for the role list to appear, then
            // picks its first role.
            string refused = game.Run("click MainScene/HomeView/OnClickVELDEBEX", "click " + Town + "RoleBtn",
                "click TownScene/VELDEBEXRoleEffectView/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "wait 1",
                "click TownScene/RoleSelectView/HTableView/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            Assert.Contains("MsgText \"10102025\"", refused);
            Assert.Empty(TownModel.User.roleEffectlist);
        }
        // Between sessions the server puts 1001 alone in team 1 and 1002 in team 2, and the same
        // steps are repeated on login.
        server.SetTeamRoles("vera", 1, 1001);
        server.SetTeamRoles("vera", 2, 1002);
        using (var game = new GameSession(null, server))
        {
            Login(game, "vera");
            game.Run("click MainScene/HomeView/OnClickVELDEBEX", "click " + Town + "RoleBtn",
                "click TownScene/VELDEBEXRoleEffectView/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "wait 1",
                "click TownScene/RoleSelectView/HTableView/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            // This time a confirm dialog comes up; saying yes stations 1002 and takes it out of
            // team 2.
            string slots = game.Run("click TownScene/AlertView/BtnYes", "show");
            Assert.Equal("1002", TownModel.User.roleEffectlist[0].id);
            // Team slots may be null, so the predicate checks for null before reading id.
            Assert.DoesNotContain(TeamModel.GetTeam(2).teamRoles, r => r != null && r.id == "1002");
            Assert.Contains("RoleName \"1002\"", slots);

            // Picking the stationed role again takes it out (a fresh view: its first cell is the first slot again).
            game.Run("click TownScene/VELDEBEXRoleEffectView/OnCloseClick", "click " + Town + "RoleBtn",
                "click TownScene/VELDEBEXRoleEffectView/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "wait 1",
                "click TownScene/RoleSelectView/HTableView/m_Content/CellPrefab(Clone)/OnCellClick");
            Assert.Empty(TownModel.User.roleEffectlist);
        }
        server.Stop();
    }

    [Fact]
    public void FriendTownFromTheRankGivesVisitRewardsAndTheOwnerFriendly()
    {
        // Bob's session builds one building and renames his town, so cleo can later see that town
        // through the rank list.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            Enter(game, "bob", "Bob");
            BuildAll(game, 1);
            game.Run("click " + Town + "RenameBtn", "type TownScene/ModifyTownNameView/NameInput Bobton",
                "click TownScene/ModifyTownNameView/OnModifyTownNameClick");
        }
        using (var game = new GameSession(null, server))
        {
            Enter(game, "cleo", "Cleo");
            string ranks = game.Run("click MainScene/HomeView/OnClickVELDEBEX", "click " + Town + "RankBtn", "show");
            Assert.Contains("VELDEBEXRoleNameText \"Bob\"", ranks);
            Assert.Contains("VELDEBEXNameText \"15\"", ranks);
            // Bob shows in the first tab but not in the second one.
            string friends = game.Run("click TownScene/VELDEBEXProsperityRankView/TabControl/Tab1", "show");
            Assert.DoesNotContain("\"Bob\"", friends);

            // Opening the first cell of the first tab shows Bob's town as read-only, with his
            // name, his building and no rename button.
            string town = game.Run("click TownScene/VELDEBEXProsperityRankView/TabControl/Tab0",
                "click TownScene/VELDEBEXProsperityRankView/ListController/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            Assert.Contains("TownName \"Bobton\"", town);
            Assert.Contains("Owner \"Bob\"", town);
            Assert.Contains("Title \"121003\"", town);
            Assert.DoesNotContain("RenameBtn", town);
            // The visit itself pays out: gold 10000 + 100 and one more of item 101 on top of the
            // starting 5.
            Assert.Equal(10000 + 100, PlayerModel.I.gold);
            Assert.Equal(5 + 1, Items(101));
            string rewards = game.Run("click " + Town + "RewardBtn", "show");
            Assert.Contains("RewardCountText \"x100\"", rewards);

            // Going back returns to cleo's own town, and the unchanged gold shows that leaving
            // pays nothing more.
            town = game.Run("click TownScene/VELDEBEXTownRewardListView/OnCloseClick",
                "click TownScene/CommonView/TopInfo/CommonTop/OnGoBackClick", "show");
            Assert.Contains("Owner \"Cleo\"", town);
            Assert.DoesNotContain("Title \"121003\"", town);
            Assert.Equal(10000 + 100, PlayerModel.I.gold);
        }
        using (var game = new GameSession(null, server))
        {
            Login(game, "bob");
            string town = game.Run("click MainScene/HomeView/OnClickVELDEBEX", "show");
            // The visit left Bob a friendly count of 5, shown in the town view and held in
            // PlayerModel.
            Assert.Contains("CountText \"5\"", town);
            Assert.Equal(5, PlayerModel.I.friendly);
        }
        server.Stop();
    }

    [Fact]
    public void CookingTakesTheIngredientsAndRecordsTheDish()
    {
        using (var game = new GameSession())
        {
            Enter(game, "dora", "Dora");
            // The second recipe gives one 1522, uses up 1512, and afterwards CookModel.IsCooked
            // returns true for 1502 with that ingredient list.
            string cook = game.Run("click MainScene/HomeView/OnClickCook", "click MainScene/CookingView/RecipeRow1/Btn", "show");
            Assert.Contains("Title \"* 1522 x1\"", cook);
            Assert.Equal(1, Items(1522));
            Assert.Equal(0, Items(1512));
            Assert.True(CookModel.IsCooked(1502, new System.Collections.Generic.List<int> { 1511, 202, 1512 }));
            // Without 1512 the second recipe can't be cooked; the first one, until 1511 runs out.
            cook = game.Run("click MainScene/CookingView/RecipeRow0/Btn", "click MainScene/CookingView/RecipeRow0/Btn", "show");
            // Two taps of the first recipe give two 1521 and leave 1511 and 202 at 0.
            Assert.Equal(2, Items(1521));
            Assert.Contains("Info \"1511 0, 202 0\"", cook);
            // The text between CookingView and CommonView still has no button, so no recipe can be
            // cooked any more.
            Assert.DoesNotContain("Btn [button]", cook.Split("CookingView")[1].Split("CommonView")[0]);
        }
    }

    [Fact]
    public void WorkshopCombinesWhatItsLevelAllows()
    {
        using (var game = new GameSession())
        {
            Enter(game, "eli", "Eli");
            string merge = game.Run("click MainScene/HomeView/OnClickMerge", "show");
            // Before any building exists the workshop lists no recipes.
            Assert.DoesNotContain("RecipeRow", merge);
            game.Run("click MainScene/BuildingMergeView/OnCloseClick");
            BuildAll(game, 1);
            merge = game.Run("click TownScene/CommonView/TopInfo/CommonTop/OnGoHomeClick", "click MainScene/HomeView/OnClickMerge",
                "click MainScene/BuildingMergeView/RecipeRow0/Btn", "show");
            Assert.Equal(1, Items(1531));
            Assert.Equal(5 - 2, Items(101));
            // Start gold minus the build and the combine: 10000 - 500 - 500 = 9000.
            Assert.Equal(10000 - 500 - 500, PlayerModel.I.gold);
            // The first number of each pair matches what is held now, such as 1531 at 1 and gold
            // at 9000.
            Assert.Contains("Info \"1531 1/2, 102 3/1, gold 9000/1000\"", merge);
            // The text after RecipeRow1, up to CommonView, has no button, so that row can't be
            // combined.
            Assert.DoesNotContain("Btn [button]", merge.Split("RecipeRow1")[1].Split("CommonView")[0]);
        }
    }

    [Fact]
    public void BoudoirVisitScoresTheTapsThenItsCooldownIsBoughtOff()
    {
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            Enter(game, "gina", "Gina");
            // Two buildings are built first, and the server then sets role 1001 to star 1 before
            // the next login.
            BuildAll(game, 2);
        }
        server.SetRoleStar("gina", 1001, 1);
        using (var game = new GameSession(null, server))
        {
            Login(game, "gina");
            string room = game.Run("click MainScene/HomeView/OnClickBoudoir", "wait 1", "show");
            // The split keeps the text after RoleSelectView, where role 1001 must be listed.
            Assert.Contains("NameText \"1001\"", room.Split("RoleSelectView")[1]);
            // The role's awakening needs no exp yet: the game asks before it starts. One flower is tapped at its peak.
            game.Run("click MainScene/BoudoirView/StartBtnClick", "click MainScene/AlertView/BtnYes", "wait 2.5",
                "click MainScene/BoudoirView/flower/OnClick");
            // Fifty seconds gives the round time to end and bring up the result: the single tap
            // scores 300, which gives grade C and 30 awake exp, stored on the role.
            string result = game.Run("wait 50", "show");
            Assert.Contains("Score \"300\"", result);
            Assert.Contains("Grade \"C\"", result);
            Assert.Contains("AwakeExp \"+30\"", result);
            Assert.Equal(30, RoleModel.Get("1001").awakeExp);

            room = game.Run("click MainScene/BoudoirResultView/OkBtn", "wait 1", "show");
            // The pattern accepts 1:00:00 or 0:59:xx, because a second may pass before the view is
            // shown.
            Assert.Matches("cdText \"(1:00:00|0:59:..)\"", room);
            // Starting during the cooldown offers to buy it off, showing 60 as the cost.
            string reset = game.Run("click MainScene/BoudoirView/StartBtnClick", "show");
            Assert.Contains("Used \"60\"", reset);
            room = game.Run("click MainScene/AlertRewardView/BtnYes", "show");
            Assert.DoesNotContain("cdText", room);
            // After confirming, the cooldown text is gone and faith_free has dropped by 60, from
            // 300 to 240.
            Assert.Equal(300 - 60, PlayerModel.I.faith_free);
        }
        // Stops the server once every session of this test has closed.
        server.Stop();
    }
}
