// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): which alarms a subscription asks for.
namespace AlarmMgrDataProviderCOM
{
    public enum eQueryType
    {
        ALM_CURRENT_ALARMS_QUERY = 1,
        ALM_EVENT_QUERY = 2
    }
}
