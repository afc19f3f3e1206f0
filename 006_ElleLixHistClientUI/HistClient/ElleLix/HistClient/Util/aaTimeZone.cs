using System;
using System.Globalization;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// A time zone in which trend times are shown. Times are kept in UTC and converted for
    /// display with <see cref="FromUtc"/> and back with <see cref="ToUtc"/>.
    /// </summary>
    public class aaTimeZone
    {
        private readonly TimeZoneInfo m_zone;

        /// <summary>
        /// The zone with the given registry name (zone id), standard name or display name; a
        /// Windows zone id also finds its zone where the system names zones otherwise. An unknown
        /// name gives the local zone.
        /// </summary>
        public aaTimeZone(string name)
        {
            m_zone = aaTimeZoneList.FindZone(name) ?? TimeZoneInfo.Local;
        }

        internal aaTimeZone(TimeZoneInfo zone)
        {
            m_zone = zone;
        }

        internal TimeZoneInfo Zone
        {
            get { return m_zone; }
        }

        /// <summary>The name shown in lists: the UTC offset and the zone.</summary>
        public string Name
        {
            get { return DisplayName; }
        }

        public string DisplayName
        {
            get
            {
                // Where the system gives only an abbreviation, the offset and the zone id are shown.
                if (m_zone.DisplayName.StartsWith("(UTC", StringComparison.Ordinal))
                {
                    return m_zone.DisplayName;
                }
                TimeSpan offset = m_zone.BaseUtcOffset;
                return string.Format(CultureInfo.InvariantCulture, "(UTC{0}{1:hh\\:mm}) {2}",
                    offset < TimeSpan.Zero ? "-" : "+", offset, m_zone.Id);
            }
        }

        /// <summary>The name that keys the zone in saved settings; where the system gives only an abbreviation,
        /// which many zones share, the zone id.</summary>
        public string StandardName
        {
            get { return m_zone.DisplayName.StartsWith("(UTC", StringComparison.Ordinal) ? m_zone.StandardName : m_zone.Id; }
        }

        /// <summary>The zone id under which the system registers the zone; saved in files.</summary>
        public string RegistryName
        {
            get { return m_zone.Id; }
        }

        public DateTime FromUtc(DateTime utcTime)
        {
            try
            {
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc), m_zone);
            }
            catch (ArgumentOutOfRangeException)
            {
                // At the ends of the DateTime range the time is returned as it is.
                return DateTime.SpecifyKind(utcTime, DateTimeKind.Unspecified);
            }
        }

        public DateTime ToUtc(DateTime zoneTime)
        {
            DateTime time = DateTime.SpecifyKind(zoneTime, DateTimeKind.Unspecified);
            try
            {
                return TimeZoneInfo.ConvertTimeToUtc(time, m_zone);
            }
            catch (ArgumentException)
            {
                // A time skipped when the clocks go forward, or one at the ends of the DateTime
                // range, is converted with the standard offset.
                try
                {
                    return DateTime.SpecifyKind(time - m_zone.BaseUtcOffset, DateTimeKind.Utc);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return DateTime.SpecifyKind(time, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>When daylight saving time starts in the given year, in this zone's time; empty if it does not.</summary>
        public string StartForYear(int year)
        {
            return FormatTransition(year, true);
        }

        /// <summary>When daylight saving time ends in the given year, in this zone's time; empty if it does not.</summary>
        public string EndForYear(int year)
        {
            return FormatTransition(year, false);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        private string FormatTransition(int year, bool toDaylight)
        {
            if (!m_zone.SupportsDaylightSavingTime || year < 2 || year > 9998)
            {
                return string.Empty;
            }
            // Day steps find the day of the change, hour steps then the hour.
            DateTime day = new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime end = day.AddYears(1);
            bool daylight = m_zone.IsDaylightSavingTime(day);
            for (; day < end; day = day.AddDays(1))
            {
                bool next = m_zone.IsDaylightSavingTime(day.AddDays(1));
                if (next == daylight)
                {
                    continue;
                }
                if (next == toDaylight)
                {
                    DateTime hour = day;
                    while (m_zone.IsDaylightSavingTime(hour.AddHours(1)) != next)
                    {
                        hour = hour.AddHours(1);
                    }
                    return FromUtc(hour.AddHours(1)).ToString("g", CultureInfo.CurrentCulture);
                }
                daylight = next;
            }
            return string.Empty;
        }
    }
}
