using System;
using System.Collections.Generic;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Splits [m_timeStart, m_timeEnd] into m_numIntervalsDesired equal best-fit intervals; each
    /// sample is filed into the interval its time falls in.
    /// </summary>
    internal class aaTrendDataBestFitList
    {
        /// <summary>Samples per pixel column the reduction keeps (first, min, max, last need two columns' worth).</summary>
        private const ushort ChartQualityFactor = 2;

        internal DateTime m_timeStart;
        internal DateTime m_timeEnd;
        internal int m_numIntervalsDesired;
        internal string m_tagName;

        private readonly List<aaTrendDataBestFit> m_intervals = new List<aaTrendDataBestFit>();
        private long m_intervalTicks;

        internal static ushort GetChartQualityFactor()
        {
            return ChartQualityFactor;
        }

        /// <summary>Builds the empty intervals; none when the span or the count is not positive.</summary>
        internal void SetupList()
        {
            m_intervals.Clear();
            long span = (m_timeEnd - m_timeStart).Ticks;
            if (m_numIntervalsDesired < 1 || span <= 0)
            {
                return;
            }
            m_intervalTicks = Math.Max(1, span / m_numIntervalsDesired);
            for (int i = 0; i < m_numIntervalsDesired; i++)
            {
                m_intervals.Add(new aaTrendDataBestFit { m_intervalStart = m_timeStart.AddTicks(i * m_intervalTicks) });
            }
        }

        internal int GetRecordCount()
        {
            return m_intervals.Count;
        }

        internal aaTrendDataBestFit GetAt(int index)
        {
            return m_intervals[index];
        }

        /// <summary>The interval holding the time; the end time belongs to the last one; null outside the span.</summary>
        internal aaTrendDataBestFit GetIntervalData(DateTime time)
        {
            if (m_intervals.Count == 0 || time < m_timeStart || time > m_timeEnd)
            {
                return null;
            }
            long index = (time - m_timeStart).Ticks / m_intervalTicks;
            return m_intervals[(int)Math.Min(index, m_intervals.Count - 1)];
        }

        internal void ClearList()
        {
            m_intervals.Clear();
        }
    }
}
