/*
 * Fetches an activity's rank rewards, parses them into OperateActivityData's currently selected
 * activity, then runs the optional callback.
 */
using LitJson;

public class OperateActRequest : Request
{
    public static void RankReward(int act_id, int act_type, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        data.Add("act_type", act_type);
        Request.Post("OperateAct/RankReward", data, delegate (JsonData ret)
        {
            ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct.ParserRankReward(ret);
            if (callback != null)
                callback.Invoke();
        });
    }
}
