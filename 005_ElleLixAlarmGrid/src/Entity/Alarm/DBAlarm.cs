namespace ElleLix.AlarmGrid.Entity.Alarm
{
   /// <summary>
   /// An alarm read from the alarm database or the historian.
   /// </summary>
   public class DBAlarm : Alarm
   {
   }
}
