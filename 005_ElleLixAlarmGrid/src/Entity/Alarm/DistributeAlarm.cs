namespace ElleLix.AlarmGrid.Entity.Alarm
{
   /// <summary>
   /// A live alarm from the alarm manager, with the current value and quality of its tag.
   /// </summary>
   public class DistributeAlarm : Alarm
   {
      public decimal CurrentValue { get; set; }
      public int Quality { get; set; }
   }
}
