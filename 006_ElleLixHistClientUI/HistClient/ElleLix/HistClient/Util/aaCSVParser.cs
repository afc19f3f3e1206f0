using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Reads comma separated data whose list, decimal and time separators are not known in
    /// advance (files saved under another locale): they are worked out from the data itself.
    /// </summary>
    public static class aaCSVParser
    {
        private static readonly char[] s_listSeparators = { ',', ';', '\t', '|' };
        private static readonly char[] s_numberSeparators = { '.', ',', ':' };

        public static IList ReadFile(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8, true))
            {
                return ReadStream(reader);
            }
        }

        /// <summary>Reads a file, or the document at an http(s) address.</summary>
        public static IList ReadSource(string source)
        {
            Uri uri;
            if (Uri.TryCreate(source, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    using (StreamReader reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(client.DownloadString(uri)))))
                    {
                        return ReadStream(reader);
                    }
                }
            }
            return ReadFile(source);
        }

        /// <summary>The lines of the stream; empty lines are left out.</summary>
        public static IList ReadStream(StreamReader reader)
        {
            ArrayList lines = new ArrayList();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length > 0)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        public static string WrapInDoubleQuotes(string value)
        {
            return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The list separator that splits the most lines into exactly the expected number of
        /// values; the culture's list separator when none does.
        /// </summary>
        public static char DetermineListSeparator(IList lines, int numberOfColumns)
        {
            string cultureSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            char best = cultureSeparator.Length == 1 ? cultureSeparator[0] : ',';
            int bestCount = 0;
            foreach (char separator in s_listSeparators)
            {
                int count = 0;
                foreach (string line in lines)
                {
                    if (Split(line, separator).Count == numberOfColumns)
                    {
                        count++;
                    }
                }
                if (count > bestCount)
                {
                    best = separator;
                    bestCount = count;
                }
            }
            return best;
        }

        /// <summary>Removes the first line when its first value holds no digit (column names).</summary>
        public static void RemoveHeaderRow(IList lines, char listSeparator)
        {
            if (lines.Count == 0)
            {
                return;
            }
            List<string> values = Split((string)lines[0], listSeparator);
            foreach (char c in values[0])
            {
                if (char.IsDigit(c))
                {
                    return;
                }
            }
            lines.RemoveAt(0);
        }

        /// <summary>
        /// The values of each line, unquoted, one row per line. Values past the expected number
        /// are ignored; a line with fewer values throws a FormatException naming it.
        /// </summary>
        public static string[,] ConvertToArray(IList lines, int numberOfColumns, char listSeparator)
        {
            string[,] data = new string[lines.Count, numberOfColumns];
            for (int row = 0; row < lines.Count; row++)
            {
                List<string> values = Split((string)lines[row], listSeparator);
                if (values.Count < numberOfColumns)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                        "Line {0} has {1} values instead of {2}: {3}", row + 1, values.Count, numberOfColumns, lines[row]));
                }
                for (int column = 0; column < numberOfColumns; column++)
                {
                    data[row, column] = values[column].Trim();
                }
            }
            return data;
        }

        /// <summary>
        /// Records, for each of '.', ',' and ':', the most times it occurs in one value of the
        /// column (separatorFrequencies) and in the time-of-day part of one value, the text after
        /// its last space (colonFrequencies). Both tables keep their maxima over several calls.
        /// </summary>
        public static void ExamineColumnForSeparators(string[,] data, int column, Hashtable colonFrequencies,
            Hashtable separatorFrequencies)
        {
            for (int row = 0; row < data.GetLength(0); row++)
            {
                string value = data[row, column] ?? "";
                string timeOfDay = value.Substring(value.LastIndexOf(' ') + 1);
                foreach (char separator in s_numberSeparators)
                {
                    KeepMaximum(separatorFrequencies, separator, Count(value, separator));
                    KeepMaximum(colonFrequencies, separator, Count(timeOfDay, separator));
                }
            }
        }

        /// <summary>
        /// The decimal separator of number columns: the one of '.' and ',' that never occurs more
        /// than once in a value while the other does not occur (or occurs more often, as a
        /// thousands separator). The guess when the data does not tell.
        /// </summary>
        public static char DetermineDecimalSeparator(Hashtable colonFrequencies, Hashtable separatorFrequencies,
            char decimalSeparator)
        {
            int points = Frequency(separatorFrequencies, '.');
            int commas = Frequency(separatorFrequencies, ',');
            if (points == 1 && commas != 1)
            {
                return '.';
            }
            if (commas == 1 && points != 1)
            {
                return ',';
            }
            return decimalSeparator;
        }

        /// <summary>
        /// The time separator of a time column: ':' when it occurs at least twice in a time of
        /// day (hh:mm:ss), otherwise the separator occurring most often there, at least twice,
        /// preferring one that is not the decimal separator. The guess when none does.
        /// </summary>
        public static char DetermineTimeSeparator(Hashtable colonFrequencies, Hashtable separatorFrequencies,
            char decimalSeparator, char timeSeparator)
        {
            if (Frequency(colonFrequencies, ':') >= 2)
            {
                return ':';
            }
            char best = timeSeparator;
            int bestCount = 1;
            foreach (char separator in s_numberSeparators)
            {
                int count = Frequency(colonFrequencies, separator);
                if (count > bestCount || (count == bestCount && count > 1 && best == decimalSeparator))
                {
                    best = separator;
                    bestCount = count;
                }
            }
            return best;
        }

        /// <summary>Splits a line at the separator outside double quotes and unquotes the values.</summary>
        private static List<string> Split(string line, char separator)
        {
            List<string> values = new List<string>();
            StringBuilder value = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        value.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = !quoted;
                    }
                }
                else if (c == separator && !quoted)
                {
                    values.Add(value.ToString());
                    value.Length = 0;
                }
                else
                {
                    value.Append(c);
                }
            }
            values.Add(value.ToString());
            return values;
        }

        private static int Count(string value, char c)
        {
            int count = 0;
            foreach (char v in value)
            {
                if (v == c)
                {
                    count++;
                }
            }
            return count;
        }

        private static void KeepMaximum(Hashtable frequencies, char separator, int count)
        {
            if (count > Frequency(frequencies, separator))
            {
                frequencies[separator] = count;
            }
        }

        private static int Frequency(Hashtable frequencies, char separator)
        {
            object count = frequencies[separator];
            return count == null ? 0 : (int)count;
        }
    }
}
