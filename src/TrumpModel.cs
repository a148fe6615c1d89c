/*
 * Keeps one owned trump's server state and derived stats, plus static helpers over all owned
 * trumps in Datas. Server JSON enters through updateSimple, which fixes the config, level caps and
 * skill, and updateExtra, which copies changed fields and then recomputes Hp, Atk and Spd from
 * star in SetStarLevel. SortWith orders a list by one key and breaks ties by walking fixed
 * comparer chains, ending at config_id. TrumpCounts must be rebuilt with UpdateTrumpCounts before
 * HaveSameTrump or GetCount are read. The batch lists and flags are static state shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class TrumpModel : UserModel<TrumpModel, TrumpConfig>
{
    public enum TrumpUseType { Sell, Break }
    public int star;
    public int sub_skill_level;
    public int max_sub_skill_level;
    public int exp;
    public int createtime;
    public bool is_lock;
    public int max_evolution_level;
    public SkillConfig skill;
    public TrumpBupConfig trumpBupConfig;

    public static TrumpChooseFrom TrumpFor = TrumpChooseFrom.None;

    /// <summary>
    /// Owned trump count per config_id. Only UpdateTrumpCounts fills it, so it is stale until that
    /// runs again after Datas change.
    /// </summary>
    private static Dictionary<int, int> TrumpCounts = new Dictionary<int, int>();
    /// <summary>
    /// One ascending comparer per sort key, built once in the static constructor. The same delegate
    /// instances are put into both chains, which is how GetNextSortNode finds them again with ==
    /// and IndexOf.
    /// </summary>
    private static Dictionary<TrumpSortType, Func<TrumpModel, TrumpModel, int>> SORT_MAP;
    private static List<Func<TrumpModel, TrumpModel, int>> SORT_CHAIN;
    private static List<Func<TrumpModel, TrumpModel, int>> SORT_CHAIN2;

    public static List<TrumpModel> m_ChosedTrumps = new List<TrumpModel>();
    /// <summary>
    /// Element and rarity values a trump must match to be picked by GetBatchModels. Both start
    /// empty, so nothing is picked until ResetBatchProperty fills them.
    /// </summary>
    public static List<int> BatchElements = new List<int>(6);
    public static List<int> BatchRarities = new List<int>(5);

    /// <summary>
    /// At most one of these is true after either setter runs; ResetBatchProperty clears both.
    /// </summary>
    private static bool _isBatchSell;
    private static bool _isBatchDecompose;

    static TrumpModel()
    {
        SORT_MAP = new Dictionary<TrumpSortType, Func<TrumpModel, TrumpModel, int>>();
        // Each comparer subtracts, so the sign gives the order: createtime 100 against 250 gives
        // -150, putting x first when sorting ascending.
        SORT_MAP.Add(TrumpSortType.CreateTime, (x, y) => x.createtime - y.createtime);
        SORT_MAP.Add(TrumpSortType.Atk, (x, y) => x.Atk - y.Atk);
        SORT_MAP.Add(TrumpSortType.Element, (x, y) => x.Config.element - y.Config.element);
        SORT_MAP.Add(TrumpSortType.Evo, (x, y) => x.star - y.star);
        SORT_MAP.Add(TrumpSortType.Hp, (x, y) => x.Hp - y.Hp);
        SORT_MAP.Add(TrumpSortType.Rare, (x, y) => x.Config.rarity - y.Config.rarity);
        SORT_MAP.Add(TrumpSortType.SubSkillLevel, (x, y) => x.sub_skill_level - y.sub_skill_level);
        SORT_MAP.Add(TrumpSortType.Speed, (x, y) => x.Spd - y.Spd);
        // Sums the same three stats as TotalPower.
        SORT_MAP.Add(TrumpSortType.Attribute, (x, y) => x.Atk + x.Hp + x.Spd - (y.Atk + y.Hp + y.Spd));

        // Tie-break order after a key: a chosen Rare continues with SubSkillLevel, Atk, Hp, Speed
        // and CreateTime; keys before the chosen one are not revisited.
        SORT_CHAIN = new List<Func<TrumpModel, TrumpModel, int>>
        {
            SORT_MAP[ TrumpSortType.Element ],
            SORT_MAP[ TrumpSortType.Rare ],
            SORT_MAP[ TrumpSortType.SubSkillLevel ],
            SORT_MAP[ TrumpSortType.Atk ],
            SORT_MAP[ TrumpSortType.Hp ],
            SORT_MAP[ TrumpSortType.Speed ],
            SORT_MAP[ TrumpSortType.CreateTime ],
        };

        // Evo ties go straight to CreateTime.
        SORT_CHAIN2 = new List<Func<TrumpModel, TrumpModel, int>>
        {
            SORT_MAP[ TrumpSortType.Evo ],
            SORT_MAP[ TrumpSortType.CreateTime ],
        };
    }

    public int TotalPower
    {
        get
        {
            return Atk + Hp + Spd;
        }
    }

    public bool CanEvolution
    {
        get
        {
            return max_evolution_level > star;
        }
    }

    public bool HaveSameTrump
    {
        get
        {
            // The count includes this trump, so a value above 1 means at least one other copy with
            // the same config_id.
            return TrumpCounts[ config_id ] > 1;
        }
    }

    public bool CanSkillStrengthen
    {
        get
        {
            return sub_skill_level < max_sub_skill_level;
        }
    }

    /// <summary>
    /// Set only by SetStarLevel, so they reflect star as of the last updateExtra or direct
    /// SetStarLevel call.
    /// </summary>
    public int Hp { get; private set; }
    public int Atk { get; private set; }
    public int Spd { get; private set; }

    public override void updateSimple(JsonData json)
    {
        // config_id comes from trump_id and is set before the base call and before the lines below
        // read Config.
        config_id = json[ "trump_id" ].ToInt();
        base.updateSimple(json);
        // Evolution and sub-skill caps are picked from game config values by this trump's rarity.
        max_evolution_level = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.MaxElvTrumpEup, Config.rarity);
        max_sub_skill_level = ExtraType.GetRarity(ConfigModel<GameConfigConfig>.User.MaxSkillvTrumpSup, Config.rarity);
        // SetStarLevel later writes OpenState on this skill object.
        skill = ConfigModel<SkillConfig>.Get(Config.skill_id, true);
    }

    public override void updateExtra(JsonData json)
    {
        // Only keys present in the JSON overwrite fields, so a partial update keeps the earlier
        // values.
        if (json[ "star" ] != null)
        {
            star = json[ "star" ].ToInt();
        }
        if (json[ "sub_skill_level" ] != null)
        {
            sub_skill_level = json[ "sub_skill_level" ].ToInt();
        }
        if (json[ "exp" ] != null)
        {
            exp = json[ "exp" ].ToInt();
        }
        if (json[ "createtime" ] != null)
        {
            createtime = json[ "createtime" ].ToInt();
        }
        if (json[ "is_lock" ] != null)
        {
            is_lock = json[ "is_lock" ].ToInt() > 0;
        }
        base.updateExtra(json);
        // Runs after all fields are copied so the stats use the new star.
        SetStarLevel();
    }

    /// <summary>
    /// type 0 selects one set of message texts and any other value the other set. Checks run in
    /// order lock, team, helper; the first one that applies shows its message and returns false.
    /// </summary>
    public bool DeleteEnabled(int type)
    {
        if (is_lock)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(type == 0 ? 10200011 : 10200012));
            return false;
        }
        if (TeamModel.TrumpInTeam(this))
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(type == 0 ? 10200008 : 10200007));
            return false;
        }
        if (PlayerModel.I.IsHelperTrump(this))
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(type == 0 ? 10200010 : 10200009));
            return false;
        }
        return true;
    }

    public void SetStarLevel()
    {
        int hpBase = Config.hp;
        int hpRate = 0;
        int atkBase = Config.attack;
        int atkRate = 0;
        int spdBase = Config.speed;
        int spdRate = 0;

        // Adds the flat and rate bonuses of every star level from 0 to star-1. With star 0 the
        // loop is skipped, stats equal the config base and trumpBupConfig keeps its previous
        // value.
        for (int level = 0; level < star; level++)
        {
            trumpBupConfig = Config.GetBup(level);
            hpBase += trumpBupConfig.hp_up;
            hpRate += trumpBupConfig.hp_rate;
            atkBase += trumpBupConfig.attack_up;
            atkRate += trumpBupConfig.attack_rate;
            spdBase += trumpBupConfig.speed_up;
            spdRate += trumpBupConfig.speed_rate;
        }

        // Rates are in thousandths. Example: base hp 1000 with two levels of hp_up 100 and hp_rate
        // 50 gives 1200 * 1.1 = 1320.
        Hp = (int)(hpBase * (1f + hpRate * 0.001f));
        Atk = (int)(atkBase * (1f + atkRate * 0.001f));
        Spd = (int)(spdBase * (1f + spdRate * 0.001f));

        // A skill with no unit condition is always open; otherwise it opens once star reaches the
        // condition's first value.
        if (skill.Opencondition == null || skill.Opencondition.Unit == null)
        {
            skill.OpenState = true;
        }
        else
        {
            skill.OpenState = skill.Opencondition.Unit.values[ 0 ] <= star;
        }
    }

    public string GetText(TrumpSortType sortType = TrumpSortType.Evo)
    {
        switch (sortType)
        {
            case TrumpSortType.CreateTime:
                return Config.trump_name;
            case TrumpSortType.Element:
                // Element is passed one lower than stored, while rarity is passed as it is.
                return SortstringConfig.GetString(SortType.Element, Config.element - 1);
            case TrumpSortType.Rare:
                return SortstringConfig.GetString(SortType.MailRarity, Config.rarity);
            case TrumpSortType.Evo:
                return star.ToString();
            case TrumpSortType.Atk:
                return Atk.ToString();
            case TrumpSortType.Hp:
                return Hp.ToString();
            case TrumpSortType.Speed:
                return Spd.ToString();
            case TrumpSortType.SubSkillLevel:
                return sub_skill_level.ToString();
            case TrumpSortType.Attribute:
                return TotalPower.ToString();
            default:
                return Config.trump_name;
        }
    }

    public static void UpdateTrumpCounts()
    {
        // Rebuilt from scratch each call. Example: three owned trumps with config_id 5 give
        // TrumpCounts[5] = 3.
        TrumpCounts.Clear();
        foreach (var pair in Datas)
        {
            int cfgId = pair.Value.config_id;
            if (TrumpCounts.ContainsKey(cfgId))
            {
                TrumpCounts[ cfgId ]++;
            }
            else
            {
                TrumpCounts[ cfgId ] = 1;
            }
        }
    }

    /// <summary>
    /// Recurses along the chain while the current comparer reports a tie. When the chain ends,
    /// config_id decides, and only trumps equal on every key and config_id compare as 0.
    /// </summary>
    public static int Compare(Func<TrumpModel, TrumpModel, int> sort, TrumpModel left, TrumpModel right)
    {
        int result = sort(left, right);
        if (result != 0)
        {
            return result;
        }
        var next = GetNextSortNode(sort);
        if (next != null)
        {
            return Compare(next, left, right);
        }
        return left.config_id - right.config_id;
    }

    /// <summary>
    /// down 1 sorts ascending and -1 descending. Without a list, the list returned by List(false)
    /// is sorted in place.
    /// </summary>
    public static void SortWith(TrumpSortType type, int down = 1, List<TrumpModel> list = null)
    {
        if (list == null)
        {
            list = List(false);
        }
        list.Sort((left, right) =>
        {
            // Nulls return before the multiply by down, so they always end up last in either
            // direction.
            if (left == null) return 1;
            if (right == null) return -1;
            var first = GetFirstSortNode(type);
            return Compare(first, left, right) * down;
        });
    }

    private static Func<TrumpModel, TrumpModel, int> GetFirstSortNode(TrumpSortType type)
    {
        return SORT_MAP[ type ];
    }

    private static Func<TrumpModel, TrumpModel, int> GetNextSortNode(Func<TrumpModel, TrumpModel, int> type)
    {
        // CreateTime ends every chain, whether reached from a chain or chosen as the first key.
        if (type == SORT_MAP[ TrumpSortType.CreateTime ])
        {
            return null;
        }
        // Example: Atk sits at index 3 of SORT_CHAIN, so the next comparer is Hp.
        int index = SORT_CHAIN.IndexOf(type);
        if (index >= 0 && index + 1 < SORT_CHAIN.Count)
        {
            return SORT_CHAIN[ index + 1 ];
        }
        // Evo continues to CreateTime here. Attribute is in neither chain, so it gets null and
        // Compare falls back to config_id at once.
        index = SORT_CHAIN2.IndexOf(type);
        if (index >= 0 && index + 1 < SORT_CHAIN2.Count)
        {
            return SORT_CHAIN2[ index + 1 ];
        }
        return null;
    }

    public static List<TrumpModel> GetSame(int cfgid, string id)
    {
        var result = new List<TrumpModel>();
        foreach (TrumpModel model in Datas.Values)
        {
            // Excludes the trump whose instance id is passed, so only other copies are returned.
            if (model.config_id == cfgid && model.id != id)
            {
                result.Add(model);
            }
        }
        return result;
    }

    public static List<TrumpModel> GetSameForEvolution(int cfgid, string id)
    {
        var result = new List<TrumpModel>();
        foreach (TrumpModel model in Datas.Values)
        {
            // Also excludes copies that TeamModel reports as in a team.
            if (model.config_id == cfgid && model.id != id && !TeamModel.TrumpInTeam(model))
            {
                result.Add(model);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns a stable partition of list: trumps of the given element first, then the rest, each
    /// part in input order.
    /// </summary>
    public static List<TrumpModel> SelectByElement(int element, List<TrumpModel> list)
    {
        var result = new List<TrumpModel>(list.Count);
        foreach (var model in list)
        {
            if (model != null && model.Config.element == element)
            {
                result.Add(model);
            }
        }
        // Every entry not taken by the first pass is appended here, null entries included.
        foreach (var model in list)
        {
            if (model != null && model.Config.element == element)
            {
                continue;
            }
            result.Add(model);
        }
        return result;
    }

    public static int GetCount(int trumpid)
    {
        if (TrumpCounts.ContainsKey(trumpid))
        {
            return TrumpCounts[ trumpid ];
        }
        return 0;
    }

    public static void ResetBatchProperty()
    {
        // Selects all elements 0 to 5 and all rarities 0 to 4, and leaves both batch modes off.
        BatchElements = new List<int>(6) { 0, 1, 2, 3, 4, 5 };
        BatchRarities = new List<int>(6) { 0, 1, 2, 3, 4 };
        _isBatchSell = false;
        _isBatchDecompose = false;
    }

    public static List<TrumpModel> GetBatchModels()
    {
        var result = new List<TrumpModel>();
        foreach (var pair in Datas)
        {
            TrumpConfig config = pair.Value.Config;
            // A trump must match both the element list and the rarity list; lock and team state
            // are not checked here.
            if (!BatchElements.Contains(config.element)) continue;
            if (!BatchRarities.Contains(config.rarity)) continue;
            result.Add(pair.Value);
        }
        return result;
    }

    public static void SetBatchSellState()
    {
        _isBatchDecompose = false;
        _isBatchSell = true;
    }

    public static bool GetBatchSellState()
    {
        return _isBatchSell;
    }

    public static void SetBatchDecomposeState()
    {
        _isBatchSell = false;
        _isBatchDecompose = true;
    }

    public static bool GetBatchDecomposeState()
    {
        return _isBatchDecompose;
    }

    public SpriteInfo GetStarIcon(int evoIndex)
    {
        // evoIndex is zero-based: with star 3, indices 0 to 2 get the lit icon and 3 onward the
        // unlit one.
        return GameImageTool.GetStarIcon(star > evoIndex);
    }

    public SpriteInfo GetBigStarIcon(int evoIndex)
    {
        return GameImageTool.GetBigStarIcon(star > evoIndex);
    }

    public static TrumpModel GetModel(int id)
    {
        // Matches on the config's trump_id, not the instance id, and returns the first match from
        // List(false).
        return CSharpExtensions.FindEx<TrumpModel>(List(false), model => model.Config.trump_id == id);
    }
}
