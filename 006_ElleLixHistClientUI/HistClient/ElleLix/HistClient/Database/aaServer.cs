using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ElleLix.Diagnostics;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A historian server, reached as a client of its SQL database (Runtime) through
    /// aaSQLDataProvider at the server it is named after ("host" or "host,port"). The trend's
    /// container serves the samples; the server object keeps what the client asks of the server
    /// itself: the logon and its settings, the server clock and version, the tag definitions
    /// FillIn reads, and the annotations on the tags, which the database keeps.
    /// </summary>
    public class aaServer : IServerInterface
    {
        private const string RuntimeDatabase = "Runtime";

        /// <summary>
        /// The logon settings (integrated security, user, password) that last logged on to each server name in
        /// this process; a new server object of that name, in any server list, starts with them.
        /// </summary>
        private static readonly Dictionary<string, Tuple<bool, string, string>> s_logons = new Dictionary<string, Tuple<bool, string, string>>(StringComparer.OrdinalIgnoreCase);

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
        private readonly ISQLDataProvider m_provider = new aaSQLDataProvider();
        private string m_name;
        private bool m_loggedOn;
        private DateTime m_serverTime;
        private DateTime m_serverTimeReadAt;
        private Version m_version = new Version(0, 0);

        public aaServer(string name)
        {
            m_name = name;
            IntegratedSecurity = true;
            AutoConnect = true;
            Tuple<bool, string, string> logon;
            lock (s_logons)
            {
                if (name != null && s_logons.TryGetValue(name, out logon))
                {
                    IntegratedSecurity = logon.Item1;
                    UserName = logon.Item2;
                    Password = logon.Item3;
                }
            }
        }

        /// <summary>Raised by TriggerStateNotification.</summary>
        internal event ServerStateChangeDelegate StateChanged;

        internal bool AutoConnect { get; set; }

        public bool IntegratedSecurity { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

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
        /// Logs on: connects to the server's Runtime database, with integrated security or the
        /// user and password held, and reads its clock and version. False, with the provider's
        /// message, when the server is down or refuses the sign-in.
        /// </summary>
        public bool LogOn(out string errorMessage)
        {
            errorMessage = string.Empty;
            DateTime serverTime;
            Version version;
            try
            {
                if (string.IsNullOrEmpty(HostName))
                {
                    errorMessage = "No server name is given.";
                    return false;
                }
                m_provider.ServerName = HostName;
                m_provider.DBName = RuntimeDatabase;
                m_provider.IntegratedSecurity = IntegratedSecurity;
                m_provider.UserName = UserName;
                m_provider.Password = Password;
                serverTime = ReadServerTime();
                DataTable parameter = Query("SELECT Value FROM SystemParameter WHERE Name = @name", "@name", "HistorianVersion");
                version = new Version(Convert.ToString(parameter.Rows[0][0]));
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
                m_version = version;
                m_serverTime = serverTime;
                m_serverTimeReadAt = DateTime.UtcNow;
            }
            lock (s_logons)
            {
                s_logons[m_name] = Tuple.Create(IntegratedSecurity, UserName, Password);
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

        /// <summary>Reads the server's clock; the last time is kept when logged off or when the server does not answer.</summary>
        public void RefreshServerTime()
        {
            if (!LoggedOn)
            {
                return;
            }
            try
            {
                DateTime serverTime = ReadServerTime();
                lock (m_lock)
                {
                    m_serverTime = serverTime;
                    m_serverTimeReadAt = DateTime.UtcNow;
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning(string.Format("Reading the clock of {0} failed: {1}", m_name, ex.Message));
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
            CheckLoggedOn();
            int userKey = CurrentUserKey();
            Dictionary<string, object> values = AnnotationValues(tag, when, isPublic ? 0 : userKey, text);
            values.Add("@createdBy", userKey);
            values.Add("@created", ServerTime);
            m_provider.GetSQLDataSet("INSERT INTO Annotation (TagName, UserKey, CreatedBy, DateTime, DateCreated, Content) "
                + "VALUES (@tagName, @userKey, @createdBy, @when, @created, @content)", values);
        }

        public void UpdateAnnotation(int annotationKey, aaTag tag, DateTime when, bool isPublic, string text)
        {
            CheckLoggedOn();
            Dictionary<string, object> values = AnnotationValues(tag, when, isPublic ? 0 : CurrentUserKey(), text);
            values.Add("@key", annotationKey);
            m_provider.GetSQLDataSet("UPDATE Annotation SET TagName = @tagName, UserKey = @userKey, DateTime = @when, Content = @content "
                + "WHERE AnnotationKey = @key", values);
        }

        public void RemoveAnnotation(int annotationKey)
        {
            CheckLoggedOn();
            Query("DELETE FROM Annotation WHERE AnnotationKey = @key", "@key", annotationKey);
        }

        /// <summary>
        /// Public annotations come when publicAnnotations is set; private ones when they are the
        /// current user's or allUsers is set. UserName is the writer's.
        /// </summary>
        public DataView GetAnnotations(IEnumerable tags, IEnumerable ignoredTags, DateTime startTime, DateTime endTime, bool publicAnnotations, bool allUsers)
        {
            CheckLoggedOn();
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "@start", startTime }, { "@end", endTime }, { "@public", publicAnnotations }, { "@allUsers", allUsers }, { "@user", CurrentUserName() },
            };
            StringBuilder sql = new StringBuilder("SELECT a.AnnotationKey, a.TagName, a.DateTime, a.DateCreated, a.Content, a.UserKey, u.UserName "
                + "FROM Annotation a JOIN UserDetail u ON u.UserKey = a.CreatedBy WHERE a.DateTime >= @start AND a.DateTime <= @end "
                + "AND ((a.UserKey = 0 AND @public = 1) OR (a.UserKey <> 0 AND (@allUsers = 1 "
                + "OR a.UserKey IN (SELECT UserKey FROM UserDetail WHERE UserName = @user))))");
            HashSet<string> wanted = TagNames(tags);
            HashSet<string> ignored = TagNames(ignoredTags);
            if (wanted != null)
            {
                sql.Append(" AND a.TagName IN (").Append(TagParameters(wanted, "@tag", values, "NULL")).Append(')');
            }
            else if (ignored != null && ignored.Count > 0)
            {
                sql.Append(" AND a.TagName NOT IN (").Append(TagParameters(ignored, "@ignored", values, null)).Append(')');
            }
            sql.Append(" ORDER BY a.DateTime");
            return m_provider.GetSQLDataSet(sql.ToString(), values).Tables[0].DefaultView;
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

        /// <summary>One parameter a name, added to values; the list of their names, or whenEmpty for no names.</summary>
        private static string TagParameters(HashSet<string> names, string prefix, Dictionary<string, object> values, string whenEmpty)
        {
            List<string> parameters = new List<string>();
            foreach (string name in names)
            {
                parameters.Add(prefix + parameters.Count);
                values.Add(parameters[parameters.Count - 1], name);
            }
            return (parameters.Count > 0) ? string.Join(", ", parameters.ToArray()) : whenEmpty;
        }

        private static Dictionary<string, object> AnnotationValues(aaTag tag, DateTime when, int userKey, string text)
        {
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }
            return new Dictionary<string, object> { { "@tagName", tag.Name }, { "@when", when }, { "@userKey", userKey }, { "@content", text ?? string.Empty } };
        }

        /// <summary>The user the annotations are written as: the Windows user with integrated security, else the login.</summary>
        private string CurrentUserName()
        {
            return IntegratedSecurity ? Environment.UserName : UserName;
        }

        /// <summary>The database's key of the current user, who is added to the historian's users on the first write.</summary>
        private int CurrentUserKey()
        {
            DataTable user = Query("SELECT UserKey FROM UserDetail WHERE UserName = @user", "@user", CurrentUserName());
            if (user.Rows.Count == 0)
            {
                Query("INSERT INTO UserDetail (UserName) VALUES (@user)", "@user", CurrentUserName());
                user = Query("SELECT UserKey FROM UserDetail WHERE UserName = @user", "@user", CurrentUserName());
            }
            return Convert.ToInt32(user.Rows[0][0]);
        }

        private void CheckLoggedOn()
        {
            if (!LoggedOn)
            {
                throw new InvalidOperationException(string.Format("Not logged on to server {0}.", m_name));
            }
        }

        #endregion annotations

        /// <summary>The server's clock: its local time, taken to be in this machine's time zone, as UTC.</summary>
        private DateTime ReadServerTime()
        {
            DateTime local = Convert.ToDateTime(m_provider.GetSQLDataSet("SELECT CURRENT_TIMESTAMP").Tables[0].Rows[0][0]);
            return DateTime.SpecifyKind(local, DateTimeKind.Local).ToUniversalTime();
        }

        /// <summary>The first result of a query with one parameter; an empty table for a statement without one.</summary>
        private DataTable Query(string sql, string parameter, object value)
        {
            DataSet result = m_provider.GetSQLDataSet(sql, new Dictionary<string, object> { { parameter, value } });
            return (result.Tables.Count > 0) ? result.Tables[0] : new DataTable();
        }
    }
}
