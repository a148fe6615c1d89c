/*
 * Holds the quest, battle, map and auto-quest requests together with the static state they share.
 * QuestEventHelper parses one helper player entry, building a TrumpModel for each numbered slot.
 * Callers fill the QuestRequest statics before calling EventBattleStart or the auto-quest methods.
 * These statics include BattleEventId through SetBattleEventId, TeamId, Helper, elememt,
 * explore_id, role_id and time_index, and they are read both when the body is built and again
 * inside the callbacks. Battle and encounter finishes and auto-quest skips and finishes apply
 * reward and role changes from the reply. When an encounter object comes back, they store it on
 * PlayerModel.I.
 */
using UnityEngine;
using LitJson;

//请求结构化 也包含自动探索协议
public class QuestEventHelper
{
    public string user_id;
    public int updatetime;
    public string nickname;
    public int level;
    public string summary;
    public FriendRelation friendType;
    //key是 槽位
    public System.Collections.Generic.Dictionary<int, TrumpModel> user_trump = new System.Collections.Generic.Dictionary<int, TrumpModel>(5);

    /// <summary>
    /// Reads the scalar fields, then builds one TrumpModel per entry of user_trump, so key "2"
    /// becomes slot 2. int.Parse throws on a key that is not a number, and isfriend is cast
    /// straight to FriendRelation.
    /// </summary>
    public void Parse(JsonData data)
    {
        user_id = data["user_id"].ToString();
        updatetime = data["updatetime"].ToInt();
        nickname = data["nickname"].ToString();
        level = data["level"].ToInt();
        summary = data["summary"].ToString();
        System.Collections.Generic.IDictionary<string, JsonData> arr = data["user_trump"].ToObject();
        friendType = (FriendRelation)data["isfriend"].ToInt();
        if (arr != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, JsonData> pair in arr)
            {
                int slot = int.Parse(pair.Key);
                JsonData tmpDat = pair.Value;
                string tmpId = tmpDat["trump_uuid"].ToString();
                TrumpModel model = new TrumpModel()
                {
                    id = tmpId
                };
                // Both simple and extra fields are filled from the same entry, after id is set
                // from trump_uuid.
                model.updateSimple(tmpDat);
                model.updateExtra(tmpDat);
                user_trump.Add(slot, model);
            }
        }
    }
}

/// <summary>
/// 任务请求
/// </summary>
public class QuestRequest : Request
{
    /// <summary>
    /// Set together with BattleCfg through SetBattleEventId; EventBattleStart sends it for quest
    /// battles and stores it as MapEventModel.last_event_id.
    /// </summary>
    public static int BattleEventId = 0;
    public static MapEventConfig BattleCfg;
    public static MapEventModel BattleEventModel;
    /// <summary>
    /// Sent as team_id by EventBattleStart.
    /// </summary>
    public static int TeamId = 0;
    public static System.Collections.Generic.List<QuestEventHelper> Helpers = new System.Collections.Generic.List<QuestEventHelper>();
    public static int elememt = 1;//0金1木2水3火4土
    /// <summary>
    /// The helper chosen for the next battle. When null, EventBattleStart sends 0 for both helper
    /// fields and elememt is not used.
    /// </summary>
    public static QuestEventHelper Helper;
    public static TrumpModel HelperTrump;//次要助手宠物信物
    /// <summary>
    /// Read by the auto-quest methods both for the body and inside their callbacks, so changing it
    /// before a reply arrives makes the callback act on the new explore id.
    /// </summary>
    public static int explore_id;
    public static int team_id;
    public static string role_id;
    public static int time_index;//自动任务 的时间下标
    //注意这里已经当做boss战了
    public static bool HaveMultyBoss { get { if (BattleCfg == null) return false; return BattleCfg.event_type == 6; } }

    /// <summary>
    /// Replaces Helpers with one parsed QuestEventHelper per array entry of the reply, then asks
    /// FriendRequest for the follow list. The old list is cleared only once the reply is in.
    /// </summary>
    public static void ChooseHelper()
    {
        Request.Post("Quest/ChooseHelper", null, delegate (JsonData data)
        {
            Helpers.Clear();
            System.Collections.Generic.IList<JsonData> arr = data.ToArray();
            for (int i = 0, n = arr.Count; i < n; i++)
            {
                QuestEventHelper event_helper = new QuestEventHelper();
                event_helper.Parse(arr[i]);
                Helpers.Add(event_helper);
            }
            FriendRequest.GetFollowListBeforBattle();
        }, false);
    }

    /// <summary>
    /// Keeps BattleEventId and BattleCfg in step; assigning BattleEventId directly would leave
    /// BattleCfg on the previous event.
    /// </summary>
    public static void SetBattleEventId(int id)
    {
        BattleEventId = id;
        BattleCfg = ConfigModel<MapEventConfig>.Get(BattleEventId, true);
    }

    /// <summary>
    /// The reply is an object whose keys are map ids, and only the keys are used: {"3":..,"5":..}
    /// becomes [3,5], which goes to GetMapsInfo with no callback.
    /// </summary>
    public static void GetOpenMapInfo()
    {
        Request.Post("Quest/GetOpenMap", null, delegate (JsonData json)
        {
            System.Collections.Generic.List<int> openMapIds = new System.Collections.Generic.List<int>();
            System.Collections.Generic.IDictionary<string, JsonData> ids = json.ToObject();
            foreach (System.Collections.Generic.KeyValuePair<string, JsonData> pair in ids)
            {
                openMapIds.Add(pair.Key.ToInt());
            }
            GetMapsInfo(openMapIds.ToArray(), null);
        }, false);
    }

    /// <summary>
    /// Builds the body from TeamId and Helper, then picks the endpoint and extra field from
    /// BattleHelper.Type. QuestBattle keeps Quest/QuestBegin and adds event_id, the boss types add
    /// their own ids and endpoints, and EncounterBattle sends the current encounter's event_id. A
    /// type outside the switch posts Quest/QuestBegin with no event field.
    /// </summary>
    public static void EventBattleStart(Callback cb = null)
    {
        PostData data = new PostData();
        data.Add("team_id", TeamId.ToString());
        if (Helper != null)
        {
            data.Add("helper_user_id", Helper.user_id);
            data.Add("helper_element", elememt.ToString());
        }
        else
        {
            // Without a helper, numeric 0 goes out for both fields, while the helper branch sends
            // strings.
            data.Add("helper_user_id", 0);
            data.Add("helper_element", 0);
        }
        string apiName = "Quest/QuestBegin";
        switch (BattleHelper.Type)
        {
            case BattleHelper.BattleType.MultyBossBattle:
                data.Add("boss_oid", MultyBossRequest.Current.bossOid);
                apiName = "Boss/BeginFight";
                break;
            case BattleHelper.BattleType.BossActivityBattle:
                data.Add("act_id", BossActivityModel.currActId);
                apiName = "BossAct/BeginFight";
                break;
            // 世界Boss活动
            case BattleHelper.BattleType.WorldBossActBattle:
                data.Add("act_id", ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().CacheActID);
                apiName = "WorldBossAct/BeginFight";
                break;
            case BattleHelper.BattleType.QuestBattle:
                data.Add("event_id", BattleEventId.ToString());
                break;
            case BattleHelper.BattleType.EncounterBattle:
                // Reads PlayerModel.I.encounter, which EventBattleEnd, SkipAutoQuest,
                // FinishAutoQuest or GetMapInfo set from earlier replies.
                data.Add("event_id", PlayerModel.I.encounter.event_id.ToString());
                apiName = "Quest/EncounterBegin";
                break;
        }
        Request.Post(apiName, data, delegate (JsonData json)
        {
            // Only quest battles record last_event_id. The reply is stored in ECS.BattleJson
            // before cb runs, so cb can read the battle data.
            if (BattleHelper.Type == BattleHelper.BattleType.QuestBattle)
            {
                MapEventModel.last_event_id = QuestRequest.BattleEventId;
            }
            Utils.Log("Battledata:" + json.ToJson());
            try
            {
                ECS.BattleJson = json;
                if (cb != null)
                {
                    cb();
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }, false);
    }

    public static void EventBattleEnd(int winner, Callback cb)
    {
        PostData data = new PostData();
        //0表示挑战者胜利（主角）
        data.Add("winner", winner);
        // When the running stage's battle_id is 10010101, StageGuideId is set to 100022 before the
        // post goes out, whatever the reply is.
        if (BattleECS.ECS.Stage.currentBattleConfig.battle_id == 10010101)
        {
            UserModel<GuideModel, GuideConfig>.User.StageGuideId = 100022;
        }
        Request.Post("Quest/QuestFinish", data, delegate (JsonData json)
        {
            // cb runs before the reply is parsed, so it sees the models as they were before the
            // rewards and role updates below.
            if (cb != null)
            {
                cb();
            }
            // An array reply is skipped. An object reply has changed1 applied and each role in
            // user_role updated by its key, and the event id is updated only when user_role is
            // present.
            if (json.GetJsonType() == JsonType.Array)
            {
                //必然exception
            }
            else
            {
                RewardModel.LoadChangedData(json["changed1"]);
                if (json["user_role"] != null)
                {
                    System.Collections.Generic.IDictionary<string, JsonData> responseRoles = json["user_role"].ToObject();

                    foreach (System.Collections.Generic.KeyValuePair<string, JsonData> roleInfo in responseRoles)
                    {
                        RoleModel role = UserModel<RoleModel, RoleConfig>.Get(roleInfo.Key);
                        role.updateExtra(roleInfo.Value);
                    }
                    MapEventModel.UpdateEventId(json);
                }
                // A returned encounter replaces PlayerModel.I.encounter and is flagged newTrigger.
                if (json["encounter"] != null && json["encounter"].IsObject)
                {
                    PlayerModel.I.encounter = JsonMapper.ToObject<EncounterBattleModel>(json["encounter"].ToJson());
                    PlayerModel.I.encounter.newTrigger = true;
                }
                JsonData shopinfo = json["mystery_shop"];
                if (shopinfo != null)
                {
                    ModelMgr.GetInstance().GetModel<MysteryShopData>().UpdateOpen(shopinfo, true);
                }
            }
        },false);
    }
	
    /// <summary>
    /// Clears the encounter as soon as the reply callback runs, before checking its type. Unlike
    /// EventBattleEnd it calls no callback and reads no encounter or shop data.
    /// </summary>
    public static void EventEncounterEnd(int winner)
    {
        PostData data = new PostData();
        data.Add("winner", winner);
        Request.Post("Quest/EncounterFinish", data, delegate (JsonData json)
        {
            PlayerModel.I.encounter = null;
            if (json.GetJsonType() == JsonType.Array)
            {
                //必然exception
            }
            else
            {
                RewardModel.LoadChangedData(json["changed1"]);
                if (json["user_role"] != null)
                {
                    System.Collections.Generic.IDictionary<string, JsonData> responseRoles = json["user_role"].ToObject();

                    foreach (System.Collections.Generic.KeyValuePair<string, JsonData> roleInfo in responseRoles)
                    {
                        RoleModel role = UserModel<RoleModel, RoleConfig>.Get(roleInfo.Key);
                        role.updateExtra(roleInfo.Value);
                    }
                    MapEventModel.UpdateEventId(json);
                }
            }
        },false);
    }

    /// <summary>
    /// Stores the map, then reconciles the encounter. A user_encounter object creates the encounter
    /// or reloads the existing one in place. When the reply has none and the current encounter's
    /// map equals map_id, the encounter is cleared. An encounter on another map is left alone, and
    /// cb runs last.
    /// </summary>
    public static void GetMapInfo(int map_id , Callback cb = null, bool ignoreMessage=false)
    {
        PostData data = new PostData();
        data.Add("map_id", map_id);
        Request.Post("Quest/Map", data, delegate (JsonData json)
        {
            MapModel.SetMapInfo(map_id, json);
            if (json["user_encounter"] != null && json["user_encounter"].IsObject) 
            {
                if (PlayerModel.I.encounter == null)
                    PlayerModel.I.encounter = JsonMapper.ToObject<EncounterBattleModel>(json["user_encounter"].ToJson());
                else
                    PlayerModel.I.encounter.LoadFromJson(json["user_encounter"]);
            }
            else if (PlayerModel.I.encounter != null && PlayerModel.I.encounter.Config.map_id == map_id) 
            {
                PlayerModel.I.encounter = null;
            }
            if (cb!=null)
            {
                cb();
            }
        }, ignoreMessage);
    }

    /// <summary>
    /// Returns without posting for an empty array, so cb is never called in that case. The ids are
    /// sent as a JSON array string, so [3,5] becomes "[3,5]", and the reply's keys are parsed back
    /// to ints for SetMapInfo.
    /// </summary>
    public static void GetMapsInfo(int[] map_ids,Callback cb, bool ignoreMessage=false)
    {
        if (map_ids.Length == 0)
        {
            return;
        }
        JsonData array = JsonMapper.ToObject("[]");
        for (int i = 0; i < map_ids.Length; i++)
        {
            array.Add(map_ids[i]);
        }
        PostData data = new PostData();
        data.Add("map_ids", array.ToJson());
        Request.Post("Quest/Maps", data, delegate (JsonData json)
        {
            System.Collections.Generic.IDictionary<string, JsonData> maps = json.ToObject();
            foreach (string key in maps.Keys)
            {
                MapModel.SetMapInfo(key.ToInt(), maps[key]);
            }
            if (cb != null)
            {
                cb();
            }
        }, ignoreMessage);
    }

    #region 新探索系统

    //auto_quest_end_time 自动探索结束后返回
    public static void SetAutoQuest() 
    {
        PostData data = new PostData();
        data.Add("explore_id", explore_id);
        data.Add("role_id", role_id);
        data.Add("time_index", time_index);
        // The reply is handed to AutoQuestModel under the explore_id read at callback time.
        Request.Post("Quest/AutoQuest", data, delegate (JsonData json)
        {
            AutoQuestModel.SetAutoQuest(explore_id, json);
        }, false);
    }

    public static void CancelAutoQuest() 
    {
        PostData data = new PostData();
        data.Add("explore_id", explore_id);
        // Called without the trailing flag that the other posts in this class pass as false. The
        // callback cancels the local auto quest before parsing the rewards.
        Request.Post("Quest/CancelAutoQuest", data, delegate (JsonData json)
        {
            AutoQuestModel.CancelAutoQuest(explore_id);
            RewardModel.ParserRewards(json);
        });
    }

    public static void SkipAutoQuest() 
    {
        PostData data = new PostData();
        data.Add("explore_id", explore_id);
        //请求完后会弹出奖励
        RequestEvent evt = Request.Post("Quest/SkipAutoQuest", data, delegate (JsonData json)
        {
            //完成战斗
            //解析战斗的部分数据
            AutoQuestModel.CancelAutoQuest(explore_id);
            RewardModel.LoadResponseData(json);
            if (json["encounter"] != null && json["encounter"].IsObject)
            {
                PlayerModel.I.encounter = JsonMapper.ToObject<EncounterBattleModel>(json["encounter"].ToJson());
                PlayerModel.I.encounter.newTrigger = true;
            }
        }, false);
        // Assigned on the returned RequestEvent after Post. When the reply holds an encounter
        // object, it opens QuestView on that encounter's map with 0, reading
        // PlayerModel.I.encounter, which the main callback sets from the same reply.
        evt.onFinished = delegate (JsonData json)
        {
            if (json["encounter"] != null && json["encounter"].IsObject)
            {//进入战斗
                QuestView.OpenView(PlayerModel.I.encounter.Config.map_id, 0);
            }
        };
    }

    //invoke by client
    public static void FinishAutoQuest() 
    {
        //完成当前
        PostData data = new PostData();
        data.Add("explore_id", explore_id);
        // Same reply handling as SkipAutoQuest, against Quest/FinishAutoQuest.
        RequestEvent evt = Request.Post("Quest/FinishAutoQuest", data, delegate (JsonData json)
        {
            AutoQuestModel.CancelAutoQuest(explore_id);
            RewardModel.LoadResponseData(json);
            if (json["encounter"] != null && json["encounter"].IsObject)
            {
                PlayerModel.I.encounter = JsonMapper.ToObject<EncounterBattleModel>(json["encounter"].ToJson());
                PlayerModel.I.encounter.newTrigger = true;
            }
        }, false);
        evt.onFinished = delegate (JsonData json)
        {
            if (json["encounter"] != null && json["encounter"].IsObject)
            {//进入战斗
                QuestView.OpenView(PlayerModel.I.encounter.Config.map_id, 0);
            }
        };
    }

    #endregion
}
