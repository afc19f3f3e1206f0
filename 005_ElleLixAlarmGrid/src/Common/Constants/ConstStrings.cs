namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Constant String
   /// </summary>
   public class ConstStrings
   {
      #region Column_Name
      /// <summary>
      /// const string HistoryBlockDataBase 
      /// </summary>
      public const string HistoryBlockDataBase = "Runtime";

      /// <summary>
      /// const string TIME_LCT
      /// </summary>
      public const string TIME_LCT = "TimeLCT";

      /// <summary>
      /// const string TIME_OAT
      /// </summary>
      public const string TIME_OAT = "TimeOAT";

      /// <summary>
      /// const string TIME_LCTOAT
      /// </summary>
      public const string TIME_LCTOAT = "TimeLCTOAT";

      /// <summary>
      /// const string State
      /// </summary>
      public const string STATE = "State";

      /// <summary>
      /// const string Type
      /// </summary>
      public const string TYPE = "Type";

      /// <summary>
      /// const string Class
      /// </summary>
      public const string CLASS = "Class";

      /// <summary>
      /// const string Priority
      /// </summary>
      public const string PRIORITY = "Priority";

      /// <summary>
      /// const string Name
      /// </summary>
      public const string NAME = "Name";

      /// <summary>
      /// const string Node
      /// </summary>
      public const string NODE = "Node";

      /// <summary>
      /// const string Group
      /// </summary>
      public const string GROUP = "Group";

      /// <summary>
      /// const string Provider
      /// </summary>
      public const string PROVIDER = "Provider";

      /// <summary>
      /// const string Value
      /// </summary>
      public const string VALUE = "Value";

      /// <summary>
      /// const string Limit
      /// </summary>
      public const string LIMIT = "Limit";

      /// <summary>
      /// const string Operator
      /// </summary>
      public const string OPERATOR = "Operator";

      /// <summary>
      /// const string OperatorFullName
      /// </summary>
      public const string OPERATOR_FULLNAME = "OperatorFullName";

      /// <summary>
      /// const string OperatorNode
      /// </summary>
      public const string OPERATOR_NODE = "OperatorNode";

      /// <summary>
      /// const string OperatorDomain
      /// </summary>
      public const string OPERATOR_DOMAIN = "OperatorDomain";

      /// <summary>
      /// const string TagComment
      /// </summary>
      public const string TAGCOMMENT = "TagComment";

      /// <summary>
      /// const string AlarmComment
      /// </summary>
      public const string ALARMCOMMENT = "AlarmComment";

      /// <summary>
      /// const string User1
      /// </summary>
      public const string USER1 = "User1";

      /// <summary>
      /// const string User2
      /// </summary>
      public const string USER2 = "User2";

      /// <summary>
      /// const string User3
      /// </summary>
      public const string USER3 = "User3";

      /// <summary>
      /// const string UnAckDuration
      /// </summary>
      public const string UNACKDURATION = "UnAckDuration";

      /// <summary>
      /// const string AlarmDuration
      /// </summary>
      public const string ALARMDURATION = "AlarmDuration";

      /// <summary>
      /// const string UTCTime
      /// </summary>
      public const string UTCTIME = "UTCTime";

      /// <summary>
      /// UTC Milliseconds 
      /// </summary>
      public const string MILLISEC = "MilliSec";

      /// <summary>
      /// const string CurrentValue
      /// </summary>
      public const string CURRENTVALUE = "CurrentValue";

      /// <summary>
      /// const string Quality
      /// </summary>
      public const string QUALITY = "Quality";

      /// <summary>
      /// const string AlarmID
      /// </summary>
      public const string ALARMID = "AlarmID";

      /// <summary>
      /// const string InAlarm
      /// </summary>
      public const string INALARM = "InAlarm";

      /// <summary>
      /// const string AckState
      /// </summary>
      public const string ACKSTATE = "AckState";

      /// <summary>
      /// const string StateBak
      /// </summary>
      public const string STATEBAK = "StateBak";

      /// <summary>
      /// const string TypeBak
      /// </summary>
      public const string TYPEBAK = "TypeBak";

      /// <summary>
      /// const string ClassBak
      /// </summary>
      public const string CLASSBAK = "ClassBak";

      /// <summary>
      /// const string TagCommentBak
      /// </summary>
      public const string TAGCOMMENTBAK = "TagCommentBak";

      /// <summary>
      /// const string AlarmCommentBak
      /// </summary>
      public const string ALARMCOMMENTBAK = "AlarmCommentBak";

      /// <summary>
      /// const string UNACK_RTN
      /// </summary>
      public const string UNACK_RTN = "UNACK_RTN";

      /// <summary>
      /// const string ACK_RTN 
      /// </summary>
      public const string ACK_RTN = "ACK_RTN";

      /// <summary>
      /// const string UNACK_ALM
      /// </summary>
      public const string UNACK_ALM = "UNACK_ALM";

      /// <summary>
      /// const string ACK_ALM
      /// </summary>
      public const string ACK_ALM = "ACK_ALM";

      /// <summary>
      /// const string UNACK
      /// </summary>
      public const string UNACK = "UNACK";

      /// <summary>
      /// const string ACK
      /// </summary>
      public const string ACK = "ACK";

      /// <summary>
      /// const string ALL_UNACK_Records
      /// </summary>
      public const string ALL_UNACK_RECORDS = "All_UNACK_Records";

      /// <summary>
      /// const string ALL_ACK_Records 
      /// </summary>
      public const string ALL_ACK_RECORDS = "All_ACK_Records";

      /// <summary>
      /// const string ALL_ALM_Records 
      /// </summary>
      public const string ALL_ALM_RECORDS = "All_ALM_Records";

      /// <summary>
      /// const string ALL_RTN_Records 
      /// </summary>
      public const string ALL_RTN_RECORDS = "All_RTN_Records";

      /// <summary>
      /// const string Std ACK 
      /// </summary>
      public const string STD_ACK = "Std ACK - ";

      /// <summary>
      /// const string Signed ACK 
      /// </summary>
      public const string SIGNED_ACK = "Signed ACK - ";
      /// <summary>
      /// const string Shelve ack
      /// </summary>
      public const string SHELVE_ACK = "SHELVE_ACK";

      /// <summary>
      /// const string Shelve unack
      /// </summary>
      public const string SHELVE_UNACK = "SHELVE_UNACK";

      /// <summary>
      /// const string Shelve ack rtn
      /// </summary>
      public const string SHELVE_ACK_RTN = "SHELVE_ACK_RTN";

      /// <summary>
      /// const string Shelve unack rtn
      /// </summary>
      public const string SHELVE_UNACK_RTN = "SHELVE_UNACK_RTN";
      #endregion

      #region GridColumn Name Constant for query history sql
      /// <summary>
      /// const string Type
      /// </summary>
      public const string Type = "Type";
      /// <summary>
      /// const string Provider_NodeName
      /// </summary>
      public const string Provider_NodeName = "Provider_NodeName";
      /// <summary>
      /// const string Provider_System
      /// </summary>
      public const string Provider_System = "Provider_System";

      /// <summary>
      /// const string Provider_ApplicationName
      /// </summary>
      public const string Provider_ApplicationName = "Provider_ApplicationName";

      /// <summary>
      /// const string Provider_SystemVersion
      /// </summary>
      public const string Provider_SystemVersion = "Provider_SystemVersion";

      /// <summary>
      /// const string Provider_InstanceName
      /// </summary>
      public const string Provider_InstanceName = "Provider_InstanceName";

      /// <summary>
      /// const string User_Account
      /// </summary>
      public const string User_Account = "User_Account";

      /// <summary>
      /// const string User_Name
      /// </summary>
      public const string User_Name = "User_Name";

      /// <summary>
      /// const string User_NodeName
      /// </summary>
      public const string User_NodeName = "User_NodeName";
      /// <summary>
      /// const string User_Agent
      /// </summary>
      public const string User_Agent = "User_Agent";

      /// <summary>
      /// const Verifier_Account
      /// </summary>
      public const string Verifier_Account = "Verifier_Account";

      /// <summary>
      /// const string Verifier_Name
      /// </summary>
      public const string Verifier_Name = "Verifier_Name";

      /// <summary>
      /// const string Verifier_NodeName
      /// </summary>
      public const string Verifier_NodeName = "Verifier_NodeName";

      /// <summary>
      /// const Verifier_Agent
      /// </summary>
      public const string Verifier_Agent = "Verifier_Agent";

      /// <summary>
      /// const string ValueString
      /// </summary>
      public const string ValueString = "ValueString";

      /// <summary>
      /// const string Source_ProcessVariable
      /// </summary>
      public const string Source_ProcessVariable = "Source_ProcessVariable";

      /// <summary>
      /// const string Source_Units
      /// </summary>
      public const string Source_Units = "Source_Units";
      /// <summary>
      /// const string Source_ConditionVariable
      /// </summary>
      public const string Source_ConditionVariable = "Source_ConditionVariable";

      /// <summary>
      /// const string Source_Object
      /// </summary>
      public const string Source_Object = "Source_Object";
      /// <summary>
      /// const string Source_HierarchicalObject
      /// </summary>
      public const string Source_HierarchicalObject = "Source_HierarchicalObject";

      /// <summary>
      /// const string Source_Area
      /// </summary>
      public const string Source_Area = "Source_Area";

      /// <summary>
      /// const string Source_HierarchicalArea
      /// </summary>
      public const string Source_HierarchicalArea = "Source_HierarchicalArea";

      /// <summary>
      /// const string Source_Engine
      /// </summary>
      public const string Source_Engine = "Source_Engine";

      /// <summary>
      /// const string Source_Platform
      /// </summary>
      public const string Source_Platform = "Source_Platform";

      /// <summary>
      /// const string SpanEvent_SpanID
      /// </summary>
      public const string SpanEvent_SpanID = "SpanEvent_SpanID";

      /// <summary>
      /// const string SpanEvent_SpanStartTimeUTC
      /// </summary>
      public const string SpanEvent_SpanStartTimeUTC = "SpanEvent_SpanStartTimeUTC";

      /// <summary>
      /// const string SpanEvent_Scope
      /// </summary>
      public const string SpanEvent_Scope = "SpanEvent_Scope";

      /// <summary>
      /// const string Event_State_BatchId
      /// </summary>
      public const string Event_State_BatchId = "Event_State_BatchId";

      /// <summary>
      /// const string Event_State_BatchStep
      /// </summary>
      public const string Event_State_BatchStep = "Event_State_BatchStep";

      /// <summary>
      /// const string Event_ValueString
      /// </summary>
      public const string Event_ValueString = "ValueString";

      /// <summary>
      /// const string Alarm_ID
      /// </summary>
      public const string Alarm_ID = "Alarm_ID";

      /// <summary>
      /// const string Alarm_State
      /// </summary>
      public const string Alarm_State = "Alarm_State";

      /// <summary>
      /// const string Alarm_Class
      /// </summary>
      public const string Alarm_Class = "Alarm_Class";

      /// <summary>
      /// const string Alarm_Type
      /// </summary>
      public const string Alarm_Type = "Alarm_Type";
      /// <summary>
      /// const string Alarm_InAlarm
      /// </summary>
      public const string Alarm_InAlarm = "Alarm_InAlarm";

      /// <summary>
      /// const string Alarm_Acknowledged
      /// </summary>
      public const string Alarm_Acknowledged = "Alarm_Acknowledged";

      /// <summary>
      /// const string Alarm_Condition
      /// </summary>
      public const string Alarm_Condition = "Alarm_Condition";

      /// <summary>
      /// const string Alarm_LimitString
      /// </summary>
      public const string Alarm_LimitString = "Alarm_LimitString";

      /// <summary>
      /// const string Alarm_UnAckDurationMs
      /// </summary>
      public const string Alarm_UnAckDurationMs = "Alarm_UnAckDurationMs";

      /// <summary>
      /// const string Alarm_DurationMs
      /// </summary>
      public const string Alarm_DurationMs = "Alarm_DurationMs";

      /// <summary>
      /// const string Alarm_IsSilenced
      /// </summary>
      public const string Alarm_IsSilenced = "Alarm_IsSilenced";

      /// <summary>
      /// const string Alarm_IsShelved
      /// </summary>
      public const string Alarm_IsShelved = "Alarm_IsShelved";

      /// <summary>
      /// const string Alarm_ShelveStartTime
      /// </summary>
      public const string Alarm_ShelveStartTime = "Alarm_ShelveStartTime";

      /// <summary>
      /// const string Alarm_ShelveDurationMs
      /// </summary>
      public const string Alarm_ShelveDurationMs = "Alarm_ShelveDurationMs";

      /// <summary>
      /// const string ShelveDuration
      /// </summary>
      public const string ShelveDuration = "ShelveDuration";

      /// <summary>
      /// const string Alarm_ShelveReason
      /// </summary>
      public const string Alarm_ShelveReason = "Alarm_ShelveReason";

      /// <summary>
      /// const string Alarm_OriginationTime
      /// </summary>
      public const string Alarm_OriginationTime = "Alarm_OriginationTime";

      /// <summary>
      /// const string Alarm_TagType
      /// </summary>
      public const string Alarm_TagType = "Alarm_TagType";

      /// <summary>
      /// const string Severity
      /// </summary>
      public const string Severity = "Severity";

      /// <summary>
      /// const string Comment
      /// </summary>
      public const string Comment = "Comment";

      /// <summary>
      /// const string EventTime
      /// </summary>
      public const string EventTime = "EventTime";

      /// <summary>
      /// const string InTouchType
      /// </summary>
      public const string IntouchType = "InTouchType";

      /// <summary>
      /// const string ID
      /// </summary>
      public const string ID = "ID";

      /// <summary>
      /// const string ReceivedTime
      /// </summary>
      public const string ReceivedTime = "ReceivedTime";

      /// <summary>
      /// const string IsAlarm
      /// </summary>
      public const string IsAlarm = "IsAlarm";

      /// <summary>
      /// const string PreviousValueString
      /// </summary>
      public const string PreviousValueString = "PreviousValueString";

      /// <summary>
      /// const string EventTimeUTCOffsetMins
      /// </summary>
      public const string EventTimeUTCOffsetMins = "EventTimeUTCOffsetMins";

      #endregion
      /// <summary>
      /// Name of file instancemap.dat 
      /// </summary>
      public const string InstanceMapFileName = "InstancesMap.dat";

		/// <summary>
		/// Name of the product that we use to create the Folder under Program Data to 
		/// store the InstanceMap and the user created queryfilter
		/// </summary>
		public const string GalletoName = "Galleto";

      /// <summary>
      /// Name of the User created queryfilter file
      /// </summary>
		public const string UserQueryfilterXMLName = "UserQueryFilter_001.xml";

      /// <summary>
      /// Default path for saving definitions
      /// </summary>
      public const string SaveDefinitionDefaultPath = "%localappdata%\\Galleto";
   }
}
