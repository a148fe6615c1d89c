/*
 * Sends the friend endpoints and keeps the shared FriendDataModel in step with each reply. List
 * fetches read their filter, and for fans the page start, from the model at call time, then pass
 * the reply to the matching Parse method. Relation changes post one fUid, or a JSON array under
 * fUids for undo actions. Only after the server replies do they update the cached FriendModel and,
 * in the FriendInfoModel overloads, the info model too. GetFollowList, GetBlackList and
 * GetFansList chain into one another, so a single GetFollowList call refreshes all three lists
 * before its callback.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 好友菜单相关接口
/// </summary>
public class FriendRequest : Request
{
    /// <summary>
    /// 获取推荐列表
    /// </summary>
    public static void GetRecommendList()
    {
        // No body is sent, and the model's ParseRecommond is passed directly as the reply handler.
        Post("Friend/Recommend", null, ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseRecommond);
    }

    public static void GetVELDEBEXFriendList()
    {
        PostData data = new PostData();
        // The filter is read when the request is built, so changing it in the model afterwards
        // does not affect a request already sent.
        data["filter"] = ModelMgr.GetInstance().GetModel<FriendDataModel>().GetConcernedFilter().ToString();
        Post("Friend/FollowList", data, (json) =>
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseConcerned(json);
            });
    }

    /// <summary>
    /// Sends the same request as GetVELDEBEXFriendList and updates the same concerned list.
    /// </summary>
    public static void GetFollowListBeforBattle()
    {
        PostData data = new PostData();
        data["filter"] = ModelMgr.GetInstance().GetModel<FriendDataModel>().GetConcernedFilter().ToString();
        Post("Friend/FollowList", data, (json) =>
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseConcerned(json);
            });

    }
    /// <summary>
    /// 获取关注列表
    /// </summary>
    public static void GetFollowList(System.Action callback = null)
    {
        PostData data = new PostData();
        data["filter"] = ModelMgr.GetInstance().GetModel<FriendDataModel>().GetConcernedFilter().ToString();
        Post("Friend/FollowList", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseConcerned(json);
            // Chains into GetBlackList, which in turn chains into GetFansList, so callback runs
            // only after all three replies have been parsed.
            GetBlackList(callback);
        });
    }

    /// <summary>
    /// 获取粉丝列表
    /// </summary>
    public static void GetFansList(System.Action callback = null)
    {
        PostData data = new PostData();
        FriendDataModel model = ModelMgr.GetInstance().GetModel<FriendDataModel>();
        // The page start comes from the model and each page asks for 9 fans; ParseFans receives
        // the reply.
        data["begin_index"] = model.GetFansBegin().ToString();
        data["num"] = 9.ToString();
        data["filter"] = model.GetFansFilter().ToString();
        Post("Friend/FansList", data, p =>
        {
            model.ParseFans(p);
            if (callback != null)
                callback();
        });

    }

    /// <summary>
    /// 获取黑名单
    /// </summary>
    public static void GetBlackList(System.Action callback = null)
    {
        PostData data = new PostData();
        data["filter"] = ModelMgr.GetInstance().GetModel<FriendDataModel>().GetBlackFilter().ToString();
        Post("Friend/BlackList", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseBlack(json);
            // Continues the chain into the fans list, passing the caller's callback along.
            GetFansList(callback);
        });

    }

    /// <summary>
    /// 搜索好友通过UID
    /// </summary>
    public static void GetSearchByID(string player)
    {
        PostData data = new PostData();
        data["fUid"] = player;
        // The search result goes only to ParseSearch; nothing is handed back to the caller
        // directly.
        Post("Friend/SearchByUid", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseSearch(json);
        });

    }

    /// <summary>
    /// 搜索好友通过昵称
    /// </summary>
    public static void GetSearchByName(string player)
    {
        PostData data = new PostData();
        data["nickname"] = player;
        Post("Friend/SearchByName", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().ParseSearch(json);
        });

    }

    /// <summary>
    /// 关注
    /// </summary>
    public static void SetFollow(FriendModel model)
    {
        PostData data = new PostData();
        data["fUid"] = model.user_id.ToString();
        Post("Friend/Follow", data, (json) =>
        {
            // Local follow state changes only after the server replies.
            ModelMgr.GetInstance().GetModel<FriendDataModel>().SetFollow(model);
        });
    }

    /// <summary>
    /// 关注
    /// </summary>
    public static void SetFollow(FriendInfoModel friendInfo)
    {
        PostData data = new PostData();
        data["fUid"] = friendInfo.user_id.ToString();
        Post("Friend/Follow", data, (json) =>
        {
            // The info model may describe a user who is not in the cached friend lists; Get then
            // returns null and only the info model is updated.
            FriendModel model = ModelMgr.GetInstance().GetModel<FriendDataModel>().Get(friendInfo.user_id);
            if (model != null)
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().SetFollow(model);
            }
            friendInfo.SetFollow();
        });
    }

    /// <summary>
    /// 取消关注
    /// </summary>
    public static void UnFollow(FriendInfoModel model)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        // fUids is sent as a serialized JSON array even for one user, so user 42 becomes [42], the
        // same shape the batch overload sends for a list.
        fUids.SetJsonType(JsonType.Array);
        fUids.Add(model.user_id);
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnFollow", data, (json) =>
        {
            FriendModel friend = ModelMgr.GetInstance().GetModel<FriendDataModel>().Get(model.user_id);
            if (friend != null)
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().UnFollow(friend);
            }
            model.UnFollow();
        });
    }

    public static void UnFollow(List<FriendModel> models)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        fUids.SetJsonType(JsonType.Array);
        // An empty list posts an empty array and still calls UnFollow on the model with that empty
        // list.
        foreach (FriendModel model in models)
        {
            fUids.Add(model.user_id);
        }
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnFollow", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().UnFollow(models);
        });
    }

    /// <summary>
    /// 强制关注
    /// </summary>
    public static void SetFollow(FriendInfoModel model, FriendRelation removed)
    {
        PostData data = new PostData();
        data["fUid"] = model.user_id.ToString();
        // Uses the ForceFollow endpoint, and the removed relation is handed to the model's
        // SetFollow along with the cached friend.
        Post("Friend/ForceFollow", data, (json) =>
        {
            // Here the info model is updated before the cached friend, the reverse of the plain
            // SetFollow overload.
            model.SetFollow();
            FriendModel friend = ModelMgr.GetInstance().GetModel<FriendDataModel>().Get(model.user_id);
            if (friend != null)
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().SetFollow(friend, removed);
            }
        });
    }

    /// <summary>
    /// 取消关注
    /// </summary>
    public static void UnFollow(FriendModel model)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        fUids.SetJsonType(JsonType.Array);
        fUids.Add(model.user_id);
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnFollow", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().UnFollow(model);
        });
    }
    
    public static void FollowFromHelper(QuestEventHelper helper)
    {
        PostData data = new PostData();
        data["fUid"] = helper.user_id.ToString();
        // No reply handler is given, so no local model is updated after following a helper.
        Post("Friend/Follow", data, null);
    }

    /// <summary>
    /// 黑名单
    /// </summary>
    public static void SetBlack(FriendModel model)
    {
        PostData data = new PostData();
        data["fUid"] = model.user_id.ToString();
        Post("Friend/Black", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().SetBlack(model);
        });
    }

    /// <summary>
    /// 黑名单
    /// </summary>
    public static void SetBlack(FriendInfoModel model)
    {
        PostData data = new PostData();
        data["fUid"] = model.user_id.ToString();
        Post("Friend/Black", data, (json) =>
        {
            // As in SetFollow, the cached friend is updated only if present, while the info model
            // is always updated after the reply.
            FriendModel friend = ModelMgr.GetInstance().GetModel<FriendDataModel>().Get(model.user_id);
            if (friend != null)
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().SetBlack(friend);
            }
            model.SetBlack();
        });
    }

    /// <summary>
    /// 解除黑名单
    /// </summary>
    public static void UnBlack(FriendModel model)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        fUids.SetJsonType(JsonType.Array);
        // Same single-element array shape as UnFollow, posted to the UnBlack endpoint.
        fUids.Add(model.user_id);
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnBlack", data, (json) =>
        {
            ModelMgr.GetInstance().GetModel<FriendDataModel>().UnBlack(model);
        });
    }

    /// <summary>
    /// 解除黑名单
    /// </summary>
    public static void UnBlack(FriendInfoModel model)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        fUids.SetJsonType(JsonType.Array);
        fUids.Add(model.user_id);
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnBlack", data, (json) =>
        {
            FriendModel friend = ModelMgr.GetInstance().GetModel<FriendDataModel>().Get(model.user_id);
            if (friend != null)
            {
                ModelMgr.GetInstance().GetModel<FriendDataModel>().UnBlack(friend);
            }
            model.UnBlack();
        });
    }

    public static void UnBlack(List<FriendModel> models)
    {
        PostData data = new PostData();
        JsonData fUids = new JsonData();
        fUids.SetJsonType(JsonType.Array);
        foreach (FriendModel model in models)
        {
            fUids.Add(model.user_id);
        }
        data["fUids"] = fUids.ToJson();
        Post("Friend/UnBlack", data, (json) =>
        {
            // The whole list goes to the model after one reply, not one call per friend.
            ModelMgr.GetInstance().GetModel<FriendDataModel>().UnBlack(models);
        });
    }

    /// <summary>
    /// 获取好友详情
    /// </summary>
    public static void GetFriendInfo(long fUid, System.Action callback = null)
    {
        PostData data = new PostData();
        data["fUid"] = fUid.ToString();
        Post("Friend/View", data, (json) =>
        {
            // The reply builds a fresh FriendInfoModel and stores it as the current one before the
            // callback runs, so the callback can read it from there.
            FriendInfoModel model = FriendInfoModel.LoadFirmJson(json);

            FriendInfoModel.SetCurrent(model);
            if (callback != null)
                callback();
        });
    }
}
