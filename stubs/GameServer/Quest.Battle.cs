// Stand-in for the game's server: the begin and finish of quest and encounter battles (Quest). The client fights the
// battle; begin pays the event's cost and sends the battle data (the team's roles and trumps, a helper's trump, the
// enemies of the battle table's waves, the reward to drop), finish applies the reward when the player won.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Exp the player and each role of the team get per AP the battle cost.</summary>
    const int BattleExpPerAp = 10;

    /// <summary>event_id (a map_event row with a battle, open), team_id, helper_user_id, helper_element.</summary>
    JsonData Quest_QuestBegin(Call c)
    {
        Account a = c.User;
        QuestDailyReset(a);
        JsonData ev = Row("map_event", "event_id", c.Int("event_id"));
        BattleCheck(ev != null && Int(ev, "battle_id") > 0 && Int(ev, "prev_event_id") <= a.LatestEvent, "no such battle event");
        int id = Int(ev, "event_id");
        BattleCheck(Int(ev, "challenge_times") < 0 || a.Events.GetValueOrDefault(id) < Int(ev, "challenge_times"), "no challenges left today");
        return BattleBegin(a, c, "quest", id, Int(ev, "map_id"), Int(ev, "battle_id"), Field(ev, "Cost"), Field(ev, "Reward"));
    }

    /// <summary>event_id (the open encounter's map_encounter id), team_id, helper_user_id, helper_element.</summary>
    JsonData Quest_EncounterBegin(Call c)
    {
        Account a = c.User;
        JsonData open = QuestEncounter(a);
        BattleCheck(open != null && Int(open, "event_id") == c.Int("event_id"), "no such encounter");
        JsonData row = Row("map_encounter", "id", c.Int("event_id"));
        JsonData reply = BattleBegin(a, c, "encounter", Int(row, "id"), Int(row, "map_id"), Int(row, "battle_id"), Field(row, "Cost"), Field(row, "Reward"));
        open["try_times"] = Int(open, "try_times") + 1;
        return reply;
    }

    /// <summary>winner: 0 the player won. Gives the event's reward and the battle exp on a win, and counts the event and its point.</summary>
    JsonData Quest_QuestFinish(Call c)
    {
        Account a = c.User;
        JsonData battle = BattleTake(a, "quest");
        bool win = c.Int("winner") == 0;
        JsonData encounter = null, shop = null;
        if (win)
        {
            int id = Int(battle, "event_id"), point = Int(Row("map_event", "event_id", id), "explore_id");
            a.Events[id] = a.Events.GetValueOrDefault(id) + 1;
            a.ExploreFinish[point] = a.ExploreFinish.GetValueOrDefault(point) + 1;
            a.LastEvent = id;
            if (Int(Row("map_event", "event_id", id), "event_type") == 1 && id > a.LatestEvent)
            {
                a.LatestEvent = id;
            }
            encounter = QuestTrigger(a, Int(battle, "map_id"));
            shop = ShopMysteryEnd(a) == 0 ? ShopOpenMystery(a) : (JsonData)null;
        }
        JsonData r = BattleFinish(a, battle, win);
        r["encounter"] = encounter;
        r["mystery_shop"] = shop;
        return r;
    }

    /// <summary>winner: 0 the player won; a won encounter is over.</summary>
    JsonData Quest_EncounterFinish(Call c)
    {
        Account a = c.User;
        JsonData battle = BattleTake(a, "encounter");
        bool win = c.Int("winner") == 0;
        if (win)
        {
            a.Encounter = null;
        }
        return BattleFinish(a, battle, win);
    }

    void BattleCheck(bool ok, string msg)
    {
        if (!ok)
        {
            throw new GameError(Errors.BadRequest, msg);
        }
    }

    /// <summary>Pays the cost, keeps the battle under way and answers its data (QuestRequest puts it in ECS.BattleJson).</summary>
    JsonData BattleBegin(Account a, Call c, string kind, int id, int map, int battleId, JsonData cost, JsonData reward)
    {
        BattleCheck(Rows("battle").Exists(w => Int(w, "battle_id") == battleId), "no such battle: " + battleId);
        JsonData team = a.Teams.Find(t => Int(t, "team_id") == c.Int("team_id"));
        JsonData roleIds = Field(team, "roles");
        BattleCheck(roleIds != null && roleIds.Count > 0, "the team has no role");
        ShopPay(a, cost ?? Arr(), 1);
        long ap = 0;
        JsonData units = Units(cost ?? Arr());
        for (int i = 0; i < units.Count; i++)
        {
            ap += UnitType(units[i]) == "ap" ? Num(units[i], "num") : 0;
        }

        JsonData roles = Arr();
        for (int i = 0; i < roleIds.Count; i++)
        {
            roles.Add(BattleRole(OwnedRole(a, (int)Num(roleIds[i]))));
        }
        JsonData trumps = Arr();
        JsonData uuids = Field(team, "trumps") ?? Arr();
        for (int i = 0; i < uuids.Count; i++)
        {
            // The team's first trump is the main one (type 0); the helper's is the second (type 1); the others add values only.
            trumps.Add(BattleTrump(OwnedTrump(a, uuids[i].ToString()), i == 0 ? 0 : i + 1));
        }
        JsonData helper = BattleHelperTrump(c["helper_user_id"], c.Int("helper_element"));
        if (helper != null)
        {
            trumps.Add(BattleTrump(helper, 1));
        }
        JsonData waves = Arr();
        List<JsonData> rows = Rows("battle").FindAll(w => Int(w, "battle_id") == battleId);
        rows.Sort((x, y) => Int(x, "wave").CompareTo(Int(y, "wave")));
        foreach (JsonData wave in rows)
        {
            JsonData enemies = Arr();
            JsonData ids = Field(wave, "enemy_ids") ?? Arr();
            for (int i = 0; i < ids.Count; i++)
            {
                JsonData enemy = Row("enemy", "enemy_id", Num(ids[i]));
                enemies.Add(enemy == null ? null : BattleEnemy(enemy));
            }
            waves.Add(enemies);
        }
        a.Battle = Obj("kind", kind, "event_id", id, "map_id", map, "battle_id", battleId, "reward", reward ?? Arr(),
            "exp", ap * BattleExpPerAp, "roles", roleIds);
        return Obj("battle_id", battleId, "user_roles", roles, "trumps", trumps, "enemy_group", waves, "reward", BattleDrops(reward),
            "changed", Obj("user_base", UserBase(a)));
    }

    JsonData BattleTake(Account a, string kind)
    {
        JsonData battle = a.Battle;
        BattleCheck(battle != null && Str(battle, "kind") == kind, "no battle under way");
        a.Battle = null;
        return battle;
    }

    /// <summary>
    /// The finish reply: changed1 (user_base, the changed entries, the reward block), user_role (the team's roles by
    /// id, with the exp and love they got), the map progress, mystery_shop.
    /// </summary>
    JsonData BattleFinish(Account a, JsonData battle, bool win)
    {
        JsonData changed = Obj("user_base", null, "user_role", Arr(), "user_trump", Arr(), "user_memory", Arr(), "user_item", Arr(), "reward", Obj());
        JsonData roles = null;
        if (win)
        {
            changed = QuestChanged(a, battle["reward"]);
            long exp = Num(battle, "exp");
            a.Exp += (int)exp;
            JsonData lv;
            while ((lv = Row("user_lvup", "level_id", a.Level)) != null && Row("user_lvup", "level_id", a.Level + 1) != null && a.Exp >= Num(lv, "exp"))
            {
                a.Exp -= Int(lv, "exp");
                a.Level++;
            }
            changed["reward"]["exp"] = exp;
            roles = Obj();
            JsonData ids = battle["roles"];
            for (int i = 0; i < ids.Count; i++)
            {
                JsonData role = OwnedRole(a, (int)Num(ids[i]));
                BattleRoleExp(role, exp);
                role["love"] = Int(role, "love") + 1;
                roles[Num(role, "role_id").ToString()] = role;
                changed["user_role"].Add(role);
            }
        }
        changed["user_base"] = UserBase(a);
        return Obj("changed1", changed, "user_role", roles, "last_event_id", a.LastEvent, "latest_event_id", a.LatestEvent,
            "story_act_max_event_id", a.ActEvent, "encounter", null, "mystery_shop", null);
    }

    /// <summary>Levels a role through role_sup, up to its star's level cap.</summary>
    void BattleRoleExp(JsonData role, long gained)
    {
        int level = Int(role, "level"), max = RoleMaxLevel(role);
        long exp = Int(role, "exp") + gained;
        for (long need; level < max && exp >= (need = Num(Row("role_sup", "level_id", level), "exp")) && need > 0; level++)
        {
            exp -= need;
        }
        role["level"] = level;
        role["exp"] = level >= max ? 0 : (int)exp;
    }

    /// <summary>A role as System_Role reads it: the role row's values grown by level, plus its bonuses; its open skills.</summary>
    JsonData BattleRole(JsonData role)
    {
        JsonData cfg = Row("role", "role_id", Num(role, "role_id"));
        int grow = Int(role, "level") - 1;
        JsonData skills = Arr();
        JsonData opens = Field(role, "skill_opens") ?? Arr();
        for (int i = 0; i < opens.Count; i++)
        {
            if (Row("skill", "skill_id", Num(opens[i])) != null)
            {
                skills.Add(Num(opens[i]));
            }
        }
        return Obj("role_id", Num(role, "role_id"), "skin_id", Num(role, "skin_id"), "level", Num(role, "level"), "exp", Num(role, "exp"),
            "love", Num(role, "love"), "star", Num(role, "star"), "broke", Num(role, "broke"), "mood", Num(role, "mood"),
            "attack", Num(cfg, "attack") + Num(cfg, "attack_up") * grow + Num(role, "bonus_attack"),
            "hp", Num(cfg, "hp") + Num(cfg, "hp_up") * grow + Num(role, "bonus_hp"),
            "speed", Num(cfg, "speed") + Num(cfg, "speed_up") * grow + Num(role, "bonus_speed"),
            "debuff_resist", 0, "skill_ids", skills, "sub_skill_ids", Arr());
    }

    /// <summary>A trump as System_Trump reads it: the trump row's values, skill and passives; type 0 main, 1 second.</summary>
    JsonData BattleTrump(JsonData trump, int type)
    {
        JsonData cfg = Row("trump", "trump_id", Num(trump, "trump_id"));
        JsonData skills = Arr();
        if (Row("skill", "skill_id", Num(cfg, "skill_id")) != null)
        {
            skills.Add(Num(cfg, "skill_id"));
        }
        JsonData subs = Arr();
        JsonData ids = Field(cfg, "SubSkillId") ?? Arr();
        for (int i = 0; i < ids.Count; i++)
        {
            if (Row("sub_skill", "sub_skill_id", Num(ids[i])) != null)
            {
                subs.Add(Num(ids[i]));
            }
        }
        return Obj("trump_id", Num(cfg, "trump_id"), "broke", Num(trump, "star"), "hp", Num(cfg, "hp"), "attack", Num(cfg, "attack"),
            "speed", Num(cfg, "speed"), "skill_ids", skills, "sub_skill_ids", subs, "type", type);
    }

    /// <summary>The trump another player lends for element (its help_trumps slot element + 1), or null.</summary>
    JsonData BattleHelperTrump(string userId, int element)
    {
        foreach (Account other in accounts.Values)
        {
            if (other.Id.ToString() == userId)
            {
                JsonData uuid = Field(other.HelpTrumps, (element + 1).ToString());
                return uuid == null ? null : other.Trumps.Find(t => Str(t, "trump_uuid") == uuid.ToString());
            }
        }
        return null;
    }

    /// <summary>An enemy as System_Enemy reads it, from its enemy row.</summary>
    JsonData BattleEnemy(JsonData enemy)
    {
        JsonData skills = Arr(), subs = Arr();
        JsonData ids = Field(enemy, "SkillId") ?? Arr();
        for (int i = 0; i < ids.Count; i++)
        {
            skills.Add(Num(ids[i]));
        }
        ids = Field(enemy, "SubSkillId") ?? Arr();
        for (int i = 0; i < ids.Count; i++)
        {
            subs.Add(Num(ids[i]));
        }
        return Obj("enemy_id", Num(enemy, "enemy_id"), "enemy_info_id", Num(enemy, "enemy_info_id"), "level", Num(enemy, "level"),
            "star", 1, "broke", 0, "mood", null, "attack", Num(enemy, "attack"), "hp", Num(enemy, "hp"), "speed", Num(enemy, "speed"),
            "debuff_resist", Num(enemy, "debuff_resist"), "skill_ids", skills, "sub_skill_ids", subs);
    }

    /// <summary>The reward as the enemies drop it (System_Reward): gold, soul, rolecoin, and item, trump, memory by id.</summary>
    JsonData BattleDrops(JsonData reward)
    {
        JsonData drops = Obj("gold", null, "soul", null, "rolecoin", null, "item", null, "trump", null, "memory", null);
        JsonData units = Units(reward ?? Arr());
        for (int i = 0; i < units.Count; i++)
        {
            string type = UnitType(units[i]);
            long num = Num(units[i], "num");
            if (type == "gold" || type == "soul" || type == "rolecoin")
            {
                drops[type] = Num(drops[type]) + num;
            }
            else if (type == "item" || type == "trump" || type == "memory")
            {
                if (drops[type] == null)
                {
                    drops[type] = Obj();
                }
                string id = Int(units[i], "id").ToString();
                drops[type][id] = Num(Field(drops[type], id)) + num;
            }
        }
        return drops;
    }
}
