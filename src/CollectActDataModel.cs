/*
 * Keeps one cached CollectActData and the latest rank page, filled from LitJson payloads. The two
 * public collect parsers differ only in where the activity object sits. Both pass it to
 * ParseCollectBasicInfo, which writes into the same cached instance, so repeated calls merge into
 * one object. ParseRankPage fills the rank list and the player's own rank entry.
 */
using System.Collections.Generic;
using System.Linq;

public class CollectActDataModel : BaseDataModel
{
    //当前排行榜
    public List<CollectRankInfo> RankInfos;
    //自己的排行信息
    public CollectRankInfo SelfRankInfo = new CollectRankInfo();

    public CollectActData CacheCollectActData { get; private set; }
    public CollectActDataModel()
    {
    }

    /// <summary>
    /// The payload is the activity object itself. ParseCollectItem below takes a payload that wraps
    /// it under "collect_act_info".
    /// </summary>
    public void ParseCollectInfo(LitJson.JsonData ret)
    {
        if (ret == null || ret.IsEmpty())
            return;
        ParseCollectBasicInfo(ret);
    }

    public void ParseCollectItem(LitJson.JsonData ret)
    {
        if (ret == null || ret.IsEmpty())
            return;
        var collectActInfo = ret["collect_act_info"];
        ParseCollectBasicInfo(collectActInfo);
    }

    /// <summary>
    /// The cache is created before the empty check, so even an empty payload leaves a non-null
    /// CacheCollectActData. Each scalar is overwritten only when its key is present, so missing
    /// keys keep the values from earlier calls.
    /// </summary>
    protected void ParseCollectBasicInfo(LitJson.JsonData data)
    {
        if (CacheCollectActData == null)
        {
            CacheCollectActData = new CollectActData();
        }

        if (data.IsEmpty())
            return;

        var jsonData = data["global_level"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.global_level = jsonData.ToInt();
        }
        

        jsonData = data["total_exp"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.self_total_exp = jsonData.ToInt();
        }

        jsonData = data["cur_exp"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.self_cur_exp = jsonData.ToInt();
        }

        jsonData = data["cost_exp"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.self_cost_exp = jsonData.ToInt();
        }

        jsonData = data["world_collect_count"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.world_collect_count = jsonData.ToInt();
        }

        jsonData = data["self_collect_count"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.self_collect_count = jsonData.ToInt();
        }

        jsonData = data["world_total_exp"];
        if (!jsonData.IsEmpty())
        {
            CacheCollectActData.world_total_exp = jsonData.ToInt();
        }


        // A present "items" object rebuilds the dictionary from scratch. An empty object clears it.
        jsonData = data["items"];
        if (!jsonData.IsEmpty() && jsonData.IsObject)
        {
            if (CacheCollectActData.items == null)
            {
                CacheCollectActData.items = new Dictionary<int, CollectItemData>();
            }
            CacheCollectActData.items.Clear();

            var tempDict = jsonData.ToObject();
            foreach (var tempItemPair in tempDict)
            {
                var itemId = tempItemPair.Key.ToInt();
                CollectItemData tempItem;
                // The dictionary was just cleared, so an id is found here only when two JSON keys
                // parse to the same int. In that case the later entry replaces the earlier one.
                if (!CacheCollectActData.items.TryGetValue(itemId, out tempItem))
                {
                    tempItem = LitJson.JsonMapper.ToObject<CollectItemData>(tempItemPair.Value.ToJson());
                    CacheCollectActData.items.Add(itemId, tempItem);
                    continue;
                }
                CacheCollectActData.items[itemId] = LitJson.JsonMapper.ToObject<CollectItemData>(tempItemPair.Value.ToJson());
            }
        }

        //任务id列表
        jsonData = data["reward"];
        // A present reward array replaces the whole list. A missing key keeps the previous list.
        if (!jsonData.IsEmpty() && jsonData.IsArray)
        {
            if (CacheCollectActData.reward == null)
            {
                CacheCollectActData.reward = new List<int>();
            }
            CacheCollectActData.reward.Clear();
            var tempArray = jsonData.ToArray();
            // Returning here skips nothing else, because the reward list is the last step.
            if (tempArray == null)
                return;
            foreach (var tempItem in tempArray)
            {
                if (tempItem == null)
                    continue;
                CacheCollectActData.reward.Add(tempItem.ToInt());
            }
        }
    }

    /// <summary>
    /// 解析排行榜数据
    /// </summary>
    /// <param name="data"></param>
    public void ParseRankPage(LitJson.JsonData data)
    {
        // RankInfos is reset to null first, so a payload without "rank" leaves null rather than a
        // stale page. SelfRankInfo is only replaced when "myRank" is present.
        if (data == null || data.IsEmpty())
            return;
        RankInfos = null;
        var rankData = data["rank"];
        if (!rankData.IsEmpty())
        {
            RankInfos = LitJson.JsonMapper.ToObject<List<CollectRankInfo>>(rankData.ToJson());
        }

        var myRank = data["myRank"];
        if (!myRank.IsEmpty())
        {
            SelfRankInfo = LitJson.JsonMapper.ToObject<CollectRankInfo>(myRank.ToJson());
            if (SelfRankInfo != null)
            {
                // The uid is always overwritten with the local player's id, whatever the payload
                // carried.
                SelfRankInfo.uid = PlayerModel.I.user_id;
            }
        }
    }
}
