// Stand-in for the game's server: the recharge products and orders (Order). Billing is not rebuilt: an order stays
// unpaid and grants nothing unless a test marks it paid (SetOrderPaid).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>
    /// Test flag: the billing service reports the order paid; the product's recharge_reward is given and its
    /// buy_times counts it. False for an unknown or already paid order.
    /// </summary>
    public bool SetOrderPaid(string orderId)
    {
        lock (sync)
        {
            foreach (KeyValuePair<Account, ShopState> shop in shops)
            {
                JsonData order;
                if (!shop.Value.Orders.TryGetValue(orderId, out order) || Int(order, "status") == 1)
                {
                    continue;
                }
                order["status"] = 1;
                JsonData product = Row("recharge", "recharge_id", Num(order, "recharge_id"));
                ShopGive(shop.Key, Field(product, "recharge_reward"), 1, Obj());
                string id = Str(order, "recharge_id");
                shop.Value.Recharged[id] = shop.Value.Recharged.GetValueOrDefault(id) + 1;
                return true;
            }
            return false;
        }
    }

    /// <summary>The products (server table recharge) by tab: [{name, rechargeList: [product with buy_times]}].</summary>
    JsonData Order_Product(Call c)
    {
        ShopState s = Shop(c.User);
        c.Keyed = true;
        JsonData tabs = Arr();
        Dictionary<string, JsonData> byName = new Dictionary<string, JsonData>();
        foreach (JsonData row in Rows("recharge"))
        {
            string tab = Str(row, "tab");
            if (!byName.ContainsKey(tab))
            {
                byName[tab] = Arr();
                tabs.Add(Obj("name", tab, "rechargeList", byName[tab]));
            }
            JsonData p = Obj();
            foreach (string key in row.Keys)
            {
                if (key != "tab") p[key] = row[key];
            }
            p["buy_times"] = s.Recharged.GetValueOrDefault(Str(row, "recharge_id"));
            p["expire_time"] = 0;
            byName[tab].Add(p);
        }
        return tabs;
    }

    /// <summary>recharge_id: a new unpaid order: {order_id, trans_data, sign}.</summary>
    JsonData Order_GenerateOrder(Call c)
    {
        ShopState s = Shop(c.User);
        JsonData product = Row("recharge", "recharge_id", c.Int("recharge_id"));
        if (product == null)
        {
            throw new GameError(Errors.BadRequest, "no such product");
        }
        int limit = Int(product, "limit");
        if (limit > 0 && s.Recharged.GetValueOrDefault(c["recharge_id"]) >= limit)
        {
            throw new GameError(ShopSoldOut, "sold out");
        }
        string id = NewId();
        s.Orders[id] = Obj("order_id", id, "recharge_id", c["recharge_id"], "status", 0);
        return Obj("order_id", id, "trans_data", "", "sign", "");
    }

    /// <summary>order_id: {order_id, status (0 unpaid, 1 paid)}.</summary>
    JsonData Order_OrderStatus(Call c)
    {
        JsonData order;
        if (!Shop(c.User).Orders.TryGetValue(c["order_id"], out order))
        {
            throw new GameError(Errors.BadRequest, "no such order");
        }
        return Obj("order_id", c["order_id"], "status", Int(order, "status"));
    }
}
