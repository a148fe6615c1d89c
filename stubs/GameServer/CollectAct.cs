// Stand-in for the game's server: the collect activity, items handed in by every player for tier rewards (CollectAct).
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Players hand in the activity's items (its collect_item rows): each gives its CollectValue exp to the player, and
/// counts for the world. An item's world level is the highest CollectLv tier its world count reached; the activity's
/// tier (global_level) is the lowest of its items'. A player who handed in something takes each reached tier's
/// collect_reward once. Ranks: the most exp first.
/// </summary>
public partial class GameServer
{
    class Collect
    {
        public Dictionary<int, long> World = new Dictionary<int, long>();
        public Dictionary<Account, Collected> By = new Dictionary<Account, Collected>();
    }

    class Collected
    {
        public long Exp;
        public Dictionary<int, long> Items = new Dictionary<int, long>();
        public List<int> Taken = new List<int>();
    }

    readonly Dictionary<int, Collect> collects = new Dictionary<int, Collect>();

    Collect CollectOf(int act)
    {
        if (!collects.ContainsKey(act))
        {
            collects[act] = new Collect();
        }
        return collects[act];
    }

    Collected CollectedBy(Collect collect, Account a)
    {
        if (!collect.By.ContainsKey(a))
        {
            collect.By[a] = new Collected();
        }
        return collect.By[a];
    }

    static int CollectLevel(JsonData row, long count)
    {
        int level = 0;
        JsonData tiers = Field(row, "CollectLv");
        foreach (string k in tiers != null && tiers.IsObject ? tiers.Keys : new List<string>())
        {
            level = count >= Num(tiers[k]) ? Math.Max(level, int.Parse(k)) : level;
        }
        return level;
    }

    /// <summary>The collect block: global_level, total_exp, cur_exp, cost_exp, world_collect_count, self_collect_count,
    /// world_total_exp, items {item id: {item_id, world_num, world_level, self_num}}, reward [tiers taken].</summary>
    JsonData CollectInfo(Account a, int act)
    {
        Collect collect = CollectOf(act);
        Collected mine = CollectedBy(collect, a);
        JsonData items = Obj();
        int global = int.MaxValue;
        long world = 0, self = 0, worldExp = 0;
        foreach (JsonData row in Rows("collect_item").FindAll(r => Int(r, "collect_event_id") == act))
        {
            int id = Int(row, "collect_item_id");
            long num = collect.World.GetValueOrDefault(id), own = mine.Items.GetValueOrDefault(id);
            items[id.ToString()] = Obj("item_id", id, "world_num", num, "world_level", CollectLevel(row, num), "self_num", own);
            global = Math.Min(global, CollectLevel(row, num));
            world += num;
            self += own;
            worldExp += num * CollectValue(row);
        }
        return Obj("global_level", global == int.MaxValue ? 0 : global, "total_exp", mine.Exp, "cur_exp", mine.Exp, "cost_exp", 0,
            "world_collect_count", world, "self_collect_count", self, "world_total_exp", worldExp, "items", items, "reward", Arr(mine.Taken));
    }

    static long CollectValue(JsonData row)
    {
        JsonData units = Units(Field(row, "CollectValue"));
        return units.Count > 0 ? Num(units[0], "num") : 1;
    }

    /// <summary>act_id: the collect block, at the root.</summary>
    JsonData CollectAct_CollectInfo(Call c)
    {
        return CollectInfo(c.User, Int(OperateActOf(c, ActCollect), "act_id"));
    }

    /// <summary>act_id, item_id, num: hands in num of the activity's item. {collect_act_info, changed}.</summary>
    JsonData CollectAct_CollectItem(Call c)
    {
        Account a = c.User;
        int act = Int(OperateActOf(c, ActCollect), "act_id"), id = c.Int("item_id"), num = c.Int("num");
        JsonData row = Rows("collect_item").Find(r => Int(r, "collect_event_id") == act && Int(r, "collect_item_id") == id);
        BattleCheck(row != null && num > 0, "not an item of this activity");
        ShopMark mark = Mark(a);
        ShopPay(a, Unit("item", id, num), 1);
        Collect collect = CollectOf(act);
        Collected mine = CollectedBy(collect, a);
        collect.World[id] = collect.World.GetValueOrDefault(id) + num;
        mine.Items[id] = mine.Items.GetValueOrDefault(id) + num;
        mine.Exp += num * CollectValue(row);
        return Obj("collect_act_info", CollectInfo(a, act), "changed", ShopChanged(a, mark, Obj()));
    }

    /// <summary>act_id, level: takes a tier's reward (reached, not taken, by a player who handed in). {collect_act_info, changed}.</summary>
    JsonData CollectAct_Reward(Call c)
    {
        Account a = c.User;
        int act = Int(OperateActOf(c, ActCollect), "act_id"), level = c.Int("level");
        JsonData row = Rows("collect_reward").Find(r => Int(r, "event_id") == act && Int(r, "collect_all_lv") == level);
        Collected mine = CollectedBy(CollectOf(act), a);
        BattleCheck(row != null && level > 0 && !mine.Taken.Contains(level), "no such tier reward to take");
        BattleCheck(mine.Exp > 0 && Int(CollectInfo(a, act), "global_level") >= level, "tier not reached");
        mine.Taken.Add(level);
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        ShopGive(a, Field(row, "Reward"), 1, block);
        return Obj("collect_act_info", CollectInfo(a, act), "changed", ShopChanged(a, mark, block));
    }

    JsonData CollectRank(Call c, List<Account> among)
    {
        int act = Int(OperateActOf(c, ActCollect), "act_id");
        Collect collect = CollectOf(act);
        List<Account> ranked = new List<Account>(collect.By.Keys);
        ranked.RemoveAll(x => collect.By[x].Exp <= 0 || (among != null && !among.Contains(x)));
        ranked.Sort((x, y) => collect.By[y].Exp.CompareTo(collect.By[x].Exp));
        return RankPage(c, ranked, (who, row) => row["total_exp"] = CollectedBy(collect, who).Exp);
    }

    /// <summary>act_id, beginIndex, num: the world's rank by exp.</summary>
    JsonData CollectAct_CollectRankWorld(Call c)
    {
        return CollectRank(c, null);
    }

    /// <summary>act_id: the rank among the player and those he follows.</summary>
    JsonData CollectAct_CollectRankFriend(Call c)
    {
        return CollectRank(c, RankFriends(c.User));
    }
}
