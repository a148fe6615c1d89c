// Stand-in for the game's server: selling and decomposing trumps (Trump), from the trump table and game_config.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>The account's trump entry of that uuid, or a RoleUnknown error.</summary>
    JsonData OwnedTrump(Account a, string uuid)
    {
        JsonData trump = a.Trumps.Find(t => Str(t, "trump_uuid") == uuid);
        if (trump == null)
        {
            throw new GameError(RoleUnknown, "no such trump: " + uuid);
        }
        return trump;
    }

    /// <summary>The trumps of trump_uuids (a JSON array), each owned, unlocked, in no team and no helper slot.</summary>
    List<JsonData> FreeTrumps(Account a, Call c)
    {
        JsonData uuids = JsonMapper.ToObject(c["trump_uuids"] == "" ? "[]" : c["trump_uuids"]);
        RoleCheck(uuids.IsArray && uuids.Count > 0, "no trumps given");
        List<JsonData> list = new List<JsonData>();
        for (int i = 0; i < uuids.Count; i++)
        {
            string uuid = uuids[i].ToString();
            JsonData trump = OwnedTrump(a, uuid);
            RoleCheck(Int(trump, "is_lock") == 0, "trump locked");
            RoleCheck(!a.Teams.Exists(t => InList(t["trumps"], uuid)), "trump in a team");
            foreach (string key in a.HelpTrumps.Keys)
            {
                RoleCheck(a.HelpTrumps[key].ToString() != uuid, "trump is a helper trump");
            }
            if (!list.Contains(trump))
            {
                list.Add(trump);
            }
        }
        return list;
    }

    static bool InList(JsonData list, string id)
    {
        for (int i = 0; list != null && list.IsArray && i < list.Count; i++)
        {
            if (list[i] != null && list[i].ToString() == id) return true;
        }
        return false;
    }

    /// <summary>Takes the trumps out; the changed block's user_trump is {uuid: null} for each.</summary>
    JsonData TrumpsGone(Account a, List<JsonData> trumps, JsonData block)
    {
        JsonData gone = Obj();
        foreach (JsonData trump in trumps)
        {
            a.Trumps.Remove(trump);
            gone[Str(trump, "trump_uuid")] = null;
        }
        JsonData changed = ShopChanged(a, Mark(a), block);
        changed["user_trump"] = gone;
        return Obj("changed", changed);
    }

    /// <summary>Each trump sells for game_config.TrumpSellGold[rarity - 1] gold.</summary>
    JsonData Trump_Sell(Call c)
    {
        Account a = c.User;
        List<JsonData> trumps = FreeTrumps(a, c);
        long gold = 0;
        foreach (JsonData trump in trumps)
        {
            JsonData prices = Field(GameConfig, "TrumpSellGold");
            int rarity = Int(Row("trump", "trump_id", Int(trump, "trump_id")), "rarity");
            gold += prices != null && rarity >= 1 && rarity <= prices.Count ? Num(prices[rarity - 1]) : 0;
        }
        JsonData block = Obj();
        ShopGive(a, Unit("gold", 0, gold), 1, block);
        return TrumpsGone(a, trumps, block);
    }

    /// <summary>Each trump gives its row's Decompose units.</summary>
    JsonData Trump_Decompose(Call c)
    {
        Account a = c.User;
        List<JsonData> trumps = FreeTrumps(a, c);
        JsonData block = Obj();
        foreach (JsonData trump in trumps)
        {
            ShopGive(a, Field(Row("trump", "trump_id", Int(trump, "trump_id")), "Decompose"), 1, block);
        }
        return TrumpsGone(a, trumps, block);
    }
}
