/*
 * Keeps the alarm grid's data in step with the alarm provider: it merges incoming alarm records
 * into the shared visible-alarm list and the runtime table, and it loads the result of a
 * historical query. Rebinding takes one of two paths. In distribute mode the whole runtime table
 * is bound and filtered through bindingSource1. Otherwise pages of rows are copied into
 * m_bindedtable, with m_currentposition tracking the first row shown. While the status is frozen,
 * changes only reach the UIContext visible-alarm list, and RebindUnFrozen later rebuilds the table
 * from it. Localization refresh, row selection across rebinds, provider unsubscription and timer
 * teardown are handled here too.
 */
namespace ElleLix.AlarmGrid.UI.Grid {
  #region Using Directives

    using ElleLix.AlarmGrid.BindingComponent;
    using ElleLix.AlarmGrid.Common;
    using ElleLix.AlarmGrid.Common.Util;
    using ElleLix.AlarmGrid.Entity.Alarm;
    using ElleLix.AlarmGrid.Logic.AlarmManager;
    using ElleLix.AlarmGrid.Logic.EventManager;
    using ElleLix.AlarmGrid.UI.Shared.Util;
    using ElleLix.AlarmGrid.UI.ToolStrip;
    using ArchestrA.Client.Provider;
    using ArchestrA.Framework.UI.WebParts;
    using ArchestrA.GRAccess;
    using ElleLix.Visualization.GraphicLibraryPublic;
    using GridDisplayModel;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

  #endregion

    /// <summary>
    /// AlarmClient
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo {
        /// <summary>
        /// Get Alarm IDs of select rows
        /// </summary>
        /// <returns>List of AlarmID</returns>
        protected List<string> GetAlarmIDsOfSelectedRows() {
            // Stays null when nothing is selected or the grid throws before the list is created,
            // so callers must accept a null result.
            List<string> selectedAlarmIDs = null;
            int count = 0;
            int selectedRowsCount = 0;
            int totalRowsCount = 0;

            try {
                selectedRowsCount = this.grdEAC.Selected.Rows.Count;

                if (selectedRowsCount > 0) {
                    totalRowsCount = this.grdEAC.Rows.Count;
                    selectedAlarmIDs = new List<string>();

                    // Copies the top-level rows into an array so they can be scanned in a plain
                    // loop; selected rows are then turned into IDs in grid order.
                    UltraGridRow[] gridRows = new UltraGridRow[totalRowsCount];
                    string[] selectedRows = new string[selectedRowsCount];

                    this.grdEAC.Rows.CopyTo(gridRows, 0);
                    
                    DataRowView drv;

                    foreach (UltraGridRow row in gridRows) {
                        if (row != null && row.Selected) {
                            drv = row.ListObject as DataRowView;
                            if (drv != null) {
                                // The key comes from GetUniqueID, the same function
                                // SelectAlarmRows uses, so a list taken here can restore the
                                // selection after a rebind.
                                selectedRows[count] = GetUniqueID(drv);
                                count ++;
                            }
                        }
                    }

                    selectedAlarmIDs.AddRange(selectedRows);
                }
            }
            catch (Exception e) {
                // Any grid failure is only traced, and whatever was gathered before it is still
                // returned.
                MessageUtil.LogTraceMessage("GetAlarmIDsOfSelectedRows: " + e.Message);
            }

            return selectedAlarmIDs;
        }

        /// <summary>
        /// Select the rows after rebind data
        /// </summary>
        /// <param name="alarmIDList">Alarm ID list</param>
        protected void SelectAlarmRows(List<string> alarmIDList) {
            try {
                // A null or empty list selects nothing, and rows that are already selected are
                // never cleared here.
                if (alarmIDList != null && alarmIDList.Count > 0) {
                    UltraGridRow[] gridRows = new UltraGridRow[this.grdEAC.Rows.Count];
                    this.grdEAC.Rows.CopyTo(gridRows, 0);

                    DataRowView drv;

                    foreach (UltraGridRow row in gridRows) {
                        if (row != null) {
                            drv = row.ListObject as DataRowView;

                            if (drv != null) {
                                string uniqueID = GetUniqueID(drv);

                                // List.Contains scans the whole list for each grid row, so the
                                // cost grows with rows times selected IDs.
                                if (alarmIDList.Contains(uniqueID)) {
                                    row.Selected = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                MessageUtil.LogTraceMessage("SelectAlarmRows: " + e.Message);
            }
        }

        /// <summary>
        /// Apply alarm change to datatable
        /// </summary>
        /// <param name="alarmrecs">Changed alarm</param>
        /// <param name="alarmmode">Current alarm control mode</param>
        private void ApplyAlarmChanges(AlarmMgrDataProviderCOM.AlarmRecord[] alarmrecs, Common.Constants.AlarmControlType alarmmode) {
            // Holds the runtime table's lock for the whole merge, so other code that locks the
            // same table, such as LanguageChanged, cannot edit rows in the middle of a batch.
            lock (m_runtimetable) {
                List<Alarm> visibleAlarms;
                Alarm currentAlarm;
                DataRow dr;
                Alarm newAlarm = null;
                List<Alarm> modifiedRow = new List<Alarm>();
                // Receives only the alarms that are new in this batch, so the grid filter can
                // later be tested against them alone.
                DataTable nonFilteredTable = null;

                try {
                    // If creating the scratch table fails, the failure is traced and the merge
                    // still goes on.
                    nonFilteredTable = ColumnsManager.InitAlarmTable();
                } catch (Exception e) {
                    MessageUtil.LogTraceMessage(string.Concat("InitAlarmTable Failed : ", e.Message));
                }

                try {
                    // Stops grid repainting during the batch; the matching EndUpdate is in the
                    // finally block, so painting resumes even when the merge throws.
                    this.grdEAC.BeginUpdate();

                    // When frozen, the grid rows are left as they are and only the UIContext
                    // visible-alarm list changes, so the display holds still until it is rebuilt
                    // from that list.
                    if (AlarmStatusManager.IsFrozen()) {

                        visibleAlarms
                            = (List<Alarm>)UIContext.GetParameter(Common.Constants.ContextKey.VisibleAlarm.ToString());

                        foreach (AlarmMgrDataProviderCOM.AlarmRecord item in alarmrecs) {
                            // Records whose type, trimmed, equals "invalid" in any letter case are
                            // skipped in both the frozen and live paths.
                            if (String.Compare(item.ar_Type.Trim(), "invalid", true) == 0)
                                continue;

                            currentAlarm = this.GetAlarmFromList(visibleAlarms, item, alarmmode);

                            // A cleared-and-acknowledged transition or a system-status transition
                            // removes the alarm; any other transition adds it or replaces it.
                            if ((item.ar_Transition == (int)Ack.AA_ALARM_CLEARED_ACKED)
                               || (item.ar_Transition == (int)Ack.AA_ALARM_STATUS_SYSTEM)) {
                                if (currentAlarm == null)
                                    continue;

                                visibleAlarms.Remove(currentAlarm);
                            }
                            else {
                                if (currentAlarm == null) {
                                    currentAlarm = AlarmDataHelper.ConvertAlarmRecordToAlarm(item);
                                    // This path adds no rows to nonFilteredTable, so a new alarm
                                    // that arrives while frozen leads to no scroll and no NewAlarm
                                    // event.
                                    visibleAlarms.Add(currentAlarm);

                                    newAlarm = currentAlarm;
                                }
                                else {
                                    // Replaces the stored object rather than changing it, so the
                                    // list always holds the converted form of the latest record.
                                    visibleAlarms.Remove(currentAlarm);
                                    currentAlarm = AlarmDataHelper.ConvertAlarmRecordToAlarm(item);
                                    visibleAlarms.Add(currentAlarm);
                                }
                            }
                        }

                        // Writes the list back under the same key so that RebindUnFrozen and other
                        // readers see the merged state.
                        UIContext.AddParameter(Common.Constants.ContextKey.VisibleAlarm.ToString()
                           , visibleAlarms);
                    }
                    else {
                        visibleAlarms
                            = (List<Alarm>)UIContext.GetParameter(Common.Constants.ContextKey.VisibleAlarm.ToString());

                        foreach (AlarmMgrDataProviderCOM.AlarmRecord item in alarmrecs) {
                            if (String.Compare(item.ar_Type.Trim(), "invalid", true) == 0)
                                continue;

                            currentAlarm = this.GetAlarmFromList(visibleAlarms, item, alarmmode);

                          if ((item.ar_Transition == (int)Ack.AA_ALARM_CLEARED_ACKED)
                               || (item.ar_Transition == (int)Ack.AA_ALARM_STATUS_SYSTEM)) {
                                if (currentAlarm == null)
                                    continue;

                                // Removal needs both the table row and the list entry. A row that
                                // cannot be found is skipped, but the list entry is still removed.
                                dr = this.GetAlarmRow(this.m_runtimetable, currentAlarm, alarmmode);

                                if (dr != null) {
                                    if (this.m_runtimetable != null) {
                                        this.m_runtimetable.Rows.Remove(dr);
                                    }
                                }

                                visibleAlarms.Remove(currentAlarm);
                            }
                            else {
                                if (currentAlarm == null) {
                                    currentAlarm = AlarmDataHelper.ConvertAlarmRecordToAlarm(item);

                                    // A new alarm is added to the live table and also to the
                                    // scratch table, which is used below to decide whether it
                                    // passes the grid filter.
                                    dr = ColumnsManager.CreateNewRowFromalarm(this.m_runtimetable, currentAlarm);

                                    if (this.m_runtimetable != null) {
                                        this.m_runtimetable.Rows.Add(dr);
                                    }

                                    nonFilteredTable.Rows.Add(ColumnsManager.CreateNewRowFromalarm(nonFilteredTable, currentAlarm));

                                    visibleAlarms.Add(currentAlarm);

                                    newAlarm = currentAlarm;
                                }
                                else {

                                    // The old row has to be looked up before the list entry is
                                    // replaced, because for non-current modes GetAlarmRow matches
                                    // on the old alarm's State and Type.
                                    dr = this.GetAlarmRow(this.m_runtimetable,
                                       currentAlarm,
                                       alarmmode);

                                    visibleAlarms.Remove(currentAlarm);

                                    currentAlarm = AlarmDataHelper.ConvertAlarmRecordToAlarm(item);

                                    visibleAlarms.Add(currentAlarm);

                                    if (dr != null) {
                                        // Updates the existing row in place, so the row keeps its
                                        // position in the table, and only then is the grid
                                        // re-sorted.
                                        ColumnsManager.CopyAlarmToRow(dr, currentAlarm);
                                        modifiedRow.Add(currentAlarm);
                                    }
                                }
                            }
                        }

                        UIContext.AddParameter(Common.Constants.ContextKey.VisibleAlarm.ToString(),
                           visibleAlarms);
                    }

                    // Sorts after the whole batch, not after each record.
                    SortingManager.SortColumns();


                    // newAlarm holds only the last new alarm from the loop. Only the new-alarm
                    // rows in the scratch table are checked against the filter.
                    if (newAlarm != null) {
                        DataView nonFilteredView = new DataView(nonFilteredTable);

                        string tableFilter = GetRuntimeQuery().FilterScript;

                        // A filter script longer than 8000 characters is not applied, so every new
                        // alarm in the scratch table counts as passing.
                        if (tableFilter == null || tableFilter.Length <= 8000) {
                            nonFilteredView.RowFilter = tableFilter;
                        }

                        nonFilteredTable = nonFilteredView.ToTable();
                        if (nonFilteredTable.Rows.Count > 0) {
                            // The last row that passes the filter is taken as the alarm to scroll
                            // to. For example, if three alarms are new and only the first two
                            // pass, the second is used.
                            newAlarm = ColumnsManager.GetAlarmFromDataRow(nonFilteredTable.Rows[nonFilteredTable.Rows.Count - 1]);

                            if (this.m_AutoScroll) {
                                this.ScrollToNewAlarm(newAlarm);
                            }

                            // Fires only when at least one new alarm passes the filter, so alarms
                            // hidden by the filter do not raise NewAlarm.
                            this.TriggerNewAlarmEvent();
                        }
                    }
                    // Clears the active row so the grid does not hold an active row after the
                    // batch.
                    this.grdEAC.ActiveRow = null;
                }
                catch (Exception ex) {
                    MessageUtil.LogTraceMessage("Get Changed Alarm error, the reason is:" + ex.Message);
                }
                finally {
                    if (nonFilteredTable != null) {
                        // The scratch table is used only inside this call and is disposed whether
                        // or not the merge succeeds.
                        nonFilteredTable.Dispose();
                        nonFilteredTable = null;
                    }
                    this.grdEAC.EndUpdate();
                }
            } 
        }

        /// <summary>
        /// Trigger new alarm event
        /// </summary>
        private void TriggerNewAlarmEvent() {
            // Does nothing when no handler is attached to NewAlarm.
            if (this.NewAlarm != null) {
                // Formats the enum's integer and parses it back, which gives the same integer, so
                // this compares NewAlarmEventMode with the enum value.
                if (this.NewAlarmEventMode
                    == Int32.Parse(((int)Common.Constants.NewAlarmEventMode.ContinueTiger).ToString("d"), CultureInfo.InvariantCulture)) {
                    // In continuous mode the handlers run once for every batch that brings a
                    // visible new alarm.
                    this.NewAlarm();
                }
                else if (this.NewAlarmEventMode
                    == Int32.Parse(((int)Common.Constants.NewAlarmEventMode.TrigerOnce).ToString("d"), CultureInfo.InvariantCulture)) {
                    // In trigger-once mode the flag is set before the handlers are called, so only
                    // the first qualifying batch raises the event while the flag stays true.
                    if (!this.isNewAlarmTriggered) {
                        this.isNewAlarmTriggered = true;
                        this.NewAlarm();
                    }
                }
            }
        }

        /// <summary>
        /// Get Alarm from list
        /// </summary>
        /// <param name="alarmlist">Alarm list</param>
        /// <param name="alarmrec">Alarm record</param>
        /// <param name="alarmmode">Alarm control mode</param>
        /// <returns>Alarm</returns>
        private Alarm GetAlarmFromList(List<Alarm> alarmlist, AlarmMgrDataProviderCOM.AlarmRecord alarmrec, Common.Constants.AlarmControlType alarmmode) {
            // In current-alarms mode an alarm is matched by AlarmID alone, because the ID
            // identifies the live alarm.
            if (alarmmode == Common.Constants.AlarmControlType.CurrentAlarms) {
                foreach (Alarm alarm in alarmlist) {
                    if (alarm.AlarmID == alarmrec.ar_AlarmID.ToString()) {
                        return alarm;
                    }
                }
            }
            else if (alarmmode == Common.Constants.AlarmControlType.RecentAlarmsAndEvents) {
                // In recent-alarms-and-events mode one AlarmID can appear several times, so the
                // trimmed ID and DateUtil.IsDateEqual on the time must both match. Any other mode
                // returns null, so each record is treated as new.
                foreach (Alarm alarm in alarmlist) {
                    if (alarm.AlarmID.Trim() == alarmrec.ar_AlarmID.ToString().Trim()
                        && DateUtil.IsDateEqual(alarm.Time, alarmrec.ar_Time)) {
                        return alarm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get new state
        /// </summary>
        /// <param name="currentstate">Current state</param>
        /// <returns>New state</returns>
        private string GetNewState(string currentstate) {
            // Compares case-insensitively after trimming. For example, "unack_alm " returns
            // "UNACK". Any value that is not an _ALM state comes back trimmed but otherwise
            // unchanged. A null input throws.
            if (currentstate.Trim().ToLower().Equals(Common.Constants.AlarmState.UNACK_ALM.ToString().ToLower()))
                return Common.Constants.AlarmState.UNACK.ToString();
            else if (currentstate.Trim().ToLower().Equals(Common.Constants.AlarmState.ACK_ALM.ToString().ToLower()))
                return Common.Constants.AlarmState.ACK.ToString();
            else
                return currentstate.Trim();
        }

        /// <summary>
        /// Get alarme row in alarm table
        /// </summary>
        /// <param name="alarmtable">Alarm table</param>
        /// <param name="alarm">Alarm object</param>
        /// <param name="alarmmode">Alarm control mode</param>
        /// <returns>Alarm row</returns>
        private DataRow GetAlarmRow(DataTable alarmtable, Alarm alarm, Common.Constants.AlarmControlType alarmmode) {
            DataRow currentrow;
            // A linear scan over every row. The row count is read once, so the table must not
            // change while the scan runs.
            int countrows = alarmtable.Rows.Count;
            string alarmidcolumnname = "AlarmID";

            // Current-alarms mode matches on the AlarmID column alone; the first matching row
            // wins.
            if (alarmmode == Common.Constants.AlarmControlType.CurrentAlarms) {
                for (int i = 0; i < countrows; i++) {
                    currentrow = alarmtable.Rows[i];

                    if (currentrow[alarmidcolumnname].ToString() == alarm.AlarmID.ToString()) {
                        return currentrow;
                    }
                }
            }
            else {
                // Other modes also compare StateBak and TypeBak with the alarm's State and Type.
                // These columns hold the text before localization, so a match still works after
                // the display columns are translated.
                string currentStateBakName = "StateBak";
                string currentTypeBakName = "TypeBak";

                for (int i = 0; i < countrows; i++) {
                    currentrow = alarmtable.Rows[i];

                    if (currentrow[alarmidcolumnname].ToString() == alarm.AlarmID
                        && currentrow[currentStateBakName].ToString() == alarm.State
                        && currentrow[currentTypeBakName].ToString() == alarm.Type) {
                        return currentrow;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Alarm Provider Get Sql Data Set Completed
        /// </summary>
        /// <param name="alarmList">List of alarms</param>
        private void alarmProvider_GetSQLDataSetCompleted(List<Alarm> alarmList) {
            // Results are ignored unless a retrieve was requested, and a null list is ignored too.
            // In both cases isRetrieve and the requery button are left unchanged.
            if (!this.isRetrieve || alarmList == null) {
                return;
            }
            
            try {
                // The retrieved list becomes the visible-alarm list, the same list that
                // ApplyAlarmChanges merges into later.
                UIContext.AddParameter(Common.Constants.ContextKey.VisibleAlarm.ToString(), alarmList);
                UIContext.AddParameter(Common.Constants.ContextKey.ConnectStatus.ToString(),
                    ElleLix.AlarmGrid.Common.Constants.ConnectStatus.Connected.ToString());

                // The grid is rebound only when ColumnsManager.StartDataBind returns true. The
                // no-record message, the first-row selection and the status bar are updated either
                // way.
                if (this.ColumnsManager.StartDataBind()) {
                    try {
                        this.grdEAC.BeginUpdate();

                        // An empty result always uses the horizontal layout. Group-by layout is
                        // used only when there are rows and the group-by header is enabled.
                        if (alarmList == null || alarmList.Count == 0) {
                            this.grdEAC.DisplayLayout.ViewStyleBand = ViewStyleBand.Horizontal;
                        }
                        else {
                            if (this.ShowGroupByHeader) {
                                this.grdEAC.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                            }
                            else {
                                this.grdEAC.DisplayLayout.ViewStyleBand = ViewStyleBand.Horizontal;
                            }
                        }

                        if (this.m_runtimetable != null) {
                            // The old runtime table is disposed before the field is pointed at
                            // m_backupTable, so nothing else should hold a reference to the old
                            // table.
                            this.m_runtimetable.Dispose();
                        }

                        this.m_runtimetable = this.m_backupTable;

                        this.ReBindData();
                        // Setting DataSource to null before assigning bindingSource1 again makes
                        // the grid rebuild its binding, even though the source object is the same.
                        this.grdEAC.DataSource = null;
                        this.grdEAC.DataSource = bindingSource1;

                        SortingManager.SortColumns();

                        this.isBinding = true;

                        // Runs after sorting and setting the binding flag, so ColumnsManager sees
                        // the finished binding.
                        ColumnsManager.AfterDataBind();
                    }
                    catch(Exception ex) {
                        MessageUtil.LogTraceMessage(string.Concat("GetSQLDataSetCompleted : ", ex.Message));
                    }
                    finally {
                        // Grid painting resumes even when rebinding throws.
                        this.grdEAC.EndUpdate();
                    }
                }
                

                this.HandleNoRecordWarning();

                if (this.grdEAC.Rows.Count > 0) {
                    // Selects the first row and then calls the scroll handler directly, with null
                    // arguments, so the work tied to scrolling runs for the rows now shown.
                    this.grdEAC.Rows[0].Selected = true;
                    this.grdEAC_AfterRowRegionScroll(null, null);
                }

                this.m_AlarmStatusManager.SetStatusBarData();
            }
            catch (Exception ex) {
                MessageUtil.LogTraceMessage("alarmProvider_GetSQLDataSetCompleted error:" + ex.Message + " Stack:" + ex.StackTrace + "");
            }

            // Reached after any exception from the block above, because the outer catch only
            // traces, so the retrieve flag is cleared and the requery button is enabled again.
            this.isRetrieve = false;
            this.staAlarmStatusBar.BtnRequery.Enabled = true;
        }

        /// <summary>
        /// Alarm Grid BeforeRowRegionScroll event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">BeforeRowRegionScrollEventArgs</param>
        private void grdEAC_BeforeRowRegionScroll(object sender, Infragistics.Win.UltraWinGrid.BeforeRowRegionScrollEventArgs e) {
        }

        /// <summary>
        /// Convert dataset to alarm list
        /// </summary>
        /// <param name="dsResult">Result DataSet</param>
        /// <returns>Alarm list</returns>
        private List<Alarm> ConvertDatasetToAlarmList(DataSet dsResult) {
            List<Alarm> result = new List<Alarm>();
            // Reads only the first table of the result set and maps each row to one Alarm in table
            // order.
            DataTable table = dsResult.Tables[0];

            // The date columns are parsed with the current UI culture, so the text must be in that
            // culture's date format.
            IFormatProvider format = CultureInfo.CurrentUICulture;

            Alarm item;

            foreach (DataRow row in table.Rows) {
                item = new Alarm();
                item.AlarmID = row["AlarmID"].ToString();
                item.AlarmDuration = DateUtil.ConvertMSToTimeFormat(row["AlarmDuration"].ToString());
                item.Group = row["Group"].ToString();
                item.Limit = row["Limit"].ToString();
                item.Node = row["Node"].ToString();
                item.Operator = row["Operator"].ToString();
                item.OperatorDomain = row["OperatorDomain"].ToString();
                item.OperatorFullName = row["OperatorFullName"].ToString();
                item.OperatorNode = row["OperatorNode"].ToString();
                // Convert.ToInt32 and Convert.ToDecimal throw on DBNull, so a null Priority, User1
                // or User2 aborts the whole conversion. Nothing here catches that, so it reaches
                // the caller.
                item.Priority = Convert.ToInt32(row["Priority"]);
                item.Provider = row["Provider"].ToString();
                item.TagName = row["TagName"].ToString();
                item.UnAckDuration = row["UnAckDuration"].ToString();
                item.User1 = Convert.ToDecimal(row["User1"]);
                item.User2 = Convert.ToDecimal(row["User2"]);
                item.User3 = row["User3"].ToString();
                item.UTCTime = Convert.ToDateTime(row["UTCTime"], format);
                item.LastChangedTime = Convert.ToDateTime(row["TimeLCT"], format);
                // Time is read from the TimeLCTOAT column, and OriginalAlarmTime from TimeOAT.
                item.Time = Convert.ToDateTime(row["TimeLCTOAT"], format);
                item.OriginalAlarmTime = Convert.ToDateTime(row["TimeOAT"], format);
                item.Value = row["Value"].ToString();
                item.Class = row["Class"].ToString();
                item.State = row["State"].ToString();
                item.Type = row["Type"].ToString();
                item.TagComment = row["TagComment"].ToString();
                item.AlarmComment = row["AlarmComment"].ToString();
                item.InAlarm = row["InAlarm"].ToString();
                item.AckState = row["AckState"].ToString();

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Handle no records on grid
        /// </summary>
        internal void HandleNoRecordWarning() {
            // The label is shown only when the message feature is on and the grid has no rows. In
            // every other case it is hidden.
            if (this.m_NoRecordsMessage.Enabled && !(this.grdEAC.Rows.Count > 0)) {
                if (!string.IsNullOrEmpty(this.m_NoRecordsMessage.Message)) {
                    // Ampersands are doubled because a WinForms label would otherwise read a
                    // single "&" as a mnemonic prefix and hide it. An empty message leaves the
                    // label's earlier text in place.
                    this.lblNoRecordMessage.Text = this.m_NoRecordsMessage.Message.Replace("&", "&&");
                }
                this.lblNoRecordMessage.Visible = true;
                // Brought to the front so the label sits on top of the empty grid.
                this.lblNoRecordMessage.BringToFront();
            }
            else {
                this.lblNoRecordMessage.Visible = false;
            }
        }

        /// <summary>
        /// Unsubscribe from Alarm Provider
        /// </summary>
        internal void DeSubscribe() {
            // Expression subscriptions are released first, whether or not an alarm provider
            // exists.
            this.UnsubscribeExpressions();

            if (this.alarmProvider != null && this.alarmProvider.IsRegistered()) {
                // UnsubscribeAlarm is called only for a registered provider. A failure is logged
                // as a warning and the provider is still disposed.
                bool success = this.alarmProvider.UnSubscribeAlarm();

                if (!success) {
                    Shared.Util.MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Desubscribe_Error"));
                }
            }
            if (this.alarmProvider != null) {
                IDisposable provider = this.alarmProvider as IDisposable;

                // The provider reference and the subscribed flag are cleared only when the
                // provider implements IDisposable. Otherwise both are kept.
                if (provider != null) {
                    provider.Dispose();
                    this.alarmProvider = null;
                    this.isAlarmProviderSubscribed = false;
                }
            }
        }

        /// <summary>
        /// Handle unack flash timer
        /// </summary>
        private void HandleUnackFlashTimer() {
            // Flashing of unacknowledged alarms is managed only in distribute mode; other modes
            // return without changing the timer.
            if (!this.IsDistributeAlarm()) {
                return;
            }

            // The timer runs only while there are rows and flashing is enabled. Otherwise it is
            // stopped and isHandledUnackFlashing records which state was chosen.
            if (this.RowCount > 0 && this.m_FlashUnAckAlarms) {
                this.m_TimerManager.StartFlashUnAckTimer(1);
                this.isHandledUnackFlashing = true;
            }
            else {
                this.m_TimerManager.StopFlashUnAckTimer();
                this.isHandledUnackFlashing = false;
            }
        }
            
        /// <summary>
        /// Rows of the historical query that the pages are taken from (those the column filter lets through while
        /// it is on), as ShowNextPageData picks them.
        /// </summary>
        internal int PagedRowCount
        {
            get
            {
                // Uses the same rule as ShowNextPageData and ShowPrevPageData: the filtered table
                // is used only when the column filter is on and that table has rows. Otherwise the
                // runtime table is used, and a null table counts as zero rows.
                DataTable table = m_ColumnFilterStatus && m_runtimeFilteredtable != null && m_runtimeFilteredtable.Rows.Count > 0 ? m_runtimeFilteredtable : m_runtimetable;
                return table == null ? 0 : table.Rows.Count;
            }
        }

        /// <summary>
        /// Show next page data for non-distribute alarm
        /// </summary>
        /// <returns>true or false</returns>
        private bool ShowNextPageData() {
            try {
                MessageUtil.LogTraceMessage("start  of  ShowNextPageData");

                DataTable newtable = null;
                // An empty filtered table falls back to the full runtime table, so a filter that
                // matches nothing shows all rows rather than an empty page.
                if (m_ColumnFilterStatus && m_runtimeFilteredtable != null && m_runtimeFilteredtable.Rows.Count > 0) {
                    newtable = m_runtimeFilteredtable;
                }
                else {
                    newtable = m_runtimetable;
                }

                if (newtable == null)
                    return false;

                // All records
                int startposition;
                int endposition;
                // With no page size set, every row is appended to m_bindedtable without clearing
                // it first, and the position is set to 0.
                if (MaxDatabaseRecords <= 0) {
                    for (int i = 0; i < newtable.Rows.Count; i++) {
                        m_bindedtable = AddNewRow(m_bindedtable, newtable.Rows[i]);
                    }

                    m_currentposition = 0;
                    return true;
                }

                startposition = m_currentposition;
                endposition = startposition + MaxDatabaseRecords;

                // A position of -1, set by ReBindData, means no page has been shown, so the first
                // page starts at row 0. Otherwise the start moves forward one page from the
                // current start.
                if (m_currentposition == -1) {
                    startposition = 0;
                }
                else {
                    startposition = m_currentposition + MaxDatabaseRecords;
                }

                endposition = startposition + MaxDatabaseRecords;



                // Returns false once the next start is past the last row, which marks the end of
                // paging. For example, with 100 rows per page and 150 rows, positions 0 and then
                // 100 are shown, and the next call returns false.
                if (startposition >= newtable.Rows.Count)
                    return false;

                // Clamps the last page. For example, a start of 100 with 150 rows copies rows 100
                // to 149.
                if (endposition > newtable.Rows.Count || MaxDatabaseRecords <= 0)
                    endposition = newtable.Rows.Count;

                // The page table is cleared before it is filled, so it holds only the current
                // page.
                m_bindedtable.Clear();

                for (int i = startposition; i < endposition; i++) {
                    m_bindedtable = AddNewRow(m_bindedtable, newtable.Rows[i]);
                }

                // m_currentposition always holds the first row of the page on screen, which
                // ShowPrevPageData relies on.
                m_currentposition = startposition;
                MessageUtil.LogTraceMessage("End of  ShowNextPageData");
                return true;
            }
            catch (Exception) {
                // Any failure, such as a column missing in AddNewRow, is reported as false without
                // tracing.
                return false;
            }
        }

        /// <summary>
        /// Show previous page data for non-distribute alarm
        /// </summary>
        /// <returns>true or false</returns>
        private bool ShowPrevPageData() {
            try {
                DataTable newtable = null;
                if (m_ColumnFilterStatus && m_runtimeFilteredtable != null && m_runtimeFilteredtable.Rows.Count > 0) {
                    newtable = m_runtimeFilteredtable;
                }
                else {
                    newtable = m_runtimetable;
                }

                if (newtable == null)
                    return false;

                // Steps back one page from the current start. For example, with 100 rows per page
                // and a position of 200, rows 100 to 199 are shown.
                int startposition = m_currentposition - this.MaxDatabaseRecords;
                int endposition = m_currentposition;

                // A position of 0 or less means the first page is already shown, so nothing
                // changes.
                if (endposition <= 0)
                    return false;

                // A start before row 0 is clamped, and the page is extended to a full page size
                // from row 0.
                if (startposition < 0) {
                    startposition = 0;
                    endposition = this.MaxDatabaseRecords;
                }

                m_bindedtable.Clear();
                for (int i = startposition; i < endposition; i++) {
                    m_bindedtable = AddNewRow(m_bindedtable, newtable.Rows[i]);
                }
                
                // Stores the new start so that the next forward or back step is measured from it.
                m_currentposition = startposition;
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Add one row to table
        /// </summary>
        /// <param name="table">Table</param>
        /// <param name="row">Row</param>
        /// <returns>New row</returns>
        private DataTable AddNewRow(DataTable table, DataRow row) {
            DataRow new_row = table.NewRow();
            // Copies values by column name, so the source row must have every column of the target
            // apart from the two skipped here. Otherwise the indexer throws and the paging method
            // returns false.
            for (int i = 0; !(i > table.Columns.Count - 1); i++) {
                string columnName = table.Columns[i].ColumnName;
                // InAlarm and AckState are not copied and keep the new row's default values.
                if (!(columnName == "InAlarm") &&
                  !(columnName == "AckState"))
                    new_row[i] = row[columnName];
            }
            table.Rows.Add(new_row);
            // Returns the same table instance the caller passed in, after adding the row.
            return table;
        }

        /// <summary>
        /// Bind the new data to the table
        /// </summary>
        internal void ReBindData() {
            try {
                if (null == this.m_runtimetable) {
                    // Creates an empty runtime table when there is none, so the binding below
                    // always has a table.
                    this.m_runtimetable = this.m_ColumnsManager.InitAlarmTable();
                }
                // Sorting the default view with no filter and then calling ToTable gives a new
                // table whose rows are physically in sorted order. The field then points at that
                // copy, not at the old table.
                this.m_runtimetable.DefaultView.Sort = this.SortingManager.GetSortScript(true);
                this.m_runtimetable.DefaultView.RowFilter = "";
                this.m_runtimetable = this.m_runtimetable.DefaultView.ToTable();

                // Distribute alarm
                if (this.IsDistributeAlarm()) {
                    // Distribute mode binds the whole runtime table and leaves filtering to
                    // bindingSource1.
                    this.bindingSource1.DataSource = this.m_runtimetable;
                    string tableFilter = GetTableFilter();

                    // The length checked is that of the runtime query's filter script, not of
                    // tableFilter. When it is over 8000 characters the filter is not changed and a
                    // warning is logged.
                    if (tableFilter == null
                        || GetRuntimeQuery().FilterScript.Length <= 8000) {
                        this.bindingSource1.Filter = tableFilter;
                    }
                    else {
                        MessageUtil.LogWarningMessage(EAC_Error.Warning_FilterLimitExceed);
                    }
                }
                // Non distribute alarm
                else {
                    this.m_bindedtable = ColumnsManager.InitAlarmTable();
                    // A position of -1 makes ShowNextPageData start at row 0 on the empty page
                    // table made above.
                    this.m_currentposition = -1;

                    if (this.bindingSource1 != null) {
                        // The filter is cleared both before and after the data source is switched,
                        // so no old filter expression is applied to the page table.
                        this.bindingSource1.Filter = "";
                        this.bindingSource1.DataSource = m_bindedtable;
                        this.bindingSource1.Filter = "";
                    }

                    this.ShowNextPageData();
                }
            }
            catch(Exception ex) {
                MessageUtil.LogTraceMessage("RebindData error:" + ex.Message + " Stack:" + ex.StackTrace + "");
            }
            finally {
                // Colors are reapplied and rows expanded even when rebinding fails, so the grid
                // keeps its styling.
                this.m_ColorManager.SetGridControlColor(Common.Constants.ColorProperties.All);
                this.grdEAC.Rows.ExpandAll(true);
            }
        }

        /// <summary>
        /// Rebind alarms after unfrozen the status
        /// </summary>
        internal void RebindUnFrozen() {
            // Rebuilds the runtime table from the visible-alarm list, which holds the changes
            // collected while frozen.
            this.m_runtimetable = this.ColumnsManager.ConvertVisibleAlarmTable();

            if (this.IsDistributeAlarm()) {
                // Only distribute mode calls NotifyChange here. Both modes then force the grid to
                // bind again.
                this.NotifyChange(true);
            }

            ((UltraGridBase)this.GetGridEAC()).DataBind();

            this.grdEAC.ActiveRow = null;
        }

        /// <summary>
        /// Rebind alarms for hide/unhide
        /// </summary>
        internal void RebindForHide() {
            // Passes true only while not frozen, so a frozen grid keeps its state. The same
            // pattern is used by the other rebind helpers below.
            this.NotifyChange(!AlarmStatusManager.IsFrozen());

            this.grdEAC.ActiveRow = null;
            this.m_AlarmStatusManager.SetStatusBarData();
        }

        /// <summary>
        /// Rebind alarms for ack
        /// </summary>
        internal void RebindForAck() {
            this.NotifyChange(!AlarmStatusManager.IsFrozen());

            this.grdEAC.ActiveRow = null;
            this.m_AlarmStatusManager.SetStatusBarData();
        }

        /// <summary>
        /// Rebind alarms for select row
        /// </summary>
        internal void RebindForSelect() {
            // The selection is cleared before the refresh so rows selected earlier do not carry
            // over.
            this.grdEAC.Selected.Rows.Clear();
            this.NotifyChange(!AlarmStatusManager.IsFrozen());

            this.grdEAC.ActiveRow = null;
        }

        /// <summary>
        /// Rebind alarms for shelve
        /// </summary>
        internal void RebindForShelve() {
            this.NotifyChange(!AlarmStatusManager.IsFrozen());

            this.grdEAC.ActiveRow = null;
            this.m_AlarmStatusManager.SetStatusBarData();

        }
        #region Localization changes

        /// <summary>
        /// Refresh localized content
        /// </summary>
        internal void RefreshLocalizedContent() {
            // Skipped while the control is closing, so no work is queued for a control being torn
            // down.
            if (this.isClosing) {
                return;
            }

            try {
                // BeginInvoke runs LanguageChanged later on the control's UI thread. It throws if
                // the window handle does not exist yet, and that case is only traced.
                this.BeginInvoke(new LanguageChangeHandler(LanguageChanged));
            }
            catch (Exception ex) {
                MessageUtil.LogTraceMessage("RefreshLocalizedContent error: " + ex.ToString());
            }
        }
        
        /// <summary>
        /// Language changed event
        /// </summary>
        private void LanguageChanged() {
            // Distribute mode clears the state-mapping cache and refreshes through NotifyChange
            // with timer1 paused, instead of editing rows here.
            if (this.IsDistributeAlarm()) {
                LocHelper.IsLocalizationChange = true;

                if (this.timer1 != null) {
                    this.timer1.Enabled = false;
                }
                StringUtil.StateMapping.Clear();

                this.NotifyChange(true);
            }
            else {
                // Without a runtime table there is nothing to relocalize, and the timers are left
                // as they are.
                if (this.m_runtimetable == null) {
                    return;
                }

                // Both timers are paused so that they do not act on rows while the rows are being
                // rewritten.
                if (this.timer2 != null) {
                    this.timer2.Enabled = false;
                }

                if (this.timer1 != null) {
                    this.timer1.Enabled = false;
                }

                string state = "";

                // Locks the runtime table, as ApplyAlarmChanges does, so incoming changes wait
                // until every row is relocalized.
                lock (m_runtimetable) {
                    try {
                        foreach (DataRow row in this.m_runtimetable.Rows) {
                            try {
                                // The state text is looked up from the trimmed, upper-cased
                                // StateBak value. If the lookup throws, the raw StateBak is used
                                // instead.
                                state = StringUtil.GetLocalizationString(
                                    (row["StateBak"].ToString().Trim()).ToUpper());
                            }
                            catch {
                                state = row["StateBak"].ToString();
                            }
                            // Each display column is rebuilt from its Bak column, which keeps the
                            // untranslated text, so changing language again starts from the same
                            // source.
                            row["Class"] = LocHelper.GetLocalizedClass(row["ClassBak"].ToString());
                            row["Type"] = LocHelper.GetLocalizedType(row["TypeBak"].ToString());
                            row["State"] = LocHelper.GetLocalizedState(
                                row["StateBak"].ToString(), state);
                            row["TagComment"] = LocHelper.GetLocalizedTagComment(
                                row["Name"].ToString(),
                                row["TagCommentBak"].ToString());
                            // Type was localized at the line above, so this test and the comment
                            // key both use the untranslated type text from TypeBak.
                            if (String.Compare(row["Provider"].ToString(), "Application Server", StringComparison.OrdinalIgnoreCase) == 0
                                    && (row["TypeBak"].ToString().ToUpper().Contains("HI")
                                           || row["TypeBak"].ToString().ToUpper().Contains("LO")))
                            {
                                // Application Server alarms whose type contains HI or LO use the
                                // key Name.TypeBak, for example "Tank1.HiHi", so each limit can
                                // have its own comment. Other rows use Name alone.
                                row["AlarmComment"] = LocHelper.GetLocalizedAlarmComment(
                                    row["Name"].ToString() + "." + row["TypeBak"].ToString().Trim(),
                                    row["Provider"].ToString(),
                                    row["Group"].ToString(),
                                    row["AlarmCommentBak"].ToString());
                            }
                            else {
                                row["AlarmComment"] = LocHelper.GetLocalizedAlarmComment(
                                    row["Name"].ToString(),
                                    row["Provider"].ToString(),
                                    row["Group"].ToString(),
                                    row["AlarmCommentBak"].ToString());
                            }
                            
                        }

                        // The page table is rebuilt the same way because it holds copies of rows,
                        // not references, so editing the runtime table does not change what is on
                        // screen.
                        foreach (DataRow row in this.m_bindedtable.Rows) {
                            try {
                                state = StringUtil.GetLocalizationString(
                                    (row["StateBak"].ToString().Trim()).ToUpper());
                            }
                            catch {
                                state = row["StateBak"].ToString();
                            }

                            row["Class"] = LocHelper.GetLocalizedClass(row["ClassBak"].ToString());
                            row["Type"] = LocHelper.GetLocalizedType(row["TypeBak"].ToString());
                            row["State"] = LocHelper.GetLocalizedState(
                                row["StateBak"].ToString(), state);
                            row["TagComment"] = LocHelper.GetLocalizedTagComment(
                                row["Name"].ToString(),
                                row["TagCommentBak"].ToString());
                            if (String.Compare(row["Provider"].ToString(), "Application Server", StringComparison.OrdinalIgnoreCase) == 0
                                    && (row["TypeBak"].ToString().ToUpper().Contains("HI")
                                           || row["TypeBak"].ToString().ToUpper().Contains("LO"))) {
                                row["AlarmComment"] = LocHelper.GetLocalizedAlarmComment(
                                    row["Name"].ToString() + "." + row["TypeBak"].ToString().Trim(),
                                    row["Provider"].ToString(),
                                    row["Group"].ToString(),
                                    row["AlarmCommentBak"].ToString());
                            }
                            else {
                                row["AlarmComment"] = LocHelper.GetLocalizedAlarmComment(
                                    row["Name"].ToString(),
                                    row["Provider"].ToString(),
                                    row["Group"].ToString(),
                                    row["AlarmCommentBak"].ToString());
                            }
                        }
                    }
                    catch (Exception ex) {
                        // One failure stops the rest of the relocalization; rows already changed
                        // keep their new text.
                        MessageUtil.LogTraceMessage("LanguageChanged error: " + ex.ToString());
                    }
                }
            }

            // timer1 is restarted only in distribute mode. In the non-distribute path both timers
            // stay disabled after this method.
            if (this.IsDistributeAlarm() && this.timer1 != null) {
                this.timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Stop the time when the control is removed
        /// </summary>
        internal void StopTimer() {
            // Each timer is disabled, its Tick handler removed, disposed and set to null, so a
            // tick can't fire on a control that has been removed. Null timers are skipped.
            if (this.timer1 != null) {
                this.timer1.Enabled = false;
                this.timer1.Tick -= new EventHandler(this.timer1_Tick);
                this.timer1.Dispose();
                this.timer1 = null;
            }

            if (this.timer2 != null) {
                this.timer2.Enabled = false;
                this.timer2.Tick -= new EventHandler(this.timer2_Tick);
                this.timer2.Dispose();
                this.timer2 = null;
            }

            if (this.timer3 != null) {
                this.timer3.Enabled = false;
                this.timer3.Tick -= new EventHandler(this.timer3_Tick);
                this.timer3.Dispose();
                this.timer3 = null;
            }

            if (this.timer4 != null) {
                this.timer4.Enabled = false;
                this.timer4.Tick -= new EventHandler(this.timer4_Tick);
                this.timer4.Dispose();
                this.timer4 = null;
            }

            // Clearing isTimerCreated shows that the timers no longer exist. The timer manager's
            // own timers are stopped last.
            this.isTimerCreated = false;

            this.m_TimerManager.StopAllTimer();
        }
        #endregion
    }
}
