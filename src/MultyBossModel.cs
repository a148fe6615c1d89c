/*
 * Holds the data for the multi-player boss feature. Three list types each replace a static list by
 * deserializing a JSON array with LitJson. MultyBossUser keeps static, shared state for the
 * player's own bosses and the boss from the last search. MultyBossModel extends BossModel with
 * server fields and parses reward objects into Reward lists. Its remaining properties are looked
 * up on each access: from MultipleBossConfig by eventId, and from EnemyConfig by the inherited
 * bossId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

public class MultyBossFriendList : List<MultyBossModel>
{
    public static MultyBossFriendList List = null;

    /// <summary>
    /// 开始位置
    /// </summary>
    public int begin_index;

    public static void LoadFromList(JsonData json)
    {
        // Each call builds a new list from the JSON text and drops the previous one, so no entries
        // carry over between loads.
        List = JsonMapper.ToObject<MultyBossFriendList>(json.ToJson(false));
    }
}

public class MultyBossWorldList : List<MultyBossModel>
{
    public static MultyBossWorldList List = null;

    /// <summary>
    /// 开始位置
    /// </summary>
    public int begin_index;

    public static void LoadFromList(JsonData json)
    {
        List = JsonMapper.ToObject<MultyBossWorldList>(json.ToJson(false));
    }
}

public class MultyBossFightList : List<MultyBossModel>
{
    public static MultyBossFightList List = null;

    /// <summary>
    /// 开始位置
    /// </summary>
    public int begin_index;

    public static void LoadFromList(JsonData json)
    {
        List = JsonMapper.ToObject<MultyBossFightList>(json.ToJson(false));
    }
}

public class MultyBossHelper
{
    public long uid;
    public string nickname;
    public HelperInfo helper_id;
    public int level;
    public Dictionary<string, HelperInfo> team;
    public List<HelperInfo> teamList;
    public int blood;
    public int report;
}

/// <summary>
/// Every static member here is shared by the whole process; MyBossDic, User and Search are all read
/// and written through the class, not through an instance.
/// </summary>
public class MultyBossUser
{
    //保存我的世界boss信息
    public static Dictionary<int, MultyBossModel> MyBossDic = new Dictionary<int, MultyBossModel>();
    public static MultyBossUser User;
    //保存搜索的boss信息
    public static MultyBossModel Search;

    public int maxCount;
    public int leftCount;
    public int buyTimes;
    public int reportTimes;
    public Cost nextCost;
}


public class MultyBossModel : BossModel
{
    public int eventId;

    public MultyBossHelper source;

    public List<MultyBossHelper> record;

    public string boss_oid;
    /// <summary>
    /// Shares storage with boss_oid, so a value set under either name is read back under the other.
    /// </summary>
    public string bossOid
    {
        get
        {
            return boss_oid;
        }
        set
        {
            boss_oid = value;
        }
    }

    public long sourceUid;

    //血量
    public int blood;

    //是否还有奖励
    public bool last;

    public int create_time;

    /// <summary>
    /// Shares storage with create_time in the same way that bossOid wraps boss_oid.
    /// </summary>
    public int createTime
    {
        get
        {
            return create_time;
        }
        set
        {
            create_time = value;
        }
    }

    //活动结束排名奖励
    public Reward overReward = new Reward();

    //首次击杀奖励
    public Reward firstReward = new Reward();

    //邀请2个召唤师类型
    public int[] inviteType;
    //boss给的奖励
    public int reward;
    //战斗状态 1 失败 
    public int win;

    //解析结束奖励
    public void ParseOverReward(JsonData data)
    {
        ParseReward(data, overReward);
    }

    //解析第一次击杀奖励
    public void ParseFirstReward(JsonData data)
    {
        ParseReward(data, firstReward);
    }

    void ParseReward(JsonData rewardData, Reward rewardList)
    {
        // Clearing first means each parse replaces the earlier rewards instead of adding to them.
        rewardList.Clear();
        // A null node or a JSON array returns with the list left empty, so an empty array from the
        // server reads as "no reward".
        if (rewardData == null || rewardData.IsArray)
        {
            return;
        }
        // The fixed currency keys are checked in the order exp, gold, soul, faith, faith_free,
        // friendly, rolecoin, and the list keeps that order. Each present key adds one unit, whose
        // id comes from GetItemId for its type.
        JsonData childData = rewardData["exp"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.exp;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["gold"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.gold;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["soul"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.soul;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["faith"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.faith;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["faith_free"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.faith_free;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["friendly"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.friendly;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }
        childData = rewardData["rolecoin"];
        if (childData != null)
        {
            CRUnit unit = new CRUnit();
            unit.type = CRUnit.Type.rolecoin;
            unit.num = childData.ToInt();
            unit.id = unit.GetItemId();
            rewardList.Add(unit);
        }

        childData = rewardData["item"];
        if (childData != null)
        {
            // item, trump and role are JSON objects that map an id to a count, and AddReward
            // expands each one.
            AddReward(childData.ToObject(), CRUnit.Type.item, rewardList);
        }
        childData = rewardData["memory_id"];
        if (childData != null)
        {
            // Each element of memory_id is an id with an implied count of one. For example, [7, 9]
            // adds two memory units, id 7 and id 9.
            int len = childData.ToArray().Count;
            for (int i = 0; i < len; i++)
            {
                CRUnit unit = new CRUnit();
                unit.id = childData[i].ToInt();
                unit.type = CRUnit.Type.memory;
                unit.num = 1;
                rewardList.Add(unit);
            }
        }

        childData = rewardData["trump"];
        if (childData != null)
        {
            AddReward(childData.ToObject(), CRUnit.Type.trump, rewardList);
        }
        childData = rewardData["role"];
        if (childData != null)
        {
            AddReward(childData.ToObject(), CRUnit.Type.role, rewardList);
        }
    }

    /// <summary>
    /// Every key is parsed with int.Parse, so a non-numeric key throws FormatException. For
    /// example, {"1001": 3} adds a unit with id 1001 and num 3, typed with the given type.
    /// </summary>
    void AddReward(IDictionary<string, JsonData> dic, CRUnit.Type type, Reward rewardList)
    {
        foreach (var item in dic)
        {
            CRUnit unit = new CRUnit();
            unit.type = type;
            unit.id = int.Parse(item.Key);
            unit.num = item.Value.ToInt();
            rewardList.Add(unit);
        }
    }

    //boss持续时间
    public int BossTime
    {
        get
        {
            // The config is read again on each access, so a config change shows up without
            // re-parsing the model.
            return ConfigModel<MultipleBossConfig>.Get(eventId).boss_time;
        }
    }

    public bool IsFinished
    {
        get
        {
            // The boss is finished once its lifetime has passed or win is 1. For example,
            // createTime 1000 and boss_time 3600 give an end of 4600: at server time 4700 the boss
            // is finished, and at exactly 4600 it is not.
            return (ConfigModel<MultipleBossConfig>.Get(eventId).boss_time + createTime < GameTimeTool.ServerTime() || win == 1);
        }
    }

    //boss伤害
    public int BossDamage
    {
        get
        {
            return ConfigModel<MultipleBossConfig>.Get(eventId).boss_damage;
        }
    }

    public string BossName
    {
        get
        {
            // BossName, BossInfo, BossLevel, BossElement and SetTitleIcon all look up EnemyConfig
            // by bossId, so each of them depends on bossId being set.
            return ConfigModel<EnemyConfig>.Get(bossId).Info.enemy_name;
        }
    }

    public string BossInfo
    {
        get
        {
            return ConfigModel<EnemyConfig>.Get(bossId).Info.description;
        }
    }

    public int BossLevel
    {
        get
        {
            return ConfigModel<EnemyConfig>.Get(bossId).level;
        }
    }

    public int BossElement
    {
        get
        {
            return ConfigModel<EnemyConfig>.Get(bossId).Info.element;
        }
    }

    public void SetTitleIcon(UIImage img)
    {
        ConfigModel<EnemyConfig>.Get(bossId).Info.SetBossTitleImage(img);
    }
}
