// Stand-in for the game's server: entering the game, heartbeat and remind (User).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>The login block: the account's entries, user_base and the heartbeat keys.</summary>
    JsonData User_IntoGame(Call c)
    {
        Account a = c.User;
        if (a.Day != Now / 86400)
        {
            a.Day = Now / 86400;
            a.LoginDays++;
        }
        JsonData r = Beat(a);
        JsonData items = Arr();
        foreach (KeyValuePair<int, long> item in a.Items)
        {
            items.Add(Obj("item_id", item.Key, "num", item.Value));
        }
        HashSet<long> gallery = new HashSet<long>();
        foreach (JsonData trump in a.Trumps)
        {
            gallery.Add(Num(trump, "trump_id"));
        }
        r["user_role"] = Arr(a.Roles);
        r["user_trump"] = Arr(a.Trumps);
        r["user_memory"] = Arr(a.Memories);
        r["user_item"] = items;
        r["mystery_shop"] = ShopMysteryEnd(a);
        r["user_build"] = Arr(a.Builds);
        r["user_team"] = Arr(a.Teams);
        r["user_town"] = TownLogin(a);
        r["user_auto_quest"] = Arr(a.AutoQuests);
        r["trump_gallery"] = Arr(gallery);
        r["user_lottery"] = ShopLotteryUsed(a);
        r["feed_record"] = Obj();
        r["user_role_out"] = QuestRolesOut(a);
        return r;
    }

    JsonData User_HeartBeat(Call c)
    {
        return Beat(c.User);
    }

    JsonData User_Remind(Call c)
    {
        _ = c.User;
        return Obj("remind", Arr());
    }

    /// <summary>The heartbeat keys: user_dot, user_daily, user_base, act, operate_act.</summary>
    JsonData Beat(Account a)
    {
        JsonData dot = Obj("boss_friend", Arr(), "boss_reward", Arr());
        foreach (string k in new[] { "message", "quest", "task", "story", "town", "store", "gacha", "mail_infinite", "mail_expire" })
        {
            dot[k] = 0;
        }
        SocialBeat(a, dot);
        return Obj("user_dot", dot, "user_daily", UserDaily(a), "user_base", UserBase(a), "act", DailyAct(), "operate_act", OperateActList());
    }

    /// <summary>user_base with every field PlayerModel, AutoQuestModel and MapEventModel read.</summary>
    JsonData UserBase(Account a)
    {
        JsonData b = Obj("user_id", a.Id, "uid_code", a.Id.ToString(), "nickname", a.Nickname, "exp", a.Exp, "level", a.Level,
            "ap", a.Ap, "ap_updatetime", a.ApTime, "team_count_incr", 0, "main_team_id", a.MainTeam, "helper_id", a.HelperId,
            "summary", a.Summary, "bonus_friend_follow", Int(GameConfig, "friend_num_max"), "bonus_friend_black", 0,
            "help_trumps_main", a.HelpTrumpsMain, "help_trumps", a.HelpTrumps, "building_group", 0, "building_group_use", 0,
            "build_group_buyTimes", 0, "ap_buy_count", ShopApBuys(a), "town_boom", TownBoom(a), "guide_force", Obj("guide_id", a.Guide),
            "auto_quest_time", a.AutoQuestTime, "last_event_id", a.LastEvent, "latest_event_id", a.LatestEvent,
            "story_act_max_event_id", a.ActEvent);
        foreach (string k in Currencies)
        {
            b[k] = a.Wallet.GetValueOrDefault(k);
        }
        return b;
    }
}
