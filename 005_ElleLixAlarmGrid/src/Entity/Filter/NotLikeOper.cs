/*
 * Writes negated LIKE clauses: the query form puts Not before the column (" Not Col Like 'x'"),
 * while the saved and filter forms put it after the column, and the group column gets no filter
 * clause.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using System;

namespace ElleLix.AlarmGrid.Entity.Filter
{
    public class NotLikeOper : CompareOper
    {
        public NotLikeOper()
            : base(FilterOperator.NotLike)
        {
        }

        public override string GetSQLScript(Column column, string rightparam)
        {
            return " Not " + column.GetSQlName() + " Like '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
        }

        public override string GetSaveScript(Column column, string rightparam)
        {
            // The pattern is written as given, without the apostrophe doubling used by the other
            // two forms.
            return column.ColumnName.Trim() + " Not Like '" + rightparam + "'";
        }
        public override string GetScriptForFilter(Column column, string rightparam)
        {
            if (string.Compare(column.ColumnName, "group", true) == 0)
                return "";
            else
                return GetActualColumnName(column) + " Not Like '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
