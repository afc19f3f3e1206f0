/*
 * Builds the alarm grid's default column definitions and keeps the hide-alarm selection manager
 * (m_HideAlarmManager) in step with the rows selected in grdEAC. Column building appends a fixed
 * default set, then a hidden optional set, then an AlarmID column, then extra REST field columns
 * when IsQueryOverREST() holds, then live-mode state columns, numbering each column's order as it
 * is added. The selection helpers read grdEAC's selected rows or an index list and send the
 * manager one call with type 0 over the whole row range, followed by Reset calls per selected row
 * or span; some of them then call NotifyChange(false). State shared across calls lives in
 * m_previousSelectedRows, m_apiSelectedRows, m_ShiftSelectedRows, m_FirstIndex, m_OldIndex and
 * m_UpIndex. SelectRowsWithShiftKey fills the shift range that ShitfUpdateSelectedRows later
 * applies, so it has to run first.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Util.Types;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Rest;
using ElleLix.AlarmGrid.UI.AAMessageBox;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.GridManager.RestProvider;
using ElleLix.AlarmGrid.UI.Grid.GridMenu;
using ElleLix.AlarmGrid.UI.Grid.GridMenu.AlarmStateView;
using ElleLix.AlarmGrid.UI.Grid.GridMenu.AlarmStateView.Comment;
using ElleLix.AlarmGrid.UI.Shared;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.GloballyUniqueIdentifiers;
using ArchestrA.Security;
using ElleLix.Visualization.AlarmControl.Grammar;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.Visualization.GraphicLibraryPublic.Util;
using ElleLix.Visualization.GraphicDataAccess;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing.Printing;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ArchestrA.ApplicationCommunicationService.Common.Util;
using ElleLix.AlarmGrid.UI.Grid.Methods;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl,
         INotifyPropertyChanged,
         IWellKnownClientControl,
         IRuntimeEvents,
         IExpressionDataChangeCallback,
         IUndoRedo
    {
        #region Standard Alarm Grid Default Columns (Order and Width) Definition

        /// <summary>
        /// Build the Default Column list.
        /// </summary>
        /// <returns></returns>
        internal List<Column> BuildDefaultColumnList()
        {
            // The list is built in display order. columnOrderIndex starts at 1 and is
            // post-incremented once per column, so each column's order equals its position in the
            // list. For example, User1 gets 1, UnAckDuration 13, Quality 14, Priority 27 and
            // AlarmID 28.
            List<Column> columnList = new List<Column>();
            int columnOrderIndex = 1;
            try
            {
                // One variable is reused for each new Column, and every construction is followed
                // by its own Add, so no column is skipped or added twice.
                Column column;
                #region Default Columns
                // The thirteen default columns get localized captions and pass true as their
                // fourth argument. Widths are set per column, for example 250 for Name and 75 for
                // User1.
                column = new Column("User1", StringUtil.GetLocalizationString("User1"),
                                     ColumnType.Numeric, true, 75, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("State", StringUtil.GetLocalizationString("State"),
                                     ColumnType.AlarmState, true, 120, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Node", StringUtil.GetLocalizationString("Node"),
                                     ColumnType.String, true, 90, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Group", StringUtil.GetLocalizationString("Group"),
                                     ColumnType.String, true, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Name", StringUtil.GetLocalizationString("Name"),
                                     ColumnType.String, true, 250, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("AlarmComment", StringUtil.GetLocalizationString("AlarmComment"),
                                     ColumnType.String, true, 235, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Type", StringUtil.GetLocalizationString("Type"),
                                     ColumnType.String, true, 70, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("TimeLCT", StringUtil.GetLocalizationString("TimeLCT"),
                                     ColumnType.Time, true, 200, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Limit", StringUtil.GetLocalizationString("Limit"),
                                     ColumnType.String, true, 75, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("CurrentValue", StringUtil.GetLocalizationString("CurrentValue"),
                                     ColumnType.String, true, 75, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("AlarmDuration", StringUtil.GetLocalizationString("AlarmDuration"),
                                     ColumnType.Duration, true, 140, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Operator", StringUtil.GetLocalizationString("Operator"),
                                     ColumnType.String, true, 125, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("UnAckDuration", StringUtil.GetLocalizationString("UnAckDuration"),
                                     ColumnType.Duration, true, 140, columnOrderIndex++);
                columnList.Add(column);

                #endregion
                #region Optional Columns

                // The fourteen optional columns pass false as the fourth argument and mostly use
                // width 100. Their captions are still localized.
                column = new Column("Quality", StringUtil.GetLocalizationString("Quality"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("TimeLCTOAT", StringUtil.GetLocalizationString("TimeLCTOAT"),
                                     ColumnType.Time, false, 120, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Value", StringUtil.GetLocalizationString("Value"),
                                     ColumnType.String, false, 120, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("TimeOAT", StringUtil.GetLocalizationString("TimeOAT"),
                                     ColumnType.Time, false, 120, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Class", StringUtil.GetLocalizationString("Class"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("Provider", StringUtil.GetLocalizationString("Provider"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("OperatorFullName", StringUtil.GetLocalizationString("OperatorFullName"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);

                column = new Column("OperatorNode", StringUtil.GetLocalizationString("OperatorNode"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("OperatorDomain", StringUtil.GetLocalizationString("OperatorDomain"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("TagComment", StringUtil.GetLocalizationString("TagComment"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("User2", StringUtil.GetLocalizationString("User2"),
                                     ColumnType.Numeric, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("User3", StringUtil.GetLocalizationString("User3"),
                                     ColumnType.String, false, 100, columnOrderIndex++);
                columnList.Add(column);
                column = new Column("UTCTime", StringUtil.GetLocalizationString("UTCTime"),
                                     ColumnType.Time, false, 100, columnOrderIndex++);
                columnList.Add(column);


                column = new Column("Priority", StringUtil.GetLocalizationString("Priority"),
                                     ColumnType.Range,  false, 100, columnOrderIndex++);
                columnList.Add(column);
                #endregion
                // AlarmID uses its raw key as the caption instead of a localized string, has width
                // 10, and passes false like the optional columns.
                column = new Column("AlarmID", "AlarmID",
                                    ColumnType.String, false, 10, columnOrderIndex++);
                columnList.Add(column);

                // When the query goes over REST, 42 more columns are added with their keys as
                // captions and width 100, taking order numbers 29 through 70. Without REST these
                // columns are absent and the next column takes 29.
                if (IsQueryOverREST())
                {
                    #region Rest Columns
                    // Every REST column is typed String, including the time, duration and ID
                    // fields, and every one passes false as the fourth argument.
                    column = new Column("Alarm_Class", "Alarm_Class",
                                                        ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Severity", "Severity",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Comment", "Comment",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("InTouchType", "InTouchType",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("EventTimeUTCOffsetMins", "EventTimeUTCOffsetMins",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Provider_NodeName", "Provider_Nodename ",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Provider_System", "Provider_System",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Provider_ApplicationName", "Provider_ApplicationName",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Provider_SystemVersion", "Provider_SystemVersion",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Provider_InstanceName", "Provider_InstanceName",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("User_Account", "User_Account",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("User_NodeName", "User_NodeName",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("User_Name", "User_Name",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("User_Agent", "User_Agent",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_Area", "Source_Area",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_ConditionVariable", "Source_ConditionVariable",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_Object", "Source_Object",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_Engine", "Source_Engine",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_ProcessVariable", "Source_ProcessVariable",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_HierarchicalObject", "Source_HierarchicalObject",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_HierarchicalArea", "Source_HierarchicalArea",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_Platform", "Source_Platform",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("PreviousValueString", "PreviousValueString",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_Type", "Alarm_Type",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_Condition", "Alarm_Condition",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_LimitString", "Alarm_LimitString",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_ShelveReason", "Alarm_ShelveReason",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_ShelveDurationMs", "Alarm_ShelveDurationMs",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_ShelveStartTime", "Alarm_ShelveStartTime",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_TagType", "Alarm_TagType",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_State", "Alarm_State",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Verifier_Account", "Verifier_Account",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Verifier_Name", "Verifier_Name",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Verifier_NodeName", "Verifier_NodeName",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Verifier_Agent", "Verifier_Agent",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("ValueString", "ValueString",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Source_Units", "Source_Units",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("ID", "ID",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_ID", "Alarm_ID",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("ReceivedTime", "ReceivedTime",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("EventTime", "EventTime",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("Alarm_OriginationTime", "Alarm_OriginationTime",
                                         ColumnType.String, false, 100, columnOrderIndex++);
                    columnList.Add(column);
                    #endregion

                }
                #region Historical Mode Columns

                // InAlarm and AckState are added only outside historical mode. They take orders 71
                // and 72 when the REST block ran, otherwise 29 and 30.
                if (false == isHistoricalMode)
                {
                    column = new Column("InAlarm", StringUtil.GetLocalizationString("InAlarm"),
                                         ColumnType.Range, true, 100, columnOrderIndex++);
                    columnList.Add(column);
                    column = new Column("AckState", StringUtil.GetLocalizationString("AckState"),
                                         ColumnType.Range, true, 100, columnOrderIndex++);
                    columnList.Add(column);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception at any step is logged and stops further additions in this block, so
                // the list holds only the columns added before the failure. The REST step below
                // still runs.
                MessageUtil.LogTraceMessage("Get Default Column error, the reason is:" + ex.Message);
            }

            // Build REST Columns

            if (RetrieveUsingREST && isHistoricalMode)  //for REST Provider
            {
                // This step runs only when RetrieveUsingREST is set and the grid is in historical
                // mode. BuildRestColumns receives the running order index and the list, and the
                // RESTColumns collection is then appended after the columns built above.
                try
                {
                   // BuildRestColumns returns an updated order index. A failure here or in
                   // AddRange is logged separately, and the method still goes on to return the
                   // list.
                   columnOrderIndex = BuildRestColumns(columnOrderIndex, columnList);
                   columnList.AddRange(RESTColumns);
                }
                catch (Exception ex)
                {
                    MessageUtil.LogTraceMessage("Get Default Column error for Retrieving using REST, the reason is:" + ex.Message);
                }
                
            }
            // The list is returned even after a logged failure, so callers may get fewer columns
            // than described above, but the return value is never null.
            return columnList;
        }

        #endregion

        #region Hide Alarm Care Methods
        /// <summary>
        /// Returns grdEAC's current selection and, when at least one row is selected, replays it
        /// into m_HideAlarmManager. It makes one type-0 call over 0..row count, then a Reset call
        /// on each selected row's own index. With nothing selected the manager is left untouched,
        /// but the empty collection is still returned. Example: 10 rows with rows 2 and 5 selected
        /// gives calls (0,0,10), (Reset,2,2), (Reset,5,5).
        /// </summary>
        internal SelectedRowsCollection GetSyncSelectedRows()
        {
            SelectedRowsCollection sltRows = grdEAC.Selected.Rows;
            Infragistics.Win.UltraWinGrid.RowsCollection rowsCollection = grdEAC.Rows;
            
            if (sltRows != null && rowsCollection != null)
            {
                int nSltCount = sltRows.Count;
                int nRowCount = rowsCollection.Count;
                if (nSltCount > 0)
                {
                    // The whole-range call is issued before the per-row calls, so the per-row
                    // Reset entries are the last ones the manager receives for those rows.
                    m_HideAlarmManager.SelectAlarmEntry(0, 0, nRowCount);
                    foreach (UltraGridRow row in sltRows)
                    {
                        short altSelection = (short)(HideAlarmCare.AlarmSelectionType.Reset);
                        m_HideAlarmManager.SelectAlarmEntry(altSelection, row.Index, row.Index);
                    }
                }
            }
            return sltRows;
        }

        /// <summary>
        /// This method is used to get selected rows
        /// </summary>
        /// <returns></returns>
        internal SelectedRowsCollection GetSyncSelectedRows_Ex()
        {
            // Unlike the overload above, this variant only returns the selection and sends nothing
            // to m_HideAlarmManager. It returns null when either grid collection is null.
            SelectedRowsCollection sltRows = grdEAC.Selected.Rows;
            RowsCollection rowsCollection = grdEAC.Rows;
            if (sltRows != null && rowsCollection != null)
            {
                return sltRows;
            }
            return null;
        }

        /// <summary>
        /// Performs the same replay as the parameterless GetSyncSelectedRows, but it is driven by
        /// caller-supplied row indexes instead of the grid's selection. A null or empty list makes
        /// no manager call, and each index is passed to the manager as given.
        /// </summary>
        internal void GetSyncSelectedRows(List<int> SelectedRowsindexes)
        {
            RowsCollection rowsCollection = grdEAC.Rows;
            if (SelectedRowsindexes != null && rowsCollection != null)
            {
                int nSltCount = SelectedRowsindexes.Count;
                int nRowCount = rowsCollection.Count;
                if (nSltCount > 0)
                {
                    m_HideAlarmManager.SelectAlarmEntry(0, 0, nRowCount);
                    foreach (int row in SelectedRowsindexes)
                    {
                        short altSelection = (short)(HideAlarmCare.AlarmSelectionType.Reset);
                        m_HideAlarmManager.SelectAlarmEntry(altSelection, row, row);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to m_HideAlarmManager.SelectItem and returns its result unchanged.
        /// </summary>
        internal bool SelectedRowItem(int nRowIndex)
        {
            bool bSelected = false;
            bSelected = m_HideAlarmManager.SelectItem(nRowIndex);
            return bSelected;

          }

        /// <summary>
        /// Passes the grid's row count at call time to ToggleAll, so the toggle is sized to the
        /// rows present when it is called.
        /// </summary>
        internal void ToggleAllSelectedRows()
        {
            int nRowCount = grdEAC.Rows.Count;
            m_HideAlarmManager.ToggleAll(nRowCount);
        }

        /// <summary>
        /// The row number is forwarded unchanged to m_HideAlarmManager.ToggleItem.
        /// </summary>
        internal void ToggleSelectedItem(int rowNumber)
        {
            m_HideAlarmManager.ToggleItem(rowNumber);
        }

        /// <summary>
        /// Selection by provider and group is done entirely by m_HideAlarmManager. The grid's own
        /// selection is neither read nor changed here.
        /// </summary>
        internal bool SelectionRowOnGroup(string provider, string group)
        {
            bool selectedItem = false;
            selectedItem = m_HideAlarmManager.SelectionBasedOnGroup(provider, group);

            return selectedItem;
        }

        /// <summary>
        /// nfmPrio and ntoPrio are passed unchanged as the priority bounds of the manager's
        /// priority-based selection, and its boolean result is returned as is.
        /// </summary>
        internal bool SelectionRowOnPrioriry(string provider, string group, int nfmPrio, int ntoPrio)
        {
            bool selectedItem = false;
            selectedItem = m_HideAlarmManager.SelectionBasedOnPriority(provider, group, nfmPrio, ntoPrio);

            return selectedItem;
        }

        /// <summary>
        /// Same as the priority selection above, with the Tag string added as an extra criterion
        /// for the manager.
        /// </summary>
        internal bool SelectionRowOnTag(string provider, string group, string Tag, int nfmPrio, int ntoPrio)
        {
            bool selectedItem = false;
            selectedItem = m_HideAlarmManager.SelectionBasedOnTag(provider, group, Tag, nfmPrio, ntoPrio);
            
            return selectedItem;
        }

        /// <summary>
        /// Returns the count the manager reports from clearing its selection. Neither the grid
        /// rows' Selected flags nor the lists kept in this class are touched.
        /// </summary>
        internal int OnSelectionClear()
        {
            int selectedItem = 0;
            selectedItem = m_HideAlarmManager.OnSelectionClear();
            return selectedItem;
        }

        /// <summary>
        /// Marks one grid row selected or deselected and records its index in m_apiSelectedRows,
        /// creating the list on first use. The index is appended whichever value bSelect has and
        /// without a duplicate check, so the list records calls rather than the current selection.
        /// </summary>
        private void EnableRowSelection(int index, bool bSelect)
        {
            UltraGridRow e = grdEAC.Rows[index];
            e.Selected = bSelect;

            if (m_apiSelectedRows == null)
            {
                m_apiSelectedRows = new List<int>();
            }
            m_apiSelectedRows.Add(e.Index);
        }

        /// <summary>
        /// Works out the contiguous block of row indexes for a Shift-click and stores it in
        /// m_ShiftSelectedRows, which is rebuilt from empty on each call. m_OldIndex is the anchor,
        /// and m_FirstIndex == -1 marks that no shift selection has begun. m_UpIndex tells
        /// ShitfUpdateSelectedRows whether it must first send the whole-range call, and it is set
        /// whenever m_previousSelectedRows and m_apiSelectedRows are cleared.
        /// </summary>
        internal void SelectRowsWithShiftKey(int currIndex, int firstIndex)
        {
            #region ctrl + shift
            if (m_ShiftSelectedRows == null)
            {
                m_ShiftSelectedRows = new List<int>();
            }
            else
            {
                m_ShiftSelectedRows.Clear();
            }

            // On the first call the firstIndex argument is ignored. Both the start and the anchor
            // become currIndex, so neither direction branch matches and the single-row branch adds
            // just that row. In this class the anchor is set only here; later calls measure
            // direction against it.
            if (m_FirstIndex == -1)
            {
                firstIndex = currIndex;
                m_OldIndex = firstIndex;
            }

            //with rows going down
            if (currIndex > m_OldIndex)
            {
                // Going down with the earlier start above the anchor, the range is re-based at the
                // anchor and earlier selections are dropped. Example: anchor 5, firstIndex 3 and
                // currIndex 8 give firstIndex 5, m_UpIndex true and rows 5 to 8. With firstIndex 6
                // instead, the condition fails, m_UpIndex is false and rows 6 to 8 are added.
                if (currIndex > firstIndex && firstIndex < m_OldIndex)
                {
                    firstIndex = m_OldIndex;
                    m_UpIndex = true;
                    if (m_previousSelectedRows != null)
                        m_previousSelectedRows.Clear();
                    if (m_apiSelectedRows != null)
                        m_apiSelectedRows.Clear();
                }
                else
                {
                    m_UpIndex = false;
                }

                if (currIndex > firstIndex)
                {
                    for (int index = firstIndex; index <= currIndex; index++)
                    {
                        m_ShiftSelectedRows.Add(index);
                    }
                }
                else
                {
                    // This branch is reached when firstIndex lies further down than currIndex. The
                    // block from currIndex back to the anchor is added in reverse, and the Sort
                    // below puts it in order. Example: anchor 5, firstIndex 9 and currIndex 7 add
                    // 7, 6, 5 and set m_UpIndex.
                    for (int index = currIndex; index >= m_OldIndex; index--)
                    {
                        m_UpIndex = true;
                        m_ShiftSelectedRows.Add(index);
                        if (m_previousSelectedRows != null)
                            m_previousSelectedRows.Clear();
                        if (m_apiSelectedRows != null)
                            m_apiSelectedRows.Clear();
                    }
                }
            }
            //with rows going up
            else if (currIndex < m_OldIndex)
            {
                // This mirrors the downward case. With anchor 5, firstIndex 7 and currIndex 2,
                // firstIndex becomes 5, m_UpIndex is true and rows 2 to 5 are added.
                if (currIndex < firstIndex && firstIndex > m_OldIndex)
                {
                    firstIndex = m_OldIndex;
                    m_UpIndex = true;
                    if (m_previousSelectedRows != null)
                        m_previousSelectedRows.Clear();
                    if (m_apiSelectedRows != null)
                        m_apiSelectedRows.Clear();
                }
                else
                {
                    m_UpIndex = false;
                }

                if (currIndex < firstIndex)
                {
                    for (int index = currIndex; index <= firstIndex; index++)
                    {
                        m_ShiftSelectedRows.Add(index);
                    }
                }
                else
                {
                    // Here firstIndex lies above currIndex, so the block from currIndex up to the
                    // anchor is added. For example, anchor 5, firstIndex 1 and currIndex 3 give
                    // rows 3, 4, 5 with m_UpIndex true.
                    for (int index = currIndex; index <= m_OldIndex; index++)
                    {
                        m_UpIndex = true;
                        m_ShiftSelectedRows.Add(index);
                        if (m_previousSelectedRows != null)
                            m_previousSelectedRows.Clear();
                        if (m_apiSelectedRows != null)
                            m_apiSelectedRows.Clear();
                    }
                }
            }
            else if (currIndex == firstIndex) //just single row
            {
                // This branch is reached only when currIndex equals the anchor. If it also equals
                // firstIndex, one row is added; otherwise the list stays empty and
                // ShitfUpdateSelectedRows does nothing.
                m_ShiftSelectedRows.Add(currIndex);
            }
            // Sorting makes First() the lowest index and Last() the highest, and
            // ShitfUpdateSelectedRows uses them as the bounds of one range call.
            m_ShiftSelectedRows.Sort();
            // Storing currIndex clears the -1 start marker, so later calls run the direction logic
            // above instead of resetting the anchor.
            m_FirstIndex = currIndex;
            #endregion
        }

        /// <summary>
        /// Adds each grid-selected index to m_previousSelectedRows, creating the list on first use
        /// and skipping indexes already present. It then replays only the grid's current selection
        /// into the manager and calls NotifyChange(false). The accumulated list is kept for
        /// ControlShitfUpdateSelectedRows. With no rows selected, nothing is sent and no
        /// notification is made.
        /// </summary>
        internal void UpdateSelectedRows()
        {
            SelectedRowsCollection sltRows = grdEAC.Selected.Rows;
            Infragistics.Win.UltraWinGrid.RowsCollection rowsCollection = grdEAC.Rows;

            if (sltRows != null && rowsCollection != null)
            {
                int nSltCount = sltRows.Count;
                int nRowCount = rowsCollection.Count;
                if (m_previousSelectedRows == null)
                {
                    m_previousSelectedRows = new List<int>();
                }
                foreach (UltraGridRow row in sltRows)
                {
                    if(!m_previousSelectedRows.Contains(row.Index))
                     m_previousSelectedRows.Add(row.Index);

                }
                if (nSltCount > 0)
                {
                    m_HideAlarmManager.SelectAlarmEntry(0, 0, nRowCount);
                    foreach (UltraGridRow row in sltRows)
                    {
                        short altSelection = (short)(HideAlarmCare.AlarmSelectionType.Reset);
                        m_HideAlarmManager.SelectAlarmEntry(altSelection, row.Index, row.Index);
                    }
                    //To notify hide alarm status to IDE and HMI client.
                    NotifyChange(false);
                }
            }
        }

        /// <summary>
        /// Merges the grid selection into m_previousSelectedRows as UpdateSelectedRows does, but
        /// then replays the whole accumulated list, so rows picked in earlier steps stay selected
        /// in the manager. Example: a list of {2, 3} and a grid selection of {7} give Reset calls
        /// for 2, 3 and 7 after the range call. Because the count comes from the accumulated list,
        /// the manager is updated even when the grid selection is empty.
        /// </summary>
        internal void ControlShitfUpdateSelectedRows()
        {
            SelectedRowsCollection sltRows = grdEAC.Selected.Rows;
            Infragistics.Win.UltraWinGrid.RowsCollection rowsCollection = grdEAC.Rows;

            if (sltRows != null && rowsCollection != null)
            {
                if (m_previousSelectedRows == null)
                {
                    m_previousSelectedRows = new List<int>();
                }
                foreach (UltraGridRow row in sltRows)
                {
                    if (!m_previousSelectedRows.Contains(row.Index))
                        m_previousSelectedRows.Add(row.Index);

                }
                int nSltCount = m_previousSelectedRows.Count;
                int nRowCount = rowsCollection.Count;
                if (nSltCount > 0)
                {
                    m_HideAlarmManager.SelectAlarmEntry(0, 0, nRowCount);
                    foreach (int row in m_previousSelectedRows)
                    {
                        short altSelection = (short)(HideAlarmCare.AlarmSelectionType.Reset);
                        m_HideAlarmManager.SelectAlarmEntry(altSelection, row, row);
                    }
                    //To notify hide alarm status to IDE and HMI client.
                    NotifyChange(false);
                }
            }
        }

        /// <summary>
        /// Applies the block prepared by SelectRowsWithShiftKey as a single Reset call over its
        /// span, then notifies. The whole-range call comes first only when m_UpIndex is set; with
        /// m_UpIndex false only the span is sent, for example (Reset, 6, 8) for rows 6 to 8. A null
        /// or empty block sends nothing.
        /// </summary>
        internal void ShitfUpdateSelectedRows()
        {
            int nRowCount = grdEAC.Rows.Count;
            if (m_ShiftSelectedRows != null)
            {
                int nSltCount = m_ShiftSelectedRows.Count;

                if (nSltCount > 0)
                {
                    if (m_UpIndex)
                        m_HideAlarmManager.SelectAlarmEntry(0, 0, nRowCount);
                    short altSelection = (short)(HideAlarmCare.AlarmSelectionType.Reset);
                    // First() and Last() depend on the Sort in SelectRowsWithShiftKey. Every
                    // branch there adds consecutive indexes, so one span call covers the whole
                    // block.
                    m_HideAlarmManager.SelectAlarmEntry(altSelection, m_ShiftSelectedRows.First(), m_ShiftSelectedRows.Last());

                    //To notify hide alarm status to IDE and HMI client.
                    NotifyChange(false);
                }
            }

        }

        #endregion

       
    }
}
