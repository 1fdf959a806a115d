/*
 * Date and time helpers over the real clock (DateTime.Now).
 * Dates are written as "yyyy/MM/dd HH:mm:ss" (invariant culture); StringToDateTime reads that back
 * and also what DateTime.ToString() writes on this machine, which the code stores under many keys.
 * Timers: SetTime(key) stores the start time under "TimeExtension." + key, a key of its own, so a
 * timer never overwrites an int flag kept under the same key (RedPack keeps both). GetTime(key,
 * seconds) is 0 once the wait has passed, or when no timer was set, and minus the seconds left
 * before that; DelateTimeKey drops the timer.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class TimeExtension
{
    /// <summary>
    /// Format of DateTimeToString.
    /// </summary>
    private const string m_dateFormat = "yyyy/MM/dd HH:mm:ss";

    /// <summary>
    /// Timer keys are kept apart from the caller's own keys.
    /// </summary>
    private const string m_timerKeyHead = "TimeExtension.";

    /// <summary>
    /// 今天的日期, e.g. "2024/3/9" (as GameView's daily reset writes it); used as a per-day key.
    /// </summary>
    public static string GetToday()
    {
        DateTime now = DateTime.Now;
        return now.Year + "/" + now.Month + "/" + now.Day;
    }

    /// <summary>
    /// 记录计时开始时间(现在)。
    /// </summary>
    public static void SetTime(string key)
    {
        PlayerPrefs.SetString(m_timerKeyHead + key, DateTimeToString(DateTime.Now));
    }

    /// <summary>
    /// 删除计时
    /// </summary>
    public static void DelateTimeKey(string key)
    {
        PlayerPrefs.DeleteKey(m_timerKeyHead + key);
    }

    /// <summary>
    /// Wait of seconds since SetTime(key): 0 once it has passed (or with no timer set), else minus
    /// the whole seconds still left, e.g. -45 with 45 s to go. A start time in the future (clock
    /// turned back) counts as just started.
    /// </summary>
    public static int GetTime(string key, int seconds)
    {
        string start = PlayerPrefs.GetString(m_timerKeyHead + key, "");
        if (start.IsNullOrEmpty())
        {
            return 0;
        }
        double passed = (DateTime.Now - StringToDateTime(start)).TotalSeconds;
        if (passed >= seconds)
        {
            return 0;
        }
        if (passed < 0)
        {
            passed = 0;
        }
        return -(int)Math.Ceiling(seconds - passed);
    }

    /// <summary>
    /// The same timer as GetTime (HelperPanel's voice-line cool-down): 0 once seconds have passed
    /// since SetTime(key) or with no timer, else minus the seconds left.
    /// </summary>
    public static int GetTime1(string key, int seconds)
    {
        return GetTime(key, seconds);
    }

    /// <summary>
    /// Whole seconds of a time span (truncated), kept within int.
    /// </summary>
    public static int GetCountSeconds(this TimeSpan span)
    {
        double seconds = Math.Truncate(span.TotalSeconds);
        if (seconds > int.MaxValue)
        {
            return int.MaxValue;
        }
        if (seconds < int.MinValue)
        {
            return int.MinValue;
        }
        return (int)seconds;
    }

    /// <summary>
    /// Seconds of a time span to the millisecond, e.g. 1.25 for 1250 ms (HelperPanel takes it
    /// modulo a cycle length in seconds).
    /// </summary>
    public static float Milliseconds(TimeSpan span)
    {
        return (float)(span.TotalMilliseconds / 1000.0);
    }

    public static string DateTimeToString(this DateTime time)
    {
        return time.ToString(m_dateFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads a stored date: DateTimeToString's form, then what DateTime.ToString() writes (this
    /// machine's culture). A missing or unreadable date counts as now, so no time has passed.
    /// </summary>
    public static DateTime StringToDateTime(this string str)
    {
        DateTime time;
        if (!str.IsNullOrEmpty())
        {
            string text = str.Trim();
            if (DateTime.TryParseExact(text, m_dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
        }
        Debug.LogWarning("TimeExtension: unreadable date \"" + str + "\", taken as now");
        return DateTime.Now;
    }

    /// <summary>
    /// 时长文字, e.g. 5400 → "1小时30分钟", 45 → "45秒", 3661 → "1小时1分钟1秒"; parts that are 0
    /// are left out, 0 (or less) gives "0秒".
    /// </summary>
    public static string SecondTransfrom(this int seconds)
    {
        if (seconds <= 0)
        {
            return "0秒";
        }
        int hour = seconds / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        string str = "";
        if (hour > 0)
        {
            str += hour + "小时";
        }
        if (minute > 0)
        {
            str += minute + "分钟";
        }
        if (second > 0)
        {
            str += second + "秒";
        }
        return str;
    }

    /// <summary>
    /// 倒计时文字: "mm:ss" under an hour, "hh:mm:ss" from an hour on; below 0 shows "00:00".
    /// </summary>
    public static string Second_TransFrom_Math(this int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int hour = seconds / 3600;
        int minute = seconds % 3600 / 60;
        int second = seconds % 60;
        if (hour > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        return string.Format("{0:D2}:{1:D2}", minute, second);
    }
}
