namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Which alarms an acknowledge applies to.
   /// </summary>
   public enum AlarmACKType
   {
      AckNone,
      AckAll,
      AckVisible,
      AckSelected,
      AckGroup,
      AckSelectedGroup,
      AckSelectedTags,
      AckSelectedPriorites
   }
}
