using System;
using System.Globalization;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.HistClient.Util;

namespace ElleLix.AlarmGrid.Common.Localization
{
   /// <summary>
   /// Formats the grid's times and converts them between UTC, the local zone and the time zone the
   /// grid shows (its selected zone, the local zone when none is selected).
   /// </summary>
   public class TimeFormatManager
   {
      private readonly AlarmClient m_Grid;

      public TimeFormatManager(AlarmClient grid)
      {
         m_Grid = grid;
      }

      /// <summary>
      /// The .NET default format: the UI culture's short date and long time.
      /// </summary>
      public static string GetDetaultNetFormat()
      {
         DateTimeFormatInfo format = CultureInfo.CurrentUICulture.DateTimeFormat;
         return format.ShortDatePattern + " " + format.LongTimePattern;
      }

      /// <summary>
      /// The format the grid shows times in.
      /// </summary>
      public string GetShowTimeFormat()
      {
         return string.IsNullOrEmpty(m_Grid.m_TimeFormat_Format) ? GetDetaultNetFormat() : m_Grid.m_TimeFormat_Format;
      }

      /// <summary>
      /// A time as shown: a local or UTC time in the shown zone; a time of no kind (read back from
      /// the grid's text) is taken as shown already.
      /// </summary>
      public object GetTimeString(DateTime t)
      {
         if (t.Kind != DateTimeKind.Unspecified)
            t = GetTimeByZone(t);
         return t.ToString(GetShowTimeFormat(), CultureInfo.CurrentUICulture);
      }

      private aaTimeZone ShownZone
      {
         get { return m_Grid.m_aaSelectedTimeZone ?? new aaServers().TimeZones.LocalTimeZone; }
      }

      /// <summary>
      /// A local time in the shown zone.
      /// </summary>
      public DateTime GetTimeByZone(DateTime t)
      {
         return ShownZone.FromUtc(t.ToUniversalTime());
      }

      /// <summary>
      /// A UTC time in the shown zone.
      /// </summary>
      public DateTime GetTimeFromUTCByZone(DateTime t)
      {
         return ShownZone.FromUtc(t);
      }

      /// <summary>
      /// A time of the shown zone in UTC.
      /// </summary>
      public DateTime GetUTCTimeFromLocal(DateTime t)
      {
         return ShownZone.ToUtc(t);
      }

      /// <summary>
      /// A time shown in oldZone, shown in newZone (blank names are the local zone).
      /// </summary>
      public DateTime GetNewTime(DateTime t, aaServers servers, string newZone, string oldZone)
      {
         aaTimeZone from = string.IsNullOrWhiteSpace(oldZone) ? servers.TimeZones.LocalTimeZone : GetTimeZone(servers, oldZone);
         aaTimeZone to = string.IsNullOrWhiteSpace(newZone) ? servers.TimeZones.LocalTimeZone : GetTimeZone(servers, newZone);
         if (from == null || to == null)
            return t;
         return to.FromUtc(from.ToUtc(t));
      }

      /// <summary>
      /// True for a blank zone (the local one) or a known zone name.
      /// </summary>
      public bool CheckTimeZone(aaServers servers, string zone)
      {
         return string.IsNullOrWhiteSpace(zone) || GetTimeZone(servers ?? new aaServers(), zone) != null;
      }

      /// <summary>
      /// The zone with the standard or registry name; the local zone for the system's standard name of
      /// the local zone (the client's zone) where no zone has that key; null when there is none.
      /// </summary>
      public aaTimeZone GetTimeZone(aaServers servers, string name)
      {
         foreach (aaTimeZone zone in servers.TimeZones)
         {
            if (string.Equals(zone.StandardName, name, StringComparison.OrdinalIgnoreCase)
               || string.Equals(zone.RegistryName, name, StringComparison.OrdinalIgnoreCase))
               return zone;
         }
         if (string.Equals(TimeZoneInfo.Local.StandardName, name, StringComparison.OrdinalIgnoreCase))
            return servers.TimeZones.LocalTimeZone;
         return null;
      }

      public aaTimeZone GetTimeZoneByDisplayName(aaServers servers, string displayName)
      {
         foreach (aaTimeZone zone in servers.TimeZones)
         {
            if (string.Equals(zone.DisplayName, displayName, StringComparison.OrdinalIgnoreCase))
               return zone;
         }
         return null;
      }
   }
}
