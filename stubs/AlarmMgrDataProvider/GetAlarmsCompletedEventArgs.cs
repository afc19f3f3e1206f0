// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the result of GetActiveAlarmsAsync: every alarm of the subscription (null when not subscribed).
using System;

namespace AlarmMgrDataProviderCOM
{
    public class GetAlarmsCompletedEventArgs : EventArgs
    {
        public AlarmRecord[] almRec { get; set; }
        public int percentQuery { get; set; }
    }
}
