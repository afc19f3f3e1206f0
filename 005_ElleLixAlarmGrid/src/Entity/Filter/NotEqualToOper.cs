/*
 * Builds inequality clauses for a filter column in three textual forms: a database query, a saved
 * filter string and an in-memory filter expression. The state column is handled apart, turning a
 * grouped state description into several inequalities joined with and, while the group column
 * yields no filter-expression clause.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using System;

namespace ElleLix.AlarmGrid.Entity.Filter
{
    public class NotEqualToOper : CompareOper
    {
        public NotEqualToOper()
            : base(FilterOperator.NotEqualTo)
        {
        }

        public override string GetSQLScript(Column column, string rightparam)
        {
            // Only the state column, matched case-insensitively, gets the expanded form; any other
            // column uses its SQL name and the GetNodeValue result with apostrophes doubled, so
            // O'Neil becomes 'O''Neil'.
            if (string.Compare(column.ColumnName, "state", true) == 0)
            {
                string sOutEqual = "";
                // DescriptionToEnum maps the description text to an AlarmState member, and that
                // member decides which raw state names are excluded.
                AlarmState oState = (AlarmState)EnumDescriptionAttribute.DescriptionToEnum(AlarmState.ACK, rightparam);
                if (oState == AlarmState.All_ACK_Records)
                {
                    // Each group expands to one inequality per member state using the column name
                    // unchanged, e.g. All_RTN_Records on column State gives (State <> 'ACK_RTN'
                    // and State <> 'UNACK_RTN').
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK") + " and " + getscript(column.ColumnName, "<>", "ACK_ALM") + " and " + getscript(column.ColumnName, "<>", "ACK_RTN") + ")";
                }
                else if (oState == AlarmState.All_ALM_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK_ALM") + " and " + getscript(column.ColumnName, "<>", "ACK") + " and " + getscript(column.ColumnName, "<>", "UNACK_ALM") + ")";
                }
                else if (oState == AlarmState.All_RTN_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK_RTN") + " and " + getscript(column.ColumnName, "<>", "UNACK_RTN") + ")";
                }
                else if (oState == AlarmState.All_UNACK_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "UNACK_ALM") + " and " + getscript(column.ColumnName, "<>", "UNACK") + " and " + getscript(column.ColumnName, "<>", "UNACK_RTN") + ")"; ;
                }
                else
                {
                    // A single state is written by its enum member name, not by its description
                    // text.
                    sOutEqual = getscript(column.ColumnName, "<>", oState.ToString());
                }
                return sOutEqual;
            }
            else
                return column.GetSQlName() + " <> '" + (GetNodeValue(column, rightparam) ?? string.Empty).Replace("'", "''") + "'";
        }
        public override string GetSaveScript(Column column, string rightparam)
        {
            // The saved form uses != and the trimmed column name, with the GetNodeValue result
            // placed between quotes as returned.
            return column.ColumnName.Trim() + " != '" + GetNodeValue(column, rightparam) + "'";
        }

        public override string GetScriptForFilter(Column column, string rightparam)
        {
            // Same state expansion as GetSQLScript; other columns are renamed by
            // GetActualColumnName, e.g. class becomes ClassBak, and compared with the raw right
            // parameter rather than GetNodeValue.
            if (string.Compare(column.ColumnName, "state", true) == 0)
            {
                string sOutEqual = "";
                AlarmState oState = (AlarmState)EnumDescriptionAttribute.DescriptionToEnum(AlarmState.ACK, rightparam);
                if (oState == AlarmState.All_ACK_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK") + " and " + getscript(column.ColumnName, "<>", "ACK_ALM") + " and " + getscript(column.ColumnName, "<>", "ACK_RTN") + ")";
                }
                else if (oState == AlarmState.All_ALM_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK_ALM") + " and " + getscript(column.ColumnName, "<>", "ACK") + " and " + getscript(column.ColumnName, "<>", "UNACK_ALM") + ")";
                }
                else if (oState == AlarmState.All_RTN_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "ACK_RTN") + " and " + getscript(column.ColumnName, "<>", "UNACK_RTN") + ")";
                }
                else if (oState == AlarmState.All_UNACK_Records)
                {
                    sOutEqual = "(" + getscript(column.ColumnName, "<>", "UNACK_ALM") + " and " + getscript(column.ColumnName, "<>", "UNACK") + " and " + getscript(column.ColumnName, "<>", "UNACK_RTN") + ")"; ;
                }
                else
                {
                    sOutEqual = getscript(column.ColumnName, "<>", oState.ToString());
                }
                return sOutEqual;
            }
            else if (string.Compare(column.ColumnName, "group", true) == 0)
                return "";
            else
                return GetActualColumnName(column) + " <> '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
        }
        /// <summary>
        /// Joins name, operator and quoted value with single spaces; callers in this class pass
        /// only fixed state names.
        /// </summary>
        private string getscript(string columnname, string operatorname, string valuename)
        {
            return columnname + " " + operatorname + " '" + valuename + "'";
        }
    }
}
