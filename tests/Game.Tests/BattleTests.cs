/*
 * Plays battles end to end through a GameSession, which takes script commands (click a view path
 * and handler, type into an input, wait some seconds, show the screen) and returns what is shown
 * as text. Each test checks that text together with the static game state the commands change:
 * PlayerModel.I for gold, ap and exp, ECS for the winner, stage and entities, BattleHelper for
 * battle type and repeats, and GameOption and Time.timeScale for the HUD. Every test opens its own
 * session for its own account in a using block and starts on quest point 100101 through AtPoint,
 * and three of them first clear event 10010101 through Cleared. Because those settings are static,
 * tests that switch auto or speed on set them back at their end.
 */
using BattleECS;
using LitJson;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// These are prefixes of click commands to which the object path and handler name are appended,
    /// so Map + "Point100101" gives "click MainScene/QuestView/Point100101".
    /// </summary>
    const string Map = "click MainScene/QuestView/", Events = "click MainScene/MapEventListView/",
        Hud = "click BattleScene/BattleView/UIView/", Result = "click BattleScene/BattleResultView/";

    /// <summary>A new player on point 1-1 of the quest map.</summary>
    static GameSession AtPoint(string name)
    {
        GameSession game = GameSession.AtHome(name);
        game.Run("click MainScene/HomeView/OnClickTanSuo", Map + "Point100101");
        return game;
    }

    /// <summary>Team 1 without a helper into the event's battle; what shows after the begin.</summary>
    static string Begin(GameSession game, string ev)
    {
        // The commands follow the screens in order: the event cell opens the team chooser, its
        // confirm opens the helper view, and NoHelperBtn starts the battle, so the final show
        // captures the battle as it begins.
        return game.Run(Events + ev + "/OnCellClick", "click MainScene/TeamChooseView/OnClickConfirm",
            "click MainScene/QuestHelperView/NoHelperBtn", "show");
    }

    /// <summary>Event 10010101 won and back on the map (the point's reward dialog closed).</summary>
    static void Cleared(GameSession game)
    {
        Begin(game, "Event10010101");
        game.Run("wait 10", Result + "ExitBtn", "click MainScene/AlertRewardView/BtnConfirm");
    }

    [Fact]
    public void QuestBattleRunsToItsResultAndTheRewardsAreKept()
    {
        using (GameSession game = AtPoint("battle1"))
        {
            // These values are read before the battle so that its cost and reward appear as
            // differences: with 1000 gold and 20 ap before, the checks below expect 1100 gold and
            // 15 ap.
            long gold = PlayerModel.I.gold, ap = PlayerModel.I.ap;
            // No helper is chosen here, so the last screen shown is the helper list, where NPC
            // helper 900001 must be offered.
            string screen = game.Run(Events + "Event10010101/OnCellClick", "click MainScene/TeamChooseView/OnClickConfirm", "show");
            Assert.Contains("Helper900001 [button] \"npc1 Lv3\"", screen);
            screen = game.Run("click MainScene/QuestHelperView/Helper900001", "wait 10", "show");
            Assert.Equal(Com_Winner.Status.Win, ECS.Winner.status);
            Assert.Contains("ExpAdd \"+50\"", screen);
            Assert.Contains("Name \"1002\"", screen);
            Assert.Equal(gold + 100, PlayerModel.I.gold);
            Assert.Equal(ap - 5, PlayerModel.I.ap);
            // The check is an absolute 50 rather than a difference, because the player is new, and
            // it matches the "+50" on the result screen.
            Assert.Equal(50, PlayerModel.I.exp);

            screen = game.Run(Result + "NextBtn", "wait 2", "show");
            Assert.Contains("NameText \"gold\"", screen);
            Assert.Contains("CountText \"100\"", screen);
            screen = game.Run(Result + "VELDEBEXStatisticsButton", "show");
            Assert.Contains("texts0 \"" + ECS.EntityManager.users[1].Statistics.attack + "\"", screen);

            // Back to the map once the helper is followed.
            screen = game.Run("click BattleScene/BattleStatisicView/OnCloseClick", Result + "ExitBtn", "click BattleScene/AlertView/BtnYes",
                "show");
            Assert.Contains("QuestView", screen);
            Assert.Contains("Gold \"" + (gold + 100) + "\"", screen);

            // The server kept them: they are there at the next login.
            using (var again = new GameSession(null, game.Server))
            {
                // The new session gets no account name and only the first session's Server object,
                // so it reaches battle1 by typing the name and the password into the login views.
                again.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput battle1",
                    "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn");
                Assert.Equal(gold + 100, PlayerModel.I.gold);
                Assert.Equal(50, PlayerModel.I.exp);
            }
        }
    }

    [Fact]
    public void HudPausesSpeedsUpSwitchesAutoAndGivesUp()
    {
        using (GameSession game = AtPoint("battle2"))
        {
            // Event 10010101 is won first; Cleared leaves the map shown, so the point is clicked
            // again before event 10010102 is begun.
            Cleared(game);
            long gold = PlayerModel.I.gold;
            game.Run(Map + "Point100101");
            string screen = Begin(game, "Event10010102");
            Assert.Contains("TimeDown", screen);
            Assert.Equal(Com_Winner.Status.None, ECS.Winner.status);

            screen = game.Run(Hud + "BtnSpeed/Normal", "show");
            Assert.Contains("Selected [button]", screen);
            // The speed button doubles Time.timeScale, which Time.Advance multiplies into
            // deltaTime and time.
            Assert.Equal(2, UnityEngine.Time.timeScale);

            game.Run(Hud + "BtnPause/Normal", Hud + "BtnAuto/Normal");
            Assert.True(GameOption.BattlePause && GameOption.BattleAuto);
            // The countdown is read after pause and auto are both on, and it must be unchanged
            // after five more seconds, so pause holds even while auto is on.
            float left = ECS.Stage.battleTimeDown;
            game.Run("wait 5");
            Assert.Equal(left, ECS.Stage.battleTimeDown);

            // Giving up in the option view loses the battle: no exp, no reward.
            screen = game.Run(Hud + "BtnOption", "show");
            Assert.Contains("BattleOptionView", screen);
            screen = game.Run("click BattleScene/BattleOptionView/QuitBtn", "show");
            Assert.Equal(Com_Winner.Status.Lose, ECS.Winner.status);
            // The loss adds no exp: exp stays at the 50 from the win in Cleared, and gold stays at
            // its value after that win.
            Assert.Contains("ExpAdd \"+0\"", screen);
            Assert.Equal(gold, PlayerModel.I.gold);
            Assert.Equal(50, PlayerModel.I.exp);
            // GameOption is static and outlives the session, so auto and the speed level are
            // switched back for the tests that follow.
            GameOption.BattleAuto = false;
            GameOption.BattleSpeedLevel = 0;
        }
    }

    [Fact]
    public void EncounterBattleIsFoughtAndItsRewardGiven()
    {
        using (GameSession game = AtPoint("battle3"))
        {
            Cleared(game);
            long gold = PlayerModel.I.gold;
            // The encounter is entered from the map's EncounterBtn rather than from an event cell,
            // then goes through the same team and helper steps as Begin.
            string screen = game.Run(Map + "EncounterBtn", "click MainScene/TeamChooseView/OnClickConfirm",
                "click MainScene/QuestHelperView/NoHelperBtn", "wait 10", "show");
            Assert.Equal(BattleHelper.BattleType.EncounterBattle, BattleHelper.Type);
            Assert.Equal(Com_Winner.Status.Win, ECS.Winner.status);
            Assert.Contains("BattleResultView", screen);
            Assert.Null(PlayerModel.I.encounter);
            Assert.Equal(gold + 300, PlayerModel.I.gold);
            screen = game.Run(Result + "ExitBtn", "show");
            Assert.Contains("QuestView", screen);
            Assert.DoesNotContain("EncounterBtn", screen);
        }
    }

    [Fact]
    public void RepeatModeFightsAgainUntilItsRunsAreSpent()
    {
        using (GameSession game = AtPoint("battle5"))
        {
            // 15 ap fits three battles at the 5 ap the first test sees spent per battle: Cleared
            // uses 5, and the 10 that are left pay for the two repeat runs.
            game.Server.SetApAndFaith("battle5", 15, 300);
            Cleared(game);
            long gold = PlayerModel.I.gold;
            game.Run(Map + "Point100101", Events + "Event10010101/OnCellClick", "click MainScene/MapEventInfoEnterView/OnRepeatClick",
                "click MainScene/RepeatAskView/OkBtn");
            Assert.Equal(2, BattleHelper.RepeatBattle);
            game.Run("click MainScene/TeamChooseView/OnClickConfirm", "wait 10");
            Assert.Equal(-1, BattleHelper.RepeatBattle);
            Assert.Equal(0, PlayerModel.I.ap);
            // Two runs at 100 gold each give the gold saved after Cleared plus 200, with ap spent
            // from 10 down to 0.
            Assert.Equal(gold + 200, PlayerModel.I.gold);
        }
    }

    /// <summary>A role of the begin reply, with no attack (its hits do no harm, but drain the trump's power).</summary>
    static string Role(int id)
    {
        // The JSON is written with single quotes so that it fits in a C# literal, and the caller
        // turns them into double quotes before parsing; the id serves as both role_id and skin_id.
        return "{'role_id':" + id + ",'skin_id':" + id + ",'level':1,'exp':0,'love':0,'star':0,'broke':0,'mood':0,'attack':0,'hp':1000,"
            + "'speed':100,'debuff_resist':0,'skill_ids':[],'sub_skill_ids':[]}";
    }

    /// <summary>An enemy of the begin reply that does no harm.</summary>
    static string Enemy(int info)
    {
        // enemy_id is the info id with 01 appended, so Enemy(4001) gives enemy_id 400101 and
        // enemy_info_id 4001; hp 100 is the base from which the trump's damage is taken below.
        return "{'enemy_id':" + info + "01,'enemy_info_id':" + info + ",'level':1,'star':1,'broke':0,'mood':null,'attack':0,"
            + "'hp':100,'speed':80,'debuff_resist':0,'skill_ids':[],'sub_skill_ids':[]}";
    }

    [Fact]
    public void ElementRestraintBuffDurationAndDeathsDecideTheBattle()
    {
        using (GameSession game = AtPoint("battle4"))
        {
            game.Run(Events + "Event10010101/OnCellClick", "click MainScene/TeamChooseView/OnClickConfirm");
            // The begin of event 10010101 brings, in place of its battle: roles 1001 and 1002, a trump that adds nothing to
            // them, an element-2 enemy (4001) and an element-3 one (4002).
            string battle = ("{'battle_id':10010101,'user_roles':[" + Role(1001) + "," + Role(1002) + "],'trumps':[{'trump_id':2001,"
                + "'broke':0,'hp':0,'attack':0,'speed':0,'skill_ids':[200101],'sub_skill_ids':[],'type':0}],'enemy_group':[["
                + Enemy(4001) + "," + Enemy(4002) + "]],'reward':{'gold':100,'soul':null,'rolecoin':null,'item':null,'trump':null,"
                + "'memory':null}}").Replace('\'', '"');
            // No helper joins the battle, and the callback swaps in the crafted battle as
            // ECS.BattleJson; wait 1 then lets the battle build from it before its entities are
            // read.
            QuestRequest.Helper = null;
            QuestRequest.EventBattleStart(() => ECS.BattleJson = JsonMapper.ToObject(battle));
            game.Run("wait 1");
            BattleEntity role = ECS.EntityManager.users[1], trump = ECS.EntityManager.trumps[0];
            var enemies = new System.Collections.Generic.List<BattleEntity>(ECS.EntityManager.enemys[0].Values);
            BattleEntity element2 = enemies[0], element3 = enemies[1];
            Assert.Equal(0, ECS.GetParam(trump, BuffType.hp)); // the trump's power, spent by the roles' attacks

            // A buff (1001: attack +30% for 6 s) lasts its duration.
            Com_BuffData buff = ECS.Buff.Create(ConfigModel<SkillEffectConfig>.Get(1001));
            buff.src = role;
            ECS.Buff.AddBuff(role, buff);
            // attack_rate counts tenths of a percent, so +30% reads as 300.
            Assert.Equal(300, ECS.GetParam(role, BuffType.attack_rate));

            // The trump's skill (element 1, worth its base 50 here) hits element 2 for 1.2 times that, element 3 for 0.8 times.
            game.Run(Hud + "OnTrumpSkill1Click");
            Assert.Empty(role.Buffs);
            Assert.Equal(0, ECS.GetParam(role, BuffType.attack_rate));
            // The worked numbers: 50 × 1.2 = 60 damage leaves element 2 at 100 − 60 = 40 hp, and
            // 50 × 0.8 = 40 damage leaves element 3 at 60 hp.
            Assert.Equal(40, ECS.GetParam(element2, BuffType.hp));
            Assert.Equal(60, ECS.GetParam(element3, BuffType.hp));

            // On auto the trump strikes again as its power runs out: the enemies die and the battle is won.
            string screen = game.Run(Hud + "BtnAuto/Normal", "wait 10", "show");
            Assert.True(element2.IsDead && element3.IsDead);
            Assert.Equal(Com_Winner.Status.Win, ECS.Winner.status);
            Assert.Contains("BattleResultView", screen);
            GameOption.BattleAuto = false;
        }
    }
}
