// Stand-in for the game's server: the raid bosses (Boss).
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A won fight of a raid map event (a map_event with a multiple_boss row; the quest's count of wins) finds that
/// event's boss for the player. Its finder fights it, and invites others (1 friends, 2 players whose level is in
/// game_config BossInviteLvrange, 3 everyone) to help, until its blood is gone or its boss_time is up; then each
/// fighter takes the reward once. Helping another's boss uses one of the day's fights (multiple_support_free_time,
/// more bought for MultipleSupportResetCost faith).
/// </summary>
public partial class GameServer
{
    /// <summary>An account's raid state: the day's fights used and bought, reports made, wins of each raid event seen,
    /// the boss of the fight under way.</summary>
    class BossState
    {
        public int Day, Used, Bought, Reports;
        public Dictionary<int, int> Wins = new Dictionary<int, int>();
        public Raid Fighting;
    }

    class Raid
    {
        public string Oid;
        public int Event, Enemy, Created;
        public long Max, Left;
        public Account Finder, Killer;
        public List<int> Invites = new List<int>();
        public List<RaidFight> Fights = new List<RaidFight>();
    }

    /// <summary>One player's part in a raid: blood taken, the team of the last fight, reward taken, who reported him.</summary>
    class RaidFight
    {
        public Account Who;
        public long Blood;
        public bool Rewarded;
        public JsonData Team = Obj();
        public HashSet<Account> Reporters = new HashSet<Account>();
    }

    readonly Dictionary<Account, BossState> bosses = new Dictionary<Account, BossState>();
    readonly List<Raid> raids = new List<Raid>();

    /// <summary>The account's raid state, its daily counts reset and the bosses of its new raid event wins found.</summary>
    BossState Bosses(Account a)
    {
        BossState s;
        if (!bosses.TryGetValue(a, out s))
        {
            s = new BossState();
            bosses[a] = s;
        }
        if (s.Day != Now / 86400)
        {
            s.Day = Now / 86400;
            s.Used = 0;
            s.Bought = 0;
        }
        foreach (JsonData row in Rows("multiple_boss"))
        {
            int ev = Int(row, "map_event_id"), wins = a.Events.GetValueOrDefault(ev);
            if (wins > s.Wins.GetValueOrDefault(ev) && !raids.Exists(r => r.Finder == a && r.Event == ev && RaidOpen(r)))
            {
                long hp = Num(Row("enemy", "enemy_id", Int(row, "enemy_id")), "hp");
                raids.Add(new Raid { Oid = (10001 + raids.Count).ToString(), Event = ev, Enemy = Int(row, "enemy_id"), Created = Now,
                    Max = hp, Left = hp, Finder = a });
            }
            s.Wins[ev] = wins;
        }
        return s;
    }

    bool RaidOpen(Raid r)
    {
        return r.Left > 0 && r.Created + Int(Row("multiple_boss", "map_event_id", r.Event), "boss_time") > Now;
    }

    Raid RaidOf(Call c)
    {
        Bosses(c.User);
        Raid r = raids.Find(x => x.Oid == c["boss_oid"]);
        if (r == null)
        {
            throw new GameError(Errors.BadRequest, "no such boss");
        }
        return r;
    }

    /// <summary>A boss as MultyBossModel reads it, seen by viewer: his blood taken, whether he dealt the last blow,
    /// whether a reward waits for him (1) now that it is over.</summary>
    JsonData RaidEntry(Raid r, Account viewer)
    {
        RaidFight mine = r.Fights.Find(f => f.Who == viewer);
        return Obj("boss_id", r.Enemy, "leftBlood", r.Left, "maxBlood", r.Max, "eventId", r.Event, "source", RaidHelper(r, r.Finder, viewer),
            "record", null, "boss_oid", r.Oid, "sourceUid", r.Finder.Id, "blood", mine == null ? 0 : mine.Blood, "last", r.Killer == viewer,
            "create_time", r.Created, "overReward", Arr(), "firstReward", Arr(), "inviteType", Arr(r.Invites),
            "reward", mine != null && !mine.Rewarded && !RaidOpen(r) ? 1 : 0, "win", r.Left <= 0 ? 1 : 0);
    }

    /// <summary>A fighter as MultyBossHelper reads it; report 1 when viewer reported him.</summary>
    static JsonData RaidHelper(Raid r, Account who, Account viewer)
    {
        RaidFight f = r.Fights.Find(x => x.Who == who);
        return Obj("uid", who.Id, "nickname", who.Nickname, "helper_id", HelperInfo(who), "level", who.Level,
            "team", f == null ? Obj() : f.Team, "teamList", null, "blood", f == null ? 0 : f.Blood,
            "report", f != null && f.Reporters.Contains(viewer) ? 1 : 0, "win", r.Left <= 0 ? 1 : 0);
    }

    JsonData RaidPage(Call c, List<Raid> list)
    {
        JsonData page = Arr();
        for (int i = Math.Max(0, c.Int("begin_index")); i < list.Count && page.Count < c.Int("num"); i++)
        {
            page.Add(RaidEntry(list[i], c.User));
        }
        return Obj("total", list.Count, "data", page);
    }

    JsonData NextBuyCost(BossState s)
    {
        JsonData costs = Field(GameConfig, "MultipleSupportResetCost");
        long faith = costs == null || costs.Count == 0 ? 0 : Num(costs[Math.Min(s.Bought, costs.Count - 1)]);
        return Arr(new[] { Unit("faith_free", 0, faith) });
    }

    /// <summary>{maxCount, leftCount, buyTimes, reportTimes, nextCost}: the day's free fights on others' bosses, those left,
    /// those bought, reports left (report_times) and what the next fights cost.</summary>
    JsonData Boss_Info(Call c)
    {
        BossState s = Bosses(c.User);
        long max = Num(GameConfig, "multiple_support_free_time");
        return Obj("maxCount", max, "leftCount", max + s.Bought - s.Used, "buyTimes", s.Bought,
            "reportTimes", Num(GameConfig, "report_times") - s.Reports, "nextCost", NextBuyCost(s));
    }

    /// <summary>Buys the day's fights again (multiple_support_free_time more).</summary>
    JsonData Boss_ResetFightCount(Call c)
    {
        Account a = c.User;
        BossState s = Bosses(a);
        ShopPay(a, NextBuyCost(s), 1);
        s.Bought += (int)Num(GameConfig, "multiple_support_free_time");
        return Obj("changed", Obj("user_base", UserBase(a)));
    }

    /// <summary>begin_index, num: {total, data: [a page of the open bosses the players the account follows asked their
    /// friends to help with]}.</summary>
    JsonData Boss_BossFriend(Call c)
    {
        Account a = c.User;
        Bosses(a);
        List<Account> friends = RankFriends(a);
        return RaidPage(c, raids.FindAll(r => r.Finder != a && friends.Contains(r.Finder) && r.Invites.Contains(1) && RaidOpen(r)));
    }

    /// <summary>[the open bosses of others whose finders asked everyone, or the players of the account's level, to help].</summary>
    JsonData Boss_BossWorld(Call c)
    {
        Account a = c.User;
        Bosses(a);
        c.Keyed = true;
        JsonData range = Field(GameConfig, "BossInviteLvrange");
        bool inRange = range != null && range.Count > 1 && a.Level >= Num(range[0]) && a.Level <= Num(range[1]);
        JsonData list = Arr();
        foreach (Raid r in raids)
        {
            if (r.Finder != a && RaidOpen(r) && (r.Invites.Contains(3) || (r.Invites.Contains(2) && inRange)))
            {
                list.Add(RaidEntry(r, a));
            }
        }
        return list;
    }

    /// <summary>begin_index, num: {total, data: [a page of the bosses the account fought, newest first]}.</summary>
    JsonData Boss_BossFight(Call c)
    {
        Account a = c.User;
        Bosses(a);
        List<Raid> fought = raids.FindAll(r => r.Fights.Exists(f => f.Who == a));
        fought.Reverse();
        return RaidPage(c, fought);
    }

    /// <summary>{event id: the account's latest boss of that event}, [] when it found none.</summary>
    JsonData Boss_MyBoss(Call c)
    {
        Account a = c.User;
        Bosses(a);
        c.Keyed = true;
        JsonData mine = Obj();
        foreach (Raid r in raids)
        {
            if (r.Finder == a)
            {
                mine[r.Event.ToString()] = RaidEntry(r, a);
            }
        }
        return mine.Count > 0 ? mine : Arr();
    }

    /// <summary>boss_oid: the boss, whoever found it.</summary>
    JsonData Boss_Search(Call c)
    {
        return RaidEntry(RaidOf(c), c.User);
    }

    /// <summary>boss_oid: [its fighters], a list at the root.</summary>
    JsonData Boss_FightRecord(Call c)
    {
        Raid r = RaidOf(c);
        c.Keyed = true;
        JsonData list = Arr();
        foreach (RaidFight f in r.Fights)
        {
            list.Add(RaidHelper(r, f.Who, c.User));
        }
        return list;
    }

    /// <summary>type (JSON array of invite kinds 1-3), boss_oid: asks for help with the boss (anyone may pass it on; a
    /// boss that is over stays as it is).</summary>
    JsonData Boss_Invite(Call c)
    {
        Raid r = RaidOf(c);
        JsonData kinds = JsonMapper.ToObject(c["type"] == "" ? "[]" : c["type"]);
        for (int i = 0; kinds.IsArray && i < kinds.Count; i++)
        {
            int kind = (int)Num(kinds[i]);
            BattleCheck(kind >= 1 && kind <= 3, "no such invite");
            if (RaidOpen(r) && !r.Invites.Contains(kind))
            {
                r.Invites.Add(kind);
            }
        }
        return Obj();
    }

    /// <summary>fUid, boss_oid: reports a fighter of the boss (one of report_times).</summary>
    JsonData Boss_Report(Call c)
    {
        Account a = c.User;
        Raid r = RaidOf(c);
        BossState s = Bosses(a);
        RaidFight f = r.Fights.Find(x => x.Who.Id.ToString() == c["fUid"]);
        BattleCheck(f != null && f.Who != a && !f.Reporters.Contains(a), "no such fighter to report");
        if (s.Reports >= Num(GameConfig, "report_times"))
        {
            throw new GameError(Errors.NotEnough, "no reports left");
        }
        s.Reports++;
        f.Reporters.Add(a);
        return Obj();
    }

    /// <summary>team_id, helper_user_id, helper_element, boss_oid: a fight on an open boss (the first battle with its
    /// enemy), for its raid event's cost; on another's boss, one of the day's fights.</summary>
    JsonData Boss_BeginFight(Call c)
    {
        Account a = c.User;
        Raid r = RaidOf(c);
        BossState s = Bosses(a);
        BattleCheck(RaidOpen(r), "the boss is over");
        bool help = r.Finder != a;
        if (help && s.Used >= Num(GameConfig, "multiple_support_free_time") + s.Bought)
        {
            throw new GameError(Errors.NotEnough, "no fights left today");
        }
        JsonData ev = Row("map_event", "event_id", r.Event);
        JsonData wave = Rows("battle").Find(w => InList(Field(w, "enemy_ids"), r.Enemy.ToString()));
        JsonData reply = BattleBegin(a, c, "boss", r.Event, Int(ev, "map_id"), Int(wave, "battle_id"), Field(ev, "Cost"), Arr());
        s.Used += help ? 1 : 0;
        s.Fighting = r;
        return reply;
    }

    /// <summary>blood (the damage dealt): takes it off the boss of the fight under way; the blow that empties it kills it.
    /// {changed1, update (the boss)}.</summary>
    JsonData Boss_EndFight(Call c)
    {
        Account a = c.User;
        BossState s = Bosses(a);
        JsonData battle = BattleTake(a, "boss");
        Raid r = s.Fighting;
        long blood;
        long.TryParse(c["blood"], out blood);
        blood = RaidOpen(r) ? Math.Clamp(blood, 0, r.Left) : 0;
        RaidFight f = r.Fights.Find(x => x.Who == a);
        if (f == null)
        {
            f = new RaidFight { Who = a };
            r.Fights.Add(f);
        }
        f.Blood += blood;
        f.Team = Obj();
        for (int i = 0; i < battle["roles"].Count; i++)
        {
            JsonData role = OwnedRole(a, (int)Num(battle["roles"][i]));
            f.Team[Str(role, "role_id")] = Obj("role_id", Num(role, "role_id"), "star", Num(role, "star"), "level", Num(role, "level"));
        }
        r.Left -= blood;
        if (r.Left <= 0 && r.Killer == null)
        {
            r.Killer = a;
        }
        JsonData changed = Obj("user_base", UserBase(a), "user_role", Arr(), "user_trump", Arr(), "user_memory", Arr(), "user_item", Arr(),
            "reward", Obj());
        return Obj("changed1", changed, "update", RaidEntry(r, a));
    }

    /// <summary>What a fighter gets once the boss is over: killed, its SuccessReward (and DamageReward when his blood
    /// reached boss_damage), else its FailReward; first: the raid event's reward for the last blow.</summary>
    JsonData RaidReward(Raid r, Account a, bool first)
    {
        JsonData row = Row("multiple_boss", "map_event_id", r.Event);
        if (first)
        {
            return r.Killer == a ? Units(Field(Row("map_event", "event_id", r.Event), "Reward")) : Arr();
        }
        JsonData units = Units(Field(row, r.Left <= 0 ? "SuccessReward" : "FailReward"));
        RaidFight f = r.Fights.Find(x => x.Who == a);
        JsonData extra = Units(Field(row, "DamageReward"));
        for (int i = 0; r.Left <= 0 && f != null && f.Blood >= Num(row, "boss_damage") && i < extra.Count; i++)
        {
            units.Add(extra[i]);
        }
        return units;
    }

    /// <summary>boss_oid: {reward, reward1}: the reward blocks a fighter would take ([] for none).</summary>
    JsonData Boss_ShowReward(Call c)
    {
        Raid r = RaidOf(c);
        return Obj("reward", RaidRewardBlock(RaidReward(r, c.User, false)), "reward1", RaidRewardBlock(RaidReward(r, c.User, true)));
    }

    /// <summary>A reward block as MultyBossModel reads it: every key it asks for, null when not given; [] for none.</summary>
    static JsonData RaidRewardBlock(JsonData units)
    {
        JsonData block = Obj();
        for (int i = 0; i < units.Count; i++)
        {
            ShopNote(block, UnitType(units[i]), Int(units[i], "id"), Num(units[i], "num"));
        }
        foreach (string k in new[] { "exp", "gold", "soul", "faith", "faith_free", "friendly", "rolecoin", "item", "memory_id", "trump", "role" })
        {
            if (block.Count > 0 && !block.ContainsKey(k))
            {
                block[k] = null;
            }
        }
        return block.Count > 0 ? block : Arr();
    }

    /// <summary>boss_oid: a fighter takes his reward of a boss that is over, once. {changed, tips}.</summary>
    JsonData Boss_Reward(Call c)
    {
        Account a = c.User;
        Raid r = RaidOf(c);
        RaidFight f = r.Fights.Find(x => x.Who == a);
        BattleCheck(f != null && !f.Rewarded && !RaidOpen(r), "no reward to take");
        f.Rewarded = true;
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        ShopGive(a, RaidReward(r, a, false), 1, block);
        ShopGive(a, RaidReward(r, a, true), 1, block);
        return Obj("changed", ShopChanged(a, mark, block), "tips", Arr());
    }
}
