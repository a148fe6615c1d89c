/*
 * Holds one awakening level of a role. As rows load, it indexes them by role and level in a static
 * table that the static lookups read. Each row also parses its skill_change JSON into a cached
 * list of skill changes. GetAttribute sums per-level stat gains from the table. Reset must clear
 * the table before a reload, because adding the same role and level twice makes Dictionary.Add
 * throw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class RoleAwakeConfig : ConfigModel<RoleAwakeConfig>
{
    public int id;
    public int awake_lv;
    public int role_id;
    public Condition Condition;
    public Cost Cost;
    public int attack_up;
    public int hp_up;
    public int speed_up;
    public int product_up;
    public int autoquest_up;
    public int attack_rate;
    public int hp_rate;
    public int speed_rate;
    public int product_rate;
    public int autoquest_rate;
    public JsonData skill_change;

    /// <summary>
    /// Scratch holder for GetRoleAwakes, shared by all callers and overwritten on each call.
    /// </summary>
    protected static Dictionary<int, RoleAwakeConfig> mTempRoleAwake;
    static Dictionary<int, Dictionary<int, RoleAwakeConfig>> RoleAwakeDict = new Dictionary<int, Dictionary<int, RoleAwakeConfig>>();

    /// <summary>
    /// 角色在当前觉醒等级下，替换的技能ID和状态（或被替换的技能ID）
    /// </summary>
    public List<RoleAwakeSkillInfo> CacheRoleAwakeSkillInfos { get; private set; }

    public static void Reset()
    {
        RoleAwakeDict.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!RoleAwakeDict.ContainsKey(role_id))
        {
            RoleAwakeDict.Add(role_id, new Dictionary<int, RoleAwakeConfig>());
        }
        // Add throws if two rows share both role_id and awake_lv.
        RoleAwakeDict[role_id].Add(awake_lv, this);

        // AddRoleAwakeSkillChangeInfo
        if (null == CacheRoleAwakeSkillInfos)
        {
            CacheRoleAwakeSkillInfos = new List<RoleAwakeSkillInfo>();
        }
        // Cleared on each load so that a reparse keeps no old entries.
        CacheRoleAwakeSkillInfos.Clear();
        if (null != skill_change && skill_change.IsArray)
        {
            IList<JsonData> skillList = skill_change.ToArray();
            // An empty skill_change array leaves the cache empty and returns early.
            if (skillList == null || skillList.Count == 0) { return; }
            IList<JsonData> skillInfoList;
            int local_skillListCount;
            RoleAwakeSkillInfo local_roleAwakeSkillInfo;
            foreach (var item in skillList)
            {
                // Each entry must itself be an array of at least two numbers; any other entry is
                // skipped.
                if (null == item || false == item.IsArray) { continue; }
                skillInfoList = item.ToArray();
                if (skillInfoList == null || skillInfoList.Count < 2) { continue; }
                local_skillListCount = skillInfoList.Count;
                local_roleAwakeSkillInfo = new RoleAwakeSkillInfo();
                local_roleAwakeSkillInfo.SkillType = skillInfoList[0].ToInt();
                // Two numbers, [type, skill], mean Adding; three or more mean Replace. Example:
                // [1, 2002, 2001] gives SkillType 1, SkillID 2002 and ReplaceSkillID 2001, while
                // [1, 2002] adds 2002.
                local_roleAwakeSkillInfo.SkillOperate = (local_skillListCount == 2) ? SkillOperateType.Adding : SkillOperateType.Replace;
                local_roleAwakeSkillInfo.SkillID = skillInfoList[1].ToInt();
                if (local_skillListCount > 2)
                {
                    local_roleAwakeSkillInfo.ReplaceSkillID = skillInfoList[2].ToInt();
                }
                CacheRoleAwakeSkillInfos.Add(local_roleAwakeSkillInfo);
            }
        }
    }

    /// <summary>
    /// 根据操作类型获取当前角色的技能信息
    /// </summary>
    public List<RoleAwakeSkillInfo> GetRoleAwakeSkillsByType(SkillOperateType skillOperate)
    {
        // Returns null rather than an empty list when nothing is cached.
        if (null == CacheRoleAwakeSkillInfos || CacheRoleAwakeSkillInfos.Count == 0) { return null; }
        return CacheRoleAwakeSkillInfos.FindAll(s => s.SkillOperate == skillOperate);
    }

    public static Dictionary<int, RoleAwakeConfig> GetRoleAwakes(int role_id)
    {
        if (null == RoleAwakeDict) { return null; }
        mTempRoleAwake = null;
        // TryGetValue leaves mTempRoleAwake null for an unknown role.
        RoleAwakeDict.TryGetValue(role_id, out mTempRoleAwake);
        return mTempRoleAwake;
    }

    /// <summary>
    /// Looks up by role and level and returns only the Cost, or null when either key is missing.
    /// </summary>
    public static Cost Get(int role_id, int awake_lv)
    {
        if (!RoleAwakeDict.ContainsKey(role_id))
        {
            return null;
        }
        if (!RoleAwakeDict[role_id].ContainsKey(awake_lv))
        {
            return null;
        }
        return RoleAwakeDict[role_id][awake_lv].Cost;
    }

    public static RoleAwakeConfig GetAwakeCfg(int role_id, int awake_lv)
    {
        if (!RoleAwakeDict.ContainsKey(role_id))
        {
            return null;
        }
        if (!RoleAwakeDict[role_id].ContainsKey(awake_lv))
        {
            return null;
        }
        return RoleAwakeDict[role_id][awake_lv];
    }

    public static int GetEupTimes(int role_id)
    {
        if (!RoleAwakeDict.ContainsKey(role_id))
        {
            return 0;
        }
        // The number of awakening rows loaded for the role, or 0 for an unknown role.
        return RoleAwakeDict[role_id].Count;
    }

    public static int GetAttrGrowthValue(BasicAttribute type, int role_id, int awake_lv)
    {
        int result;
        RoleAwakeConfig cfg = GetAwakeCfg(role_id, awake_lv);
        if (cfg == null)
        {
            return 0;
        }

        // Returns only the flat *_up gain; the *_rate fields are not read here.
        switch (type)
        {
            case BasicAttribute.Hp:
                result = cfg.hp_up;
                break;
            case BasicAttribute.Attack:
                result = cfg.attack_up;
                break;
            case BasicAttribute.Speed:
                result = cfg.speed_up;
                break;
            case BasicAttribute.Quest:
                result = cfg.autoquest_up;
                break;
            case BasicAttribute.Production:
                result = cfg.product_up;
                break;
            default:
                result = 0;
                break;
        }
        return result;
    }

    public static int GetAttribute(BasicAttribute type, int role_id, int awake_lv)
    {
        if (awake_lv > 0)
        {
            int result = 0;
            // Sums gains for levels 0 through awake_lv - 1, with missing levels adding 0. Example:
            // awake_lv 2 with hp_up 100 at level 0 and 50 at level 1 gives 150 for Hp; the row for
            // level 2 is not included.
            for (int i = 0; i < awake_lv; i++)
            {
                result += GetAttrGrowthValue(type, role_id, i);
            }
            return result;
        }
        return 0;
    }
}
