// Stand-in for the game's server: buying AP (User/FaithToAp) and reporting a share (User/Share).
using System;
using LitJson;

public partial class GameServer
{
    /// <summary>
    /// type 1 or 2: one of game_config ApBuy's items (first, second); type 3: faith (faith_free first), the
    /// ApCost entry of today's count of such buys (the last entry once they are used). Gives the max_ap of
    /// the account's level (user_lvup).
    /// </summary>
    JsonData User_FaithToAp(Call c)
    {
        Account a = c.User;
        ShopState s = Shop(a);
        int type = c.Int("type");
        JsonData items = Field(GameConfig, "ApBuy"), costs = Field(GameConfig, "ApCost");
        JsonData cost;
        if ((type == 1 || type == 2) && items != null && items.IsArray && items.Count >= type)
        {
            cost = Unit("item", Num(items[type - 1]), 1);
        }
        else if (type == 3 && costs != null && costs.IsArray && costs.Count > 0)
        {
            cost = Unit("faith_free", 0, Num(costs[Math.Min(s.ApBuys, costs.Count - 1)]));
        }
        else
        {
            throw new GameError(Errors.BadRequest, "no such way to buy ap");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, cost, 1);
        if (type == 3)
        {
            s.ApBuys++;
        }
        int ap = Int(Row("user_lvup", "level_id", a.Level), "max_ap");
        a.Ap += ap;
        return Obj("changed", ShopChanged(a, mark, Obj("ap", ap)));
    }

    /// <summary>share_platform: counts the share; nothing is given for it.</summary>
    JsonData User_Share(Call c)
    {
        Shop(c.User).Shares++;
        return Obj();
    }
}
