/*
 * Exercises mail, friends, profile, message board, missions and daily activities on newly
 * registered players, checking printed screens against the static models and the red dot counts.
 * Most tests run in a single session. Tests about what a later login sees share one started server
 * across several sessions, each on a new data folder, so anything that carries over is kept by the
 * server. Small helpers cut the printed screen into sections and read item counts that may be
 * absent.
 */
using Xunit;

/// <summary>Mail, friends, profile and level-up, message board, missions, daily activities, login rewards.</summary>
public class SocialTests
{
    /// <summary>
    /// Path from a table view to its first cloned cell; a child name appended to it clicks inside
    /// that cell.
    /// </summary>
    const string Cell = "/Table/m_Content/CellPrefab(Clone)/";

    /// <summary>
    /// Registers with password pw, using the name as both account and nickname, and closes the
    /// login calendar.
    /// </summary>
    static void Enter(GameSession game, string name)
    {
        game.RegisterAndEnter(name, "pw", name);
    }

    /// <summary>
    /// Returns the text from the first match of from up to the first match of to after it, or to
    /// the end of the text when to is absent. For example, Between("a MailRow0 b CommonView",
    /// "MailRow0", "CommonView") gives "MailRow0 b ". from must occur in the text, since a start of
    /// -1 makes the second IndexOf throw.
    /// </summary>
    static string Between(string text, string from, string to)
    {
        int start = text.IndexOf(from);
        int end = text.IndexOf(to, start);
        return text.Substring(start, (end < 0 ? text.Length : end) - start);
    }

    /// <summary>
    /// Returns the item's count, or 0 when the player has no entry for it, so counts can be
    /// compared before and after even for items not yet owned.
    /// </summary>
    static int Item(int id)
    {
        ItemModel item = ItemModel.Get(id);
        return item == null ? 0 : item.num;
    }

    [Fact]
    public void LoginRewardIsSignedOncePerDayIntoTheMailAndRedDotsFollow()
    {
        // Started here rather than by the session, so the second session below reaches the same
        // account.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        using (var game = new GameSession(null, server))
        {
            // Passing true leaves the calendar and its reward popup open for the checks below.
            string home = game.RegisterAndEnter("lina", "pw", "Lina", true);
            Assert.Contains("LoginRewardView", home);
            Assert.Contains("DayText \"7\"", home);
            Assert.Contains("RewardTip", home);
            Assert.Contains("TitleText \"10101023\"", home);
            Assert.Contains("CountText \"500\"", home);
            RedDotDataModel dots = ModelMgr.GetInstance().GetModel<RedDotDataModel>();
            // The mail red dots are already set at sign-in, before any mail view opens.
            Assert.Equal(2, dots.MailInfinite);
            Assert.Equal(1, dots.MailExpire);
            // The limited tab holds the login bonus mail, which carries 500 gold.
            string mail = game.Run("click MainScene/AlertRewardView/BtnConfirm", "click MainScene/LoginRewardView/OnCloseClick",
                "click MainScene/HomeView/OnClickEmails", "click MainScene/MailListView/LimitTab", "show");
            Assert.Contains("Title \"login_bonus\"", mail);
            Assert.Contains("login_bonus | gold x500 | ", mail);
            // Claims everything in both tabs. The heartbeat then refreshes the red dots, and wait
            // 0 handles its reply, after which the mail dot reads 0.
            game.Run("click MainScene/MailListView/GetAllBtn", "click MainScene/BatchRewardListView/OkBtn", "click MainScene/MailListView/CommonTab",
                "click MainScene/MailListView/GetAllBtn", "click MainScene/BatchRewardListView/OkBtn", "click MainScene/MailListView/OnCloseClick");
            HeartBeatRequest.SendHeartBeat();
            game.Run("wait 0");
            Assert.Equal(0, dots.GetBindablePropertyValue(RedDotMold.Mail));
        }
        // This session uses a fresh data folder but the same server, and the reward is not offered
        // again. The once-per-day record is therefore kept by the server, not by the device.
        using (var game = new GameSession(null, server))
        {
            string home = game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput lina",
                "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn", "show");
            Assert.Contains("HomeView", home);
            Assert.DoesNotContain("LoginRewardView", home);
        }
        server.Stop();
    }

    [Fact]
    public void MailRewardsAreTakenOneOrAllAndKeptAsRecord()
    {
        using (var game = new GameSession())
        {
            Enter(game, "mia");
            // The inbox starts with two rows, one of them the welcome mail carrying two of item
            // 101.
            string box = game.Run("click MainScene/HomeView/OnClickEmails", "show");
            Assert.Contains("MailRow1", box);
            Assert.Contains("welcome | 101 x2", box);
            int items = Item(101);
            long gold = PlayerModel.I.gold;
            // Taking row 0 adds 2 of item 101, shows the reward list and leaves a single row.
            string taken = game.Run("click MainScene/MailListView/MailRow0/Btn", "show");
            Assert.Contains("RewardRow0", taken);
            Assert.Contains("Info \"x2\"", taken);
            Assert.Equal(items + 2, Item(101));
            Assert.DoesNotContain("MailRow1", taken);
            // GetAllBtn takes the rest, here 1000 gold, and the emptied inbox hides both its rows
            // and the button.
            game.Run("click MainScene/BatchRewardListView/OkBtn", "click MainScene/MailListView/GetAllBtn");
            Assert.Equal(gold + 1000, PlayerModel.I.gold);
            string empty = game.Run("click MainScene/BatchRewardListView/OkBtn", "show");
            Assert.DoesNotContain("MailRow0", empty);
            Assert.DoesNotContain("GetAllBtn", empty);
            // Taken mails stay under the record tab, with no claim button in their rows.
            string record = game.Run("click MainScene/MailListView/RecordTab", "show");
            Assert.Contains("MailRow1", record);
            Assert.DoesNotContain("Btn [button]", Between(record, "MailRow0", "CommonView"));
        }
    }

    [Fact]
    public void FriendsAreFoundFollowedViewedBlackedAndUnblocked()
    {
        using (var game = new GameSession())
        {
            Enter(game, "finn");
            // Searching by user id 900003 finds npc3.
            string found = game.Run("click MainScene/HomeView/OnClickFriends", "click MainScene/FriendView/OnClickSearch",
                "type MainScene/FriendFindView/SearchInput 900003", "click MainScene/FriendFindView/OnClickConfirm", "show");
            Assert.Contains("PlayerName \"npc3\"", found);
            // After NickNameImage the typed text npc2 is searched for. Following npc2 from the
            // results puts it on the follow page, whose count shows 1 of 71.
            string follows = game.Run("click MainScene/FriendResultView/OnCloseClick", "click MainScene/FriendFindView/NickNameImage",
                "type MainScene/FriendFindView/SearchInput npc2", "click MainScene/FriendFindView/OnClickConfirm",
                "click MainScene/FriendResultView" + Cell + "OnClickConfirm", "click MainScene/FriendResultView/OnCloseClick",
                "click MainScene/FriendFindView/OnCloseClick", "show");
            Assert.Contains("NameText \"npc2\"", follows);
            Assert.Contains("Count \"<size=28>1</size> / 71\"", follows);
            // Opening the followed player shows level 5 and an unfollow button.
            string info = game.Run("click MainScene/FriendView/ConcernedPage" + Cell + "Btn", "show");
            Assert.Contains("FriendInfoView", info);
            Assert.Contains("LevelText \"Lv.5\"", info);
            Assert.Contains("UnFollowBtn", info);
            // Blacking moves npc2 into the player's blacklist and drops it from the follows.
            game.Run("click MainScene/FriendInfoView/BlackBtn");
            Assert.Equal(FriendRelation.InMyBlack, FriendInfoModel.CurrentFriend.Relation);
            Assert.Empty(ModelMgr.GetInstance().GetModel<FriendDataModel>().Follows);
            // Unblacking sets the relation back to None without restoring the follow, so FollowBtn
            // shows.
            string unblocked = game.Run("click MainScene/FriendInfoView/UnBlackBtn", "show");
            Assert.Contains("FollowBtn", unblocked);
            Assert.Equal(FriendRelation.None, FriendInfoModel.CurrentFriend.Relation);
        }
    }

    [Fact]
    public void ASearchResultsDetailClosesTheSearchAndShowsThatPlayer()
    {
        using (GameSession game = GameSession.AtHome("finn2"))
        {
            // OnDetail in a result cell opens that player's info and closes both search views.
            string info = game.Run("click MainScene/HomeView/OnClickFriends", "click MainScene/FriendView/OnClickSearch",
                "type MainScene/FriendFindView/SearchInput 900002", "click MainScene/FriendFindView/OnClickConfirm",
                "click MainScene/FriendResultView" + Cell + "OnDetail", "show");
            Assert.Contains("FriendInfoView", info);
            Assert.Contains("NameText \"npc2\"", info);
            Assert.DoesNotContain("FriendFindView", info);
            Assert.DoesNotContain("FriendResultView", info);
        }
    }

    [Fact]
    public void AFollowerShowsInTheFansList()
    {
        // The server outlives all three sessions, so the follow made as ben is visible to ann.
        GameServer server = GameServer.Start(0, System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Config"));
        // Read in the first session and used in the second, where ben searches for ann by this id.
        long ann;
        using (var game = new GameSession(null, server))
        {
            Enter(game, "ann");
            ann = PlayerModel.I.user_id;
        }
        using (var game = new GameSession(null, server))
        {
            Enter(game, "ben");
            game.Run("click MainScene/HomeView/OnClickFriends", "click MainScene/FriendView/OnClickSearch",
                "type MainScene/FriendFindView/SearchInput " + ann, "click MainScene/FriendFindView/OnClickConfirm",
                "click MainScene/FriendResultView" + Cell + "OnClickConfirm");
        }
        using (var game = new GameSession(null, server))
        {
            // ann logs in instead of registering, and the friends view's Tab1 lists followers.
            string fans = game.Run("click LoginScene/LoginView/StartBtn", "type LoginScene/LoginInputView/AccountInput ann",
                "type LoginScene/LoginInputView/PasswordInput pw", "click LoginScene/LoginInputView/LoginBtn",
                "click MainScene/HomeView/OnClickFriends", "click MainScene/FriendView/Tabs/Tab1", "show");
            Assert.Contains("NameText \"ben\"", fans);
        }
        server.Stop();
    }

    [Fact]
    public void OwnProfileShowsItsPagesAndAClaimedLevelShowsTheLevelUp()
    {
        using (var game = new GameSession())
        {
            Enter(game, "pia");
            // The profile shows the model's gold and a role count of 2.
            string data = game.Run("click MainScene/HomeView/HomeTopView/OnClickPlayerInfo", "show");
            Assert.Contains("NameText \"pia\"", data);
            Assert.Contains("Gold \"" + PlayerModel.I.gold + "\"", data);
            Assert.Contains("RoleCount \"2\"", data);
            // The helper tab shows helper 1001, and the trump tab shows element slots up to
            // ElementTrumps4.
            Assert.Contains("HelperName \"1001\"", game.Run("click MainScene/FriendInfoView/HelperTab", "show"));
            Assert.Contains("ElementTrumps4", game.Run("click MainScene/FriendInfoView/TrumpTab", "show"));
            // Claiming the first mission, worth exp x100, takes the player to level 2 and opens
            // the level-up view, which shows 62 as the next AP.
            string up = game.Run("click MainScene/CommonView/TopInfo/CommonTop/OnGoHomeClick", "click MainScene/HomeView/OnClickTasks",
                "click MainScene/MissionListView/TaskRow0/Btn", "show");
            Assert.Contains("PlayerUpgradeView", up);
            Assert.Contains("NextAp \"62\"", up);
            Assert.Equal(2, PlayerModel.I.level);
        }
    }

    [Fact]
    public void MessagesAreLeftLikedRepliedDeletedAndEmotesBought()
    {
        using (var game = new GameSession())
        {
            Enter(game, "max");
            // Leaves a message on the player's own board and likes it, giving one like.
            string board = game.Run("click MainScene/HomeView/HomeTopView/OnClickPlayerInfo", "click MainScene/FriendInfoView/MessageBtn",
                "type MainScene/MessageBoardView/inputField hello", "click MainScene/MessageBoardView/SendBtn",
                "click MainScene/MessageBoardView" + Cell + "Like", "show");
            Assert.Contains("messageText \"hello\"", board);
            Assert.Contains("likeNum \"1\"", board);
            // Clicking the message opens its comment thread. The reply is sent there, and after
            // backBtn the message shows one comment.
            string replied = game.Run("click MainScene/MessageBoardView" + Cell + "OnCellClick", "wait 10",
                "type MainScene/MessageBoardView/inputField re", "click MainScene/MessageBoardView/SendBtn",
                "click MainScene/MessageBoardView/backBtn", "wait 1", "show");
            Assert.Contains("commentNum \"1\"", replied);
            Assert.Contains("messageText \"re\"", replied);
            // Deleting the only message, confirmed with the alert's yes, leaves the empty board
            // text.
            string deleted = game.Run("click MainScene/MessageBoardView" + Cell + "delBtn", "click MainScene/AlertView/BtnYes", "show");
            Assert.Contains("noMessageText \"11800004\"", deleted);
            long faith = PlayerModel.I.faith_free;
            // The first emote on the second tab is not owned yet, so clicking it shows its price
            // of 50 without spending anything. The purchase happens only on the popup's BtnYes,
            // which takes 50 free faith and grants one item 602.
            string locked = game.Run("click MainScene/MessageBoardView/EmoteBtn", "wait 1", "click MainScene/EmoteView/tabs2/OnPointerClick",
                "click MainScene/EmoteView" + Cell + "OnCellClick", "show");
            Assert.Contains("Used \"50\"", locked);
            Assert.Equal(faith, PlayerModel.I.faith_free);
            game.Run("click MainScene/AlertRewardView/BtnYes");
            Assert.Equal(faith - 50, PlayerModel.I.faith_free);
            Assert.Equal(1, Item(602));
            // Once owned, clicking the emote sends it and closes the emote view.
            string sent = game.Run("wait 10", "click MainScene/EmoteView" + Cell + "OnCellClick", "show");
            Assert.Contains("emoji", sent);
            Assert.DoesNotContain("EmoteView", sent);
        }
    }

    [Fact]
    public void MissionsAreClaimedOneByOneOrAllAndUnfinishedOnesCannotBe()
    {
        using (var game = new GameSession())
        {
            Enter(game, "tom");
            // Each row prints its progress and its reward, for example 1/1 for exp 100 and 2/2 for
            // gold 500.
            string list = game.Run("click MainScene/HomeView/OnClickTasks", "show");
            Assert.Contains("Info \"1/1 | exp x100\"", list);
            Assert.Contains("Info \"2/2 | gold x500\"", list);
            long gold = PlayerModel.I.gold;
            // Claiming row 1 adds its 500 gold.
            game.Run("click MainScene/MissionListView/TaskRow1/Btn", "click MainScene/BatchRewardListView/OkBtn");
            Assert.Equal(gold + 500, PlayerModel.I.gold);
            // GetAllBtn claims the remaining rows, and the exp they give levels the player up, so
            // the level-up view is closed before the reward list. The screen then lists a soul 300
            // row and an unfinished 2/5 row, and no row from TaskRow1 on offers a claim button.
            string achievements = game.Run("click MainScene/MissionListView/GetAllBtn", "click MainScene/PlayerUpgradeView/OnCloseClick",
                "click MainScene/BatchRewardListView/OkBtn", "show");
            Assert.Contains("Info \"2/2 | soul x300\"", achievements);
            Assert.Contains("Info \"2/5 | faith_free x100\"", achievements);
            Assert.DoesNotContain("Btn [button]", Between(achievements, "TaskRow1", "CommonView"));
            long soul = PlayerModel.I.soul;
            // A second GetAll claims the 300 soul. TabRow1 switches to the tab titled 5001, whose
            // GetAll pays 300 gold.
            string act = game.Run("click MainScene/MissionListView/GetAllBtn", "click MainScene/BatchRewardListView/OkBtn",
                "click MainScene/MissionListView/TabRow1/Btn", "show");
            Assert.Equal(soul + 300, PlayerModel.I.soul);
            Assert.Contains("Title \"5001\"", act);
            gold = PlayerModel.I.gold;
            game.Run("click MainScene/MissionListView/GetAllBtn");
            Assert.Equal(gold + 300, PlayerModel.I.gold);
        }
    }

    [Fact]
    public void DailyActivitiesListTheDaysActivitiesAndJump()
    {
        using (var game = new GameSession())
        {
            Enter(game, "dan");
            // The day's list shows a map activity for map 1001 and a task activity.
            string list = game.Run("click MainScene/HomeView/OnClickDailyActivity", "show");
            Assert.Contains("DailyActivityBtn [button]", list);
            Assert.Contains("activityName \"map\"", list);
            Assert.Contains("activityContent \"1001 5\"", list);
            Assert.Contains("activityName \"task\"", list);
            // The map activity's jump button opens QuestView on map 1001.
            string map = game.Run("click MainScene/DailyActivityView" + Cell + "jumpBtn", "show");
            Assert.Contains("QuestView", map);
            Assert.Contains("MapName \"1001\"", map);
        }
    }
}
