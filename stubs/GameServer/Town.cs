// Stand-in for the game's server: the town (Town): its name, its stationed roles, a friend's town, the prosperity ranks.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Test flag: sets the roles of one of the account's teams.</summary>
    public void SetTeamRoles(string username, int teamId, params int[] roles)
    {
        lock (sync) accounts[username].Teams.Find(t => Int(t, "team_id") == teamId)["roles"] = Arr(roles);
    }

    /// <summary>name: the town's new name (1 to 16 characters).</summary>
    JsonData Town_SetTownName(Call c)
    {
        Account a = c.User;
        string name = c["name"].Trim();
        TownCheck(name.Length > 0 && name.Length <= 16, "a town name has 1 to 16 characters");
        a.Town["name"] = name;
        return Obj("user_town", a.Town);
    }

    /// <summary>Pays the Cost of the town level's town_lvup row and raises the town one level (none past the last row).</summary>
    JsonData Town_LevelUp(Call c)
    {
        Account a = c.User;
        JsonData row = Row("town_lvup", "town_id", Int(a.Town, "level"));
        TownCheck(row != null, "the town is at its top level");
        ShopMark mark = Mark(a);
        ShopPay(a, Field(row, "Cost"), 1);
        a.Town["level"] = Int(a.Town, "level") + 1;
        return Obj("user_town", a.Town, "changed", ShopChanged(a, mark, Obj()));
    }

    /// <summary>guard: JSON array of the role ids stationed in the town (replacing the last ones): owned, different,
    /// in no team, at most town_lvup.role_stay of the town's level.</summary>
    JsonData Town_Welfare(Call c)
    {
        Account a = c.User;
        JsonData ids = JsonMapper.ToObject(c["guard"] == "" ? "[]" : c["guard"]);
        TownCheck(ids.IsArray, "guard must be a list");
        TownCheck(ids.Count <= Int(Row("town_lvup", "town_id", Int(a.Town, "level")), "role_stay"), "too many roles for the town's level");
        JsonData guard = Arr();
        HashSet<long> seen = new HashSet<long>();
        for (int i = 0; i < ids.Count; i++)
        {
            long role = Num(OwnedRole(a, (int)Num(ids[i])), "role_id");
            TownCheck(seen.Add(role), "a role is stationed twice");
            foreach (JsonData team in a.Teams)
            {
                for (int j = 0; j < team["roles"].Count; j++)
                {
                    TownCheck(Num(team["roles"][j]) != role, "the role is in a team: " + role);
                }
            }
            guard.Add(role);
        }
        a.Town["guard"] = guard;
        return Obj("user_town", a.Town);
    }

    /// <summary>"visitor>owner@day" of each first visit of a day.</summary>
    readonly HashSet<string> townVisits = new HashSet<string>();

    /// <summary>fUid: another player's town as a visitor sees it: {user_town: {level, name, role, design, steal_count,
    /// steal_can, buy_times}, user_build: its buildings, changed}. The first visit of a day gives the visitor the
    /// VisitReward of each building's level, and the owner game_config.town_visited_friendly friendly points, noted in
    /// the owner's town as friendly {num: visitors, friendly: points} until the owner's next login.</summary>
    JsonData Town_FriendTown(Call c)
    {
        Account me = c.User, f = null;
        foreach (Account a in accounts.Values)
        {
            if (a.Id.ToString() == c["fUid"] && a != me) f = a;
        }
        TownCheck(f != null, "no such player: " + c["fUid"]);
        ShopMark mark = Mark(me);
        JsonData block = Obj();
        if (townVisits.Add(me.Id + ">" + f.Id + "@" + Now / 86400))
        {
            foreach (JsonData b in f.Builds)
            {
                ShopGive(me, Field(BuildLevelRow(Int(b, "build_id"), Int(b, "level")), "VisitReward"), 1, block);
            }
            int points = Int(GameConfig, "town_visited_friendly");
            JsonData friendly = Field(f.Town, "friendly") ?? Obj("num", 0, "friendly", 0);
            f.Town["friendly"] = Obj("num", Int(friendly, "num") + 1, "friendly", Int(friendly, "friendly") + points);
            Give(f, Unit("friendly", 0, points));
        }
        JsonData town = Obj("level", f.Town["level"], "name", f.Town["name"], "role", f.Town["role"], "design", f.Town["design"],
            "steal_count", 0, "steal_can", 0, "buy_times", 0);
        return Obj("user_town", town, "user_build", Arr(f.Builds), "changed", ShopChanged(me, mark, block));
    }

    /// <summary>user_town of the login block; the visitors' friendly points it notes are shown once.</summary>
    JsonData TownLogin(Account a)
    {
        JsonData town = JsonMapper.ToObject(a.Town.ToJson());
        if (a.Town.ContainsKey("friendly")) a.Town.Remove("friendly");
        return town;
    }

    /// <summary>beginIndex, num: every player's town by prosperity; {rank: [row], myRank: row}.</summary>
    JsonData Town_TownBoomRankWorld(Call c)
    {
        return TownRank(c, new List<Account>(accounts.Values));
    }

    /// <summary>The same among the player and the players the player follows.</summary>
    JsonData Town_TownBoomRankFriend(Call c)
    {
        List<Account> list = new List<Account> { c.User };
        list.AddRange(FriendFollowed(c.User));
        return TownRank(c, list);
    }

    JsonData TownRank(Call c, List<Account> list)
    {
        Account me = c.User;
        list.Sort((x, y) => x == y ? 0 : TownBoom(y) != TownBoom(x) ? TownBoom(y).CompareTo(TownBoom(x)) : x.Id.CompareTo(y.Id));
        JsonData rank = Arr();
        int begin = c.Int("beginIndex"), num = c.Int("num") > 0 ? c.Int("num") : list.Count;
        for (int i = begin; i < list.Count && i < begin + num; i++)
        {
            rank.Add(TownRankRow(me, list[i], i + 1));
        }
        return Obj("rank", rank, "myRank", TownRankRow(me, me, list.IndexOf(me) + 1));
    }

    JsonData TownRankRow(Account me, Account a, int rank)
    {
        JsonData helper = HelperOf(a);
        helper["level"] = Int(a.Roles.Find(r => Str(r, "role_id") == a.HelperId), "level");
        return Obj("rank", rank, "boom", TownBoom(a), "relation", me == a ? 0 : Relation(me, a), "town_level", a.Town["level"],
            "town_name", a.Town["name"], "uid", a.Id, "nickname", a.Nickname, "level", a.Level, "helper_id", helper);
    }
}
