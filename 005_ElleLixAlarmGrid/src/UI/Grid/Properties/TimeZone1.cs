namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The time zone the grid shows times in, by its standard name; empty is the client's zone.
   /// </summary>
   public class TimeZone1
   {
      public TimeZone1(AlarmClient grid)
      {
      }

      public string m_TimeZone { get; set; } = string.Empty;

      public string TimeZone
      {
         get { return m_TimeZone; }
         set { m_TimeZone = value; }
      }
   }
}
