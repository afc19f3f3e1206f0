namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Which alarms a shelve applies to.
   /// </summary>
   public enum AlarmShelveType
   {
      ShelveNone,
      ShelveAll,
      ShelveVisible,
      ShelveSelected,
      ShelveSelectedGroup,
      ShelveSelectedTags,
      ShelveSelectedPriorites,
      ShelveSelectedSeverities
   }
}
