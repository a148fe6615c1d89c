using System;

public static class DateTimeExtensions
{
    /// <summary>
    /// Unix time of the date, in seconds or else milliseconds.
    /// </summary>
    public static string ToTimeStamp(DateTime time, bool seconds)
    {
        DateTimeOffset offset = new DateTimeOffset(time.ToUniversalTime());
        return (seconds ? offset.ToUnixTimeSeconds() : offset.ToUnixTimeMilliseconds()).ToString();
    }
}
