// Stand-in for the game's server: combining materials in a town building (Combine).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's combines by combine id: {day (unix days), count that day, count in all}.</summary>
    readonly Dictionary<Account, Dictionary<int, int[]>> combined = new Dictionary<Account, Dictionary<int, int[]>>();

    /// <summary>id (a combine row), count: with the row's building at build_lv or above, within day_limit and total_limit
    /// (0: none), takes ItemCost and ExtraCost count times and gives Reward count times.</summary>
    JsonData Combine_Combine(Call c)
    {
        Account a = c.User;
        int id = c.Int("id"), count = c.Int("count");
        JsonData row = Row("combine", "id", id);
        TownCheck(row != null && count > 0, "no such combine: " + id);
        TownCheck(a.Builds.Exists(b => Int(b, "build_id") == Int(row, "build_id") && Int(b, "level") >= Int(row, "build_lv")),
            "the building is missing or its level too low");
        if (!combined.ContainsKey(a)) combined[a] = new Dictionary<int, int[]>();
        int[] done = combined[a].GetValueOrDefault(id) ?? new int[3];
        if (done[0] != Now / 86400)
        {
            done[0] = Now / 86400;
            done[1] = 0;
        }
        TownCheck(Int(row, "day_limit") == 0 || done[1] + count <= Int(row, "day_limit"), "the day's limit is reached");
        TownCheck(Int(row, "total_limit") == 0 || done[2] + count <= Int(row, "total_limit"), "the limit is reached");
        JsonData cost = Arr();
        foreach (string k in new[] { "ItemCost", "ExtraCost" })
        {
            JsonData units = Units(Field(row, k));
            for (int i = 0; i < units.Count; i++)
            {
                cost.Add(units[i]);
            }
        }
        ShopMark mark = Mark(a);
        ShopPay(a, cost, count);
        JsonData block = Obj();
        ShopGive(a, Field(row, "Reward"), count, block);
        done[1] += count;
        done[2] += count;
        combined[a][id] = done;
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
