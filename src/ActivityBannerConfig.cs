/*
 * Supplies the poster banners for events that are switched on and whose time window contains the
 * current server time. GetValidConfigs, GetByEventId and IsValid all use the same test: enable is
 * non-zero and start_time <= now < end_time. GetIcon turns the row's resources id into the big
 * activity image.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公告海报活动
/// </summary>
public class ActivityBannerConfig : ConfigModel<ActivityBannerConfig>
{
    public int id;
    public string event_name;
    public int enable;
    public int sort;
    public int resources;
    public JumpList Jump;
    public int event_id;
    public int start_time;
    public int end_time;
    public Condition Condition;

    /// <summary>
    /// Result is sorted by sort in descending order, so rows with sort 10 and 5 come out 10 first.
    /// Rows with equal sort values have no guaranteed relative order.
    /// </summary>
    public static List<ActivityBannerConfig> GetValidConfigs()
    {
        var ret = new List<ActivityBannerConfig>();
        
        var now = GameTimeTool.ServerTime();
        foreach (var pair in Datas)
        {
            var config = pair.Value;
            if (config.enable == 0)
            {
                continue;
            }

            // The window is half-open. A row with start_time 100 and end_time 200 is shown at 100
            // and at 199, but not at 200.
            if (now<config.start_time || now>=config.end_time)
            {
                continue;
            }
            ret.Add(config);
        }
        ret.Sort((a1, a2) =>
        {
            return a2.sort.CompareTo(a1.sort);
        });
        return ret;
    }

    /// <summary>
    /// Returns the first live row whose event_id matches, in dictionary enumeration order. Returns
    /// null if no row is enabled and in its window.
    /// </summary>
    public static ActivityBannerConfig GetByEventId(int eventId)
    {
        var now = GameTimeTool.ServerTime();
        foreach (var pair in Datas)
        {
            var config = pair.Value;
            if (config.enable == 0)
            {
                continue;
            }

            if (now<config.start_time || now>=config.end_time)
            {
                continue;
            }

            if (config.event_id == eventId)
            {
                return config;
            }
        }
        return null;
    }

    public override void OnCheckLoadEnded()
    {

    }

    public bool IsValid()
    {
        if (enable == 0)
        {
            return false;
        }

        var now = GameTimeTool.ServerTime();
        if (now < start_time || now >= end_time)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null when the resources id has no ResourcesConfig row. Otherwise it loads icon_big
    /// from the activity image folder.
    /// </summary>
    public SpriteInfo GetIcon()
    {
        ResourcesConfig img = ResourcesConfig.Get(resources);
        if (img == null)
        {
            return null;
        }

        string path = PathInfo.ImageActivityPath + img.icon_big;
        var spriteInfo = Loader.GetSpriteInfo(path);
        return spriteInfo;

    }
}
