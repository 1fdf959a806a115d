/*
 * Engine clock: the local system time in whole seconds, which TimerManager compares to fire its
 * countdowns.
 */
using System;

namespace Engine
{
    public static class SystemManager
    {
        /// <summary>
        /// 本地系统时间(秒): seconds of the machine clock (DateTime.Now) since 1970-01-01, as an int.
        /// </summary>
        public static int GetLocSystemTime()
        {
            TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            return (int)span.TotalSeconds;
        }
    }
}
