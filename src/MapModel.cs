/*
 * Map state built from MapConfig, with each map collecting the explore points on it. Init clears
 * and rebuilds the maps and must run before MapExploreModel.Init so that points can attach.
 * CheckOpenState works out openness from the points, then forces open the maps of unlocked quest
 * activities. SetMapInfo applies per-map server data to the map, its points and their events.
 * GetMapList, SetJumpInfo and GetHighestMainMapModel pick open maps whose time condition holds,
 * for navigation.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 地图
public class MapModel : UserModel<MapModel, MapConfig>
{
    public bool isOpen = false;
    public List<MapExploreModel> Points = new List<MapExploreModel>();
    public int story_act_max_event_id = -1;

    public bool IsCanLeftJump;
    public bool IsCanRightJump;
    public MapModel PreMapModel;
    public MapModel NextMapModel;
    
    public MapModel() { }

    // 检测状态
    public void CheckState()
    {
        // The "no" flag closes a map before any condition or point check is made.
        if (Config.version_open == "no")
        {
            isOpen = false;
        }
        else if (Config.Condition.Unit != null)
        {
            isOpen = Config.Condition.CanEnter();
        }
        else
        {
            // Without a condition, a map opens once any of its points is open; this branch never
            // sets false, so it keeps its earlier value, including the true that Init gives maps
            // of non-zero type.
            foreach (var item in Points)
            {
                if (item.isOpen)
                {
                    isOpen = true;
                    break;
                }
            }
        }
    }

    public static void Init()
    {
        // Clearing also drops the points collected by the old models, so they must be added again
        // through MapExploreModel.Init.
        Datas.Clear();
        foreach (MapConfig config in ConfigModel<MapConfig>.Datas.Values)
        {
            MapModel model = new MapModel();
            model.id = config.map_id.ToString();
            model.config_id = config.map_id;
            model.Config = config;
            // Maps with map_type above 0 start open; maps of type 0 start closed.
            if (config.map_type > 0) model.isOpen = true;
            Datas[model.id] = model;
        }
        _dataChanged = true;
    }

    public void AddPoint(MapExploreModel point)
    {
        Points.Add(point);
    }

    public static void AddOnePoint(MapExploreModel point)
    {
        MapModel model = Get(point.Config.map_id.ToString());
        if (model != null)
        {
            model.AddPoint(point);
        }
    }

    public static void CheckOpenState()
    {
        foreach (MapModel model in Datas.Values)
        {
            model.CheckState();
        }

        // update | 活动时间内必定可解锁
        var unlockedActivities = ModelMgr.GetInstance().GetModel<OperateActivityData>().GetActivitiesByType(OperateActivityData.ActType.Quest, true);
        // Runs after the per-map pass, so the map of an unlocked quest activity is open even when
        // its condition or points say otherwise.
        foreach (var oam in unlockedActivities) {
            MapModel temp = Get(oam.map_id);
            if (temp != null) {
                temp.isOpen = true;
            }
        }
    }

    public override void updateExtra(JsonData json)
    {
        base.updateExtra(json);
        foreach (MapExploreModel point in Points)
        {
            point.updateExtra(json);
        }
    }

    public static void SetMapInfo(int mapid, JsonData data)
    {
        MapModel map = Get(mapid.ToString());
        // Data goes from map to points to events first; the counts below are written afterwards
        // because the point's updateExtra resets finish_count and total_count.
        map.updateExtra(data);
        if (data.IsObject)
        {
            // Array payloads are skipped. For an object each key is an explore id, so {"12":3}
            // sets point 12's finish_count to 3.
            if (data["explore_finish_count"] != null && !data["explore_finish_count"].IsArray)
            {
                IDictionary<string, JsonData> detail = data["explore_finish_count"].ToObject();
                foreach (var item in detail)
                {
                    MapExploreModel.Get(item.Key.ToInt()).finish_count = item.Value.ToInt();
                }
            }
            if (data["explore_total_count"] != null && !data["explore_total_count"].IsArray)
            {
                IDictionary<string, JsonData> detail = data["explore_total_count"].ToObject();
                foreach (var item in detail)
                {
                    MapExploreModel.Get(item.Key.ToInt()).total_count = item.Value.ToInt();
                }
            }
        }
        // Only type 2 maps carry act progress; event flags are recomputed straight away because
        // their openness reads story_act_max_event_id.
        if (map.Config.map_type == 2) {
            if (data.IsObject && data["story_act_max_event_id"] != null) {
                map.story_act_max_event_id = data["story_act_max_event_id"].ToInt();
            }

            MapEventModel.CheckOpenState();
        }
     }
    public static List<MapModel> GetMapList()
    {
        return ListWith(m =>
        {
            // A map is listed only when it is open and its configured time condition holds.
            return GameTimeTool.ConditionTime(m.Config) && m.isOpen;
        });
    }

    // 是否完成进行中的这个关卡的全部探索点
    public bool isFinished()
    {
        foreach (var item in Points)
        {
            if (!item.isExplored)
                return false;
        }
        return true;
    }

    public bool IsMainMap
    {
        get
        {
            return Config.map_type == 0;
        }
    }

    public void SetJumpInfo()
    {
        models = GetMapList();
        // Neighbours are the open main maps whose sort is one lower or one higher; jumping is
        // offered only from a main map.
        PreMapModel = models.Find(map => map.Config.map_type == 0 && map.Config.sort == Config.sort - 1);
        NextMapModel = models.Find(map => map.Config.map_type == 0 && map.Config.sort == Config.sort + 1);
        IsCanLeftJump = PreMapModel != null && Config.map_type == 0;
        IsCanRightJump = NextMapModel != null && Config.map_type == 0;
    }

    public static MapModel AactivityMapModel
    {
        get
        {
            // First open type 1 map in list order, or null.
            return GetMapList().Find(map => map.Config.map_type == 1);
        }
    }

    private List<MapModel> models;

    public static MapModel GetHighestMainMapModel()
    {
        var list = GetMapList();
        list = list.FindAll(m => m.Config.map_type == 0);
        if (list != null && list.Count > 0)
        {
            // Sorts by sort in ascending order and takes the last entry, so the open main map with
            // the highest sort is returned, or null when there is none.
            list.Sort((m1, m2) =>
            {
                return m1.Config.sort.CompareTo(m2.Config.sort);
            });
            return list[list.Count - 1];
        }
        return null;
    }
}
