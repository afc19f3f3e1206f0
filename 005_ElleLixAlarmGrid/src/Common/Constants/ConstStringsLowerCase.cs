namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// String Start with Lower Case
   /// </summary>
   public class ConstStringsLowerCase
   {

      #region Column_Name
      /// <summary>
      /// const string TIME_LCT
      /// </summary>
      public const string TIME_LCT = "timelct";

      /// <summary>
      /// const string TIME_OAT
      /// </summary>
      public const string TIME_OAT = "timeoat";

      /// <summary>
      /// const string TIME_LCTOAT
      /// </summary>
      public const string TIME_LCTOAT = "timelctoat";

      /// <summary>
      /// const string State
      /// </summary>
      public const string STATE = "state";

      /// <summary>
      /// const string Type
      /// </summary>
      public const string TYPE = "type";

      /// <summary>
      /// const string Class
      /// </summary>
      public const string CLASS = "class";

      /// <summary>
      /// const string Priority
      /// </summary>
      public const string PRIORITY = "priority";

      /// <summary>
      /// const string Name
      /// </summary>
      public const string NAME = "name";

      /// <summary>
      /// const string Node
      /// </summary>
      public const string NODE = "node";

      /// <summary>
      /// const string Group
      /// </summary>
      public const string GROUP = "group";

      /// <summary>
      /// const string Provider
      /// </summary>
      public const string PROVIDER = "provider";

      /// <summary>
      /// const string Value
      /// </summary>
      public const string VALUE = "value";

      /// <summary>
      /// const string Limit
      /// </summary>
      public const string LIMIT = "limit";

      /// <summary>
      /// const string Operator
      /// </summary>
      public const string OPERATOR = "operator";

      /// <summary>
      /// const string OperatorFullName
      /// </summary>
      public const string OPERATOR_FULLNAME = "operatorfullname";

      /// <summary>
      /// const string OperatorNode
      /// </summary>
      public const string OPERATOR_NODE = "operatornode";

      /// <summary>
      /// const string OperatorDomain
      /// </summary>
      public const string OPERATOR_DOMAIN = "operatordomain";

      /// <summary>
      /// const string TagComment
      /// </summary>
      public const string TAGCOMMENT = "tagcomment";

      /// <summary>
      /// const string AlarmComment
      /// </summary>
      public const string ALARMCOMMENT = "alarmcomment";

      /// <summary>
      /// const string User1
      /// </summary>
      public const string USER1 = "user1";

      /// <summary>
      /// const string User2
      /// </summary>
      public const string USER2 = "user2";

      /// <summary>
      /// const string User3
      /// </summary>
      public const string USER3 = "user3";

      /// <summary>
      /// const string UnAckDuration
      /// </summary>
      public const string UNACKDURATION = "unackduration";

      /// <summary>
      /// const string AlarmDuration
      /// </summary>
      public const string ALARMDURATION = "alarmduration";

      /// <summary>
      /// const string UTCTime
      /// </summary>
      public const string UTCTIME = "utctime";

      /// <summary>
      /// const string CurrentValue
      /// </summary>
      public const string CURRENTVALUE = "currentvalue";

      /// <summary>
      /// const string Quality
      /// </summary>
      public const string QUALITY = "quality";

      /// <summary>
      /// const string AlarmID
      /// </summary>
      public const string ALARMID = "alarmid";

      /// <summary>
      /// const string InAlarm
      /// </summary>
      public const string INALARM = "inalarm";

      /// <summary>
      /// const string AckState
      /// </summary>
      public const string ACKSTATE = "ackstate";

      /// <summary>
      /// const string StateBak
      /// </summary>
      public const string STATEBAK = "statebak";

      /// <summary>
      /// const string TypeBak
      /// </summary>
      public const string TYPEBAK = "typebak";

      /// <summary>
      /// const string ClassBak
      /// </summary>
      public const string CLASSBAK = "classbak";

      /// <summary>
      /// const string TagCommentBak
      /// </summary>
      public const string TAGCOMMENTBAK = "tagcommentbak";

      /// <summary>
      /// const string AlarmCommentBak
      /// </summary>
      public const string ALARMCOMMENTBAK = "alarmcommentbak";

      /// <summary>
      /// const string UNACK_RTN
      /// </summary>
      public const string UNACK_RTN = "unack_rtn";

      /// <summary>
      /// const string ACK_RTN 
      /// </summary>
      public const string ACK_RTN = "ack_rtn";

      /// <summary>
      /// const string UNACK_ALM
      /// </summary>
      public const string UNACK_ALM = "unack_alm";

      /// <summary>
      /// const string ACK_ALM
      /// </summary>
      public const string ACK_ALM = "ack_alm";

      /// <summary>
      /// const string UNACK
      /// </summary>
      public const string UNACK = "unack";

      /// <summary>
      /// const string ACK
      /// </summary>
      public const string ACK = "ack";

      /// <summary>
      /// const string Shelve ack
      /// </summary>
      public const string SHELVE_ACK = "shelve_ack";

      /// <summary>
      /// const string Shelve unack
      /// </summary>
      public const string SHELVE_UNACK = "shelve_unack";

      /// <summary>
      /// const string Shelve ack rtn
      /// </summary>
      public const string SHELVE_ACK_RTN = "shelve_ack_rtn";

      /// <summary>
      /// const string Shelve unack rtn
      /// </summary>
      public const string SHELVE_UNACK_RTN = "shelve_unack_rtn";

      /// <summary>
      /// const string ALL_UNACK_Records
      /// </summary>
      public const string ALL_UNACK_RECORDS = "all_unack_records";

      /// <summary>
      /// const string ALL_ACK_Records 
      /// </summary>
      public const string ALL_ACK_RECORDS = "all_ack_records";

      /// <summary>
      /// const string ALL_ALM_Records 
      /// </summary>
      public const string ALL_ALM_RECORDS = "all_alm_records";

      /// <summary>
      /// const string ALL_RTN_Records 
      /// </summary>
      public const string ALL_RTN_RECORDS = "all_rtn_records";

      /// <summary>
      /// const string ALARM
      /// </summary>
      public const string ALARM = "alarm";

      /// <summary>
      /// const string Event
      /// </summary>
      public const string EVENT = "event";
      #endregion

   }
}
