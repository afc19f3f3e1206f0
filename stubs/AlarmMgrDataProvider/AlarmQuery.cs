// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the alarm query of a subscription, a list
// of "\\node\provider!group" entries separated by spaces or commas. Without a node the entry means this machine;
// without "!group" it takes every group of the provider; provider and group may use * and ? wildcards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlarmMgrDataProviderCOM
{
    internal class AlarmQuery
    {
        private readonly List<Regex[]> m_entries = new List<Regex[]>();

        // Returns null when the query names no entry.
        internal static AlarmQuery Parse(string query)
        {
            AlarmQuery parsed = new AlarmQuery();
            foreach (string item in (query ?? "").Split(new[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string entry = item.TrimStart('\\');
                int bang = entry.IndexOf('!');
                string source = bang < 0 ? entry : entry.Substring(0, bang);
                string group = bang < 0 ? "*" : entry.Substring(bang + 1);
                int slash = source.IndexOf('\\');
                string node = slash < 0 ? Environment.MachineName : source.Substring(0, slash);
                string provider = source.Substring(slash + 1);
                if (provider.Length == 0)
                    continue;
                parsed.m_entries.Add(new[] { Wildcard(node), Wildcard(provider), Wildcard(group.Length == 0 ? "*" : group) });
            }
            return parsed.m_entries.Count == 0 ? null : parsed;
        }

        internal bool Matches(AlarmRecord alarm)
        {
            return m_entries.Any(e => e[0].IsMatch(alarm.ar_Node) && e[1].IsMatch(alarm.ar_Provider) && e[2].IsMatch(alarm.ar_Group));
        }

        internal static Regex Wildcard(string pattern)
        {
            return new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        }
    }
}
