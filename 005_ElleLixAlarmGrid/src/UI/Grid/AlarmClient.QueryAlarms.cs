using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.Logic.AlarmManager;
using ElleLix.AlarmGrid.Logic.RestAccessManager;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.Diagnostics;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.UI.Grid
{

    /// --------------------------------------------------------------------------------------
    /// <summary>
    /// AlarmClient UI control
    /// </summary>
    /// --------------------------------------------------------------------------------------
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {
        #region "Public methods"
        /// <summary>
        /// Start to query alarms
        /// 
        /// Query alarms function needs to be called at these points: 
        /// 1) Runtime startup
        /// 2) Inside the query option dialog when OK button is clicked or Apply button is clicked
        /// 3) Acknowledge all function has been called.
        /// 4) retrieve alarm query option has changed.
        /// </summary>
        internal void StartQueryAlarms(bool retainHiddenAlarms = true)
        {
            //create 4 async timers if not yet been crated.
            if (!isTimerCreated)
            {
                // The four timers are created only once per control; later calls reuse them and
                // only change their enabled state.
                int alarmScanRate = GetAlarmScanPeriod();

                // timer1 runs at the alarm scan period.
                this.timer1 = new System.Windows.Forms.Timer();
                this.timer1.Interval = alarmScanRate;
                this.timer1.Enabled = false;
                this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

                // timer2 starts the query about 500 ms after it is enabled.
                this.timer2 = new System.Windows.Forms.Timer();
                this.timer2.Interval = 500;
                this.timer2.Enabled = false;
                this.timer2.Tick += new System.EventHandler(this.timer2_Tick);

                this.timer3 = new System.Windows.Forms.Timer();
                //Making unack flashing with the same interval of AccessRefreshRate
                this.timer3.Interval = alarmScanRate;
                this.timer3.Enabled = false;
                this.timer3.Tick += new System.EventHandler(this.timer3_Tick);

                // timer4 retries a failed alarm subscription every 500 ms.
                this.timer4 = new System.Windows.Forms.Timer();
                this.timer4.Interval = 500;
                this.timer4.Enabled = false;
                this.timer4.Tick += new System.EventHandler(this.timer4_Tick);

                this.m_unackRtnAlarms = -1;
                this.m_unackAlarms = -1;

                this.isTimerCreated = true;
            }

            //disable timer1 at first.
            this.timer1.Enabled = false;

            this.isHandledUnackFlashing = false;
            //kick off dowork background worker to connect to information server while the UI send connect request for the first time client.
            if (!ValidateConfigData())
            {
                MessageUtil.LogTraceMessage("Invalid config data.");
                //bind design time data for toolbox view when configuration is invalid.
                ColumnsManager.BindDesignTimeData();

                ColumnsManager.BindColumns();
            }
            else
            {
                MessageUtil.LogTraceMessage("Valid config data.");
                if (!IsDistributeAlarm())
                {
                    //clearing current data for Sql/Rest as InstantUpdatedRegion will not work if we dont do this.
                    ClearCurrentData();
                    //allow row filtering so that changed filter criteria persist.
                    this.grdEAC.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
                    SQLServerAuthenticationMode authMode;
                    // Authentication names are matched without regard to case.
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
                        // An unrecognised authentication name ends the query here with the data
                        // already cleared and no connection check started. GetAuthenticationMode
                        // instead falls back to Windows Integrated.
                        return;
                    }
                    // REST without the SQL interface checks history blocks over OData, REST with
                    // the SQL interface checks them over SQL, and non-REST only checks the SQL
                    // connection.
                    if (IsQueryOverREST())
                    {
                        if (!IsSQLInteraceEnabled())
                        {
                            //Check for the historian block existence.
                            Logger.LogTrace("Retriving data from OData");
                            this.m_AlarmControlGrid.InitCheckHistoryBlocksConnAsync(Domain, Database.ServerName, Database.Name, Database.UserID, Database.Password, authMode);
                        }
                        else
                        {
                            Logger.LogTrace("Retriving data from Sql");
                            this.m_AlarmControlGrid.InitCheckHistoryBlocksSQLConnAsync(Domain, Database.ServerName, Database.Name, Database.UserID, Database.Password, authMode);
                        }
                    }
                    else
                    {
                        this.m_AlarmControlGrid.InitCheckSQLConnAsync(Domain, Database.ServerName, Database.Name, Database.UserID, Database.Password, authMode);
                    }
                }
                else
                {
                    //in distribute alarm mode, databind to bindingsource of unbound ultradatasource when the grid is empty.
                    this.grdEAC.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.ExternalSortMulti;

                    // In distribute mode the grid is bound to the unbound ultraDataSource1 with
                    // LoadOnDemand, so cell values are pulled through
                    // ultraDataSource1_CellDataRequested only for rows the grid actually needs,
                    // not loaded up front.
                    grdEAC.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;
                    this.grdEAC.DataSource = this.ultraDataSource1;
                    this.grdEAC.DisplayLayout.Override.ActiveRowAppearance.Reset();
                    //get data provider
                    MessageUtil.LogTraceMessage("prepare CreateDataProvider");
                    CreateDataProvider(retainHiddenAlarms);
                    MessageUtil.LogTraceMessage("after CreateDataProvider");

                    if (!IsDistributeAlarm())
                    {
                        QueryAlarm();
                    }
                    //if this client isn't in distribute alarm mode, we need to call DoWork to kick off query once it's started at runtime.
                    //if the query has been saved in file, we need to kick of query alarm after connected to second server in redundant mode.
                    else
                    {
                        // At startup the query begins only when m_QueryStartup is set; after
                        // startup it always begins.
                        if (m_QueryStartup || !isStarting)
                        {
                            this.timer2.Enabled = true;
                        }

                        isClosing = false;
                    }

                    if (isStarting)
                    {
                        isStarting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Apply favorites query filter. 
        /// When Alarm Connector calls the method, the last value of FromPriority and ToPriority 
        /// is the same as current value of the two properties, but alarm filter were changed. 
        /// Such as from All to Shelved. Therefore, alarm filter is added to determine if alarm query
        /// is the same or not. 
        /// </summary>
        /// return true if query filter was changed, otherwise return false.
        /// 
        public bool ApplyFavouriteQueryFilter(QueryFilterConverter converter, int lastFromPriority, int lastToPriority)
        {
            // Only distribute mode applies a favourite filter; in other modes this always returns
            // false and the query is left unchanged.
            if (IsDistributeAlarm())
            {
                if (converter == null)
                {
                    converter = new QueryFilterConverter(this.ColumnsManager.GetColumnList(), this, true);
                }
                // The priority range is reset before the comparison, so lastFromPriority and
                // lastToPriority are compared against 1 and 999.
                this.FromPriority = 1;                //there might be zero-priority alarms.
                this.ToPriority = 999;

                string query = converter.ConvertFilter(this.QueryFilters.GetFilterByName(this.m_FavoritesName)).Trim();
                // avoid Calling StartQueryAlarms() if the new query is the same as the old one.
                if (!string.IsNullOrEmpty(query))
                {
                    //if shelved, alarm query = query + Shelved = 1
                    if (!query.Trim().Equals(this.AlarmQuery_Internal, StringComparison.CurrentCultureIgnoreCase)
                         || (lastFromPriority != this.FromPriority || lastToPriority != this.ToPriority))
                    {
                        this.AlarmQuery_Internal = query;
                        return true;
                    }
                    else
                    {
                        //alarm query is the same as before, but alarm filter is changed
                        //such as from All to shelved filter is changed, but query doesn't change. 
                        bool isShelved = this.QueryFilters.IsShelveFilter(this.m_FavoritesName);
                        // The query text is the same, but the shelve setting of the favourite no
                        // longer matches the current subscription, so a requery is still needed.
                        if ((isShelved && !IsAlarmProviderSubscribedForShelvedAlarms) ||
                            (!isShelved && IsAlarmProviderSubscribedForShelvedAlarms))
                        {
                            this.AlarmQuery_Internal = query;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void GetAlarmsEventsDataUsingRestClient()
        {
            // Requery stays disabled until FillRESTAlarmInGrid re-enables it after the results are
            // shown.
            staAlarmStatusBar.BtnRequery.Enabled = false;
            UIContext.AddParameter(ContextKey.ConnectStatus.ToString(),
                                         ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress.ToString());
            m_AlarmStatusManager.SetInprogressInfo(); 
            ConnectStatus currentStatus = ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress;
            AsyncCallback callback = new AsyncCallback(CallBackGetAlarmsEvents);
            RetrieveAlarmEventsUsingRESTDelegate retreiveCallbackDelegate = RetrieveAlarmEventsThroughREST;
            // The delegate is passed as the state object so the callback can recover it from
            // AsyncDelegate. The status set by the worker only comes back through EndInvoke.
            IAsyncResult ar = retreiveCallbackDelegate.BeginInvoke(ref currentStatus, callback, retreiveCallbackDelegate);
        }
        #endregion

        /// <summary>
        /// Get the authentication mode
        /// </summary>
        /// <returns></returns>
        private SQLServerAuthenticationMode GetAuthenticationMode()
        {
            // Any unrecognised authentication name gives Windows Integrated mode.
            SQLServerAuthenticationMode mode = SQLServerAuthenticationMode.WindowsIntegratedMode;

            if (string.Compare(Database.Authentication, "Windows Integrated", true) == 0)
            {
                mode = SQLServerAuthenticationMode.WindowsIntegratedMode;
            }
            else if (string.Compare(Database.Authentication, "Windows Account", true) == 0)
            {
                mode = SQLServerAuthenticationMode.WindowsAccountMode;
            }
            else if (string.Compare(Database.Authentication, "SQL Server", true) == 0)
            {
                mode = SQLServerAuthenticationMode.SqlServerMode;
            }
            return mode;
        }

        #region EventHandlers
        private void ultraDataSource1_InitializeRowsCollection(object sender, InitializeRowsCollectionEventArgs e)
        {
        }

        /// -------------------------------------------------------------------------------
        /// <summary>
        /// Get all alarms in the runtime alarm data table.
        /// </summary>
        /// <returns></returns>
        /// -------------------------------------------------------------------------------
        internal List<Alarm> GetAllAlarms()
        {
            List<Alarm> alarms = new List<Alarm>();

            // A missing data source or row collection gives null; an empty one gives an empty
            // list.
            if (ultraDataSource1 != null && ultraDataSource1.Rows != null)
            {
                for (int i = 0; i < ultraDataSource1.Rows.Count; i++)
                {
                    UltraDataRow dataRow = ultraDataSource1.Rows[i];

                    Alarm alarm = dataRow.Tag as Alarm;

                    // Rows the grid has not yet requested have no cached Alarm, so the record is
                    // read from the provider by index. The result is not stored in Tag.
                    if (alarm == null)
                    {
                        AlarmRecord alarmRecord = alarmProvider.GetAlarm(dataRow.Index);

                        alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmRecord);

                    }
                    if (alarm != null)
                        alarms.Add(alarm);
                }
                return alarms;
            }
            else
                return null;
        }

        internal Alarm GetAlarmFromRow(int rowIndex)
        {
            // Negative indexes, such as no active row, give null without asking the provider.
            if (rowIndex < 0)
            {
                return null;
            }
            // The provider is always read here and the row's cached Alarm is ignored.
            AlarmRecord alarmRecord = alarmProvider.GetAlarm(rowIndex);

            Alarm alarm = ElleLix.AlarmGrid.Logic.AlarmManager.AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmRecord);
            return alarm;
        }
        /// -------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// -------------------------------------------------------------------------------
        private void ultraDataSource1_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {
            // Only rows of the root band are filled; child band rows get no data here.
            if (e.Row.Band.ParentBand == null)
            {
                Alarm alarm;
                // The converted Alarm is cached in the row Tag, so the provider fetch, conversion
                // and localisation run once per row and later cell requests for that row reuse it.
                if (e.Row.Tag == null)
                {
                    AlarmRecord alarmRecord = alarmProvider.GetAlarm(e.Row.Index);
                    // Records with an empty or "INVALID" type return without setting Tag or
                    // e.Data, so the cell stays blank and the record is fetched again on the next
                    // request for that row.
                    if (string.IsNullOrEmpty(alarmRecord.ar_Type) || alarmRecord.ar_Type.Equals("INVALID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return;
                    }
                    else
                    {
                        // A record the provider reports as selected (ar_AlmSelected above zero)
                        // re-selects its grid row when it is first loaded.
                        if (alarmRecord.ar_AlmSelected > 0)
                        {
                            EnableRowSelection(e.Row.Index, true);
                        }
                    }
                    e.Row.Tag = AlarmDataHelper.ConvertAlarmRecordToAlarm(alarmRecord);
                    if (e.Row.Tag == null) return;
                    //localize timeformat related alarm record properties.
                    StringUtil.UpdatedTimeformatAlarmRecord((Alarm)e.Row.Tag, this.TimeFormatManager);
                    //used to localize alarm raw data
                    StringUtil.UpdateLocalizedAlarmRecord((Alarm)e.Row.Tag, this.LocHelper);
                    StringUtil.UpdateLocalizedAlarmState((Alarm)e.Row.Tag, this.LocHelper); //Alarm State need to be localized.
                }

                alarm = (Alarm)e.Row.Tag;

                switch (e.Column.Key)
                {
                    case "TimeLCT":
                        e.Data = alarm.FormattedLastChangedTime;
                        break;
                    case "TimeLCTOAT":
                        e.Data = alarm.FormattedTime;
                        break;
                    case "TimeOAT":
                        e.Data = alarm.FormattedOriginalAlarmTime;
                        break;
                    case "State":
                        e.Data = alarm.State;
                        break;
                    case "Type":
                        e.Data = alarm.Type;
                        break;
                    case "Class":
                        e.Data = alarm.Class;
                        break;
                    case "Priority":
                        e.Data = alarm.Priority;
                        break;
                    case "Group":
                        e.Data = alarm.Group;
                        break;
                    case "Name":
                        e.Data = alarm.TagName;
                        break;
                    case "Node":
                        e.Data = alarm.Node;
                        break;
                    case "Provider":
                        e.Data = alarm.Provider;
                        break;
                    case "Operator":
                        e.Data = alarm.Operator;
                        break;
                    case "OperatorDomain":
                        e.Data = alarm.OperatorDomain;
                        break;
                    case "OperatorFullName":
                        e.Data = alarm.OperatorFullName;
                        break;
                    case "OperatorNode":
                        e.Data = alarm.OperatorNode;
                        break;
                    case "Value":
                        string exponentValue = "E-";
                        // Only values containing "E-" or "e-" after the first character are
                        // reformatted; plain numbers and positive exponents are shown as received.
                        if ((alarm.Value.IndexOf(exponentValue) > 0) || (alarm.Value.IndexOf(exponentValue.ToLower()) > 0))
                        {
                            // alarm value using exponent needs to be parsed to string correctly.(0.0000000000003 won't be parsed to 3E-13.)
                            double valueToDouble = double.Parse(alarm.Value, CultureInfo.InvariantCulture);
                            // Up to 17 fractional digits with trailing zeros dropped, so "3E-13"
                            // shows as "0.0000000000003" and anything below about 5E-18 rounds to
                            // "0". The parse is invariant but this format uses the current
                            // culture's decimal separator.
                            string formattedValue = String.Format("{0:0.#################}", valueToDouble);
                            e.Data = formattedValue;
                        }
                        else
                        {
                            e.Data = alarm.Value;
                        }

                        break;
                    case "Limit":
                        e.Data = alarm.Limit;
                        break;
                    case "AlarmComment":
                        e.Data = alarm.AlarmComment;
                        break;
                    case "TagComment":
                        e.Data = alarm.TagComment;
                        break;
                    case "AlarmDuration":
                        e.Data = alarm.AlarmDuration;
                        break;
                    case "UnAckDuration":
                        e.Data = alarm.UnAckDuration;
                        break;
                    case "CurrentValue":

                        string sCurrentValue = string.Empty;
                        string sQuality = string.Empty;
                        bool isBoolean = false;
                        // A stored value of "true" or "false" in any case is treated as boolean
                        // when the current value and quality are read.
                        if (alarm.m_Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) || alarm.m_Value.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                        {
                            isBoolean = true;
                        }
                        // e.Data is left unset, so the cell is blank, when the current value and
                        // quality cannot be read.
                        if (GetCurrentValueAndQuality(ref alarm, ref sCurrentValue, ref sQuality, isBoolean))
                        {
                            e.Data = sCurrentValue;
                        }

                        break;
                    case "Quality":

                        sCurrentValue = string.Empty;
                        sQuality = string.Empty;
                        isBoolean = false;
                        if (alarm.m_Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) || alarm.m_Value.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                        {
                            isBoolean = true;
                        }
                        if (GetCurrentValueAndQuality(ref alarm, ref sCurrentValue, ref sQuality, isBoolean))
                        {
                            e.Data = GetLocalizedQualty(sQuality);
                        }
                        break;
                    case "User1":
                        e.Data = alarm.User1;
                        break;
                    case "User2":
                        e.Data = alarm.User2;
                        break;
                    case "User3":
                        e.Data = alarm.User3;
                        break;
                    case "InAlarm":
                        e.Data = alarm.InAlarm;
                        break;
                    case "AckState":
                        e.Data = alarm.AckState;
                        break;
                    default:
                        break;
                }
                // This runs on every cell request, so a row's colour is reapplied once for each
                // requested column.
                this.m_ColorManager.SetRowColor(e.Row.Index, ColorProperties.All, ref alarm);
            }
        }
        /// <summary>
        /// Async callback when the alarm events have been retrieved through REST.
        /// Ends the asynchronous retrieval and fills the grid with the returned alarm events
        /// on the UI thread.
        /// </summary>
        /// <param name="alarms">Async op result object
        /// (Containing reference to the delegate object which in turn contains method info and references)
        /// </param>
        /// --------------------------------------------------------------------------------------
        private void CallBackGetAlarmsEvents(IAsyncResult alarms)
        {
            try
            {
                ConnectStatus currentStatus = ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress;
                AsyncResult result = (AsyncResult)alarms;

                RetrieveAlarmEventsUsingRESTDelegate retrieveAlarmsCallbackDelegate =
                (RetrieveAlarmEventsUsingRESTDelegate)result.AsyncDelegate;
                // This runs on a thread-pool thread. EndInvoke rethrows any exception from the
                // REST retrieval, and that exception is caught below.
                ReadOnlyCollection<SlimEvent> alarmList = retrieveAlarmsCallbackDelegate.EndInvoke(ref currentStatus, alarms);
                contextMenu.SetAsyncResult(alarms);
                // The grid and status bar must be updated on the UI thread, so the fill is
                // marshalled with Invoke when called from the worker.
                if (this.InvokeRequired)
                {
                    // instead of using this.Invoke() (i.e. GridControlTable.Invoke()), 
                    // try do not call table Invoke() and call form Invoke() in async callback method.
                    FillRESTAlarmInGridDelegate fillAlarms =
                    new FillRESTAlarmInGridDelegate(FillRESTAlarmInGrid);
                    this.Invoke(fillAlarms, new object[] { alarmList, currentStatus });

                }
                else
                {
                    FillRESTAlarmInGrid(alarmList, currentStatus);
                }
            }
            catch (Exception e)
            {
                // Failures while shutting down are logged as info rather than as errors.
                if (isShutdown)
                {
                    MessageUtil.LogInfoMessage("CallBackGetAlarmsEvents():" + "Operation cannot be completed as the AlarmClient is in closing state.");
                }
                else
                {
                    MessageUtil.LogErrorMessage("CallBackGetAlarmsEvents():" + e.Message + "Stack:" + e.StackTrace.ToString());
                    try
                    {
                        MethodInvoker resetRequery = delegate
                        {
                            m_AlarmStatusManager.SetDisconnectInfo();
                            staAlarmStatusBar.BtnRequery.Enabled = true;
                        };
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(resetRequery);
                        }
                        else
                        {
                            resetRequery();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageUtil.LogErrorMessage("CallBackGetAlarmsEvents():" + ex.Message);
                    }
                }
            }
        }
        private void FillRESTAlarmInGrid(ReadOnlyCollection<SlimEvent> alarmList, ConnectStatus statusCode)
        {
            DataTable tableAlarms = ColumnsManager.InitAlarmTable();
            try
            {
                if (alarmList != null)
                {
                    int countReturned = 0;
                    try
                    {
                        foreach (SlimEvent data in alarmList)
                        {
                            RestClient.ConvertToDataRow(ref tableAlarms, this.TimeFormatManager, this.LocHelper, data);
                            // The visible count adds up header.Count across all returned events
                            // rather than counting table rows.
                            countReturned = data.header.Count + countReturned;
                        }
                    }
                    catch (Exception e)
                    {
                        MessageUtil.LogTraceMessage("Exception 1 " + e.Message);
                        MessageUtil.LogTraceMessage("Inneer Exception  1" + e.StackTrace);
                    }
                    finally
                    {
                        MessageUtil.LogTraceMessage("Done Table Creation");
                    }
                    m_ColumnsManager.StartDataBind();
                    // -1 means no current row; it moves to the first row only when the new table
                    // has rows.
                    if (m_currentposition == -1)
                    {
                        if (tableAlarms.Rows.Count > 0)
                        {
                            m_currentposition = 0;
                        }
                    }
                    UltraGrid grd = m_AlarmControlGrid.GetGridEAC();
                    grd.DataSource = this.bindingSource1;
                    // The runtime and backup tables refer to the same DataTable instance, so
                    // changing one changes the other.
                    m_runtimetable = m_backupTable = tableAlarms;
                    ReBindData();
                    UIContext.AddParameter(ContextKey.VisibleAlarm.ToString(), countReturned);

                    // In Certain Cases Invalidating the grid helps.
                    grd.Invalidate();

                    m_ColumnsManager.AfterDataBind();
                    SortingManager.SortColumns();
                }
                else
                {
                    UIContext.AddParameter(ContextKey.VisibleAlarm.ToString(), 0);
                }

                // This status is shown even when no alarm list came back, and then the visible
                // count is 0.
                UIContext.AddParameter(ContextKey.ConnectStatus.ToString(),
                                           statusCode.ToString());
                m_AlarmStatusManager.SetStatusBarData();
                staAlarmStatusBar.BtnRequery.Enabled = true;
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Exception 2" + e.Message);
                MessageUtil.LogTraceMessage("Inneer Exception 2" + e.StackTrace);
            }
        }

        private ReadOnlyCollection<SlimEvent> RetrieveAlarmEventsThroughREST(ref ConnectStatus statusCode)
        {
            DateTime startDate;
            Common.Util.Util.GetCultureDate(m_TimeRangePicker.StartDate, out startDate);

            DateTime endDate;
            Common.Util.Util.GetCultureDate(m_TimeRangePicker.EndDate, out endDate);

            RestClient restClient;

            // A partner historian uses the server it last connected to; otherwise the configured
            // database server is used.
            if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner)
            {
                restClient = new RestClient(this.ConnectedServer);
            }
            else
            {
                restClient = new RestClient(this.Database.ServerName);
            }
            // The favourite default filter takes the criteria of DefaultFilter before the query is
            // built, so GetHistoricalQuery reads the current default criteria.
            if (this.QueryFilters.DefaultFilter != null && this.QueryFilters.FavoriteFilters.GetDefaultFilter() != null)
            {
                this.QueryFilters.FavoriteFilters.GetDefaultFilter().FilterCriteria
                    = this.QueryFilters.DefaultFilter.FilterCriteria;
            }

            Filter queryFilter = GetHistoricalQuery();

            // Start and end are converted to UTC and sent in the round-trip "O" (ISO 8601) format.
            ReadOnlyCollection<SlimEvent> alarmList = restClient.GetAlarms(startDate.ToUniversalTime().ToString("O", CultureInfo.CurrentCulture)
                , endDate.ToUniversalTime().ToString("O", CultureInfo.CurrentCulture), queryFilter, out statusCode, this.GetAuthenticationMode(), m_Domain,
                this.m_Database.UserID, this.m_Database.Password, this.m_ColumnsManager, this.ClientMode);

            // PreferPrimary is the default. If we are successful and PreferPrimary was specified,
            // make certain we set our ConnectedServer property for later use.
            if (statusCode == ElleLix.AlarmGrid.Common.Constants.ConnectStatus.Connected && this.HistorianServerNode == EACConfiguration.HistorianNode.Primary)
                this.ConnectedServer = Database.ServerName;

            return alarmList;
        }

        private Filter GetHistoricalQuery()
        {
            Filter queryFilter = null;
            Filter opFilter = this.m_QueryFilters.GetAllQueries().GetFilterByName(this.FavoritesName);
            //For default: (Provider = 'InTouch' AND Group = '$System')
            if (opFilter != null && !this.AlaramQueryChangeAtDesignTime && opFilter.FilterName.Equals("Default")
                && opFilter.FilterCriteria.Equals("(Provider = 'InTouch' AND Group = '$System')"))
            {
                opFilter.FilterCriteria = string.Empty;
            }
            Filter customFilter = this.m_QueryFilters.GetAllFilters().GetFilterByName(this.FavoritesFilterName);

            if (opFilter != null && customFilter == null)
            {
                queryFilter = opFilter;
            }
            else if (opFilter == null && customFilter != null)
            {
                queryFilter = customFilter;
            }
            else if (opFilter != null && customFilter != null)
            {
                // The query filter is cloned so that merging in the custom criteria leaves the
                // stored query filter unchanged.
                queryFilter = (Filter)opFilter.Clone();
                queryFilter.FilterCriteria = BuildQueryFilterString(opFilter.FilterCriteria, customFilter.FilterCriteria);
            }
            else
            {
                // With neither a query nor a custom filter, the default filter is used and marked
                // as selected.
                queryFilter = this.QueryFilters.DefaultFilter;
                queryFilter.IsSelected = true;
            }
            return queryFilter;
        }
        public bool IsQueryOverREST()
        {
            return RetrieveUsingREST;
        }
        #region "Timer callback"


        /// -------------------------------------------------------------------------------
        /// <summary>
        /// resubscribe alarms because 
        /// the initial alarms subscription is failed because QueogDll failed to get the mutex.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// -------------------------------------------------------------------------------
        private void timer4_Tick(object sender, EventArgs e)
        {
            //disable the timer to avoid re-entrancy.
            timer4.Enabled = false;

            //if client is closed, no need to get to work to avoid uninitialized objects exception.
            if (isClosing)
            {
                return;
            }

            try
            {
                lock (this)
                {
                    // Retries only while a resubscribe is pending and the control is in distribute
                    // mode.
                    if (this.m_ReSubscribeAlarms && IsDistributeAlarm())
                    {
                        string query = GetQuery();
                        query = ReplaceReferenceQuery(query);
                        //HotBackup replaces $NODENAME$ with other string. So there is no need to do extra check:
                        // is $NODENAME$ in query? $NODENAME$ in alarm query was replaced even though ApplyToPrimaryOnly is true
                        Common.HotBackUp.HotBackupHelper hotBackupHelper = new Common.HotBackUp.HotBackupHelper();
                        // The local node is substituted only when the query has no hot backup
                        // marker, because hot backup replaces $NODENAME$ itself.
                        if (!hotBackupHelper.CheckHotBackupExist(query))
                            query = UpdateLocalNodeForQuery(query);
                        SubscribeAlarms(query, m_nFromPriority, m_nToPriority, true);

                        // The provider could not lock its alarm list, so the timer is re-armed and
                        // the subscription is tried again on the next tick.
                        if (alarmProvider != null && alarmProvider.IsSubscriptionFailedDueToFailureToLockAlarmList())
                        {
                            timer4.Enabled = true;  // the initial alarms subscription is failed because QueryDll filed to acquire the mutex
                                                    // Re-try the subscriptio in about 500ms.
                            m_ReSubscribeAlarms = true;
                        }
                        else
                        {
                            timer4.Enabled = false;
                            m_ReSubscribeAlarms = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error stops further retries.
                timer4.Enabled = false;
                m_ReSubscribeAlarms = false;
                MessageUtil.LogTraceMessage("timer4_Tick error: " + ex.Message);
            }
        }
      
        #endregion
        #endregion
        #region "Private methods"
        internal void ClearCurrentData()
        {
            if (m_runtimetable != null)
            {
                // Rows are cleared rather than the tables replaced, so existing bindings stay
                // attached to the same tables.
                m_runtimetable.Rows.Clear();
            }

            if (m_bindedtable != null)
            {
                // issue: EAC_85, force UI to clear rows,otherwise
                // it is possiple that addAlarm will be called before
                // UI is cleared.
                m_bindedtable.Rows.Clear();
            }

            if (m_runtimeFilteredtable != null)
            {
                m_runtimeFilteredtable.Rows.Clear();
            }

            m_ColumnFilterStatus = false;
            // Removing the visible-alarm entry makes QueryAlarm put in a new empty list.
            m_UIContext.DeleteParameter(ContextKey.VisibleAlarm.ToString());
        }


        /// -------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        /// -------------------------------------------------------------------------------
        private void QueryAlarm()
        {
            //check if the alarms param is available or not. initialize to an empty array list if it's not.
            object visibleAlarmVariable = m_UIContext.GetParameter(ContextKey.VisibleAlarm.ToString());
            if (visibleAlarmVariable == null)
            {
                m_UIContext.AddParameter(ContextKey.VisibleAlarm.ToString(), new List<Alarm>());
            }

            // set grid view columns based on current column protperties
            // bind DataTable rows with the grid view and show them at run time
            m_ColumnsManager.BindColumns();

            // Distribute mode leaves the query to timer2 with an active-alarm request; the other
            // modes query REST or SQL directly.
            if (IsDistributeAlarm())
            {
                //if group is full, kick off query.
                if (m_QueryStartup || !isStarting)
                {
                    requestType = RequestType.ActiveAlarm;
                    this.timer2.Enabled = true;
                }

                //if group is full, we need to set this flag to let timer1 continue to rerun.
                isClosing = false;
            }
            else
            {
                isClosing = false;

                SetConnectionParameter();
                if (m_QueryStartup || !isStarting)
                {
                    // Without a connection no query is made and the status bar shows disconnected.
                    if (bConnect)
                    {
                        // REST without the SQL interface uses the REST client; everything else
                        // uses the SQL data set path.
                        if (IsQueryOverREST() && !IsSQLInteraceEnabled())
                        {
                            GetAlarmsEventsDataUsingRestClient();
                        }
                        else
                        {
                            InitAsyncCall();
                        }                        
                    }
                    else
                    {
                        m_AlarmStatusManager.SetDisconnectInfo();
                    }
                }
            }
        }

        private void InitAsyncCall()
        {
            // The in-progress status is set even when a retrieval is already running and no new
            // one is started.
            UIContext.AddParameter(ContextKey.ConnectStatus.ToString(),
                                     ElleLix.AlarmGrid.Common.Constants.ConnectStatus.InProgress.ToString());
            m_AlarmStatusManager.SetInprogressInfo();
            // isRetrieve allows only one SQL retrieval at a time; a second call while one runs
            // starts nothing.
            if (!isRetrieve)
            {
                isRetrieve = true;
                staAlarmStatusBar.BtnRequery.Enabled = false;
                AlarmListDelegate sqldataSetDelegate = GetSQLDataSet;
                AsyncCallback alarmListCallback = new AsyncCallback(
                    AlarmListCallback);

                // A fresh backup table is created before BeginInvoke, so the worker fills a new
                // table rather than the one on display.
                m_backupTable = ColumnsManager.InitAlarmTable();

                try
                {
                    IAsyncResult ar = sqldataSetDelegate.BeginInvoke(
                   this.sqlAlarmProvider,
                   CreateDBQueryScript(), m_backupTable,
                   alarmListCallback, sqldataSetDelegate);

                    //Need to keep track of the Async result.
                    contextMenu.SetAsyncResult(ar);
                }
                catch (Exception ex)
                {
                    MessageUtil.LogErrorMessage("InitAsyncCall(): " + ex.Message);
                }
            }

            // Runs whether or not a new retrieval was started.
            CheckReferenceInHistoricalMode();
        }

        /// <summary>
        /// REST does not return block names.
        /// Therefore there is no need to support reference alarms in hitorical mode with RReference and URReference agregates
        /// To support that historical query has to be executed for each block name used in reference definition
        /// </summary>
        private void CheckReferenceInHistoricalMode()
        {
                Filter opFilter = this.QueryFilters.GetAllQueries().GetFilterByName(this.FavoritesName);
                
                // Without a matching favourite query, the default filter decides whether
                // references are subscribed.
                if (opFilter == null)
                    opFilter = this.QueryFilters.DefaultFilter;
                if (opFilter.IsRelativeReference())
                {
                    //not make a copy of the Filter. Otherwsie loss the information that the Favoritefilter is Default
                    StartSubscribeReference();
                }
        }
        #endregion

    }
}
