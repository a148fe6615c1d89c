/*
 * Talks to the Boss endpoints for the multiplayer boss feature and turns responses into static
 * MultyBossUser state, list caches and MultyBossModel objects. Most responses are serialized back
 * to JSON text and mapped with JsonMapper. The current fight boss is shared through
 * BattleHelper.CurrentBoss: SetBattleBegin stores it, BattleFinished replaces it with the server's
 * updated copy, and Current reads it back. Friend and fight lists page by the static page fields
 * times NumOfPage.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MultyBossRequest : Request
{
    /// <summary>
    /// Page size for the friend and fight lists. begin_index is page * 10, so page 2 starts at 20.
    /// </summary>
    public const int NumOfPage = 10;
    public static int MultyFriendPage = 0;
    /// <summary>
    /// Total reported by the last friend-list response; MultyFightCount does the same for fights.
    /// </summary>
    public static int MultyFriendCount = 0;
    public static int MultyFightPage = 0;
    public static int MultyFightCount = 0;
    //----------------------------------------------------通用
    #region common
    public static void BattleFinished(long damage)
    {
        PostData data = new PostData();
        data.Add("blood", damage);
        Request.Post("Boss/EndFight", data, (ret) =>
        {
            RewardModel.LoadChangedData(ret["changed1"]);
            BattleHelper.CurrentBoss = JsonMapper.ToObject<MultyBossModel>(ret["update"].ToJson(false));
        });
    }

    /// <summary>
    /// The three flags become a JSON array of the chosen types, so t1 and t3 send "[1,3]".
    /// </summary>
    public static void Invite(string bossOid, bool t1, bool t2, bool t3, Callback cb = null)
    {
        PostData data = new PostData();
        JsonData id = JsonMapper.ToObject("[]");
        if(t1)
            id.Add(1);
        if(t2)
            id.Add(2);
        if(t3)
            id.Add(3);
        data.Add("type", id.ToJson(false));
        data.Add("boss_oid", bossOid);
        Post("Boss/Invite", data, (ret) =>
        {
            if (cb != null)
                cb();
        });
    }

    public static void Search(string bossOid, Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("boss_oid", bossOid);
        Post("Boss/Search", data, (ret) =>
        {
            MultyBossUser.Search = JsonMapper.ToObject<MultyBossModel>(ret.ToJson(false));

            if (cb != null)
                cb();
        });
    }

    public static void FightRecord(MultyBossModel model, Callback cb)
    {
        PostData data = new PostData();
        data.Add("boss_oid", model.bossOid);
        Post("Boss/FightRecord", data, (ret) =>
        {
            string json = ret.ToJson(false);
            Utils.Log(json);
            model.record = JsonMapper.ToObject<List<MultyBossHelper>>(json);

            if (cb != null)
                cb();
        });
    }

    public static void Report(string bossOid, long fUid, Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("fUid", fUid);
        data.Add("boss_oid", bossOid);
        Post("Boss/Report", data, (ret) =>
        {
            // The report count is decremented locally on success instead of being read again from
            // Boss/Info.
            MultyBossUser.User.reportTimes--;
            if (cb != null)
                cb();
        });
    }

    /// <summary>
    /// Chains two requests: after the reset succeeds, Boss/Info reloads MultyBossUser.User so the
    /// new counts are shown.
    /// </summary>
    public static void BuyTimes()
    {
        Post("Boss/ResetFightCount", null, (ret2) =>
        {
            Post("Boss/Info", null, (ret) =>
            {
                MultyBossUser.User = JsonMapper.ToObject<MultyBossUser>(ret.ToJson(false));
            });
        });
    }

    public static MultyBossModel Current
    {
        // Null when the stored boss is not a MultyBossModel.
        get { return BattleHelper.CurrentBoss as MultyBossModel; }
    }

    public static void SetBattleBegin(MultyBossModel model)
    {
        BattleHelper.CurrentBoss = model;
        QuestRequest.SetBattleEventId(model.eventId);
    }

    /// <summary>
    /// Only forwards to MultyBossInfo.
    /// </summary>
    public static void GetOpenData(Callback cb)
    {
        MultyBossInfo(cb);
    }

    #endregion
    public static void MultyBossInfo(Callback cb = null)
    {
        Post("Boss/Info", null, (ret) =>
            {
                MultyBossUser.User = JsonMapper.ToObject<MultyBossUser>(ret.ToJson(false));

                if (cb != null)
                    cb();
            });
    }
    public static void MultyBossFriend(Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("begin_index", MultyFriendPage*NumOfPage);
        data.Add("num",  NumOfPage);
        Post("Boss/BossFriend", data, (ret) =>
        {
            MultyFriendCount = ret["total"].ToInt();
            MultyBossFriendList.LoadFromList(ret["data"]);

            if (cb != null)
                cb();
        });
    }
    public static void MultyBossWorld(Callback cb = null)
    {
        Post("Boss/BossWorld", null, (ret) =>
        {
            MultyBossWorldList.LoadFromList(ret);

            if (cb != null)
                cb();
        });
    }
    public static void MultyBossFight(Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("begin_index", MultyFightPage * NumOfPage);
        data.Add("num", NumOfPage);
        Post("Boss/BossFight", data, (ret) =>
        {
            MultyFightCount = ret["total"].ToInt();
            MultyBossFightList.LoadFromList(ret["data"]);

            if (cb != null)
                cb();
        });
    }

    public static void MultyBossReward(MultyBossModel model)
    {
        PostData data = new PostData();
        data.Add("boss_oid", model.bossOid);
        Post("Boss/Reward", data, (ret) =>
        {
            RewardModel.LoadResponseData(ret);
            RewardModel.ParseMailTips(ret);
            // The model's reward field is set to 0 locally once the claim response is loaded.
            model.reward = 0;
        });
    }

    public static void GetMyBoss(Callback cb = null)
    {
        Post("boss/MyBoss", null, (ret) =>
        {
            // A null or array response is treated as no bosses: the dictionary is emptied and the
            // callback still runs.
            if (ret == null || ret.IsArray)
            {
                MultyBossUser.MyBossDic.Clear();
                if (cb != null)
                    cb();
                return;
            }

            MultyBossUser.MyBossDic.Clear();
            // Each key of the response object is an event id, and its value becomes a
            // MultyBossModel stamped with that id. For example, key "1203" stores the boss under
            // 1203. A non-numeric key is logged as an error and skipped.
            IDictionary<string, JsonData> data = ret.ToObject();
            foreach (var key in data.Keys)
            {
                MultyBossModel newOne = JsonMapper.ToObject<MultyBossModel>(data[key].ToJson(false));
                int eventId;
                if (int.TryParse(key, out eventId))
                {
                    newOne.eventId = eventId;
                    MultyBossUser.MyBossDic.Add(eventId, newOne);
                }
                else
                {
                    Utils.LogError("MultyBoss eventId 转换出错");
                }
            }

            if (cb != null)
                cb();
        });
    }

    public static void ShowReward(MultyBossModel model, Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("boss_oid", model.bossOid);
        Post("Boss/ShowReward", data, (ret) =>
        {
            model.ParseOverReward(ret["reward"]);
            model.ParseFirstReward(ret["reward1"]);

            if (cb != null)
                cb();
        });
    }
}
