using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.Logic.AlarmManager
{
   /// <summary>
   /// Reads and removes the hide rules of an alarm manager connection; without a connection there are none.
   /// </summary>
   public class DistributeAlarmManager : IDistributeAlarmManager
   {
      private readonly AlarmMgrDataProvider m_Provider;

      public DistributeAlarmManager(AlarmMgrDataProvider provider)
      {
         m_Provider = provider;
      }

      /// <summary>
      /// The rule at the index; false past the last one.
      /// </summary>
      public bool GetSupressedAlarmRecord(ref SupressAlarmRecord record, int index)
      {
         return m_Provider != null && m_Provider.GetSupressedAlarmRecord(ref record, index);
      }

      public void UnSupressSupressedAlarm(int handle)
      {
         if (m_Provider != null)
            m_Provider.UnSupressSupressedAlarm(handle);
      }
   }
}
