/*
 * Converts between epoch-second timestamps, DateTime values and display strings. Timestamps count
 * seconds from the epoch held in baseDateTime. Server time from TimeManager.GetServerTime becomes
 * a DateTime shifted by a fixed eight hours. Countdowns subtract that server DateTime from a
 * target, and the formatters turn second counts or TimeSpans into clock strings.
 */
using UnityEngine;
using System;

public static class UtilTime
{
    /// <summary>
    /// These copy the constants declared below. Constants are compile-time values, so the
    /// declaration order does not affect initialization.
    /// </summary>
    public static readonly int SecondPerDay = ONE_DAY_SECONDS;
    public static readonly int SecondPerHour = ONE_HOUR_SECONDS;
    public static readonly int SecondPerMinute = ONE_MINUTE_SECONDS;
    public const int ONE_DAY_SECONDS = 86400;
    public const int ONE_HOUR_SECONDS = 3600;
    public const int ONE_MINUTE_SECONDS = 60;
    public const string FORMAT = "hh:mm:ss";

    // 1970/1/1 00:00:00 GMT-0
    private readonly static DateTime baseDateTime = new DateTime(1970, 1, 1);

    /// <summary>
    /// Computed once when the type initializes, so later time-zone changes on the device are not
    /// picked up.
    /// </summary>
    private readonly static DateTime localBaseDateTime = TimeZone.CurrentTimeZone.ToLocalTime(baseDateTime);

    /// <summary>
    /// Get base time
    /// </summary>
    /// <returns>
    /// GMT-0
    /// </returns>
    public static DateTime GetBaseTime() { return baseDateTime; }
    /// <summary>
    /// Get local base time
    /// </summary>
    /// <returns>
    /// local time
    /// </returns>
    public static DateTime GetLocalBaseTime() { return localBaseDateTime; }

    /// <summary>
    /// Get delta time = a - b
    /// </summary>
    /// <returns>delta time = a - b</returns>
    public static int DeltaSeconds(DateTime a, DateTime b)
    {
        // The cast truncates toward zero: 1.9 seconds becomes 1 and -1.9 becomes -1.
        return (int)a.Subtract(b).TotalSeconds;
    }

    public static DateTime GetDateTime(string strTime)
    {
        return Convert.ToDateTime(strTime);
    }

    /// <summary>
    /// server time (unit:seconds)
    /// </summary>
    /// <returns>时间戳(秒)</returns>
    public static int GetTimeStamp()
    {
        int now = TimeManager.GetServerTime();
        return now;
    }

    public static int GetTimeStamp(DateTime dt)
    {
        // No Kind conversion happens here, so the caller passes a UTC value, as GetNextTimeStamp
        // does.
        return DeltaSeconds(dt, baseDateTime);
    }

    /// <summary>
    /// 取得时间戳对应的本地时间
    /// </summary>
    /// <returns>local time</returns>
    public static DateTime GetTime(int secconds)
    {
        // Adds the seconds to the local-zone epoch, so the result reads as local wall time.
        return localBaseDateTime.AddSeconds(secconds);
    }

    /// <summary>
    /// 取得当天时间
    /// 直接加减即可比较用
    /// </summary>
    public static int GetTimeOfDay(int hour, int minute, int second)
    {
        return hour * ONE_HOUR_SECONDS + minute * ONE_MINUTE_SECONDS + second;
    }

    /// <summary>
    /// 取得下一时间点的本地时间
    /// </summary>
    public static DateTime GetNextDateTime(int hour, int minute, int second)
    {
        DateTime now = DateTime.Now;
        int nowOfDay = (int)now.TimeOfDay.TotalSeconds;
        int todayTime = GetTimeOfDay(hour, minute, second);
        int tomorrowTime = GetTimeOfDay(hour, minute, second) + ONE_DAY_SECONDS;
        // If the target has not passed today, it waits until then; otherwise it waits until
        // tomorrow. At 10:00 (36000) with an 08:00 target (28800), it waits 28800+86400-36000 =
        // 79200 seconds. An exact match picks tomorrow.
        int deltaSecond = nowOfDay < todayTime ? todayTime - nowOfDay : tomorrowTime - nowOfDay;
        return now.AddSeconds(deltaSecond);
    }

    /// <summary>
    /// 取得下一时间点的时间戳
    /// </summary>
    public static int GetNextTimeStamp(int hour, int minute, int second)
    {
        DateTime dt = GetNextDateTime(hour, minute, second);
        // Converting to UTC before subtracting the epoch keeps the timestamp independent of the
        // device zone.
        return GetTimeStamp(dt.ToUniversalTime());
    }

    public static DateTime GetServerDateTime()
    {
        int serverTime = TimeManager.GetServerTime();
        // Adds eight hours to the epoch-based server seconds, giving a fixed UTC+8 wall clock
        // whatever the device zone. GetCountDown compares targets against this value.
        DateTime dt = baseDateTime.AddSeconds(serverTime + 8 * ONE_HOUR_SECONDS);
        return dt;
    }

    public static DateTime GetServerDateTime(int time)
    {
        int serverTime = TimeManager.GetServerTime(time);
        DateTime dt = baseDateTime.AddSeconds(serverTime + 8 * ONE_HOUR_SECONDS);
        return dt;
    }

    #region Format Time
    /// <summary>
    /// 拼接时间格式的字符串
    /// </summary>
    public static string GetTimeString(int second, string format = FORMAT)
    {
        format = format.ToLower();
        // 3725 seconds gives hour 1, remainder 125, minute 2 and second 5, so "hh:mm:ss" becomes
        // "01:02:05". Hours are not capped at 24.
        int hour = second / SecondPerHour;
        second %= SecondPerHour;
        int minute = second / SecondPerMinute;
        second %= SecondPerMinute;

        // Double letters are replaced before single ones so "hh" is not turned into two separate
        // hour values. Lowercasing first lets "HH" work too.
        format = format.Replace("hh", (hour >= 10 ? hour.ToString() : ("0" + hour)));
        format = format.Replace("h", hour.ToString());
        format = format.Replace("mm", (minute >= 10 ? minute.ToString() : ("0" + minute)));
        format = format.Replace("m", minute.ToString());
        format = format.Replace("ss", (second >= 10 ? second.ToString() : ("0" + second)));
        format = format.Replace("s", second.ToString());

        return format;
    }

    //转换时间显示
    public static string FormatTime(TimeSpan ts)
    {
        // Hours, Minutes and Seconds are components, not totals, so 26 hours prints "1d 02:00:00".
        if (ts.Days > 0)
        {
            return string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
        }

        return string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
    }

    //把时间转换为cd
    public static string FormatCountDown(DateTime dt)
    {
        TimeSpan ts = GetCountDown(dt);
        return FormatTime(ts);
    }
    #endregion

    //获取dt距今的cd时间
    public static TimeSpan GetCountDown(DateTime dt)
    {
        // Stays positive while dt is ahead of the UTC+8 server DateTime.
        TimeSpan ts = dt - GetServerDateTime();
        return ts;
    }

    public static int GetCDSeconds(DateTime dt)
    {
        return (int)GetCountDown(dt).TotalSeconds;
    }
}
