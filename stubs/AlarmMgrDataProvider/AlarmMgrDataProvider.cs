// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM.AlarmMgrDataProvider): keeps the alarms of
// the alarm file (see AlarmFile) in memory, re-reading the file when it changes; the records and hide rules are the
// alarm manager's (AlarmStore), shared by every client of the file, the selection is the client's own. A
// subscription selects the alarms its query names (AlarmQuery) within the priority range, the current alarms (not
// acknowledged-and-returned, no events) or, for the event query, every record, and the unshelved or the shelved
// ones; hide rules take alarms out.
// SFSetFilterA (AlarmFilter) and SFSetSortA narrow and order that list; SFCreateSnapshot freezes it for GetAlarm.
// The SFAckA, SFShelveA, SFSelectAlarm, SFSupressAlarm and UnSupress calls are for the grid manager's operator
// actions: they change the records, so later reads show them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace AlarmMgrDataProviderCOM
{
    public class AlarmMgrDataProvider : IDisposable
    {
        private readonly AlarmStore m_store = AlarmStore.ForFile();
        private object m_sync => m_store;
        private readonly HashSet<int> m_selected = new HashSet<int>();
        private bool m_subscribed;
        private AlarmQuery m_query;
        private short m_fromPriority;
        private short m_toPriority;
        private eQueryType m_queryType;
        private eAlarmFilterState m_filterState;
        private Func<AlarmRecord, bool> m_filter = a => true;
        private CultureInfo m_culture = CultureInfo.CurrentCulture;
        private List<KeyValuePair<string, int>> m_sort = new List<KeyValuePair<string, int>>();
        private AlarmRecord[] m_snapshot = new AlarmRecord[0];
        private readonly Dictionary<int, AlarmRecord> m_reported = new Dictionary<int, AlarmRecord>();
        private Dictionary<int, string> m_counted = new Dictionary<int, string>();
        private string[] m_operator = { "", "", "", "" };

        public event GetActiveAlarmsCompletedEventHandler GetActiveAlarmsCompleted;
        public event GetAlarmChangesCompletedEventHandler GetAlarmChangesCompleted;

        public bool SubscribeAlarm(int reserved, string clientName, string query, short fromPriority, short toPriority,
            eQueryType queryType, eSortFlags sortFlags, eAlarmFilterState filterState, bool retainHidden)
        {
            lock (m_sync)
            {
                m_store.FileTime = DateTime.MinValue;
                m_store.Refresh();
                if (m_store.LockFailed || !SetQuery(query, fromPriority, toPriority, queryType, sortFlags, filterState))
                    return false;
                if (!retainHidden)
                    m_store.Rules.Clear();
                m_subscribed = true;
                m_reported.Clear();
                m_counted.Clear();
                return true;
            }
        }

        public bool UpdateAlarmQuery(string query, short fromPriority, short toPriority, eQueryType queryType, eSortFlags sortFlags, eAlarmFilterState filterState)
        {
            lock (m_sync)
                return m_subscribed && SetQuery(query, fromPriority, toPriority, queryType, sortFlags, filterState);
        }

        public bool UnSubscribeAlarm()
        {
            lock (m_sync)
            {
                bool was = m_subscribed;
                m_subscribed = false;
                m_snapshot = new AlarmRecord[0];
                m_reported.Clear();
                return was;
            }
        }

        // Releasing the client ends its subscription.
        public void Dispose()
        {
            UnSubscribeAlarm();
        }

        public bool IsRegistered()
        {
            lock (m_sync)
                return m_subscribed;
        }

        // True while the alarm file could not be opened (it is locked or unreadable); the caller retries.
        public bool IsSubscriptionFailedDueToFailureToLockAlarmList()
        {
            lock (m_sync)
                return m_store.LockFailed;
        }

        public void SFSetFilterA(string filter, int lcid)
        {
            lock (m_sync)
            {
                try
                {
                    m_culture = new CultureInfo(lcid);
                    m_filter = AlarmFilter.Parse(filter, m_culture);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                    Trace.TraceWarning("SFSetFilterA: filter kept unchanged, {0}", e.Message);
                }
            }
        }

        // "Column:1;Column:-1" sorts ascending (1) or descending (-1), column by column. False if a column is unknown
        // or a rule unreadable; the known columns are used.
        public bool SFSetSortA(string sort, int lcid)
        {
            lock (m_sync)
            {
                bool valid = true;
                m_sort = new List<KeyValuePair<string, int>>();
                foreach (string rule in (sort ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = rule.Split(':');
                    int direction;
                    if (parts.Length == 2 && int.TryParse(parts[1], out direction) && AlarmFields.Get(new AlarmRecord(), parts[0]) != null)
                        m_sort.Add(new KeyValuePair<string, int>(parts[0], direction < 0 ? -1 : 1));
                    else
                        valid = false;
                }
                m_culture = new CultureInfo(lcid);
                return valid;
            }
        }

        public void SFCreateSnapshot(int reserved, ref uint count)
        {
            lock (m_sync)
            {
                m_store.Refresh();
                m_snapshot = !m_subscribed ? new AlarmRecord[0]
                    : Visible().Select(a => Own(a, AlarmRecordTransition.eAlarmChanged)).OrderBy(a => a, Comparer<AlarmRecord>.Create(CompareRecords)).ToArray();
                count = (uint)m_snapshot.Length;
            }
        }

        // Row of the last snapshot; a row out of range gives a record of type INVALID.
        public AlarmRecord GetAlarm(int index)
        {
            lock (m_sync)
                return index >= 0 && index < m_snapshot.Length ? m_snapshot[index] : new AlarmRecord { ar_Type = "INVALID" };
        }

        // Counts over the last snapshot: unacknowledged returned, unacknowledged in alarm, acknowledged, events,
        // shelved, and the row of the latest change.
        public bool SFGetStatistics(out int unackRtn, out int unack, out int ack, out int events, out int shelved, out int newestIndex)
        {
            lock (m_sync)
            {
                AlarmRecord[] rows = m_snapshot;
                unackRtn = rows.Count(a => !a.IsEvent && !a.Shelved && !a.Acked && !a.InAlarm);
                unack = rows.Count(a => !a.IsEvent && !a.Shelved && !a.Acked && a.InAlarm);
                ack = rows.Count(a => !a.IsEvent && !a.Shelved && a.Acked);
                events = rows.Count(a => a.IsEvent);
                shelved = rows.Count(a => a.Shelved);
                newestIndex = 0;
                for (int i = 1; i < rows.Length; i++)
                    if (rows[i].ar_Time > rows[newestIndex].ar_Time)
                        newestIndex = i;
                return m_subscribed;
            }
        }

        // Percent loaded, alarms after the filter, alarms of the query, hidden alarms, hide rules, alarms new and
        // alarms changed (added, changed or gone) since the previous call.
        public bool GetStatistics(out int percent, out int total, out int queried, out int hidden, out int hideRules, out int newCount, out int changeCount)
        {
            lock (m_sync)
            {
                m_store.Refresh();
                List<AlarmRecord> list = Listed().ToList();
                List<AlarmRecord> visible = list.Where(m_filter).ToList();
                percent = m_subscribed ? 100 : 0;
                total = visible.Count;
                queried = list.Count;
                hidden = m_store.Alarms.Count(a => InQuery(a) && IsHidden(a));
                hideRules = m_store.Rules.Count;
                Dictionary<int, string> counted = visible.ToDictionary(a => a.ar_AlarmID, a => Own(a, 0).Signature);
                newCount = counted.Keys.Count(id => !m_counted.ContainsKey(id));
                changeCount = counted.Count(c => !m_counted.ContainsKey(c.Key) || m_counted[c.Key] != c.Value) + m_counted.Keys.Count(id => !counted.ContainsKey(id));
                m_counted = counted;
                return m_subscribed;
            }
        }

        // Selected rows of the last snapshot in [from, to).
        public int SelectAlarmCount(int from, int to)
        {
            lock (m_sync)
                return m_snapshot.Skip(Math.Max(from, 0)).Take(Math.Max(to - Math.Max(from, 0), 0)).Count(a => a.ar_AlmSelected > 0);
        }

        // Sets, among the selected alarms of the list: 0 unacknowledged, 1 shelved, 2 not shelved; 3 the hidden
        // alarms of the query.
        public void SFGetListCount(int set, ref uint count)
        {
            lock (m_sync)
            {
                m_store.Refresh();
                IEnumerable<AlarmRecord> selected = Visible().Where(a => m_selected.Contains(a.ar_AlarmID) && !a.IsEvent);
                switch (set)
                {
                    case 0: count = (uint)selected.Count(a => !a.Acked); break;
                    case 1: count = (uint)selected.Count(a => a.Shelved); break;
                    case 2: count = (uint)selected.Count(a => !a.Shelved); break;
                    case 3: count = (uint)m_store.Alarms.Count(a => InQuery(a) && IsHidden(a)); break;
                }
            }
        }

        public void GetActiveAlarmsAsync()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                AlarmRecord[] records = null;
                lock (m_sync)
                {
                    m_store.Refresh();
                    m_reported.Clear();
                    if (m_subscribed)
                    {
                        records = Listed().Select(a => Own(a, AlarmRecordTransition.eAlarmNew)).ToArray();
                        foreach (AlarmRecord r in records)
                            m_reported[r.ar_AlarmID] = r;
                    }
                }
                Raise(() => GetActiveAlarmsCompleted?.Invoke(this, new GetAlarmsCompletedEventArgs { almRec = records, percentQuery = records == null ? 0 : 100 }));
            });
        }

        public void GetAlarmChangesAsync()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                List<AlarmRecord> changes = null;
                lock (m_sync)
                {
                    m_store.Refresh();
                    if (m_subscribed)
                        changes = Changes();
                }
                Raise(() => GetAlarmChangesCompleted?.Invoke(this, new GetAlarmChangesCompletedEventArgs { almRec = changes?.ToArray(), percentQuery = changes == null ? 0 : 100 }));
            });
        }

        // The operator recorded by the following acknowledge and shelve calls.
        public void SFSetOperator(string name, string fullName, string domain, string node)
        {
            lock (m_sync)
                m_operator = new[] { name ?? "", fullName ?? "", domain ?? "", node ?? "" };
        }

        // Acknowledges the unacknowledged alarms of the list that match the filter (AlarmFilter syntax; the column
        // Selected is 1 for selected alarms). Returns how many were acknowledged.
        public int SFAckA(string filter, string comment)
        {
            lock (m_sync)
            {
                List<AlarmRecord> targets = Targets(filter).Where(a => !a.Acked).ToList();
                foreach (AlarmRecord a in targets)
                {
                    a.Acked = true;
                    a.ar_AckTime = a.ar_Time = DateTime.Now;
                    a.ar_AckComment = comment ?? "";
                    SetOperator(a);
                }
                return targets.Count;
            }
        }

        // Shelves the unshelved alarms of the list that match the filter for the given hours; zero or less
        // unshelves the shelved ones. The comment is kept as the operator's latest comment. Returns how many changed.
        public int SFShelveA(string filter, double hours, string reason, string comment)
        {
            lock (m_sync)
            {
                DateTime now = DateTime.Now;
                List<AlarmRecord> targets = Targets(filter).Where(a => a.Shelved != hours > 0).ToList();
                foreach (AlarmRecord a in targets)
                {
                    a.Shelved = hours > 0;
                    if (a.Shelved)
                        a.ar_ShelveStartTime = now;
                    a.ar_ShelveEndTime = a.Shelved ? now.AddHours(hours) : now;
                    a.ar_ShelveReason = reason ?? "";
                    a.ar_AckComment = comment ?? "";
                    a.ar_Time = now;
                    SetOperator(a);
                }
                return targets.Count;
            }
        }

        // Selects (mode 1), deselects (0) or toggles (2) a row of the last snapshot, or every row for index -1.
        public void SFSelectAlarm(int index, int mode)
        {
            lock (m_sync)
            {
                for (int i = index < 0 ? 0 : index; i < m_snapshot.Length && (index < 0 || i == index); i++)
                {
                    AlarmRecord row = m_snapshot[i];
                    row.ar_AlmSelected = mode == 2 ? 1 - Math.Sign(row.ar_AlmSelected) : mode;
                    if (row.ar_AlmSelected > 0)
                        m_selected.Add(row.ar_AlarmID);
                    else
                        m_selected.Remove(row.ar_AlarmID);
                }
            }
        }

        // Adds a hide rule; returns its handle.
        public int SFSupressAlarm(SupressAlarmRecord rule)
        {
            lock (m_sync)
            {
                SupressAlarmRecord copy = rule.Copy();
                copy.SupressedAlarmHandle = m_store.NextRuleHandle++;
                m_store.Rules.Add(copy);
                return copy.SupressedAlarmHandle;
            }
        }

        public bool GetSupressedAlarmRecord(ref SupressAlarmRecord rule, int index)
        {
            lock (m_sync)
            {
                if (index < 0 || index >= m_store.Rules.Count)
                    return false;
                rule = m_store.Rules[index].Copy();
                return true;
            }
        }

        public void UnSupressSupressedAlarm(int handle)
        {
            lock (m_sync)
                m_store.Rules.RemoveAll(r => r.SupressedAlarmHandle == handle);
        }

        public void UnSupressAll()
        {
            lock (m_sync)
                m_store.Rules.Clear();
        }

        private bool SetQuery(string query, short fromPriority, short toPriority, eQueryType queryType, eSortFlags sortFlags, eAlarmFilterState filterState)
        {
            AlarmQuery parsed = AlarmQuery.Parse(query);
            if (parsed == null)
                return false;
            m_query = parsed;
            m_fromPriority = fromPriority;
            m_toPriority = toPriority;
            m_queryType = queryType;
            m_filterState = filterState;
            return true;
        }

        private bool InQuery(AlarmRecord a)
        {
            return m_query != null && m_query.Matches(a) && a.ar_Priority >= m_fromPriority && a.ar_Priority <= m_toPriority
                && (m_queryType == eQueryType.ALM_EVENT_QUERY || (!a.IsEvent && (a.InAlarm || !a.Acked)))
                && a.Shelved == (m_filterState == eAlarmFilterState.ALM_STATETYPE_FILTER_SHELVED);
        }

        private bool IsHidden(AlarmRecord a)
        {
            return m_store.Rules.Any(r => Hides(r, a));
        }

        private static bool Hides(SupressAlarmRecord r, AlarmRecord a)
        {
            string provider = (r.AlarmProvider ?? "").TrimStart('\\');
            int slash = provider.IndexOf('\\');
            if (slash >= 0 && !Same(provider.Substring(0, slash), a.ar_Node))
                return false;
            if (!Same(provider.Substring(slash + 1), a.ar_Provider) || !Same(r.AlarmGroup, a.ar_Group))
                return false;
            switch (r.SupressAlarmType)
            {
                case SupressType.SUPRESS_TYPE_GROUP: return true;
                case SupressType.SUPRESS_TYPE_TAG: return Same(r.AlarmName, a.ar_Name);
                case SupressType.SUPRESS_TYPE_PRIORITY: return a.ar_Priority >= r.FromPriority && a.ar_Priority <= r.ToPriority;
                default: return Same(r.AlarmName, a.ar_Name) && Same(r.AlarmType, a.ar_Type) && Same(r.AlarmClass, a.ar_Class);
            }
        }

        private static bool Same(string rule, string value)
        {
            return string.IsNullOrEmpty(rule) || string.Equals(rule, value, StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<AlarmRecord> Listed()
        {
            return m_subscribed ? m_store.Alarms.Where(a => InQuery(a) && !IsHidden(a)) : Enumerable.Empty<AlarmRecord>();
        }

        private IEnumerable<AlarmRecord> Visible()
        {
            return Listed().Where(m_filter);
        }

        private IEnumerable<AlarmRecord> Targets(string filter)
        {
            m_store.Refresh();
            Func<AlarmRecord, bool> matches = AlarmFilter.Parse(filter, m_culture);
            return Visible().Where(a => matches(Own(a, 0))).Where(a => !a.IsEvent);
        }

        private void SetOperator(AlarmRecord a)
        {
            a.ar_Operator = m_operator[0];
            a.ar_OperatorFullName = m_operator[1];
            a.ar_OperatorDomain = m_operator[2];
            a.ar_OperatorNode = m_operator[3];
            a.UpdateState();
        }

        private int CompareRecords(AlarmRecord x, AlarmRecord y)
        {
            foreach (KeyValuePair<string, int> rule in m_sort)
            {
                int c = AlarmFields.Compare(AlarmFields.Get(x, rule.Key), AlarmFields.Get(y, rule.Key), m_culture);
                if (c != 0)
                    return c * rule.Value;
            }
            int byTime = m_sort.Count == 0 ? x.ar_Time.CompareTo(y.ar_Time) : 0;
            return byTime != 0 ? byTime : x.ar_AlarmID.CompareTo(y.ar_AlarmID);
        }

        // Differences between the listed alarms and what was last reported: new, changed, and gone (deleted when
        // acknowledged after return or out of the file, purged when only out of the subscription).
        private List<AlarmRecord> Changes()
        {
            List<AlarmRecord> changes = new List<AlarmRecord>();
            Dictionary<int, AlarmRecord> current = Listed().ToDictionary(a => a.ar_AlarmID);
            foreach (AlarmRecord a in current.Values)
            {
                AlarmRecord last;
                if (!m_reported.TryGetValue(a.ar_AlarmID, out last) || last.Signature != Own(a, 0).Signature)
                    changes.Add(m_reported[a.ar_AlarmID] = Own(a, last == null ? AlarmRecordTransition.eAlarmNew : AlarmRecordTransition.eAlarmChanged));
            }
            foreach (AlarmRecord gone in m_reported.Values.Where(r => !current.ContainsKey(r.ar_AlarmID)).ToList())
            {
                AlarmRecord now = m_store.Alarms.FirstOrDefault(a => a.ar_AlarmID == gone.ar_AlarmID);
                bool deleted = now == null || (now.Acked && !now.InAlarm);
                changes.Add(Own(now ?? gone, deleted ? AlarmRecordTransition.eAlarmDeleted : AlarmRecordTransition.eAlarmPurged));
                m_reported.Remove(gone.ar_AlarmID);
            }
            return changes;
        }

        // The record as this client hands it out: a copy with this client's selection.
        private AlarmRecord Own(AlarmRecord a, AlarmRecordTransition transition)
        {
            AlarmRecord copy = a.Copy(transition);
            copy.ar_AlmSelected = m_selected.Contains(a.ar_AlarmID) ? 1 : 0;
            return copy;
        }

        private static void Raise(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                Trace.TraceError("Alarm provider event handler failed: {0}", e);
            }
        }
    }
}
