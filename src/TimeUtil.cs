/*
 * Clock and countdown text: GetTimeStamp is the real clock as Unix time, GetSecondStrings shows a
 * number of seconds as "hh:mm:ss".
 */
using System;

public static class TimeUtil
{
    /// <summary>
    /// 当前时间戳 (Unix time): in seconds when bSecond is true, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool bSecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        if (bSecond)
        {
            return now.ToUnixTimeSeconds();
        }
        return now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// 秒数转 "hh:mm:ss", e.g. 3725 → "01:02:05"; hours go past 24 ("27:00:00"); below 0 shows
    /// "00:00:00".
    /// </summary>
    public static string GetSecondStrings(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hour = seconds / 3600;
        long minute = seconds % 3600 / 60;
        long second = seconds % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }
}
