/*
 * Base filter operator that turns a column and a right-hand value into clause text for a database
 * query, a display string, a saved filter, an OData query and an in-memory filter expression.
 * Setting Operator caches its name/description pair, and that description is the operator text
 * placed into most clauses. Subclasses override the script methods and reuse GetActualColumnName
 * and ToODATAOperator. Each script method returns an empty string for a null column, and most
 * return just the column name when the operator is NotSet.
 */
using System;
using System.Globalization;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Constants;
using System.Windows;
using ElleLix.AlarmGrid.Common.HotBackUp;
namespace ElleLix.AlarmGrid.Entity.Filter
{
    public class Oper : ICloneable
    {
        private FilterOperator m_Operator;
        /// <summary>
        /// Refreshed on every Operator set; the constructor goes through the property, so it is
        /// filled from construction on.
        /// </summary>
        protected EnumDescriptionAttribute.NameDesc m_NameDesc;
        public FilterOperator Operator
        {

            get
            {
                return m_Operator;
            }
            set
            {
                m_Operator = value;
                m_NameDesc = EnumDescriptionAttribute.GetEnumNameValue(value);
            }
        }

        public Oper(FilterOperator inOperator)
        {
            Operator = inOperator;
        }

        public virtual string GetSQLScript(Column column, string rightparam)
        {
            if (column == null)
                return "";
            if (Operator == FilterOperator.NotSet)
                return column.GetSQlName();
            else
            {
                // Apostrophes in the value are doubled so it stays one SQL string literal; a null
                // value becomes ''.
                return column.GetSQlName() + " " + m_NameDesc.Description + " '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
            }
        }
        public virtual string GetShowScript(Column column, string rightparam)
        {
            if(column == null)
            {
                return "";
            }
            // Display text uses the trimmed display name and quotes the value exactly as given.
            if(Operator == FilterOperator.NotSet)
                return column.DisplayName.Trim();
            else
                return column.DisplayName.Trim() + " " + m_NameDesc.Description + " '" + rightparam + "'";
        }
        public virtual string GetSaveScript(Column column, string rightparam)
        {
            if(column == null)
            {
                return "";
            }
            if(Operator == FilterOperator.NotSet)
                return column.ColumnName.Trim();
            else
                return column.ColumnName.Trim() + " " + m_NameDesc.Description + " '" + rightparam + "'";
        }


        public virtual string GetSaveODataScript(Column column, string rightparam)
        {
            if(column == null)
            {
                return "";
            }
            if (Operator == FilterOperator.NotSet)
                return column.ColumnName.Trim();
            else
            {
                // Maps the grid column to its OData property name; Alarm_Class gets a custom
                // translation because the value Event is expressed through IsAlarm.
                String sPropertyName = column.GetODataColumnName(column.ColumnName.Trim());


                if (string.Compare(sPropertyName, "Alarm_Class", true) == 0)
                {
                    return GetSpecialODataScriptForAlarmClassFilter((rightparam ?? string.Empty).Replace("'", "''"), Operator);
                }

                // The property is quoted unless its type is numeric-like, and the value is
                // formatted for its type, e.g. Numeric column Priority with EqualTo and 5 gives
                // Priority eq 5.
                return ConvertToODataPropertyName(column.Type, sPropertyName) + " " + ToODATAOperator(Operator) + " " + ConvertToODataValue(column.Type, rightparam);

            }
        }

        private String GetSpecialODataScriptForAlarmClassFilter(string queryValue, FilterOperator op)
        {
            // Case-insensitive ordering of the value against "Event": zero means Event itself,
            // negative sorts before it, positive after it.
            var evt = String.Compare(queryValue, "Event", true);


            // Events act as if their class were EVENT: records with IsAlarm false are added
            // whenever EVENT itself would pass the test, e.g. LargeThan 'Critical' adds them
            // because EVENT sorts after 'Critical'.
            if (op != FilterOperator.Like && op != FilterOperator.NotLike)
            {
                // For Event itself, EqualTo selects only events and NotEqualTo only alarms; the
                // ordered tests compare with 'EVENT' and add events only when equality is allowed.
                if (evt == 0) //Event
                {

                    switch (op)
                    {
                        case FilterOperator.EqualTo:
                            return "IsAlarm eq false";
                        case FilterOperator.NotEqualTo:
                            return "IsAlarm eq true";
                        case FilterOperator.SmallThan:
                            return "'Alarm_Class' lt 'EVENT'";
                        case FilterOperator.SmallOrEqualTo:
                            return "('Alarm_Class' lt 'EVENT' or IsAlarm eq false)";
                        case FilterOperator.LargeThan:
                            return "'Alarm_Class' gt 'EVENT'";
                        case FilterOperator.LargeOrEqualTo:
                            return "('Alarm_Class' gt 'EVENT' or IsAlarm eq false)";
                    }
                }
                else if (evt < 0) //< Event
                {
                    switch (op)
                    {
                        case FilterOperator.EqualTo:
                            return "'Alarm_Class' eq " + "'" + queryValue + "'";
                        case FilterOperator.NotEqualTo:
                            return "('Alarm_Class' ne " + "'" + queryValue + "' or IsAlarm eq false)";
                        case FilterOperator.SmallThan:
                            return "'Alarm_Class' lt " + "'" + queryValue + "'";
                        case FilterOperator.SmallOrEqualTo:
                            return "'Alarm_Class' le " + "'" + queryValue + "'";
                        case FilterOperator.LargeThan:
                            return "('Alarm_Class' gt '" + queryValue + "' or IsAlarm eq false)";
                        case FilterOperator.LargeOrEqualTo:
                            return "('Alarm_Class' ge '" + queryValue + "' or IsAlarm eq false)";
                    }
                }
                else //> Event
                {
                    switch (op)
                    {
                        case FilterOperator.EqualTo:
                            return "'Alarm_Class' eq " + "'" + queryValue + "'";
                        case FilterOperator.NotEqualTo:
                            return "('Alarm_Class' ne " + "'" + queryValue + "' or IsAlarm eq false)";
                        case FilterOperator.SmallThan:
                            return "('Alarm_Class' lt " + "'" + queryValue + "' or IsAlarm eq false)";
                        case FilterOperator.SmallOrEqualTo:
                            return "('Alarm_Class' le '" + queryValue + "' or IsAlarm eq false)";
                        case FilterOperator.LargeThan:
                            return "'Alarm_Class' gt '" + queryValue + "'";
                        case FilterOperator.LargeOrEqualTo:
                            return "'Alarm_Class' ge '" + queryValue + "'";
                    }
                }

                // Any other comparison operator gives an empty clause.
                return string.Empty;
            }
            else
            {
                // Like and NotLike write the enum member name and the bare value, e.g. Alarm_Class
                // NotLike abc.
                return "Alarm_Class " + op + " " + queryValue;
            }
        }

        private string ConvertToODataValue(ColumnType columnType, string value)
        {
            switch (columnType)
            {
                case ColumnType.Time:
                    string startDateStr = "datetimeoffset'";
                    // Parsed with the UI culture, an unmarked time is taken as local, converted to
                    // UTC and written in round-trip format inside datetimeoffset'...'.
                    DateTime startTime = Convert.ToDateTime(value.Trim(), System.Globalization.CultureInfo.CurrentUICulture);
                    startTime = startTime.ToUniversalTime();
                    return startDateStr + startTime.ToString("O", System.Globalization.CultureInfo.CurrentCulture) + "'";
                case ColumnType.Duration:
                    return ConvertTimeSpanToMs(value).ToString();
                case ColumnType.Guid:
                    return "guid'" + value + "'";
                case ColumnType.AlarmState:
                    // The text ACK ALM with a space is rewritten to the state name ACK_ALM before
                    // quoting.
                    if (value == "ACK ALM")
                    {
                        value = "ACK_ALM";
                    }
                    return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
                case ColumnType.Range:
                case ColumnType.Numeric:
                    // Range and Numeric values are inserted unquoted and unchanged.
                    return value;
                case ColumnType.Text:
                default:
                    return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
            }
        }

        private string ConvertToODataPropertyName(ColumnType columnType, String value)
        {
            // Numeric-like types keep the bare property name; Text, AlarmState and any other type
            // are wrapped in single quotes.
            switch (columnType)
            {
                case ColumnType.Time:
                case ColumnType.Numeric:
                case ColumnType.Range:
                case ColumnType.Duration:
                case ColumnType.Guid:
                    return value;
                default:
                    return "'" + value + "'";
            }
        }

		/// <summary>
        /// Convert time span to ms
        /// </summary>
        /// <param name="timeFormat">time format in day hour:minute:second:ms</param>
        public int ConvertTimeSpanToMs(string timeFormat)
        {
            // Expects five fields split on space and colon: "1 02:03:04:005" gives 86,400,000 +
            // 7,200,000 + 180,000 + 4,000 + 5 = 93,784,005. Fewer fields throw
            // IndexOutOfRangeException, and under default unchecked arithmetic totals above
            // int.MaxValue, about 24.8 days, wrap around.
            string[] strTimeFormat = timeFormat.Split(new char[] { ' ', ':' });
            int msDays = Convert.ToInt32(strTimeFormat[0]) * 24 * 60 * 60 * 1000;
            int msHours = Convert.ToInt32(strTimeFormat[1]) * 60 * 60 * 1000;
            int msMinutes = Convert.ToInt32(strTimeFormat[2]) * 60 * 1000;
            int msSeconds = Convert.ToInt32(strTimeFormat[3]) * 1000;
            int msMs = Convert.ToInt32(strTimeFormat[4]);
            return msDays + msHours + msMinutes + msSeconds + msMs;
        }
		
        protected string ToODATAOperator(FilterOperator fOperator)
        {
            switch (fOperator)
            {
                case FilterOperator.EqualTo:
                    return "eq";
                case FilterOperator.LargeOrEqualTo:
                    return "ge";
                case FilterOperator.LargeThan:
                    return "gt";
                case FilterOperator.NotEqualTo:
                    return "ne";
                case FilterOperator.SmallOrEqualTo:
                    return "le";
                case FilterOperator.SmallThan:
                    return "lt";
                case FilterOperator.Or:
                    return "or";
                case FilterOperator.And:
                    return "and";
                default:
                    // Operators with no OData keyword fall back to the cached description text.
                    return m_NameDesc.Description;
            }
        }

        public virtual string GetScriptForFilter(Column column, string rightparam)
        {
            if (column == null)
                return "";
            // The group column never contributes a filter-expression clause.
            if (string.Compare(column.ColumnName.ToString(), "group", true) == 0)
                return "";


            else if (string.Compare(column.ColumnName.ToString(), "provider", true) == 0)
            {
                // If rightparam names a hot backup item the provider condition is dropped; if
                // there is none, or the lookup throws, the usual comparison clause is built.
                try
                {
                    HotBackupHelper helper = new HotBackupHelper();
                    HotBackupItem item = helper.GetHotBackup(rightparam);
                    if (item != null)
                    {
                        return "";
                    }
                    return GetActualColumnName(column) + " " + m_NameDesc.Description + " '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
                }
                catch
                {
                    return GetActualColumnName(column) + " " + m_NameDesc.Description + " '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
                }
            }

            else
            {
                // NotSet gives only the mapped column name.
                if (Operator == FilterOperator.NotSet)
                    return GetActualColumnName(column);
                else
                {
                    return GetActualColumnName(column) + " " + m_NameDesc.Description + " '" + (rightparam ?? string.Empty).Replace("'", "''") + "'";
                }
            }
        }
        protected string GetActualColumnName(Column column)
        {
            // Five columns, matched case-insensitively, are read from their Bak counterparts, e.g.
            // state becomes StateBak; any other name is just trimmed.
            string sname = column.ColumnName;
            if (string.Compare(sname, "class", true) == 0)
                return "ClassBak";
            else if (string.Compare(sname, "state", true) == 0)
                return "StateBak";
            else if (string.Compare(sname, "type", true) == 0)
                return "TypeBak";
            else if (string.Compare(sname, "alarmcomment", true) == 0)
                return "AlarmCommentBak";
            else if (string.Compare(sname, "tagcomment", true) == 0)
                return "TagCommentBak";
            else
                return column.ColumnName.Trim();
        }
        #region ICloneable Members

        public virtual object Clone()
        {
            // Copies only the operator; a subclass that does not override this gets back a plain
            // Oper.
            Oper oper = new Oper(this.Operator);
            return oper;
        }

        #endregion
    }
}
