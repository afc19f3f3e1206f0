// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): completion of GetActiveAlarmsAsync.
namespace AlarmMgrDataProviderCOM
{
    public delegate void GetActiveAlarmsCompletedEventHandler(object sender, GetAlarmsCompletedEventArgs e);
}
