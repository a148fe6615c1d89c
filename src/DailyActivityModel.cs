/*
 * One daily activity as sent by the server, plus lookups for its icon, name and description. The
 * activity icon config is fetched by icon_id on first use and shared by all four getters. The
 * description is formatted from the config text with the bonus rate and, for some map activities,
 * a map, explore or event name chosen by son_type.
 */
using UnityEngine;
using LitJson;

public class DailyActivityModel
{
    /// <summary>
    /// 自行增加的变量，用于key
    /// 每个活动的唯一id
    /// </summary>
    public int act_id;
    /// <summary>
    /// 开始时间
    /// </summary>
    /// <remarks>0对应没有开始时间</remarks>
    public int start_time;
    /// <summary>
    /// 结束时间
    /// </summary>
    /// <remarks>0对应没有结束时间</remarks>
    public int end_time;
    /// <summary>
    /// 类型
    /// 类型（地图101 酒馆201 角色301 任务401 地图类型是最外层是101.然后是1,2,3,4等二级类型 (二级类型原来配表时为son_type,服务器发下来的时候变成type了,后续配表时可无视,type传0就可以了)） 
    /// </summary>
    public int type;
    //子类型 注意,地图的活动 二级类型原来配表时为son_type,服务器发下来的时候变成type了,后续配表时可无视,type传0就可以了.
    public int son_type;

    /// <summary>
    /// 额外增益(千分比)
    /// </summary>
    public int rate;
    /// <summary>
    /// 开放活动 (地图用)
    /// 对应的开放id。地图id，事件id，探索id等
    /// </summary>
    public int open_id;

    /// <summary>
    /// 活动配置信息
    /// </summary>
    public int icon_id;
    /// <summary>
    /// Filled lazily by whichever getter runs first and reused afterwards.
    /// </summary>
    private ActivityIconConfig config;
    public SpriteInfo GetIcon()
    {
        if (config == null)
        {
            config = ConfigModel<ActivityIconConfig>.Get(icon_id, true);
        }
        return config.GetIcon();
    }

    /// <summary>
    /// 获取按钮图标
    /// </summary>
    public SpriteInfo GetSmallIcon()
    {
        if (config == null)
        {
            config = ConfigModel<ActivityIconConfig>.Get(icon_id, true);
        }
        return config.GetSmallIcon();
    }

    public string GetActivityName()
    {
        if (config == null)
        {
            config = ConfigModel<ActivityIconConfig>.Get(icon_id, true);
        }
        return config.name;
    }

    public string GetActivityDescription()
    {
        if (config == null)
        {
            config = ConfigModel<ActivityIconConfig>.Get(icon_id, true);
        }
        // type / 100 gives the category, e.g. 103 gives Map. rate is per mille, so 5000 is passed
        // to the format as 5.0.
        var activityType = (DailyActivityData.ActivityType)(type / 100);
        if (activityType == DailyActivityData.ActivityType.Map)
        {
            // Map types 103 and 107 take only the rate, whatever son_type is.
            if (type == 103 || type == 107)
            {
                return string.Format(config.description, rate * 0.001f);
            }

            // Map activities with son_type 1 get the map name from open_id, except type 108, which
            // takes only the rate.
            if (son_type == 1)
            {
                if (type == 108)
                {
                    return string.Format(config.description, rate * 0.001f);
                }
                var mapModel = ConfigModel<MapConfig>.Get(open_id, true);
                return string.Format(config.description, mapModel.map_name, rate * 0.001f);
            }
            else if (son_type == 2)
            {
                var exploreModel = ConfigModel<MapExploreConfig>.Get(open_id, true);
                return string.Format(config.description, exploreModel.explore_name, rate * 0.001f);
            }
            else if (son_type == 3)
            {
                var eventModel = ConfigModel<MapEventConfig>.Get(open_id, true);
                return string.Format(config.description, eventModel.event_name, rate * 0.001f);
            }
            else if (son_type == 4)
            {
                return string.Format(config.description, rate * 0.001f);
            }
            else
            {
                return string.Format(config.description, rate * 0.001f);
            }
        }
        return string.Format(config.description, rate * 0.001f);
    }
}
