// Stand-in for the alarm manager's COM client (AlarmMgrDataProviderCOM): the filter text of SFSetFilterA, as the
// grid writes it: comparisons "Column op 'value'" (op: = != <> < <= > >= Like, Not Like) joined by AND, OR, NOT
// and parentheses, e.g. "((Provider = 'Node1' AND Group = '$System') AND Priority >= '100')". Like takes % or *
// for any text and _ or ? for one character. State also takes the groups All_ACK_Records, All_UNACK_Records,
// All_ALM_Records and All_RTN_Records; an unknown column reads as empty text. An empty filter or a missing operand matches every alarm.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlarmMgrDataProviderCOM
{
    internal class AlarmFilter
    {
        private static readonly Regex s_token = new Regex(@"\s*('(?:[^']|'')*'|<=|>=|<>|!=|=|<|>|\(|\)|[^\s'()=<>!]+)");
        private readonly List<string> m_tokens = new List<string>();
        private readonly CultureInfo m_culture;
        private int m_pos;

        internal static Func<AlarmRecord, bool> Parse(string text, CultureInfo culture)
        {
            AlarmFilter parser = new AlarmFilter(text ?? "", culture);
            Func<AlarmRecord, bool> filter = parser.Or();
            if (parser.m_pos < parser.m_tokens.Count)
                throw new FormatException("Unexpected '" + parser.m_tokens[parser.m_pos] + "' in filter: " + text);
            return filter;
        }

        private AlarmFilter(string text, CultureInfo culture)
        {
            m_culture = culture;
            foreach (Match m in s_token.Matches(text))
                m_tokens.Add(m.Groups[1].Value);
        }

        private string Peek => m_pos < m_tokens.Count ? m_tokens[m_pos] : null;

        private bool Take(string word)
        {
            if (Peek == null || !string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase))
                return false;
            m_pos++;
            return true;
        }

        private Func<AlarmRecord, bool> Or()
        {
            Func<AlarmRecord, bool> left = And();
            while (Take("OR"))
            {
                Func<AlarmRecord, bool> l = left, r = And();
                left = a => l(a) || r(a);
            }
            return left;
        }

        private Func<AlarmRecord, bool> And()
        {
            Func<AlarmRecord, bool> left = Not();
            while (Take("AND"))
            {
                Func<AlarmRecord, bool> l = left, r = Not();
                left = a => l(a) && r(a);
            }
            return left;
        }

        private Func<AlarmRecord, bool> Not()
        {
            if (Take("NOT"))
            {
                Func<AlarmRecord, bool> inner = Not();
                return a => !inner(a);
            }
            if (Take("("))
            {
                Func<AlarmRecord, bool> inner = Or();
                if (!Take(")"))
                    throw new FormatException("Missing ')' in filter");
                return inner;
            }
            if (Peek == null || Peek == ")" || Peek.Equals("AND", StringComparison.OrdinalIgnoreCase) || Peek.Equals("OR", StringComparison.OrdinalIgnoreCase))
                return a => true;
            return Comparison();
        }

        private Func<AlarmRecord, bool> Comparison()
        {
            string column = m_tokens[m_pos++];
            bool negate = Take("NOT");
            string op = Take("LIKE") ? "LIKE" : Peek;
            if (op == null)
                throw new FormatException("Missing operator after " + column);
            if (op != "LIKE")
                m_pos++;
            string value = Peek;
            if (value == null)
                throw new FormatException("Missing value after " + column + " " + op);
            m_pos++;
            if (value.StartsWith("'"))
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            Func<AlarmRecord, bool> test = Test(column, op, value);
            return negate ? (a => !test(a)) : test;
        }

        private Func<AlarmRecord, bool> Test(string column, string op, string value)
        {
            CultureInfo culture = m_culture;
            string[] states = StateGroup(value);
            if (states != null && string.Equals(column, "State", StringComparison.OrdinalIgnoreCase) && (op == "=" || op == "!=" || op == "<>"))
            {
                bool equal = op == "=";
                return a => states.Contains(a.ar_State.ToUpperInvariant()) == equal;
            }
            switch (op)
            {
                case "LIKE":
                    Regex like = new Regex("^" + Regex.Escape(value).Replace("%", ".*").Replace(@"\*", ".*").Replace("_", ".").Replace(@"\?", ".") + "$",
                        RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    return a => like.IsMatch(Convert.ToString(Value(a, column), culture));
                case "=": return a => AlarmFields.CompareToText(Value(a, column), value, culture) == 0;
                case "!=":
                case "<>": return a => AlarmFields.CompareToText(Value(a, column), value, culture) != 0;
                case "<": return a => AlarmFields.CompareToText(Value(a, column), value, culture) < 0;
                case "<=": return a => AlarmFields.CompareToText(Value(a, column), value, culture) <= 0;
                case ">": return a => AlarmFields.CompareToText(Value(a, column), value, culture) > 0;
                case ">=": return a => AlarmFields.CompareToText(Value(a, column), value, culture) >= 0;
                default: throw new FormatException("Unknown operator " + op);
            }
        }

        private static object Value(AlarmRecord a, string column)
        {
            return AlarmFields.Get(a, column) ?? "";
        }

        private static string[] StateGroup(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "ALL_ACK_RECORDS": return new[] { "ACK", "ACK_ALM", "ACK_RTN" };
                case "ALL_UNACK_RECORDS": return new[] { "UNACK", "UNACK_ALM", "UNACK_RTN" };
                case "ALL_ALM_RECORDS": return new[] { "ACK", "ACK_ALM", "UNACK_ALM" };
                case "ALL_RTN_RECORDS": return new[] { "ACK_RTN", "UNACK_RTN" };
                default: return null;
            }
        }
    }
}
