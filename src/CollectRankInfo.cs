/*
 * One leaderboard row: identity, level, rank, experience, friend relation and helper info. Its
 * methods turn the relation and rank into sprites or localized text for UIImage widgets.
 */
using System;
using UnityEngine;


[Serializable]
public class CollectRankInfo
{
    [SerializeField] public long uid; //uid
    [SerializeField] public string nickname; //姓名
    [SerializeField] public int level; //等级
    [SerializeField] public int rank; //排名
    [SerializeField] public int total_exp;
    [SerializeField] public FriendRelation relation;
    
    [SerializeField] public HelperInfo helper_id = new HelperInfo(); //助手信息,详见setHelper
    
    

    //1.8需求后,此接口对应需求的 查看排行
    //这个类是用于排行榜 而UserInfo 是用于好友 , 其中有不少是相同字段.但冗余 多但历史原因.. 所以不在重构了
    public void SetRelationIcon(UIImage image)
    {
        // The image is hidden whenever the relation has no icon, so None and InOtherBlack rows
        // show nothing.
        var spriteInfo = GetRelationIcon();
        image.spriteInfo = spriteInfo;
        image.enabled = (spriteInfo != null);
    }
    public SpriteInfo GetRelationIcon()
    {
        switch (relation)
        {
            case FriendRelation.Follow:
                return GameImageTool.GetGuanZhuIcon();
            case FriendRelation.Fans:
                return GameImageTool.GetFenSiIcon();
            case FriendRelation.All:
                return GameImageTool.GetHuXiangGuanZhuIcon();
            case FriendRelation.InMyBlack:
                return GameImageTool.GetHeiMingDanIcon();
        }
        return null;
    }
    public string GetRelationDes()
    {
        // InOtherBlack uses the same text id as None. Any relation not listed gives an empty
        // string.
        switch (relation)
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

    private string RankBgName
    {
        // Ranks 1 to 3 get their own name, e.g. rank 2 gives "rank_2". Any other value, such as 0
        // or 5, gives "rank_common".
        get { return string.Format("rank_{0}", rank > 3 || rank < 1 ? "common" : rank.ToString()); }
    }

    public void SetRankIcon(UIImage image)
    {
        // The sprite path is PathInfo.ImageOtherPath followed by RankBgName.
        image.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageOtherPath + RankBgName);
    }
}
