using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ElleLix.HistClient.Database;

namespace TrendHost
{
    /// <summary>
    /// The samples the host serves: a CSV file with the history columns aaT, aaN, aaDV, aaSV, aaQ,
    /// aaIQ, aaQD, aaP, aaS. aaT is an offset from the time the file is read ([-]d.hh:mm), so the
    /// samples always end "now"; an empty aaSV is a null sample. Beside it, limits.csv holds the tags'
    /// limits (aaN, Limit, Value) and events.csv their alarms and events (the alarm columns the chart
    /// reads, EventTimeUtc again an offset from now).
    /// </summary>
    public sealed class SampleData
    {
        private readonly DataTable m_rows;
        private readonly DataTable m_events = new DataTable("Events");
        private readonly List<string[]> m_limits = new List<string[]>();

        public SampleData(string path)
        {
            DateTime now = DateTime.UtcNow;
            m_rows = new DataTable("Samples");
            m_rows.Columns.Add("aaT", typeof(DateTime));
            m_rows.Columns.Add("aaN", typeof(string));
            m_rows.Columns.Add("aaDV", typeof(object));
            m_rows.Columns.Add("aaSV", typeof(object));
            m_rows.Columns.Add("aaQ", typeof(int));
            m_rows.Columns.Add("aaIQ", typeof(byte));
            m_rows.Columns.Add("aaQD", typeof(int));
            m_rows.Columns.Add("aaP", typeof(int));
            m_rows.Columns.Add("aaS", typeof(int));
            string[] lines = File.ReadAllLines(path);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] f = lines[i].Split(',');
                if (f.Length < 9)
                {
                    continue;
                }
                m_rows.Rows.Add(now + TimeSpan.Parse(f[0], CultureInfo.InvariantCulture), f[1],
                    f[2].Length > 0 ? (object)double.Parse(f[2], CultureInfo.InvariantCulture) : DBNull.Value,
                    f[3].Length > 0 ? (object)f[3] : DBNull.Value,
                    int.Parse(f[4]), byte.Parse(f[5]), int.Parse(f[6]), int.Parse(f[7]), int.Parse(f[8]));
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            string limits = Path.Combine(folder, "limits.csv");
            if (File.Exists(limits))
            {
                foreach (string line in File.ReadAllLines(limits).Skip(1))
                {
                    m_limits.Add(line.Split(','));
                }
            }
            ReadEvents(Path.Combine(folder, "events.csv"), now);
        }

        /// <summary>The tag names in file order.</summary>
        public string[] TagNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (DataRow row in m_rows.Rows)
                {
                    if (!names.Contains((string)row["aaN"]))
                    {
                        names.Add((string)row["aaN"]);
                    }
                }
                return names.ToArray();
            }
        }

        /// <summary>Defines each tag on the server as an analog tag spanning its values.</summary>
        public void DefineTags(aaServer server)
        {
            foreach (string name in TagNames)
            {
                double min = double.MaxValue, max = double.MinValue;
                foreach (DataRow row in Rows(name))
                {
                    if (row["aaDV"] != DBNull.Value)
                    {
                        min = Math.Min(min, (double)row["aaDV"]);
                        max = Math.Max(max, (double)row["aaDV"]);
                    }
                }
                aaTag tag = server.DefineTag(name, aaTagType.Analog, string.Empty, Math.Floor(min), Math.Ceiling(max));
                foreach (string[] limit in m_limits.Where(l => l[0] == name))
                {
                    tag.SetLimit(limit[1], double.Parse(limit[2], CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>The alarms and events of the tags from start to end (UTC), in time order, as a history query returns them.</summary>
        public DataTable SelectEvents(IEnumerable<string> tagNames, DateTime start, DateTime end)
        {
            HashSet<string> names = new HashSet<string>(tagNames, StringComparer.OrdinalIgnoreCase);
            DataTable result = m_events.Clone();
            foreach (DataRow row in m_events.Select(string.Empty, "EventTimeUtc"))
            {
                DateTime when = (DateTime)row["EventTimeUtc"];
                if (when >= start && when <= end && names.Contains((string)row["Source_ProcessVariable"]))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        private void ReadEvents(string path, DateTime now)
        {
            foreach (string name in new[] { "Alarm_ID", "Type", "Alarm_Type", "Alarm_Condition", "Alarm_LimitString", "ValueString",
                "PreviousValueString", "Source_ProcessVariable", "Provider_NodeName", "User_Name", "User_Account", "Verifier_Name",
                "Verifier_Account", "Comment", "Namespace" })
            {
                m_events.Columns.Add(name, typeof(string));
            }
            m_events.Columns.Add("EventTimeUtc", typeof(DateTime));
            m_events.Columns.Add("Alarm_OriginationTime", typeof(DateTime));
            m_events.Columns.Add("Alarm_InAlarm", typeof(bool));
            foreach (string name in new[] { "Severity", "Priority", "alarm_durationms", "Alarm_DurationMs", "Alarm_UnAckDurationMs" })
            {
                m_events.Columns.Add(name, typeof(int));
            }
            if (!File.Exists(path))
            {
                return;
            }
            string[] lines = File.ReadAllLines(path);
            string[] header = lines[0].Split(',');
            foreach (string line in lines.Skip(1))
            {
                string[] f = line.Split(',');
                DataRow row = m_events.NewRow();
                for (int i = 0; i < header.Length && i < f.Length; i++)
                {
                    row[header[i]] = header[i] == "EventTimeUtc" ? (object)(now + TimeSpan.Parse(f[i], CultureInfo.InvariantCulture))
                        : Convert.ChangeType(f[i], m_events.Columns[header[i]].DataType, CultureInfo.InvariantCulture);
                }
                m_events.Rows.Add(row);
            }
        }

        /// <summary>
        /// The tag's samples from start to end (UTC), led by the last sample before start, as a
        /// historian returns the value in effect at the start; aaN is set to the given name.
        /// </summary>
        public DataTable Select(string tagName, string nameInResult, DateTime start, DateTime end)
        {
            DataTable result = m_rows.Clone();
            DataRow before = null;
            foreach (DataRow row in Rows(tagName))
            {
                DateTime when = (DateTime)row["aaT"];
                if (when < start)
                {
                    before = row;
                }
                else if (when <= end)
                {
                    if (before != null)
                    {
                        result.ImportRow(before);
                        before = null;
                    }
                    result.ImportRow(row);
                }
            }
            if (before != null)
            {
                result.ImportRow(before);
            }
            foreach (DataRow row in result.Rows)
            {
                row["aaN"] = nameInResult;
            }
            return result;
        }

        private IEnumerable<DataRow> Rows(string tagName)
        {
            foreach (DataRow row in m_rows.Rows)
            {
                if (string.Equals((string)row["aaN"], tagName, StringComparison.OrdinalIgnoreCase))
                {
                    yield return row;
                }
            }
        }
    }
}
