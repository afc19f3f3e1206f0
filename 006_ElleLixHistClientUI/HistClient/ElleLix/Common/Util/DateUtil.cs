using System;

namespace ElleLix.Common.Util
{
    /// <summary>
    /// The current time, in the local zone or in UTC.
    /// </summary>
    public static class DateUtil
    {
        public static DateTime GetLocalCurrentTime()
        {
            return DateTime.Now;
        }

        public static DateTime GetUTCCurrentTime()
        {
            return DateTime.UtcNow;
        }
    }
}
