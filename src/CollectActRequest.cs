/*
 * Wraps the collect-activity endpoints. Each method builds a PostData with the activity id and
 * posts it. On reply it hands the JSON to the shared CollectActDataModel, then invokes the
 * optional callback, so a caller reading the model inside the callback sees the updated state.
 * Reward also passes its reply to RewardModel.
 */
using LitJson;

public class CollectActRequest : Request
{
    public static void CollectActInfo(int act_id, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("act_id", act_id);
        Post("CollectAct/CollectInfo", postData, (JsonData ret) =>
        {
            ModelMgr.GetInstance().GetModel<CollectActDataModel>().ParseCollectInfo(ret);
            if (callback != null)
                callback();
        });
    } 
    public static void CollectItem(int itemId, int itemNum, int act_id, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("act_id", act_id);
        postData.Add("item_id", itemId);
        postData.Add("num", itemNum);
        Post("CollectAct/CollectItem", postData, (JsonData ret) =>
        {
            ModelMgr.GetInstance().GetModel<CollectActDataModel>().ParseCollectItem(ret);
            if (callback != null)
                callback();
        });
    }
    public static void Reward(int act_id, int level, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("act_id", act_id);
        postData.Add("level", level);
        Post("CollectAct/Reward", postData, (JsonData ret) =>
        {
            // The reward reply is parsed with the same ParseCollectItem that CollectItem uses,
            // then passed to RewardModel.LoadResponseData as well.
            ModelMgr.GetInstance().GetModel<CollectActDataModel>().ParseCollectItem(ret);
            RewardModel.LoadResponseData(ret);

            if (callback != null)
                callback();
        });
    }
    
    public static void CollectRankWorld(int act_id, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("act_id", act_id);
        // Requests the first page of the world ranking: entries starting at index 0, 100 of them.
        postData.Add("beginIndex", 0);
        postData.Add("num", 100);
        Post("CollectAct/CollectRankWorld", postData, (JsonData ret) =>
        {
            ModelMgr.GetInstance().GetModel<CollectActDataModel>().ParseRankPage(ret);
            if (callback != null)
                callback();
        });
    }

    public static void CollectRankFriend(int act_id, Callback callback = null)
    {
        PostData postData = new PostData();
        postData.Add("act_id", act_id);
        // Unlike the world ranking, only act_id is sent, with no beginIndex or num; both replies
        // go through ParseRankPage on the same model.
        Post("CollectAct/CollectRankFriend", postData, (JsonData ret) =>
        {
            ModelMgr.GetInstance().GetModel<CollectActDataModel>().ParseRankPage(ret);
            if (callback != null)
                callback();
        });
    }
}
