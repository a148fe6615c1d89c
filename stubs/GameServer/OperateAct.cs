// Stand-in for the game's server: the running events of the heartbeat's operate_act, their ranks and rank rewards (OperateAct).
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>ActType numbers of the events the config tables describe.</summary>
    const int ActMain = 0, ActBoss = 2, ActCollect = 5, ActWorldBoss = 6;

    /// <summary>
    /// The running events, read off the config tables: a boss activity per boss_event row (act id = boss_event_id),
    /// a collect activity per collect_item event, a world boss per full_service_boss row (act id =
    /// world_boss_event_id), and a main event per activity store (the store rows of a parent_cate_id from 100 up; act
    /// id = that id) whose children are the others. Each runs from the start of yesterday to a week after today
    /// (server time); its name is its home banner's event_name.
    /// </summary>
    List<JsonData> OperateActs()
    {
        List<JsonData> acts = new List<JsonData>();
        foreach (JsonData row in Rows("boss_event"))
        {
            acts.Add(OperateActEntry(ActBoss, Int(row, "boss_event_id")));
        }
        foreach (JsonData row in Rows("collect_item"))
        {
            int id = Int(row, "collect_event_id");
            if (!acts.Exists(act => Int(act, "act_id") == id))
            {
                acts.Add(OperateActEntry(ActCollect, id));
            }
        }
        foreach (JsonData row in Rows("full_service_boss"))
        {
            acts.Add(OperateActEntry(ActWorldBoss, Int(row, "world_boss_event_id")));
        }
        List<string> children = acts.ConvertAll(act => Str(act, "act_id"));
        foreach (JsonData row in Rows("store"))
        {
            int id = Int(row, "parent_cate_id");
            if (id >= 100 && !acts.Exists(act => Int(act, "act_id") == id))
            {
                JsonData main = OperateActEntry(ActMain, id);
                foreach (string k in new[] { "task_act_open", "task_start_time", "task_end_time", "store_icon_id", "act_story_show_type" })
                {
                    main[k] = 0;
                }
                main["store_act_open"] = 1;
                main["act_store_id"] = id;
                main["store_start_time"] = main["start_time"];
                main["store_end_time"] = main["end_time"];
                main["act_story_type"] = id;
                main["child_act"] = string.Join(":", children);
                acts.Add(main);
            }
        }
        return acts;
    }

    JsonData OperateActEntry(int type, int id)
    {
        int day = Now - Now % 86400, start = day - 86400, end = day + 8 * 86400;
        JsonData banner = Rows("activity_banner").Find(b => Int(b, "event_id") == id);
        return Obj("type", type, "act_id", id, "act_name", banner == null ? id.ToString() : Str(banner, "event_name"), "icon_id", 0,
            "start_time", start, "end_time", end, "update_time", start, "create_time", start, "main_act_id", 0, "act_story_type", 0,
            "map_id", 0, "boss_event_id", type == ActBoss ? id : 0, "build_id", 0, "sub_act_start_time", start, "sub_act_end_time", end);
    }

    /// <summary>operate_act: [{type, act: [the running events of that type]}].</summary>
    JsonData OperateActList()
    {
        JsonData list = Arr();
        foreach (JsonData act in OperateActs())
        {
            JsonData group = null;
            for (int i = 0; i < list.Count && group == null; i++)
            {
                group = Int(list[i], "type") == Int(act, "type") ? list[i] : null;
            }
            if (group == null)
            {
                group = Obj("type", Int(act, "type"), "act", Arr());
                list.Add(group);
            }
            group["act"].Add(act);
        }
        return list;
    }

    /// <summary>The running event act_id of that type, or a game error.</summary>
    JsonData OperateActOf(Call c, int type)
    {
        JsonData act = OperateActs().Find(x => Int(x, "act_id") == c.Int("act_id") && Int(x, "type") == type);
        if (act == null || Int(act, "end_time") <= Now)
        {
            throw new GameError(Errors.BadRequest, "no such event running");
        }
        return act;
    }

    /// <summary>act_id, act_type: {rank_reward: [{rank, reward}]}, the operate_rank_reward rows of the event (a row's
    /// rank is the last rank it rewards).</summary>
    JsonData OperateAct_RankReward(Call c)
    {
        _ = c.User;
        JsonData list = Arr();
        foreach (JsonData row in Rows("operate_rank_reward"))
        {
            if (Int(row, "act_id") == c.Int("act_id"))
            {
                list.Add(Obj("rank", Int(row, "rank"), "reward", Field(row, "Reward") ?? Arr()));
            }
        }
        return Obj("rank_reward", list);
    }

    // ---- ranks ----

    /// <summary>The accounts a friend rank lists: the player and those he follows.</summary>
    List<Account> RankFriends(Account a)
    {
        List<Account> list = FriendFollowed(a);
        list.Add(a);
        return list;
    }

    /// <summary>{role_id, star, level} of the account's helper role.</summary>
    static JsonData HelperInfo(Account a)
    {
        JsonData role = a.Roles.Find(r => Str(r, "role_id") == a.HelperId);
        return Obj("role_id", Num(role, "role_id"), "star", Num(role, "star"), "level", Num(role, "level"));
    }

    /// <summary>
    /// {rank: [rows beginIndex.. of the ranked accounts, best first], myRank: the player's row (rank 0 when unranked)};
    /// a row is the account's uid, nickname, level, helper_id, rank and relation to the player, then what fill adds.
    /// </summary>
    JsonData RankPage(Call c, List<Account> ranked, Action<Account, JsonData> fill)
    {
        Account a = c.User;
        int begin = Math.Max(0, c.Int("beginIndex")), num = c["num"] == "" ? ranked.Count : c.Int("num");
        JsonData rows = Arr();
        for (int i = begin; i < ranked.Count && rows.Count < num; i++)
        {
            rows.Add(RankRow(a, ranked[i], i + 1, fill));
        }
        return Obj("rank", rows, "myRank", RankRow(a, a, ranked.IndexOf(a) + 1, fill));
    }

    JsonData RankRow(Account viewer, Account who, int rank, Action<Account, JsonData> fill)
    {
        JsonData row = Obj("uid", who.Id, "nickname", who.Nickname, "level", who.Level, "helper_id", HelperInfo(who), "rank", rank,
            "relation", who == viewer ? 0 : Relation(viewer, who));
        fill(who, row);
        return row;
    }
}
