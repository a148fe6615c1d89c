// Stand-in for the game's server: the boss activity, a tower of floor bosses (BossAct).
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Each player climbs the activity's floors (boss_event row of the act id, boss_max_lv floors): a floor's boss is the
/// event's enemy boss_id_increase levels up a floor, its hp grown with its level, and keeps the damage of past fights.
/// Killing it gives the floor's boss_event_reward Reward and opens the next floor; a reset starts from floor 1 again.
/// Ranks: the highest floor reached, the earliest first.
/// </summary>
public partial class GameServer
{
    class ActFloor
    {
        public int Cur = 1, Max = 1, Time;
        public long Left = -1;
    }

    readonly Dictionary<int, Dictionary<Account, ActFloor>> floors = new Dictionary<int, Dictionary<Account, ActFloor>>();

    ActFloor Floor(Account a, int act)
    {
        Dictionary<Account, ActFloor> players;
        if (!floors.TryGetValue(act, out players))
        {
            players = new Dictionary<Account, ActFloor>();
            floors[act] = players;
        }
        ActFloor f;
        if (!players.TryGetValue(a, out f))
        {
            f = new ActFloor { Time = Now };
            players[a] = f;
        }
        if (f.Left < 0)
        {
            f.Left = FloorBoss(act, f.Cur)[1];
        }
        return f;
    }

    /// <summary>[enemy id, hp, level] of the floor's boss.</summary>
    long[] FloorBoss(int act, int floor)
    {
        JsonData ev = Row("boss_event", "boss_event_id", act);
        JsonData enemy = Row("enemy", "enemy_id", Num(Units(Field(ev, "enemy_id"))[0]));
        long level = Math.Max(1, Num(enemy, "level")), grown = level + (floor - 1) * Num(ev, "boss_id_increase");
        return new[] { Num(enemy, "enemy_id"), Num(enemy, "hp") * grown / level, grown };
    }

    /// <summary>The floor's boss_event_reward row (LevelRange holds the floor).</summary>
    JsonData FloorReward(int act, int floor)
    {
        return Rows("boss_event_reward").Find(r => Int(r, "boss_event_id") == act && Field(r, "LevelRange") != null
            && floor >= Num(r["LevelRange"][0]) && floor <= Num(r["LevelRange"][1]));
    }

    /// <summary>The players of the activity (among them only, unless null), the highest floor first, then the earliest.</summary>
    List<Account> FloorRanked(int act, List<Account> among)
    {
        Dictionary<Account, ActFloor> players = floors.GetValueOrDefault(act) ?? new Dictionary<Account, ActFloor>();
        List<Account> ranked = new List<Account>(players.Keys);
        ranked.RemoveAll(x => among != null && !among.Contains(x));
        ranked.Sort((x, y) => players[x].Max != players[y].Max ? players[y].Max - players[x].Max : players[x].Time - players[y].Time);
        return ranked;
    }

    /// <summary>As BossActivityModel reads it: curFloor, maxFloor (the highest reached), eventId, boss_list (the floor's
    /// boss while it lives), fighting, rank (world), drop_result.</summary>
    JsonData FloorInfo(Account a, int act)
    {
        ActFloor f = Floor(a, act);
        long[] boss = FloorBoss(act, f.Cur);
        JsonData list = Arr();
        if (f.Left > 0)
        {
            list.Add(Obj("boss_id", boss[0], "leftBlood", f.Left, "maxBlood", boss[1], "level", boss[2]));
        }
        return Obj("curFloor", f.Cur, "maxFloor", f.Max, "eventId", act, "boss_list", list,
            "fighting", a.Battle != null && Str(a.Battle, "kind") == "bossact", "rank", FloorRanked(act, null).IndexOf(a) + 1,
            "drop_result", null);
    }

    /// <summary>act_id: the player's floors.</summary>
    JsonData BossAct_BossActInfo(Call c)
    {
        return FloorInfo(c.User, Int(OperateActOf(c, ActBoss), "act_id"));
    }

    /// <summary>act_id: back to floor 1.</summary>
    JsonData BossAct_ResetFloor(Call c)
    {
        Account a = c.User;
        int act = Int(OperateActOf(c, ActBoss), "act_id");
        ActFloor f = Floor(a, act);
        f.Cur = 1;
        f.Left = FloorBoss(act, 1)[1];
        return FloorInfo(a, act);
    }

    /// <summary>team_id, helper_user_id, helper_element, act_id: a fight on the floor's living boss (the event's battle),
    /// for the floor's cost.</summary>
    JsonData BossAct_BeginFight(Call c)
    {
        Account a = c.User;
        int act = Int(OperateActOf(c, ActBoss), "act_id");
        ActFloor f = Floor(a, act);
        BattleCheck(f.Left > 0, "every floor is cleared");
        return BattleBegin(a, c, "bossact", act, 0, Int(Row("boss_event", "boss_event_id", act), "battle_id"),
            Field(FloorReward(act, f.Cur), "Cost"), Arr());
    }

    /// <summary>act_id, blood (JSON {enemy id: damage}): takes the damage off the floor's boss; a kill gives the floor's
    /// reward and opens the next floor. {update: {act_info}, user_role (the team's roles by id), changed}.</summary>
    JsonData BossAct_EndFight(Call c)
    {
        Account a = c.User;
        int act = Int(OperateActOf(c, ActBoss), "act_id");
        JsonData battle = BattleTake(a, "bossact");
        ActFloor f = Floor(a, act);
        long blood = 0;
        JsonData hits = JsonMapper.ToObject(c["blood"] == "" ? "{}" : c["blood"]);
        foreach (string k in hits.IsObject ? hits.Keys : new List<string>())
        {
            blood += Math.Max(0, Num(hits[k]));
        }
        f.Left -= Math.Min(blood, f.Left);
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        if (f.Left <= 0)
        {
            ShopGive(a, Field(FloorReward(act, f.Cur), "Reward"), 1, block);
            if (f.Cur < Int(Row("boss_event", "boss_event_id", act), "boss_max_lv"))
            {
                f.Cur++;
                f.Left = FloorBoss(act, f.Cur)[1];
            }
            if (f.Cur > f.Max || f.Left <= 0)
            {
                f.Max = f.Cur;
                f.Time = Now;
            }
        }
        JsonData roles = Obj();
        for (int i = 0; i < battle["roles"].Count; i++)
        {
            JsonData role = OwnedRole(a, (int)Num(battle["roles"][i]));
            roles[Str(role, "role_id")] = role;
        }
        return Obj("update", Obj("act_info", FloorInfo(a, act)), "user_role", roles, "changed", ShopChanged(a, mark, block));
    }

    JsonData FloorRank(Call c, List<Account> among)
    {
        int act = Int(OperateActOf(c, ActBoss), "act_id");
        return RankPage(c, FloorRanked(act, among), (who, row) =>
        {
            ActFloor f = Floor(who, act);
            row["floor"] = f == null ? 0 : f.Max;
            row["time"] = f == null ? 0 : f.Time;
        });
    }

    /// <summary>act_id, beginIndex, num: the world's rank.</summary>
    JsonData BossAct_BossActRankWorld(Call c)
    {
        return FloorRank(c, null);
    }

    /// <summary>act_id: the rank among the player and those he follows.</summary>
    JsonData BossAct_BossActRankFriend(Call c)
    {
        return FloorRank(c, RankFriends(c.User));
    }
}
