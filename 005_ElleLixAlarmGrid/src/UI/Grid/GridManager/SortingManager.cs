/*
 * Turns up to four ranked sort columns, read from GridControl.SortColumn_Internal with their flags
 * in GridControl.SortOrder, into two outputs: sort keys on band 0 of the grid and a provider rule
 * string. SortColumns and its overloads clear the band's sorted columns, then pass each non-empty
 * slot to AddSortColumnsToGrid. That method adds the key to the grid and returns a "column:-1" or
 * "column:1" fragment built by GenerateSortingRule. The fragments are joined with ";" and handed
 * to SetSortRules, which forwards them to the alarm provider only in distributed mode.
 * GetSortScript builds a separate comma-joined "column Asc/Desc" text for offline use, while
 * IsValidSortColumn and Validate reject duplicate slots.
 */
using System;
using System.Globalization;
using System.Linq;
using ElleLix.AlarmGrid.Common.Util;
using Infragistics.Win.UltraWinGrid;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Platform;
using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
    /// <summary>
    /// Every member reads the grid through GridControl, which is set only by the constructor that
    /// takes an AlarmClient.
    /// </summary>
    public class SortingManager : BaseManager
    {
        /// <summary>
        /// Resource key for the error message, formatted with the missing column name by
        /// StringUtil.GetErrorMessage.
        /// </summary>
        private const string ERROR_SORT_COLUMN_COLUMN_NOT_FOUND = "Error_SortColumn_ColumnNotFound";

        /// <summary>
        /// Keeps callers from building a manager that has no grid, because GridControl would stay
        /// unset and every member dereferences it.
        /// </summary>
        private SortingManager()
        { }

        public void SortColumnsInScript()
        {
            // Sorting is skipped in the designer and while the alarm status manager reports
            // frozen, so a frozen view keeps its current order.
            if (GridControl != null && !GridControl.DesignTimeMode && !GridControl.AlarmStatusManager.IsFrozen())
                SortColumns();
        }

        /// <summary>
        /// Runs two checks in order: the column must exist in the grid, then it must not equal
        /// another slot, compared case-insensitively through ToLower. For example, with First set
        /// to "Name", proposing "name" for Second fails the duplicate check and shows the shared
        /// error.
        /// </summary>
        public bool IsValidSortColumn(Common.Constants.SortColumnIndex sortColumnIndex, string columnName)
        {
            string errorMessage = "";

            //check if the column exists
            if (!GridControl.ColumnsManager.HasColumn(columnName))
            {
                // A missing column returns false at once, so the duplicate check never runs for
                // it.
                errorMessage = StringUtil.GetErrorMessage(ERROR_SORT_COLUMN_COLUMN_NOT_FOUND, columnName);

                // At runtime the error goes through the runtime behavior manager; in the designer
                // it goes through MessageUtil instead.
                if (!GridControl.DesignTimeMode)
                    GridControl.RuntimeBehaviorManager.DisplayErrorMessage(errorMessage);
                else
                    MessageUtil.DisplayErrorMessage(errorMessage);

                return false;
            }

            bool result = true;
            // The message is built once before the branches so that every slot branch reports the
            // same text.
            errorMessage = StringUtil.GetErrorMessage("Error_SortColumnCannotEqual");

            // Make sure we don't have duplicate columns
            if (sortColumnIndex == Common.Constants.SortColumnIndex.First)
            {   // check the second, third and fourth
                // The First slot has no empty-name shortcut, unlike the other three slots, so its
                // name is always compared against the others.
                if (columnName.ToLower() == GridControl.SortColumn_Internal.Second.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Third.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Fourth.ToLower())
                {
                    DisplayErrorMessage(errorMessage);
                    result = false;
                }
            }
            else if (sortColumnIndex == Common.Constants.SortColumnIndex.Second)
            {   // check the first, third and fourth
                // An empty name for Second, Third or Fourth clears that slot, so it is accepted
                // without comparison.
                if (string.IsNullOrEmpty(columnName))
                    return true;

                if (columnName.ToLower() == GridControl.SortColumn_Internal.First.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Third.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Fourth.ToLower())
                {
                    DisplayErrorMessage(errorMessage);
                    result = false;
                }
            }
            else if (sortColumnIndex == Common.Constants.SortColumnIndex.Third)
            {   // check the first, second and fourth
                if (string.IsNullOrEmpty(columnName))
                    return true;

                if (columnName.ToLower() == GridControl.SortColumn_Internal.First.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Second.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Fourth.ToLower())
                {
                    DisplayErrorMessage(errorMessage);
                    result = false;
                }
            }
            else if (sortColumnIndex == Common.Constants.SortColumnIndex.Fourth)
            {   // check the first, second, third
                if (string.IsNullOrEmpty(columnName))
                    return true;

                if (columnName.ToLower() == GridControl.SortColumn_Internal.First.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Second.ToLower() ||
                    columnName.ToLower() == GridControl.SortColumn_Internal.Third.ToLower())
                {
                    DisplayErrorMessage(errorMessage);
                    result = false;
                }
            }

            return result;
        }

        public SortingManager(AlarmClient controlGrid)
        {
            this.GridControl = controlGrid;
        }

        /// <summary>
        /// add sort columns to Alarm Grid
        /// </summary>
        /// <param name="sortColumn"></param>
        /// <param name="sortOrder"></param>
        /// <returns>properly formatted string to be used for SF_SetSortRules</returns>
        public string AddSortColumnsToGrid(string sortColumn, bool sortOrder)
        {
            // Returns an empty rule when sortColumn is empty or when the grid rejects the column.
            string sortRule = string.Empty;
            if (!string.IsNullOrEmpty(sortColumn))
            {
                // SortedColumns.Add throws when the band has no column with that key; the catch
                // logs the error and returns an empty rule, so this slot adds nothing to the
                // provider rules.
                try
                {
                    // we can't sort on alarm status. It will break the As feature.
                    if ((string.Compare(sortColumn, "AckState", true) != 0) && (string.Compare(sortColumn, "InAlarm", true) != 0))
                        this.GridControl.GetGridEAC().DisplayLayout.Bands[0].SortedColumns.Add(sortColumn, sortOrder);
                }
                catch (Exception ex)
                {
                    MessageUtil.LogTraceMessage(String.Format("Column:{0} does not exists. {1}", sortColumn, ex.Message));
                    return sortRule;
                }

                // The rule is still generated for AckState and InAlarm even though they are kept
                // off the grid, so the provider can sort on them while the grid does not.
                sortRule = GenerateSortingRule(sortColumn, sortOrder, GridControl.IsDistributeAlarm());
            }

            return sortRule;
        }

        /// <summary>
        /// Builds "column:order", where a true sortOrder gives "-1" and false gives "1". For
        /// example, ("Value", true, distributed) gives "DataValue:-1", and ("Value", false, not
        /// distributed) gives "Value:1". An empty column gives an empty string.
        /// </summary>
        public static string GenerateSortingRule(string sortColumn, bool sortOrder, bool isDistributedAlarm)
        {
            string sortRule = string.Empty;

            if (!string.IsNullOrEmpty(sortColumn))
            {
                if (isDistributedAlarm)
                    sortColumn = RenameColumn(sortColumn);

                sortRule = sortColumn + ":" + (sortOrder ? "-1" : "1");
            }

            return sortRule;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "value" passes through unchanged. Names not
        /// listed are returned as they are.
        /// </summary>
        internal static string RenameColumn(string sortColumn)
        {
            // These column names must be distinguished from provider-specific, dynamic attribute
            // columns, which can contain exactly the same text
            switch (sortColumn)
            {
                case "Value":
                    sortColumn = "DataValue";
                    break;
                case "AlarmComment":
                    sortColumn = "AlarmOAComment";
                    break;
                case "Operator":
                    sortColumn = "OperatorOAName";
                    break;
                case "OperatorFullName":
                    sortColumn = "OperatorOAFullName";
                    break;
                case "OperatorDomain":
                    sortColumn = "OperatorOADomain";
                    break;
                case "OperatorNode":
                    sortColumn = "OperatorOANode";
                    break;
                case "User1":
                    sortColumn = "UserReal1";
                    break;
            }

            return sortColumn;
        }

        /// <summary>
        /// Lowercases and trims only to find a match, then returns the canonical casing, so "
        /// timelct " becomes "TimeLCT". A name with no match is returned exactly as given,
        /// untrimmed. A null argument throws at the Trim call.
        /// </summary>
        internal static string RetrieveValidColumn(string sortColumn)
        {
            string CheckSortColumn = sortColumn.Trim().ToLower();
            switch (CheckSortColumn)
            {
                case "timelct":
                    sortColumn = "TimeLCT";
                    break;
                case "timeoat":
                    sortColumn = "TimeOAT";
                    break;
                case "timelctoat":
                    sortColumn = "TimeLCTOAT";
                    break;
                case "state":
                    sortColumn = "State";
                    break;
                case "type":
                    sortColumn = "Type";
                    break;
                case "class":
                    sortColumn = "Class";
                    break;
                case "priority":
                    sortColumn = "Priority";
                    break;
                case "name":
                    sortColumn = "Name";
                    break;
                case "node":
                    sortColumn = "Node";
                    break;
                case "group":
                    sortColumn = "Group";
                    break;
                case "provider":
                    sortColumn = "Provider";
                    break;
                case "limit":
                    sortColumn = "Limit";
                    break;
                case "tagcomment":
                    sortColumn = "TagComment";
                    break;
                case "user1":
                    sortColumn = "User1";
                    break;
                case "user2":
                    sortColumn = "User2";
                    break;
                case "user3":
                    sortColumn = "User3";
                    break;
                case "unackduration":
                    sortColumn = "UnAckDuration";
                    break;
                case "alarmduration":
                    sortColumn = "AlarmDuration";
                    break;
                case "utctime":
                    sortColumn = "UTCTime";
                    break;
                case "currentvalue":
                    sortColumn = "CurrentValue";
                    break;
                case "quality":
                    sortColumn = "Quality";
                    break;
                case "alarmid":
                    sortColumn = "AlarmID";
                    break;
                case "inalarm":
                    sortColumn = "InAlarm";
                    break;
                case "ackstate":
                    sortColumn = "AckState";
                    break;
                case "value":
                    sortColumn = "Value";
                    break;
                case "alarmcomment":
                    sortColumn = "AlarmComment";
                    break;
                case "operator":
                    sortColumn = "Operator";
                    break;
                case "operatorfullname":
                    sortColumn = "OperatorFullName";
                    break;
                case "operatordomain":
                    sortColumn = "OperatorDomain";
                    break;
                case "operatornode":
                    sortColumn = "OperatorNode";
                    break;
                default:
                    break;
            }

            return sortColumn;
        }

        /// <summary>
        /// This is the main sorting method.
        /// </summary>
        public void SortColumns()
        {
            try
            {
                // isBinding stays true for the whole rebuild, and the finally block resets it even
                // if a step throws.
                GridControl.isBinding = true;
                // Clearing first means the grid holds only the keys added below, in slot order
                // First to Fourth.
                GridControl.GetGridEAC().DisplayLayout.Bands[0].SortedColumns.Clear();
                string sortingRules = string.Empty;
                if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.First))
                {
                    sortingRules += AddSortColumnsToGrid(GridControl.SortColumn_Internal.First, GridControl.SortOrder.First);
                }
                if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Second))
                {
                    // A ";" is added only after an earlier fragment exists, so skipped slots leave
                    // no leading separator. For example, an empty First and a Second of "Name"
                    // with false give "Name:1".
                    if (!string.IsNullOrEmpty(sortingRules))
                    {
                        sortingRules += ";";
                    }
                    sortingRules += AddSortColumnsToGrid(GridControl.SortColumn_Internal.Second, GridControl.SortOrder.Second);
                }
                if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Third))
                {
                    if (!string.IsNullOrEmpty(sortingRules))
                    {
                        sortingRules += ";";
                    }
                    sortingRules += AddSortColumnsToGrid(GridControl.SortColumn_Internal.Third, GridControl.SortOrder.Third);
                }
                if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Fourth))
                {
                    if (!string.IsNullOrEmpty(sortingRules))
                    {
                        sortingRules += ";";
                    }
                    sortingRules += AddSortColumnsToGrid(GridControl.SortColumn_Internal.Fourth, GridControl.SortOrder.Fourth);
                }

                // Provider rules are sent only after the grid's own sorted columns are rebuilt.
                SetSortRules(sortingRules);
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("Sort Columns Error, the reason is:" + ex.Message);
            }
            finally
            {
                GridControl.isBinding = false;
            }
        }


        /// <summary>
        /// Set Sorting Rules
        /// </summary>
        internal bool SetSortRules(string sortingRules)
        {
            Boolean retVal = false;

            //sorting using provider only supported for distributed mode
            AlarmClient controlGrid = GridControl;
            // Returns false without contacting the provider when there are no rules, no grid, no
            // provider, or the grid is not in distributed mode.
            if (string.IsNullOrEmpty(sortingRules) || (controlGrid == null) || (!controlGrid.IsDistributeAlarm()) || (controlGrid.AlarmProvider == null))
            {  
                return retVal;
            }

            // The current culture's LCID is passed along with the rules. The method's return value
            // is the provider's result.
            retVal = controlGrid.AlarmProvider.SFSetSortA(sortingRules, CultureInfo.CurrentCulture.LCID);

            // NotifyChange receives true only when the alarm status is not frozen.
            controlGrid.NotifyChange(!controlGrid.AlarmStatusManager.IsFrozen());

            return retVal;
        }


        /// <summary>
        /// Sorts alarm items based on the selected sort columns
        /// </summary>
        public void SortColumns(int columnIndex)
        {
            // columnIndex is a 1-based count of slots to apply; values outside 1 to 4 return
            // without touching the grid or isBinding.
            if (columnIndex > 4 || columnIndex < 1)
                return;

            try
            {
                GridControl.isBinding = true;
                GridControl.GetGridEAC().DisplayLayout.Bands[0].SortedColumns.Clear();
                string sortingRules = string.Empty;
                if (columnIndex >= 1)
                {
                    if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.First))
                    {
                        sortingRules += AddSortColumnsToGrid(GridControl.SortColumn_Internal.First, GridControl.SortOrder.First);
                    }
                }
                if (columnIndex >= 2)
                {
                    if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Second))
                    {
                        // Unlike the parameterless overload, ";" is prefixed unconditionally, so
                        // an empty First with Second "Name" and false yields ";Name:1".
                        sortingRules += ";" + AddSortColumnsToGrid(GridControl.SortColumn_Internal.Second, GridControl.SortOrder.Second);
                    }
                }
                if (columnIndex >= 3)
                {
                    if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Third))
                    {
                        sortingRules += ";" + AddSortColumnsToGrid(GridControl.SortColumn_Internal.Third, GridControl.SortOrder.Third);
                    }
                }
                if (columnIndex >= 4)
                {
                    if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Fourth))
                    {
                        sortingRules += ";" + AddSortColumnsToGrid(GridControl.SortColumn_Internal.Fourth, GridControl.SortOrder.Fourth);
                    }
                }

                SetSortRules(sortingRules);
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("Sort Columns Error, the reason is:" + ex.Message);
            }
            finally
            {
                GridControl.isBinding = false;
            }
        }

        /// <summary>
        /// Sorts alarm items based on the client script recevied column.
        /// </summary>
        public void SortOnCol(string columnName, bool asc)
        {
            // Applies a single column and leaves the four configured slots untouched. isBinding is
            // not set here.
            try
            {
                // The grid's sort is cleared even when columnName is empty, which leaves the grid
                // unsorted and sends no rules.
                GridControl.GetGridEAC().DisplayLayout.Bands[0].SortedColumns.Clear();
                if (!string.IsNullOrEmpty(columnName))
                {
                    // asc is passed as the sortOrder flag, so true produces the ":-1" suffix in
                    // the rule.
                    SetSortRules(AddSortColumnsToGrid(columnName, asc));
                }
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("Sort Columns Error, the reason is:" + ex.Message);
            }

        }

        /// <summary>
        /// Sorts alarm items based on the client script recevied column.
        /// </summary>
        public void SortOnColDisplayName(string displayName, bool asc)
        {
            try
            {
                GridControl.GetGridEAC().DisplayLayout.Bands[0].SortedColumns.Clear();
                if (!string.IsNullOrEmpty(displayName))
                {
                    // Resolves the display caption to a Column entity; an unknown caption leaves
                    // the grid cleared and sends nothing to the provider.
                    Column column = GridControl.ColumnsManager.GetColumnByDisplay(displayName);
                    if (column != null)
                    {
                        SetSortRules(AddSortColumnsToGrid(column.ColumnName, asc));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("Sort Columns Error, the reason is:" + ex.Message);
            }

        }

        /// <summary>
        /// InAlarm and AckState are dropped entirely here, unlike the provider rule, so they never
        /// reach the offline query. For example, ("Group", true, false) gives "[Group] Desc".
        /// </summary>
        private string GenerateDBSortingQuery(string sortColumn, bool sortOrder, bool useDataset)
        {
            string sortRule = string.Empty;
            if (!string.IsNullOrEmpty(sortColumn))
            {
                if (string.Compare(sortColumn, "InAlarm", true) != 0 && string.Compare(sortColumn, "AckState", true) != 0)
                {
                    // useDataset selects the name mapping; only GetScriptName renames Name to
                    // tagname.
                    if (!useDataset)
                        sortRule = GetScriptName(sortColumn) + " ";
                    else
                        sortRule = GetDataSetScriptName(sortColumn) + " ";

                    if (sortOrder)
                        sortRule += "Desc";
                    else
                        sortRule += "Asc";
                }
            }

            return sortRule;
        }

        /// <summary>
        /// Gets the script for the current sorted columns for use in offline mode.
        /// </summary>
        public string GetSortScript(bool useDatasetScriptName)
        {
            // Joins fragments with "," and skips empty or excluded slots without leaving stray
            // commas. For example, with First "Name"/false, Second empty and Third "Group"/true in
            // non-distributed mode, the result is "tagname Asc,[Group] Desc".
            string sortQuery = GenerateDBSortingQuery(GridControl.SortColumn_Internal.First, GridControl.SortOrder.First, useDatasetScriptName);
            string tempSorting = GenerateDBSortingQuery(GridControl.SortColumn_Internal.Second, GridControl.SortOrder.Second, useDatasetScriptName);
            if ((!string.IsNullOrEmpty(tempSorting)))
            {
                sortQuery += !string.IsNullOrEmpty(sortQuery) ? "," + tempSorting : tempSorting;
            }
            tempSorting = GenerateDBSortingQuery(GridControl.SortColumn_Internal.Third, GridControl.SortOrder.Third, useDatasetScriptName);
            if ((!string.IsNullOrEmpty(tempSorting)))
            {
                sortQuery += !string.IsNullOrEmpty(sortQuery) ? "," + tempSorting : tempSorting;
            }
            tempSorting = GenerateDBSortingQuery(GridControl.SortColumn_Internal.Fourth, GridControl.SortOrder.Fourth, useDatasetScriptName);
            if ((!string.IsNullOrEmpty(tempSorting)))
            {
                sortQuery += !string.IsNullOrEmpty(sortQuery) ? "," + tempSorting : tempSorting;
            }
            return sortQuery.Trim();
        }

        private string GetScriptName(string columnname)
        {
            // "group" is wrapped in SQL bracket quoting because GROUP is a SQL keyword; "name"
            // maps to "tagname" only in non-distributed mode.
            if (columnname.Trim().ToLower() == "group")
                return "[" + columnname.Trim() + "]";
            else if (!GridControl.IsDistributeAlarm() && columnname.Trim().ToLower() == "name")
                return "tagname";
            else
                return columnname.Trim();
        }

        private string GetDataSetScriptName(string columnname)
        {
            // Same bracket quoting as GetScriptName, but the name is otherwise returned trimmed,
            // with no tagname mapping.
            if (columnname.Trim().ToLower() == "group")
                return "[" + columnname.Trim() + "]";
            else
                return columnname.Trim();
        }

        /// <summary>
        /// Validates all the sort properties.
        /// </summary>
        internal bool Validate()
        {
            // Comparison here is exact and case-sensitive, unlike IsValidSortColumn. Each later
            // slot is checked only when all earlier slots are set, so First "Name", Second empty
            // and Third "Name" still returns true.
            if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.First))
            {
                if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Second))
                {
                    if (GridControl.SortColumn_Internal.First == GridControl.SortColumn_Internal.Second)
                        return false;

                    if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Third))
                    {
                        if (GridControl.SortColumn_Internal.First == GridControl.SortColumn_Internal.Third
                            || GridControl.SortColumn_Internal.Second == GridControl.SortColumn_Internal.Third)
                        {
                            return false;
                        }

                        if (!string.IsNullOrEmpty(GridControl.SortColumn_Internal.Fourth))
                        {
                            if (GridControl.SortColumn_Internal.First == GridControl.SortColumn_Internal.Fourth
                                || GridControl.SortColumn_Internal.Second == GridControl.SortColumn_Internal.Fourth
                                || GridControl.SortColumn_Internal.Third == GridControl.SortColumn_Internal.Fourth)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

    }
}
