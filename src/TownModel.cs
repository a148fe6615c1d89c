/*
 * Holds the town of the player or of a visited player. The tile design is a grid keyed by x and
 * then y, and each TileExtra holds a floor id, a road id and four road-neighbour flags packed as
 * decimal digits. LoadFromJson fills the player's own town, including the guard list, and
 * LoadFromFriendJson fills the fields shown when visiting. The static User holds the player's
 * town. A static cache keeps a copy of building dictionaries per uid, so RestoreTownBuildingDatas
 * can put the player's buildings back into the shared BuildingModel store.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class TileExtra{
    public int floor_id;
    public int road_id;
    //长度4，对应上下左右四个地块是否有道路（允许冗余，上限不限制地块）
    public bool[] roadAround = new bool[4];
    public int direction
    {
        set
        {
            // Digits map to the array in order: 1010 gives [true,false,true,false]. Only a digit
            // equal to 1 sets a flag, so a digit of 2 reads as false. The getter packs the flags
            // back using only 0 and 1.
            roadAround[0] = value / 1000 == 1;
            roadAround[1] = (value % 1000)/100 == 1;
            roadAround[2] = (value % 100)/10 == 1;
            roadAround[3] = value % 10 == 1;
        }
        get
        {
            return (roadAround[0]?1:0) * 1000
            + (roadAround[1]?1:0) * 100
                + (roadAround[2]?1:0) * 10
                + (roadAround[3]?1:0);
        }
    }
}

public class TownModel
{
    //是否正在切换村庄
    public bool IsSwitching = false;

    public long uid;
    public int level = 1;
    public string town_name;
    public string friend_town_name;
    public string username;
    public FriendRelation relation;
    public VELDEBEXTownType TownType;
    //key_role接口为门客id，town_role接口为role_id
    public Dictionary<string, bool> roles = new Dictionary<string, bool>();
    public Dictionary<int, Dictionary<int, TileExtra>> designs = new Dictionary<int, Dictionary<int, TileExtra>>();
    public int steal_count;
    public int steal_can;

    //市集城镇半价购买次数
    public int buy_times;
    //村庄升级结束时间戳,返回的是服务端升级结束的时间戳
    public int next_level_time;

    public bool IsSelf{get{return uid == PlayerModel.I.user_id;}}
    /// <summary>
    /// Fans, a one-way relation, does not count as a friend here.
    /// </summary>
    public bool IsFriend{get{return relation == FriendRelation.All || relation == FriendRelation.Follow;}}
    public bool IsFriendTown { get { return TownType == VELDEBEXTownType.Friend; } }
    public bool IsCanSteal { get { return steal_can == 1 && steal_count > 0; } }
    /// <summary>
    /// This reads buy_times from the static User town, not from this instance.
    /// </summary>
    public bool IsCanReset { get { return User.buy_times < ConfigModel<GameConfigConfig>.User.TownVisitCost.Count; } }
    public int ResetCost
    {
        get
        {
            // Values of buy_times at or beyond Count, or of 0 or less, fall
            // back to 50.
            if (buy_times > 0 && buy_times < ConfigModel<GameConfigConfig>.User.TownVisitCost.Count)
                return ConfigModel<GameConfigConfig>.User.TownVisitCost[buy_times];
            else
                return 50;
        }
    }

    /// <summary>
    /// The level counts as maximum when no TownLvupConfig exists for it.
    /// </summary>
    public bool islevelMax
    { get { return ConfigModel<TownLvupConfig>.Get(level) == null; } }
    //村庄守卫
    public List<RoleModel> roleEffectlist = new List<RoleModel>();
    private RoleComparer roleComparer = new RoleComparer();

    public bool IsTownStationed(RoleModel role)
    {
        // A null or empty guard list gives false.
        if (roleEffectlist != null && roleEffectlist.Count > 0)
        {
            return roleEffectlist.ContainsEx(role, roleComparer);
        }
        return false;
    }

    public static TownModel User = new TownModel();
	protected static Dictionary<long, Dictionary<string, BuildingModel>> CacheDatas = new Dictionary<long, Dictionary<string, BuildingModel>>();
	private static Dictionary<string, BuildingModel> mDatas = new Dictionary<string, BuildingModel>();
	/// <summary>
	/// A new dictionary is stored, so later changes to the caller's dictionary do not reach the
	/// cache. The BuildingModel objects themselves are shared.
	/// </summary>
	public static void CacheBuildingDatas(long uid, Dictionary<string, BuildingModel> datas)
    {
        if (CacheDatas.ContainsKey(uid))
        {
			CacheDatas[uid] = new Dictionary<string, BuildingModel>(datas);
        }
        else
        {
			CacheDatas.Add (uid, new Dictionary<string, BuildingModel>(datas));
        }
    }

	public static void RestoreTownBuildingDatas()
    {
        // Nothing is restored while NavigationState is None.
        if (VELDEBEXTownHelper.NavigationState == TownNavigationState.None)
            return;

        if(CacheDatas == null || CacheDatas.Count == 0)
        {
            return;
        }
        if (CacheDatas.TryGetValue(PlayerModel.I.user_id, out mDatas))
        {
			// A copy is assigned, so later edits to Datas leave the cached entry intact for the
			// next restore.
			UserModel<BuildingModel, BuildingConfig>.Datas = new Dictionary<string, BuildingModel>(mDatas);
        }
        else
        {
            Utils.LogError("本地建筑信息缓存失败");
        }
    }

    public TileExtra Find(int x, int y)
    {
        if(designs.ContainsKey(x) && designs[x].ContainsKey(y))
        {
            return designs[x][y];
        }
        return null;
    }

    public void ResetWithDesignClear()
    {
    }
    public void LoadDesign(JsonData json)
    {
        // A null json leaves the existing designs untouched; otherwise the grid is cleared and
        // rebuilt.
        if(json == null) return;
        var array = json.ToArray();
        designs.Clear();
        foreach(var item in array)
        {
            int x = item["x"].ToInt();
            int y = item["y"].ToInt();
            if (!designs.ContainsKey(x))
            {
                designs[x] = new Dictionary<int, TileExtra>();
            }
            if(!designs[x].ContainsKey(y))
            {
                designs[x][y] = new TileExtra();
            }
            var lArray = item["l"].ToArray();
            if(lArray.Count > 0)
            {
                designs[x][y].floor_id = lArray[0].ToInt();
            }
            // The second element of "l" is an array holding the road id followed by the packed
            // direction.
            if(lArray.Count> 1){
                var floorArray = lArray[1].ToArray();
                designs[x][y].road_id = floorArray[0].ToInt();
                designs[x][y].direction = floorArray[1].ToInt();
            }
        }
    }
    public void LoadFromJson(JsonData json)
    {
        level = json["level"].ToInt();
        town_name = json["name"].ToString();
        next_level_time = json["next_level_time"].ToInt();

        roles.Clear();
        // roles are filled only after the guide is finished; before that they stay empty after the
        // clear.
        if (json["role"] != null && UserModel<GuideModel,GuideConfig>.User.Finished)
        {
            var dict = json["role"].ToObject();
            foreach (var item in dict)
            {
                roles[item.Key] = item.Value.ToBool();
            }
        }
        LoadDesign(json["design"]);
        var _campData = json["guard"];
        // The guard list is replaced only when "guard" is present; otherwise the previous list
        // stays.
        if (_campData != null)
        {
            roleEffectlist.Clear();
            var _roleArray = _campData.ToArray();
            var cout = _roleArray.Count;
            for (int i = 0; i < cout; i++)
            {
                roleEffectlist.Add(UserModel<RoleModel, RoleConfig>.Get(_roleArray[i].ToString()));
            }
        }

        RewardModel.ParseVELDEBEXFriendly(json);
    }
    /// <summary>
    /// This leaves next_level_time, town_name and the guard list untouched.
    /// </summary>
    public void LoadFromFriendJson(JsonData json)
    {
        steal_count = json["steal_count"].ToInt();
        steal_can = json["steal_can"].ToInt();
        buy_times = json["buy_times"].ToInt();
        level = json["level"].ToInt();
        friend_town_name = json["name"].ToString();
        roles.Clear();
        if (json["role"] != null && UserModel<GuideModel, GuideConfig>.User.Finished)
        {
            var dict = json["role"].ToObject();
            foreach (var item in dict)
            {
                roles[item.Key] = item.Value.ToBool();
            }
        }
        LoadDesign(json["design"]);
    }
}
