namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Client modes whose alarms come from the alarm manager (distributed alarms).
   /// </summary>
   public enum AlarmClientMode
   {
      RealtimeWithHistInterface = 1,
      Repository = 2
   }
}
