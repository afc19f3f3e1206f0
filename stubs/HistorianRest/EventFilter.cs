// Stand-in for the historian's REST service: the OData $filter expressions RestClient sends, evaluated on one
// record (property name -> value). Supported: or, and, not, parentheses, eq ne gt ge lt le, and the operands
// 'text', numbers, true, false, null, datetimeoffset'...', datetime'...', guid'...' and property names. A quoted
// text on the left of a comparison names a property (RestClient quotes text property names: 'Source_Area' eq 'A1').
// Texts compare without case; a missing property is null (equal only to null, never ordered).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace HistorianRest
{
    /// <summary>
    /// The constructor cuts the filter into tokens: a parenthesis, or a run of letters, digits and
    /// "_.-:+" that may end in a quoted part, which stays whole with its prefix. Parse reads these
    /// tokens by recursive descent, with or binding loosest, then and, then not. Below not comes at
    /// most one comparison, so "a eq b eq c" leaves tokens over and throws. Each step returns a
    /// closure over the record. Order compares numbers as decimals, times in UTC, truth values,
    /// guids when either side is a Guid and both sides parse, and anything else as invariant text.
    /// A record is kept only when the whole expression yields the bool true.
    /// </summary>
    public class EventFilter
    {
        private readonly List<string> m_tokens = new List<string>();
        private int m_pos;

        /// <summary>Parses the filter; an empty filter keeps every record. Throws FormatException on bad text.</summary>
        public static Func<IDictionary<string, object>, bool> Parse(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return r => true;
            EventFilter parser = new EventFilter(filter);
            Func<IDictionary<string, object>, object> expr = parser.ParseOr();
            if (parser.m_pos != parser.m_tokens.Count)
                throw new FormatException("Unexpected '" + parser.m_tokens[parser.m_pos] + "' in $filter");
            return r => expr(r) is bool b && b;
        }

        private EventFilter(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                int start = i;
                if (c == '(' || c == ')')
                    i++;
                else
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || "_.-:+".IndexOf(text[i]) >= 0))
                        i++;
                    if (i < text.Length && text[i] == '\'')
                    {
                        // A quoted text, maybe after a type prefix; '' stands for one quote.
                        for (i++; i < text.Length; i++)
                        {
                            if (text[i] == '\'' && (i + 1 == text.Length || text[i + 1] != '\''))
                                break;
                            if (text[i] == '\'')
                                i++;
                        }
                        if (i == text.Length)
                            throw new FormatException("Unterminated text in $filter");
                        i++;
                    }
                    if (i == start)
                        throw new FormatException("Unexpected '" + c + "' in $filter");
                }
                m_tokens.Add(text.Substring(start, i - start));
            }
        }

        private string Peek { get { return m_pos < m_tokens.Count ? m_tokens[m_pos] : null; } }

        private bool Accept(string keyword)
        {
            if (!string.Equals(Peek, keyword, StringComparison.OrdinalIgnoreCase))
                return false;
            m_pos++;
            return true;
        }

        private Func<IDictionary<string, object>, object> ParseOr()
        {
            Func<IDictionary<string, object>, object> left = ParseAnd();
            while (Accept("or"))
            {
                Func<IDictionary<string, object>, object> l = left, right = ParseAnd();
                left = r => IsTrue(l(r)) || IsTrue(right(r));
            }
            return left;
        }

        private Func<IDictionary<string, object>, object> ParseAnd()
        {
            Func<IDictionary<string, object>, object> left = ParseNot();
            while (Accept("and"))
            {
                Func<IDictionary<string, object>, object> l = left, right = ParseNot();
                left = r => IsTrue(l(r)) && IsTrue(right(r));
            }
            return left;
        }

        private Func<IDictionary<string, object>, object> ParseNot()
        {
            if (Accept("not"))
            {
                Func<IDictionary<string, object>, object> operand = ParseNot();
                return r => !IsTrue(operand(r));
            }
            Func<IDictionary<string, object>, object> left = ParseOperand(true);
            string op = Peek == null ? null : Peek.ToLowerInvariant();
            if (op != "eq" && op != "ne" && op != "gt" && op != "ge" && op != "lt" && op != "le")
                return left;
            m_pos++;
            Func<IDictionary<string, object>, object> right = ParseOperand(false);
            switch (op)
            {
                case "eq": return r => Equal(left(r), right(r));
                case "ne": return r => !Equal(left(r), right(r));
                case "gt": return r => Order(left(r), right(r)) is int c && c > 0;
                case "ge": return r => Order(left(r), right(r)) is int c && c >= 0;
                case "lt": return r => Order(left(r), right(r)) is int c && c < 0;
                default: return r => Order(left(r), right(r)) is int c && c <= 0;
            }
        }

        private Func<IDictionary<string, object>, object> ParseOperand(bool textIsProperty)
        {
            string token = Peek;
            if (token == null)
                throw new FormatException("Unexpected end of $filter");
            m_pos++;
            if (token == "(")
            {
                Func<IDictionary<string, object>, object> inner = ParseOr();
                if (!Accept(")"))
                    throw new FormatException("Missing ')' in $filter");
                return inner;
            }
            int quote = token.IndexOf('\'');
            if (quote >= 0)
            {
                string text = token.Substring(quote + 1, token.Length - quote - 2).Replace("''", "'");
                string prefix = token.Substring(0, quote).ToLowerInvariant();
                object value;
                if (prefix == "datetimeoffset" || prefix == "datetime")
                    value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                else if (prefix == "guid")
                    value = Guid.Parse(text);
                else if (prefix.Length == 0)
                    value = text;
                else
                    throw new FormatException("Unknown literal " + token);
                if (textIsProperty && prefix.Length == 0)
                    return r => Property(r, text);
                return r => value;
            }
            switch (token.ToLowerInvariant())
            {
                case "true": return r => true;
                case "false": return r => false;
                case "null": return r => null;
            }
            decimal number;
            if (decimal.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return r => number;
            if (!char.IsLetter(token[0]) && token[0] != '_')
                throw new FormatException("Unexpected '" + token + "' in $filter");
            return r => Property(r, token);
        }

        private static object Property(IDictionary<string, object> record, string name)
        {
            object value;
            return record.TryGetValue(name, out value) ? value : null;
        }

        private static bool IsTrue(object value)
        {
            return value is bool b && b;
        }

        private static bool Equal(object a, object b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return Order(a, b) == 0;
        }

        /// <summary>The order of two values of one kind (number, time, truth, guid or text); null when unordered.</summary>
        private static int? Order(object a, object b)
        {
            if (a == null || b == null)
                return null;
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            if (a is DateTime && b is DateTime)
                return ((DateTime)a).ToUniversalTime().CompareTo(((DateTime)b).ToUniversalTime());
            if (a is bool && b is bool)
                return ((bool)a).CompareTo((bool)b);
            Guid ga, gb;
            if ((a is Guid || b is Guid) && Guid.TryParse(a.ToString(), out ga) && Guid.TryParse(b.ToString(), out gb))
                return ga.CompareTo(gb);
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(object value)
        {
            return value is long || value is int || value is double || value is decimal;
        }
    }
}
