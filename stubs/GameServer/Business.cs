// Stand-in for the game's server: the barter (business): three offers from the exchange goods, refreshed daily.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>The offers: {next_fresh_date, fresh_cost, objects: {goods_id: {cost, reward, flag (1: taken)}}}.</summary>
    JsonData BusinessBlock(ShopState s)
    {
        JsonData costs = Field(GameConfig, "BusinessFreshCost");
        long fresh = costs != null && costs.IsArray && costs.Count > 0 ? Num(costs[Math.Min(s.BusinessFlushes, costs.Count - 1)]) : 0;
        return Obj("next_fresh_date", s.BusinessNext, "fresh_cost", Arr(new[] { Unit("faith_free", 0, fresh) }), "objects", s.Business);
    }

    /// <summary>New offers: up to three goods of the exchange store (store rows of tag 5), their cost scaled by
    /// game_config BusinessPriceRate (percent); the next free refresh is at the next day.</summary>
    void BusinessRoll(ShopState s)
    {
        List<JsonData> goods = Rows("store").FindAll(r => Int(r, "parent_cate_id") == 5 && Int(r, "enabled") > 0);
        JsonData rates = Field(GameConfig, "BusinessPriceRate");
        long rate = rates != null && rates.IsArray && rates.Count > 0 ? Num(rates[Math.Min(s.BusinessFlushes, rates.Count - 1)]) : 100;
        s.Business = Obj();
        while (s.Business.Count < 3 && goods.Count > 0)
        {
            JsonData row = goods[shopRandom.Next(goods.Count)];
            goods.Remove(row);
            JsonData cost = Arr();
            JsonData units = Units(Field(row, "Cost"));
            for (int i = 0; i < units.Count; i++)
            {
                cost.Add(Unit(UnitType(units[i]), Num(units[i], "id"), Math.Max(1, Num(units[i], "num") * rate / 100)));
            }
            s.Business[Str(row, "goods_id")] = Obj("cost", cost, "reward", Units(Field(row, "Reward")), "flag", 0);
        }
        s.BusinessNext = (Now / 86400 + 1) * 86400;
    }

    JsonData Business_BusinessObject(Call c)
    {
        ShopState s = Shop(c.User);
        if (s.Business.Count == 0 || Now >= s.BusinessNext)
        {
            s.BusinessFlushes = 0;
            BusinessRoll(s);
        }
        return BusinessBlock(s);
    }

    /// <summary>New offers: free once the refresh time has come, otherwise for the fresh cost.</summary>
    JsonData Business_FlushObject(Call c)
    {
        Account a = c.User;
        ShopState s = Shop(a);
        ShopMark mark = Mark(a);
        if (Now >= s.BusinessNext)
        {
            s.BusinessFlushes = 0;
        }
        else
        {
            ShopPay(a, Field(BusinessBlock(s), "fresh_cost"), 1);
            s.BusinessFlushes++;
        }
        BusinessRoll(s);
        return Obj("business", BusinessBlock(s), "changed", ShopChanged(a, mark, Obj()));
    }

    /// <summary>item_id (an offer's key): pays its cost, gives its reward, marks it taken.</summary>
    JsonData Business_ExchangeObject(Call c)
    {
        Account a = c.User;
        ShopState s = Shop(a);
        string key = c["item_id"];
        if (!s.Business.ContainsKey(key))
        {
            throw new GameError(Errors.BadRequest, "no such offer");
        }
        JsonData offer = s.Business[key];
        if (Int(offer, "flag") == 1)
        {
            throw new GameError(ShopSoldOut, "offer taken");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, Field(offer, "cost"), 1);
        JsonData block = Obj();
        ShopGive(a, Field(offer, "reward"), 1, block);
        offer["flag"] = 1;
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
