namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// How often the NewAlarm event fires.
   /// </summary>
   public enum NewAlarmEventMode
   {
      TrigerOnce,
      ContinueTiger
   }
}
