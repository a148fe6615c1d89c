// Stand-in for the game's server: the shops' per-account state, paying and giving, and the goods store (Store).
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>What an account did in the shops: goods bought, gacha draws, AP bought (both counted per day
    /// where the table says so), the mystery shop, the barter offers, orders and shares.</summary>
    class ShopState
    {
        public Dictionary<int, int> Bought = new Dictionary<int, int>(), Draws = new Dictionary<int, int>();
        public int Day, ApBuys, MysteryEnd, BusinessNext, BusinessFlushes, Shares;
        public JsonData MysteryItems = Obj(), Business = Obj();
        public Dictionary<string, JsonData> Orders = new Dictionary<string, JsonData>();
        public Dictionary<string, int> Recharged = new Dictionary<string, int>();
    }

    /// <summary>Error codes of the shops (beside GameServer.Errors): a goods' stock or a draw's limit is used up,
    /// the shop asked for is not open.</summary>
    const int ShopSoldOut = 20, ShopLimit = 21, ShopClosed = 22;

    readonly Dictionary<Account, ShopState> shops = new Dictionary<Account, ShopState>();
    readonly Random shopRandom = new Random();

    /// <summary>The account's shop state; the daily counts (goods with a stock refresh, draws with a daily
    /// limit, AP bought) start again on a new day.</summary>
    ShopState Shop(Account a)
    {
        ShopState s;
        if (!shops.TryGetValue(a, out s))
        {
            s = new ShopState { Day = Now / 86400 };
            shops[a] = s;
        }
        if (s.Day != Now / 86400)
        {
            s.Day = Now / 86400;
            s.ApBuys = 0;
            foreach (int id in new List<int>(s.Bought.Keys))
            {
                if (Int(Row("store", "goods_id", id), "stock_refresh_type") > 0) s.Bought[id] = 0;
            }
            foreach (int id in new List<int>(s.Draws.Keys))
            {
                if (Int(ShopAction(id), "num_refresh_type") == 1) s.Draws[id] = 0;
            }
        }
        return s;
    }

    /// <summary>user_lottery of the login block: {action_id: draws}.</summary>
    JsonData ShopLotteryUsed(Account a)
    {
        JsonData r = Obj();
        foreach (KeyValuePair<int, int> d in Shop(a).Draws)
        {
            r[d.Key.ToString()] = d.Value;
        }
        return r;
    }

    /// <summary>ap_buy_count of user_base: AP bought with faith today.</summary>
    int ShopApBuys(Account a)
    {
        return Shop(a).ApBuys;
    }

    /// <summary>mystery_shop of the login block: when the open mystery shop closes, 0 when none is open.</summary>
    int ShopMysteryEnd(Account a)
    {
        int end = Shop(a).MysteryEnd;
        return end > Now ? end : 0;
    }

    // ---- units: {type (CRUnit.Type name or number), id, num} ----

    static string UnitType(JsonData unit)
    {
        string type = Str(unit, "type");
        int t;
        return int.TryParse(type, out t) && t >= 0 && t < UnitTypes.Length ? UnitTypes[t] : type;
    }

    static JsonData Units(JsonData list)
    {
        JsonData r = Arr();
        for (int i = 0; list != null && list.IsArray && i < list.Count; i++)
        {
            r.Add(list[i]);
        }
        if (list != null && list.IsObject) r.Add(list);
        return r;
    }

    static JsonData Unit(string type, long id, long num)
    {
        return Obj("type", type, "id", id, "num", num);
    }

    /// <summary>How much of a unit's kind the account holds; faith_free counts both faiths, as the game does.</summary>
    long ShopHeld(Account a, JsonData unit)
    {
        string type = UnitType(unit);
        switch (type)
        {
            case "item":
                return a.Items.GetValueOrDefault(Int(unit, "id"));
            case "ap":
                return a.Ap;
            case "exp":
                return a.Exp;
            case "faith_free":
                return a.Wallet.GetValueOrDefault("faith") + a.Wallet.GetValueOrDefault("faith_free");
            default:
                return a.Wallet.GetValueOrDefault(type);
        }
    }

    /// <summary>Takes a cost times `times`, or throws NotEnough (naming what is short) and takes nothing.
    /// faith_free is taken from the free faith first, then from faith.</summary>
    void ShopPay(Account a, JsonData cost, int times)
    {
        JsonData units = Units(cost);
        for (int i = 0; i < units.Count; i++)
        {
            if (ShopHeld(a, units[i]) < Num(units[i], "num") * times)
            {
                throw new GameError(Errors.NotEnough, "not enough " + UnitType(units[i]));
            }
        }
        for (int i = 0; i < units.Count; i++)
        {
            string type = UnitType(units[i]);
            long num = Num(units[i], "num") * times;
            if (type == "item")
            {
                a.Items[Int(units[i], "id")] -= num;
            }
            else if (type == "ap")
            {
                a.Ap -= (int)num;
            }
            else if (type == "faith_free")
            {
                long free = Math.Min(num, a.Wallet.GetValueOrDefault("faith_free"));
                a.Wallet["faith_free"] = a.Wallet.GetValueOrDefault("faith_free") - free;
                a.Wallet["faith"] = a.Wallet.GetValueOrDefault("faith") - (num - free);
            }
            else
            {
                a.Wallet[type] = a.Wallet.GetValueOrDefault(type) - num;
            }
        }
    }

    /// <summary>Gives a reward times `times` and notes it in a reward block ({gold: n, item: {id: n}, ...}). A trump
    /// tied to a role gives the role with it when the role is new (role: {id: 1}, and in roles {role_id} for the
    /// gacha); a copy of one whose role is owned turns into the role's Decompose units.</summary>
    void ShopGive(Account a, JsonData reward, int times, JsonData block, JsonData roles = null)
    {
        JsonData units = Units(reward);
        for (int i = 0; i < units.Count; i++)
        {
            string type = UnitType(units[i]);
            int id = Int(units[i], "id");
            long num = Num(units[i], "num") * times;
            if (type == "trump")
            {
                for (long n = 0; n < num; n++)
                {
                    int role = Int(Row("trump", "trump_id", id), "role_id");
                    if (role > 0 && a.Roles.Exists(r => Num(r, "role_id") == role))
                    {
                        ShopGive(a, Field(Row("role", "role_id", role), "Decompose"), 1, block);
                        continue;
                    }
                    if (role > 0)
                    {
                        Give(a, Unit("role", role, 1));
                        ShopNote(block, "role", role, 1);
                        if (roles != null) roles.Add(Obj("role_id", role));
                    }
                    Give(a, Unit("trump", id, 1));
                    ShopNote(block, "trump", id, 1);
                }
                continue;
            }
            if (type == "memory" && a.Memories.Exists(m => Num(m, "memory_id") == id))
            {
                continue;
            }
            Give(a, Unit(type, id, num));
            if (type == "memory")
            {
                if (!block.ContainsKey("memory_id")) block["memory_id"] = Arr();
                block["memory_id"].Add(id);
            }
            else
            {
                ShopNote(block, type, id, num);
            }
        }
    }

    static void ShopNote(JsonData block, string type, long id, long num)
    {
        if (type == "item" || type == "trump" || type == "role" || type == "skin")
        {
            if (!block.ContainsKey(type)) block[type] = Obj();
            string key = id.ToString();
            block[type][key] = (block[type].ContainsKey(key) ? Num(block[type][key]) : 0) + num;
        }
        else
        {
            block[type] = (block.ContainsKey(type) ? Num(block[type]) : 0) + num;
        }
    }

    /// <summary>How many roles, trumps and memories the account had, to send the entries added after it.</summary>
    class ShopMark
    {
        public int Roles, Trumps, Memories;
    }

    static ShopMark Mark(Account a)
    {
        return new ShopMark { Roles = a.Roles.Count, Trumps = a.Trumps.Count, Memories = a.Memories.Count };
    }

    /// <summary>The changed block: user_base, the entries added since the mark, every item, and the reward block.</summary>
    JsonData ShopChanged(Account a, ShopMark mark, JsonData block)
    {
        JsonData items = Arr();
        foreach (KeyValuePair<int, long> item in a.Items)
        {
            items.Add(Obj("item_id", item.Key, "num", item.Value));
        }
        return Obj("user_base", UserBase(a), "user_role", Arr(a.Roles.GetRange(mark.Roles, a.Roles.Count - mark.Roles)),
            "user_trump", Arr(a.Trumps.GetRange(mark.Trumps, a.Trumps.Count - mark.Trumps)),
            "user_memory", Arr(a.Memories.GetRange(mark.Memories, a.Memories.Count - mark.Memories)),
            "user_item", items, "reward", block);
    }

    /// <summary>A row picked by its weight field among rows.</summary>
    JsonData ShopPick(List<JsonData> rows, string weightKey)
    {
        long total = 0;
        foreach (JsonData row in rows)
        {
            total += Math.Max(0, Num(row, weightKey));
        }
        if (total <= 0)
        {
            return rows.Count > 0 ? rows[shopRandom.Next(rows.Count)] : null;
        }
        long roll = (long)(shopRandom.NextDouble() * total);
        foreach (JsonData row in rows)
        {
            roll -= Math.Max(0, Num(row, weightKey));
            if (roll < 0) return row;
        }
        return rows[rows.Count - 1];
    }

    // ---- Store ----

    /// <summary>{goods_id: count bought}.</summary>
    JsonData Store_GoodsRecord(Call c)
    {
        c.Keyed = true;
        JsonData r = Obj();
        foreach (KeyValuePair<int, int> b in Shop(c.User).Bought)
        {
            r[b.Key.ToString()] = b.Value;
        }
        return r;
    }

    /// <summary>goods_id, num: pays num times the goods' Cost and gives num times its Reward, within its stock.</summary>
    JsonData Store_BuyGoods(Call c)
    {
        Account a = c.User;
        ShopState s = Shop(a);
        int id = c.Int("goods_id"), num = c.Int("num");
        JsonData row = Row("store", "goods_id", id);
        if (row == null || Int(row, "enabled") <= 0 || num < 1)
        {
            throw new GameError(Errors.BadRequest, "no such goods");
        }
        int stock = Int(row, "stock");
        if (stock >= 0 && s.Bought.GetValueOrDefault(id) + num > stock)
        {
            throw new GameError(ShopSoldOut, "sold out");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, Field(row, "Cost"), num);
        JsonData block = Obj();
        ShopGive(a, Field(row, "Reward"), num, block);
        s.Bought[id] = s.Bought.GetValueOrDefault(id) + num;
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
