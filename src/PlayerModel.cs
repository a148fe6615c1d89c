/*
 * Holds the signed-in player's account state in one shared instance that is filled from server
 * JSON and read by views and resource checks. Init loads the full user record, including helper
 * cards, inventory limits and guide progress. After that, UpdateCommonValues applies replies as
 * absolute values and CommonValuesDel applies them as amounts to subtract. The int and long
 * UpdateValue overloads raise a change flag, and each of those two methods turns the flag into at
 * most one CommonResChange message per reply. Stamina is kept as a base value plus the server time
 * it was last set, and the ap property adds the refill earned since then on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PlayerModel
{

    /// <summary>
    /// Shared instance. The ap getter reads ap_updatetime through it rather than through this, so
    /// it must point at the current player before ap is read.
    /// </summary>
    public static PlayerModel I = null;

    public string LoginName;
    public string Password;
    public string RegisteredMAC;
    public long RegisteredTime;
    public string LastLoginMAC;
    public long LastLoginTime;
    /// <summary>
    /// Set by the int and long UpdateValue overloads whenever a stored value differs.
    /// UpdateCommonValues and CommonValuesDel clear it and send CommonResChange. Init never clears
    /// it, so a change recorded there is reported by whichever of those two runs next.
    /// </summary>
    public bool _valueChanged = false; // 有值发生了变化时
    // 玩家id
    public long user_id;
    public string uid_code;
    /// <summary>
    /// 当前经验
    /// </summary>
    public int exp;
    /// <summary>
    /// Stamina base as of ap_updatetime; read it through ap, which adds the time refill on top.
    /// </summary>
    private int _ap;
    /// <summary>
    /// 雪花
    /// </summary>
    public long gold;
    /// <summary>
    /// 当前灵魂
    /// </summary>
    public long soul;
    public long faith;
    public long faith_free;

    public long friendly;
    /// <summary>
    /// 扩充队伍数量
    /// </summary>
    public int team_count_incr;
    /// <summary>
    /// 当前队伍ID
    /// </summary>
    public int main_team_id;
    /// <summary>
    /// 助阵卡牌ID
    /// </summary>
    public string helper_id;
    /// <summary>
    /// 自我介绍
    /// </summary>
    public string summary;
    /// <summary>
    /// 剩余好友额度
    /// </summary>
    public int bonus_friend_follow;
    /// <summary>
    /// 非好友额度上限
    /// </summary>
    public int bonus_friend_black;
    /// <summary>
    /// 背包卡牌数量
    /// </summary>
    private int trump_limit;

    /// <summary>
    /// 背包装备数量
    /// </summary>
    private int equip_limit;
    /// <summary>
    /// 升级经验
    /// </summary>
    public int exp_next;

    /// <summary>
    /// Server time, in the same units as GameTimeTool.ServerTime, at which _ap was last set; the ap
    /// getter measures refill from this point.
    /// </summary>
    public int ap_updatetime;

    public int trump_gallery;
    public int help_trumps_main;

    // 助战
    public TrumpModel[] HelperTrumps = new TrumpModel[5];
    public TrumpModel MainElementTrump;
    public FriendlyShowState friendlyShowState;
    public RewardModel FriendlyReward = new RewardModel();
    public string friendlyTip;
    // 城建
    public int building_group; // 总建筑组数量
    public int building_group_use; // 已使用组数量
    public int build_group_buyTimes; // 已购买组数量
    public int ApBuyTimes; // 购买体力的次数
    /// <summary>
    /// 1-based slot into HelperTrumps used by the replacing helpers; a value outside 1 to 5 makes
    /// GetReaplacingTrump and IsReplacingTrump index out of range.
    /// </summary>
    private int TrumpElement = 1;
    public string nickname = "？？？";
    public int level = 1;
    public bool IsLevelUp = false;
    public long roleCoin = 0; // 女将好感度
    public int town_boom = 0;

    public EncounterBattleModel encounter;

    private bool _resouceAdd = false; // 资源是否增加
    public List<string> ResChangedTips = new List<string>(); // 资源改变的提示存储

    /// <summary>
    /// 体力
    /// </summary>
    public int ap
    {
        get
        {
            // Stamina already above the level cap is returned exactly as stored, with no refill
            // added and no clamping.
            if (_ap > ap_max)
            {
                return _ap;
            }

            // Refill is counted in whole periods of ap_recovery*60 since ap_updatetime, added to
            // the base and capped by ap_max. Example: ap_recovery 5 gives a period of 300, so 950
            // elapsed adds 3 by integer division; with base 20 and cap 50 this reads 23.
            var count = (GameTimeTool.ServerTime() - I.ap_updatetime) / (ConfigModel<GameConfigConfig>.User.ap_recovery * 60) + _ap;
            return Mathf.Min(count, ap_max);
        }
        set
        {
            // Stores the base only; ap_updatetime is not touched, so refill is still counted from
            // its old value.
            _ap = value;
        }
    }
    /// <summary>
    /// 背包卡牌数量
    /// </summary>
    public int trump_max
    {
        get
        {
            // Adds the trump_limit effect of the first building with this config id, but only if
            // the player owns one.
            var building = BuildingModel.GetFirstSameID(123001); // 鼎建筑
            if (building != null)
            {
                return trump_limit + building.LevelUpConfig.GetEffectAdd(BuildingEffectType.trump_limit);
            }
            return trump_limit;
        }
    }
    /// <summary>
    /// 背包装备数量
    /// </summary>
    public int equip_max
    {
        get
        {
            return equip_limit;
        }
    }

    /// <summary>
    /// 玩家下一个等级升级所需要的经验值
    /// </summary>
    public int GetNextUpgradeNeedExp
    {
        get
        {
            // Clamped at zero, so exp above the threshold never yields a negative need. exp_next
            // is refreshed only when ap_max is read.
            return Math.Max(0, exp_next - exp);
        }
    }

    /// <summary>
    /// 当前玩家是否已经处于最高等级，此判断是根据策划配置的玩家升级经验表中判断
    /// </summary>
    public bool IsHighestLevel
    {
        get
        {
            return level >= UserLvupConfig.GetHighestLevel(); // 经验表中的id等于当前的等级(两个数据是对等的)
        }
    }

    public int ap_max
    {
        get
        {
            // A negative level skips the config lookup and falls back to a cap of 100.
            if (level < 0)
            {
                return 100;
            }
            var data = ConfigModel<UserLvupConfig>.Get(level);
            // Reading ap_max refreshes exp_next from the same level row as a side effect, and
            // GetNextUpgradeNeedExp depends on that.
            exp_next = data.exp;
            return data.max_ap;
        }
    }

    public int team_count
    {
        // Base of five teams plus the purchased extra count.
        get { return 5 + team_count_incr; }
    }

    /// <summary>
    /// Builds the friendship reward tip from user_daily.friendly only while friendlyShowState is
    /// None, then switches it to Show. While it stays Show, later replies leave the tip and reward
    /// unchanged.
    /// </summary>
    public void ParseFriendlyGet(JsonData data)
    {
        if (data == null)
        {
            return;
        }

        var user_daily = data["user_daily"];
        if (user_daily == null)
        {
            return;
        }

        if (friendlyShowState == FriendlyShowState.None)
        {
            var friendly = user_daily["friendly"];
            if (!LitJson.JsonExtra.IsEmpty(friendly))
            {
                var num = friendly["num"].ToInt();
                var friend = friendly["friendly"].ToInt();
                // Text 10102013 is formatted with num first, then the friendly amount, which also
                // becomes the reward count.
                friendlyTip = TextConfig.Tr(10102013, num, friend);
                FriendlyReward.type = RewardType.friendly;
                FriendlyReward.num = friend;
                friendlyShowState = FriendlyShowState.Show;
            }
        }
    }

    /// <summary>
    /// Loads the full user record. Keys missing from user_base keep their previous values, and
    /// HelperTrumps slots whose keys are missing also stay as they were. Guide results, by
    /// contrast, are wiped and rebuilt.
    /// </summary>
    public void Init(JsonData user_base)
    {
        if (user_base == null) { return; }
        UpdateValue(user_base, ref user_id, "user_id");
        UpdateValue(user_base, ref uid_code, "uid_code");
        UpdateValue(user_base, ref nickname, "nickname");
        UpdateValue(user_base, ref exp, "exp");
        UpdateValue(user_base, ref level, "level");

        // Clamps exp to one below the current level's threshold so the stored level is never
        // already met. Example: threshold 500 and exp 520 give exp 499.
        var level_info = ConfigModel<UserLvupConfig>.Get(level);
        if (level_info != null && level_info.exp <= exp)
        {
            exp = level_info.exp - 1;
        }


        // Writes _ap directly, bypassing the setter. Together with ap_updatetime from the same
        // record, the getter then resumes refill from the server's baseline.
        UpdateValue(user_base, ref _ap, "ap");
        UpdateValue(user_base, ref ap_updatetime, "ap_updatetime");
        UpdateValue(user_base, ref gold, "gold");
        UpdateValue(user_base, ref soul, "soul");
        UpdateValue(user_base, ref faith, "faith");
        UpdateValue(user_base, ref faith_free, "faith_free");
        UpdateValue(user_base, ref friendly, "friendly");

        UpdateValue(user_base, ref team_count_incr, "team_count_incr");
        UpdateValue(user_base, ref main_team_id, "main_team_id");

        UpdateValue(user_base, ref helper_id, "helper_id");
        UpdateValue(user_base, ref summary, "summary");
        UpdateValue(user_base, ref bonus_friend_follow, "bonus_friend_follow");
        UpdateValue(user_base, ref bonus_friend_black, "bonus_friend_black");
        UpdateValue(user_base, ref help_trumps_main, "help_trumps_main");
        UpdateValue(user_base, ref building_group, "building_group");
        UpdateValue(user_base, ref building_group_use, "building_group_use");
        UpdateValue(user_base, ref build_group_buyTimes, "build_group_buyTimes");
        UpdateValue(user_base, ref ApBuyTimes, "ap_buy_count");
        UpdateValue(user_base, ref roleCoin, "rolecoin");
        UpdateValue(user_base, ref town_boom, "town_boom");
        if (user_base["help_trumps"] != null)
        {
            var help_trumps = user_base["help_trumps"].ToObject();
            if (help_trumps != null)
            {
                // Slot i maps to JSON key i+1, so key "1" fills HelperTrumps[0].
                for (int i = 0, length = HelperTrumps.Length; i < length; i++)
                {
                    var str_id = (i + 1).ToString();
                    if (help_trumps.ContainsKey(str_id))
                    {
                        HelperTrumps[i] = UserModel<TrumpModel, TrumpConfig>.Get(help_trumps[str_id].ToString());
                    }
                }
            }
        }
        // Base inventory limits come from config Limit entries 0 and 1, not from user_base, so
        // they are reset on every Init.
        trump_limit = ConfigModel<GameConfigConfig>.User.Limit[0];
        equip_limit = ConfigModel<GameConfigConfig>.User.Limit[1];

        // Cleared before the rebuild, so no result from an earlier record survives.
        UserModel<GuideModel, GuideConfig>.ClearInstance();
        if (user_base["guide_force"] != null)
        {
            // guide_id is forced to an object type before it is read, so each entry's key is used
            // as the guide type and its value as the guide id.
            user_base["guide_force"]["guide_id"].SetJsonType(JsonType.Object);
            foreach (var pair in user_base["guide_force"]["guide_id"].ToObject())
            {
                var result = new GuideModel.GuideResult();
                result.GuideId = pair.Value.ToInt();
                result.GuideType = pair.Key.ToInt();
                // A guide counts as finished when its config row has stage_finish equal to 1.
                result.Finished = ConfigModel<GuideConfig>.Get(result.GuideId).stage_finish == 1;
                // Keyed by guide type, so a later entry with the same type overwrites an earlier
                // one.
                UserModel<GuideModel, GuideConfig>.User.Results[result.GuideType] = result;
            }
        }
    }

    // 用于玩家登陆之后，发送协议后资源数量更新
    public void UpdateCommonValues(JsonData user_base)
    {
        // Array replies are skipped because every lookup below needs keyed access.
        if (user_base == null || user_base.IsArray) { return; }

        UpdateValue(user_base, ref exp, "exp");
        long temp = 0;
        // The old level is kept in temp so the comparison after the update can detect a rise.
        temp = level;
        UpdateValue(user_base, ref level, "level");
        // Requiring a non-negative old level stops a negative starting level from counting as a
        // rise.
        if (level > temp && temp >= 0) // 只存在玩家升级时，才会进入此流程
        {
            IsLevelUp = true;
            ViewSequence.I.AddView<PlayerUpgradeView>();
        }

        UpdateValue(user_base, ref _ap, "ap");
        UpdateValue(user_base, ref ap_updatetime, "ap_updatetime");
        temp = gold;
        UpdateValue(user_base, ref gold, "gold");
        // Only gains add a tip, formed from a fixed marker and the increase. Example: gold going
        // from 100 to 250 appends the marker followed by 150.
        if (gold > temp)
        {
            ResChangedTips.Add("#$104d6e1c$#" + (gold - temp));
        }
        temp = soul;
        UpdateValue(user_base, ref soul, "soul");
        if (soul > temp)
        {
            ResChangedTips.Add("#$106c8e24$#" + (soul - temp));
        }
        UpdateValue(user_base, ref faith, "faith");
        UpdateValue(user_base, ref faith_free, "faith_free");
        UpdateValue(user_base, ref friendly, "friendly");
        UpdateValue(user_base, ref bonus_friend_follow, "bonus_friend_follow");
        UpdateValue(user_base, ref bonus_friend_black, "bonus_friend_black");
        UpdateValue(user_base, ref building_group, "building_group");
        UpdateValue(user_base, ref building_group_use, "building_group_use");
        UpdateValue(user_base, ref build_group_buyTimes, "build_group_buyTimes");
        UpdateValue(user_base, ref roleCoin, "rolecoin");

        // The flag is cleared before sending, so a reply that changes many fields still produces
        // only one message.
        if (_valueChanged == true)
        {
            _valueChanged = false;
            Request.SendMessage("CommonResChange","__");
        }

        if (_resouceAdd == true)
        {
            _resouceAdd = false;
        }
    }


    /// <summary>
    /// Missing keys leave output untouched. Unlike the numeric overloads, this one never sets
    /// either change flag.
    /// </summary>
    private void UpdateValue(JsonData data, ref string output, string key)
    {
        if (data == null) { return; }
        if (data[key] == null) { return; }

        string value = data[key].ToString();
        if (output != value)
        {
            output = value;
        }
    }

    /// <summary>
    /// Writes only when the value actually differs. A rise also sets _resouceAdd, and any
    /// difference sets _valueChanged. Example: output 10 and JSON 8 set only _valueChanged.
    /// </summary>
    private void UpdateValue(JsonData data, ref int output, string key)
    {
        if (data == null) { return; }
        if (data[key] == null)
        {
            return;
        }
        var value = data[key].ToInt();
        if (output != value)
        {
            if (output < value)
            {
                _resouceAdd = true;
            }
            output = value;
            _valueChanged = true;
        }
    }

    /// <summary>
    /// Same rule as the int overload, with the key read as long.
    /// </summary>
    private void UpdateValue(JsonData data, ref long output, string key)
    {
        if (data == null) { return; }
        if (data[key] == null) { return; }

        var value = data[key].ToLong();
        if (output != value)
        {
            if (output < value)
            {
                _resouceAdd = true;
            }
            output = value;
            _valueChanged = true;
        }
    }


    /// <summary>
    /// True when count does not exceed the current amount. Types that GetCount does not map count
    /// as 0, so only a count of 0 or below passes for them.
    /// </summary>
    public bool IsEnough(CRUnit.Type type, long count)
    {
        return count <= GetCount(type);
    }

    /// <summary>
    /// faith_free reports paid and free faith combined. Item, role and trump return collection
    /// sizes, and memory and skin return config counts, not the amount of any single id.
    /// </summary>
    public long GetCount(CRUnit.Type type)
    {
        switch (type)
        {
            case CRUnit.Type.ap:
                // Includes the time-based refill.
                return ap;
            case CRUnit.Type.gold:
                return gold;
            case CRUnit.Type.faith:
                return faith;
            case CRUnit.Type.faith_free:
                return faith + faith_free;
            case CRUnit.Type.soul:
                return soul;
            case CRUnit.Type.item:
                return UserModel<ItemModel, ItemConfig>.Count();
            case CRUnit.Type.role:
                return UserModel<RoleModel, RoleConfig>.Count();
            case CRUnit.Type.trump:
                return UserModel<TrumpModel, TrumpConfig>.Count();
            case CRUnit.Type.memory:
                return ConfigModel<MemoryConfig>.Count();
            case CRUnit.Type.skin:
                return ConfigModel<SkinConfig>.Count();
            default:
                return 0;
        }
    }

    /// <summary>
    /// 判断某个卡牌是否为助战卡
    /// </summary>
    public bool IsHelperTrump(TrumpModel model)
    {
        // Compares references, so only the same model instance matches.
        for (int i = 0, length = HelperTrumps.Length; i < length; i++)
        {
            if (HelperTrumps[i] == model)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断某个卡牌是不是主助战卡
    /// </summary>
    public bool IsMainElementTrump(TrumpModel model)
    {
        if (model == null)
        {
            return false;
        }
        // The main helper is identified by element matching help_trumps_main; a null model gives
        // false.
        return model.Config.element == help_trumps_main;
    }

    /// <summary>
    ///  替换助战卡
    /// </summary>
    public void ReplaceElementTrump(TrumpModel trump)
    {
        // Only sends a request keyed by the card's element and id; no local field changes here.
        PlayerRequest.SetHelperTrump(trump.Config.element, trump.id);
    }

    /// <summary>
    ///  替换助战卡组
    /// </summary>
    public void ReplaceElementTrumps(TrumpModel[] trumps)
    {
        PlayerRequest.SetHelperTrumps(trumps);
    }

    public void SetTrumpElement(int elememt)
    {
        TrumpElement = elememt;
    }

    public TrumpModel GetReaplacingTrump()
    {
        // TrumpElement is 1-based, so element 1 reads HelperTrumps[0].
        return HelperTrumps[TrumpElement - 1];
    }

    public int GetTrumpElement()
    {
        return TrumpElement;
    }

    public bool IsReplacingTrump(TrumpModel trump)
    {
        return HelperTrumps[TrumpElement - 1] == trump;
    }

    /// <summary>
    /// 设置主助战卡牌
    /// </summary>
    public void SetMainElementTrump(TrumpModel trump)
    {
        PlayerRequest.SetMainHelperTrump(trump.Config.element);
    }

    /// <summary>
    /// 返回常规的数据
    /// </summary>
    public void CommonValuesDel(JsonData user_base)
    {
        if (user_base == null || user_base.IsArray) { return; }

        // Starting at 0 means a missing key leaves nothing to subtract.
        int temp = 0;
        UpdateValue(user_base, ref temp, "ap");
        // The refilled value becomes the base and ap_updatetime moves on by the whole refill
        // periods counted in it, so the elapsed time is not counted again on the next read.
        int apPeriod = ConfigModel<GameConfigConfig>.User.ap_recovery * 60;
        _ap = ap;
        ap_updatetime += (GameTimeTool.ServerTime() - ap_updatetime) / apPeriod * apPeriod;
        // Goes through the getter: with the moved ap_updatetime, no whole period is left, so it
        // returns the new base, capped. Example: base 20, three periods elapsed, cap 50 gives _ap
        // 23, and a cost of 5 leaves 18.
        ap -= temp;
        // Reset before every key because UpdateValue keeps temp's old value when a key is missing.
        temp = 0;
        UpdateValue(user_base, ref temp, "gold");
        gold -= temp;
        temp = 0;
        UpdateValue(user_base, ref temp, "soul");
        soul -= temp;
        temp = 0;
        UpdateValue(user_base, ref temp, "faith");
        faith -= temp;
        temp = 0;
        UpdateValue(user_base, ref temp, "faith_free");
        faith_free -= temp;
        temp = 0;
        UpdateValue(user_base, ref temp, "friendly");
        friendly -= temp;
        temp = 0;
        UpdateValue(user_base, ref temp, "rolecoin");
        roleCoin -= temp;

        // Any nonzero amount read into temp set _valueChanged, so one message goes out if at least
        // one amount was nonzero.
        if (_valueChanged == true)
        {
            _valueChanged = false;
            Request.SendMessage("CommonResChange","__");
        }
    }
}
