/*
 * These tests drive the client through its three home-banner events and the raid boss, using
 * GameSession scripts. Those scripts are made of "click" paths, "type" inputs, "wait" steps and
 * "show", which gives a text dump of the screen. Each test checks both that dump and the client's
 * static models after the script. Every test logs in under its own account name, so no test sees
 * another's progress. The raid test starts one server of its own and shares it between two
 * sessions, so the second player finds the boss the first one found.
 */
using System.IO;
using Xunit;

public class EventTests
{
    /// <summary>
    /// These are prefixes for click commands; each is completed with a child path or button name,
    /// such as Banner + "Page/Page", which opens the banner page now shown.
    /// </summary>
    const string Home = "click MainScene/HomeView/", Banner = "click MainScene/HomeView/OperateActivityUI/",
        BossAct = "click MainScene/BossActivityEntryView/", World = "click MainScene/WorldBossActInfoView/",
        Collect = "click MainScene/CollectActInfoView/", Raids = "click MainScene/MultyBossView/";

    /// <summary>
    /// The server reads its config from Resources/Config beside the test binaries. Only the raid
    /// test calls this, because it needs one server that outlives a single session.
    /// </summary>
    static GameServer NewServer()
    {
        return GameServer.Start(0, Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
    }

    /// <summary>From the team choice: no helper, the battle to its end, then the end screen's button.</summary>
    static string Fight(GameSession game, string end)
    {
        // The "show" after the wait captures the battle's end screen before `end` runs. Callers
        // read the returned dump as the screen after `end`, so passing "show" as `end` leaves the
        // finish view on screen, as the raid test does at its second fight.
        return game.Run("click MainScene/TeamChooseView/OnClickConfirm", "click MainScene/QuestHelperView/NoHelperBtn", "wait 100",
            "show", end, "show");
    }

    [Fact]
    public void HomeBannersShowTheRunningEventsAndOpenThem()
    {
        using (var game = GameSession.AtHome("ev1"))
        {
            Assert.Contains("OperateActivityUI", game.Show());
            var acts = ModelMgr.GetInstance().GetModel<OperateActivityData>();
            // Activities 1401, 1402 and 1403 are set up as the Boss, WorldBoss and Collect types.
            // The banner pages follow that order, and the rest of the test walks it.
            Assert.Equal(OperateActivityData.ActType.Boss, (OperateActivityData.ActType)acts.GetActivityById(1401).type);
            Assert.Equal(OperateActivityData.ActType.WorldBoss, (OperateActivityData.ActType)acts.GetActivityById(1402).type);
            Assert.Equal(OperateActivityData.ActType.Collect, (OperateActivityData.ActType)acts.GetActivityById(1403).type);
            string screen = game.Run(Banner + "Page/Page", "show");
            Assert.Contains("BossActivityEntryView", screen);
            Assert.Contains("TitleText \"1401\"", screen);
            // Each step closes the view just opened and moves the banner one page right. The
            // second page is the world boss, whose HP text shows 20000 of 20000 before anyone has
            // fought it.
            screen = game.Run(BossAct + "OnCloseClick", Banner + "OnClickRightBtn", Banner + "Page/Page", "show");
            Assert.Contains("hpText \"20000 20000\"", screen);
            screen = game.Run(World + "OnCloseClick", Banner + "OnClickRightBtn", Banner + "Page/Page", "show");
            Assert.Contains("CollectActInfoView", screen);
            // currAct follows the last banner opened, so after two right steps it is activity
            // 1403.
            Assert.Equal(1403, acts.currAct.act_id);
        }
    }

    [Fact]
    public void BossActivityFloorFallsThenRanksRewardsAndReset()
    {
        using (var game = GameSession.AtHome("ev2"))
        {
            long gold = PlayerModel.I.gold;
            string screen = game.Run(Banner + "Page/Page", "show");
            // A fresh account starts on floor 1 of 1, with the floor's boss at 1500 of 1500.
            Assert.Contains("FloorText \"1/1\"", screen);
            Assert.Contains("Info \"1500/1500\"", screen);
            game.Run(BossAct + "FightBtn");
            // Quitting from the result view returns to the boss activity view, where the rank
            // button is pressed next.
            Fight(game, "click BattleScene/BattleResultView/OnQuitClick");
            screen = game.Run(BossAct + "WorldRankBtn", "show");
            // One won fight moves both numbers of the floor text from 1/1 to 2/2.
            Assert.Contains("FloorText \"2/2\"", screen);
            Assert.Contains("Title \"4003 Lv.4\"", screen);
            // This account's rank row reads "1 ev2", so it holds first place.
            Assert.Contains("Title \"1 ev2\"", screen);
            // The single win paid exactly 300 gold. The gold was read before the first click, so
            // nothing else in the script may change it.
            Assert.Equal(gold + 300, PlayerModel.I.gold);
            screen = game.Run(BossAct + "RankRewardBtn", "show");
            Assert.Contains("Title \"2-10\"", screen);
            // Reset sends the current floor back to 1 while the second number stays 2, as both the
            // text and the model's curFloor confirm.
            screen = game.Run("click MainScene/RankRewardView/CloseBtn", BossAct + "ResetBtn", "show");
            Assert.Contains("FloorText \"1/2\"", screen);
            Assert.Equal(1, BossActivityModel.currModel.curFloor);
        }
    }

    [Fact]
    public void WorldBossTakesEachFightsDamageAndRanksIt()
    {
        using (var game = GameSession.AtHome("ev3"))
        {
            string screen = game.Run(Banner + "OnClickRightBtn", Banner + "Page/Page", World + "OnRankBtnClick", "show");
            // Before any fight the rank view shows its no-rank text and builds no rank cells.
            Assert.Contains("NoRankText \"11900021\"", screen);
            Assert.DoesNotContain("WorldBossActRankCell(Clone)", screen);
            game.Run("click MainScene/WorldBossActRankView/OnCloseClick", World + "OnFightBtnClick");
            screen = Fight(game, "click BattleScene/WorldBossFinishedView/OnOkClick");
            WorldBossActInfo info = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().CacheWorldBossActInfo;
            Assert.True(info.self_hurt > 0);
            // This is the only player on this boss, so the total damage equals this player's own
            // damage after one fight.
            Assert.Equal(info.self_hurt, info.total_hurt);
            Assert.Equal(1, info.world_fight_count);
            // The expected HP text is built from the model's leftBlood rather than a fixed number,
            // because the damage dealt by a battle is not fixed.
            Assert.Contains("hpText \"" + info.leftBlood + " 20000\"", screen);
            // Tab1 switches the rank view to the list that now holds this player's cell, showing
            // the same self_hurt value.
            screen = game.Run(World + "OnRankBtnClick", "click MainScene/WorldBossActRankView/TabControl/Tab1", "show");
            Assert.Contains("WorldBossActRankCell(Clone)", screen);
            Assert.Contains("RankContentText \"" + info.self_hurt + "\"", screen);
            screen = game.Run("click MainScene/WorldBossActRankView/OnRankRewardClick", "show");
            Assert.Contains("Title \"4-10\"", screen);
        }
    }

    [Fact]
    public void CollectHandsInItemsTakesEachReachedTierOnceAndRanks()
    {
        using (var game = GameSession.AtHome("ev4"))
        {
            // Pressing left from the first banner page reaches the Collect activity, so the pager
            // wraps from 1401 round to 1403.
            game.Run(Banner + "OnClickLeftBtn", Banner + "Page/Page", Collect + "TableView/m_Content/CollectActInfoCell(Clone)/CollectBtn");
            // The four right-arrow clicks raise the hand-in count to 5 before confirming. This is
            // the first of three hand-ins, and item 301 goes 10 → 5 → 2 → 0 across them.
            string screen = game.Run("click MainScene/CollectConfirmView/OnRightClick", "click MainScene/CollectConfirmView/OnRightClick",
                "click MainScene/CollectConfirmView/OnRightClick", "click MainScene/CollectConfirmView/OnRightClick",
                "click MainScene/CollectConfirmView/OnConfirmClick", "show");
            Assert.Contains("SelfText \"5\"", screen);
            Assert.Equal(5, ItemModel.GetCount(301));
            CollectActData data = ModelMgr.GetInstance().GetModel<CollectActDataModel>().CacheCollectActData;
            Assert.Equal(1, data.global_level);
            // Five items gave 50 exp, so each item is worth 10 exp here.
            Assert.Equal(50, data.self_total_exp);

            long gold = PlayerModel.I.gold;
            const string Tier1 = "click MainScene/CollectActRewardView/TableView/m_Content/CollectActRewardCell(Clone)/OnGatherClick";
            // Tier1 is the gather button of the first reward cell. Gathering it pays 500 gold, and
            // the reward list view shows the same amount as "x500".
            screen = game.Run(Collect + "OnCollectRewardBtnClick", Tier1, "show");
            Assert.Contains("Info \"x500\"", screen);
            Assert.Equal(gold + 500, PlayerModel.I.gold);
            // data was fetched once at the top of the test. This check relies on the model
            // updating that same object when the tier is taken.
            Assert.Contains(1, data.reward);
            // A second gather of the same tier opens an alert instead, and gold stays at +500, so
            // each reached tier pays only once.
            screen = game.Run("click MainScene/BatchRewardListView/OkBtn", Tier1, "show");
            Assert.Contains("AlertView", screen);
            Assert.Equal(gold + 500, PlayerModel.I.gold);

            screen = game.Run("click MainScene/AlertView/BtnConfirm", "click MainScene/CollectActRewardView/OnCloseClick",
                Collect + "OnRankBtnClick", "show");
            // The collect ranking shows the 50 exp gathered so far, next to this account's name.
            Assert.Contains("RankContentText \"50\"", screen);
            Assert.Contains("PlayerNameText \"ev4\"", screen);

            // Here the count is typed rather than stepped with arrows. Handing in 3 more makes 5 +
            // 3 = 8 handed in and leaves 5 − 3 = 2 items.
            screen = game.Run("click MainScene/CollectActRankView/OnCloseClick", Collect + "TableView/m_Content/CollectActInfoCell(Clone)/CollectBtn",
                "type MainScene/CollectConfirmView/CountInput 3", "click MainScene/CollectConfirmView/OnConfirmClick", "show");
            Assert.Contains("SelfText \"8\"", screen);
            Assert.Equal(2, ItemModel.GetCount(301));

            // The right arrow stops at the amount held.
            screen = game.Run(Collect + "TableView/m_Content/CollectActInfoCell(Clone)/CollectBtn", "click MainScene/CollectConfirmView/OnRightClick",
                "click MainScene/CollectConfirmView/OnRightClick", "click MainScene/CollectConfirmView/OnRightClick", "show");
            // Three right clicks stop at the 2 items still held.
            Assert.Contains("CountInput [input \"2\"]", screen);
            screen = game.Run("click MainScene/CollectConfirmView/OnConfirmClick", "show");
            // Handing in those 2 brings the total to 8 + 2 = 10, and the item is gone.
            Assert.Contains("SelfText \"10\"", screen);
            Assert.Equal(0, ItemModel.GetCount(301));
        }
    }

    [Fact]
    public void RaidBossIsFoundFoughtSharedHelpedReportedAndRewarded()
    {
        // One server is shared by both sessions, so the second player can search for the boss the
        // first player found. It is stopped at the end because no session owns it.
        GameServer server = NewServer();
        string oid;
        long left;
        using (var a = GameSession.AtHome("raidA", server))
        {
            string screen = a.Run(Home + "OnClickMultyBoss", Raids + "Tabs/Tab1", "show");
            // The raid count starts at 3 of 3 and the boss list is empty.
            Assert.Contains("CountText \"3/3\"", screen);
            Assert.DoesNotContain("BossRow0", screen);
            // Event 10010104 on map point 100101 leads to the raid boss. Winning that first fight
            // records the boss in MyBossDic under the event's id.
            a.Run("click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick", Home + "OnClickTanSuo", "click MainScene/QuestView/Point100101",
                "click MainScene/MapEventListView/Event10010104/OnCellClick", "click MainScene/MultyBossEntryView/OnBattleClick");
            Fight(a, "click BattleScene/BattleResultView/OnQuitClick");
            Assert.True(MultyBossUser.MyBossDic.ContainsKey(10010104));
            // Entering the same event again after the reward dialog fights the found boss itself.
            a.Run("click MainScene/AlertRewardView/BtnConfirm", "click MainScene/QuestView/Point100101",
                "click MainScene/MapEventListView/Event10010104/OnCellClick");
            screen = Fight(a, "show");
            // The boss id and its remaining HP are kept outside the session, so the second
            // player's checks can compare against them.
            oid = MultyBossRequest.Current.bossOid;
            left = MultyBossRequest.Current.leftBlood;
            Assert.Contains("BossOid \"" + oid + "\"", screen);
            // The finish view shows UserFailRoot, so the first player's fight left the boss alive
            // with `left` HP.
            Assert.Contains("UserFailRoot", screen);
            screen = a.Run("click BattleScene/MultyBossFinishedView/Toggles2", "click BattleScene/MultyBossFinishedView/OnOkClick", "show");
            // After Toggles2 and OK, the raid list row shows the remaining HP of 15000 and the
            // finder's name.
            Assert.Contains("Info \"" + left + "/15000 raidA\"", screen);
        }
        using (var b = GameSession.AtHome("raidB", server))
        {
            long gold = PlayerModel.I.gold;
            string screen = b.Run(Home + "OnClickMultyBoss", Raids + "Tabs/Tab1", "show");
            Assert.Contains("Info \"" + left + "/15000 raidA\"", screen);
            long faith = PlayerModel.I.faith_free;
            // Buying raid runs costs one free faith and lifts the count from 3/3 to 6/3, above the
            // normal cap.
            Assert.Contains("CountText \"6/3\"", b.Run(Raids + "BuyBtn", "show"));
            Assert.Equal(faith - 1, PlayerModel.I.faith_free);
            // Searching by the saved boss id opens the boss's entry view, and the fight starts
            // from there.
            screen = b.Run(Raids + "SearchBtn", "type MainScene/MultyBossSearchView/Input " + oid,
                "click MainScene/MultyBossSearchView/OnOkClick", "click MainScene/MultyBossEnterView/FightBtn");
            screen = Fight(b, "click BattleScene/MultyBossFinishedView/OnOkClick");
            // This fight kills the boss (leftBlood 0) and uses one run, taking the count from 6 to
            // 5.
            Assert.Equal(0, MultyBossRequest.Current.leftBlood);
            Assert.Contains("CountText \"5/3\"", screen);
            screen = b.Run(Raids + "BossRow0/Btn", "show");
            Assert.Contains("MultyBossRewardView", screen);
            screen = b.Run("click MainScene/MultyBossRewardView/OnRewardClick", "show");
            Assert.Contains("BatchRewardListView", screen);
            // Claiming the kill's reward pays 1000 + 200 gold in total over the gold read at
            // login.
            Assert.Equal(gold + 1000 + 200, PlayerModel.I.gold);

            screen = b.Run("click MainScene/BatchRewardListView/OkBtn", Raids + "SearchBtn", "type MainScene/MultyBossSearchView/Input " + oid,
                "click MainScene/MultyBossSearchView/OnOkClick", "show");
            // Searching again for a boss that is already dead shows no fight button.
            Assert.DoesNotContain("FightBtn", screen);
            screen = b.Run("click MainScene/MultyBossEnterView/HistoryBtn", "wait 1",
                "click MainScene/MultyBossHistoryView/GridListController/m_Content/MultyBossHistoryCell(Clone)/OnReportClick", "show");
            Assert.Contains("AlertView", screen);
            // Reporting from the battle history uses one report from the configured report_times.
            Assert.Equal(ConfigModel<GameConfigConfig>.User.report_times - 1, MultyBossUser.User.reportTimes);
        }
        server.Stop();
    }
}
