using ElleLix.HistClient.Util;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The time zone the grid shows times in, kept by its standard name (m_TimeZone, as the binary
   /// stream holds it) and given and taken by its display name (TimeZone, as the XML holds it);
   /// empty is the client's zone.
   /// </summary>
   public class TimeZone1
   {
      private readonly AlarmClient m_Grid;

      public TimeZone1(AlarmClient grid)
      {
         m_Grid = grid;
      }

      public string m_TimeZone { get; set; } = string.Empty;

      public string TimeZone
      {
         get
         {
            aaTimeZone zone = m_Grid.TimeFormatManager.GetTimeZone(new aaServers(), m_TimeZone);
            return zone == null ? string.Empty : zone.DisplayName;
         }
         set { m_Grid.SetTimeZone(string.IsNullOrEmpty(value) ? string.Empty : m_Grid.GetTimeZoneStandardName(value)); }
      }
   }
}
