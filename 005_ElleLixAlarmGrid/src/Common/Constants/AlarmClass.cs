namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Record class: an alarm or an event.
   /// </summary>
   public enum AlarmClass
   {
      Alarm,
      Event
   }
}
