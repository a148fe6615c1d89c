// Stand-in for the game's server: friends (Friend): follow, fans and black lists, search, view, and the other
// players it holds from the start (npc rows).
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    public const int NoSuchPlayer = 33, FriendLimit = 34, FriendBlacked = 35;

    /// <summary>Whom each player (by user id) follows and whom it has blacked, in the order done; when each was last
    /// in the game.</summary>
    readonly Dictionary<long, List<long>> follows = new Dictionary<long, List<long>>(), blacks = new Dictionary<long, List<long>>();
    readonly Dictionary<long, int> seen = new Dictionary<long, int>();

    /// <summary>The npc rows {user_id, lv, name} as accounts (username = name) that nobody signs in to.</summary>
    void SeedNpcs()
    {
        foreach (JsonData row in Rows("npc"))
        {
            string name = Str(row, "name");
            if (name != "" && !accounts.ContainsKey(name))
            {
                Account a = NewAccount(name, NewId());
                a.Id = Num(row, "user_id");
                a.Level = Math.Max(1, Int(row, "lv"));
                a.Nickname = name;
                accounts[name] = a;
                seen[a.Id] = Now;
            }
        }
    }

    static List<long> Ids(Dictionary<long, List<long>> map, long id)
    {
        List<long> list;
        if (!map.TryGetValue(id, out list))
        {
            list = new List<long>();
            map[id] = list;
        }
        return list;
    }

    /// <summary>A player in the game (named) by user id (= uid_code), or null.</summary>
    Account ById(string uid)
    {
        foreach (Account o in accounts.Values)
        {
            if (o.Nickname != "" && o.Id.ToString() == uid.Trim())
            {
                return o;
            }
        }
        return null;
    }

    /// <summary>Another player by user id; throws NoSuchPlayer.</summary>
    Account Player(Account me, string uid)
    {
        Account o = ById(uid);
        if (o == null || o == me)
        {
            throw new GameError(NoSuchPlayer, "no such player");
        }
        return o;
    }

    /// <summary>FriendRelation: 4 in my black list, 5 in theirs, 3 both follow, 1 I follow, 2 a fan, 0 none.</summary>
    int Relation(Account me, Account o)
    {
        bool follow = Ids(follows, me.Id).Contains(o.Id), fan = Ids(follows, o.Id).Contains(me.Id);
        return Ids(blacks, me.Id).Contains(o.Id) ? 4 : Ids(blacks, o.Id).Contains(me.Id) ? 5
            : follow && fan ? 3 : follow ? 1 : fan ? 2 : 0;
    }

    /// <summary>The players the account follows, in the order followed.</summary>
    List<Account> FriendFollowed(Account a)
    {
        List<Account> list = new List<Account>();
        foreach (long id in Ids(follows, a.Id))
        {
            Account o = ById(id.ToString());
            if (o != null) list.Add(o);
        }
        return list;
    }

    /// <summary>{role_id (the helper role's skin), star} of a player's helper.</summary>
    static JsonData HelperOf(Account o)
    {
        JsonData role = o.Roles.Find(r => Str(r, "role_id") == o.HelperId);
        return Obj("role_id", role == null ? 0 : Num(role, "skin_id") > 0 ? Num(role, "skin_id") : Num(role, "role_id"),
            "star", Num(role, "skin_star"));
    }

    JsonData FriendEntry(Account me, Account o)
    {
        return Obj("user_id", o.Id, "nickname", o.Nickname, "level", o.Level, "last_logintime", seen.GetValueOrDefault(o.Id),
            "summary", o.Summary, "town_lv", Int(o.Town, "level"), "relation", Relation(me, o), "helper_id", HelperOf(o));
    }

    JsonData FriendList(Account me, IEnumerable<long> ids, int skip = 0, int take = int.MaxValue)
    {
        JsonData list = Arr();
        foreach (long id in ids)
        {
            Account o = ById(id.ToString());
            if (o != null && skip-- <= 0 && list.Count < take)
            {
                list.Add(FriendEntry(me, o));
            }
        }
        return list;
    }

    /// <summary>Up to 5 players the account neither follows nor has any black list with, latest in the game first.</summary>
    JsonData Friend_Recommend(Call c)
    {
        Account me = c.User;
        List<Account> others = new List<Account>(accounts.Values).FindAll(o => o != me && o.Nickname != "" && Relation(me, o) % 2 == 0
            && Relation(me, o) < 4);
        others.Sort((x, y) => seen.GetValueOrDefault(y.Id).CompareTo(seen.GetValueOrDefault(x.Id)));
        return Obj("list", FriendList(me, others.ConvertAll(o => o.Id), 0, 5));
    }

    /// <summary>filter: {list: [the players followed]}.</summary>
    JsonData Friend_FollowList(Call c)
    {
        Account me = c.User;
        return Obj("list", FriendList(me, Ids(follows, me.Id)));
    }

    /// <summary>begin_index, num, filter: {list: [a page of the players who follow the account], total_num}.</summary>
    JsonData Friend_FansList(Call c)
    {
        Account me = c.User;
        List<long> fans = new List<long>();
        foreach (KeyValuePair<long, List<long>> f in follows)
        {
            if (f.Value.Contains(me.Id) && !Ids(blacks, me.Id).Contains(f.Key)) fans.Add(f.Key);
        }
        return Obj("list", FriendList(me, fans, c.Int("begin_index"), Math.Max(1, c.Int("num"))), "total_num", fans.Count);
    }

    JsonData Friend_BlackList(Call c)
    {
        Account me = c.User;
        return Obj("list", FriendList(me, Ids(blacks, me.Id)));
    }

    /// <summary>fUid: {list: [the player of that id]} (empty when none).</summary>
    JsonData Friend_SearchByUid(Call c)
    {
        Account me = c.User;
        Account o = ById(c["fUid"]);
        return Obj("list", o == null || o == me ? Arr() : Arr(new[] { FriendEntry(me, o) }));
    }

    /// <summary>nickname: {list: [up to 10 players whose nickname holds it, any case]}.</summary>
    JsonData Friend_SearchByName(Call c)
    {
        Account me = c.User;
        string name = c["nickname"].Trim();
        JsonData list = Arr();
        foreach (Account o in accounts.Values)
        {
            if (o != me && name != "" && o.Nickname.Contains(name, StringComparison.OrdinalIgnoreCase) && list.Count < 10)
            {
                list.Add(FriendEntry(me, o));
            }
        }
        return Obj("list", list);
    }

    /// <summary>fUid: follows a player, within the level's friend_max (user_lvup) plus bonus_friend_follow as the game
    /// counts it; not one in
    /// the account's black list (ForceFollow takes him out of it) nor one whose black list holds the account.</summary>
    JsonData Friend_Follow(Call c)
    {
        return FriendFollow(c, false);
    }

    JsonData Friend_ForceFollow(Call c)
    {
        return FriendFollow(c, true);
    }

    JsonData FriendFollow(Call c, bool force)
    {
        Account me = c.User, o = Player(me, c["fUid"]);
        int relation = Relation(me, o);
        if (relation == 5 || (relation == 4 && !force))
        {
            throw new GameError(FriendBlacked, "black list");
        }
        List<long> mine = Ids(follows, me.Id);
        if (!mine.Contains(o.Id))
        {
            if (mine.Count >= Int(Row("user_lvup", "level_id", me.Level), "friend_max") + Int(UserBase(me), "bonus_friend_follow"))
            {
                throw new GameError(FriendLimit, "follow limit reached");
            }
            mine.Add(o.Id);
        }
        Ids(blacks, me.Id).Remove(o.Id);
        return Obj("relation", Relation(me, o));
    }

    /// <summary>fUids (JSON array): stops following them.</summary>
    JsonData Friend_UnFollow(Call c)
    {
        Account me = c.User;
        foreach (long id in FriendIds(c["fUids"]))
        {
            Ids(follows, me.Id).Remove(id);
        }
        return Obj();
    }

    /// <summary>fUid: puts a player in the black list (up to game_config friend_num_max): neither follows the other.</summary>
    JsonData Friend_Black(Call c)
    {
        Account me = c.User, o = Player(me, c["fUid"]);
        List<long> mine = Ids(blacks, me.Id);
        if (!mine.Contains(o.Id))
        {
            if (mine.Count >= Int(GameConfig, "friend_num_max"))
            {
                throw new GameError(FriendLimit, "black list full");
            }
            mine.Add(o.Id);
        }
        Ids(follows, me.Id).Remove(o.Id);
        Ids(follows, o.Id).Remove(me.Id);
        return Obj("relation", 4);
    }

    JsonData Friend_UnBlack(Call c)
    {
        Account me = c.User;
        foreach (long id in FriendIds(c["fUids"]))
        {
            Ids(blacks, me.Id).Remove(id);
        }
        return Obj();
    }

    /// <summary>fUid: the player's entry.</summary>
    JsonData Friend_View(Call c)
    {
        Account me = c.User;
        return FriendEntry(me, Player(me, c["fUid"]));
    }

    static List<long> FriendIds(string json)
    {
        List<long> ids = new List<long>();
        try
        {
            JsonData a = JsonMapper.ToObject(json);
            for (int i = 0; a.IsArray && i < a.Count; i++)
            {
                ids.Add(Num(a[i]));
            }
        }
        catch (Exception)
        {
            throw new GameError(Errors.BadRequest, "fUids is not a list");
        }
        return ids;
    }
}
