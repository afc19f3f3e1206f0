/*
 * Loads alarm and event rows for the alarm grid and runs the background connection checks that
 * come before a query. GetSQLDataSet runs a query through an ISQLDataProvider and maps the first
 * result table into Alarm objects. It uses one column layout for direct SQL and another when
 * IsQueryOverREST reports REST retrieval, then copies each Alarm into the caller's DataTable. The
 * Init...Async methods mark the connection as in progress and start a check on a worker thread
 * with delegate BeginInvoke; the matching callback marshals the result to the UI thread with
 * Invoke. For history blocks, CheckHistoryBlocksConnectionCompleted fails over to a partner
 * historian when needed, then either starts the alarm query through GetAlarmsFillGrid or marks the
 * control disconnected, using shared fields such as isRetrieve, isStarting, bConnect and
 * ConnectedServer.
 */
#region Using Directives

#region System Namespaces

using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.IService;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Util.TankHelper;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Logic.RestAccessManager;
using ElleLix.AlarmGrid.UI.Grid.GridHelpers;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Methods;
using ElleLix.AlarmGrid.UI.Grid.Methods.ManualComponents;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Grid.Properties.NotificationConfig;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.AlarmGrid.UI.Shared.Config;
using ElleLix.AlarmGrid.UI.Shared.Context;
using ElleLix.AlarmGrid.UI.Shared.Model;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.DatabaseUtil;
using ElleLix.HistClient.SQLDataProvider.Service;
using ElleLix.HistClient.UserControls.DateTimeRangePicker;
using ArchestrA.Security;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Security.Policy;
using System.Web;
using System.Windows.Forms;

#endregion

#endregion

namespace ElleLix.AlarmGrid.UI.Grid
{
    /// <summary>
    /// This class is the UI part of an Alarm Viewer. It contains grid manager and column manager
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl,
                                            IExpressionDataChangeCallback, IUndoRedo, IRuntimeEvents
    {
        /// <summary>
        /// Runs sqlQuery through sqlAlarmProvider and maps the first table of the returned DataSet
        /// into Alarm objects. When table is non-null, each Alarm is also appended to it as a new
        /// row through ColumnsManager.CopyAlarmToRow. A null provider or an empty query returns an
        /// empty list and leaves table untouched. Any exception not caught per row is logged, and
        /// the list built so far is returned; table then stays unfilled, because the copy step runs
        /// only after mapping ends.
        /// </summary>
        public System.Collections.Generic.List<Alarm> GetSQLDataSet(ISQLDataProvider sqlAlarmProvider, string sqlQuery, System.Data.DataTable table)
        {
            // Never null, so callers can iterate the result even when the query fails or returns
            // nothing.
            System.Collections.Generic.List<Alarm> SQLDataSet = new System.Collections.Generic.List<Alarm>();

            try
            {
                if (sqlAlarmProvider != null && !string.IsNullOrEmpty(sqlQuery))
                {
                    // The start and end trace lines bracket only the provider call, so their
                    // timestamps measure the query itself and not the row mapping that follows.
                    MessageUtil.LogTraceMessage("Start Executing query :" + sqlQuery + " Start Time " + DateTime.Now.ToString("hh.mm.ss.ffffff"));

                    DataSet ds = sqlAlarmProvider.GetSQLDataSet(sqlQuery);

                    MessageUtil.LogTraceMessage("End Executing query :" + sqlQuery + " End Time" + DateTime.Now.ToString("hh.mm.ss.ffffff"));

                    // A null DataSet skips the mapping, but the empty list still reaches the
                    // table-fill step below, which then adds no rows.
                    if (ds != null)
                    {
                        // Only the first table is read; a DataSet with no tables throws here, and
                        // the outer catch logs it.
                        DataTable sqlQueryResult = ds.Tables[0];
                        Alarm item;
                        // Time columns are converted with the current UI culture, so time values
                        // stored as text must be in that culture's date format to parse.
                        IFormatProvider globalCulture = System.Globalization.CultureInfo.CurrentUICulture;

                        // Picks the column layout: the classic layout has columns such as AlarmID,
                        // TimeLCT and MilliSec, while the REST layout has ID, IsAlarm, EventTime
                        // and the Provider_, Source_, User_ and Verifier_ columns.
                        if (!IsQueryOverREST())
                        {
                            // This loop has no per-row catch. One row with a missing column, or a
                            // DBNull in Priority, User1, User2, MilliSec or a time column, throws,
                            // ends the whole loop and goes to the outer catch.
                            foreach (DataRow row in sqlQueryResult.Rows)
                            {
                                item = new Alarm();

                                item.AlarmID = row["AlarmID"].ToString();
                                // ConvertMSToTimeFormat reformats the millisecond count text into
                                // the duration shown in the grid.
                                item.AlarmDuration = row["AlarmDuration"].ToString().ConvertMSToTimeFormat();
                                item.Group = row["Group"].ToString();
                                item.Limit = row["Limit"].ToString();
                                item.Node = row["Node"].ToString();
                                item.Operator = row["Operator"].ToString();
                                item.OperatorDomain = row["OperatorDomain"].ToString();
                                item.OperatorFullName = row["OperatorFullName"].ToString();
                                item.OperatorNode = row["OperatorNode"].ToString();
                                item.Priority = Convert.ToInt32(row["Priority"]);
                                item.Provider = row["Provider"].ToString();
                                item.TagName = row["TagName"].ToString();
                                item.UnAckDuration = row["UnAckDuration"].ToString();
                                item.User1 = Convert.ToDecimal(row["User1"]);
                                item.User2 = Convert.ToDecimal(row["User2"]);
                                item.User3 = row["User3"].ToString();
                                // The MilliSec value divided by 10 becomes the millisecond part of
                                // all four times below. For example, 4560 gives 456, so a TimeLCT
                                // of 08:30:15.000 becomes 08:30:15.456.
                                double millisecFrac = Convert.ToDouble(row["MilliSec"]) / 10;
                                // Each time is parsed first and then passed through
                                // AlarmAddMilliSeconds, which replaces its millisecond component
                                // rather than adding to it.
                                item.UTCTime = Convert.ToDateTime(row["UTCTime"], globalCulture);
                                item.UTCTime = AlarmAddMilliSeconds(item.UTCTime, millisecFrac);
                                item.LastChangedTime = Convert.ToDateTime(row["TimeLCT"], globalCulture);
                                item.LastChangedTime = AlarmAddMilliSeconds(item.LastChangedTime, millisecFrac);
                                item.Time = Convert.ToDateTime(row["TimeLCTOAT"], globalCulture);
                                item.Time = AlarmAddMilliSeconds(item.Time, millisecFrac);
                                item.OriginalAlarmTime = Convert.ToDateTime(row["TimeOAT"], globalCulture);
                                item.OriginalAlarmTime = AlarmAddMilliSeconds(item.OriginalAlarmTime, millisecFrac);
                                item.Value = row["Value"].ToString();
                                item.Class = row["Class"].ToString();
                                item.State = row["State"].ToString();
                                item.Type = row["Type"].ToString();
                                item.TagComment = row["TagComment"].ToString();
                                item.AlarmComment = row["AlarmComment"].ToString();

                                SQLDataSet.Add(item);
                            }
                        }
                        else
                        {
                            // REST layout: the row count is traced before mapping so it can be
                            // compared with the number of Alarm objects produced.
                            ArchestrA.Diagnostics.Logger.LogTrace("History Block data rows Count " + sqlQueryResult.Rows.Count);

                            // Each row is mapped inside its own try. A row that fails any
                            // conversion is dropped silently, and the remaining rows are still
                            // mapped and returned.
                            foreach (DataRow row in sqlQueryResult.Rows)
                            {
                                try
                                {
                                    // Zero means AlarmAddMilliSeconds only clears the millisecond
                                    // component of each time in this layout; 09:00:01.789 becomes
                                    // 09:00:01.000.
                                    double millisecFrac = 0;

                                    item = new Alarm();
                                    // IsAlarm is parsed from its text, so "True" or "False" in any
                                    // letter case is accepted, while an empty or DBNull cell
                                    // throws a FormatException and drops the row.
                                    bool isAlarm = Convert.ToBoolean(row["IsAlarm"].ToString());

                                    // Rows with IsAlarm false are events: they get no AlarmID and
                                    // skip the Alarm_ state, shelve and duration columns read only
                                    // for alarms.
                                    if (isAlarm == true)
                                    {
                                        item.AlarmID = row["ID"].ToString();
                                    }
                                    item.IsAlarm = Convert.ToBoolean(row["IsAlarm"]).ToString();
                                    item.ID = row["ID"].ToString();

                                    // An EventTime before the year 2000 leaves UTCTime unset.
                                    // LastChangedTime and Time below are still taken from the same
                                    // EventTime without this check.
                                    if (Convert.ToDateTime(row["EventTime"], globalCulture).Year >= 2000)
                                    {
                                        item.UTCTime = Convert.ToDateTime(row["EventTime"], globalCulture);
                                        item.UTCTime = AlarmAddMilliSeconds(item.UTCTime, millisecFrac);
                                    }
                                    item.Priority = Convert.ToInt32(row["Priority"]);

                                    item.Type = row["Type"].ToString();
                                    item.Provider = row["Provider_System"].ToString();


                                    // Several fields assigned in this block and in the common
                                    // section after it are assigned again further down from the
                                    // same or other columns; the assignment made last is the value
                                    // the Alarm keeps.
                                    if (isAlarm == true)
                                    {
                                        item.AlarmID = row["ID"].ToString();
                                        item.Alarm_InAlarm = row["Alarm_InAlarm"].ToString();
                                        item.Alarm_Acknowledged = row["Alarm_Acknowledged"].ToString();
                                        item.Alarm_Condition = row["Alarm_Condition"].ToString();
                                        item.Alarm_LimitString = row["Alarm_LimitString"].ToString();
                                        item.State = row["Alarm_State"].ToString();
                                        item.Type = row["Type"].ToString();
                                        item.Alarm_TagType = row["Alarm_TagType"].ToString();
                                        item.Class = row["Alarm_Class"].ToString();

                                        item.Alarm_IsShelved = row["Alarm_IsShelved"].ToString();
                                        item.Alarm_IsSilenced = row["Alarm_IsSilenced"].ToString();
                                        item.Alarm_ShelveReason = row["Alarm_ShelveReason"].ToString();
                                        item.Alarm_Type = row["Alarm_Type"].ToString();
                                    }
                                    else
                                    {
                                        item.Class = "Event";
                                    }

                                    // From here the fields are read for alarms and events alike,
                                    // so every one of these columns must exist in the result table
                                    // or the row is dropped.
                                    item.Value = row["ValueString"].ToString();
                                    item.Node = row["Provider_NodeName"].ToString();
                                    item.Operator = row["User_Name"].ToString();
                                    item.OperatorFullName = row["User_Account"].ToString();

                                    item.OperatorNode = row["User_NodeName"].ToString();
                                    item.OperatorFullName = row["User_Account"].ToString();
                                    item.Node = row["Provider_NodeName"].ToString();

                                    // OperatorDomain starts as the full User_Account and Operator
                                    // as User_Name; the slash split further down replaces them
                                    // when the account text is not empty.
                                    item.OperatorDomain = row["User_Account"].ToString();
                                    item.User1 = Convert.ToDecimal(row["Severity"]);
                                    item.Group = row["Source_Area"].ToString();
                                    item.AlarmComment = row["Comment"].ToString();
                                    item.Provider_InstanceNames = row["Provider_InstanceName"].ToString();
                                    item.Provider_System = row["Provider_System"].ToString();

                                    // AlarmDuration starts as the formatted duration. For alarm
                                    // rows in the ACK_RTN or UNACK_RTN states with a positive
                                    // duration, it is overwritten below with the raw millisecond
                                    // text.
                                    item.AlarmDuration = row["Alarm_DurationMs"].ToString().ConvertMSToTimeFormat();
                                    item.Group = row["Source_Area"].ToString();
                                    item.Limit = row["Alarm_LimitString"].ToString();
                                    item.Provider_ApplicationName = row["Provider_ApplicationName"].ToString();
                                    item.Provider_SystemVersion = row["Provider_SystemVersion"].ToString();
                                    item.TagName = row["Source_ProcessVariable"].ToString();
                                    item.UnAckDuration = row["Alarm_UnAckDurationMs"].ToString();
                                    item.User1 = Convert.ToDecimal(row["Severity"]);

                                    item.LastChangedTime = Convert.ToDateTime(row["EventTime"], globalCulture);
                                    item.LastChangedTime = AlarmAddMilliSeconds(item.LastChangedTime, millisecFrac);

                                    item.Time = Convert.ToDateTime(row["EventTime"], globalCulture);
                                    item.Time = AlarmAddMilliSeconds(item.Time, millisecFrac);

                                    // Origination time is optional. A DBNull cell gives an empty
                                    // string from ToString, so OriginalAlarmTime keeps its earlier
                                    // value; a conversion failure is swallowed so the row is still
                                    // kept.
                                    try
                                    {
                                        object alarmOriginationTimeObj = row["Alarm_OriginationTime"];

                                        if (alarmOriginationTimeObj != null)
                                        {
                                            if (!string.IsNullOrEmpty(alarmOriginationTimeObj.ToString()))
                                            {
                                                // ToUniversalTime treats a value whose Kind is Local
                                                // or Unspecified as local time and shifts it by the
                                                // machine's UTC offset.
                                                item.OriginalAlarmTime = alarmOriginationTimeObj.ConvertTo<DateTime>().ToUniversalTime();
                                            }
                                        }
                                    }
                                    catch { }

                                    // Runs even when no origination time was read, so it clears
                                    // the millisecond part of whatever OriginalAlarmTime already
                                    // holds.
                                    item.OriginalAlarmTime = AlarmAddMilliSeconds(item.OriginalAlarmTime, millisecFrac);
                                    item.Value = row["ValueString"].ToString();

                                    item.Class = row["Alarm_Class"].ToString();
                                    item.TagComment = row["Comment"].ToString();
                                    item.AlarmComment = row["Comment"].ToString();
                                    item.Comment = row["Comment"].ToString();

                                    // Severity goes through Convert.ToDecimal, so a DBNull or
                                    // non-numeric Severity throws here and drops the row.
                                    item.Severity = Convert.ToDecimal(row["Severity"]).ToString();
                                    item.User_Account = row["User_Account"].ToString();

                                    string userAccount = item.User_Account;
                                    if (!string.IsNullOrEmpty(userAccount))
                                    {
                                        // Splits on a forward or back slash. For example,
                                        // "PLANT\op1" gives OperatorDomain "PLANT" and Operator
                                        // "op1", and "a/b/c" gives "a" and "b". An account with no
                                        // slash yields one element, so OperatorDomain becomes the
                                        // whole account and Operator keeps User_Name.
                                        string[] accountAndDomain = userAccount.Split('/', '\\');
                                        if (accountAndDomain.Length > 0)
                                        {
                                            item.OperatorDomain = accountAndDomain[0];
                                            if (accountAndDomain.Length > 1)
                                            {
                                                item.Operator = accountAndDomain[1];
                                            }
                                        }
                                    }

                                    item.User_Name = row["User_Name"].ToString();
                                    item.User_NodeName = row["User_NodeName"].ToString();
                                    item.User_Agent = row["User_Agent"].ToString();
                                    item.Source_ProcessVariable = row["Source_ProcessVariable"].ToString();
                                    item.Source_Object = row["Source_Object"].ToString();
                                    item.Source_ProcessVariable_Units = row["Source_Units"].ToString();
                                    item.Source_ConditionVariable = row["Source_ConditionVariable"].ToString();
                                    item.Source_Platform = row["Source_Platform"].ToString();
                                    item.Source_HierarchicalObject = row["Source_HierarchicalObject"].ToString();
                                    item.Source_HierarchicalArea = row["Source_HierarchicalArea"].ToString();
                                    item.Provider_InstanceNames = row["Provider_InstanceName"].ToString();
                                    item.Provider_System = row["Provider_System"].ToString();
                                    item.Source_Engine = row["Source_Engine"].ToString();
                                    item.Alarm_LimitString = row["Alarm_LimitString"].ToString();
                                    item.Verifier_Account = row["Verifier_Account"].ToString();
                                    item.Verifier_Agent = row["Verifier_Agent"].ToString();
                                    item.Verifier_Name = row["Verifier_Name"].ToString();
                                    item.Verifier_NodeName = row["Verifier_NodeName"].ToString();

                                    // The duration overrides apply only to alarm rows. DBNull
                                    // cells give an empty string from ToString, so the Int64
                                    // conversions run only for cells that hold a value.
                                    if (isAlarm)
                                    {
                                        object alarmDurationObj = row["Alarm_DurationMs"];

                                        if (alarmDurationObj != null)
                                        {
                                            if (!string.IsNullOrEmpty(alarmDurationObj.ToString()))
                                            {
                                                // Text that is not a whole number throws a
                                                // FormatException here and drops the whole row.
                                                long alarmDurationValue = Convert.ToInt64(alarmDurationObj);

                                                if (alarmDurationValue > 0)
                                                {
                                                    // For example, Alarm_DurationMs 65000 in state
                                                    // ACK_RTN leaves AlarmDuration as the raw text
                                                    // "65000". The same row in state UNACK_ALM keeps the
                                                    // formatted duration set earlier.
                                                    if (item.State.Equals(AlarmState.UNACK_RTN.ToString()) ||
                                                        item.State.Equals(AlarmState.ACK_RTN.ToString()))
                                                        item.AlarmDuration = alarmDurationObj.ToString();
                                                }
                                            }
                                        }

                                        object alarmUnAckDurationObj = row["Alarm_UnAckDurationMs"];
                                        if (alarmUnAckDurationObj != null)
                                        {
                                            if (!string.IsNullOrEmpty(alarmUnAckDurationObj.ToString()))
                                            {
                                                long alarmUnAckDurationValue = Convert.ToInt64(alarmUnAckDurationObj);

                                                if (alarmUnAckDurationValue > 0)
                                                {
                                                    // Alarm_UnAckDuration is set only for a positive
                                                    // value in state ACK_ALM or ACK_RTN; it is assigned
                                                    // nowhere else in this method.
                                                    if (item.State.Equals(AlarmState.ACK_ALM.ToString()) ||
                                                        item.State.Equals(AlarmState.ACK_RTN.ToString()))
                                                        item.Alarm_UnAckDuration = alarmUnAckDurationObj.ToString();
                                                }
                                            }
                                        }

                                        item.Alarm_IsShelved = row["Alarm_IsShelved"].ToString();
                                        item.Alarm_IsSilenced = row["Alarm_IsSilenced"].ToString();
                                        item.Alarm_ShelveReason = row["Alarm_ShelveReason"].ToString();

                                        // A DBNull cell reaches ConvertMSToTimeFormat as an empty
                                        // string, so ShelveDuration is always assigned for alarm
                                        // rows whatever the cell holds.
                                        object alarmShelveDurationObj = row["Alarm_ShelveDurationMs"];                                        
                                        if (alarmShelveDurationObj != null)
                                        {
                                            string alarmShelveDurationString = alarmShelveDurationObj.ToString();
                                            string alarmShelveDuration = alarmShelveDurationString.ConvertMSToTimeFormat();
                                            item.ShelveDuration = alarmShelveDuration;
                                        }
                                    }

                                    // Separate try, so a bad ReceivedTime keeps the row. EventTime
                                    // is assigned first, so it keeps its value when only
                                    // ReceivedTime fails.
                                    try
                                    {
                                        item.EventTime = Convert.ToDateTime(row["EventTime"], globalCulture);
                                        item.ReceivedTime = Convert.ToDateTime(row["ReceivedTime"], globalCulture);
                                    }
                                    catch
                                    {
                                    }

                                    object previousValueStringObj = row["PreviousValueString"];
                                    item.PreviousValueString = previousValueStringObj.ToString();
                                    
                                    // Parsed from text, so an empty or DBNull offset throws a
                                    // FormatException and drops the row.
                                    item.EventTimeUTCOffsetMins = Convert.ToInt32(row["EventTimeUTCOffsetMins"].ToString());
                                    item.IntouchType = row["InTouchType"].ToString();

                                    SQLDataSet.Add(item);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    // The table check decides whether rows are copied; SQLDataSet itself is never
                    // null at this point.
                    if (SQLDataSet != null && table != null)
                    {
                        foreach (var item in SQLDataSet)
                        {
                            // NewRow gives a row with this table's schema, and CopyAlarmToRow
                            // fills it from the Alarm before it is added.
                            DataRow row = table.NewRow();
                            table.Rows.Add(ColumnsManager.CopyAlarmToRow(row, item));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed; the caller sees only a shorter or empty
                // list.
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.LogErrorMessage("AlarmListCallback:" + ex.Message + "Stack:" + ex.StackTrace.ToString());
            }
            return SQLDataSet;
        }

        /// <summary>
        /// Replaces the millisecond component of alarmTimeField with millisecFrac: the Millisecond
        /// part is subtracted, then millisecFrac milliseconds are added. For 14:05:09.870 and 42
        /// the result is 14:05:09.042. Ticks smaller than a whole millisecond are not removed by
        /// the subtraction.
        /// </summary>
        private DateTime AlarmAddMilliSeconds(DateTime alarmTimeField, double millisecFrac)
        {
            DateTime temp = alarmTimeField - new TimeSpan(0, 0, 0, 0, alarmTimeField.Millisecond);
            DateTime adjustedAlarmTime = temp.AddMilliseconds(millisecFrac);
            return adjustedAlarmTime;
        }
        /// <summary>
        /// AsyncCallback for an AlarmListDelegate started with BeginInvoke; it runs on the worker
        /// thread, and ar.AsyncState must be that delegate. EndInvoke returns the DataTable, or
        /// rethrows any exception the query raised, and the table is passed to
        /// alarmProvider_GetSQLDataSetCompleted on the UI thread.
        /// </summary>
        public void AlarmListCallback(System.IAsyncResult ar)
        {
            try
            {
                // Retrieve the delegate.
                AlarmListDelegate dlgt = (AlarmListDelegate)ar.AsyncState;

                // Call EndInvoke to retrieve the results.  
                var dataTable = dlgt.EndInvoke(ar);

                // Invoke blocks the worker until the UI thread has handled the table.
                // Control.Invoke throws once the control has no handle, and while isShutdown is
                // set such failures are logged as info rather than as errors.
                if (InvokeRequired)
                {

                    // To make a thread safe call to Invoke on the main UI thread
                    SetAlarmListDelegate setAlarmListDelegate = new SetAlarmListDelegate(alarmProvider_GetSQLDataSetCompleted);
                    this.Invoke(setAlarmListDelegate, new object[] { dataTable });
                }
                else
                {
                    alarmProvider_GetSQLDataSetCompleted(dataTable);
                }
            }
            catch (Exception ex)
            {
                if (isShutdown)
                {
                    MessageUtil.LogInfoMessage("AlarmListCallback():Operation cannot be completed as the AlarmClient is in closing state.");
                }
                else
                {
                    MessageUtil.LogErrorMessage("AlarmListCallback:" + ex.Message + "Stack:" + ex.StackTrace.ToString());
                }
                
            }
            finally
            {
                // isRetrieve is cleared whether the completion succeeded or threw, including when
                // EndInvoke itself failed.
                this.isRetrieve = false;
            }
        }

        /// <summary>
        /// Starts the SQL connection-and-view check on a thread-pool thread, with the result
        /// delivered to CheckSQLConnAndViewCallback. Of the arguments only authenticationMode is
        /// used; domain, server, database, user and password are read from m_AlarmControlGrid.
        /// </summary>
        public void InitCheckSQLConnAsync(string domain, string server, string dbName, string userName, string password, SQLServerAuthenticationMode authenticationMode)
        {
            // The InProgress status is published to UIContext and the status bar before the
            // background check starts.
            UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress.ToString());

            m_AlarmStatusManager.SetInprogressInfo();
            CheckSQLConnectionAndViewDelegate checkSQLConnectionAndViewAsyncDelegate = new CheckSQLConnectionAndViewDelegate(CheckSQLConnectionAndViewAsync);
            AsyncCallback callback = new AsyncCallback(this.CheckSQLConnAndViewCallback);
            try
            {
                // The delegate itself is passed as the async state, which the callback casts back
                // in order to call EndInvoke.
                var checkSQLConnectionAndViewAsyncResult = checkSQLConnectionAndViewAsyncDelegate.BeginInvoke(m_AlarmControlGrid.Domain,
                               m_AlarmControlGrid.Database.ServerName, m_AlarmControlGrid.Database.Name, m_AlarmControlGrid.Database.UserID,
                               m_AlarmControlGrid.Database.Password,authenticationMode, callback, checkSQLConnectionAndViewAsyncDelegate);
                // The context menu is given the IAsyncResult of the pending check.
                contextMenu.SetAsyncResult(checkSQLConnectionAndViewAsyncResult);
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("InitCheckSQLConnAsync(): " + ex.Message);
                // Only a failure to start the check re-enables the requery button here; on success
                // that is left to the completion path.
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }

        }

        /// <summary>
        /// Same sequence as InitCheckSQLConnAsync, but it runs CheckHistoryBlocksConnectionAsync
        /// and completes through CheckHistoryBlocksConnCallback; again only authenticationMode is
        /// taken from the arguments.
        /// </summary>
        public void InitCheckHistoryBlocksConnAsync(string domain, string server, string dbName, string userName, string password, SQLServerAuthenticationMode authenticationMode)
        {
            UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress.ToString());

            m_AlarmStatusManager.SetInprogressInfo();
            CheckHistoryBlocksConnectionDelegate checkHistoryBlocksConn = new CheckHistoryBlocksConnectionDelegate(CheckHistoryBlocksConnectionAsync);
            AsyncCallback callback = new AsyncCallback(this.CheckHistoryBlocksConnCallback);
            try
            {
                var checkHistoryBlocksConnectionAsyncResult = checkHistoryBlocksConn.BeginInvoke(m_AlarmControlGrid.Domain,
                               m_AlarmControlGrid.Database.ServerName, m_AlarmControlGrid.Database.Name, m_AlarmControlGrid.Database.UserID,
                               m_AlarmControlGrid.Database.Password, authenticationMode, callback, checkHistoryBlocksConn);
                contextMenu.SetAsyncResult(checkHistoryBlocksConnectionAsyncResult);
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("InitCheckHistoryBlocksConnAsync(): " + ex.Message);
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }
        }

        /// <summary>
        /// Same as InitCheckSQLConnAsync, including the callback and the log text on failure,
        /// except that the database name given to the check is the literal "Runtime".
        /// </summary>
        public void InitCheckHistoryBlocksSQLConnAsync(string domain, string server, string dbName, string userName, string password, SQLServerAuthenticationMode authenticationMode)
        {
            UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress.ToString());

            m_AlarmStatusManager.SetInprogressInfo();
            CheckSQLConnectionAndViewDelegate checkSQLConnectionAndViewAsyncDelegate = new CheckSQLConnectionAndViewDelegate(CheckSQLConnectionAndViewAsync);
            AsyncCallback callback = new AsyncCallback(this.CheckSQLConnAndViewCallback);
            try
            {
                // "Runtime" replaces m_AlarmControlGrid.Database.Name; every other connection
                // value still comes from m_AlarmControlGrid.
                var checkSQLConnectionAndViewAsyncResult = checkSQLConnectionAndViewAsyncDelegate.BeginInvoke(m_AlarmControlGrid.Domain,
                                                m_AlarmControlGrid.Database.ServerName, "Runtime", m_AlarmControlGrid.Database.UserID,
                                                m_AlarmControlGrid.Database.Password,authenticationMode, callback, checkSQLConnectionAndViewAsyncDelegate);
                contextMenu.SetAsyncResult(checkSQLConnectionAndViewAsyncResult);
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("InitCheckSQLConnAsync(): " + ex.Message);
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }

        }

        /// <summary>
        /// Worker-thread completion of the SQL connection-and-view check. EndInvoke yields the
        /// result, which is marshalled to CheckSQLConnectionAndViewCompleted on the UI thread.
        /// </summary>
        public void CheckSQLConnAndViewCallback(System.IAsyncResult ar)
        {
            try
            {
                // Retrieve the delegate.
                CheckSQLConnectionAndViewDelegate dlgt = (CheckSQLConnectionAndViewDelegate)ar.AsyncState;

                // Call EndInvoke to retrieve the results.  
                var sqlDB = dlgt.EndInvoke(ar);

                // Invoke rethrows exceptions from the UI-thread handler, so those also land in the
                // catch below along with EndInvoke failures.
                if (this.InvokeRequired)
                {
                    // To make a thread safe call to Invoke on the main UI thread
                    SetCheckSQLConnectionAndViewDelegateComplete setCheckSQLConnectionAndViewDelegateComplete = new SetCheckSQLConnectionAndViewDelegateComplete(CheckSQLConnectionAndViewCompleted);
                    this.Invoke(setCheckSQLConnectionAndViewDelegateComplete, new object[] { sqlDB });
                }
                else
                {
                    CheckSQLConnectionAndViewCompleted(sqlDB);
                }
            }
            catch (Exception ex)
            {
                if (isShutdown)
                {
                    MessageUtil.LogInfoMessage("CheckSQLConnAndViewCallback():Operation cannot be completed as the AlarmClient is in closing state.");
                }
                else
                {
                    MessageUtil.LogErrorMessage("CheckSQLConnAndViewCallback():" + ex.Message + "Stack:" + ex.StackTrace.ToString());
                }
                // Every failure in this callback re-enables the requery button so the user can try
                // again.
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }

        }

        /// <summary>
        /// Worker-thread completion of the history-block check, following the same pattern:
        /// EndInvoke, then CheckHistoryBlocksConnectionCompleted on the UI thread, with the requery
        /// button re-enabled on any failure.
        /// </summary>
        public void CheckHistoryBlocksConnCallback(System.IAsyncResult ar)
        {
            try
            {
                // Retrieve the delegate.
                CheckHistoryBlocksConnectionDelegate dlgt = (CheckHistoryBlocksConnectionDelegate)ar.AsyncState;

                // Call EndInvoke to retrieve the results.  
                var historyBlocks = dlgt.EndInvoke(ar);

                if (this.InvokeRequired)
                {
                    // To make a thread safe call to Invoke on the main UI thread
                    SetHistoryBlocksConnectionDelegateComplete setHistoryBlocksConnectionDelegateComplete = new SetHistoryBlocksConnectionDelegateComplete(CheckHistoryBlocksConnectionCompleted);
                    this.Invoke(setHistoryBlocksConnectionDelegateComplete, new object[] { historyBlocks });
                }
                else
                {
                    CheckHistoryBlocksConnectionCompleted(historyBlocks);
                }
            }
            catch (Exception ex)
            {
                if (isShutdown)
                {
                    MessageUtil.LogInfoMessage("CheckHistoryBlocksConnCallback():Operation cannot be completed as the AlarmClient is in closing state.");
                }
                else
                {
                    MessageUtil.LogErrorMessage("CheckHistoryBlocksConnCallback():" + ex.Message + "Stack:" + ex.StackTrace.ToString());
                }
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }

        }

        /// <summary>
        /// UI-thread handler for a finished history-block check. It maps the authentication
        /// setting, fails over to the partner server when the first check reported an Error, and
        /// keeps the primary-to-partner pairing in eacConfiguration current. It then checks the
        /// historian state and either queries alarms or marks the control disconnected.
        /// </summary>
        private void CheckHistoryBlocksConnectionCompleted(HistoryBlocksDB historyBlockdb)
        {
            SQLServerAuthenticationMode authMode;

            // Case-insensitive match of the configured authentication text. Any other value
            // returns at once, leaving the status InProgress and the requery button unchanged.
            if (string.Compare(Database.Authentication, "Windows Integrated", true) == 0)
            {
                authMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
            }
            else if (string.Compare(Database.Authentication, "Windows Account", true) == 0)
            {
                authMode = SQLServerAuthenticationMode.WindowsAccountMode;
            }
            else if (string.Compare(Database.Authentication, "SQL Server", true) == 0)
            {
                authMode = SQLServerAuthenticationMode.SqlServerMode;
            }
            else
            {
                return;
            }

            // Copies bRetrieveUsingREST into the configuration before any of the connection checks
            // below.
            eacConfiguration.RetrieveUsingREST = bRetrieveUsingREST;

            //NO Historian On Connected Node Connect To Partner/Other
            if (!string.IsNullOrWhiteSpace(historyBlockdb.Error))
            {
                // With no server file there is nowhere to fail over to, so a failed first check
                // ends here in the disconnected state.
                if (!eacConfiguration.IsServerFileExists())
                {
                    // Disconnected state: bConnect false, NotConnected in the grid's UIContext,
                    // disconnect info on the status manager, columns rebound and the requery
                    // button enabled for a retry. The later failure branches repeat this same
                    // sequence.
                    bConnect = false;
                    m_AlarmControlGrid.UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());

                    MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Error_ServerUnreachable"));
                    m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                    m_ColumnsManager.BindColumns();
                    staAlarmStatusBar.BtnRequery.Enabled = true;
                    return;
                }

                string errorString = string.Empty;
                // SwapPrimaryToPartner runs before the second check, which targets ConnectedServer
                // rather than Database.ServerName.
                SwapPrimaryToPartner();
                string partnerServer = string.Empty;

                // Called directly on the UI thread; on success the out value partnerServer holds
                // the partner name reported by that server.
                if (!CheckHistoryBlocksConnection(m_AlarmControlGrid.Domain, ConnectedServer,
                        Database.Name, Database.UserID, Database.Password, authMode, out partnerServer))
                {
                    //Other also down Notify User
                    bConnect = false;
                    m_AlarmControlGrid.UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                    MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Error_ServerUnreachable"));
                    m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                    m_ColumnsManager.BindColumns();
                    staAlarmStatusBar.BtnRequery.Enabled = true;
                    return;
                }
                else
                {
                    // The recorded partner depends on which node is now current: on the Partner
                    // node it is ConnectedServer, otherwise the name returned by the check. Error
                    // is then cleared so the block below proceeds as connected.
                    if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
                        historyBlockdb.historianPartner = ConnectedServer;
                    else
                        historyBlockdb.historianPartner = partnerServer;
                    historyBlockdb.Error = null;
                }

            }
            else //Historian Running Donot Modify Configuration Unless and Untill HIstorian Changed
            {
                // With no error and the Partner node not current, the server-to-partner entry is
                // written to eacConfiguration only when the stored partner name differs.
                if (HistorianServerNode != EACConfiguration.HistorianNode.Partner)
                {
                    if (!string.Equals(eacConfiguration.GetPartnerServerName(Database.ServerName),historyBlockdb.historianPartner))
                    {
                        eacConfiguration.Add(Database.ServerName,historyBlockdb.historianPartner);
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(historyBlockdb.Error))
            {
                // An empty ConnectedServer defaults to the configured server, marked as the
                // Primary node.
                if (ConnectedServer == null || ConnectedServer == string.Empty)
                {
                    ConnectedServer = Database.ServerName;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                }

                // Both states start as ShutDown; the other server's state can change only when the
                // connected server's check fails and CheckConnectedServerOnHistorianFailue is
                // called.
                EACConfiguration.HistorianState connectedServerHistorianState = EACConfiguration.HistorianState.ShutDown;
                EACConfiguration.HistorianState connectedServerOtherHistorianState = EACConfiguration.HistorianState.ShutDown;
                bool isOtherServerHistorianRunning = false;

                if (!eacConfiguration.IsHistorianRunning(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authMode, out connectedServerHistorianState))
                {
                    if (!CheckConnectedServerOnHistorianFailue(authMode, out connectedServerOtherHistorianState, out isOtherServerHistorianRunning))
                    {

                        // The swap happens only when the failure check returns false and reports
                        // that the other server's historian is running.
                        if (isOtherServerHistorianRunning)
                        {
                            //Connected Server Failed and Partner Historian Is Running Swap To it
                            SwapPrimaryToPartner();
                        }
                    }
                }

                //IF BOTH HISTORIAN READ ONLILY OR ONE HISTORIAN RUNNING KEEP STATUS CHANGED
                if (connectedServerHistorianState != EACConfiguration.HistorianState.ShutDown ||
                    connectedServerHistorianState == EACConfiguration.HistorianState.ShutDown && connectedServerOtherHistorianState != EACConfiguration.HistorianState.ShutDown)
                {
                    // Reached when at least one state is not ShutDown: for example, connected
                    // ShutDown with the other running queries alarms after the swap above, while
                    // both ShutDown falls to the disconnected branch.
                    GetAlarmsFillGrid();
                }
                else
                {
                    //Both Server DOWN CHANGE STATUS
                    bConnect = false;
                    m_AlarmControlGrid.UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                    m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                    m_ColumnsManager.BindColumns();
                    staAlarmStatusBar.BtnRequery.Enabled = true;
                    return;
                }
            }
            else
            {
                bConnect = false;
                m_AlarmControlGrid.UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                m_ColumnsManager.BindColumns();
                staAlarmStatusBar.BtnRequery.Enabled = true;
                return;
            }
            // Reached only after GetAlarmsFillGrid has run, so the requery button is enabled once
            // the query has been started.
            staAlarmStatusBar.BtnRequery.Enabled = true;
        }

        /// <summary>
        /// Starts the alarm query after a good connection. While isStarting is true the data
        /// provider is created and queried directly; later calls go through StartRequery with an
        /// empty string.
        /// </summary>
        private void GetAlarmsFillGrid()
        {
            if (!isStarting)
            {
                StartRequery(string.Empty);
            }
            else
            {
                MessageUtil.LogTraceMessage("prepare CreateDataProvider");
                // CreateDataProvider must run before QueryAlarm, since this first-time path has no
                // earlier provider setup.
                CreateDataProvider(true);
                MessageUtil.LogTraceMessage("after CreateDataProvider");
                QueryAlarm();
                // Cleared only after QueryAlarm returns, so if either call throws, the next call
                // takes this first-time path again.
                isStarting = false;
            }
        }

    }
}
