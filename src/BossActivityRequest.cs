/*
 * Wraps the boss activity endpoints. Each method posts a PostData that holds the activity id. On
 * reply, it replaces the cached state in BossActivityModel.modelDic or in one of the static rank
 * page models, then runs the optional callback. EndFight also applies any per-role updates in the
 * reply to the user role models. Cached activity models are rebuilt from the reply JSON each time,
 * so any local changes to a cached entry are lost.
 */
using System.Collections.Generic;
using LitJson;
using System;

public class BossActivityRequest : Request
{
    public static void BossActInfo(int act_id, Callback callback = null, bool saveActId = true)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        
        Post("BossAct/BossActInfo", data, (ret) => 
        {
            // When saveActId is false, the reply is still cached, but the current activity id in
            // BossActivityModel is left unchanged.
            if (saveActId)
            {
                BossActivityModel.SetCurrActId(act_id);
            }
            // The reply is serialized again and mapped into a new model, which replaces any
            // earlier entry for this id.
            BossActivityModel.modelDic[act_id] = JsonMapper.ToObject<BossActivityModel>(ret.ToJson());
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void EndFight(Dictionary<int, long>damageDic, int act_id)
    {
        // Builds a JSON object from the damage map with string keys, so {1: 5000} becomes
        // {"1":5000}, and sends it as the blood field.
        JsonData obj = new JsonData();
        obj.SetJsonType(JsonType.Object);
        foreach(var item in damageDic)
        {
            obj[item.Key.ToString()] = item.Value;
        }

        PostData data = new PostData();
        data.Add("act_id", act_id);
        data.Add("blood", obj.ToJson());

        Post("BossAct/EndFight", data, (ret) =>
        {

            var update = ret["update"];
            // The cached model is replaced only when both update and its act_info are non-null;
            // otherwise the cached entry stays as it was.
            if(update != null && update["act_info"] != null)
            {
                BossActivityModel.modelDic[act_id] = JsonMapper.ToObject<BossActivityModel>(update["act_info"].ToJson());
            }
            var userRole = ret["user_role"];
            // An array in user_role is skipped. An object is read as role id to data, and each
            // entry goes to that role's updateExtra.
            if (userRole != null && !userRole.IsArray)
            {
                IDictionary<string, JsonData> dic = userRole.ToObject();
                foreach (var roleInfo in dic)
                {
                    var role = UserModel<RoleModel, RoleConfig>.Get(roleInfo.Key);
                    role.updateExtra(roleInfo.Value);
                }
            }
        });
    }

    public static void ResetFloor(int act_id, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);

        Post("BossAct/ResetFloor", data, (ret) =>
        {
            BossActivityModel.modelDic[act_id] = JsonMapper.ToObject<BossActivityModel>(ret.ToJson());
            if (callback != null)
            {
                callback();
            }
        });
    }

    private static Callback_JsonData ctf;

    public static void BossActRankWorld(int act_id, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        // Requests the world rank entries from index 0 with a count of 100; this method sends no
        // other offset.
        data.Add("beginIndex", 0);
        data.Add("num", 100);

        Post("BossAct/BossActRankWorld", data, (ret) =>
        {
            BossActivityRankPageModel.worldPageData = JsonMapper.ToObject<BossActivityRankPageModel>(ret.ToJson());
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void BossActRankFriend(int act_id, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        
        Post("BossAct/BossActRankFriend", data, (ret) =>
        {
            
            // Friend ranks go to a separate static page model, so the world and friend lists do
            // not overwrite each other.
            BossActivityRankPageModel.friendPageData = JsonMapper.ToObject<BossActivityRankPageModel>(ret.ToJson());
            if (callback != null)
            {
                callback();
            }
        });
    }

    public static void RankReward(int act_id, int act_type)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        data.Add("act_type", act_type);
        Post("OperateAct/RankReward", data, (ret) =>
        {
            
            // The reply is handed to the current OperateActivityData activity, not to
            // BossActivityModel.
            ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct.ParserRankReward(ret);
        });
    }
}
