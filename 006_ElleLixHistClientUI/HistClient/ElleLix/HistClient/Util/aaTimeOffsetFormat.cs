using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Text forms of a time offset (a pen's shift in time, or a time relative to a reference):
    /// canonical "[-][d.]hh:mm:ss[.fff]", long "+1d 2h 3m 4.5s" and short axis labels.
    /// </summary>
    public static class aaTimeOffsetFormat
    {
        private static readonly Regex s_longForm = new Regex(
            @"^\s*(?<sign>[+-])?\s*(?:(?<d>\d+)\s*d)?\s*(?:(?<h>\d+)\s*h)?\s*(?:(?<m>\d+)\s*m(?!s))?\s*(?:(?<s>\d+(?:[.,]\d+)?)\s*s)?\s*$",
            RegexOptions.IgnoreCase);

        /// <summary>Canonical form, e.g. "-1.02:03:04.500"; milliseconds only when not zero.</summary>
        public static string ToCanonicalForm(TimeSpan offset)
        {
            StringBuilder text = new StringBuilder();
            if (offset < TimeSpan.Zero)
            {
                text.Append('-');
                offset = offset.Negate();
            }
            if (offset.Days > 0)
            {
                text.Append(offset.Days.ToString(CultureInfo.InvariantCulture)).Append('.');
            }
            text.Append(offset.ToString(offset.Milliseconds != 0 ? @"hh\:mm\:ss\.fff" : @"hh\:mm\:ss", CultureInfo.InvariantCulture));
            return text.ToString();
        }

        /// <summary>Long form with a sign and the non-zero units, e.g. "+1d 2h 3m 4.5s".</summary>
        public static string ToLongForm(TimeSpan offset)
        {
            StringBuilder text = new StringBuilder(offset < TimeSpan.Zero ? "-" : "+");
            offset = offset.Duration();
            if (offset.Days > 0)
            {
                text.Append(offset.Days).Append("d ");
            }
            if (offset.Hours > 0)
            {
                text.Append(offset.Hours).Append("h ");
            }
            if (offset.Minutes > 0)
            {
                text.Append(offset.Minutes).Append("m ");
            }
            double seconds = offset.Seconds + offset.Milliseconds / 1000.0;
            if (seconds > 0 || text.Length == 1)
            {
                text.Append(seconds.ToString("0.###", CultureInfo.InvariantCulture)).Append('s');
            }
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// Short labels for a series of offsets, all with the same precision: "+hh:mm", with
        /// seconds and milliseconds only if some offset has them, and days as "+1d hh:mm".
        /// </summary>
        public static string[] ToShortForm(TimeSpan[] offsets)
        {
            bool seconds = false;
            bool milliseconds = false;
            foreach (TimeSpan offset in offsets)
            {
                seconds |= offset.Seconds != 0;
                milliseconds |= offset.Milliseconds != 0;
            }
            string format = milliseconds ? @"hh\:mm\:ss\.fff" : seconds ? @"hh\:mm\:ss" : @"hh\:mm";
            string[] labels = new string[offsets.Length];
            for (int i = 0; i < offsets.Length; i++)
            {
                TimeSpan offset = offsets[i].Duration();
                string sign = offsets[i] < TimeSpan.Zero ? "-" : "+";
                string days = offset.Days > 0 ? offset.Days.ToString(CultureInfo.InvariantCulture) + "d " : "";
                labels[i] = sign + days + offset.ToString(format, CultureInfo.InvariantCulture);
            }
            return labels;
        }

        /// <summary>
        /// Reads the canonical or the long form. Throws FormatException for other text.
        /// </summary>
        public static TimeSpan ParseTimeOffset(string text)
        {
            if (text == null || text.Trim().Length == 0)
            {
                throw new FormatException("Empty time offset.");
            }
            string trimmed = text.Trim();
            TimeSpan offset;
            string unsigned = trimmed.TrimStart('+');
            // Only text with a colon is read as the canonical form; a bare number would be days.
            if (unsigned.IndexOf(':') >= 0 && TimeSpan.TryParse(unsigned, CultureInfo.InvariantCulture, out offset))
            {
                return offset;
            }
            Match match = s_longForm.Match(trimmed);
            if (!match.Success || trimmed.TrimStart('+', '-', ' ').Length == 0)
            {
                throw new FormatException("Invalid time offset: " + text);
            }
            offset = new TimeSpan(Number(match, "d"), Number(match, "h"), Number(match, "m"), 0)
                + TimeSpan.FromMilliseconds(Math.Round(double.Parse(
                    match.Groups["s"].Success ? match.Groups["s"].Value.Replace(',', '.') : "0",
                    CultureInfo.InvariantCulture) * 1000));
            return match.Groups["sign"].Value == "-" ? offset.Negate() : offset;
        }

        private static int Number(Match match, string group)
        {
            return match.Groups[group].Success ? int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
        }
    }
}
