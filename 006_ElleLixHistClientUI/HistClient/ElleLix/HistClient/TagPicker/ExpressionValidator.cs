/*
 * A recursive-descent check of expression syntax. Validate resets the shared state (text,
 * position, error), ParseSum reads operands joined by binary operators, and ParseOperand reads
 * signs, parenthesised sums, bracketed names, words and call argument lists, calling ParseSum
 * again for the nested parts. Every method advances the one m_position, and SkipBlanks runs before
 * each character test. The first Fail records the message and returns false, and every caller
 * passes that false straight up, so checking stops at the first fault.
 */
using System.Globalization;
using System.Windows.Forms;

namespace ElleLix.HistClient.TagPicker
{
    /// <summary>
    /// Checks the text of an expression pen before it is used: operands are numbers, tag names
    /// (letters, digits and _ . $ #, or any text in square brackets) and function calls
    /// name(argument, ...); they are joined by + - * / ^ % and grouped by parentheses, with an
    /// optional sign in front.
    /// </summary>
    public class ExpressionValidator
    {
        private string m_text;
        /// <summary>
        /// Index of the next unread character, shared by all the parse methods.
        /// </summary>
        private int m_position;
        /// <summary>
        /// Null while the text is well formed; Fail sets it, and Validate shows it to the user.
        /// </summary>
        private string m_error;

        /// <summary>True for a well-formed expression; otherwise tells the user what is wrong and returns false.</summary>
        public bool Validate(IWin32Window owner, string expression)
        {
            m_text = expression ?? string.Empty;
            m_position = 0;
            m_error = null;
            if (m_text.Trim().Length == 0)
            {
                m_error = "The expression is empty.";
            }
            else if (ParseSum() && SkipBlanks() < m_text.Length)
            {
                // Reached when a whole sum parsed but text is left. For example, "a b" stops after
                // a: position 2 holds b, giving "Unexpected 'b' (position 3)."
                Fail("Unexpected '" + m_text[m_position] + "'");
            }
            if (m_error == null)
            {
                return true;
            }
            MessageBox.Show(owner, m_error, "Expression", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private bool ParseSum()
        {
            if (!ParseOperand())
            {
                return false;
            }
            // All operators share one level, so only the form is checked, not precedence. Any
            // other character ends the loop and is left for the caller, such as ')' or ','.
            while (SkipBlanks() < m_text.Length && "+-*/^%".IndexOf(m_text[m_position]) >= 0)
            {
                m_position++;
                if (!ParseOperand())
                {
                    return false;
                }
            }
            return true;
        }

        private bool ParseOperand()
        {
            if (SkipBlanks() >= m_text.Length)
            {
                return Fail("An operand is missing at the end");
            }
            char c = m_text[m_position];
            if (c == '+' || c == '-')
            {
                m_position++;
                // Signs may repeat: "--5" recurses once per sign.
                return ParseOperand();
            }
            if (c == '(')
            {
                m_position++;
                return ParseSum() && Expect(')');
            }
            if (c == '[')
            {
                int close = m_text.IndexOf(']', m_position + 1);
                // The first ']' closes the name, so brackets do not nest. "[]" is rejected as
                // empty.
                if (close < 0 || close == m_position + 1)
                {
                    return Fail("A tag name in brackets is not closed or is empty");
                }
                m_position = close + 1;
                return true;
            }
            int start = m_position;
            while (m_position < m_text.Length && (char.IsLetterOrDigit(m_text[m_position]) || "_.$#".IndexOf(m_text[m_position]) >= 0))
            {
                m_position++;
            }
            if (m_position == start)
            {
                return Fail("An operand is missing before '" + c + "'");
            }
            string word = m_text.Substring(start, m_position - start);
            double number;
            // Only words that start with a digit must be numbers: "2x" fails, while a word
            // starting with a letter is a tag or function name.
            if (char.IsDigit(word[0]) && !double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return Fail("'" + word + "' is not a number");
            }
            if (SkipBlanks() < m_text.Length && m_text[m_position] == '(')
            {
                m_position++;
                // An empty call such as "f()" is accepted.
                if (SkipBlanks() < m_text.Length && m_text[m_position] == ')')
                {
                    m_position++;
                    return true;
                }
                // Each argument is a full sum. The ++m_position > 0 test is always true and only
                // steps past the comma.
                do
                {
                    if (!ParseSum())
                    {
                        return false;
                    }
                }
                while (SkipBlanks() < m_text.Length && m_text[m_position] == ',' && ++m_position > 0);
                return Expect(')');
            }
            return true;
        }

        private bool Expect(char c)
        {
            if (SkipBlanks() < m_text.Length && m_text[m_position] == c)
            {
                m_position++;
                return true;
            }
            return Fail("'" + c + "' is missing");
        }

        private int SkipBlanks()
        {
            while (m_position < m_text.Length && char.IsWhiteSpace(m_text[m_position]))
            {
                m_position++;
            }
            return m_position;
        }

        private bool Fail(string message)
        {
            // Positions are reported counting from 1.
            m_error = string.Format("{0} (position {1}).", message, m_position + 1);
            return false;
        }
    }
}
