// Stand-in for the game's server: the quest map calls (Quest), from the map, map_explore and map_event tables;
// the helper choice; auto exploration (map_explore, game_config MapExploreTime / MapExploreCost) and the
// encounters it triggers (map.encounter_prob, map_encounter).
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Test flag: sets the ap and the faith (all of it free) of the account of this name.</summary>
    public void SetApAndFaith(string username, int ap, long faith)
    {
        lock (sync)
        {
            Account a = accounts[username];
            a.Ap = ap;
            a.ApTime = Now;
            a.Wallet["faith"] = 0;
            a.Wallet["faith_free"] = faith;
        }
    }

    /// <summary>{map_id: 1} for each map holding an event whose prev_event_id the account has reached.</summary>
    JsonData Quest_GetOpenMap(Call c)
    {
        Account a = c.User;
        c.Keyed = true;
        JsonData open = Obj();
        foreach (JsonData ev in Rows("map_event"))
        {
            int map = Int(ev, "map_id");
            if (Int(ev, "prev_event_id") <= a.LatestEvent && Row("map", "map_id", map) != null)
            {
                open[map.ToString()] = 1;
            }
        }
        return open;
    }

    /// <summary>{map_id: map block} for the known ids of map_ids (a JSON array).</summary>
    JsonData Quest_Maps(Call c)
    {
        Account a = c.User;
        c.Keyed = true;
        JsonData maps = Obj();
        JsonData ids = JsonMapper.ToObject(c["map_ids"] == "" ? "[]" : c["map_ids"]);
        for (int i = 0; ids.IsArray && i < ids.Count; i++)
        {
            int map = (int)Num(ids[i]);
            if (Row("map", "map_id", map) != null)
            {
                maps[map.ToString()] = MapBlock(a, map);
            }
        }
        return maps;
    }

    JsonData Quest_Map(Call c)
    {
        Account a = c.User;
        if (Row("map", "map_id", c.Int("map_id")) == null)
        {
            throw new GameError(Errors.NoSuchMap, "no such map");
        }
        JsonData r = MapBlock(a, c.Int("map_id"));
        r["user_encounter"] = QuestEncounter(a);
        return r;
    }

    /// <summary>
    /// MapModel.SetMapInfo's block: {explore_id: {event_id: finish count}} for every explore point of
    /// the map and every event of each, explore_finish_count, explore_total_count (map_explore.times),
    /// story_act_max_event_id.
    /// </summary>
    JsonData MapBlock(Account a, int map)
    {
        QuestDailyReset(a);
        JsonData block = Obj(), finish = Obj(), total = Obj();
        foreach (JsonData ex in Rows("map_explore"))
        {
            int id = Int(ex, "explore_id");
            if (Int(ex, "map_id") != map)
            {
                continue;
            }
            JsonData events = Obj();
            foreach (JsonData ev in Rows("map_event"))
            {
                if (Int(ev, "explore_id") == id)
                {
                    events[Int(ev, "event_id").ToString()] = a.Events.GetValueOrDefault(Int(ev, "event_id"));
                }
            }
            block[id.ToString()] = events;
            finish[id.ToString()] = a.ExploreFinish.GetValueOrDefault(id);
            total[id.ToString()] = Int(ex, "times");
        }
        block["explore_finish_count"] = finish;
        block["explore_total_count"] = total;
        block["story_act_max_event_id"] = a.StoryActMax.GetValueOrDefault(map);
        return block;
    }

    /// <summary>
    /// Counts of events and points whose times_refresh_type is 1 (daily) start again on a new day.
    /// </summary>
    void QuestDailyReset(Account a)
    {
        int day = Now / 86400;
        if (a.QuestDay == day)
        {
            return;
        }
        a.QuestDay = day;
        foreach (JsonData ev in Rows("map_event"))
        {
            if (Int(ev, "times_refresh_type") == 1)
            {
                a.Events.Remove(Int(ev, "event_id"));
            }
        }
        foreach (JsonData ex in Rows("map_explore"))
        {
            if (Int(ex, "times_refresh_type") == 1)
            {
                a.ExploreFinish.Remove(Int(ex, "explore_id"));
            }
        }
    }

    /// <summary>
    /// The players offered as helpers: up to 5 other accounts, each with its helper trumps by slot.
    /// </summary>
    JsonData Quest_ChooseHelper(Call c)
    {
        Account a = c.User;
        c.Keyed = true;
        JsonData list = Arr();
        foreach (Account other in accounts.Values)
        {
            if (other == a || list.Count >= 5)
            {
                continue;
            }
            JsonData trumps = Obj();
            foreach (string slot in other.HelpTrumps.Keys)
            {
                string uuid = other.HelpTrumps[slot] == null ? "" : other.HelpTrumps[slot].ToString();
                JsonData trump = other.Trumps.Find(t => Str(t, "trump_uuid") == uuid);
                if (trump != null)
                {
                    trumps[slot] = trump;
                }
            }
            list.Add(Obj("user_id", other.Id.ToString(), "updatetime", Now, "nickname", other.Nickname, "level", other.Level,
                "summary", other.Summary, "user_trump", trumps, "isfriend", 0));
        }
        return list;
    }

    /// <summary>
    /// Starts an auto exploration: explore_id allows it (autoquest_type above 0) and is explored,
    /// role_id is the account's and free, a slot is free (user_lvup.map_explore), time_index picks a
    /// run length of MapExploreTime (keys in seconds, shortest first).
    /// </summary>
    JsonData Quest_AutoQuest(Call c)
    {
        Account a = c.User;
        int explore = c.Int("explore_id"), index = c.Int("time_index");
        string role = c["role_id"];
        JsonData row = Row("map_explore", "explore_id", explore);
        List<int> times = QuestRunTimes();
        if (row == null || Int(row, "autoquest_type") <= 0 || !QuestExplored(a, explore))
        {
            throw new GameError(Errors.BadRequest, "this point cannot be explored automatically");
        }
        if (!a.Roles.Exists(r => Num(r, "role_id").ToString() == role) || index < 0 || index >= times.Count)
        {
            throw new GameError(Errors.BadRequest, "no such role or run length");
        }
        if (a.AutoQuests.Exists(q => Int(q, "explore_id") == explore || Str(q, "role_id") == role))
        {
            throw new GameError(Errors.BadRequest, "point or role already exploring");
        }
        if (a.AutoQuests.Count >= Int(Row("user_lvup", "level_id", a.Level), "map_explore"))
        {
            throw new GameError(Errors.NotEnough, "no free exploration slot");
        }
        JsonData quest = Obj("explore_id", explore, "role_id", role, "endtime", Now + times[index], "time_index", index,
            "cd", times[index]);
        a.AutoQuests.Add(quest);
        return Obj("auto_quest", quest);
    }

    /// <summary>Ends a run with no reward.</summary>
    JsonData Quest_CancelAutoQuest(Call c)
    {
        QuestTakeRun(c.User, c.Int("explore_id"));
        return Obj("reward", null);
    }

    /// <summary>Ends a run now for MapExploreCost[time_index] faith (faith_free first), with its rewards.</summary>
    JsonData Quest_SkipAutoQuest(Call c)
    {
        Account a = c.User;
        JsonData quest = QuestFindRun(a, c.Int("explore_id"));
        JsonData costs = Field(GameConfig, "MapExploreCost");
        long cost = costs == null || !costs.IsArray || costs.Count == 0 ? 0
            : Num(costs[Math.Min(Int(quest, "time_index"), costs.Count - 1)]);
        long free = a.Wallet.GetValueOrDefault("faith_free"), paid = a.Wallet.GetValueOrDefault("faith");
        if (free + paid < cost)
        {
            throw new GameError(Errors.NotEnough, "not enough faith");
        }
        a.Wallet["faith_free"] = free - Math.Min(free, cost);
        a.Wallet["faith"] = paid - (cost - Math.Min(free, cost));
        return QuestFinishRun(a, quest);
    }

    /// <summary>Takes a run whose time is up, with its rewards.</summary>
    JsonData Quest_FinishAutoQuest(Call c)
    {
        Account a = c.User;
        JsonData quest = QuestFindRun(a, c.Int("explore_id"));
        if (Int(quest, "endtime") > Now)
        {
            throw new GameError(Errors.BadRequest, "exploration not finished");
        }
        return QuestFinishRun(a, quest);
    }

    /// <summary>
    /// The point's rewards that the role's quest ability reaches (a unit's autoquest), times the
    /// run length's MapExploreTime value; the run's time counts to auto_quest_time; the point's map
    /// may trigger an encounter.
    /// </summary>
    JsonData QuestFinishRun(Account a, JsonData quest)
    {
        QuestTakeRun(a, Int(quest, "explore_id"));
        JsonData point = Row("map_explore", "explore_id", Int(quest, "explore_id"));
        JsonData roleEntry = a.Roles.Find(r => Num(r, "role_id").ToString() == Str(quest, "role_id"));
        JsonData role = Row("role", "role_id", Num(roleEntry, "role_id"));
        int ability = Int(role, "autoquest") + Int(role, "autoquest_up") * (Int(roleEntry, "level") - 1);
        int seconds = QuestRunTimes()[Int(quest, "time_index")];
        long times = Math.Max(1, Num(Field(Field(GameConfig, "MapExploreTime"), seconds.ToString())));
        JsonData reward = Arr();
        JsonData units = Field(point, "Reward");
        for (int i = 0; units != null && units.IsArray && i < units.Count; i++)
        {
            if (Int(units[i], "autoquest") <= ability)
            {
                reward.Add(Obj("type", Str(units[i], "type"), "id", Int(units[i], "id"), "num", Num(units[i], "num") * times));
            }
        }
        a.AutoQuestTime += seconds;
        JsonData changed = QuestChanged(a, reward);
        JsonData encounter = QuestTrigger(a, Int(point, "map_id"));
        changed["user_base"] = UserBase(a);
        return Obj("changed", changed, "encounter", encounter);
    }

    /// <summary>
    /// Gives reward and returns the changed block of it: user_role, user_trump, user_memory,
    /// user_item (the entries it added or changed) and reward (RewardModel's block).
    /// </summary>
    JsonData QuestChanged(Account a, JsonData reward)
    {
        int roles = a.Roles.Count, trumps = a.Trumps.Count, memories = a.Memories.Count;
        Give(a, reward);
        JsonData block = Obj(), items = Arr(), memoryIds = Arr();
        for (int i = 0; i < reward.Count; i++)
        {
            string type = Str(reward[i], "type");
            string id = Int(reward[i], "id").ToString();
            long num = Num(reward[i], "num");
            if (type == "item" || type == "trump" || type == "role" || type == "skin")
            {
                if (!block.ContainsKey(type))
                {
                    block[type] = Obj();
                }
                block[type][id] = Num(Field(block[type], id)) + num;
                if (type == "item")
                {
                    items.Add(Obj("item_id", Int(reward[i], "id"), "num", a.Items.GetValueOrDefault(Int(reward[i], "id"))));
                }
            }
            else if (type == "memory")
            {
                memoryIds.Add(Int(reward[i], "id"));
            }
            else
            {
                block[type] = Num(Field(block, type)) + num;
            }
        }
        if (memoryIds.Count > 0)
        {
            block["memory_id"] = memoryIds;
        }
        return Obj("user_role", Arr(a.Roles.GetRange(roles, a.Roles.Count - roles)),
            "user_trump", Arr(a.Trumps.GetRange(trumps, a.Trumps.Count - trumps)),
            "user_memory", Arr(a.Memories.GetRange(memories, a.Memories.Count - memories)), "user_item", items, "reward", block);
    }

    /// <summary>
    /// With no open encounter, map's encounter_prob (percent) may trigger one of its map_encounter
    /// rows (by weight); returns the new encounter or null.
    /// </summary>
    JsonData QuestTrigger(Account a, int map)
    {
        int prob = Int(Row("map", "map_id", map), "encounter_prob");
        List<JsonData> rows = Rows("map_encounter").FindAll(r => Int(r, "map_id") == map);
        int total = 0;
        rows.ForEach(r => total += Math.Max(1, Int(r, "weight")));
        if (QuestEncounter(a) != null || rows.Count == 0 || Random.Shared.Next(100) >= prob)
        {
            return null;
        }
        int pick = Random.Shared.Next(total);
        foreach (JsonData row in rows)
        {
            pick -= Math.Max(1, Int(row, "weight"));
            if (pick < 0)
            {
                a.Encounter = Obj("event_id", Int(row, "id"), "trigger_time", Now, "try_times", 0);
                break;
            }
        }
        return a.Encounter;
    }

    /// <summary>The open encounter: before trigger_time + times_limit and with tries left (times below 0: no limit).</summary>
    JsonData QuestEncounter(Account a)
    {
        JsonData row = a.Encounter == null ? null : Row("map_encounter", "id", Int(a.Encounter, "event_id"));
        if (row == null || Int(a.Encounter, "trigger_time") + Int(row, "times_limit") <= Now
            || (Int(row, "times") >= 0 && Int(a.Encounter, "try_times") >= Int(row, "times")))
        {
            a.Encounter = null;
        }
        return a.Encounter;
    }

    /// <summary>Run lengths in seconds (the keys of game_config MapExploreTime), shortest first.</summary>
    List<int> QuestRunTimes()
    {
        List<int> times = new List<int>();
        JsonData table = Field(GameConfig, "MapExploreTime");
        if (table != null && table.IsObject)
        {
            foreach (string key in table.Keys)
            {
                times.Add(int.Parse(key));
            }
        }
        times.Sort();
        return times;
    }

    /// <summary>Every main event (event_type 1) of the point is cleared.</summary>
    bool QuestExplored(Account a, int explore)
    {
        foreach (JsonData ev in Rows("map_event"))
        {
            int id = Int(ev, "event_id");
            if (Int(ev, "explore_id") == explore && Int(ev, "event_type") == 1 && a.Events.GetValueOrDefault(id) <= 0 && id > a.LatestEvent)
            {
                return false;
            }
        }
        return true;
    }

    JsonData QuestFindRun(Account a, int explore)
    {
        JsonData quest = a.AutoQuests.Find(q => Int(q, "explore_id") == explore);
        if (quest == null)
        {
            throw new GameError(Errors.BadRequest, "no exploration at this point");
        }
        return quest;
    }

    void QuestTakeRun(Account a, int explore)
    {
        a.AutoQuests.Remove(QuestFindRun(a, explore));
    }

    /// <summary>user_role_out: {role_id: 301} for each role out on an auto exploration.</summary>
    JsonData QuestRolesOut(Account a)
    {
        JsonData rolesOut = Obj();
        foreach (JsonData quest in a.AutoQuests)
        {
            rolesOut[Str(quest, "role_id")] = 301;
        }
        return rolesOut;
    }
}
