// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): reads the alarm file, an XML file
// <Alarms><Alarm Id="1" Provider="..." Group="..." Name="..." Type="HiHi" Priority="100" State="UNACK_ALM"
// Time="2026-01-01T10:00:00" .../></Alarms> named by the environment variable ALARMMGR_ALARM_FILE.
// Attributes: Id, Node (empty: this machine), Provider, Group, Name, Type, Class (EVENT marks an event), Priority,
// State, Time, OriginTime, Value, Limit, TagComment, AlarmComment, User1, User2, User3, AckTime, AckComment,
// Operator, OperatorFullName, OperatorDomain, OperatorNode, ShelveEnd, ShelveReason. Times are local, invariant format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace AlarmMgrDataProviderCOM
{
    internal static class AlarmFile
    {
        internal const string Setting = "ALARMMGR_ALARM_FILE";

        internal static string Path => Environment.GetEnvironmentVariable(Setting);

        internal static DateTime LastWrite(string path)
        {
            return string.IsNullOrEmpty(path) || !File.Exists(path) ? DateTime.MinValue : File.GetLastWriteTimeUtc(path);
        }

        // No setting or no file gives an empty list. A file that can't be opened throws IOException.
        internal static List<AlarmRecord> Read(string path)
        {
            List<AlarmRecord> alarms = new List<AlarmRecord>();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return alarms;
            XDocument doc;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                doc = XDocument.Load(stream);
            foreach (XElement e in doc.Root.Elements("Alarm"))
            {
                DateTime time = Time(e, "Time", DateTime.Now);
                AlarmRecord alarm = new AlarmRecord
                {
                    ar_AlarmID = (int)e.Attribute("Id"),
                    ar_Node = Text(e, "Node", Environment.MachineName),
                    ar_Provider = Text(e, "Provider", ""),
                    ar_Group = Text(e, "Group", ""),
                    ar_Name = Text(e, "Name", ""),
                    ar_Type = Text(e, "Type", ""),
                    ar_Class = Text(e, "Class", "VALUE"),
                    ar_Priority = int.Parse(Text(e, "Priority", "1"), CultureInfo.InvariantCulture),
                    ar_Time = time,
                    ar_OriginationTime = Time(e, "OriginTime", time),
                    ar_Value = Text(e, "Value", ""),
                    ar_Limit = Text(e, "Limit", ""),
                    ar_TagComment = Text(e, "TagComment", ""),
                    ar_AlarmComment = Text(e, "AlarmComment", ""),
                    ar_User1 = decimal.Parse(Text(e, "User1", "0"), CultureInfo.InvariantCulture),
                    ar_User2 = decimal.Parse(Text(e, "User2", "0"), CultureInfo.InvariantCulture),
                    ar_User3 = Text(e, "User3", ""),
                    ar_AckTime = Time(e, "AckTime", DateTime.MinValue),
                    ar_AckComment = Text(e, "AckComment", ""),
                    ar_Operator = Text(e, "Operator", ""),
                    ar_OperatorFullName = Text(e, "OperatorFullName", ""),
                    ar_OperatorDomain = Text(e, "OperatorDomain", ""),
                    ar_OperatorNode = Text(e, "OperatorNode", ""),
                    ar_ShelveEndTime = Time(e, "ShelveEnd", DateTime.MinValue),
                    ar_ShelveReason = Text(e, "ShelveReason", ""),
                    Source = e.ToString()
                };
                alarm.SetStateFromText(Text(e, "State", "UNACK_ALM"));
                alarm.Shelved = alarm.ar_ShelveEndTime > DateTime.Now;
                alarm.UpdateState();
                alarms.Add(alarm);
            }
            return alarms;
        }

        private static string Text(XElement e, string name, string empty)
        {
            string value = (string)e.Attribute(name);
            return string.IsNullOrEmpty(value) ? empty : value;
        }

        private static DateTime Time(XElement e, string name, DateTime empty)
        {
            string value = Text(e, name, null);
            return value == null ? empty : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
        }
    }
}
