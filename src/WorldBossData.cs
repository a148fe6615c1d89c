/*
 * Keeps world boss activity state: the chosen activity id, where it was opened from, the parsed
 * activity details and the latest rank page. WorldBossActInfo derives remaining hp and finished
 * state from its totals and looks up the boss config by battle_id and the enemy by enemy_id to
 * fill images. WorldBossRankInfo supplies the icons and text for one rank row.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 世界Boss活动数据
/// </summary>
public class WorldBossActDataModel : BaseDataModel
{
    /// <summary>
    /// Set only through SetCurrActID.
    /// </summary>
    public int CacheActID { get; private set; }
    /// <summary>
    /// 缓存的活动详情数据
    /// </summary>
    public WorldBossActInfo CacheWorldBossActInfo { get; private set; }

    /// <summary>
    /// Null whenever the last rank page had no rank entries.
    /// </summary>
    public List<WorldBossRankInfo> RankInfos;
    /// <summary>
    /// Starts as an empty entry and keeps its previous value when a rank page has no myRank data.
    /// </summary>
    public WorldBossRankInfo SelfRankInfo = new WorldBossRankInfo();

    /// <summary>
    /// 设置缓存的活动Id
    /// </summary>
    public void SetCurrActID(int actId)
    {
        CacheActID = actId;
    }
    /// <summary>
    /// 打开来自哪里的世界boss活动 首页 副本相关 菜单
    /// </summary>
    public OperateActJumpFrom openFrom { get; private set; }
    public void SetOpenFrom(OperateActJumpFrom from)
    {
        openFrom = from;
    }

    /// <summary>
    /// 解析数据 （打开挑战界面）
    /// </summary>
    public void ParseActInfo(JsonData data)
    {
        // Null or empty data leaves the cached details as they were; otherwise the JSON is
        // serialized and mapped again into the typed class.
        if (data == null || JsonExtra.IsEmpty(data)) return;
        CacheWorldBossActInfo = JsonMapper.ToObject<WorldBossActInfo>(data.ToJson());
    }

    /// <summary>
    /// 解析数据 （打开排行榜）
    /// </summary>
    public void ParseRankPage(JsonData data)
    {
        if (data == null || JsonExtra.IsEmpty(data)) return;

        // Cleared first so a page without rank data does not keep the previous list.
        RankInfos = null;
        var rankData = data[ "rank" ];
        if (!JsonExtra.IsEmpty(rankData))
        {
            RankInfos = JsonMapper.ToObject<List<WorldBossRankInfo>>(rankData.ToJson());
        }
        var selfData = data[ "myRank" ];
        if (!JsonExtra.IsEmpty(selfData))
        {
            SelfRankInfo = JsonMapper.ToObject<WorldBossRankInfo>(selfData.ToJson());
            if (SelfRankInfo != null)
            {
                // uid is overwritten with the player's own user_id after mapping.
                SelfRankInfo.uid = PlayerModel.I.user_id;
            }
        }
    }
}

/// <summary>
/// 活动详情
/// </summary>
[System.Serializable]
public class WorldBossActInfo
{
    /// <summary>
    /// Prefixed to this class's error log lines.
    /// </summary>
    public const string LogTAG = "#$920ba3dd$#";

    public int battle_id;

    public int enemy_id;//BOSS模型
    /// <summary>
    /// Boss总血量
    /// </summary>
    public long total_hp;//BOSS总值
    /// <summary>
    /// Boss总伤害
    /// </summary>
    public long total_hurt;//当前伤害
    public long self_hurt;//自己对Boss伤害
    /// <summary>
    /// 世界挑战次数
    /// </summary>
    public long world_fight_count;//世界挑战次数
    /// <summary>
    /// 自己的挑战次数
    /// </summary>
    public long self_fight_count;//自己挑战次数

    protected long mleftBlood;
    /// <summary>
    /// Boss剩余血量
    /// </summary>
    public long leftBlood
    {
        get
        {
            // Recomputed on every read. Example: total_hp 1000 and total_hurt 1200 give -200,
            // clamped to 0.
            mleftBlood = total_hp - total_hurt;
            if (mleftBlood < 0) mleftBlood = 0;
            return mleftBlood;
        }
    }
    /// <summary>
    /// 该世界Boss是否已经结束
    /// </summary>
    public bool IsFinished
    {
        get
        {
            // Also true when total_hp is 0.
            return total_hurt >= total_hp;
        }
    }


    protected BossModel mBossModel;
    /// <summary>
    /// One BossModel per info object is reused, with its fields refreshed on each call, so every
    /// caller holds the same instance with the latest values.
    /// </summary>
    public BossModel GetBossModel()
    {
        if (mBossModel == null)
        {
            mBossModel = new BossModel();
        }
        mBossModel.enemy_id = enemy_id;
        mBossModel.leftBlood = leftBlood;
        mBossModel.maxBlood = total_hp;
        return mBossModel;
    }

    public EnemyConfig GetEnemy()
    {
        return ConfigModel<EnemyConfig>.Get(this.enemy_id);
    }

    protected FullServiceBossConfig bossConfig;

    public FullServiceBossConfig GetConfig()
    {
        // Looked up again on each call; the field only holds the last result.
        bossConfig = FullServiceBossConfig.GetConfigByBattleID(battle_id);
        return bossConfig;
    }

    public CRUnit GetPowerCostUnit()
    {
        bossConfig = GetConfig();
        if (bossConfig == null || bossConfig.Cost == null)
        {
            return null;
        }
        // First cost unit of type ap, or null when there is no config or no cost list.
        return bossConfig.Cost.Find(unit => unit.type == CRUnit.Type.ap);
    }
    /// <summary>
    /// 背景图
    /// </summary>
    public void SetActIcon(UIImage image)
    {
        if (image == null) return;

        // A missing image or boss config leaves the image unchanged.
        bossConfig = GetConfig();
        if (bossConfig == null)
        {
            return;
        }
        image.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageBossPath + bossConfig.pic_name_bg);
    }

    protected EnemyConfig mEnemyConfig;
    /// <summary>
    /// Boss策划图标
    /// </summary>
    public void SetBossIcon(UIImage image)
    {
        if (image == null)
        {
            return;
        }
        bossConfig = GetConfig();
        if (bossConfig == null)
        {
            return;
        }
        // The enemy here comes from the boss config's enemy_id, not this object's enemy_id. Each
        // missing lookup below returns and leaves the image unchanged.
        mEnemyConfig = ConfigModel<EnemyConfig>.Get(bossConfig.enemy_id);
        if (mEnemyConfig == null)
        {
            Utils.LogError($"({LogTAG}) EnemyConfig找不到 EnemyID -> {enemy_id} 的配置");
            return;
        }
        if (mEnemyConfig.Info == null)
        {
            Utils.LogError($"({LogTAG}) EnemyInfoConfig找不到 EnemyID -> {enemy_id} 的配置");
            return;
        }
        ResourcesConfig rinfo = ConfigModel<ResourcesConfig>.Get(mEnemyConfig.Info.resource_id);
        if (rinfo == null)
        {
            return;
        }
        // Uses the resource entry's daily_boss_windows name under the boss image path.
        image.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageBossPath + rinfo.daily_boss_windows);

    }
    /// <summary>
    /// Boss属性图标 ( 该方法为异步加载 )
    /// </summary>
    public void SetElementIconAsync(UIImage image)
    {
        if (image == null)
        {
            return;
        }

        // Uses this object's own enemy_id through GetEnemy.
        mEnemyConfig = GetEnemy();
        if (mEnemyConfig == null)
        {
            Utils.LogError($"({LogTAG}) EnemyConfig找不到 EnemyID -> {enemy_id} 的配置");
            return;
        }
        if (mEnemyConfig.Info == null)
        {
            Utils.LogError($"({LogTAG}) EnemyInfoConfig找不到 EnemyID -> {enemy_id} 的配置");
            return;
        }
        // The sprite is set by GameImageTool asynchronously, so it may appear after this method
        // returns.
        GameImageTool.SetElementIconAsync(image, mEnemyConfig.Info.element);
    }

}
#region 排行榜 数据

/// <summary>
/// Instances are created by JsonMapper in ParseRankPage, one per rank entry and one for the
/// player's own rank.
/// </summary>
[System.Serializable]
public class WorldBossRankInfo
{
    [SerializeField]
    public long uid; // 用户id
    [SerializeField]
    public string nickname;//昵称
    [SerializeField]
    public int level; // 等级
    [SerializeField]
    public int rank; // 排名
    [SerializeField]
    public long hurt; // 伤害
    [SerializeField]
    public FriendRelation relation; // 更上角标关系
    [SerializeField]
    public HelperInfo helper_id = new HelperInfo();


    /// <summary>
    /// Ranks 1 to 3 get their own name and all others, 0 and negatives included, share one.
    /// Example: rank 2 gives rank_2 and rank 7 gives rank_common.
    /// </summary>
    private string RankBgName {
        get
        { 
            return $"rank_{(rank > 3 || rank < 1 ? "common" : rank.ToString())}"; 
        }
    } 
    public void SetRelationIcon(UIImage image)
    {
        SpriteInfo si = GetRelationIcon();
        image.spriteInfo = si;
        // The image is disabled when there is no icon, so no empty sprite is drawn.
        image.enabled = si != null;
    }
    /// <summary>
    /// 玩家关系图标
    /// </summary>
    public SpriteInfo GetRelationIcon()
    {
        // None and InOtherBlack have no icon and fall through to null.
        switch (relation)
        {
            case FriendRelation.None:

                break;
            case FriendRelation.Follow:
                return GameImageTool.GetGuanZhuIcon();
           
            case FriendRelation.Fans:
                return GameImageTool.GetFenSiIcon();

            case FriendRelation.All:
                return GameImageTool.GetHuXiangGuanZhuIcon();

            case FriendRelation.InMyBlack:
                return GameImageTool.GetHeiMingDanIcon();

            case FriendRelation.InOtherBlack:
                break;
        }

        return null;
    }

    public string GetRelationDes()
    {
        switch (relation)
        {
            case FriendRelation.None:
                return TextConfig.Tr(11200003);    //"陌生人";

            case FriendRelation.Follow:
                return TextConfig.Tr(11200004);    //"已关注";

            case FriendRelation.Fans:
                return TextConfig.Tr(11200005);    //"粉丝";

            case FriendRelation.All:
                return TextConfig.Tr(11200006);    //"互相关注";

            case FriendRelation.InMyBlack:
                return TextConfig.Tr(11200007);    //"在我的黑名单";
                
            // Uses the same text id as None.
            case FriendRelation.InOtherBlack:
                return TextConfig.Tr(11200003);     //陌生人
        }

        // Relation values outside the listed cases give an empty string.
        return string.Empty;
    }

    public void SetRankIcon(UIImage image)
    {
        // Loads the rank background from the other-image path using RankBgName.
        image.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageOtherPath + RankBgName);
    }
}
#endregion
