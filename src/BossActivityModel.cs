/*
 * Keeps the state of boss activities in a static dictionary keyed by activity id. SetCurrActId
 * chooses which cached entry currModel returns, and GetModelByEventId finds an entry by its event
 * id instead. Each entry also picks its own rank background sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossActivityModel{
    public int curFloor;
    public int maxFloor;
    public int eventId;
    public List<BossInfo> boss_list;
    public bool fighting;
    //排名
    public int rank;
    public class BossInfo : BossModel
    {
        //等级
        public int level;
    }

    //杀死目标时掉落
    public LitJson.JsonData drop_result;

    //从哪个页面打开活动
    public static OperateActJumpFrom openFrom { get; private set; }
    
    public static void SetOpenFrom(OperateActJumpFrom from)
    {
        openFrom = from;
    }
    
    //当前活动ID
    public static int currActId { get; private set; } = 0;
    
    //缓存数据
    public static Dictionary<int,BossActivityModel> modelDic = new Dictionary<int, BossActivityModel>();
    
    //当前数据
    public static BossActivityModel currModel{
        get{
            // The dictionary indexer throws KeyNotFoundException when currActId is missing from
            // modelDic, including the default 0. An entry must be stored and SetCurrActId called
            // before this is read.
            return modelDic[currActId];
        }
    }

    public static void SetCurrActId(int actId)
    {
        currActId = actId;
    }

    public static BossActivityModel GetModelByEventId(int eventId)
    {
        // This is a linear scan: the first entry with the event id is returned, and null is
        // returned when no entry matches.
        foreach (var model in modelDic.Values)
        {
            if (model.eventId == eventId)
            {
                return model;
            }
        }
        return null;
    }

    private string RankBgName
    {
        get
        {
            // Ranks 1 to 3 map to "rank_1" to "rank_3"; any other rank, including 0, maps to
            // "rank_qitabg2".
            return string.Format("rank_{0}", (rank <= 3 && rank >= 1) ? rank.ToString() : "qitabg2");
        }
    }
	
    public void SetRankIcon(UIImage image)
    {
        image.spriteInfo = Loader.GetSpriteInfo (PathInfo.ImageOtherPath + RankBgName);
    }
}
