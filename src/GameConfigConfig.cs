using LitJson;
using System.Collections.Generic;

/// <summary>
/// Single table of global tuning values; most lists hold formula coefficients or per-level ranges
/// used elsewhere.
/// </summary>
public class GameConfigConfig : ConfigModel<GameConfigConfig>
{
    public JsonData email_gacha_header;
    public JsonData email_system_header;

    public JsonData email_task_header;
    // 时间消耗率
    public int time_cost_rate;
    // SOUL_TO_ROLE_EXP
    public int soul_to_role_exp;
    // CRYSTAL_TO_TRUMP_EXP
    public int crystal_to_trump_exp;
    // N卡牌基础水晶消费比

    /// <summary>
    /// //1、道具消耗系数	2、自身潘得拉盒子+道具消耗系数

    /// </summary>
    public int crystal_to_trump_skill_ratio;

    /// <summary>
    /// Role每突破一次，最大等级
    /// </summary>
    public List<List<int>> MaxLvRoleEup;
    /// <summary>
    /// Pairs with MaxLvTrumpEup in the same way MaxLvRoleEup gives role level caps per break.
    /// </summary>
    public List<int> MaxElvTrumpEup;
    public List<List<int>> MaxLvTrumpEup;

    /// <summary>
    /// 羁绊等级最大值
    /// </summary>
    public List<List<int>> MaxRoleLove;

    /// <summary>
    /// 战后随机减的心情值(最小和最大)
    /// </summary>
    public List<int> RoleMoodBattleDecr;
    /// <summary>
    /// 按潘得拉盒子等级消耗的结晶
    /// </summary>
    public List<int> TrumpDelCrystal;
    /// <summary>
    /// 召唤兽分解时技能道具的结晶消耗率 (N卡牌基础水晶消费比)
    /// </summary>
    public List<int> TrumpDelSkillCrystal;

    //3、潘得拉盒子分解额外获得道具系数
    /// <summary>
    /// 分解返还兽结晶系数
    /// </summary>
    public List<double> TrumpDelSpecialCrystal;

    /// <summary>
    /// Sell prices that pair with the other Trump decomposition lists.
    /// </summary>
    public List<int> TrumpSellGold;
    /// <summary>
    /// 召唤兽上限
    /// </summary>
    public List<int> MaxSkillvTrumpSup;

    /// <summary>
    /// Strings on both sides; callers parse the keys and values.
    /// </summary>
    public Dictionary<string, string> MapExploreTime;

    /// <summary>
    /// Coefficients of the battle speed formula; the order follows the table.
    /// </summary>
    public List<int> BattleApeedFormula;

    /// <summary>
    /// 倍速限制次数（1为二倍，2为四倍）召唤术速度支援
    /// </summary>
    public List<int> Limit;

    /// <summary>
    /// Role support effects laid out like EffectTrumpSup, one inner list per level.
    /// </summary>
    public List<List<double>> EffectRoleSup;

    /// <summary>
    /// 召唤术能力支援
    /// </summary>
    public List<List<double>> EffectTrumpSup;

    /// <summary>
    /// 友情发生基础值
    /// </summary>
    public int friend_base;

    /// <summary>
    /// 友人等级上升友情提高值
    /// </summary>
    public int friend_lvup;
    /// <summary>
    /// 改变援助友人的友情值
    /// </summary>
    public List<int> FriendBlack;
    /// <summary>
    /// 使用道具选中友人的友情值
    /// </summary>
    public List<int> Friendly;

    /// <summary>
    /// 0~27sp【2，4，8，16，24,24,...】  sp越少派遣所需的数量越少
    /// </summary>
    public List<int> MapExploreCost;

    /// <summary>
    /// 潘得拉盒子分解时，潘得拉盒子的等级消耗系数，等级越高，则数值越低
    /// </summary>
    public List<double> TrumpDelLvRate;

    /// <summary>
    /// AP自动恢复时间(分)
    /// </summary>
    public int ap_recovery;

    /// <summary>
    /// 购买AP消耗的结晶
    /// </summary>
    public List<int> ApBuy;

    /// <summary>
    /// 心情上下限
    /// </summary>
    public List<List<int>> MaxRoleMood;

    //修炼room提升羁绊，心情的人数（速度，心情，羁绊）
    public List<int> BuildRoleLoveMood;

    //编队休息室刷新消耗
    public int build_role_refresh;

    //编队休息室容错值
    public List<List<int>> BuildPosition;

    //体验admin初始数据
    public Reward InitialData;
    //排序优先级（emote_group_id越大越好)
    public List<int> EmotePriority;

    //抽卡招募白嫖控制
    public List<List<int>> GachaActionPro;

    //副卡羁绊等级概率
    public List<int> LvRate;
    //login_date    login_bonus_id1,login_bonus_id2,...    指定登录奖励的显示（客户端根据当前登录日期和服务器逗号分割，是否包含此字段，有则显示大龙猫）客户端没找到使用的地方
    public int login_date;
    //职Role修正
    public JsonData skin_star_type;

    //职Role修正
    public JsonData skin_star_suffix;

    //职Role修正
    public int product_formula;

    //角色心情立绘
    public Dictionary<string, string> RoleCharaGallery;

    /// <summary>
    /// 召唤兽的战力计算公式
    /// </summary>
    public List<int> TrumpPower;
    //从客户端开启起，未来访问数增长的基础值
    public int town_visit;

    //civilian：完成后的好感度时间公式；increase：每秒增加的好感度公式
    public List<int> TownVisitCost;

    //普通访问提升的友情
    public int town_visited_friendly;

    //transient role_id: 角色转变成什么角色
    public Dictionary<string, string> RoleFoodOffset;

    //市民探索时派遣时间的AP消耗
    public List<int> ApCost;

    //交换礼物
    public Dictionary<string, string> RoleGiftOffset;

    //市民探索时，派遣时间与获得道具Ｘ倍数公式
    public List<int> ProductExploreRate;

    /// <summary>
    /// 战斗界面说话消耗ap
    /// </summary>
    public int ap_fight_rate;

    /// <summary>
    /// 格式HH:MM，刷新时间：公式，刷新消耗：公式
    /// </summary>
    public JsonData business_fresh_time;

    /// <summary>
    /// 刷新消耗：公式
    /// </summary>
    public List<int> BusinessFreshCost;

    /// <summary>
    /// 提升商品价格：公式
    /// </summary>
    public List<int> BusinessPriceRate;

    /// <summary>
    /// 角色心情　正面心情上限　负面心情上限
    /// </summary>
    public List<int> RoleMoodIcon;
    /// <summary>
    /// EXP卡牌 角色羁绊 羁绊上限
    /// </summary>
    public List<int> RoleLoveIcon;

    //上阵队伍
    public JsonData default_team;

    //单抽送稀有转换券
    public List<int> GachaRolecoin;

    //默认个性印章
    public string default_user_sign;
    //登录奖励url
    public int url_id;

    /// <summary>
    /// 建造中队伍消耗
    /// </summary>
    public List<int> ConstructionTeamCost;
    /// <summary>
    /// 多重BOSS挑战记录(小于等于0按0算)
    /// </summary>
    public int multiple_boss_challenge_record;
    /// <summary>
    /// 多重Boss神秘商店折扣
    /// </summary>
    public List<int> MysteryShopPriceRate;
    /// <summary>
    /// 多重boss远距离支援免费次数
    /// </summary>
    public int multiple_support_free_time;
    /// <summary>
    /// 多重boss远距离支援支付费用
    /// </summary>
    public List<int> MultipleSupportResetCost;
    /// <summary>
    /// 多重Boss神秘商店获取个数
    /// </summary>
    public int mystery_shop_item_num;
    /// <summary>
    /// 多重Boss神秘商店倒计时(h)
    /// </summary>
    public int mystery_shop_countdown;
    /// <summary>
    /// Boss战胜利后角色等级奖励
    /// </summary>
    public List<int> MemoryRolecoin;

    /// <summary>
    /// 单位出现间隔(ms)
    /// </summary>
    public int battle_unit_entry_time;

    /// <summary>
    /// Number of VELDEBEX grade ranks.
    /// </summary>
    public int veldebex_grade_rank_num;

    /// <summary>
    /// VELDEBEX 大小
    /// </summary>
    public int veldebex_scale;

    /// <summary>
    /// 任务通知时长(ms)
    /// </summary>
    public int cutin_skillname_fadeout;

    /// <summary>
    /// 城镇对话展示次数上限
    /// </summary>
    public int town_talk_time;

    /// <summary>
    /// 城镇每次对话时间
    /// </summary>
    public int town_talk_time_num;

    /// <summary>
    /// 建造中队伍下面的三个角色
    /// </summary>
    public int construction_team_max;

    /// <summary>
    /// 上报次数//出现上报次数会显示一个倒计时，倒计时上报系统会自动退出app
    /// </summary>
    public int report_times;
    /// <summary>
    /// BOSS每日可参加上限
    /// </summary>
    public int boss_event_reset;

    /// <summary>
    /// Upper limit on the friend count.
    /// </summary>
    public int friend_num_max;

    /// <summary>
    /// 遭遇战战开放规则
    /// </summary>
    public Condition EncounterOpen;
    /// <summary>
    /// 神秘商店【Boss事件】开放规则
    /// </summary>
    public Condition MysteryShopOpen;

    /// <summary>
    /// Level range for boss invitations, most likely stored as min and max.
    /// </summary>
    public List<int> BossInviteLvrange;
    /// <summary>
    /// The Boudoir lists are per-step tuning values; the index order follows the table.
    /// </summary>
    public List<int> BoudoirCountdown;
    public List<int> BoudoirFlowerNum;
    public List<int> BoudoirFirstFlower;
    public List<int> BoudoirFlowerTimeInterval;
    /// <summary>
    /// Cost per unit of countdown skipped in the Boudoir.
    /// </summary>
    public int boudoir_down_time_cost;

    /// <summary>
    /// The spelling "Bondoir" must stay as it is, because field names bind to the table columns.
    /// </summary>
    public List<int> BondoirFlowerScore;
    public List<int> BondoirFlowerRank;
    public List<int> BondoirErrorValue;

    //角色祈祷各星级对应解锁几率（除EXP卡牌）
    public List<int> PrayAwakeRate;
    //角色1-3号位上的角色，位置固定在两侧
    public List<int> StanceDistance;

    //花束连击，和对应的加成
    public JsonData boudoir_flower_combo;
    //多重boss战斗时，玩家角色相对于boss挨揍时播放的动作
    public int full_service_boss_damage;

    /// <summary>
    /// Left empty, so no cross-field checks run on these values.
    /// </summary>
    public override void OnCheckLoadEnded()
    {
    }
}
