/*
 * Indexes per-level building rows by building type id and then level, and turns each row's string
 * effect map into typed effect values used for lookups and display text. OnCheckLoadEnded must run
 * for each row before any static lookup, since it both fills the index and parses the effects;
 * Reset empties the index. Instance methods read only their own row's parsed effects, while
 * GetBuildingLvup and GetBuildMaxLevel answer from the shared index.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

public class BuildingLvupConfig : ConfigModel<BuildingLvupConfig>
{
    /// <summary>
    /// Outer key is build_id and inner key is build_lv; shared by all rows and filled in load
    /// order.
    /// </summary>
    private static Dictionary<int, Dictionary<int, BuildingLvupConfig>> buildLvDic 
        = new Dictionary<int, Dictionary<int, BuildingLvupConfig>>();

    public int id;
    public string name;
    /**建筑类型id**/
    public int build_id;
    /**建筑等级，0=初始建筑**/
    public int build_lv;
    /**建筑升级成本**/
    public Cost BuildCost;
    /**建造所需时间（秒）**/
    public int build_cd;
    /**建筑提供的效果**/
    public Dictionary<string, string> BuildEffect;
    /**建筑产生收入时鼓起来的**/
    public int bubble;
    /**建筑被点击一次产生的收入**/
    public Reward Resource;
    /**老板来访可以得到的奖励**/
    public Reward VisitReward;
    /***角色上限**/
    public int max;
    /**建筑升级条件**/
    public Condition Condition;
    /**建筑的品质，用于排序**/
    public int build_grade;

    /**非配置数据，用来保存建筑当前等级的效果**/
    private Dictionary<BuildingEffectType, int> currentEffect = new Dictionary<BuildingEffectType, int>(2);

    public static void Reset()
    {
        buildLvDic.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!buildLvDic.ContainsKey(build_id))
        {
            buildLvDic.Add(build_id, new Dictionary<int, BuildingLvupConfig>());
        }
        // Dictionary.Add throws if two rows share both build_id and build_lv, so each level may
        // appear only once per building.
        buildLvDic[build_id].Add(build_lv, this);
        //解析各种建筑效果
        foreach (KeyValuePair<string, string> pair in BuildEffect)
        {
            // Each effect key must exactly name a BuildingEffectType member and each value must be
            // an integer string, or Enum.Parse or int.Parse throws; a null BuildEffect also throws
            // at the foreach.
            BuildingEffectType effect = (BuildingEffectType)System.Enum.Parse(typeof(BuildingEffectType), pair.Key);
            int value = int.Parse(pair.Value);
            currentEffect.Add(effect, value);
        }
    }

    /// <summary>
    /// Returns 0 for an effect this row lacks; the four rate effects are integer-divided by 10,
    /// e.g. a stored 155 returns 15 and the remainder is dropped.
    /// </summary>
    public int GetEffectAdd(BuildingEffectType buildingEffectType)
    {
        int val = 0;
        if (currentEffect.ContainsKey(buildingEffectType))
        {
            val = currentEffect[buildingEffectType];
        }
        if (buildingEffectType == BuildingEffectType.attack_rate || buildingEffectType == BuildingEffectType.hp_rate || buildingEffectType == BuildingEffectType.product_rate || buildingEffectType == BuildingEffectType.autoquest_rate)
        {
            val /= 10;
        }
        return val;
    }

    public bool HaveEffect(BuildingEffectType buildingEffectType)
    {
        return this.currentEffect.ContainsKey(buildingEffectType);
    }

    /// <summary>
    /// Fills at most two slots of each array with a value text and an effect name, in the
    /// dictionary's enumeration order; slots that are not reached keep their old contents, and the
    /// arrays need two slots when the row has two or more effects.
    /// </summary>
    public void GetAllEffect(ref string[] counts,ref string[] effStrs) {
        //暂时只取前两个
        int idx = 0;
        foreach (KeyValuePair<BuildingEffectType,int> buildEffect in currentEffect) {
            if (currentEffect.ContainsKey(buildEffect.Key) ||
                currentEffect[buildEffect.Key] != buildEffect.Value) {
                switch (buildEffect.Key) {
                    case BuildingEffectType.attack_rate:
                    case BuildingEffectType.hp_rate:
                    case BuildingEffectType.product_rate:
                    case BuildingEffectType.autoquest_rate:
                    case BuildingEffectType.battle_prob:
                        // Rate and probability effects show the stored value integer-divided by
                        // 10.
                        counts[idx] = (buildEffect.Value / 10).ToString ();
                        break;
                    case BuildingEffectType.awake_lv_max:
                        counts[idx] = TextConfig.Tr (10000005) + buildEffect.Value;
                        break;
                    case BuildingEffectType.boudoir_down_time:
                        counts[idx] = buildEffect.Value + "s";
                        break;
                    default:
                        counts[idx] = buildEffect.Value.ToString ();
                        break;
                }
                effStrs [idx] = SortstringConfig.GetString (SortType.BuildEffect, (int)buildEffect.Key);
                idx += 1;
            }
            // Stops once the second slot is written, so idx is only ever 0 or 1 when used as an
            // index.
            if (idx > 1)
                break;
        }
    }

    /// <summary>
    /// Gives the number of registered levels, which counts level 0 when it is present; e.g. rows
    /// for levels 0 through 5 give 6, and an unknown building gives 0.
    /// </summary>
    public static int GetBuildMaxLevel(int build_id)
    {
        if (!buildLvDic.ContainsKey(build_id))
        {
            return 0;
        }
        return buildLvDic[build_id].Count;
    }

    /// <summary>
    /// Joins one piece per effect with effectSeg. Flat effects (item, hp, attack, product,
    /// autoquest) use text 10300014 with the raw value. Every other effect uses text 10300015 with
    /// value/10, and is prefixed by the per-building text for the five listed building ids and by
    /// nothing for other ids.
    /// </summary>
    public string GetBuildEffectText(char effectSeg)
    {
        string idenStr = string.Empty;
        switch (build_id) {
            case 124001:
                idenStr = TextConfig.Tr (10300020);
                break;
            case 124002:
                idenStr = TextConfig.Tr (10300021);
                break;
            case 124003:
                idenStr = TextConfig.Tr (10300022);
                break;
            case 124004:
                idenStr = TextConfig.Tr (10300023);
                break;
            case 124005:
                idenStr = TextConfig.Tr (10300024);
                break;
        }

        StringBuilder builder = new StringBuilder();
        int count = 0;
        foreach (KeyValuePair<BuildingEffectType, int> pair in currentEffect)
        {
            // The separator goes before every entry except the first, so there is none at the
            // start or end.
            if (count > 0)
            {
                builder.Append(effectSeg);
            }
            if (pair.Key == BuildingEffectType.item || pair.Key == BuildingEffectType.hp || pair.Key == BuildingEffectType.attack || pair.Key == BuildingEffectType.product || pair.Key == BuildingEffectType.autoquest)
            {
                builder.Append(TextConfig.Tr(10300014, SortstringConfig.GetString(SortType.BuildEffect, (int)pair.Key), pair.Value));
            }
            else
            {
                if (!string.IsNullOrEmpty(idenStr))
                {
                    builder.Append(idenStr);
                }
                builder.Append(TextConfig.Tr(10300015, SortstringConfig.GetString(SortType.BuildEffect, (int)pair.Key), pair.Value / 10)); 
            }
            count++;
        }

        return builder.ToString();
    }

    /// <summary>
    /// A missing level falls back to level 0 of the same building without logging; only an unknown
    /// building is logged. If level 0 is also missing, the recursive call returns null, so the
    /// recursion goes at most one step deep.
    /// </summary>
    public static BuildingLvupConfig GetBuildingLvup(int build_id, int level)
    {
        if (!buildLvDic.ContainsKey(build_id))
        {
            Utils.LogError("没有建筑配置：" + build_id);
            return null;
        }
        if (!buildLvDic[build_id].ContainsKey(level))
        {
            if (level == 0)
            {
                return null;
            }
            else
            {
                return GetBuildingLvup(build_id, 0);
            }
        }
        return buildLvDic[build_id][level];
    }

}
