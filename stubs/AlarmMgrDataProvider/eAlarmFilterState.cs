// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): which shelve state a subscription shows: FILTER_NONE shows unshelved alarms only, FILTER_SHELVED shelved ones only.
namespace AlarmMgrDataProviderCOM
{
    public enum eAlarmFilterState
    {
        ALM_STATETYPE_FILTER_NONE = 0,
        ALM_STATETYPE_FILTER_SHELVED = 1
    }
}
