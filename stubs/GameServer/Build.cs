// Stand-in for the game's server: the town's buildings (Build): building one from its blueprint, levelling it up.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Error code (beside Errors) of a building or town call the rules refuse.</summary>
    const int TownCannot = 30;

    static void TownCheck(bool ok, string msg)
    {
        if (!ok)
        {
            throw new GameError(TownCannot, msg);
        }
    }

    /// <summary>A user_build entry as BuildingModel reads it.</summary>
    JsonData BuildEntry(Account a, int buildId, int level, int x, int y, int isLeft)
    {
        return Obj("build_uuid", a.Id + "_" + ++a.Serial, "build_id", buildId, "level", level, "isLeft", isLeft,
            "position", Arr(new[] { x, y }), "createtime", Now, "updatetime", Now, "next_level_time", 0, "last_gather_time", Now);
    }

    /// <summary>Every new town has the town hall (building 121001) at level 1 in its middle.</summary>
    void BuildSeed(Account a)
    {
        if (Row("building", "build_id", 121001) != null)
        {
            a.Builds.Add(BuildEntry(a, 121001, 1, 0, 0, 1));
        }
    }

    /// <summary>The building_lvup row of a building's level.</summary>
    JsonData BuildLevelRow(int buildId, int level)
    {
        return Rows("building_lvup").Find(r => Int(r, "build_id") == buildId && Int(r, "build_lv") == level);
    }

    /// <summary>Prosperity (town_boom): the sum of the build_grade of each building's level.</summary>
    int TownBoom(Account a)
    {
        int boom = 0;
        foreach (JsonData b in a.Builds)
        {
            boom += Int(BuildLevelRow(Int(b, "build_id"), Int(b, "level")), "build_grade");
        }
        return boom;
    }

    /// <summary>The ground a building covers: x, y, width, height (width and height swap when it faces right).</summary>
    int[] BuildArea(JsonData row, int x, int y, int isLeft)
    {
        JsonData space = Field(row, "Space");
        int w = space != null && space.Count > 1 ? (int)Num(space[0]) : 1, h = space != null && space.Count > 1 ? (int)Num(space[1]) : 1;
        return isLeft == 0 ? new[] { x, y, h, w } : new[] { x, y, w, h };
    }

    /// <summary>build_id, x, y, is_left: pays the blueprint (the building's item) and its level 0 cost, while fewer than
    /// build_max stand and the ground is free; the building stands at level 1.</summary>
    JsonData Build_Build(Call c)
    {
        Account a = c.User;
        int id = c.Int("build_id"), x = c.Int("x"), y = c.Int("y"), isLeft = c["is_left"] == "0" ? 0 : 1;
        JsonData row = Row("building", "build_id", id);
        TownCheck(row != null && Int(row, "item_id") > 0, "no such building to build: " + id);
        TownCheck(a.Builds.FindAll(b => Int(b, "build_id") == id).Count < Int(row, "build_max"), "no more of this building");
        int[] area = BuildArea(row, x, y, isLeft);
        foreach (JsonData b in a.Builds)
        {
            JsonData pos = b["position"];
            int[] other = BuildArea(Row("building", "build_id", Int(b, "build_id")), (int)Num(pos[0]), (int)Num(pos[1]), Int(b, "isLeft"));
            TownCheck(area[0] >= other[0] + other[2] || other[0] >= area[0] + area[2] || area[1] >= other[1] + other[3]
                || other[1] >= area[1] + area[3], "the ground is taken");
        }
        JsonData cost = Arr();
        cost.Add(Unit("item", Int(row, "item_id"), 1));
        JsonData price = Units(Field(BuildLevelRow(id, 0), "BuildCost"));
        for (int i = 0; i < price.Count; i++)
        {
            cost.Add(price[i]);
        }
        ShopMark mark = Mark(a);
        ShopPay(a, cost, 1);
        JsonData entry = BuildEntry(a, id, 1, x, y, isLeft);
        a.Builds.Add(entry);
        return Obj("user_build", Arr(new[] { entry }), "town_boom", TownBoom(a), "changed", ShopChanged(a, mark, Obj()));
    }

    /// <summary>build_uuid: pays the cost of the building's level row and raises it one level, up to buildlv_max.</summary>
    JsonData Build_LevelUp(Call c)
    {
        Account a = c.User;
        JsonData b = a.Builds.Find(e => Str(e, "build_uuid") == c["build_uuid"]);
        TownCheck(b != null, "no such building: " + c["build_uuid"]);
        int id = Int(b, "build_id"), level = Int(b, "level");
        TownCheck(level < Int(Row("building", "build_id", id), "buildlv_max") && BuildLevelRow(id, level + 1) != null,
            "the building is at its top level");
        ShopMark mark = Mark(a);
        ShopPay(a, Field(BuildLevelRow(id, level), "BuildCost"), 1);
        b["level"] = level + 1;
        b["updatetime"] = Now;
        return Obj("user_build", Arr(new[] { b }), "town_boom", TownBoom(a), "changed", ShopChanged(a, mark, Obj()));
    }
}
