/*
 * Holds one exploration stage of a map and lazily splits the map events that belong to it into
 * main and free lists. Whichever of GetMainEvents or GetFreeEvents is called first walks every
 * MapEventConfig once. It sends rows with event_type 1 to the main list and every other type to
 * the free list, then sets _inited so that later calls just return the cached lists.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MapExploreConfig : ConfigModel<MapExploreConfig>
{
    public int explore_id;
    public int map_id;
    public int index;
    public string description;
    public string explore_tag;
    public string explore_name;
    public int finish_event_id;
    public int times;
    public int times_refresh_type;
    public JsonData hour;
    public JsonData weekday;
    public int autoquest_type;
    public string story_event_pic;
    public Condition Condition;
    public Condition ConditionExplore;
    public JsonData position;
    public Reward Reward;
    public List<int> BossType;
    public int enemy_info_id;
    /// <summary>
    /// Filled once on first access; later changes to MapEventConfig.Datas do not reach these lists.
    /// </summary>
    private List<MapEventConfig> _mainEvents = new List<MapEventConfig>();
    private List<MapEventConfig> _freeEvents = new List<MapEventConfig>();
    /// <summary>
    /// One guard covers both lists: the first getter fills both, so the other getter must not scan
    /// again.
    /// </summary>
    private bool _inited;

    public static MapExploreConfig GetFromEvent(int event_id)
    {
        var tempConfig = MapEventConfig.Get(event_id);
        // Finds the stage through the event row's explore_id.
        return Get(tempConfig.explore_id);
    }

    public MapConfig GetMap()
    {
        return MapConfig.Get(map_id);
    }

    public List<MapEventConfig> GetMainEvents()
    {
        if (!_inited)
        {
            // Set before the scan. Both getters perform the same split, so the lists match
            // whichever getter runs first.
            _inited = true;
            var iter = MapEventConfig.Datas.GetEnumerator();
            while (iter.MoveNext())
            {
                MapEventConfig config = iter.Current.Value;
                if (config.explore_id == this.explore_id)
                {
                    if (config.event_type == 1)
                    {
                        _mainEvents.Add(config);
                    }
                    else
                    {
                        _freeEvents.Add(config);
                    }
                }
            }
        }
        return _mainEvents;
    }

    public List<MapEventConfig> GetFreeEvents()
    {
        if (!_inited)
        {
            _inited = true;
            var iter = MapEventConfig.Datas.GetEnumerator();
            while (iter.MoveNext())
            {
                MapEventConfig config = iter.Current.Value;
                if (config.explore_id != this.explore_id)
                {
                    continue;
                }

                if (config.event_type == 1)
                {
                    _mainEvents.Add(config);
                }
                else
                {
                    _freeEvents.Add(config);
                }
            }
        }
        return _freeEvents;
    }
}
