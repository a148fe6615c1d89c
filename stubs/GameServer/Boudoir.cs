// Stand-in for the game's server: the boudoir visit (Boudoir): its cooldown, a visit's begin and end, the paid reset.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's boudoir: when its cooldown ends, and the role whose visit has begun (0: none).</summary>
    readonly Dictionary<Account, long[]> boudoirs = new Dictionary<Account, long[]>();

    long[] Boudoir(Account a)
    {
        if (!boudoirs.ContainsKey(a)) boudoirs[a] = new long[2];
        return boudoirs[a];
    }

    /// <summary>Test flag: sets an owned role's star (the boudoir takes roles at star 1).</summary>
    public void SetRoleStar(string username, int roleId, int star)
    {
        lock (sync) accounts[username].Roles.Find(r => Int(r, "role_id") == roleId)["star"] = star;
    }

    /// <summary>The faith a reset costs now: boudoir_down_time_cost for each minute of cooldown left.</summary>
    int BoudoirResetCost(Account a)
    {
        return (int)Math.Ceiling(Math.Max(0, Boudoir(a)[0] - Now) / 60.0) * Int(GameConfig, "boudoir_down_time_cost");
    }

    /// <summary>The level row of the account's boudoir (building 121006) of that uuid, or a refusal.</summary>
    JsonData BoudoirRoom(Account a, string uuid)
    {
        JsonData b = a.Builds.Find(e => Str(e, "build_uuid") == uuid && Int(e, "build_id") == 121006);
        TownCheck(b != null && Int(b, "level") > 0, "no boudoir: " + uuid);
        return BuildLevelRow(121006, Int(b, "level"));
    }

    /// <summary>{status: 1 a visit can begin, 0 cooling down; user_xiaohao_faith: what a reset costs; cooling_time: its end}.</summary>
    JsonData Boudoir_Info(Call c)
    {
        Account a = c.User;
        return Obj("status", Boudoir(a)[0] > Now ? 0 : 1, "user_xiaohao_faith", BoudoirResetCost(a), "cooling_time", Boudoir(a)[0]);
    }

    /// <summary>build_uuid, role_id: begins a visit of an owned role at star 1 whose role row allows it (touch_mode_enable),
    /// when not cooling down.</summary>
    JsonData Boudoir_GuiGeBegin(Call c)
    {
        Account a = c.User;
        BoudoirRoom(a, c["build_uuid"]);
        JsonData role = OwnedRole(a, c.Int("role_id"));
        TownCheck(Int(role, "star") == 1 && Int(Row("role", "role_id", c.Int("role_id")), "touch_mode_enable") == 1,
            "the role cannot visit the boudoir");
        TownCheck(Boudoir(a)[0] <= Now, "the boudoir is cooling down");
        Boudoir(a)[1] = c.Int("role_id");
        return Obj();
    }

    /// <summary>user_score, build_uuid, role_id: ends the visit begun. The grade is how many of BondoirFlowerRank the score
    /// reaches (D 0 .. S 4); the role gains score/10 awaken_score unless its awakening is above the room's awake_lv_max;
    /// the cooldown is the room level's boudoir_down_time.</summary>
    JsonData Boudoir_GuiGeEnd(Call c)
    {
        Account a = c.User;
        JsonData room = BoudoirRoom(a, c["build_uuid"]);
        TownCheck(Boudoir(a)[1] != 0 && Boudoir(a)[1] == c.Int("role_id"), "no visit of this role has begun");
        int score = c.Int("user_score"), max = 0, grade = 0;
        JsonData flowers = Field(GameConfig, "BoudoirFlowerNum"), scores = Field(GameConfig, "BondoirFlowerScore");
        JsonData combos = Field(GameConfig, "boudoir_flower_combo"), ranks = Field(GameConfig, "BondoirFlowerRank");
        for (int i = 0; i < flowers.Count; i++)
        {
            max += (int)Num(flowers[i]) * (int)Num(scores[scores.Count - 1]);
        }
        for (int i = 0; i < combos.Count; i++)
        {
            max += (int)Num(combos[i][2]);
        }
        TownCheck(score >= 0 && score <= max, "the score is out of range");
        for (int i = 0; i < ranks.Count; i++)
        {
            if (score >= Num(ranks[i])) grade = Math.Min(i + 1, 4);
        }
        JsonData role = OwnedRole(a, c.Int("role_id"));
        JsonData effect = Field(room, "BuildEffect");
        int gain = Int(role, "awakening_level") > Int(effect, "awake_lv_max") ? 0 : score / 10;
        role["awaken_score"] = Int(role, "awaken_score") + gain;
        Boudoir(a)[0] = Now + Int(effect, "boudoir_down_time");
        Boudoir(a)[1] = 0;
        return Obj("evaluate", ((BoudoirGrade)grade).ToString(), "juexing_score", gain, "cooling_time", Boudoir(a)[0],
            "xiaohao_faith", BoudoirResetCost(a), "user_role", Arr(new[] { role }));
    }

    enum BoudoirGrade
    {
        D, C, B, A, S
    }

    /// <summary>Ends the cooldown for its cost in faith (free faith first): {status: 1 done, 2 refused; message}.</summary>
    JsonData Boudoir_ResetCoolingTime(Call c)
    {
        Account a = c.User;
        int cost = BoudoirResetCost(a);
        if (Boudoir(a)[0] <= Now || ShopHeld(a, Unit("faith_free", 0, cost)) < cost)
        {
            return Obj("status", 2, "message", Boudoir(a)[0] <= Now ? "not cooling down" : "not enough faith");
        }
        ShopMark mark = Mark(a);
        ShopPay(a, Unit("faith_free", 0, cost), 1);
        Boudoir(a)[0] = 0;
        return Obj("status", 1, "message", "", "changed", ShopChanged(a, mark, Obj()));
    }
}
