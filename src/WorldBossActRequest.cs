/*
 * Wraps four world boss activity calls to the server. ActInfo and both ranking calls parse their
 * replies into the shared WorldBossActDataModel and then run an optional callback. EndFight
 * reports the damage dealt and refreshes roles from the reply, with no callback. The world and
 * friend rankings both go through ParseRankPage on the same model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class WorldBossActRequest : Request
{
    static Callback_JsonData NoCallback;
    public static void ActInfo(int act_id, Callback callback = null, bool saveActId = true)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        Request.Post("WorldBossAct/ActInfo", data, (ret) =>
        {
            // When saveActId is false, the model's current activity id is left unchanged, but the
            // reply is still parsed.
            if (saveActId)
            {
                ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().SetCurrActID(act_id);
            }
            ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().ParseActInfo(ret);
            if (callback != null)
            {
                callback();
            }
        }, false);
    }


    /// <summary>
    /// The caller gets no completion notice. Only the role data in the reply is applied.
    /// </summary>
    public static void EndFight(long hurt, int act_id)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        data.Add("hurt", hurt);
        Request.Post("WorldBossAct/EndFight", data, (ret) =>
        {
            JsonData json = ret["update"];
            JsonData roleJSon = ret["user_role"];

            // user_role is used only when present and not an array. Each key names a role whose
            // model receives its value through updateExtra.
            if (roleJSon != null && !roleJSon.IsArray)
            {
                IDictionary<string, JsonData> roleDict = roleJSon.ToObject();
                foreach (var role in roleDict)
                {
                    var roleModel = UserModel<RoleModel, RoleConfig>.Get(role.Key);
                    roleModel.updateExtra(role.Value);
                }
            }
        }, false);
    }


    public static void BossActRankWorld(int act_id, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        // Asks for the first page, 100 entries from index 0. The friend ranking below sends no
        // paging fields.
        data.Add("beginIndex", 0);
        data.Add("num", 100);
        Request.Post("WorldBossAct/BossActRankWorld", data, (ret) =>
        {
            ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().ParseRankPage(ret);
            if (callback != null)
            {
                callback();
            }
        }, false);
    }


    public static void BossActRankFriend(int act_id, Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        Request.Post("WorldBossAct/BossActRankFriend", data, (ret) =>
        {
            ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().ParseRankPage(ret);
            if (callback != null)
            {
                callback();
            }
        }, false);
    }
}
