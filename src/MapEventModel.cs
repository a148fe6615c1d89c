/*
 * Story-event state built from MapEventConfig entries, plus static progress pointers that all
 * events share. Init creates one model per config, registers it with its explore point and links
 * each event to its successor through prev_event_id, then applies server progress through
 * UpdateEventId. UpdateEventId stores the last, latest and story-act event ids, recomputes the
 * open and explored flags of every event, passes the change on to explore points and maps, and
 * then works out the next events to play. CanShow decides for each event whether it appears on its
 * point.
 */
using LitJson;
using UnityEngine;

// 剧情事件
public class MapEventModel : UserModel<MapEventModel, MapEventConfig>
{
    //探索点事件是否开启
    public bool isOpen = false;
    //探索点事件是否已探索
    public bool isExplored = false;
    public int explore_Time;
    /// <summary>
    /// Completion count from the server; updateExtra sets isExplored from it.
    /// </summary>
    public int FinishCount = 0;

    /// <summary>
    /// Id of the event whose prev_event_id points here, filled in by Init; it stays 0 when no event
    /// does. If several configs share a predecessor, the last one iterated wins.
    /// </summary>
    public int next_event_id;
    
    public static int last_event_id;
    public static int latest_event_id;

    /// <summary>
    /// Story-act progress id from the server, kept apart from latest_event_id.
    /// </summary>
    public static int act_latest_event_id;

    /// <summary>
    /// Events to play after latest_event_id and act_latest_event_id, set by SetNextMap.
    /// </summary>
    public static MapEventModel latest_next_event;
    public static MapEventModel act_latest_next_event;

    public MapEventModel() { }
    
    public MapExploreModel Explore
    {
        get 
        {
            return UserModel<MapExploreModel, MapExploreConfig>.Get(Config.explore_id);
        }
    }

    public override void updateExtra(JsonData json)
    {
        // Server data is keyed by event id; an array payload or a missing key leaves the model
        // unchanged.
        if (json == null || json.IsArray || json[id] == null)
            return;
        base.updateExtra(json);
        FinishCount = json[id].ToInt();

        isExplored = FinishCount > 0;
    }

    public static int last_map_id
    {
        get 
        {
            if (last_event_id == 0)
            {
                // A zero id falls back to the fixed starting event, and that id is written back
                // into the static field.
                last_event_id = 10010101;
            }
            return ConfigModel<MapEventConfig>.Get(last_event_id).map_id;
        }
    }

    public static int latest_map_id
    {
        get 
        {
            if (latest_event_id == 0)
            {
                latest_event_id = 10010101;
            }
            return ConfigModel<MapEventConfig>.Get(latest_event_id).map_id;
        }
    }

    
    public static void Init(JsonData data)
    {
        // Every config gets a model before the second loop, so predecessor lookups by id find it.
        // MapExploreModel.Init must already have run, or AddEvent only logs a warning.
        foreach (MapEventConfig config in ConfigModel<MapEventConfig>.Datas.Values)
        {
            MapEventModel model = new MapEventModel();
            model.id = config.event_id.ToString();
            model.config_id = config.event_id;
            model.Config = config;
            Datas[model.id] = model;
            MapExploreModel.AddEvent(model);
        }
        
        foreach (MapEventConfig config in ConfigModel<MapEventConfig>.Datas.Values)
        {
            if (config.prev_event_id <= 0) 
            {continue;}
            // The dictionary indexer throws if prev_event_id names an event that has no config.
            MapEventModel model = Datas[config.prev_event_id.ToString()];
            model.next_event_id = config.event_id;
        }


        UpdateEventId(data);
        _dataChanged = true;
    }

    public static void UpdateEventId(JsonData data)
    {
        // Each id is set only when it is present, so a partial payload keeps the other stored
        // values.
        if (data["last_event_id"] != null)
        {
            last_event_id = data["last_event_id"].ToInt();
        }
        if (data["latest_event_id"] != null)
        {
            latest_event_id = data["latest_event_id"].ToInt();
        }
        if (data["story_act_max_event_id"] != null)
        {
            act_latest_event_id = data["story_act_max_event_id"].ToInt();
        }

        // Flags must be recomputed before SetNextMap runs; latest_next_event is dereferenced on
        // the next line, so SetNextMap must have assigned it.
        CheckOpenState();
        // 设置上一事件和下一事件
        SetNextMap();
        QuestViewHelper.UpdateLastMapId(latest_next_event.Config.event_id);
    }

    public static void CheckOpenState()
    {
        foreach (MapEventModel eventModel in Datas.Values)
        {
            MapModel model = UserModel<MapModel, MapConfig>.Get(eventModel.Config.map_id);
            // Maps of type 2 use their own story_act_max_event_id as progress; other maps use the
            // global latest_event_id.
            if (model != null && model.Config.map_type == 2) 
            {
                if (model.story_act_max_event_id > 0) 
                {
                    // An event opens once its predecessor is at or below the reached id: with max
                    // 105, an event whose prev is 104 opens and one whose prev is 106 does not.
                    // Type 1 events up to that id also count as explored.
                    eventModel.isOpen = eventModel.Config.prev_event_id <= model.story_act_max_event_id;
                    if (eventModel.Config.event_type == 1) 
                    {
                        eventModel.isExplored = eventModel.Config.event_id <= model.story_act_max_event_id;
                    }
                }
                else 
                {
                    // Before any act progress, only events without a predecessor open.
                    eventModel.isOpen = eventModel.Config.prev_event_id == 0;
                }

                if (eventModel.Config.prev_event_id > 0) 
                {
                    MapExploreConfig prevEventExploreConfig = ConfigModel<MapExploreConfig>.Get(ConfigModel<MapEventConfig>.Get(eventModel.Config.prev_event_id).explore_id);
                    // When the predecessor's explore point has autoquest_type 4 or 5, the event
                    // with index 1 opens whatever the progress.
                    if (prevEventExploreConfig.autoquest_type == 4 || prevEventExploreConfig.autoquest_type == 5) 
                    {
                        if (eventModel.Config.index == 1)
                        {
                            eventModel.isOpen = true;
                        }
                    }
                }
            } else {
                eventModel.isOpen = eventModel.Config.prev_event_id <= latest_event_id;
                if (eventModel.Config.event_type == 1) 
                {
                    eventModel.isExplored = eventModel.Config.event_id <= latest_event_id;
                }
            }
        }
        // Point and map flags are built from event flags, so they are refreshed after this loop,
        // points first and maps second.
        MapExploreModel.CheckOpenState();
        MapModel.CheckOpenState();
    }

    public static void SetNextMap()
    {
        // If no model exists for the latest id, the starting event is used; an event with no
        // successor is its own next event; otherwise its successor is taken. The act pointer below
        // follows the same rules.
        MapEventModel map = Get(latest_event_id.ToString());
        if (map == null)
        {
            map = Get("10010101");
            latest_next_event = map;
        }
        else if (map.next_event_id <= 0)
        {
            latest_next_event = map;
            Utils.Log("没有后续事件：" + map.id);
        }
        else
        {
            latest_next_event = Get(map.next_event_id.ToString());
        }

        map = Get(act_latest_event_id.ToString());
        if (map == null)
        {
            map = Get("10010101");
            act_latest_next_event = map;
        }
        else if (map.next_event_id <= 0)
        {
            act_latest_next_event = map;
            Utils.Log("没有后续事件：" + map.id);
        }
        else
        {
            act_latest_next_event = Get(map.next_event_id.ToString());
        }
    }

    // 只考察前置剧情的状态, 不考察当前点的状态
    // 考察条件
    public bool CanShow()
    {
        // An entry condition, when set, replaces the open check completely. Across all branches a
        // shown event is either unexplored, or explored and repeatable (is_repeat > 0).
        if (Config.IntoCondition.Unit != null)
        {
            if (Config.IntoCondition.CanEnter())
            {
                if (isExplored)
                {
                    return Config.is_repeat > 0;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        if (isOpen)
        {
            if (isExplored)
            {
                return Config.is_repeat > 0;
            }
            else
            {
                return true;
            }
        }
        else if (Config.event_type != 1 && Config.prev_event_id > 0)
        {
            MapEventModel prev = UserModel<MapEventModel, MapEventConfig>.Get(Config.prev_event_id.ToString());
            if (prev.isExplored)
            {
                if (isExplored)
                {
                    return Config.is_repeat > 0;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    // 先试试, 不一定有的
    public int RewardRarity() {
        return Config.Reward.Unit.rarity;
    }

    // 暂时只用于活动的相关的界面
    public int SurplusChallengeTime {
        get {
            // CanAgainBattle treats a challenge_times of -1 as unlimited; this subtraction has no
            // special case, so -1 with 2 finishes gives -3.
            return Config.challenge_times - FinishCount;
        }
    }

    // 暂时只用于活动的相关的界面
    public bool CanAgainBattle {
        get {
            return Config.challenge_times == -1 || SurplusChallengeTime > 0;
        }
    }
}
