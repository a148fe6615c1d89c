/*
 * Holds the boss-activity ranking: one row per player and a page that collects those rows. Each
 * row turns its raw integer relation into a FriendRelation, which selects the relation icon and
 * the relation text. The row's rank selects a background sprite: ranks 1 to 3 get their own sprite
 * and every other rank shares one. The page holds the list of rows and the player's own row, and
 * two static slots keep the last world page and the last friend page.
 */
using System.Collections.Generic;

public class BossActivityRankModel{
    public HelperInfo helper_id;
    public string nickname;
    public int level;
    public long uid;
    public int rank;
    //关系见FriendRelation
    public int relation;
    public int floor;
    public int time;

    //页面关系状态
    private FriendRelation Relation
    {
        get
        {
            return (FriendRelation)relation;
        }
    }

	//排名背景图片名称
    private string RankBgName
    {
        get
        {
            // Rank 2 gives "rank_2". Rank 0, a negative rank or rank 7 all give "rank_common".
            return string.Format("rank_{0}", (rank <= 3 && rank >= 1) ? rank.ToString() : "common");
        }
    }

    /// <summary>
    /// 设置排名UI
    /// </summary>
    public void SetRankIcon(UIImage image)
    {
        image.spriteInfo = Loader.GetSpriteInfo (PathInfo.ImageOtherPath + RankBgName);
    }

    /// <summary>
    /// 添加关注状态UI Common_GXfenSI图片名称 参见GameImageTool.GetGuanZhuIcon
    /// </summary>
    /// <returns>The relation icon.</returns>
    public SpriteInfo GetRelationIcon()
    {
        // None and InOtherBlack fall through to null, as does any integer that is not a defined
        // FriendRelation member.
        switch (Relation)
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

    /// <summary>
    /// 添加关注状态UI Common_GXfenSI图片文字
    /// </summary>
    /// <returns>The relation description.</returns>
    public string GetRelationDes()
    {
        // InOtherBlack uses the same text id as None. An integer outside the enum members returns
        // an empty string.
        switch (Relation)
        {
            case FriendRelation.None:
                return TextConfig.Tr(11200003);
            case FriendRelation.Follow:
                return TextConfig.Tr(11200004);
            case FriendRelation.Fans:
                return TextConfig.Tr(11200005);
            case FriendRelation.All:
                return TextConfig.Tr(11200006);
            case FriendRelation.InMyBlack:
                return TextConfig.Tr(11200007);
            case FriendRelation.InOtherBlack:
                return TextConfig.Tr(11200003);
        }
        return string.Empty;
    }
}

public class BossActivityRankPageModel{
    //排名
    public List<BossActivityRankModel> rank;
    //玩家自己的排名数据
    public BossActivityRankModel myRank;
    //请求排名数据
    public static BossActivityRankPageModel worldPageData;
    /// <summary>
    /// Both page slots are static and shared by every caller, so a stored page stays until
    /// something assigns a new one.
    /// </summary>
    public static BossActivityRankPageModel friendPageData;
}
