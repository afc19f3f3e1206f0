namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Data modes as the ClientMode property reports them.
   /// </summary>
   public enum ClientDataModeType
   {
      CurrentAlarms = 1,
      RecentAlarmsAndEvents = 2,
      HistoricalAlarms = 3,
      HistoricalEvents = 4,
      HistoricalAlarmsAndEvents = 5
   }
}
