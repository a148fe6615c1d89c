using System;
using System.Reflection;

/// <summary>
/// Server time. Each reply's "time" sets ServerTimeOffset (server - local, seconds), so
/// ServerTime() follows the server's clock; times are unix seconds, shown in local time.
/// </summary>
public static class GameTimeTool
{
    public static int ServerTimeOffset;

    /// <summary>
    /// Server time of the last day check (set at login and when a new day is entered).
    /// </summary>
    public static int LastServerTime;

    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long LocalTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static int ServerTime()
    {
        return (int)(LocalTime() + ServerTimeOffset);
    }

    public static DateTime GetDate(long time)
    {
        return Epoch.AddSeconds(time).ToLocalTime();
    }

    /// <summary>
    /// Whether the server clock has passed into another day since time; never for 0 (no time yet).
    /// </summary>
    public static bool IsNewDay(long time)
    {
        return time > 0 && GetDate(ServerTime()).Date != GetDate(time).Date;
    }

    public static string GetTimeStr(long time)
    {
        return GetDate(time).ToString("yyyy-MM-dd HH:mm");
    }

    public static string GetFormatTime(long time)
    {
        return GetDate(time).ToString("yyyy/MM/dd HH:mm");
    }

    public static string GetEventTimeStr(long time)
    {
        return GetDate(time).ToString("MM/dd HH:mm");
    }

    public static string GetRechargeTime(long expireTime)
    {
        return GetTimeStr(expireTime);
    }

    public static string GetLoginTime(long loginTime)
    {
        return GetTimeStr(loginTime);
    }

    /// <summary>
    /// Seconds as H:mm:ss.
    /// </summary>
    public static string GetCDTimeStr(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// Days left until endTime, counting a started day; 0 once it has passed.
    /// </summary>
    public static string GetRestDay(long endTime)
    {
        long rest = endTime - ServerTime();
        return (rest <= 0 ? 0 : (rest + 86399) / 86400).ToString();
    }

    /// <summary>
    /// Whether the server time is inside the config's start_time..end_time (0 leaves that end
    /// open); a config without them is always on.
    /// </summary>
    public static bool ConditionTime(object config)
    {
        long now = ServerTime();
        long start = TimeField(config, "start_time");
        long end = TimeField(config, "end_time");
        return (start == 0 || now >= start) && (end == 0 || now < end);
    }

    private static long TimeField(object config, string name)
    {
        FieldInfo field = config.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
        return field == null ? 0 : Convert.ToInt64(field.GetValue(config));
    }
}
