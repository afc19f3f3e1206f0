using System;
using System.Collections;
using System.Collections.Generic;
using TimeZoneConverter;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The time zones known to the system, with the local one.
    /// </summary>
    public class aaTimeZoneList : IEnumerable<aaTimeZone>
    {
        private readonly List<aaTimeZone> m_zones = new List<aaTimeZone>();
        private readonly aaTimeZone m_localTimeZone;

        public aaTimeZoneList()
        {
            string localId = TimeZoneInfo.Local.Id;
            foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
            {
                aaTimeZone timeZone = new aaTimeZone(zone);
                m_zones.Add(timeZone);
                if (zone.Id == localId)
                {
                    m_localTimeZone = timeZone;
                }
            }
            if (m_localTimeZone == null)
            {
                m_localTimeZone = new aaTimeZone(TimeZoneInfo.Local);
                m_zones.Add(m_localTimeZone);
            }
        }

        public aaTimeZone LocalTimeZone
        {
            get { return m_localTimeZone; }
        }

        /// <summary>
        /// The zone with the given registry name (zone id). Null for an empty or unknown name.
        /// </summary>
        public aaTimeZone GetTimeZoneByRegistryName(string registryName)
        {
            if (string.IsNullOrEmpty(registryName))
            {
                return null;
            }
            TimeZoneInfo zone = FindZone(registryName);
            if (zone == null)
            {
                return null;
            }
            foreach (aaTimeZone timeZone in m_zones)
            {
                if (timeZone.RegistryName == zone.Id)
                {
                    return timeZone;
                }
            }
            return new aaTimeZone(zone);
        }

        public IEnumerator<aaTimeZone> GetEnumerator()
        {
            return m_zones.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Finds a zone by id, standard name or display name, ignoring case. A Windows zone id is
        /// also found where the system uses IANA ids, and the other way round. Null if none
        /// matches.
        /// </summary>
        internal static TimeZoneInfo FindZone(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // The local zone first: several zones share a standard name such as "CET".
            if (Matches(TimeZoneInfo.Local, name))
            {
                return TimeZoneInfo.Local;
            }
            TimeZoneInfo zone;
            if (TZConvert.TryGetTimeZoneInfo(name, out zone))
            {
                return zone;
            }
            foreach (TimeZoneInfo candidate in TimeZoneInfo.GetSystemTimeZones())
            {
                if (Matches(candidate, name))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static bool Matches(TimeZoneInfo zone, string name)
        {
            return string.Equals(zone.Id, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(zone.StandardName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(zone.DisplayName, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
