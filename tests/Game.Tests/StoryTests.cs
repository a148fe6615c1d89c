/*
 * Drives a headless game session through scripted clicks, typing and waits, then checks the
 * printed screen, the models and the server's records. Each test signs up a player and enters the
 * game, then passes command lists to game.Run, which returns the screen dump when a "show" is
 * included. The first test shares one GameServer between two sessions, so the second login reads
 * back what the first one marked read. The other tests each open their own session. Story, player
 * and guide state is reached through static members, so each check runs right after the actions
 * that change it.
 */
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Reused commands: a verb, then a scene/view/handler path; MainStory opens the first icon on
    /// the main story page.
    /// </summary>
    const string Stories = "click MainScene/HomeView/OnClickRoleStory";
    const string MainStory = "click MainScene/RolesStoryView/MainStoryPage/StoryIcons0/OnCellClick";
    const string Next = "click AVGScene/YLAVGView/NextBtn";
    const string Home = "click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick";

    /// <summary>
    /// Covers the main, role, town and activity story tabs for one account, then logs in again on
    /// the same server.
    /// </summary>
    [Fact]
    public void AStoryFromTheListShowsItsSpeakerRolesAndBacklogThenIsMarkedRead()
    {
        // Config is read from Resources/Config under the test output folder; the server outlives
        // the first using block so the second session can log in against the records it kept.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            // No story made yet, as in a new process: the login block's activities look theirs up first.
            StoryModel.Datas.Clear();
            game.RegisterAndEnter("sam", "pw", "Sam");
            Assert.DoesNotContain("[Error]", game.Log.ToString());
            // Gold is read before the first story so the later check can demand exactly +100 for
            // reading it, e.g. 500 before must be 600 after.
            long gold = PlayerModel.I.gold;
            string screen = game.Run(Stories, "show");
            Assert.Contains("StoryName \"1\"", screen);
            screen = game.Run(MainStory, "wait 1", "show");
            Assert.Contains("[scene AVGScene]", screen);
            Assert.Contains("NameText \"1001\"", screen);
            Assert.Contains("TalkText \"line 1\"", screen);
            // Carriage returns are stripped so the indented role node and its child match whatever
            // line ending the dump uses.
            Assert.Contains("    role1001\n      role1001", screen.Replace("\r", ""));
            screen = game.Run(Next, "wait 1", "click AVGScene/YLAVGView/LogBtn", "show");
            Assert.Contains("TalkText \"line 2\"", screen);
            Assert.Contains("Txt \"1001: line 1\"", screen);
            Assert.Contains("Txt \"1002: line 2\"", screen);
            // LogBtn again closes the backlog; the first Next shows the last line and the second
            // ends the story, back in MainScene where story 2 now shows.
            screen = game.Run("click AVGScene/YLAVGView/LogBtn", Next, "wait 1", Next, "show");
            Assert.Contains("[scene MainScene]", screen);
            Assert.Contains("StoryName \"2\"", screen);
            Assert.Equal(StoryState.Done, StoryModel.Get(1).State);
            Assert.True(game.Server.HasRead("sam", 1));
            Assert.Equal(gold + 100, PlayerModel.I.gold);

            // The role, town and activity tabs: each story read comes back to where it was opened.
            screen = game.Run("click MainScene/RolesStoryView/OnClickRoles", "click MainScene/RolesStoryView/RoleStoryPage/Grid/m_Content/Cell0/OnCellClick",
                "show");
            Assert.Contains("StoryView", screen);
            Assert.Contains("NameText \"100101\"", screen);
            // Skip and a two-second wait let the reader end the story and return to StoryView,
            // which now shows the next role story, 100102.
            screen = game.Run("click MainScene/StoryView/ReadBtn", "click AVGScene/YLAVGView/SkipBtn", "wait 2", "show");
            Assert.Contains("NameText \"100102\"", screen);
            Assert.True(game.Server.HasRead("sam", 100101));
            screen = game.Run(Home, Stories, "click MainScene/RolesStoryView/OnClickVELDEBEX", "show");
            Assert.Contains("StoryName \"101\"", screen);
            screen = game.Run("click MainScene/RolesStoryView/VELDEBEXStoryPage/Grid/m_Content/CellPrefab(Clone)/OnCellClick",
                "click AVGScene/YLAVGView/SkipBtn", "wait 2", "show");
            Assert.Contains("VELDEBEXStoryPage", screen);
            // A read town story leaves the list, and its config is flagged opened.
            Assert.DoesNotContain("StoryName \"101\"", screen);
            Assert.True(StoryModel.Get(101).StoryTownConfig.isOpened);
            screen = game.Run("click MainScene/RolesStoryView/OnClickActivity",
                "click MainScene/RolesStoryView/ActivityStoryPage/MainRoot/m_Content/CellPrefab(Clone)/OnCellClick",
                "click MainScene/RolesStoryView/ActivityStoryPage/SingleSubRoot/StoryIcons0/OnCellClick", "click AVGScene/YLAVGView/SkipBtn", "wait 2",
                "show");
            Assert.Contains("StoryName \"302\"", screen);
            Assert.True(game.Server.HasRead("sam", 301));
        }
        // No sign-up here: the existing account logs in through the login screen's fields.
        using (var game = new GameSession(null, server))
        {
            // The stories read come back from the server's records at the next login.
            game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput sam",
                "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn");
            Assert.Equal(StoryState.Done, StoryModel.Get(1).State);
            Assert.Equal(StoryState.Done, StoryModel.Get(100101).State);
            // Story 2 was opened but never read by this account, so it stays Opend rather than
            // Done.
            Assert.Equal(StoryState.Opend, StoryModel.Get(2).State);
        }
        server.Stop();
    }

    [Fact]
    public void TheReaderTypesAtTheOptionsSpeedGoesOnByAutoAndSkipAndPassesOverAMissingScenario()
    {
        using (var game = new GameSession())
        {
            game.RegisterAndEnter("tia", "pw", "Tia");
            string settings = "click MainScene/HomeView/HomeTopView/OnClickSettings";
            game.Run(settings, "click MainScene/GameOptionView/LastAVGType", "click MainScene/GameOptionView/OnConfirm");
            string screen = game.Run(Stories, MainStory, "wait 1", Next, "wait 0.2", "show");
            Assert.DoesNotContain("TalkText \"line 2\"", screen);
            game.Run("click AVGScene/YLAVGView/SkipBtn", "wait 2", Home);
            // Two NextAVGType clicks step the choice forward until it is Fast, as the next assert
            // checks.
            game.Run(settings, "click MainScene/GameOptionView/NextAVGType", "click MainScene/GameOptionView/NextAVGType",
                "click MainScene/GameOptionView/OnConfirm");
            Assert.Equal(AVGSpeedType.Fast, ModelMgr.GetInstance().GetModel<SettingDataModel>().AVGSpeed);
            screen = game.Run(Stories, MainStory, "wait 1", Next, "wait 0.2", "show");
            Assert.Contains("TalkText \"line 2\"", screen);

            // Auto goes on by itself to the end; the last line's click ends the story once it is read.
            screen = game.Run("click AVGScene/YLAVGView/AutoBtn", "wait 10", "show");
            Assert.Contains("[scene MainScene]", screen);
            Assert.True(game.Server.HasRead("tia", 2));
            long gold = PlayerModel.I.gold;
            screen = game.Run("click MainScene/RolesStoryView/OnClickRoles", "click MainScene/RolesStoryView/RoleStoryPage/Grid/m_Content/Cell0/OnCellClick",
                "click MainScene/StoryView/ReadBtn", "wait 1", Next, "wait 1", Next, "wait 1", "show");
            Assert.Contains("TalkText \"line 3\"", screen);
            screen = game.Run(Next, "show");
            Assert.Contains("StoryView", screen);
            Assert.True(game.Server.HasRead("tia", 100101));
            Assert.Equal(gold + 100, PlayerModel.I.gold);

            // A story whose scenario is missing goes straight back, unread.
            StoryTownConfig town = StoryModel.Get(101).StoryTownConfig;
            // The shared config object is edited in place and set back to town_101 before the
            // asserts, so its file name is restored even if an assert fails.
            town.file_name = "no_such_scenario";
            screen = game.Run(Home, Stories, "click MainScene/RolesStoryView/OnClickVELDEBEX",
                "click MainScene/RolesStoryView/VELDEBEXStoryPage/Grid/m_Content/CellPrefab(Clone)/OnCellClick", "show");
            town.file_name = "town_101";
            Assert.Contains("RolesStoryView", screen);
            Assert.Contains("StoryName \"101\"", screen);
            Assert.False(game.Server.HasRead("tia", 101));
            Assert.Equal(StoryState.Opend, StoryModel.Get(101).State);
        }
    }

    [Fact]
    public void TheBooksShowWhatIsUnlockedSetSkinAndHelperAndReplayAMemory()
    {
        using (var game = new GameSession())
        {
            game.RegisterAndEnter("uma", "pw", "Uma");
            string details = "MainScene/RoleDetailsBookView/";
            string screen = game.Run("click MainScene/HomeView/OnClickBook", "click MainScene/BookView/OnClickRoleBook", "show");
            Assert.Contains("RoleName \"1002\"", screen);
            Assert.Contains("NullNode", screen);
            // Tab 2's Cell1 sets the role's skin and Tab 3 lists its stories; a LockGo node right
            // after a name marks that story as locked.
            screen = game.Run("click MainScene/RoleBookView/OnCellDetailsClick", "click " + details + "TabHeader/Tab2",
                "click " + details + "AreaItems2/GridView/m_Content/Cell1/OnCellClick", "click " + details + "TabHeader/Tab3", "show");
            // Choosing Cell1 gives skin_star 1, and the role1001_1 skin shows on screen.
            Assert.Equal(1, RoleModel.Get("1001").skin_star);
            Assert.Contains("role1001_1", screen);
            Assert.Contains("NameText \"100102\"", screen);
            Assert.Contains("NameText \"100103\"\n            LockGo", screen.Replace("\r", ""));
            // Cell2 of the voice grid opens TextChangedView.
            screen = game.Run("click " + details + "AreaItems3/RoleVoiceGridView/m_Content/Cell2/OnCellClick", "show");
            Assert.Contains("TextChangedView", screen);
            // OnRightClick moves the details view on to role 1002, and HelperBtn makes that role
            // the player's helper.
            game.Run("click " + details + "OnRightClick", "click " + details + "HelperBtn");
            Assert.Equal("1002", PlayerModel.I.helper_id);

            screen = game.Run(Home, "click MainScene/HomeView/OnClickBook", "click MainScene/BookView/OnClickPropBook", "show");
            Assert.Contains("VELDEBEXNameText \"101\"", screen);
            screen = game.Run(Home, "click MainScene/HomeView/OnClickBook", "click MainScene/BookView/OnClickMemoryBook", "show");
            Assert.Contains("MemoryName \"3001\"", screen);
            // storyBtn replays memory 3001 in the AVG scene; skipping it returns to
            // MemoryBookView, not the home view.
            screen = game.Run("click MainScene/MemoryBookView/BookInfoView/storyBtn", "wait 1", "show");
            Assert.Contains("[scene AVGScene]", screen);
            screen = game.Run("click AVGScene/YLAVGView/SkipBtn", "wait 2", "show");
            Assert.Contains("MemoryBookView", screen);
        }
    }

    [Fact]
    public void TheTutorialGoesOnFromTheFirstDrawWithBubblesAMaskAndItsSteps()
    {
        using (var game = new GameSession())
        {
            game.RegisterAndEnter("val", "pw", "Val");
            string bubble = "click MainScene/BubbleAVGView/NextBtn";
            // The first draw: open summon, pick pool row 0, draw, confirm the reward and skip the
            // effect, after which guide 1's bubble appears.
            string screen = game.Run("click MainScene/HomeView/OnClickZhaoHuan", "click MainScene/LotterySelectView/PoolRow0/Btn",
                "click MainScene/LotteryMainView/BtnItemTemplate/Btn", "click MainScene/AlertRewardView/BtnYes",
                "click LotteryScene/LotteryEffectView/OnSkipClick", "show");
            Assert.Contains("BubbleAVGView", screen);
            Assert.Contains("Str0 \"line 1\"", screen);
            // Two bubble clicks move guide 1 to step 100011, and the mask now points at the role
            // list button.
            game.Run(bubble, bubble);
            Assert.Equal(100011, game.Server.GuideStep("val", 1));
            Assert.Equal("OnClickRoleList", BubbleAVGView.View.Mask.Target.name);
            screen = game.Run("click MainScene/HomeView/OnClickRoleList", "show");
            Assert.Contains("RoleListView", screen);
            Assert.Contains("Str0 \"line 1\"", screen);
            game.Run(bubble);
            Assert.Equal(100022, game.Server.GuideStep("val", 1));
            // Closing the role list and one more bubble click end the guide at step 100099, and
            // the bubble view is gone.
            screen = game.Run("click MainScene/RoleListView/OnCloseClick", bubble, "show");
            Assert.DoesNotContain("BubbleAVGView", screen);
            Assert.Contains("HomeView", screen);
            Assert.Equal(100099, game.Server.GuideStep("val", 1));
            Assert.True(UserModel<GuideModel, GuideConfig>.User.CheckFinished(100099));
        }
    }
}
