using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// One best-fit interval of a real-time pen: the first, last, minimum and maximum value seen in
    /// the interval, with their times and qualities, so that a reduced data set keeps the shape.
    /// </summary>
    internal class aaTrendDataBestFit
    {
        internal DateTime m_intervalStart;
        internal DateTime m_firstValueTime;
        internal DateTime m_lastValueTime;
        internal DateTime m_minValueTime;
        internal DateTime m_maxValueTime;
        internal double m_firstValue;
        internal double m_lastValue;
        internal double m_minValue;
        internal double m_maxValue;
        internal int m_firstValueQuality;
        internal int m_lastValueQuality;
        internal int m_minValueQuality;
        internal int m_maxValueQuality;
        internal int m_minIndex;
        internal int m_maxIndex;
        internal int m_numValuesSeen;

        /// <summary>
        /// Takes one sample: the first one seeds every slot, later ones move the last, minimum and
        /// maximum slots. The index records the order in which minimum and maximum were seen.
        /// </summary>
        internal void AssignValue(DateTime time, double value, int quality)
        {
            if (m_numValuesSeen == 0)
            {
                m_firstValueTime = time;
                m_firstValue = value;
                m_firstValueQuality = quality;
                m_minValueTime = m_maxValueTime = time;
                m_minValue = m_maxValue = value;
                m_minValueQuality = m_maxValueQuality = quality;
                m_minIndex = m_maxIndex = 0;
            }
            else
            {
                if (value < m_minValue)
                {
                    m_minValue = value;
                    m_minValueTime = time;
                    m_minValueQuality = quality;
                    m_minIndex = m_numValuesSeen;
                }
                if (value > m_maxValue)
                {
                    m_maxValue = value;
                    m_maxValueTime = time;
                    m_maxValueQuality = quality;
                    m_maxIndex = m_numValuesSeen;
                }
            }
            m_lastValueTime = time;
            m_lastValue = value;
            m_lastValueQuality = quality;
            m_numValuesSeen++;
        }
    }
}
