using System;

namespace Core.Utils
{
    public static class TimeUtils
    {
        /// <summary>
        /// Epoch milliseconds as local time, to compare with DateTime.Now.
        /// </summary>
        public static DateTime GetDateTimeFromEpochTime(long epochTimeMills)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(epochTimeMills).LocalDateTime;
        }
    }
}
