using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net;
using ElleLix.Diagnostics;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A historian server. The trend's container serves the samples; the server object keeps
    /// what the client asks of the server itself: the logon and its settings, the server clock,
    /// the tag definitions FillIn reads, and the annotations on the tags.
    /// </summary>
    public class aaServer : IServerInterface
    {
        /// <summary>The historian version these servers report, the one this client is built for.</summary>
        private static readonly Version s_reportedVersion = new Version(23, 1);

        /// <summary>Units that convert into each other, one dimension a row.</summary>
        private static readonly string[][] s_dimensions =
        {
            new[] { "m", "cm", "mm", "km", "in", "ft", "yd", "mi" },
            new[] { "kg", "g", "t", "lb", "oz" },
            new[] { "s", "ms", "min", "h", "d" },
            new[] { "°C", "°F", "K" },
            new[] { "Pa", "kPa", "MPa", "bar", "mbar", "psi", "atm" },
            new[] { "l", "m3", "gal", "ft3" },
            new[] { "l/s", "l/min", "m3/h", "gal/min" },
            new[] { "W", "kW", "MW", "hp" },
        };

        private readonly object m_lock = new object();
        private readonly Dictionary<string, aaTag> m_tags = new Dictionary<string, aaTag>(StringComparer.OrdinalIgnoreCase);
        private readonly DataTable m_annotations = CreateAnnotationTable();
        private readonly Dictionary<string, int> m_userKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private string m_name;
        private bool m_loggedOn;
        private DateTime m_serverTime;
        private DateTime m_serverTimeReadAt;
        private Version m_version = new Version(0, 0);
        private int m_nextAnnotationKey = 1;

        public aaServer(string name)
        {
            m_name = name;
            IntegratedSecurity = true;
            AutoConnect = true;
        }

        /// <summary>Raised by TriggerStateNotification.</summary>
        internal event ServerStateChangeDelegate StateChanged;

        internal bool AutoConnect { get; set; }

        internal bool IntegratedSecurity { get; set; }

        internal string UserName { get; set; }

        internal string Password { get; set; }

        public string Name
        {
            get { return m_name; }
            internal set { m_name = value; }
        }

        public string ServerName
        {
            get { return m_name; }
        }

        public virtual bool UseHttp
        {
            get { return false; }
        }

        public virtual string BaseURLAddress
        {
            get { return string.Empty; }
        }

        public bool LoggedOn
        {
            get { lock (m_lock) return m_loggedOn; }
        }

        /// <summary>The last time read from the server, running on with the local clock while logged on.</summary>
        public DateTime ServerTime
        {
            get { lock (m_lock) return m_loggedOn ? m_serverTime + (DateTime.UtcNow - m_serverTimeReadAt) : m_serverTime; }
        }

        /// <summary>0.0 until the first logon.</summary>
        public Version ServerVersion
        {
            get { lock (m_lock) return m_version; }
        }

        public bool IsVersion9OrHigher
        {
            get { return ServerVersion.Major >= 9; }
        }

        public bool IsVersion10Pt2OrHigher
        {
            get { return ServerVersion >= new Version(10, 2); }
        }

        public aaInterpolationType InterpolationTypeInteger
        {
            get { return aaInterpolationType.Stairstep; }
        }

        public aaInterpolationType InterpolationTypeReal
        {
            get { return aaInterpolationType.Line; }
        }

        /// <summary>The server keeps alarms and events with its history; it says so once logged on.</summary>
        public bool EventBlockStorageStatus
        {
            get { return LoggedOn; }
        }

        /// <summary>The host the logon reaches.</summary>
        protected virtual string HostName
        {
            get { return m_name; }
        }

        /// <summary>
        /// Logs on: the server's host must be found on the network, and a logon that is not a
        /// Windows (integrated) one needs a user name.
        /// </summary>
        public bool LogOn(out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(HostName))
                {
                    errorMessage = "No server name is given.";
                    return false;
                }
                if (!IntegratedSecurity && string.IsNullOrEmpty(UserName))
                {
                    errorMessage = string.Format("A user name is needed to log on to {0}.", m_name);
                    return false;
                }
                Dns.GetHostAddresses(HostName);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                Logger.LogWarning(string.Format("Logon to {0} failed: {1}", m_name, ex.Message));
                return false;
            }
            lock (m_lock)
            {
                m_loggedOn = true;
                m_version = s_reportedVersion;
                m_serverTime = m_serverTimeReadAt = DateTime.UtcNow;
            }
            return true;
        }

        public void LogonObeyingAutoConnect()
        {
            if (AutoConnect && !LoggedOn)
            {
                string errorMessage;
                LogOn(out errorMessage);
            }
        }

        public void Update()
        {
            lock (m_lock)
            {
                m_loggedOn = false;
            }
        }

        public void TriggerStateNotification()
        {
            ServerStateChangeDelegate handler = StateChanged;
            if (handler != null)
            {
                handler(this, new aaServerStateChangeArgs(LoggedOn ? aaServerState.Connected : aaServerState.Disconnected));
            }
        }

        /// <summary>Reads the server's clock, which is this machine's; the last time is kept when logged off.</summary>
        public void RefreshServerTime()
        {
            lock (m_lock)
            {
                if (m_loggedOn)
                {
                    m_serverTime = m_serverTimeReadAt = DateTime.UtcNow;
                }
            }
        }

        /// <summary>Sets the server time from the simulation clock.</summary>
        public void UpdateSimServerTime(DateTime simulatedTime)
        {
            lock (m_lock)
            {
                m_serverTime = simulatedTime;
                m_serverTimeReadAt = DateTime.UtcNow;
            }
        }

        /// <summary>Summary data exists for the summary tags this server defines.</summary>
        public bool SummaryDataAvailable(DateTime startTime, DateTime endTime, string tagName, int resolution)
        {
            aaTag tag = FindTag(tagName);
            if (tag == null || resolution <= 0 || endTime <= startTime)
            {
                return false;
            }
            aaTagType type = tag.TypeAsTagType;
            return type == aaTagType.Summary || type == aaTagType.aaAnalogSummary || type == aaTagType.aaStateSummary;
        }

        public int CompareTo(IServerBase other)
        {
            return (other == null) ? 1 : string.Compare(m_name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>No licence server is configured on these servers.</summary>
        public string GetLicenseServer()
        {
            return string.Empty;
        }

        public List<string> GetSameDimensionEnggUnits(string units)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(units))
            {
                return result;
            }
            foreach (string[] dimension in s_dimensions)
            {
                if (Array.FindIndex(dimension, u => string.Equals(u, units, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    result.AddRange(dimension);
                    return result;
                }
            }
            result.Add(units);
            return result;
        }

        /// <summary>
        /// Defines a tag on this server (for the program that serves its data); FillIn copies the
        /// definition. Limits can be added to the returned definition with SetLimit.
        /// </summary>
        public aaTag DefineTag(string tagName, aaTagType type, string units, double minEU, double maxEU)
        {
            aaTag tag = new aaTag(tagName, this);
            tag.Define(type, units, minEU, maxEU);
            lock (m_lock)
            {
                m_tags[tagName] = tag;
            }
            return tag;
        }

        internal aaTag FindTag(string tagName)
        {
            aaTag tag;
            lock (m_lock)
            {
                return (tagName != null && m_tags.TryGetValue(tagName, out tag)) ? tag : null;
            }
        }

        #region annotations

        public void AddAnnotation(aaTag tag, DateTime when, bool isPublic, string text)
        {
            lock (m_lock)
            {
                CheckLoggedOn();
                DataRow row = m_annotations.NewRow();
                row["AnnotationKey"] = m_nextAnnotationKey++;
                row["DateCreated"] = DateTime.UtcNow;
                row["UserName"] = Environment.UserName;
                SetAnnotation(row, tag, when, isPublic, text);
                m_annotations.Rows.Add(row);
            }
        }

        public void UpdateAnnotation(int annotationKey, aaTag tag, DateTime when, bool isPublic, string text)
        {
            lock (m_lock)
            {
                SetAnnotation(FindAnnotation(annotationKey), tag, when, isPublic, text);
            }
        }

        public void RemoveAnnotation(int annotationKey)
        {
            lock (m_lock)
            {
                m_annotations.Rows.Remove(FindAnnotation(annotationKey));
            }
        }

        /// <summary>
        /// Public annotations come when publicAnnotations is set; private ones when they are the
        /// current user's or allUsers is set.
        /// </summary>
        public DataView GetAnnotations(IEnumerable tags, IEnumerable ignoredTags, DateTime startTime, DateTime endTime, bool publicAnnotations, bool allUsers)
        {
            HashSet<string> wanted = TagNames(tags);
            HashSet<string> ignored = TagNames(ignoredTags);
            lock (m_lock)
            {
                CheckLoggedOn();
                int myKey = CurrentUserKey();
                DataTable result = m_annotations.Clone();
                foreach (DataRow row in m_annotations.Rows)
                {
                    string tagName = (string)row["TagName"];
                    DateTime when = (DateTime)row["DateTime"];
                    int userKey = (int)row["UserKey"];
                    bool visible = (userKey == 0) ? publicAnnotations : (allUsers || userKey == myKey);
                    if (visible && when >= startTime && when <= endTime
                        && (wanted != null ? wanted.Contains(tagName) : (ignored == null || !ignored.Contains(tagName))))
                    {
                        result.ImportRow(row);
                    }
                }
                return result.DefaultView;
            }
        }

        private static DataTable CreateAnnotationTable()
        {
            DataTable table = new DataTable("Annotation");
            table.Columns.Add("AnnotationKey", typeof(int));
            table.Columns.Add("TagName", typeof(string));
            table.Columns.Add("DateTime", typeof(DateTime));
            table.Columns.Add("DateCreated", typeof(DateTime));
            table.Columns.Add("Content", typeof(string));
            table.Columns.Add("UserKey", typeof(int));
            table.Columns.Add("UserName", typeof(string));
            return table;
        }

        private static HashSet<string> TagNames(IEnumerable tags)
        {
            if (tags == null)
            {
                return null;
            }
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (object tag in tags)
            {
                aaTag t = tag as aaTag;
                names.Add(t != null ? t.Name : Convert.ToString(tag));
            }
            return names;
        }

        private void SetAnnotation(DataRow row, aaTag tag, DateTime when, bool isPublic, string text)
        {
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }
            row["TagName"] = tag.Name;
            row["DateTime"] = when;
            row["Content"] = text ?? string.Empty;
            row["UserKey"] = isPublic ? 0 : CurrentUserKey();
        }

        private DataRow FindAnnotation(int annotationKey)
        {
            CheckLoggedOn();
            foreach (DataRow row in m_annotations.Rows)
            {
                if ((int)row["AnnotationKey"] == annotationKey)
                {
                    return row;
                }
            }
            throw new ArgumentException(string.Format("Server {0} has no annotation {1}.", m_name, annotationKey));
        }

        /// <summary>The key of the current user, given out from 1 in the order users first write.</summary>
        private int CurrentUserKey()
        {
            int key;
            if (!m_userKeys.TryGetValue(Environment.UserName, out key))
            {
                key = m_userKeys.Count + 1;
                m_userKeys.Add(Environment.UserName, key);
            }
            return key;
        }

        private void CheckLoggedOn()
        {
            if (!m_loggedOn)
            {
                throw new InvalidOperationException(string.Format("Not logged on to server {0}.", m_name));
            }
        }

        #endregion annotations
    }
}
