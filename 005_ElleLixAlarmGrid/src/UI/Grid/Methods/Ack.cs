using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for acknowledging alarms, with the alarm-change transitions that
   /// take an alarm out of the live list.
   /// </summary>
   public class Ack
   {
      public Ack(IGridMgr gridMgr)
      {
      }

      /// <summary>
      /// The alarm returned to normal and was acknowledged.
      /// </summary>
      public int AA_ALARM_CLEARED_ACKED
      {
         get { return (int)AlarmRecordTransition.eAlarmDeleted; }
      }

      /// <summary>
      /// The alarm system took the alarm out of the list.
      /// </summary>
      public int AA_ALARM_STATUS_SYSTEM
      {
         get { return (int)AlarmRecordTransition.eAlarmPurged; }
      }
   }
}
