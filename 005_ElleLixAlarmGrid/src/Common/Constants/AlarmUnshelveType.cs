namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Which alarms an unshelve applies to.
   /// </summary>
   public enum AlarmUnshelveType
   {
      UnshelveNone,
      UnshelveAll,
      UnshelveVisible,
      UnshelveSelected,
      UnshelveSelectedGroup,
      UnshelveSelectedTags,
      UnshelveSelectedPriorites,
      UnshelveSelectedSeverities
   }
}
