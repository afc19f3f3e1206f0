namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The duration of a time range. The fixed durations (Minute1 … Day90) are the last N
    /// minutes, hours or days up to the range's end; <see cref="aaTimeRangePicker.TimeSpan"/>
    /// gives their length. The others have no fixed length: the range keeps the start and end it
    /// was given. Several names stand for the same fixed duration.
    /// </summary>
    public enum aaTimeRangeEnumeration
    {
        /// <summary>A start and end chosen by the user.</summary>
        Custom = 0,
        Minute1 = 1,
        Minute5 = 2,
        Minute10 = 3,
        Minute15 = 4,
        Minute30 = 5,
        Hour1 = 6,
        Hour2 = 7,
        Hour4 = 8,
        Hour8 = 9,
        Hour12 = 10,
        Day1 = 11,
        Day2 = 12,
        Day7 = 13,
        Day14 = 14,
        Day30 = 15,
        Day90 = 16,
        /// <summary>A range cut out of the chart (zoom).</summary>
        CustomTimeRange = 17,
        /// <summary>A duration given by the user that follows the current time.</summary>
        CUR_SPECIFIC = 18,
        /// <summary>A span that is none of the fixed durations.</summary>
        Undefined = 19,
        /// <summary>The last range of the current length up to the current time.</summary>
        aaTR_LastSysTimeRange = 20,
        /// <summary>No duration was given.</summary>
        None = 21,

        OneHour = Hour1,
        DurationLastHour = Hour1,
        aaTR_Last30Min = Minute30,
        aaTR_Last1Hour = Hour1,
        aaTR_Last4Hours = Hour4,
        aaTR_Last1Day = Day1
    }
}
