/*
 * Holds one encounter battle on the map, loaded from server JSON. Its limits and placement come
 * from the MapEncounterConfig of event_id. It decides whether the battle is still available from
 * server time and tries used. It also places a map object and attaches a countdown that destroys
 * the object when time runs out.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 遭遇战
/// </summary>
public class EncounterBattleModel
{
    public int event_id;
    /// <summary>
    /// 触发时间
    /// 仅服务器下发
    /// 服务器时间 s戳
    /// </summary>
    public int trigger_time;
    /// <summary>
    /// 当次挑战次数
    /// </summary>
    public int try_times;
    /// <summary>
    /// 是否为新触发
    /// </summary>
    public bool newTrigger = false;

    /// <summary>
    /// The config is looked up on every access, not cached.
    /// </summary>
    public MapEncounterConfig Config
    {
        get
        {
            return ConfigModel<MapEncounterConfig>.Get(event_id, true);
        }
    }

    /// <summary>
    /// 结束本地时间
    /// </summary>
    public int EndLocalTime
    {
        get
        {
            // The server-side end time minus the server time offset. Example: trigger 1000, limit
            // 300 and offset 50 give 1250.
            return trigger_time + Config.times_limit - GameTimeTool.ServerTimeOffset;
        }
    }

    public bool IsOpen
    {
        get
        {
            // Open while server time is before trigger_time + times_limit and tries remain. A
            // negative times value means there is no cap on tries.
            var end = trigger_time + Config.times_limit;
            bool timeOut = end > GameTimeTool.ServerTime();
            bool timesOut = Config.times < 0 || try_times < Config.times;
            return timeOut && timesOut;
        }
    }

    /// <summary>
    /// newTrigger is not touched here.
    /// </summary>
    public void LoadFromJson(JsonData json)
    {
        event_id = json["event_id"].ToInt();
        trigger_time = json["trigger_time"].ToInt();
        try_times = json["try_times"].ToInt();
    }

    public bool AtMap(MapModel model)
    {
        if (model == null)
        {
            return false;
        }
        return Config.map_id == model.config_id;
    }

    public void SetPosition(GameObject obj)
    {
        var transform = obj.transform;
        transform.localPosition = UnityEngineExtensions.ToPosition(Config.position);
    }

    public void ShowCD(GameObject obj)
    {
        // The object must have a CoolDown in its children. Each call adds another listener that
        // destroys obj when the countdown ends.
        var cd = obj.GetComponentInChildren<CoolDown>();
        cd.EndTime = EndLocalTime;
        cd.Over.AddListener(() =>
        {
            GameObject.Destroy(obj);
        });
    }
}
