// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the alarm manager's own side, kept apart
// from its clients. One store for each alarm file in the process holds the file's records with what operators did
// to them (acknowledge, shelve) and the hide rules; every client of that file shares it, so a client released and
// made anew finds the alarms as they were left. Clients lock the store while they read or change it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace AlarmMgrDataProviderCOM
{
    internal sealed class AlarmStore
    {
        private static readonly Dictionary<string, AlarmStore> s_stores = new Dictionary<string, AlarmStore>();

        private readonly string m_path;
        internal List<AlarmRecord> Alarms = new List<AlarmRecord>();
        internal DateTime FileTime = DateTime.MinValue;
        internal bool LockFailed;
        internal readonly List<SupressAlarmRecord> Rules = new List<SupressAlarmRecord>();
        internal int NextRuleHandle = 1;

        private AlarmStore(string path)
        {
            m_path = path;
        }

        // The store of the alarm file the setting names now.
        internal static AlarmStore ForFile()
        {
            lock (s_stores)
            {
                string path = AlarmFile.Path ?? "";
                AlarmStore store;
                if (!s_stores.TryGetValue(path, out store))
                    s_stores[path] = store = new AlarmStore(path);
                return store;
            }
        }

        // Re-reads a changed alarm file: records whose element is unchanged keep what operators did to them. Ends
        // shelving that has run out.
        internal void Refresh()
        {
            DateTime fileTime = AlarmFile.LastWrite(m_path);
            if (fileTime != FileTime)
            {
                try
                {
                    Dictionary<int, AlarmRecord> old = Alarms.ToDictionary(a => a.ar_AlarmID);
                    Alarms = AlarmFile.Read(m_path).Select(f =>
                    {
                        AlarmRecord o;
                        return old.TryGetValue(f.ar_AlarmID, out o) && o.Source == f.Source ? o : f;
                    }).ToList();
                    FileTime = fileTime;
                    LockFailed = false;
                }
                catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
                {
                    Trace.TraceWarning("Alarm file {0} could not be read: {1}", m_path, e.Message);
                    LockFailed = true;
                }
            }
            DateTime now = DateTime.Now;
            foreach (AlarmRecord a in Alarms.Where(a => a.Shelved && a.ar_ShelveEndTime <= now))
            {
                a.Shelved = false;
                a.ar_Time = a.ar_ShelveEndTime;
            }
            foreach (AlarmRecord a in Alarms)
                a.UpdateState();
        }
    }
}
