/*
 * Sells or decomposes held trumps by sending their ids. On reply, it drops those trumps from the
 * held-trump table and loads the reward data.
 */
using System.Collections.Generic;
using LitJson;

public class TrumpRequest : Request
{
    public static void TrumpSell(List<TrumpModel> trumps)
    {
        // The list is copied so the reply removes exactly the trumps sent, even if the caller's
        // list changes first.
        trumps = new List<TrumpModel>(trumps);
        Post("Trump/Sell", Uuids(trumps), (JsonData json) => Remove(trumps, json));
    }

    public static void TrumpDecompose(List<TrumpModel> trumps)
    {
        trumps = new List<TrumpModel>(trumps);
        Post("Trump/Decompose", Uuids(trumps), (JsonData json) => Remove(trumps, json));
    }

    private static PostData Uuids(List<TrumpModel> trumps)
    {
        PostData data = new PostData();
        // Only the ids go out, as a JSON array string under trump_uuids.
        data.Add("trump_uuids", JsonMapper.ToJson(trumps.ConvertAll(trump => trump.id)));
        return data;
    }

    /// <summary>
    /// The trumps leave the inventory; what they gave comes in the reply's reward data.
    /// </summary>
    private static void Remove(List<TrumpModel> trumps, JsonData json)
    {
        foreach (TrumpModel trump in trumps)
        {
            UserModel<TrumpModel, TrumpConfig>.Datas.Remove(trump.id);
        }
        RewardModel.LoadResponseData(json);
    }
}
