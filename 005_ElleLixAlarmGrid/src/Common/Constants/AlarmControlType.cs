namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// What the grid shows; the values are the ClientMode numbers.
   /// </summary>
   public enum AlarmControlType
   {
      CurrentAlarms = 1,
      RecentAlarmsAndEvents = 2,
      HistoricalAlarms = 3,
      HistoricalEvents = 4,
      HistoricalAlarmsAndEvents = 5
   }
}
