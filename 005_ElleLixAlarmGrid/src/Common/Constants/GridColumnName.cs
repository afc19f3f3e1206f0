namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Grid columns the code looks up by name.
   /// </summary>
   public enum GridColumnName
   {
      AlarmID,
      Priority,
      TimeLCT,
      InAlarm,
      AckState
   }
}
