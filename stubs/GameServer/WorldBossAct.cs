// Stand-in for the game's server: the world boss, one boss every player fights down together (WorldBossAct).
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The boss of a world boss activity (its full_service_boss row) has its enemy's hp for every player together; each
/// fight (for the row's Cost) takes its damage off it. When it falls, everyone who hurt it gets the row's BossReward.
/// Ranks: the most damage first.
/// </summary>
public partial class GameServer
{
    class WorldBoss
    {
        public long Hurt, Count;
        /// <summary>Each player's damage and fights.</summary>
        public Dictionary<Account, long[]> By = new Dictionary<Account, long[]>();
    }

    readonly Dictionary<int, WorldBoss> worldBosses = new Dictionary<int, WorldBoss>();

    JsonData WorldBossRow(Call c)
    {
        int act = Int(OperateActOf(c, ActWorldBoss), "act_id");
        return Rows("full_service_boss").Find(r => Int(r, "world_boss_event_id") == act);
    }

    WorldBoss WorldBossOf(JsonData row)
    {
        int act = Int(row, "world_boss_event_id");
        if (!worldBosses.ContainsKey(act))
        {
            worldBosses[act] = new WorldBoss();
        }
        return worldBosses[act];
    }

    long WorldBossHp(JsonData row)
    {
        return Num(Row("enemy", "enemy_id", Int(row, "enemy_id")), "hp");
    }

    /// <summary>As WorldBossActInfo reads it: battle_id, enemy_id, total_hp, total_hurt, self_hurt, world and own fights.</summary>
    JsonData WorldBossInfo(Account a, JsonData row)
    {
        WorldBoss w = WorldBossOf(row);
        long[] mine = w.By.GetValueOrDefault(a) ?? new long[2];
        return Obj("battle_id", Int(row, "battle_id"), "enemy_id", Int(row, "enemy_id"), "total_hp", WorldBossHp(row), "total_hurt", w.Hurt,
            "self_hurt", mine[0], "world_fight_count", w.Count, "self_fight_count", mine[1]);
    }

    /// <summary>act_id: the boss and the player's part.</summary>
    JsonData WorldBossAct_ActInfo(Call c)
    {
        return WorldBossInfo(c.User, WorldBossRow(c));
    }

    /// <summary>team_id, helper_user_id, helper_element, act_id: a fight on the living boss (the row's battle), for its Cost.</summary>
    JsonData WorldBossAct_BeginFight(Call c)
    {
        Account a = c.User;
        JsonData row = WorldBossRow(c);
        BattleCheck(WorldBossOf(row).Hurt < WorldBossHp(row), "the boss has fallen");
        return BattleBegin(a, c, "worldboss", Int(row, "world_boss_event_id"), 0, Int(row, "battle_id"), Field(row, "Cost"), Arr());
    }

    /// <summary>act_id, hurt: the fight's damage; the blow that fells the boss rewards all who hurt it. {update (the
    /// act's info), user_role (the team's roles by id), changed}.</summary>
    JsonData WorldBossAct_EndFight(Call c)
    {
        Account a = c.User;
        JsonData row = WorldBossRow(c);
        JsonData battle = BattleTake(a, "worldboss");
        WorldBoss w = WorldBossOf(row);
        long hurt, hp = WorldBossHp(row);
        long.TryParse(c["hurt"], out hurt);
        hurt = Math.Clamp(hurt, 0, Math.Max(0, hp - w.Hurt));
        long[] mine = w.By.GetValueOrDefault(a) ?? new long[2];
        w.By[a] = mine;
        mine[0] += hurt;
        mine[1]++;
        w.Count++;
        w.Hurt += hurt;
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        if (hurt > 0 && w.Hurt >= hp)
        {
            foreach (KeyValuePair<Account, long[]> fighter in w.By)
            {
                if (fighter.Value[0] > 0)
                {
                    ShopGive(fighter.Key, Field(row, "BossReward"), 1, fighter.Key == a ? block : Obj());
                }
            }
        }
        JsonData roles = Obj();
        for (int i = 0; i < battle["roles"].Count; i++)
        {
            JsonData role = OwnedRole(a, (int)Num(battle["roles"][i]));
            roles[Str(role, "role_id")] = role;
        }
        return Obj("update", WorldBossInfo(a, row), "user_role", roles, "changed", ShopChanged(a, mark, block));
    }

    JsonData WorldBossRank(Call c, List<Account> among)
    {
        WorldBoss w = WorldBossOf(WorldBossRow(c));
        List<Account> ranked = new List<Account>(w.By.Keys);
        ranked.RemoveAll(x => w.By[x][0] <= 0 || (among != null && !among.Contains(x)));
        ranked.Sort((x, y) => w.By[y][0].CompareTo(w.By[x][0]));
        return RankPage(c, ranked, (who, row) => row["hurt"] = (w.By.GetValueOrDefault(who) ?? new long[2])[0]);
    }

    /// <summary>act_id, beginIndex, num: the world's rank by damage.</summary>
    JsonData WorldBossAct_BossActRankWorld(Call c)
    {
        return WorldBossRank(c, null);
    }

    /// <summary>act_id: the rank among the player and those he follows.</summary>
    JsonData WorldBossAct_BossActRankFriend(Call c)
    {
        return WorldBossRank(c, RankFriends(c.User));
    }
}
