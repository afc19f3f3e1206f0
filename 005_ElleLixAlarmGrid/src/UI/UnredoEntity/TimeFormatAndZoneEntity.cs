/*
 * Holds a time zone string, a time format string and a TimeFormatType value. Clone builds an
 * independent copy of all three, and Dispose clears the two strings.
 */
using System;

namespace ElleLix.AlarmGrid.UI.UnredoEntity
{
    class TimeFormatAndZoneEntity : ICloneable, IDisposable
    {
        private string m_timeZones;
        private string m_timeFormat;

        public string TimeZone { 
            get 
            {
                return m_timeZones;
            }
            set 
            {
                m_timeZones = value;
            }
        }

        public string TimeFormat
        {
            get
            {
                return m_timeFormat;
            }
            set
            {
                m_timeFormat = value;
            }
        }

        internal Common.Constants.TimeFormatType TimeFormatType
        {
            get
            {
                return m_timeformattype;
            }
            set 
            {
                m_timeformattype = value;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Only the two strings are cleared; TimeFormatType keeps its value, so a disposed instance
        /// still reports its last format type.
        /// </summary>
        public void Dispose()
        {
            m_timeFormat = null;
            m_timeZones = null;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The null checks only skip assigning null to fields that start out null, so the result
        /// equals a plain field copy; strings are immutable, so sharing their references keeps the
        /// clone independent.
        /// </summary>
        public object Clone()
        {
            TimeFormatAndZoneEntity retval = new TimeFormatAndZoneEntity();
            if (this.TimeZone != null)
            {
                retval.m_timeZones = this.TimeZone;
            }
            if (this.TimeFormat != null)
            {
                retval.TimeFormat = this.TimeFormat;
            }
            retval.m_timeformattype = this.m_timeformattype;
            return retval;
        }

        private Common.Constants.TimeFormatType m_timeformattype;
        #endregion
    }
}
