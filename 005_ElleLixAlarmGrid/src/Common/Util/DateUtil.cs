using System;
using System.Globalization;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// Date and time helpers of the grid.
   /// </summary>
   public static class DateUtil
   {
      /// <summary>
      /// Converts a duration in milliseconds to "d hh:mm:ss.fff"; the day part is left out when it is 0.
      /// Text that is not a number is returned as it is.
      /// </summary>
      public static string ConvertMSToTimeFormat(this string ms)
      {
         double value;
         if (!double.TryParse(ms, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return ms;
         TimeSpan span = TimeSpan.FromMilliseconds(value);
         string time = string.Format("{0:00}:{1:00}:{2:00}.{3:000}", span.Hours, span.Minutes, span.Seconds, span.Milliseconds);
         return span.Days > 0 ? span.Days + " " + time : time;
      }

      /// <summary>
      /// Standard name of the local time zone.
      /// </summary>
      public static string GetCurrentTimeZone()
      {
         return TimeZoneInfo.Local.StandardName;
      }

      public static DateTime GetLocalCurrentTime()
      {
         return DateTime.Now;
      }

      public static DateTime GetUTCCurrentTime()
      {
         return DateTime.UtcNow;
      }

      /// <summary>
      /// Text shown in the status bar for a time zone display name such as "(UTC+01:00) Amsterdam":
      /// the offset part in brackets, or the whole name when it has none.
      /// </summary>
      public static string GetTimeZoneString(string displayName)
      {
         if (string.IsNullOrEmpty(displayName))
            return string.Empty;
         int end = displayName.IndexOf(')');
         if (displayName.StartsWith("(") && end > 0)
            return displayName.Substring(1, end - 1);
         return displayName;
      }

      /// <summary>
      /// True when both times fall on the same second.
      /// </summary>
      public static bool IsDateEqual(DateTime a, DateTime b)
      {
         return Math.Abs((a - b).TotalSeconds) < 1 && a.Second == b.Second;
      }
   }
}
