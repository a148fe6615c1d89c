/*
 * These tests cover exploration: the map and its event points, AP costs, repeated runs, the daily
 * boss, auto exploration and encounters. Fight runs a battle from the team choice through the
 * reward dialog and returns nothing; the caller must already be on the team choice. Explored
 * builds a player who has cleared both events of point 100101, which unlocks map 1002 and auto
 * exploration. Each test uses its own account, and some set AP, faith or the server clock through
 * game.Server.
 */
using Xunit;

public class QuestTests
{
    /// <summary>
    /// Slot is the go button of the first cell in the auto-exploration list. Every auto-quest step
    /// starts from it.
    /// </summary>
    const string Map = "click MainScene/QuestView/", Events = "click MainScene/MapEventListView/",
        Slot = "click MainScene/AutoQuestListView/Grid/m_Content/Cell0/OnClickGo";

    /// <summary>From the team choice: no helper, the battle, its result's exit and the reward dialog.</summary>
    static void Fight(GameSession game)
    {
        // The 60-step wait lets the battle end before the result view's quit button is clicked.
        game.Run("click MainScene/TeamChooseView/OnClickConfirm", "click MainScene/QuestHelperView/NoHelperBtn", "wait 60",
            "click BattleScene/BattleResultView/OnQuitClick", "click MainScene/AlertRewardView/BtnConfirm");
    }

    /// <summary>A new player clears both events of point 1-1 and is back on the map, now of map 1002.</summary>
    static GameSession Explored(string name)
    {
        GameSession game = GameSession.AtHome(name);
        // Event 10010102 opens only once 10010101 is cleared, so the two fights must run in this
        // order.
        game.Run("click MainScene/HomeView/OnClickTanSuo", Map + "Point100101", Events + "Event10010101/OnCellClick");
        Fight(game);
        game.Run(Map + "Point100101", Events + "Event10010102/OnCellClick");
        Fight(game);
        // Going back leaves the player on the exploration map, where the test continues.
        game.Run("click MainScene/CommonView/TopInfo/CommonTop/OnGoBackClick");
        return game;
    }

    [Fact]
    public void MapFromHomeShowsItsEventsAndInfoAndEntersOnceOrRepeated()
    {
        using (GameSession game = GameSession.AtHome("quest1"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickTanSuo", Map + "MapListBtn", "show");
            // The map list shows map 1001 as a button labelled with its id.
            Assert.Contains("Map1001 [button] \"1001\"", screen);
            screen = game.Run("click MainScene/MapView/Page/Page/Map1001", Map + "Point100101",
                Events + "Event10010101/OnInfoClick", "show");
            Assert.Contains("MapEventListView", screen);
            Assert.Contains("Event10010103", screen);
            // The info view gives this event's cost as 5 AP.
            Assert.Contains("Cost \"5\"", screen);
            screen = game.Run("click MainScene/MapEventInfoView/OnCloseClick", Events + "Event10010101/OnCellClick", "show");
            Assert.Contains("TotalPower", screen);
            Assert.Equal(10010101, QuestRequest.BattleEventId);
            // A RepeatBattle of -1 marks the first entry as a single run.
            Assert.Equal(-1, BattleHelper.RepeatBattle);
            Fight(game);

            // Cleared: entering again offers one run or runs in a row, as many as the AP pays for.
            int runs = PlayerModel.I.ap / 5;
            screen = game.Run(Map + "Point100101", Events + "Event10010101/OnCellClick",
                "click MainScene/MapEventInfoEnterView/OnRepeatClick", "show");
            Assert.Contains("CountText \"" + runs + "\"", screen);
            Assert.Contains("CostText \"" + runs * 5 + "\"", screen);
            // The minus button lowers the count by one, and RepeatBattle takes that value before
            // the team choice opens.
            screen = game.Run("click MainScene/RepeatAskView/MinusBtn", "click MainScene/RepeatAskView/OkBtn", "show");
            Assert.Equal(runs - 1, BattleHelper.RepeatBattle);
            Assert.Contains("TeamChooseView", screen);
        }
    }

    [Fact]
    public void LockedEventAndMapOpenOnceThePreviousEventIsCleared()
    {
        using (GameSession game = GameSession.AtHome("quest2"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickTanSuo", Map + "MapListBtn", "show");
            // A new player's map list doesn't show map 1002. Point 100101 lists only its first
            // event, with no arrow to a next map.
            Assert.DoesNotContain("Map1002", screen);
            screen = game.Run("click MainScene/MapView/Page/Page/Map1001", Map + "Point100101", "show");
            Assert.Contains("Event10010101", screen);
            Assert.DoesNotContain("Event10010102", screen);
            Assert.DoesNotContain("RightBtn", screen);
        }
        using (var game = Explored("quest3"))
        {
            string screen = game.Run(Map + "MapListBtn", "show");
            Assert.Contains("Map1002 [button]", screen);
            // From map 1002, the left arrow goes back to 1001 and the right arrow returns to 1002.
            // Neither arrow exists until the previous event is cleared.
            screen = game.Run("click MainScene/MapView/Page/Page/Map1002", Map + "LeftBtn", "show");
            Assert.Contains("MapName \"1001\"", screen);
            Assert.Contains("RightBtn [button]", screen);
            Assert.Contains("MapName \"1002\"", game.Run(Map + "RightBtn", "show"));
        }
    }

    [Fact]
    public void NotEnoughApOpensTheEnergyTipInsteadOfTheTeamChoice()
    {
        using (GameSession game = GameSession.AtHome("quest4"))
        {
            // The server sets this account's AP to 3 and its faith to 300. The check at the next
            // assert shows the client sees AP 3 after the wait.
            game.Server.SetApAndFaith("quest4", 3, 300);
            string screen = game.Run("wait 300", "click MainScene/HomeView/OnClickTanSuo", Map + "Point100101",
                Events + "Event10010101/OnCellClick", "show");
            Assert.Equal(3, PlayerModel.I.ap);
            // 3 AP is below the event's cost of 5, so the energy tip opens instead of the team
            // choice.
            Assert.Contains("EnergyTipView", screen);
            Assert.DoesNotContain("TeamChooseView", screen);
        }
    }

    [Fact]
    public void DailyBossShowsItsRunsLeftAndARunCounts()
    {
        using (GameSession game = GameSession.AtHome("quest5"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickTanSuo", Map + "Point100101",
                Events + "Event10010103/OnCellClick", "show");
            // A fresh account has 3 daily-boss runs both held and left.
            Assert.Contains("haveCount \"3\"", screen);
            Assert.Contains("count \"3\"", screen);
            screen = game.Run("click MainScene/DailyBossView/OnOkClick", "show");
            Assert.Contains("TeamChooseView", screen);
            Assert.Equal(10010103, QuestRequest.BattleEventId);
            Fight(game);
            screen = game.Run(Map + "Point100101", Events + "Event10010103/OnCellClick", "show");
            // One finished run lowers the count to 2.
            Assert.Contains("count \"2\"", screen);

            // The runs used up, OK shows the limit instead of the team choice.
            for (int run = 0; run < 2; run++)
            {
                game.Run("click MainScene/DailyBossView/OnOkClick");
                Fight(game);
                game.Run(Map + "Point100101", Events + "Event10010103/OnCellClick");
            }
            screen = game.Run("show");
            Assert.Contains("count \"0\"", screen);
            screen = game.Run("click MainScene/DailyBossView/OnOkClick", "show");
            Assert.DoesNotContain("TeamChooseView", screen);
            // With no runs left, OK shows this message instead of opening the team choice.
            Assert.Contains("Text \"10200044\"", screen);
        }
    }

    [Fact]
    public void AutoExplorationStartsCountsDownAndIsCancelledSkippedOrFinished()
    {
        using (GameSession game = Explored("quest6"))
        {
            // start picks point 100101, role 1001 and the first time option, then presses start.
            string[] start = { Slot, "click MainScene/CanAutoQuestView/Point100101", "click MainScene/CanAutoQuestView/Role1001",
                "click MainScene/CanAutoQuestView/Time0", "click MainScene/CanAutoQuestView/StartBtn" };
            string screen = game.Run(Map + "AutoQuestBtn", "show");
            // Before any auto quest runs, the list shows NoTip and LockGo.
            Assert.Contains("NoTip", screen);
            Assert.Contains("LockGo", screen);
            game.Run(start);
            // Running auto quests are keyed by point id, here 100101, and record the chosen role.
            Assert.Equal("1001", AutoQuestModel.AutoQuestDict[100101].role_id);
            screen = game.Run(Slot, "show");
            // Time option 0 lasts one hour, and skipping it costs 10 faith.
            Assert.Contains("RestTime \"1:00:00\"", screen);
            Assert.Contains("SkipCost \"10\"", screen);

            game.Run("click MainScene/AutoQuestOverView/CancelBtn");
            // Cancelling removes the run without any reward.
            Assert.Empty(AutoQuestModel.AutoQuestDict);

            long faith = PlayerModel.I.faith_free, gold = PlayerModel.I.gold;
            game.Run(start);
            screen = game.Run(Slot, "click MainScene/AutoQuestOverView/SkipBtn", "click MainScene/AlertRewardView/BtnYes", "show");
            Assert.Empty(AutoQuestModel.AutoQuestDict);
            // Skipping pays the 10 faith and gives the run's 200 gold at once. The result view
            // lists it as "gold x200".
            Assert.Equal(faith - 10, PlayerModel.I.faith_free);
            Assert.Equal(gold + 200, PlayerModel.I.gold);
            Assert.Contains("AutoQuestResultView", screen);
            Assert.Contains("Item0 \"gold x200\"", screen);

            game.Run("click MainScene/AutoQuestResultView/OnCloseClick");
            game.Run(start);
            // Moving the server clock on by 3600 seconds ends the one-hour run. Opening the slot
            // then collects it, bringing gold to +400: 200 from the skipped run plus 200 from this
            // one.
            game.Server.PassTime(3600);
            screen = game.Run("wait 300", Slot, "show");
            Assert.Empty(AutoQuestModel.AutoQuestDict);
            Assert.Equal(gold + 400, PlayerModel.I.gold);
            Assert.Contains("Item0 \"gold x200\"", screen);
        }
    }

    [Fact]
    public void SkipNeedsTheFaithAndFinishingEarlyIsRefused()
    {
        using (GameSession game = Explored("quest7"))
        {
            game.Run(Map + "AutoQuestBtn", Slot, "click MainScene/CanAutoQuestView/Point100101",
                "click MainScene/CanAutoQuestView/Role1001", "click MainScene/CanAutoQuestView/Time0",
                "click MainScene/CanAutoQuestView/StartBtn");
            string screen = game.Run(Slot, "show");
            Assert.Contains("SkipBtn [button]", screen);
            // While time remains only skipping is offered; there is no finish button.
            Assert.DoesNotContain("FinishBtn", screen);

            // With faith set to 5, below the skip cost of 10, the skip is refused. The run stays
            // and faith is unchanged.
            game.Server.SetApAndFaith("quest7", 60, 5);
            game.Run("wait 300", "click MainScene/AutoQuestOverView/SkipBtn", "click MainScene/AlertRewardView/BtnYes");
            Assert.True(AutoQuestModel.AutoQuestDict.ContainsKey(100101));
            Assert.Equal(5, PlayerModel.I.faith_free);
        }
    }

    [Fact]
    public void EncounterAfterABattleShowsItsButtonAndLeadsToTheTeamChoice()
    {
        using (GameSession game = GameSession.AtHome("quest8"))
        {
            string screen = game.Run("click MainScene/HomeView/OnClickTanSuo", "show");
            Assert.DoesNotContain("EncounterBtn", screen);
            game.Run(Map + "Point100101", Events + "Event10010101/OnCellClick");
            Fight(game);
            // Winning the first quest battle sets up encounter 1, and the map then shows its
            // button labelled 1.
            Assert.Equal(1, PlayerModel.I.encounter.event_id);
            screen = game.Run("show");
            Assert.Contains("EncounterBtn [button] \"1\"", screen);
            screen = game.Run(Map + "EncounterBtn", "show");
            Assert.Contains("TeamChooseView", screen);
            // The team choice opened from the encounter button marks the battle as an
            // EncounterBattle.
            Assert.Equal(BattleHelper.BattleType.EncounterBattle, BattleHelper.Type);
        }
    }
}
