// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the kind of a hide (suppression) rule. SUPRESS_TYPE_ALARM hides one alarm (provider, group, name, type).
namespace AlarmMgrDataProviderCOM
{
    public enum SupressType
    {
        SUPRESS_TYPE_ALARM = 0,
        SUPRESS_TYPE_GROUP = 1,
        SUPRESS_TYPE_TAG = 2,
        SUPRESS_TYPE_PRIORITY = 3
    }
}
