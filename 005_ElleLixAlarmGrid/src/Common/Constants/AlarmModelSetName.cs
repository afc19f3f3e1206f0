namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Alarm sets checked before an operator action.
   /// </summary>
   public enum AlarmModelSetName
   {
      UnackedAlarm,
      AnyShelvedAlarms,
      AnyUnshelvedAlarms,
      AnyHiddenAlarms
   }
}
