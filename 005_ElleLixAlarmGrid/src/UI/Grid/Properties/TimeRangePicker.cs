using System;
using System.Globalization;
using ElleLix.HistClient.UI;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The time range of historical queries: start and end (as text in the UI culture), and the
   /// duration (an aaTimeRangeEnumeration value). A fixed duration (last 30 minutes, last hour …)
   /// or a user duration that follows the current time (DurationMS) sets the range to end now.
   /// </summary>
   public class TimeRangePicker : IDisposable
   {
      public TimeRangePicker(IGridMgr gridMgr, AlarmClient grid)
      {
         SetDuration((int)aaTimeRangeEnumeration.Hour1);
      }

      public string StartDate { get; set; }
      public string EndDate { get; set; }
      public string Format { get; set; } = string.Empty;
      public int TimeDuration { get; set; }

      /// <summary>
      /// Length of the range in milliseconds.
      /// </summary>
      public double m_DurationMS { get; set; }

      /// <summary>
      /// A duration given in milliseconds is a user (custom) range: it ends at EndDate.
      /// </summary>
      public double DurationMS
      {
         get { return m_DurationMS; }
         set
         {
            m_DurationMS = value;
            TimeDuration = (int)aaTimeRangeEnumeration.Custom;
            DateTime end;
            if (DateTime.TryParse(EndDate, CultureInfo.CurrentUICulture, DateTimeStyles.None, out end))
               StartDate = ToText(end.AddMilliseconds(-value));
         }
      }

      public void SetStartTime(object start)
      {
         StartDate = ToText(start);
      }

      public void SetEndTime(object end)
      {
         EndDate = ToText(end);
      }

      /// <summary>
      /// Sets the duration; a fixed one, or one that follows the current time, moves the range to end now.
      /// </summary>
      public void SetDuration(object duration)
      {
         TimeDuration = Convert.ToInt32(duration, CultureInfo.InvariantCulture);
         aaTimeRangeEnumeration kind = (aaTimeRangeEnumeration)TimeDuration;
         TimeSpan span = ElleLix.HistClient.UI.aaTimeRangePicker.TimeSpan(kind);
         if (span == TimeSpan.Zero && (kind == aaTimeRangeEnumeration.CUR_SPECIFIC || kind == aaTimeRangeEnumeration.aaTR_LastSysTimeRange) && m_DurationMS > 0)
            span = TimeSpan.FromMilliseconds(m_DurationMS);
         if (span == TimeSpan.Zero)
            return;
         DateTime end = DateTime.Now;
         EndDate = ToText(end);
         StartDate = ToText(end - span);
         m_DurationMS = span.TotalMilliseconds;
      }

      private static string ToText(object time)
      {
         if (time is DateTime)
            return ((DateTime)time).ToString(CultureInfo.CurrentUICulture);
         return Convert.ToString(time, CultureInfo.CurrentUICulture);
      }

      public TimeRangePicker Clone()
      {
         return (TimeRangePicker)MemberwiseClone();
      }

      public void Dispose()
      {
      }
   }
}
