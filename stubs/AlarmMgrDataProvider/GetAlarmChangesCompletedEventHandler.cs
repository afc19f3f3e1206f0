// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): completion of GetAlarmChangesAsync.
namespace AlarmMgrDataProviderCOM
{
    public delegate void GetAlarmChangesCompletedEventHandler(object sender, GetAlarmChangesCompletedEventArgs e);
}
