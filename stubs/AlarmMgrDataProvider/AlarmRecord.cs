// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): one alarm or event as the provider
// hands it out. ar_Time is the last change time, ar_OriginationTime the time the alarm started; the state is
// UNACK_ALM, ACK_ALM, UNACK_RTN or ACK_RTN, prefixed SHELVE_ (without _ALM) while shelved; events keep the state
// the alarm file gives them.
using System;

namespace AlarmMgrDataProviderCOM
{
    public class AlarmRecord
    {
        public int ar_AlarmID { get; set; }
        public int ar_AlmSelected { get; set; }
        public int ar_Transition { get; set; }
        public DateTime ar_Time { get; set; }
        public DateTime ar_OriginationTime { get; set; }
        public string ar_Type { get; set; } = "";
        public string ar_Class { get; set; } = "";
        public string ar_State { get; set; } = "";
        public int ar_Priority { get; set; }
        public string ar_Node { get; set; } = "";
        public string ar_Provider { get; set; } = "";
        public string ar_Group { get; set; } = "";
        public string ar_Name { get; set; } = "";
        public string ar_Value { get; set; } = "";
        public string ar_Limit { get; set; } = "";
        public string ar_TagComment { get; set; } = "";
        public string ar_AlarmComment { get; set; } = "";
        public decimal ar_User1 { get; set; }
        public decimal ar_User2 { get; set; }
        public string ar_User3 { get; set; } = "";
        public DateTime ar_AckTime { get; set; }
        public string ar_AckComment { get; set; } = "";
        public string ar_Operator { get; set; } = "";
        public string ar_OperatorFullName { get; set; } = "";
        public string ar_OperatorDomain { get; set; } = "";
        public string ar_OperatorNode { get; set; } = "";
        public DateTime ar_ShelveStartTime { get; set; }
        public DateTime ar_ShelveEndTime { get; set; }
        public string ar_ShelveReason { get; set; } = "";

        internal bool IsEvent => string.Equals(ar_Class, "EVENT", StringComparison.OrdinalIgnoreCase);
        internal bool Acked;
        internal bool InAlarm;
        internal bool Shelved;
        // The alarm file element this record was read from; a changed element replaces the record.
        internal string Source;

        internal void SetStateFromText(string state)
        {
            ar_State = state;
            Acked = state.StartsWith("ACK", StringComparison.OrdinalIgnoreCase);
            InAlarm = !state.EndsWith("_RTN", StringComparison.OrdinalIgnoreCase);
        }

        internal void UpdateState()
        {
            if (IsEvent)
                return;
            string ack = Acked ? "ACK" : "UNACK";
            ar_State = Shelved ? "SHELVE_" + ack + (InAlarm ? "" : "_RTN") : ack + (InAlarm ? "_ALM" : "_RTN");
        }

        // What a later read compares to see whether the record changed.
        internal string Signature => ar_State + "|" + ar_Time.Ticks + "|" + ar_AckTime.Ticks + "|" + ar_AckComment + "|" + ar_ShelveEndTime.Ticks + "|" + ar_AlmSelected + "|" + Source;

        internal AlarmRecord Copy(AlarmRecordTransition transition)
        {
            AlarmRecord copy = (AlarmRecord)MemberwiseClone();
            copy.ar_Transition = (int)transition;
            return copy;
        }
    }
}
