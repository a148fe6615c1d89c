/*
 * Parses daily activities from a server object with "map", "town", "role" and "task" sections into
 * per-category lists. Every model is also kept in allActivities. Readers call GetDailyActivities,
 * which first drops models whose end time has passed and then filters by type. Both kinds of list
 * hold the same object references, so a removal has to touch the category list and allActivities
 * together.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 每日活动数据类
/// </summary>
public class DailyActivityData : BaseDataModel
{

    public ActivityType CurrentActivityType = ActivityType.None;

    /// <summary>
    /// The numeric values match type / 100 of a model, e.g. type 201 maps to Town. CheckTimeOut
    /// relies on this.
    /// </summary>
    public enum ActivityType
    {
        All = -1,

        None = 0,
        /// <summary>
        /// 地图
        /// </summary>
        Map = 1,
        /// <summary>
        /// 酒馆
        /// </summary>
        Town = 2,
        Role = 3,
        Task = 4,
    }

    List<DailyActivityModel> allActivities = new List<DailyActivityModel>();
    List<DailyActivityModel> mapActivities = new List<DailyActivityModel>();
    List<DailyActivityModel> townActivities = new List<DailyActivityModel>();
    List<DailyActivityModel> roleActivities = new List<DailyActivityModel>();
    List<DailyActivityModel> taskActivities = new List<DailyActivityModel>();

    /// <summary>
    /// {"map":{"6":{"start_time":0,"end_time":0,"type":0,"rate":5000,"open_id":0}},"town":{"2":{"start_time":0,"end_time":0,"type":0,"rate":5000,"open_id":0}},"role":{},"task":{}}
    /// </summary>
    /// <param name="data"></param>
    public void ParserData(JsonData data)
    {
        // Every list is cleared before rebuilding, so a new payload fully replaces the old data.
        // The "DailyActivity" message is sent after all sections are parsed.
        if (data == null)
            return;
        Utils.Log("日常活动////////" + data.ToJson());
        allActivities.Clear();
        mapActivities.Clear();
        townActivities.Clear();
        roleActivities.Clear();
        taskActivities.Clear();
        var temp = data["map"];
        if (temp != null)
        {
            AddActivities(temp.ToObject(), mapActivities);
        }
        temp = data["town"];
        if (temp != null)
        {
            AddActivities(temp.ToObject(), townActivities);
        }
        temp = data["role"];
        if (temp != null)
        {
            AddActivities(temp.ToObject(), roleActivities);
        }
        temp = data["task"];
        if (temp != null)
        {
            AddActivities(temp.ToObject(), taskActivities);
        }
        Request.SendMessage("DailyActivity", "__");
    }

    /// <summary>
    /// Each object key becomes act_id. If the key does not parse, TryParse leaves act_id at 0 and
    /// the model is still added after the error is logged.
    /// </summary>
    void AddActivities(IDictionary<string, JsonData> dic, List<DailyActivityModel> targetList)
    {
        if (dic == null)
            return;
        foreach (var item in dic)
        {
            var model = JsonMapper.ToObject<DailyActivityModel>(item.Value.ToJson());
            if (!int.TryParse(item.Key, out model.act_id))
            {
                Utils.LogError(new object[] {string.Format("DailyActivityModel 的 act_id（{0}） 赋值失败！", item.Key)});
            }
            targetList.Add(model);
            allActivities.Add(model);
        }
    }

    /// <summary>
    /// 获取所有可用的日常活动数据
    /// </summary>
    /// <returns>The daily activities.</returns>
    public List<DailyActivityModel> GetDailyActivities(ActivityType type, int typeValue = -1)
    {
        // Expired models are pruned before filtering. None and any unlisted value give a new empty
        // list.
        switch (type)
        {
            case ActivityType.All:
                CheckTimeOut(allActivities);
                return FilterByTypeValue(allActivities, typeValue);
            case ActivityType.Map:
                CheckTimeOut(mapActivities);
                return FilterByTypeValue(mapActivities, typeValue);
            case ActivityType.Town:
                CheckTimeOut(townActivities);
                return FilterByTypeValue(townActivities, typeValue);
            case ActivityType.Role:
                CheckTimeOut(roleActivities);
                return FilterByTypeValue(roleActivities, typeValue);
            case ActivityType.Task:
                CheckTimeOut(taskActivities);
                return FilterByTypeValue(taskActivities, typeValue);
            default:
                return new List<DailyActivityModel>(0);
        }
    }

    List<DailyActivityModel> FilterByTypeValue(List<DailyActivityModel> targetList, int typeValue)
    {
        // A typeValue of -1 returns the live internal list, not a copy, so callers see later
        // prunes.
        if (typeValue == -1)
        {
            return targetList;
        }
        List<DailyActivityModel> filterList = new List<DailyActivityModel>();
        foreach (var model in targetList)
        {
            if (model.type == typeValue)
            {
                filterList.Add(model);
            }
        }
        return filterList;
    }

    /// <summary>
    /// 检查一次已经超时的活动，并且删除。
    /// </summary>
    void CheckTimeOut(List<DailyActivityModel> targetList)
    {
        // A model counts as expired once server time reaches end_time. Removals are collected
        // first because removing from a list during foreach would throw.
        var time = GameTimeTool.ServerTime();
        List<DailyActivityModel> removeList = new List<DailyActivityModel>();
        foreach (var model in targetList)
        {
            if (time >= model.end_time)
            {
                removeList.Add(model);
            }
        }
        if (targetList == allActivities)
        {
            foreach (var model in removeList)
            {
                // When pruning allActivities, the category list is found from type / 100. For
                // example, type 401 goes to Task, and a type outside 100–499 is removed from
                // allActivities only.
                switch ((ActivityType)(model.type / 100))
                {
                    case ActivityType.Map:
                        mapActivities.Remove(model);
                        break;
                    case ActivityType.Town:
                        townActivities.Remove(model);
                        break;
                    case ActivityType.Role:
                        roleActivities.Remove(model);
                        break;
                    case ActivityType.Task:
                        taskActivities.Remove(model);
                        break;
                }
                allActivities.Remove(model);
            }
        }
        else
        {
            foreach (var model in removeList)
            {
                targetList.Remove(model);
                allActivities.Remove(model);
            }
        }
    }
}
