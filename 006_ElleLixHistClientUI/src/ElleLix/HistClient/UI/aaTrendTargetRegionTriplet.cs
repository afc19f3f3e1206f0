/*
 * Holds one band point of a target region as a time offset and a low/high pair, and moves it
 * between three forms: the TIME, LOW and HIGH attributes of the saved trend XML, the three
 * editable texts (time, low, high) for the region's grid, and rows of an imported CSV file.
 * Equality compares all three fields exactly, so duplicate points can be recognised.
 */
using System;
using System.Globalization;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// One band point of a trend target region: a time offset from the trend's reference time and
    /// the low and high values the pen should stay between at that time.
    /// </summary>
    public class aaTrendTargetRegionTriplet : ITargetRegionElement
    {
        private TimeSpan m_time;
        private double m_low;
        private double m_high;

        public TimeSpan Time { get { return m_time; } }
        public long Ticks { get { return m_time.Ticks; } }
        public double Low { get { return m_low; } }
        public double High { get { return m_high; } }

        public ITargetRegionElement Copy()
        {
            // Every field is a TimeSpan or a double, which are value types, so the shallow clone
            // is fully independent of this point.
            return (ITargetRegionElement)MemberwiseClone();
        }

        public ITargetRegionElement FromXml(aaXmlTools xml)
        {
            m_time = xml.TimeSpanAttribute("TIME", TimeSpan.Zero);
            xml.DoubleAttribute("LOW", ref m_low);
            xml.DoubleAttribute("HIGH", ref m_high);
            return this;
        }

        public ITargetRegionElement ToXml(aaXmlTools xml)
        {
            xml.AddNewAttribute("TIME", m_time);
            xml.AddNewAttribute("LOW", m_low);
            xml.AddNewAttribute("HIGH", m_high);
            return this;
        }

        public string[] GetData()
        {
            // The order and formats here (canonical time form, current-culture numbers) match what
            // SetData parses back.
            return new string[] { aaTimeOffsetFormat.ToCanonicalForm(m_time), m_low.ToString(CultureInfo.CurrentCulture), m_high.ToString(CultureInfo.CurrentCulture) };
        }

        /// <summary>Takes edited texts (time, low, high); on a bad one names its column and keeps the old values.</summary>
        public bool SetData(string[] data, ref int errorIndex, ref string errorMessage)
        {
            TimeSpan time;
            double low, high;
            try
            {
                // errorIndex is moved forward before each parse, so when one throws it still names
                // the failing column. For example, the texts "00:05:00", "x", "10" stop at index
                // 1.
                errorIndex = 0;
                time = aaTimeOffsetFormat.ParseTimeOffset(data[0]);
                errorIndex = 1;
                low = double.Parse(data[1], CultureInfo.CurrentCulture);
                errorIndex = 2;
                high = double.Parse(data[2], CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
            // The fields are assigned only after all three texts parse, so a failed edit leaves
            // the point unchanged.
            m_time = time;
            m_low = low;
            m_high = high;
            errorIndex = -1;
            return true;
        }

        /// <summary>Reads one CSV row (time offset, low, high) written with the given separators.</summary>
        public void ParseCSV(string[,] data, int rowIndex, char decimalSeparator, char timeSeparator)
        {
            NumberFormatInfo number = new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator.ToString() };
            // The file's time separator is turned into ':' before parsing. With '.' as the
            // separator, "00.05.00" becomes "00:05:00".
            m_time = aaTimeOffsetFormat.ParseTimeOffset(data[rowIndex, 0].Trim().Replace(timeSeparator, ':'));
            m_low = double.Parse(data[rowIndex, 1].Trim(), NumberStyles.Float, number);
            m_high = double.Parse(data[rowIndex, 2].Trim(), NumberStyles.Float, number);
        }

        public override bool Equals(object obj)
        {
            aaTrendTargetRegionTriplet other = obj as aaTrendTargetRegionTriplet;
            return other != null && other.m_time == m_time && other.m_low == m_low && other.m_high == m_high;
        }

        public override int GetHashCode()
        {
            // The XOR combines the same three fields Equals compares, so equal points give equal
            // hashes.
            return m_time.GetHashCode() ^ m_low.GetHashCode() ^ m_high.GetHashCode();
        }
    }
}
