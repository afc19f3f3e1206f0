// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): a hide (suppression) rule. AlarmProvider is written "\\node\provider" (node optional); empty fields
// match anything.
namespace AlarmMgrDataProviderCOM
{
    public class SupressAlarmRecord
    {
        public SupressType SupressAlarmType { get; set; }
        public int SupressedAlarmHandle { get; set; }
        public string AlarmProvider { get; set; } = "";
        public string AlarmGroup { get; set; } = "";
        public string AlarmName { get; set; } = "";
        public string AlarmClass { get; set; } = "";
        public string AlarmType { get; set; } = "";
        public int FromPriority { get; set; }
        public int ToPriority { get; set; }

        internal SupressAlarmRecord Copy()
        {
            return (SupressAlarmRecord)MemberwiseClone();
        }
    }
}
