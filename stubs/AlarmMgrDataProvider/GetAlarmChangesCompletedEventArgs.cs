// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the result of GetAlarmChangesAsync: the alarms changed since the previous active-alarm or change call.
using System;

namespace AlarmMgrDataProviderCOM
{
    public class GetAlarmChangesCompletedEventArgs : EventArgs
    {
        public Exception Error { get; set; }
        public AlarmRecord[] almRec { get; set; }
        public int percentQuery { get; set; }
    }
}
