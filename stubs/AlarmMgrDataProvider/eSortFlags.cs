// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): default order of a subscription (by last change time) before a sort is set.
namespace AlarmMgrDataProviderCOM
{
    public enum eSortFlags
    {
        ALM_SORT_ASC = 0
    }
}
