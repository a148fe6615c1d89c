/*
 * Keeps the operation activities that the server sends. ParserData groups the entries by ActType,
 * building OperateActivityMainModel for Main entries and the base model for the rest. It then
 * opens quest maps and requests their info, links child activities to their main activity,
 * attaches stories, triggers the story red dot, requests boss activity info and sends a message.
 * The query methods copy lists out of the shared dictionary and, when asked, drop activities whose
 * end_time has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// A main activity adds a store window and a task window. Its child_act holds colon-separated
/// activity ids, which ParserData resolves into ChildAct.
/// </summary>
public class OperateActivityMainModel : OperateActivityModel
{
    public int store_act_open;

    public int act_store_id;

    public int store_start_time;

    public int store_end_time;

    public int store_icon_id;

    public int task_act_open;

    public int task_start_time;

    public int task_end_time;

    public int act_story_show_type;

    public string child_act;
    public List<OperateActivityModel> ChildAct = new List<OperateActivityModel>();

    public List<StoryModel> Storys = new List<StoryModel>();

    /// <summary>
    /// Checks only the end time, not store_start_time or store_act_open; a store is valid while
    /// server time is strictly before store_end_time.
    /// </summary>
    public bool IsStoreValid()
    {
        var now = GameTimeTool.ServerTime();
        return now < store_end_time;
    }

    /// <summary>
    /// Returns null when store_icon_id has no ActivityIconConfig entry, so callers must handle a
    /// missing icon.
    /// </summary>
    public SpriteInfo GetStoreIcon()
    {
        var config = ConfigModel<ActivityIconConfig>.Get(store_icon_id);
        if (config == null) return null;
        return config.GetBigIcon();
    }
    
    public bool IsTaskValid()
    {
        var now = GameTimeTool.ServerTime();
        return now < task_end_time;
    }
}

public class OperateActivityModel
{
    public int type;

    public int act_id;

    public string act_name;

    public int icon_id;

    public int start_time;

    public int end_time;
    
    public int update_time;

    public int create_time;

    public int main_act_id;

    public int act_story_type;

    public int map_id;

    public int boss_event_id;

    public int build_id;

    public int sub_act_start_time;

    public int sub_act_end_time;

    public List<RankRewardModel> rankRewardList;

    /// <summary>
    /// Only end_time is compared, so an activity that has not yet started still counts as valid.
    /// </summary>
    public virtual bool IsValid()
    {
        var now = GameTimeTool.ServerTime();
        return now < end_time;
    }

    public SpriteInfo GetIcon()
    {
        var config = ConfigModel<ActivityIconConfig>.Get(icon_id);
        if (config == null)
            return null;

        return config.GetBigIcon();
    }

    /// <summary>
    /// Sorts the tiers by rank, then gives rankRange to each tier that covers more than one rank.
    /// For example, ranks 1, 3, 10 give: rank 1 keeps zero, rank 3 gets (2, 3), and rank 10 gets
    /// (4, 10).
    /// </summary>
    public void ParserRankReward(JsonData data)
    {
        if (data == null)
            return;
        rankRewardList = LitJson.JsonMapper.ToObject<List<RankRewardModel>>(data["rank_reward"].ToJson(false));

        rankRewardList.Sort((m1, m2) => m1.rank.CompareTo(m2.rank));

        int checkIndex = 1;
        foreach (var item in rankRewardList)
        {
            // A tier whose rank directly follows the previous one keeps rankRange at zero, which
            // means it covers a single rank.
            if (item.rank > checkIndex)
            {
                item.rankRange = new Vector2Int(checkIndex, item.rank);
            }

            checkIndex = item.rank + 1;
        }
    }
}

public class RankRewardModel
{
    public int rank;

    public Reward reward;

    /// <summary>
    /// Stays zero when the tier covers only its own rank, and is set by ParserRankReward otherwise.
    /// </summary>
    public Vector2Int rankRange = Vector2Int.zero;
}

public class OperateActivityData : BaseDataModel
{
    /// <summary>
    /// Rebuilt from scratch on every ParserData call, and all queries read from it.
    /// </summary>
    private Dictionary<ActType, List<OperateActivityModel>> _activityDic =
        new Dictionary<ActType, List<OperateActivityModel>>();

    /// <summary>
    /// GetActivityTaskActID reads this activity's main_act_id; while it is null that method returns
    /// -1.
    /// </summary>
    public OperateActivityModel currAct;

    public int ID;

    public void ParserData(JsonData data)
    {
        if (data == null)
            return;

        //用来刷新选择运营活动面板
        ID = Utils.Rand.Next() % 100000;
        Utils.Log("运营活动////////" + data.ToJson(false));
        // Only the grouped dictionary is cleared. Model objects that a caller already holds keep
        // their old data.
        _activityDic.Clear();

        var array = data.ToArray();
        //活动表
        Dictionary<int, OperateActivityModel> activityDic = new Dictionary<int, OperateActivityModel>();

        foreach (var item in array)
        {
            var type = item["type"].ToInt();
            var key = (ActType) type;
            // The type key is added before the act list is checked, so a type can map to an empty
            // list.
            if (!_activityDic.ContainsKey(key))
            {
                _activityDic.Add(key, new List<OperateActivityModel>());
            }

            List<OperateActivityModel> list = _activityDic[key];
            var actList = item["act"].ToArray();
            if (actList == null || actList.Count == 0)
                continue;
            foreach (var actData in actList)
            {
                // Main entries never enter the local id table, so only non-Main activities can
                // become children. A duplicate act_id among non-Main entries makes Dictionary.Add
                // throw ArgumentException.
                if ((int) key == (int) ActType.Main)
                {
                    var act = JsonMapper.ToObject<OperateActivityMainModel>(actData.ToJson(false));
                    act.type = type;
                    list.Add(act);
                }
                else
                {
                    var act = JsonMapper.ToObject<OperateActivityModel>(actData.ToJson(false));
                    act.type = type;
                    list.Add(act);
                    activityDic.Add(act.act_id, act);
                }
            }
        }

        // Each quest activity whose map model exists gets that map marked open. All such map ids
        // then go out in one GetMapsInfo request.
        if (_activityDic.ContainsKey(ActType.Quest))
        {
            List<int> currMapIds = new List<int>();
            foreach (var item in _activityDic[ActType.Quest])
            {
                //任务活动没有用服务器数据初始化map
                var map = UserModel<MapModel, MapConfig>.Get(item.map_id);
                if (map != null)
                {
                    currMapIds.Add(item.map_id);
                    map.isOpen = true;
                }
            }

            QuestRequest.GetMapsInfo(currMapIds.ToArray(), null, true);
        }

        if (_activityDic.ContainsKey(ActType.Main))
        {
            foreach (var item in _activityDic[ActType.Main])
            {
                var mainAct = item as OperateActivityMainModel;

                if (!string.IsNullOrEmpty(mainAct.child_act))
                {
                    // For example, "12:15" links activities 12 and 15. Ids with no matching
                    // non-Main activity are skipped.
                    var childIds = mainAct.child_act.Split(':');
                    foreach (var id in childIds)
                    {
                        var childId = id.ToInt();
                        if (activityDic.ContainsKey(childId))
                        {
                            var childAct = activityDic[childId];
                            // Setting main_act_id here is what lets GetActivityTaskActID find a
                            // child's parent.
                            childAct.main_act_id = item.act_id;
                            mainAct.ChildAct.Add(childAct);
                        }
                    }
                }

                //初始化剧情
                foreach (var storyItem in ConfigModel<StoryTownConfig>.Datas)
                {
                    // Every StoryTownConfig entry whose type_son equals the activity's
                    // act_story_type is attached. An entry with no StoryModel is logged and
                    // skipped.
                    if (mainAct.act_story_type == storyItem.Value.type_son)
                    {
                        StoryModel storyModel = StoryModel.Get(storyItem.Value.id);
                        if (storyModel == null)
                        {
                            UnityEngine.Debug.LogError(string.Format("活动{0}配置了表格中不存在的剧情:{1}",
                                mainAct.act_id, storyItem.Value.id));
                            continue;
                        }

                        mainAct.Storys.Add(storyModel);
                    }
                }

                // The stories are ordered by their config index, ascending.
                mainAct.Storys.Sort((a, b) =>
                    a.StoryTownConfig.index.CompareTo(b.StoryTownConfig.index));
            }
        }

        // Runs after the stories are attached, so the red dot sees the new story lists.
        ModelMgr.GetInstance().GetModel<RedDotDataModel>().TriggerStoryRedDot();

        if (_activityDic.ContainsKey(ActType.Boss))
        {
            foreach (var item in _activityDic[ActType.Boss])
            {
                // Sends one BossActInfo request for each boss activity.
                BossActivityRequest.BossActInfo(item.act_id, null, false);
            }
        }
        
        Request.SendMessage("OperateActivity", "__");
    }

    /// <summary>
    /// Returns the act_id of currAct's main activity, but only when that main activity has
    /// task_act_open equal to 1 and its task window has not ended. A null currAct, no Main list or
    /// no match gives -1.
    /// </summary>
    public int GetActivityTaskActID()
    {
        var actID = -1;
        if (currAct == null)
        {
            actID = -1;
        }
        else if(_activityDic.TryGetValue(ActType.Main, out var mainList))
        {
            if (mainList == null || mainList.Count == 0)
            {
                actID = -1;
            }
            else
            {
                var model = mainList.Find(m =>
                {
                    var mainModel = m as OperateActivityMainModel;
                    return m.act_id == currAct.main_act_id 
                        && mainModel.task_act_open == 1
                        && mainModel.IsTaskValid();
                });
                actID = model == null ? -1 : model.act_id;
            }
        }

        return actID;
    }

    public List<OperateActivityMainModel> GetActivityStores()
    {
        List<OperateActivityMainModel> results = new List<OperateActivityMainModel>();
        // end_time is ignored here; a store is kept only when act_store_id is at least 100 and
        // store_end_time is still ahead.
        var list = GetActivitiesByType(ActType.Main, false);
        var now = GameTimeTool.ServerTime();
        foreach (var item in list)
        {
            var model = item as OperateActivityMainModel;
            if (model.act_store_id >= 100 && model.store_end_time > now)
            {
                results.Add(model);
            }
        }

        return results;
    }


    /// <summary>
    /// Returns a new list, so the filtering in CheckTimeOut never touches _activityDic. A type with
    /// no entries gives an empty list.
    /// </summary>
    public List<OperateActivityModel> GetActivitiesByType(ActType type, bool checkTimeout = true)
    {
        if (type == ActType.All)
            return GetAllActivities(checkTimeout);

        List<OperateActivityModel> results = new List<OperateActivityModel>();
        if (_activityDic.ContainsKey(type))
        {
            results.AddRange(_activityDic[type]);
            if (checkTimeout)
            {
                CheckTimeOut(results);
            }
        }

        return results;
    }

    public OperateActivityModel GetActivityById(int actId, bool checkTimeout = true)
    {
        // A linear search over every type; the first match in dictionary enumeration order wins.
        var activities = GetAllActivities(checkTimeout);
        foreach (var item in activities)
        {
            if (item.act_id == actId)
                return item;
        }

        return null;
    }

    public OperateActivityMainModel GetActivityByMainId(int mainId, bool checkTimeout = true)
    {
        if (_activityDic.ContainsKey(ActType.Main))
        {
            foreach (var item in _activityDic[ActType.Main])
            {
                if (item.act_id == mainId)
                {
                    if (checkTimeout)
                    {
                        var now = GameTimeTool.ServerTime();
                        // Uses end_time, not the store or task end times, and an end_time equal to
                        // now counts as ended.
                        if (now >= item.end_time)
                            return null;
                        return item as OperateActivityMainModel;
                    }
                    else
                    {
                        return item as OperateActivityMainModel;
                    }
                }
            }
        }

        return null;
    }

    public List<OperateActivityModel> GetAllActivities(bool checkTimeout = true)
    {
        List<OperateActivityModel> results = new List<OperateActivityModel>();
        foreach (var item in _activityDic)
        {
            results.AddRange(item.Value);
        }

        if (checkTimeout)
        {
            CheckTimeOut(results);
        }

        return results;
    }

    /// <summary>
    /// Changes the passed list in place. Ended items are collected first and removed afterwards,
    /// because removing during the foreach would throw InvalidOperationException.
    /// </summary>
    private void CheckTimeOut(List<OperateActivityModel> targetList)
    {
        var now = GameTimeTool.ServerTime();
        List<OperateActivityModel> removeList = new List<OperateActivityModel>();
        foreach (var item in targetList)
        {
            if (now >= item.end_time)
            {
                removeList.Add(item);
            }
        }

        foreach (var item in removeList)
        {
            targetList.Remove(item);
        }
    }

    /// <summary>
    /// All is only a query value. ParserData casts the raw type number, so a number with no named
    /// member, such as 4, still becomes a key.
    /// </summary>
    public enum ActType
    {
        All = -1,
        Main = 0,
        Quest = 1,
        Boss = 2,
        Build = 3,
        Collect = 5,
        WorldBoss = 6,
    }
}
