// Stand-in for the grid UI library's (Infragistics WinForms) FilterConditionsCollection: the conditions of a column
// filter, as the user typed them in the grid's filter row. A condition is a text with an optional leading operator
// (=, <>, <, <=, >, >=) compared with the cell value; without one, the cell text must start with it (case ignored).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Win.UltraWinGrid
{
    public class FilterConditionsCollection
    {
        private static readonly string[] Operators = { "<>", "<=", ">=", "=", "<", ">" };
        private readonly List<string> conditions = new List<string>();

        internal FilterConditionsCollection()
        {
        }

        public int Count
        {
            get { return conditions.Count; }
        }

        /// <summary>The condition as typed in the filter row; setting an empty text removes it.</summary>
        internal string Text
        {
            get { return conditions.Count == 0 ? string.Empty : conditions[0]; }
            set
            {
                conditions.Clear();
                if (!string.IsNullOrWhiteSpace(value))
                {
                    conditions.Add(value.Trim());
                }
            }
        }

        /// <summary>Whether the value of <paramref name="column"/> in a row meets every condition.</summary>
        internal bool Matches(UltraGridColumn column, object value)
        {
            foreach (string condition in conditions)
            {
                string op = Array.Find(Operators, o => condition.StartsWith(o, StringComparison.Ordinal));
                if (op == null)
                {
                    if (!column.GetText(value).StartsWith(condition, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                    continue;
                }
                int result = UltraGridBase.CompareValues(value, ToValue(condition.Substring(op.Length).Trim(), value));
                bool met = op == "=" ? result == 0 : op == "<>" ? result != 0 : op == "<" ? result < 0
                    : op == "<=" ? result <= 0 : op == ">" ? result > 0 : result >= 0;
                if (!met)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The operand as a value of the cell value's type when it reads as one, else the text.</summary>
        private static object ToValue(string operand, object value)
        {
            if (value == null || value is DBNull || value is string)
            {
                return operand;
            }
            try
            {
                return Convert.ChangeType(operand, value.GetType(), CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return operand;
            }
        }
    }
}
