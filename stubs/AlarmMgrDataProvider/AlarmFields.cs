// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the value of an alarm column named in a
// filter or sort rule (grid names and the provider's own names such as DataValue, OperatorOAName, UserReal1), and
// how two values compare. Durations are milliseconds; an unknown column gives null.
using System;
using System.Globalization;

namespace AlarmMgrDataProviderCOM
{
    internal static class AlarmFields
    {
        internal static object Get(AlarmRecord a, string column)
        {
            switch (column.Trim().ToLowerInvariant())
            {
                case "alarmid": return a.ar_AlarmID;
                case "name": case "tagname": return a.ar_Name;
                case "group": return a.ar_Group;
                case "provider": return a.ar_Provider;
                case "node": return a.ar_Node;
                case "priority": return a.ar_Priority;
                case "state": return a.ar_State;
                case "type": return a.ar_Type;
                case "class": return a.ar_Class;
                case "value": case "datavalue": return a.ar_Value;
                case "limit": return a.ar_Limit;
                case "tagcomment": return a.ar_TagComment;
                case "alarmcomment": case "alarmoacomment": return a.ar_AlarmComment;
                case "operator": case "operatoroaname": return a.ar_Operator;
                case "operatorfullname": case "operatoroafullname": return a.ar_OperatorFullName;
                case "operatordomain": case "operatoroadomain": return a.ar_OperatorDomain;
                case "operatornode": case "operatoroanode": return a.ar_OperatorNode;
                case "user1": case "userreal1": return a.ar_User1;
                case "user2": return a.ar_User2;
                case "user3": return a.ar_User3;
                case "timelct": case "timelctoat": return a.ar_Time;
                case "timeoat": return a.ar_OriginationTime;
                case "alarmduration": return (long)((a.InAlarm ? DateTime.Now : a.ar_Time) - a.ar_OriginationTime).TotalMilliseconds;
                case "unackduration": return (long)((a.Acked ? a.ar_AckTime : DateTime.Now) - a.ar_OriginationTime).TotalMilliseconds;
                case "ackstate": return a.Acked ? "ACK" : "UNACK";
                case "inalarm": return a.InAlarm ? 1 : 0;
                case "selected": return a.ar_AlmSelected;
                default: return null;
            }
        }

        internal static int Compare(object x, object y, CultureInfo culture)
        {
            string sx = x as string;
            if (sx != null)
                return culture.CompareInfo.Compare(sx, (string)y, CompareOptions.IgnoreCase);
            return ((IComparable)x).CompareTo(y);
        }

        // Compares a column value with the text of a filter; text that doesn't parse as the column's type compares
        // as text.
        internal static int CompareToText(object value, string text, CultureInfo culture)
        {
            decimal number;
            DateTime time;
            TimeSpan span;
            if (value is DateTime && (DateTime.TryParse(text, culture, DateTimeStyles.None, out time) || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)))
                return ((DateTime)value).CompareTo(time);
            if (!(value is string) && !(value is DateTime))
            {
                decimal v = Convert.ToDecimal(value);
                if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                    return v.CompareTo(number);
                if (value is long && TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out span))
                    return v.CompareTo((decimal)span.TotalMilliseconds);
            }
            return culture.CompareInfo.Compare(Convert.ToString(value, culture), text, CompareOptions.IgnoreCase);
        }
    }
}
