/*
 * Finishes the SQL connection check by choosing between the primary historian server and its
 * partner, records that choice in ConnectedServer and HistorianServerNode, and then starts the
 * first query or a requery. It also turns alarm-provider results into grid rows. OnAlarmActive and
 * OnAlarmChanged stop timer1 and pass the records to a worker started through a delegate's
 * BeginInvoke; the worker builds m_backupTable and an updated alarm list. The callback then
 * marshals the result through grdEAC.Invoke to a completion method, which swaps m_backupTable in
 * as m_runtimetable and rebinds the grid. Only those completion methods, or an early return in the
 * provider callbacks, turn timer1 back on and set isAlarmHandled, so each batch is finished before
 * the next poll is handled. In frozen mode, incoming records change the alarm list but not the
 * rows the grid shows.
 */
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Logic;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.Shared.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Row;
using ElleLix.AlarmGrid.Date;
using System.Diagnostics;
using ElleLix.AlarmGrid.UI.Group;
using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Payload;
using ElleLix.AlarmGrid.UI.Configuration;
using ElleLix.AlarmGrid.Logic.AlarmManager;

namespace ElleLix.AlarmGrid.UI.Grid
{
	public partial class AlarmClient
	{
        /// <summary>
        /// These fields are static, so every AlarmClient instance in the process shares them rather
        /// than each control keeping its own copy.
        /// </summary>
        private static IntPtr m_ViewHandle = IntPtr.Zero;
        public static INTOUCHSECMODE m_eIntouchSecMode = INTOUCHSECMODE.eNone;
        /// <summary>
        /// The three message identifiers below start at zero and are shared by all instances.
        /// </summary>
        private static uint m_ValidateOSUserForAckOrShelveMessageID = 0;
        private static uint m_ValidateIntouchUserForAckOrShelveMessageID = 0;
        private static uint m_ValidateSmartCardUserForAckOrShelveMessageID = 0;
        //SmartCard
        public static uint m_SetCurrentSmartCardUserInfoMessage = 0;

        /// <summary>
        /// Signature for a query that returns an alarm list built from a SQL provider and a query
        /// string, with a DataTable passed alongside.
        /// </summary>
        public delegate List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> AlarmListDelegate(ElleLix.HistClient.Database.ISQLDataProvider sqlAlarmProvider,
                                                                string sqlQuery, DataTable backupTable);
        public static readonly int QUERY_TIMEOUT = 120;
        /// <summary>
        /// Signature shared by ApplyAlarmChangesAsync and GetActiveAlarmsListAsync; its BeginInvoke
        /// runs either method off the UI thread with the raw provider records and the percent
        /// value.
        /// </summary>
        public delegate List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> CurrentAlarmsListDelegate(
                                AlarmMgrDataProviderCOM.AlarmRecord[] alarms, int percentQuery);

        /// <summary>
        /// Signature of the UI-thread completion handlers, which the async callbacks invoke through
        /// grdEAC.Invoke with the worker's resulting list.
        /// </summary>
        public delegate void GetAlarmsCompleteDelegate(List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList);

        private delegate void FillRESTAlarmInGridDelegate(System.Collections.ObjectModel.ReadOnlyCollection<ElleLix.AlarmGrid.Entity.Alarm.SlimEvent> alarmList, ElleLix.AlarmGrid.Common.Constants.ConnectStatus statusCode);

        private delegate SQLDB CheckSQLConnectionAndViewDelegate(string domain, string server, string dbName, string userName, string password, ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode authenticationMode);
        /// <summary>
        /// Value type holding a partner server name and an error text, both null until set.
        /// </summary>
        public struct HistoryBlocksDB
        {
            public string historianPartner;
            public string Error;
        }
        private delegate HistoryBlocksDB CheckHistoryBlocksConnectionDelegate(string domain, string server, string dbName, string userName, string password,
            ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode authenticationMode);

        /// <summary>
        /// Handles the outcome of the SQL connection and view check. First it maps
        /// Database.Authentication to an authentication mode. If the database is missing, it tries
        /// the partner server when redundancy is enabled. Once the view exists, it settles which
        /// historian node to use, then starts the initial query or a requery. Every failure branch
        /// puts the grid into the not-connected state and re-enables the requery button.
        /// </summary>
        private void CheckSQLConnectionAndViewCompleted(SQLDB sqldb)
        {
            ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode authenticationMode;
            // The comparisons ignore case, so "windows integrated" also matches. Any other text
            // returns at once, before any status change, so the requery button is left as it was.
            if (string.Compare(Database.Authentication, "Windows Integrated", true) == 0)
                authenticationMode = ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode.WindowsIntegratedMode;
            else if (string.Compare(Database.Authentication, "Windows Account", true) == 0)
                authenticationMode = ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode.WindowsAccountMode;
            else if (string.Compare(Database.Authentication, "SQL Server", true) == 0)
                authenticationMode = ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode.SqlServerMode;
            else
                return;

            // The database was not found on the server that was checked, so the partner server is
            // the only remaining option.
            if (!sqldb.IsDbExist)
            {
                bool isPartnerEnabled = false;
                // isPartnerEnabled stays false unless a configuration object exists, its server
                // file exists and a server name is set. In every other case, the not-connected
                // branch below is taken.
                if (eacConfiguration != null && eacConfiguration.IsServerFileExists() && !String.IsNullOrEmpty(Database.ServerName))
                {
                    //get partner name from the file
                    eacConfiguration.GetPartnerServerName(Database.ServerName.ToLower(), out isPartnerEnabled);
                }

                if (!isPartnerEnabled) // Display database not exist if redundancy is not enabled
                {
                    // Marks the client as disconnected, resets to the primary node, publishes
                    // NotConnected in the UI context, shows disconnect info, rebinds columns so
                    // the grid has its layout, and lets the user requery.
                    bConnect = false;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                    m_AlarmControlGrid.UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                    MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Error_ServerUnreachable"));
                    m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                    m_ColumnsManager.BindColumns();
                    staAlarmStatusBar.BtnRequery.Enabled = true;
                    return;
                }
                else //Swap with Partner and try to connect
                {
                    string Error = string.Empty;
                    //Swap Primary-Partner
                    SwapPrimaryToPartner();
                    // These locals only receive the out values of CheckSQLConnectionAndView; only
                    // connServer, historianPartner and isCreateViewSuccess are used afterwards.
                    ElleLix.AlarmGrid.Common.Constants.SQLMode sqlMode = ElleLix.AlarmGrid.Common.Constants.SQLMode.Detailed;
                    bool dbExists = false;
                    bool isCreateViewSuccess = false;
                    string connServer = string.Empty;
                    string historianPartner = string.Empty;

                    // Runs the check against the server chosen by SwapPrimaryToPartner. A false
                    // result means neither the primary nor the partner gave a usable connection.
                    if (!CheckSQLConnectionAndView(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authenticationMode, out sqlMode, out dbExists, out isCreateViewSuccess, out historianPartner, out connServer))
                    {
                        // if the connection fails to the both primary and partner hide the AlarmClient
                        bConnect = false;
                        m_AlarmControlGrid.UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                        MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Error_ServerUnreachable"));
                        m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                        m_ColumnsManager.BindColumns();
                        staAlarmStatusBar.BtnRequery.Enabled = true;
                        return;
                    }
                    else
                    {
                        // The partner name stored in sqldb depends on the node now in use. On the
                        // partner node it is the server just connected to; otherwise it is the
                        // partner name the check reported.
                        ConnectedServer = connServer;
                        if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
                            sqldb.historianPartner = ConnectedServer;
                        else
                            sqldb.historianPartner = historianPartner;
                        // Copying the check's view result into sqldb lets the shared code below
                        // decide between starting a query and reporting a failure.
                        sqldb.IsCreateViewSuccess = isCreateViewSuccess;
                    }
                }
            }
            // Reached either directly, when the first check found the database, or after a
            // successful switch to the partner.
            if (sqldb.IsCreateViewSuccess)
            {
                // An empty ConnectedServer means no node was chosen yet, so the configured server
                // becomes the primary connection.
                if (string.IsNullOrEmpty(ConnectedServer))
                {
                    ConnectedServer = Database.ServerName;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                }

                // Failover handling runs when queries go over REST with the SQL interface enabled,
                // or when the server is not a unified historian. Otherwise the else branch pins
                // the connection to the primary server.
                if ((IsQueryOverREST() && IsSQLInteraceEnabled()) || !(eacConfiguration.IsUnifiedHistorian(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authenticationMode)))
                {
                    //Update partner in EACRuntimeConfig.xml if required
                    if (HistorianServerNode != EACConfiguration.HistorianNode.Partner)
                    {
                        // The partner stored in the runtime configuration is rewritten only from
                        // the primary node, and only when it differs from the partner name just
                        // found. Comparing with string.Equals is case-sensitive.
                        if (!string.Equals(eacConfiguration.GetPartnerServerName(Database.ServerName), sqldb.historianPartner))
                            eacConfiguration.Add(Database.ServerName, sqldb.historianPartner);
                    }

                    // historianState receives the state reported for the current server. The
                    // node-switch rules below compare it with the state found on the other node.
                    EACConfiguration.HistorianState historianState = EACConfiguration.HistorianState.ShutDown;
                    bool Redundancy = false;
                    bool isHistorianConfigured = false;
                    // Check for History blocks connection and current historian state
                    if (!eacConfiguration.IsHistorianRunning(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authenticationMode, out historianState))
                    {
                        // If History block connection got failed then check ConnectedServer
                        // If Connected server is shutdown then swap primary to partner and vice versa (handling historian failover case)
                        EACConfiguration.HistorianState hs = EACConfiguration.HistorianState.ShutDown;
                        // This call has four out arguments, so it resolves to the overload that
                        // also returns isDBExists; Redundancy therefore receives that value. The
                        // call has already swapped to the other node. A true result means that
                        // node's historian is running, so the client stays on it and none of the
                        // branches below run.
                        if (!CheckConnectedServerOnHistorianFailue(authenticationMode, out hs, out Redundancy, out isHistorianConfigured))
                        {
                            // Historian failover case: If Redundancy flag is not set, it indicates current HistorianNode is out of service, 
                            // Swap HistorianNode to switch to other node in search of running historian
                            if (isHistorianConfigured && !Redundancy)
                            {
                                // The SQL check on the other node failed, so Redundancy is false.
                                // Swapping again returns to the node in use before the check.
                                SwapPrimaryToPartner();
                            }
                            // If Redundancy flag set, it indicates unified historian or systemPlatform is configured
                            // If History BlockConnection is Shut down haven't changed historian status then change HistorianNode to Primary
                            else if (isHistorianConfigured && Redundancy && hs == EACConfiguration.HistorianState.ShutDown)
                            {
                                // If history blocks connection also failed on primary server and partner server try to connect to primary once more (in case of SP & UH)
                                if (historianState == EACConfiguration.HistorianState.ShutDown)
                                {
                                    // Both nodes report ShutDown, so the client falls back to the
                                    // configured primary server.
                                    ConnectedServer = Database.ServerName;
                                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                                }
                                // If history blocks connection failed on partner node but primary node is in running state then stop historian synchronization on partner and connect to primary (in case of SP & UH)
                                else
                                    SwapPrimaryToPartner();
                            }
                            // If Redundancy flag set, it indicates Single_Runtime is configured.
                            // If History BlockConnection is readonly, haven't changed historian status then retry once more on primary Node
                            else if (isHistorianConfigured && Redundancy && hs == EACConfiguration.HistorianState.ReadOnly)
                            {
                                // If history blocks connection is readonly on partner node but primary node is in also readonly state then stop historian synchronization on partner and connect to primary
                                if (historianState == EACConfiguration.HistorianState.ReadOnly)
                                {
                                    // Both nodes are ReadOnly, so the client returns to the
                                    // primary server. If only the other node is ReadOnly, it stays
                                    // on the node chosen by the check.
                                    ConnectedServer = Database.ServerName;
                                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a unified historian without the REST and SQL interface path, no failover
                    // is attempted and the configured server is always used as primary.
                    ConnectedServer = Database.ServerName;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                }

                // On first start, the data provider is created before QueryAlarm runs and
                // isStarting is cleared, so later successful checks go through StartRequery
                // instead.
                if (!isStarting)
                {
                    StartRequery("");
                }
                else
                {
                    MessageUtil.LogTraceMessage("prepare CreateDataProvider");
                    CreateDataProvider(true);
                    MessageUtil.LogTraceMessage("after CreateDataProvider");
                    QueryAlarm();
                    isStarting = false;
                }
            }
            else
            {
                //The database is reachable but the View provider library did not get the SQLMode, so display error message that the database is not reachable
                bConnect = false;
                m_AlarmControlGrid.UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.ConnectStatus.ToString(), ElleLix.AlarmGrid.Common.Constants.ConnectStatus.NotConnected.ToString());
                m_AlarmControlGrid.AlarmStatusManager.SetDisconnectInfo();
                m_ColumnsManager.BindColumns();
                staAlarmStatusBar.BtnRequery.Enabled = true;
                return;
            }

            // Re-enabled on the success path too, so the user can requery after any outcome that
            // gets this far.
            staAlarmStatusBar.BtnRequery.Enabled = true;
        }

        /// <summary>
        /// Toggles between the two nodes. Going to Primary always uses the configured server name.
        /// Going to Partner uses the name from the runtime configuration, which may be empty when
        /// no partner is configured; callers check for that.
        /// </summary>
        private void SwapPrimaryToPartner()
        {
            if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
            {
                ConnectedServer = Database.ServerName;
                HistorianServerNode = EACConfiguration.HistorianNode.Primary;
            }
            else
            {
                ConnectedServer = eacConfiguration.GetPartnerServerName(Database.ServerName);
                HistorianServerNode = EACConfiguration.HistorianNode.Partner;
            }
        }

        /// <summary>
        /// Switches to the other node and tests it by connecting to its history blocks and reading
        /// the historian state. The result is true only when both steps succeed.
        /// isHistorianConfigured is false only when the partner has no name, and in that case the
        /// primary node is restored.
        /// </summary>
        private bool CheckConnectedServerOnHistorianFailue(ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode authenticationMode, out EACConfiguration.HistorianState historianState, out bool isHistorianConfigured)
        {

            //Swap HistorianNode Primary-Partner
            SwapPrimaryToPartner();

            //if node is partner and partner is not configured return to old node
            // Recheck if historian is failed on partner
            if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
            {
                // A partner node without a server name is treated as unconfigured, so the primary
                // node is restored before returning.
                if (String.IsNullOrEmpty(ConnectedServer))
                {
                    ConnectedServer = Database.ServerName;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                    historianState = EACConfiguration.HistorianState.ShutDown;
                    isHistorianConfigured = false;
                    return false;
                }
            }

            string Error = string.Empty;

            // Checking for connection success with historyBlocks.
            if (!CheckHistoryBlocksConnection(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authenticationMode, out Error))
            {
                historianState = EACConfiguration.HistorianState.ShutDown;
                isHistorianConfigured = true;
                return false;
            }

            // check for state of historian.
            if (!eacConfiguration.IsHistorianRunning(m_AlarmControlGrid.Domain, ConnectedServer, "Runtime", Database.UserID, Database.Password, authenticationMode, out historianState))
            {
                isHistorianConfigured = true;
                return false;
            }
            isHistorianConfigured = true;
            return true;
        }
        /// <summary>
        /// Works like the overload above, but tests the other node with the full SQL connection and
        /// view check. It also reports through isDBExists whether that check succeeded. On success,
        /// ConnectedServer takes the server name the check returns.
        /// </summary>
        private bool CheckConnectedServerOnHistorianFailue(ElleLix.AlarmGrid.Common.Constants.SQLServerAuthenticationMode authenticationMode,
            out EACConfiguration.HistorianState historianState, out bool isDBExists, out bool isHistorianConfigured)
        {
            //Swap HistorianNode Primary-Partner
            SwapPrimaryToPartner();

            //if node is partner and partner is not configured return to old node
            // Recheck if historian is failed on partner
            if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
            {
                // No partner name is configured, so the primary node is restored and every out
                // value reports not configured.
                if (String.IsNullOrEmpty(ConnectedServer))
                {
                    ConnectedServer = Database.ServerName;
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                    historianState = EACConfiguration.HistorianState.ShutDown;
                    isDBExists = false;
                    isHistorianConfigured = false;
                    return false;
                }
            }

            // Checking for connection success with historyBlocks.
            ElleLix.AlarmGrid.Common.Constants.SQLMode sqlMode = ElleLix.AlarmGrid.Common.Constants.SQLMode.Detailed;
            bool dbExists = false;
            bool isCreateViewSuccess = false;
            string connServer = string.Empty;
            string historianPartner = string.Empty;

            // The SQL check may report a different server in connServer. That name replaces
            // ConnectedServer before the historian state is read.
            if (!CheckSQLConnectionAndView(m_AlarmControlGrid.Domain, ConnectedServer, Database.Name, Database.UserID, Database.Password, authenticationMode, out sqlMode, out dbExists, out isCreateViewSuccess, out historianPartner, out connServer))
            {
                historianState = EACConfiguration.HistorianState.ShutDown;
                isDBExists = false;
                isHistorianConfigured = true;
                return false;
            }
            else
                ConnectedServer = connServer;

            // check for state of historian.
            if (!eacConfiguration.IsHistorianRunning(m_AlarmControlGrid.Domain, ConnectedServer, "Runtime", Database.UserID, Database.Password, authenticationMode, out historianState))
            {
                // The database was reachable, so isDBExists is true even though the historian is
                // not running; historianState holds whatever IsHistorianRunning reported.
                isDBExists = true;
                isHistorianConfigured = true;
                return false;
            }
            isDBExists = true;
            isHistorianConfigured = true;
            return true;
        }

        /// <summary>
        /// Provider callback for alarm changes. Depending on the input, it re-arms the poll timer
        /// at once or hands a non-empty batch to the background worker, leaving the timer off until
        /// that work completes.
        /// </summary>
        private void OnAlarmChanged(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, Int32 percentQuery, Exception error)
        {
            // Only an exception whose exact type is ApplicationException takes this path; derived
            // types and other errors fall through and are handled according to alarms. The next
            // poll then asks for the full active-alarm list instead of changes.
            if (error != null && error.GetType() == typeof(ApplicationException))
            {
                //When the provider is busy we need not handle the exception because as the throttling has started percentQuery picked by the provider reaches zero
                //and in the next itaration NullData is returned, so if we handle the exception we will have wrong initialCount
                isAlarmHandled = true;
                requestType = RequestType.ActiveAlarm;
                timer1.Enabled = true;
                return;
            }
            // A null batch only updates the percent display and re-arms polling; no grid work is
            // started.
            if (alarms == null)
            {
                timer1.Enabled = true;
                isAlarmHandled = true;
                m_iPercentQuery = percentQuery;
                UpdateStatPerc(percentQuery);
                m_AlarmStatusManager.SetPercentData();
                return;
            }
            // The timer is stopped before the async call so that no poll overlaps the batch;
            // ApplyAlarmChangesCompleted restarts it.
            timer1.Enabled = false;

            if (alarms.Length != 0)
            {
                m_iPercentQuery = percentQuery;
                InitAlarmChangesAsyncCall(alarms, percentQuery);
                return;
            }
            else
            {
                // An empty but non-null batch means there are no changes. Only the status bar is
                // refreshed before polling resumes.
                m_iPercentQuery = percentQuery;
                UpdateStatPerc(percentQuery);
                m_AlarmStatusManager.SetStatusBarData();
                timer1.Enabled = true;
                isAlarmHandled = true;
            }
        }

        /// <summary>
        /// Provider callback for the full active-alarm list. A null list switches the next poll to
        /// change requests. Otherwise polling stops and the records go to GetActiveAlarmsListAsync,
        /// and GetActiveAlarmsListCompleted later restarts the timer.
        /// </summary>
        private void OnAlarmActive(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, Int32 percentQuery)
        {
            try
            {
                if (alarms == null)
                {
                    requestType = RequestType.AlarmChange;
                    timer1.Enabled = true;
                    isAlarmHandled = true;
                    return;
                }
                timer1.Enabled = false;
                m_iPercentQuery = percentQuery;
                InitActiveAlarmsListAsyncCall(alarms, percentQuery);
            }
            catch (Exception e)
            {
                // Any exception is only logged. If it is thrown after timer1 was disabled, polling
                // stays off until a completion handler turns it back on.
                MessageUtil.LogTraceMessage("GetActiveAlarm:" + e.Message + "Stack:" + e.StackTrace.ToString());
            }
            finally
            {
            }
        }

        /// <summary>
        /// Takes a snapshot of every row in the runtime table into m_backupTable, ignoring the
        /// current filter. The worker then edits this copy instead of the table bound to the grid.
        /// </summary>
        private void UpdateBackupTable()
        {
            grdEAC.BeginUpdate();

            // The row filter is cleared only for the copy and then put back. Without that, rows
            // hidden by the filter would be missing from the copy and lost at the next swap.
            string rowFilter = m_runtimetable.DefaultView.RowFilter;
            m_runtimetable.DefaultView.RowFilter = string.Empty;
            m_backupTable = m_runtimetable.DefaultView.ToTable();
            m_runtimetable.DefaultView.RowFilter = rowFilter;

            grdEAC.EndUpdate();
        }

        /// <summary>
        /// Applies a batch of change records to the visible alarm list taken from the UI context
        /// and, outside frozen mode, to m_backupTable. It also sets m_newAlarm to the last newly
        /// arrived alarm that passes the runtime filter. It runs on a worker thread, and its list
        /// becomes the new visible list in ApplyAlarmChangesCompleted.
        /// </summary>
        private List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> ApplyAlarmChangesAsync(AlarmMgrDataProviderCOM.AlarmRecord[] alarmrecs, int percentQuery)
        {
            ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm;
            ElleLix.AlarmGrid.Entity.Alarm.Alarm newAlarm = null;
            DataRow alarmrow;
            DataTable newTableSorting = null;

            List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarms;
            ElleLix.AlarmGrid.Common.Constants.AlarmControlType clientMode = (ElleLix.AlarmGrid.Common.Constants.AlarmControlType)ClientMode;

            // The snapshot reads m_runtimetable, which is bound to the grid, so it runs on the UI
            // thread through Invoke when called from the worker. With no runtime table yet, an
            // empty table with the grid's columns is used instead.
            if (m_runtimetable != null)
            {
                if (this.InvokeRequired)
                {
                    UpdateGridEAC up = new UpdateGridEAC(UpdateBackupTable);
                    this.Invoke(up, new object[] { });
                }

                else
                {
                    UpdateBackupTable();
                }
            }
            else
            {
                m_backupTable = ColumnsManager.InitAlarmTable();
            }

            // This is the list object stored in the UI context, so the additions and removals
            // below change that stored list directly.
            alarms = (List<ElleLix.AlarmGrid.Entity.Alarm.Alarm>)UIContext.GetParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.VisibleAlarm.ToString());

            try
            {
                // Holds only rows for alarms that are new in this batch, so the filter below can
                // be tested on them alone.
                newTableSorting = ColumnsManager.InitAlarmTable();

                // In frozen mode only the list is updated; m_backupTable stays an unchanged copy
                // of the current rows, and newTableSorting gets no rows.
                if (AlarmStatusManager.IsFrozen())
                {
                    #region Processing alarm changes, in "Frozen" mode
                    foreach (AlarmMgrDataProviderCOM.AlarmRecord alarmrec in alarmrecs)
                    {
                        //Don't display invalid Alarmrec
                        if (string.Compare(alarmrec.ar_Type.Trim(), "invalid", true) == 0)
                            continue;

                        // Looks up the alarm matching this record in the current list; null means
                        // it is not known yet.
                        alarm = GetAlarmFromList(alarms, alarmrec, clientMode);

                        //  Alarm deleted.
                        if ((int)alarmrec.ar_Transition == (int)AlarmMgrDataProviderCOM.AlarmRecordTransition.eAlarmDeleted
                            || (int)alarmrec.ar_Transition == (int)AlarmMgrDataProviderCOM.AlarmRecordTransition.eAlarmPurged)
                        {
                            // A delete or purge for an alarm that is not in the list is ignored.
                            if (alarm == null)
                                continue;
                            alarms.Remove(alarm);
                        }
                        else // Alarm received or changed
                            if (alarm == null)
                        {
                            // A record whose alarm is not in the list is added and remembered as
                            // the newest alarm of this batch.
                            alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmrec);
                            alarms.Add(alarm);
                            newAlarm = alarm;
                        }
                        else
                        {
                            // To avoid alarm appended in the collection list evey time changes occur,
                            // try to remove it from list first then add it back as new alarm.
                            alarms.Remove(alarm);
                            alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmrec);
                            alarms.Add(alarm);
                        }
                    }
                    #endregion
                }

                else
                {
                    #region Processing alarm changes, in "normal" mode
                    // Normal mode keeps the list, m_backupTable and newTableSorting in step,
                    // record by record, in the order received.
                    foreach (AlarmMgrDataProviderCOM.AlarmRecord alarmrec in alarmrecs)
                    {
                        //Don't display invalid Alarmrec
                        if (string.Compare(alarmrec.ar_Type.Trim(), "invalid", true) == 0)
                            continue;

                        alarm = GetAlarmFromList(alarms, alarmrec, clientMode);

                        //  Alarm deleted.
                        if ((int)alarmrec.ar_Transition == (int)AlarmMgrDataProviderCOM.AlarmRecordTransition.eAlarmDeleted
                            || (int)alarmrec.ar_Transition == (int)AlarmMgrDataProviderCOM.AlarmRecordTransition.eAlarmPurged)
                        {
                            // A delete or purge removes the alarm's row from the backup table when
                            // one is found, and always removes the alarm from the list.
                            if (alarm == null) continue;

                            alarmrow = GetAlarmRow(m_backupTable, alarm, clientMode);
                            if (alarmrow != null)
                                m_backupTable.Rows.Remove(alarmrow);

                            alarms.Remove(alarm);
                        }
                        else // Alarm received or changed
                            if (alarm == null)
                        {
                            alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmrec);
                            // The row is added to the backup table, and a separate row built from
                            // the same alarm goes to newTableSorting for the new-alarm filter
                            // test.
                            alarmrow = ColumnsManager.CreateNewRowFromalarm(m_backupTable, alarm);

                            m_backupTable.Rows.Add(alarmrow);
                            newTableSorting.Rows.Add(ColumnsManager.CreateNewRowFromalarm(newTableSorting, alarm));
                            alarms.Add(alarm);
                            newAlarm = alarm;
                        }
                        else
                        {
                            // For a changed alarm, the existing row is updated in place, so its
                            // position in the table does not change until the sort below.
                            alarmrow = GetAlarmRow(m_backupTable, alarm, clientMode);
                            alarms.Remove(alarm);
                            alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmrec);
                            alarms.Add(alarm);
                            if (alarmrow != null)
                                ColumnsManager.CopyAlarmToRow(alarmrow, alarm);
                        }
                    }
                    //Working around the BindingSource Filter issue: when DataRowView.Row is null, the filter does not apply. 
                    m_backupTable.DefaultView.Sort = SortingManager.GetSortScript(true);
                    // ToTable copies the rows in the order given by the sort script, so
                    // m_backupTable is replaced by a new table that is already sorted.
                    m_backupTable.DefaultView.RowFilter = string.Empty;
                    m_backupTable = m_backupTable.DefaultView.ToTable();
                    #endregion
                }

                // In frozen mode newTableSorting has no rows, so a new alarm there always ends
                // with m_newAlarm set to null.
                if (newAlarm != null)
                {
                    DataView dv = new DataView(newTableSorting);
                    string filterQuery = GetRuntimeQuery().FilterScript;
                    // A filter script longer than 8000 characters is not applied, so every new row
                    // counts as passing.
                    if (filterQuery == null || filterQuery.Length <= 8000)
                    {
                        dv.RowFilter = filterQuery;
                    }
                    newTableSorting = dv.ToTable();
                    if (newTableSorting.Rows.Count > 0)
                    {
                        // The last remaining row is the latest new alarm to pass the filter. For
                        // example, if new alarms A, B and C arrive and the filter drops C,
                        // m_newAlarm is built from B.
                        m_newAlarm = ColumnsManager.GetAlarmFromDataRow(newTableSorting.Rows[newTableSorting.Rows.Count - 1]);
                    }
                    else
                    {
                        m_newAlarm = null;
                    }
                }
            }
            catch (Exception error)
            {
                // Errors are only traced; the list is still returned, with whatever changes were
                // applied before the error.
                MessageUtil.LogTraceMessage("Get Changed Alarm error, the reason is:" + error.Message);
            }
            finally
            {
                // The scratch table is disposed whether or not the processing succeeded.
                if (newTableSorting != null)
                {
                    newTableSorting.Dispose();
                    newTableSorting = null;
                }
            }
            return alarms;
        }

        /// <summary>
        /// Starts ApplyAlarmChangesAsync through BeginInvoke and registers AlarmChangesListCallback
        /// to run when it finishes. The delegate itself is passed as the state object so the
        /// callback can call EndInvoke on it.
        /// </summary>
        private void InitAlarmChangesAsyncCall(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, int percentQuery)
        {
            CurrentAlarmsListDelegate AlarmListDel = new CurrentAlarmsListDelegate(ApplyAlarmChangesAsync);
            // Create the callback to execute when the operation has completed
            AsyncCallback CompleteCallback = new AsyncCallback(AlarmChangesListCallback);
            try
            {
                // Create the operation and start it
                IAsyncResult operationResult = AlarmListDel.BeginInvoke(alarms, percentQuery,
                   CompleteCallback, AlarmListDel);
                // Passes the pending operation's handle to the context menu.
                contextMenu.SetAsyncResult(operationResult);
            }
            catch (Exception error)
            {
                MessageUtil.LogErrorMessage("InitAlarmChangesAsyncCall(): " + error.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread after ApplyAlarmChangesAsync. It disposes the old runtime table,
        /// swaps in m_backupTable, rebinds the grid and restores the selection. It also handles a
        /// pending new alarm, then refreshes the status bar and restarts polling.
        /// </summary>
        private void ApplyAlarmChangesCompleted(List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList)
        {
            try
            {
                grdEAC.BeginUpdate();
                // The old table is disposed before the swap, so from this point only
                // m_backupTable's table backs the grid.
                if (m_runtimetable != null)
                    m_runtimetable.Dispose();

                m_runtimetable = m_backupTable;
                // When StartDataBind returns false, the new table is still swapped in, but the
                // visible list, binding source and grid are not updated.
                if (ColumnsManager.StartDataBind())
                {
                    UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.VisibleAlarm.ToString(), alarmList);
                    // The selected alarm IDs are read before rebinding, because resetting the data
                    // source clears the grid selection.
                    List<string> alarmIDsSelected = GetAlarmIDsOfSelectedRows();
                    bindingSource1.Filter = "";
                    bindingSource1.DataSource = m_runtimetable;
                    grdEAC.DataSource = bindingSource1;
                    if (alarmIDsSelected != null)
                    {
                        SelectAlarmRows(alarmIDsSelected);
                        alarmIDsSelected.Clear();
                        alarmIDsSelected = null;
                    }
                    string tablefilter = GetTableFilter();
                    // The table filter is applied when GetTableFilter returns null or the runtime
                    // query's filter script is at most 8000 characters. Otherwise a warning is
                    // logged and the binding source stays unfiltered.
                    if (tablefilter == null || GetRuntimeQuery().FilterScript.Length <= 8000)
                    {
                        bindingSource1.Filter = tablefilter;
                    }
                    else
                    {
                        MessageUtil.LogWarningMessage(EAC_Error.Warning_FilterLimitExceed);

                    }

                    m_ColorManager.SetGridControlColor(ElleLix.AlarmGrid.Common.Constants.ColorProperties.All);

                    // Expand the grid rows
                    grdEAC.Rows.ExpandAll(true);

                    SortingManager.SortColumns();

                    // Do the following only when new alarm is available
                    if (m_newAlarm != null)
                    {
                        // Scroll grid to new alarm if autoscroll feature is enabled
                        if (m_AutoScroll)
                            ScrollToNewAlarm(m_newAlarm);

                        // Ring bell for alarm sound
                        TriggerNewAlarmEvent();

                        m_newAlarm = null;
                    }

                    grdEAC.ActiveRow = null;
                    ColumnsManager.AfterDataBind();
                }
                HandleNoRecordWarning();
                grdEAC.ActiveRow = null;
            }
            catch (Exception error)
            {
                MessageUtil.LogTraceMessage("Get Changed Alarm error, the reason is:" + error.Message);
            }
            finally
            {
                // EndUpdate runs even after an error, so the grid never stays in update mode.
                grdEAC.EndUpdate();
            }

            // Polling resumes only after the grid and status bar are updated, closing the window
            // opened when OnAlarmChanged stopped timer1.
            UpdateStatPerc(m_iPercentQuery);
            AlarmStatusManager.SetStatusBarData();
            HandleUnackFlashTimer();
            timer1.Enabled = true;
            isAlarmHandled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread when ApplyAlarmChangesAsync ends. It gets the list through
        /// EndInvoke and runs ApplyAlarmChangesCompleted on the grid's UI thread.
        /// </summary>
        public void AlarmChangesListCallback(IAsyncResult ar)
        {
            // While closing, the callback returns without collecting the result or touching the
            // grid.
            if (isClosing == true)
            {
            }
            else
            {
                try
                {
                    CurrentAlarmsListDelegate alarmListDel = (CurrentAlarmsListDelegate)ar.AsyncState;
                    // Collect the results of the operation
                    List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList = alarmListDel.EndInvoke(ar);
                    // Since the callback is from the thread pool and not the main thread,
                    // must check if invoke is required to marshall this operation to the main
                    // thread
                    if (grdEAC != null && grdEAC.InvokeRequired)
                    {
                        // The completion method works on grdEAC and the binding source, so it is
                        // sent to the grid's UI thread; Invoke waits until it has finished.
                        GetAlarmsCompleteDelegate completeDel =
                                 new GetAlarmsCompleteDelegate(ApplyAlarmChangesCompleted);
                        grdEAC.Invoke(completeDel, new object[] { alarmList });
                    }
                    else
                    {
                        ApplyAlarmChangesCompleted(alarmList);
                    }
                }
                catch (Exception error)
                {
                    // Errors during shutdown are logged at info level; any other error is logged
                    // with its stack trace.
                    if (isShutdown)
                        MessageUtil.LogInfoMessage("AlarmChangesListCallback():Operation cannot be completed as the AlarmClient is in closing state.");
                    else
                        MessageUtil.LogErrorMessage("AlarmChangesListCallback:" + error.Message + "Stack:" + error.StackTrace.ToString());
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after GetActiveAlarmsListAsync. It stores the full list in the UI
        /// context, and outside frozen mode it swaps in the rebuilt table and rebinds, filters,
        /// colours and sorts the grid. Afterwards the next poll goes back to change requests.
        /// </summary>
        private void GetActiveAlarmsListCompleted(List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList)
        {
            try
            {
                // The list is stored even in frozen mode, so later change batches are applied to
                // this list.
                m_UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.VisibleAlarm.ToString(), alarmList);
                if (m_AlarmStatusManager.IsFrozen() != true)
                {
                    if (ColumnsManager.StartDataBind())
                    {
                        // As in the change path, the old runtime table is disposed before
                        // m_backupTable replaces it.
                        if (m_runtimetable != null)
                            m_runtimetable.Dispose();

                        m_runtimetable = m_backupTable;
                        try
                        {
                            grdEAC.BeginUpdate();
                            // For now we will introduce BindingSource to shadow the datatable
                            bindingSource1.Filter = "";
                            bindingSource1.DataSource = m_runtimetable;
                            grdEAC.DataSource = bindingSource1;

                            string tablefilter = GetTableFilter();
                            // Uses the same rule as ApplyAlarmChangesCompleted: a filter whose
                            // runtime script is longer than 8000 characters is not applied, and a
                            // warning is logged.
                            if (tablefilter == null || GetRuntimeQuery().FilterScript.Length <= 8000)
                                bindingSource1.Filter = tablefilter;
                            else
                                MessageUtil.LogWarningMessage(EAC_Error.Warning_FilterLimitExceed);

                            m_ColorManager.SetGridControlColor(ElleLix.AlarmGrid.Common.Constants.ColorProperties.All);

                            grdEAC.Rows.ExpandAll(true);

                            SortingManager.SortColumns();
                        }
                        catch (Exception e)
                        {
                            MessageUtil.LogTraceMessage("Filtering or Sorting Problem : " + e.Message);
                        }
                        finally
                        {
                            grdEAC.EndUpdate();
                        }

                        ColumnsManager.AfterDataBind();
                    }

                    HandleNoRecordWarning();
                }
                grdEAC.ActiveRow = null;
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("GetActiveAlarm:" + e.Message + "Stack:" + e.StackTrace.ToString());
            }
            finally
            {
                // Only if previous buffered query is timed out then restore the paused timer
                if (timer3.Enabled == false)
                {
                    // timer3 is turned back on whenever it is found disabled, even when this
                    // handler failed.
                    timer3.Enabled = true;
                }
            }

            UpdateStatPerc(m_iPercentQuery);
            AlarmStatusManager.SetStatusBarData();
            HandleUnackFlashTimer();
            // After a full list is loaded, the next poll asks only for changes.
            requestType = RequestType.AlarmChange;
            timer1.Enabled = true;
            isAlarmHandled = true;
        }

        /// <summary>
        /// Converts every record into an alarm, and outside frozen mode rebuilds m_backupTable from
        /// scratch in sorted order. It runs on a worker thread, and its list replaces the visible
        /// list in GetActiveAlarmsListCompleted.
        /// </summary>
        private List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> GetActiveAlarmsListAsync(AlarmMgrDataProviderCOM.AlarmRecord[] alarmrecs, int percentQuery)
        {
            List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarms = new List<ElleLix.AlarmGrid.Entity.Alarm.Alarm>();
            try
            {
                alarms = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmrecs);

                // In frozen mode m_backupTable is left as it was, and the completion method skips
                // binding for that state.
                if (m_AlarmStatusManager.IsFrozen() == false)
                {
                    m_backupTable = ColumnsManager.InitAlarmTable();
                    if (alarms != null && m_backupTable != null)
                    {
                        foreach (ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm in alarms)
                        {
                            DataRow row = m_backupTable.NewRow();
                            // A new row is filled from each alarm and added, so the table holds
                            // one row per converted alarm in list order until the sort below.
                            m_backupTable.Rows.Add(ColumnsManager.CopyAlarmToRow(row, alarm));
                        }

                        //Working around the BindingSource Filter issue: when DataRowView.Row is null, the filter does not apply. 
                        m_backupTable.DefaultView.Sort = SortingManager.GetSortScript(true);
                        m_backupTable.DefaultView.RowFilter = "";
                        // Sorting the view and copying it with ToTable leaves m_backupTable as a
                        // new table in sorted order, matching the change path.
                        m_backupTable = m_backupTable.DefaultView.ToTable();
                    }
                }
            }
            catch (Exception e)
            {
                // On a conversion error, a message is shown and the list returned is the empty one
                // created above, unless the conversion had already returned.
                m_RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertAlarmList", e.Message));
            }

            return alarms;
        }

        /// <summary>
        /// Starts GetActiveAlarmsListAsync in the background and registers
        /// GetActiveAlarmsListCallback to run when it finishes; the delegate is passed as the state
        /// object for EndInvoke.
        /// </summary>
        private void InitActiveAlarmsListAsyncCall(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, int percentQuery)
        {
            CurrentAlarmsListDelegate AlarmListDel = new CurrentAlarmsListDelegate(GetActiveAlarmsListAsync);
            // Create the callback to execute when the operation has completed
            AsyncCallback CompleteCallback = new AsyncCallback(GetActiveAlarmsListCallback);
            try
            {
                // Create the operation and start it
                IAsyncResult operationResult = AlarmListDel.BeginInvoke(alarms, percentQuery,
                   CompleteCallback, AlarmListDel);
                contextMenu.SetAsyncResult(operationResult);
            }
            catch (Exception error)
            {
                MessageUtil.LogErrorMessage("InitActiveAlarmsListAsyncCall: " + error.Message);
            }
        }
        /// <summary>
        /// Thread-pool callback for the active-alarm load. It does nothing while closing; otherwise
        /// it gets the list and runs GetActiveAlarmsListCompleted on the grid's UI thread.
        /// </summary>
        public void GetActiveAlarmsListCallback(IAsyncResult ar)
        {
            if (isClosing == true)
            {
            }
            else
            {
                try
                {
                    CurrentAlarmsListDelegate alarmListDel = (CurrentAlarmsListDelegate)ar.AsyncState;
                    // Collect the results of the operation
                    List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList = alarmListDel.EndInvoke(ar);
                    // Since the callback is from the thread pool and not the main thread,
                    // must check if invoke is required to marshall this operation to the main
                    // thread
                    if (grdEAC != null && grdEAC.InvokeRequired)
                    {
                        // The completion handler changes bound controls, so it must run on
                        // grdEAC's thread; Invoke blocks this thread until it has finished.
                        GetAlarmsCompleteDelegate completeDel =
                                 new GetAlarmsCompleteDelegate(GetActiveAlarmsListCompleted);
                        grdEAC.Invoke(completeDel, new object[] { alarmList });
                    }
                    else
                    {
                        GetActiveAlarmsListCompleted(alarmList);
                    }
                }
                catch (Exception error)
                {
                    if (isShutdown)
                        MessageUtil.LogInfoMessage("GetActiveAlarmsListCallback():Operation cannot be completed as the AlarmClient is in closing state.");
                    else
                        MessageUtil.LogErrorMessage("GetActiveAlarmsListCallback:" + error.Message + "Stack:" + error.StackTrace.ToString());
                }
            }
        }
        /// <summary>
        /// Builds a row key by joining, with no separator, the text of the AlarmID, StateBak and
        /// TypeBak columns. For example, values "1001", "X" and "Y" give "1001XY".
        /// </summary>
        public string GetUniqueID(System.Data.DataRowView datarow)
        {
            string UniqueID = string.Empty;

            UniqueID = datarow[ElleLix.AlarmGrid.Common.Constants.GridColumnName.AlarmID.ToString()].ToString();
            UniqueID += datarow[ElleLix.AlarmGrid.Common.Constants.GridColumnNameBak.StateBak.ToString()].ToString();
            UniqueID += datarow[ElleLix.AlarmGrid.Common.Constants.GridColumnNameBak.TypeBak.ToString()].ToString();

            return UniqueID;
        }



    }
}
