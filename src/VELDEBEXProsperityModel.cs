/*
 * Handles the prosperity ranking page. ParsePage maps the "rank" array into a list and "myRank"
 * into the player's own entry through LitJson, and it stamps the player's uid on the own entry.
 * Each entry picks a rank background and a relation icon the same way the boss ranking rows do.
 */
using System.Collections.Generic;
using UnityEngine;

public class VELDEBEXProsperityDataModel : BaseDataModel
{
    public List<VELDEBEXProsperityInfo> RankInfos;
    public VELDEBEXProsperityInfo SelfRankInfo = new VELDEBEXProsperityInfo();

    public void ParsePage(LitJson.JsonData data)
    {
        if (data == null)
            return;

        // RankInfos stays null when "rank" is empty, so readers must handle null.
        RankInfos = null;
        var aa = data["rank"];
        if (!LitJson.JsonExtra.IsEmpty(aa))
        {
            RankInfos = LitJson.JsonMapper.ToObject<List<VELDEBEXProsperityInfo>>(aa.ToJson());
        }

        // SelfRankInfo keeps its previous value when "myRank" is empty.
        var bb = data["myRank"];
        if (!LitJson.JsonExtra.IsEmpty(bb))
        {
            SelfRankInfo = LitJson.JsonMapper.ToObject<VELDEBEXProsperityInfo>(bb.ToJson());
            if (SelfRankInfo != null)
            {
                // The uid is overwritten with the player's id, whatever the server sent.
                SelfRankInfo.uid = PlayerModel.I.user_id;
            }
        }

    }
}

/// <summary>
/// One ranked town row, filled by LitJson from the fields of the same names.
/// </summary>
[System.Serializable]
public class VELDEBEXProsperityInfo
{
    /// <summary>排名</summary>
    [SerializeField]
    public int rank;
    /// <summary>繁荣度</summary>
    [SerializeField]
    public int boom;
    /// <summary>关系</summary>
    [SerializeField]
    public FriendRelation relation;
    /// <summary>玩家村庄等级</summary>
    [SerializeField]
    public int town_level;
    /// <summary>玩家村庄名称</summary>
    [SerializeField]
    public string town_name;
    /// <summary>玩家uid</summary>
    [SerializeField]
    public long uid;
    /// <summary>昵称</summary>
    [SerializeField]
    public string nickname;
    [SerializeField]
    public int level;

    [SerializeField]
    public HelperInfo helper_id = new HelperInfo();

    
    private string RankBgName
    {
        get
        {
            // Ranks 1 to 3 give "rank_1" to "rank_3"; any other rank gives "rank_common".
            return string.Format("rank_{0}", (rank <= 3 && rank >= 1) ? rank.ToString() : "common");
        }
    }

	public void SetRelationIcon(UIImage image)
    {
        var sprite = GetRelationIcon();
        image.spriteInfo = sprite;
        // The image is hidden when there is no icon, which is the case for None, InOtherBlack and
        // undefined relations.
        image.enabled = sprite != null;
    }
    public SpriteInfo GetRelationIcon()
    {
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

    /// <summary>
    /// 设置排名UI
    /// </summary>
    public void SetRankIcon(UIImage image)
    {
        image.spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageOtherPath + RankBgName);
    }
}

/// <summary>
/// The helper's role id, star and level, carried in helper_id by the rank rows.
/// </summary>
[System.Serializable]
public class HelperInfo
{
    public int role_id;
    public int star;
    public int level;
}
