using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.Logic.AlarmManager
{
   /// <summary>
   /// The hide rules kept by the alarm manager.
   /// </summary>
   public interface IDistributeAlarmManager
   {
      bool GetSupressedAlarmRecord(ref SupressAlarmRecord record, int index);
      void UnSupressSupressedAlarm(int handle);
   }
}
