using System;
using System.Linq;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Plain mutable holder with public fields and no validation, so callers keep the rules
    /// themselves. Nothing ties endTime to startTime or alarm_durationms to their difference. A new
    /// instance has both times at DateTime.MinValue, numbers at 0 and ValueString, EndValueString,
    /// eventID and Type null, while Alarm_Type, Limit_String and Alarm_Condition start empty;
    /// readers must handle both null and empty. yValue starts at 0, not NaN, so anchor-tag
    /// placement needs NaN assigned explicitly. alarm_durationms is an int, so it holds at most
    /// 2,147,483,647 ms, about 24.8 days. Being a class, one instance shared between lists sees
    /// every field change.
    /// </summary>
    public class Alarm
    {
        /// <summary>
        /// The start time of the alarm.
        /// </summary>
        public DateTime startTime;

        /// <summary>
        /// The end time of the alarm
        /// </summary>
        public DateTime endTime;

        /// <summary>
        /// The xvalue on the trend.  By default it should be the same as start time of the alarm.  For drawing purpose only
        /// </summary>
        public double xValue;

        /// <summary>
        /// The yvalue of the drawing of the alarm.  If the y value is Nan, then the alarm is going to be displayed along with the
        /// anchor tag. For alarm drawing purpose only
        /// </summary>
        public double yValue;

        /// <summary>
        /// The unique id for this alarm.  For equality checking
        /// </summary>
        public string eventID;

        /// <summary>
        /// The type of the event.  For availability display and alarm display purposes.
        /// </summary>
        public string Type;

        /// <summary>
        /// The Severity of the alarm
        /// </summary>
        public int serverity;

        /// <summary>
        /// The total duration of the alarm in millisecond.  It is mostly for display purpose
        /// </summary>
        public int alarm_durationms;

        /// <summary>
        /// The priority of the alarm
        /// </summary>
        public int Priority;

        /// <summary>
        /// The valuestring of this alarm.  This value string is extracted from the Historical Development it should contain.
        /// 
        /// "Alarm_ValueString", "Alarm Start TagValue",
        /// "last_Value_String", "Last Tag Value",
        /// "end_ValueString", "End Tag Value".  
        /// </summary>
        public string ValueString;

        /// <summary>
        /// The end value string of the alarm.
        /// </summary>
        public string EndValueString;

        /// <summary>
        /// The Alarm_Type of the alarm.
        /// </summary>
        public string Alarm_Type = "";

        /// <summary>
        /// The limitString of the alarm.
        /// </summary>
        public string Limit_String = "";

        /// <summary>
        /// The Alarm_Condition of the alarm
        /// </summary>
        public string Alarm_Condition = "";

    }

    /// <summary>
    /// This structure is a subset of the Historical development.  It is use to hold the transitional state of a regular tag.
    /// </summary>
    public class TagEvent
    {
        /// <summary>
        /// priority. pt.Alarm_Priority
        /// </summary>
        public int Priority = -1;
        
        /// <summary>
        /// user name. pt.User_Name
        /// </summary>
        public string User_Name="";
        
        /// <summary>
        /// user account.  pt.User_Account
        /// </summary>
        public string User_Account="";

        /// <summary>
        /// Verfier name. pt.Verifier_Name
        /// </summary>
        public string Verifier_Name="";
        
        /// <summary>
        /// verifier account. pt.Verifier_Account
        /// </summary>
        public string Verifier_Account="";
        
        /// <summary>
        /// Alarm Condition. pt.Alarm_Condition
        /// </summary>
        public string Alarm_Condition="";
        
        /// <summary>
        /// Alarm limit string pt.Alarm_LimitString
        /// </summary>
        public string Alarm_LimitString="";

        /// <summary>
        /// comment. pt.Comment
        /// </summary>
        public string Comment="";

        /// <summary>
        /// time of the event pt.EventTime
        /// </summary>
        public DateTime eventtime;
        
        /// <summary>
        /// event id pt.EventId
        /// </summary>
        public string eventID;
        
        /// <summary>
        /// type of the event pt.EventType
        /// </summary>
        public string Type;

        /// <summary>
        /// if this current transition belongs to any alarm.
        /// </summary>
        public bool isProcessed;

        /// <summary>
        ///  Should be derived from IoSubStatus
        /// </summary>
        public int serverity;

        /// <summary>
        /// The timespan of the alarm. Seconds.
        /// </summary>
        public int? alarm_durationms;
        /// <summary>
        /// The alarm type.  Should be derived from the Alarm_ID
        /// </summary>
        public string Alarm_Type;

        /// <summary>
        /// The value string of this alarm event.  Could be the alarm start/end/acknowlege
        /// Should be derived from the Alarm_AcknowStateValueString.
        /// </summary>
        public string ValueString;

        /// <summary>
        /// The previous valueString of this event  This is needed by the draw routine.
        /// </summary>
        public string PreviousValueString;

        /// <summary>
        /// Source_NodeName
        /// </summary>
        public string Provider_NodeName;
        /// <summary>
        /// The trend name of the event
        /// </summary>
        public string Source_ProcessVariable;
        /// <summary>
        /// alarm dutation milliseconds
        /// </summary>
        public int? Alarm_DurationMs;
        /// <summary>
        /// Alarm undknowleded duration in milliseconds
        /// </summary>
        public int? Alarm_UnAckDurationMs;
        /// <summary>
        /// Alarm origination time
        /// </summary>
        public DateTime? Alarm_OriginationTime;
        /// <summary>
        /// Alarm in alarm status
        /// </summary>
        public bool? Alarm_InAlarm;
        /// <summary>
        /// name space
        /// </summary>
        public string Namespace;
    }
}
