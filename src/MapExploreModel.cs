/*
 * Explore-point state built from MapExploreConfig, with each point holding the MapEventModels
 * placed on it. Init creates one model per config and attaches it to its map, and
 * MapEventModel.Init then adds events through AddEvent. CheckState works out the point's open and
 * explored flags from its condition or from its events, so it must run after the event flags are
 * set. updateExtra resets the counters and passes the point's server data down to each event, and
 * UpdateLimitCount combines the point-wide and per-event challenge limits.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 探索点
 public class MapExploreModel : UserModel<MapExploreModel, MapExploreConfig>
    {
        public static MapExploreModel CurrentShowingPoint;
        //探索点是否开启
        public bool isOpen = false;
        //探索点是否已探索
        public bool isExplored = true;
        public List<MapEventModel> PointEvents = new List<MapEventModel>();
        // 探索点位置
        public Vector3 position;

        public int finish_count = 0;

        /// <summary>
        /// -1 means no point-wide limit; updateExtra resets it to Config.times, and SetMapInfo may
        /// replace it.
        /// </summary>
        public int total_count = -1;
        
        public MapExploreModel()
        {
        }
        public void AddPointEvent(MapEventModel model)
        {
            PointEvents.Add(model);
        }
        public void CheckState()
        {
            // A configured condition alone decides whether the point is open; otherwise the point
            // opens once a qualifying event is open.
            if (Config.Condition.Unit != null)
            {
                isOpen = Config.Condition.CanEnter();
            }
            else
            {
                foreach (var eve in PointEvents)
                {
                    // If the point's map has no config, every event on the point is forced closed
                    // and cannot open it.
                    if(!ConfigModel<MapConfig>.Datas.ContainsKey(Config.map_id))
                    {
                        eve.isOpen = false;
                        continue;
                    }
                    // On type 1 maps any open event opens the point; on other maps only an open
                    // type 1 event does.
                    if (Config.GetMap().map_type == 1)
                    {
                        if (eve.isOpen)
                        {
                            isOpen = true;
                            break;
                        }
                    }
                    else
                    {
                        if (eve.isOpen && eve.Config.event_type == 1)
                        {
                            isOpen = true;
                            break;
                        }
                    }

                }
            }
            // Explored means no type 1 event is left unexplored, so a point with no such events
            // counts as explored.
            isExplored = true;
            foreach (var eve in PointEvents)
            {
                if(!eve.isExplored && eve.Config.event_type == 1)
                {
                    isExplored = false;
                    break;
                }
            }
        }

        public int GetExplorFinishCount()
        {
            return finish_count;
        }

        public void UpdateLimitCount(MapEventModel eventModel, out int haveCount, out int limitCount) {
            // Both limits use -1 for unlimited; haveCount is the cap and limitCount the tries
            // left. For example, total 5 with 3 point finishes and an event limit of 4 with 1
            // finish give haveCount min(5,4)=4 and limitCount min(2,3)=2.
            if (total_count == -1 && eventModel.Config.challenge_times == -1) {
                haveCount = -1;
                limitCount = -1;
            } else if (total_count == -1) {
                haveCount = eventModel.Config.challenge_times;
                limitCount = Mathf.Max(0, eventModel.Config.challenge_times - eventModel.FinishCount);
            } else if (eventModel.Config.challenge_times == -1) {
                haveCount = total_count;
                limitCount = Mathf.Max(0, total_count - GetExplorFinishCount());
            } else {
                haveCount = Mathf.Min(total_count, eventModel.Config.challenge_times);
                int overallCounts = Mathf.Max(0, total_count - GetExplorFinishCount());
                int eventCounts = Mathf.Max(0, eventModel.Config.challenge_times - eventModel.FinishCount);
                limitCount = Mathf.Min(overallCounts, eventCounts);
            }
        }

        public bool IsFinished()
        {
            foreach (var item in PointEvents)
            {
                if (!item.isExplored && item.Config.event_type == 1)
                    return false;
            }
            return true;
        }

        public MapEventModel MainEvent
        {
            get
            {
                // Returns the first unexplored type 1 event in the order events were added, or
                // null exactly when IsFinished is true.
                foreach (var item in PointEvents)
                {
                    if (!item.isExplored && item.Config.event_type == 1)
                        return item;
                }
                return null;
            }
        }

        public List<MapEventModel> GetOpenEvents()
        {
            List<MapEventModel> openEvents = new List<MapEventModel>();
            foreach(var item in PointEvents)
            {
                if (item.isOpen)
                    openEvents.Add(item);
            }
            return openEvents;
        }

        /// <summary>
        /// 已开启且未探索，已探索到启动重现的那个Main，剩下的都是已探索的
        /// </summary>
        /// <returns></returns>
        public List<MapEventModel> GetShowEvent()
        {
            // Keeps the events that CanShow accepts, in the order they were added.
            List<MapEventModel> eventModels = new List<MapEventModel>();
            foreach (var item in PointEvents)
            {
                if (item.CanShow())
                    eventModels.Add(item);
            }
            return eventModels;
        }

        public static void Init(JsonData data)
        {
            foreach (MapExploreConfig config in ConfigModel<MapExploreConfig>.Datas.Values)
            {
                MapExploreModel model = new MapExploreModel();
                model.id = config.explore_id.ToString();
                model.config_id = config.explore_id;
                model.Config = config;
                model.position = config.position.ToPosition();
                Datas[model.id] = model;
                // Attaches the point to its map, so MapModel.Init must run first; a point whose
                // map has no model stays unattached.
                MapModel.AddOnePoint(model);
            }
            _dataChanged = true;
        }

        public static void AddEvent(MapEventModel model)
        {
            string explore_id = model.Config.explore_id.ToString();

            if (Datas.ContainsKey(explore_id))
                Datas[explore_id].AddPointEvent(model);
            else
                Utils.LogWarning("未找到探索点：" + explore_id + "/" + model.id);
        }

        public override void updateExtra(JsonData json)
        {
            base.updateExtra(json);
            // The counters are reset before the payload check, so an empty or array payload still
            // sets total_count to Config.times and finish_count to 0.
            total_count = Config.times;
            finish_count = 0;
            if (json == null || json.IsArray)
                return;
            // Point data is keyed by this point's id; each event then reads its own entry from it.
            JsonData data = json[id];
            foreach (MapEventModel item in PointEvents)
            {
                item.updateExtra(data);
            }
        }

        public static void CheckOpenState()
        {
            foreach (MapExploreModel model in Datas.Values)
            {
                model.CheckState();
            }
        }

        public static List<MapExploreModel> GetPointList(int mapid)
        {
            // Filters all points by map id.
            return ListWith(o => o.Config.map_id == mapid);
        }
    }
