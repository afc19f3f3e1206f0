using System;
using System.Globalization;
using ElleLix.HistClient.Database;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Date/time formats of the current culture, with and without milliseconds, and the reading
    /// of OPC quality values.
    /// </summary>
    public static class aaFormatUtilities
    {
        /// <summary>The culture's short date and long time pattern.</summary>
        public static string NominalDateTimeFormat
        {
            get
            {
                DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
                return format.ShortDatePattern + " " + format.LongTimePattern;
            }
        }

        /// <summary>The culture's long time pattern with milliseconds after the seconds.</summary>
        public static string LongTimeFormatMillisecondPrecision
        {
            get
            {
                string pattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                int seconds = pattern.LastIndexOf("ss", StringComparison.Ordinal);
                if (seconds < 0)
                {
                    return pattern;
                }
                string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                return pattern.Insert(seconds + 2, "'" + separator + "'fff");
            }
        }

        public static string NominalDateTimeFormatMillisecondPrecision
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + LongTimeFormatMillisecondPrecision; }
        }

        public static string FormatToMillisecondPrecision(DateTime time)
        {
            return time.ToString(NominalDateTimeFormatMillisecondPrecision, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The quality class of an OPC quality value, from its two top bits: 11 good, 01
        /// uncertain, 00 bad. The unused class 10 and values outside a byte mean no data.
        /// </summary>
        public static aaOPCQuality Quality(int quality)
        {
            if (quality < 0 || quality > 0xFF)
            {
                return aaOPCQuality.NoData;
            }
            switch (quality & 0xC0)
            {
                case 0xC0:
                    return aaOPCQuality.Good;
                case 0x40:
                    return aaOPCQuality.Uncertain;
                case 0x00:
                    return aaOPCQuality.Bad;
                default:
                    return aaOPCQuality.NoData;
            }
        }

        /// <summary>The quality class followed by the value, e.g. "Good (192)".</summary>
        public static string QualityString(int quality)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Quality(quality), quality);
        }
    }
}
