/*
 * Holds the friend screens' lists and reads each list reply into them. The follow and fans lists
 * are keyed by user id, while the black, search and recommendation lists keep reply order. Follow,
 * unfollow, black and unblack calls move a FriendModel between lists and change its Relation in
 * place, so any screen holding the same object sees the change. Get searches every list for a
 * player by id. Fans are paged: PageIndex gives the first entry and total_num gives the page
 * count.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The friend screens' data: who the player follows, its fans (paged, 9 a page), its black list,
/// search results and recommendations, with each list's sort filter (1-based) and batch mode.
/// Every friend list reply is {list: [friend entries]} (see FriendModel); the fans reply also has
/// total_num. The follow limit grows with the player's level (user_lvup friend_max).
/// </summary>
public class FriendDataModel : BaseDataModel
{
    public const int FansPageSize = 9;

    public Dictionary<long, FriendModel> Follows = new Dictionary<long, FriendModel>();
    public Dictionary<long, FriendModel> Fans = new Dictionary<long, FriendModel>();
    public List<FriendModel> Blacks = new List<FriendModel>();
    public List<FriendModel> SearchList = new List<FriendModel>();
    public List<FriendModel> RecommondList = new List<FriendModel>();
    public SearchType searchType = SearchType.None;
    public bool FollowBatch;
    public bool FansBatch;
    public bool BlackBatch;
    public int PageIndex;
    public int total_num;

    private int concernedFilter = 1;
    private int fansFilter = 1;
    private int blackFilter = 1;

    public int FollowCount
    {
        get { return Follows.Count; }
    }

    public int FollowMaxNum
    {
        get { return GetFollowMaxNum(PlayerModel.I.level) + PlayerModel.I.bonus_friend_follow; }
    }

    public int BlackMaxNum
    {
        get { return ConfigModel<GameConfigConfig>.User.friend_num_max + PlayerModel.I.bonus_friend_black; }
    }

    public int PageMax
    {
        // Divides total_num by the page size, rounding up, with at least one page: 0 fans gives 1,
        // 9 gives 1, and 10 gives (10 + 8) / 9 = 2.
        get { return total_num <= 0 ? 1 : (total_num + FansPageSize - 1) / FansPageSize; }
    }

    public int GetFollowMaxNum(int level)
    {
        UserLvupConfig config = ConfigModel<UserLvupConfig>.Get(level, true);
        // A level with no config row allows no follows beyond the bonus.
        return config == null ? 0 : config.friend_max;
    }

    public int GetFansBegin()
    {
        // Pages are 0-based: PageIndex 2 starts at entry 18.
        return PageIndex * FansPageSize;
    }

    public int GetConcernedFilter()
    {
        return concernedFilter;
    }

    public void SetConcernedFilter(int filter)
    {
        concernedFilter = filter;
    }

    public int GetFansFilter()
    {
        return fansFilter;
    }

    public void SetFansFilter(int filter)
    {
        fansFilter = filter;
    }

    public int GetBlackFilter()
    {
        return blackFilter;
    }

    public void SetBlackFilter(int filter)
    {
        blackFilter = filter;
    }

    /// <summary>
    /// Filters, batch flags and searchType are kept.
    /// </summary>
    public void ResetData()
    {
        Follows.Clear();
        Fans.Clear();
        Blacks.Clear();
        SearchList.Clear();
        RecommondList.Clear();
        PageIndex = 0;
        total_num = 0;
    }

    private static List<FriendModel> ReadList(JsonData reply)
    {
        List<FriendModel> list = new List<FriendModel>();
        JsonData entries = JsonField.Get(reply, "list");
        // A reply without a list array gives an empty list, not null.
        for (int i = 0; entries != null && entries.IsArray && i < entries.Count; i++)
        {
            list.Add(FriendModel.FromJson(entries[i]));
        }
        return list;
    }

    public void ParseRecommond(JsonData reply)
    {
        RecommondList = ReadList(reply);
    }

    public void ParseSearch(JsonData reply)
    {
        SearchList = ReadList(reply);
    }

    public void ParseConcerned(JsonData reply)
    {
        Follows.Clear();
        foreach (FriendModel model in ReadList(reply))
        {
            // A user id repeated in the reply keeps its last entry.
            Follows[model.user_id] = model;
        }
    }

    public void ParseFans(JsonData reply)
    {
        Fans.Clear();
        foreach (FriendModel model in ReadList(reply))
        {
            Fans[model.user_id] = model;
        }
        JsonData total = JsonField.Get(reply, "total_num");
        // Without total_num, the total becomes the number of distinct fans in this reply.
        total_num = total == null ? Fans.Count : total.ToInt();
    }

    public void ParseBlack(JsonData reply)
    {
        Blacks = ReadList(reply);
    }

    /// <summary>
    /// The player of that id in any list, or null.
    /// </summary>
    public FriendModel Get(long userId)
    {
        FriendModel model;
        // Lists are searched in the order follows, fans, black, search, recommendations, and the
        // first match wins. If an id is in two lists, the follow or fans object is returned.
        if (Follows.TryGetValue(userId, out model) || Fans.TryGetValue(userId, out model))
        {
            return model;
        }
        model = Blacks.Find(m => m.user_id == userId);
        if (model == null)
        {
            model = SearchList.Find(m => m.user_id == userId);
        }
        if (model == null)
        {
            model = RecommondList.Find(m => m.user_id == userId);
        }
        return model;
    }

    public void SetFollow(FriendModel model)
    {
        // A fan who is now followed becomes mutual (All); any other relation becomes Follow.
        model.Relation = model.Relation == FriendRelation.Fans ? FriendRelation.All : FriendRelation.Follow;
        Follows[model.user_id] = model;
    }

    /// <summary>
    /// A follow that took the player off a list (removed, e.g. InMyBlack).
    /// </summary>
    public void SetFollow(FriendModel model, FriendRelation removed)
    {
        if (removed == FriendRelation.InMyBlack)
        {
            // List.Remove matches by Equals, which FriendModel as shown does not override, so only
            // this very object is removed.
            Blacks.Remove(model);
            model.Relation = FriendRelation.None;
        }
        SetFollow(model);
    }

    public void UnFollow(FriendModel model)
    {
        Follows.Remove(model.user_id);
        // Mutual (All) falls back to Fans; any other relation becomes None.
        model.Relation = model.Relation == FriendRelation.All ? FriendRelation.Fans : FriendRelation.None;
    }

    public void UnFollow(List<FriendModel> models)
    {
        foreach (FriendModel model in models)
        {
            UnFollow(model);
        }
    }

    public void SetBlack(FriendModel model)
    {
        Follows.Remove(model.user_id);
        Fans.Remove(model.user_id);
        // The check keeps a player from being listed twice when blacked again.
        if (!Blacks.Contains(model))
        {
            Blacks.Add(model);
        }
        model.Relation = FriendRelation.InMyBlack;
    }

    public void UnBlack(FriendModel model)
    {
        Blacks.Remove(model);
        model.Relation = FriendRelation.None;
    }

    public void UnBlack(List<FriendModel> models)
    {
        // Loops over a copy because models may be Blacks itself, and removing from a List while
        // enumerating it would throw.
        foreach (FriendModel model in new List<FriendModel>(models))
        {
            UnBlack(model);
        }
    }
}
