using System;

namespace GameUtil
{
    /// <summary>
    /// Wall-clock helpers.
    /// </summary>
    public static class TimeUtils
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long GetCurrentUTSeconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
