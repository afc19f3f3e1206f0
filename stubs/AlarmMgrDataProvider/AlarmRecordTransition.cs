// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): what an alarm-change record reports. Deleted: the alarm was acknowledged after it returned, or left the
// alarm file. Purged: it left the subscription (query, shelve or hide).
namespace AlarmMgrDataProviderCOM
{
    public enum AlarmRecordTransition
    {
        eAlarmNew = 1,
        eAlarmChanged = 2,
        eAlarmDeleted = 3,
        eAlarmPurged = 4
    }
}
