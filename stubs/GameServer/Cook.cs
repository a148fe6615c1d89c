// Stand-in for the game's server: cooking (Cook).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's dishes cooked, as "recipe id:item_item_item".</summary>
    readonly Dictionary<Account, HashSet<string>> cooked = new Dictionary<Account, HashSet<string>>();

    /// <summary>{record: ["recipe id:item ids joined by _"]}: what the account has cooked.</summary>
    JsonData Cook_CookRecord(Call c)
    {
        HashSet<string> record;
        cooked.TryGetValue(c.User, out record);
        return Obj("record", Arr(record));
    }

    /// <summary>recipe_id (a recipe row's item_recipe), item_id (the ingredients' item ids joined by _), count: takes
    /// each ingredient count times and gives the reward of the recipe row made of these ingredients, or of the
    /// group's type 2 row for any other mix; the row is noted in the record.</summary>
    JsonData Cook_Cook(Call c)
    {
        Account a = c.User;
        int count = c.Int("count");
        List<long> items = new List<long>();
        foreach (string id in c["item_id"].Split('_'))
        {
            long item;
            if (long.TryParse(id, out item) && item > 0) items.Add(item);
        }
        TownCheck(count > 0 && items.Count > 0 && items.Count <= 3, "one to three ingredients, at least once");
        List<JsonData> group = Rows("recipe").FindAll(r => Int(r, "item_recipe") == c.Int("recipe_id"));
        JsonData row = group.Find(r => Int(r, "type") == 2);
        items.Sort();
        foreach (JsonData r in group)
        {
            List<long> need = new List<long>();
            foreach (string k in new[] { "item_id1", "item_id2", "item_id3" })
            {
                if (Num(r, k) > 0) need.Add(Num(r, k));
            }
            need.Sort();
            if (Int(r, "type") != 2 && string.Join("_", need) == string.Join("_", items)) row = r;
        }
        TownCheck(row != null, "no such recipe: " + c["recipe_id"]);
        JsonData cost = Arr();
        foreach (long item in new HashSet<long>(items))
        {
            cost.Add(Unit("item", item, items.FindAll(i => i == item).Count));
        }
        ShopMark mark = Mark(a);
        ShopPay(a, cost, count);
        JsonData block = Obj();
        ShopGive(a, Field(row, "Reward"), count, block);
        if (!cooked.ContainsKey(a)) cooked[a] = new HashSet<string>();
        cooked[a].Add(Num(row, "id") + ":" + c["item_id"]);
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
