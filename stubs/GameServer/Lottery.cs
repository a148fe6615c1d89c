// Stand-in for the game's server: the gacha and the memory lottery (Lottery), drawn from the game's own tables.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Test flag: the account of this name is past the tutorial (guide type 1 at its last step), so a
    /// draw's reveal returns to the lottery views instead of leading on to the tutorial's next step.</summary>
    public void EndTutorial(string username)
    {
        lock (sync)
        {
            int last = 0;
            foreach (JsonData row in Rows("guide"))
            {
                if (Int(row, "guide_type") == 1) last = System.Math.Max(last, Int(row, "guide_id"));
            }
            accounts[username].Guide["1"] = last;
        }
    }

    /// <summary>The draw action (gacha_action row of type 1) with this action_id.</summary>
    JsonData ShopAction(int actionId)
    {
        foreach (JsonData row in Rows("gacha_action"))
        {
            if (Int(row, "action_id") == actionId && Int(row, "type") == 1) return row;
        }
        return null;
    }

    /// <summary>Whether a table row is on now: enabled, and inside start_time..end_time (0 leaves an end open).</summary>
    static bool ShopOpen(JsonData row)
    {
        int start = Int(row, "start_time"), end = Int(row, "end_time");
        return row != null && Int(row, "enabled") > 0 && (start <= 0 || start <= Now) && (end <= 0 || Now < end);
    }

    /// <summary>The open gacha groups' ids (shown ones: hide 0).</summary>
    JsonData Lottery_GetList(Call c)
    {
        _ = c.User;
        c.Keyed = true;
        JsonData r = Arr();
        foreach (JsonData row in Rows("gacha_group"))
        {
            if (ShopOpen(row) && Int(row, "hide") == 0) r.Add(Num(row, "gacha_group_id"));
        }
        return r;
    }

    JsonData Lottery_GetOne(Call c)
    {
        return ShopDraw(c, 1, false);
    }

    JsonData Lottery_GetTen(Call c)
    {
        return ShopDraw(c, 10, false);
    }

    JsonData Lottery_GetOneByItem(Call c)
    {
        return ShopDraw(c, 1, true);
    }

    JsonData Lottery_GetTenByItem(Call c)
    {
        return ShopDraw(c, 10, true);
    }

    /// <summary>
    /// action_id: pays the action's Cost0 (by item) or Cost, then draws once from each gacha_pool pool of its
    /// pool_ids, by weight. Reply: reward.trump [trump ids in draw order], and the changed block whose reward
    /// adds role [{role_id}] for the roles the draw brought, lottery_skin, lottery_skill and changed (null).
    /// </summary>
    JsonData ShopDraw(Call c, int count, bool byItem)
    {
        Account a = c.User;
        ShopState s = Shop(a);
        int actionId = c.Int("action_id");
        JsonData action = ShopAction(actionId);
        JsonData pools = Field(action, "pool_ids");
        if (action == null || !ShopOpen(Row("gacha_group", "gacha_group_id", Int(action, "group_id"))) || pools == null
            || !pools.IsArray || pools.Count != count)
        {
            throw new GameError(Errors.BadRequest, "no such draw");
        }
        int max = Int(action, "max_action_num");
        if (max > 0 && s.Draws.GetValueOrDefault(actionId) >= max)
        {
            throw new GameError(ShopLimit, "draw limit reached");
        }
        JsonData cost = Field(action, byItem ? "Cost0" : "Cost");
        if (Units(cost).Count == 0)
        {
            throw new GameError(Errors.BadRequest, "no such draw");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, cost, 1);
        JsonData block = Obj(), roles = Arr(), trumps = Arr();
        for (int i = 0; i < pools.Count; i++)
        {
            List<JsonData> rows = Rows("gacha_pool").FindAll(r => Num(r, "pool_id") == Num(pools[i]));
            JsonData units = Units(Field(ShopPick(rows, "weight"), "Reward"));
            for (int u = 0; u < units.Count; u++)
            {
                if (UnitType(units[u]) == "trump") trumps.Add(Num(units[u], "id"));
            }
            ShopGive(a, units, 1, block, roles);
        }
        ShopGive(a, Field(action, "Reward"), 1, block);
        s.Draws[actionId] = s.Draws.GetValueOrDefault(actionId) + 1;
        JsonData changed = ShopChanged(a, mark, block);
        block["role"] = roles.Count > 0 ? roles : null;
        block["lottery_skin"] = null;
        block["lottery_skill"] = null;
        block["changed"] = null;
        return Obj("reward", Obj("trump", trumps), "changed", changed);
    }

    /// <summary>The open memory groups, keyed by id: {id: {memory_group_id}}.</summary>
    JsonData Lottery_GetMemoryList(Call c)
    {
        _ = c.User;
        c.Keyed = true;
        JsonData r = Obj();
        foreach (JsonData row in Rows("memory_group"))
        {
            if (ShopOpen(row)) r[Str(row, "memory_group_id")] = Obj("memory_group_id", Num(row, "memory_group_id"));
        }
        return r;
    }

    /// <summary>
    /// action_id (a memory group), type 1 (pays Cost, faith) or 2 (pays Cost1, gold): draws a pool of the group by
    /// memory_group_ratio, then a memory_pool row by weight. A memory already held turns into role coins
    /// (game_config MemoryRolecoin by rarity). Reward: memory_id [id], rolecoin (null for a new memory).
    /// </summary>
    JsonData Lottery_Memory(Call c)
    {
        Account a = c.User;
        JsonData group = Row("memory_group", "memory_group_id", c.Int("action_id"));
        int type = c.Int("type");
        JsonData pools = Field(group, "memory_group_pool_ids");
        if (!ShopOpen(group) || (type != 1 && type != 2) || pools == null || !pools.IsArray || pools.Count == 0)
        {
            throw new GameError(Errors.BadRequest, "no such memory lottery");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, Field(group, type == 1 ? "Cost" : "Cost1"), 1);
        JsonData ratio = Field(group, "memory_group_ratio");
        List<JsonData> choices = new List<JsonData>();
        for (int i = 0; i < pools.Count; i++)
        {
            choices.Add(Obj("pool", Num(pools[i]), "weight", ratio != null && ratio.IsArray && i < ratio.Count ? Num(ratio[i]) : 1));
        }
        long pool = Num(ShopPick(choices, "weight"), "pool");
        JsonData pick = ShopPick(Rows("memory_pool").FindAll(r => Num(r, "pool_id") == pool), "weight");
        JsonData unit = Units(Field(pick, "Reward"))[0];
        int id = Int(unit, "id");
        JsonData block = Obj("memory_id", Arr(new[] { id }), "rolecoin", null);
        if (a.Memories.Exists(m => Num(m, "memory_id") == id))
        {
            JsonData coins = Field(GameConfig, "MemoryRolecoin");
            int rarity = Int(Row("memory", "memory_id", id), "rarity");
            long coin = coins != null && coins.IsArray && coins.Count > 0 ? Num(coins[System.Math.Clamp(rarity - 1, 0, coins.Count - 1)]) : 0;
            a.Wallet["rolecoin"] = a.Wallet.GetValueOrDefault("rolecoin") + coin;
            block["rolecoin"] = coin;
        }
        else
        {
            Give(a, unit);
        }
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
