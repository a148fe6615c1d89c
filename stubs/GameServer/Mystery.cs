// Stand-in for the game's server: the mystery shop (mystery), open for a while after the server opens it for an account.
// Its rule: a won quest battle opens the shop when it is closed (Quest_QuestFinish's mystery_shop).
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>
    /// Opens the account's mystery shop for game_config mystery_shop_countdown hours with mystery_shop_item_num
    /// goods of mystery_store picked by goods_weight among those for the account's level (UserLv [min, max]);
    /// each costs its `cost` of its `currency`, times game_config MysteryShopPriceRate (percent). Returns when it
    /// closes (the login block's and a battle reply's mystery_shop).
    /// </summary>
    int ShopOpenMystery(Account a)
    {
        ShopState s = Shop(a);
        List<JsonData> goods = Rows("mystery_store").FindAll(r =>
        {
            JsonData lv = Field(r, "UserLv");
            return lv == null || !lv.IsArray || lv.Count < 2 || (Num(lv[0]) <= a.Level && a.Level <= Num(lv[1]));
        });
        JsonData rates = Field(GameConfig, "MysteryShopPriceRate");
        long rate = rates != null && rates.IsArray && rates.Count > 0 ? Num(rates[0]) : 100;
        s.MysteryItems = Obj();
        for (int n = Math.Max(1, Int(GameConfig, "mystery_shop_item_num")); n > 0 && goods.Count > 0; n--)
        {
            JsonData row = ShopPick(goods, "goods_weight");
            goods.Remove(row);
            JsonData currency = Field(row, "currency");
            s.MysteryItems[Str(row, "goods_id")] = Obj("num", Num(row, "stock"), "buyNum", 0, "reward", Units(Field(row, "Reward")),
                "cost", Arr(new[] { Unit(UnitType(currency), Num(currency, "id"), Math.Max(1, Num(row, "cost") * rate / 100)) }));
        }
        s.MysteryEnd = Now + Math.Max(1, Int(GameConfig, "mystery_shop_countdown")) * 3600;
        return s.MysteryEnd;
    }

    ShopState ShopMystery(Call c)
    {
        ShopState s = Shop(c.User);
        if (ShopMysteryEnd(c.User) == 0)
        {
            throw new GameError(ShopClosed, "the mystery shop is closed");
        }
        return s;
    }

    /// <summary>{shutdownTime, items: {goods_id: {num (stock), buyNum, reward, cost}}}.</summary>
    JsonData Mystery_Shop(Call c)
    {
        ShopState s = ShopMystery(c);
        return Obj("shutdownTime", s.MysteryEnd, "items", s.MysteryItems);
    }

    /// <summary>id, count: pays count times the goods' cost and gives count times its reward, within its stock.</summary>
    JsonData Mystery_Buy(Call c)
    {
        Account a = c.User;
        ShopState s = ShopMystery(c);
        string id = c["id"];
        int count = c.Int("count");
        if (!s.MysteryItems.ContainsKey(id) || count < 1)
        {
            throw new GameError(Errors.BadRequest, "no such goods");
        }
        JsonData item = s.MysteryItems[id];
        if (Num(item, "buyNum") + count > Num(item, "num"))
        {
            throw new GameError(ShopSoldOut, "sold out");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, Field(item, "cost"), count);
        JsonData block = Obj();
        ShopGive(a, Field(item, "reward"), count, block);
        item["buyNum"] = Num(item, "buyNum") + count;
        return Obj("changed", ShopChanged(a, mark, block));
    }

    JsonData Mystery_Close(Call c)
    {
        Shop(c.User).MysteryEnd = 0;
        return Obj();
    }
}
