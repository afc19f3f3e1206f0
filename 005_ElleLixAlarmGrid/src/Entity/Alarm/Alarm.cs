using System;

namespace ElleLix.AlarmGrid.Entity.Alarm
{
   /// <summary>
   /// One alarm or event record as the grid shows it: the fields of the alarm manager's records,
   /// of the alarm database rows and of the historian's events.
   /// </summary>
   public class Alarm
   {
      public string AckState { get; set; }
      public string AlarmComment { get; set; }
      /// <summary>
      /// When filled from an alarm manager record, AlarmDuration and UnAckDuration hold
      /// "hh:mm:ss.fff" texts.
      /// </summary>
      public string AlarmDuration { get; set; }
      public string AlarmID { get; set; }
      public string Alarm_Acknowledged { get; set; }
      public string Alarm_Condition { get; set; }
      public object Alarm_Duration { get; set; }
      public string Alarm_InAlarm { get; set; }
      public string Alarm_IsShelved { get; set; }
      public string Alarm_IsSilenced { get; set; }
      public string Alarm_LimitString { get; set; }
      /// <summary>
      /// Typed object. The alarm manager path stores a double of milliseconds here: shelve end
      /// minus shelve start.
      /// </summary>
      public object Alarm_ShelveDurationMs { get; set; }
      public string Alarm_ShelveReason { get; set; }
      public DateTime Alarm_ShelveStartTimeUTC { get; set; }
      public string Alarm_TagType { get; set; }
      public string Alarm_Type { get; set; }
      public string Alarm_UnAckDuration { get; set; }
      public string Class { get; set; }
      public string Comment { get; set; }
      public DateTime EventTime { get; set; }
      public int EventTimeUTCOffsetMins { get; set; }
      public object FormattedLastChangedTime { get; set; }
      public object FormattedOriginalAlarmTime { get; set; }
      public object FormattedTime { get; set; }
      public string Group { get; set; }
      public string ID { get; set; }
      /// <summary>
      /// From an alarm manager record, InAlarm is the text "1" or "0", and AckState is the name ACK
      /// or UNACK.
      /// </summary>
      public string InAlarm { get; set; }
      public string IntouchType { get; set; }
      public string IsAlarm { get; set; }
      public DateTime LastChangedTime { get; set; }
      public string Limit { get; set; }
      public string Node { get; set; }
      public string Operator { get; set; }
      public string OperatorDomain { get; set; }
      public string OperatorFullName { get; set; }
      public string OperatorNode { get; set; }
      public DateTime OriginalAlarmTime { get; set; }
      public string PreviousValueString { get; set; }
      public int Priority { get; set; }
      public string Provider { get; set; }
      public string Provider_ApplicationName { get; set; }
      public string Provider_InstanceNames { get; set; }
      public string Provider_System { get; set; }
      public string Provider_SystemVersion { get; set; }
      public DateTime ReceivedTime { get; set; }
      public string Severity { get; set; }
      public string ShelveDuration { get; set; }
      public string Source_ConditionVariable { get; set; }
      public string Source_Engine { get; set; }
      public string Source_HierarchicalArea { get; set; }
      public string Source_HierarchicalObject { get; set; }
      public string Source_Object { get; set; }
      public string Source_Platform { get; set; }
      public string Source_ProcessVariable { get; set; }
      public string Source_ProcessVariable_Units { get; set; }
      public string State { get; set; }
      public string TagComment { get; set; }
      public string TagName { get; set; }
      public DateTime Time { get; set; }
      public string Type { get; set; }
      /// <summary>
      /// From an alarm manager record this is Time converted to UTC.
      /// </summary>
      public DateTime UTCTime { get; set; }
      public string UnAckDuration { get; set; }
      public decimal User1 { get; set; }
      public decimal User2 { get; set; }
      public string User3 { get; set; }
      public string User_Account { get; set; }
      public string User_Agent { get; set; }
      public string User_Name { get; set; }
      public string User_NodeName { get; set; }
      public string Value { get; set; }
      public string Verifier_Account { get; set; }
      public string Verifier_Agent { get; set; }
      public string Verifier_Name { get; set; }
      public string Verifier_NodeName { get; set; }
      /// <summary>
      /// The alarm manager path sets this to the same text as Value.
      /// </summary>
      public string m_Value { get; set; }
   }
}
