/*
 * Builds the query text and manages the data providers that fill the alarm grid, in one of two
 * modes. In historical mode, StartRequery recreates and configures the SQL provider through
 * SetConnectionParameter, then fetches over REST or through an asynchronous SQL call;
 * CreateDBQueryScript assembles the SQL or OData-style select from the time range, the favorite
 * and historical filters, the client mode, the priority bounds and the sort order. In distributed
 * (live) mode, CreateDataProvider either subscribes the COM alarm manager provider with
 * SubscribeAlarms or updates its existing subscription with UpdateAlarmQuery, then sets the
 * runtime filter and the sort order. The provider's completion events come back on another thread
 * and are marshalled to the grid's UI thread with Invoke. The methods share alarmProvider,
 * sqlAlarmProvider, isAlarmProviderSubscribed, the priority bounds m_nFromPriority and
 * m_nToPriority, and the statistics counters that each new subscription resets.
 */
using ElleLix.AlarmGrid.Common.Action;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.RuntimeBehavior.Parser;
using ElleLix.AlarmGrid.UI.Classic;
using ElleLix.AlarmGrid.UI.Classic.Menu;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.GridManager.AckDialogManager;
using ElleLix.AlarmGrid.UI.Grid.GridManager.AdHocHistorizationManager;
using ElleLix.AlarmGrid.UI.Grid.GridManager.ShowDetailsManager;
using ElleLix.AlarmGrid.UI.Shared.Configuration;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ArchestrA.Runtime;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using static ElleLix.AlarmGrid.UI.Grid.GridManager.AdvancedFilterManager;
using Log = ElleLix.AlarmGrid.Common.Log.Logger;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient :
        System.Windows.Forms.UserControl,
        INotifyPropertyChanged,
        IWellKnownClientControl,
        IRuntimeEvents,
        IExpressionDataChangeCallback,
        IUndoRedo
    {
        #region Private Method        
        /// <summary>
        /// Function to create the DB Query script
        /// </summary>
        /// <returns>string query script</returns>
        private string CreateDBQueryScript()
        {
            string query;
            // The OData variant is used only when both REST querying and the SQL interface are
            // enabled. It changes the base table, renames the time column to Eventtime, swaps the
            // Class test for IsAlarm, and rewrites the historical filter into OData column names.
            bool isODataEnabled = this.IsQueryOverREST() && this.IsSQLInteraceEnabled();
            if (isODataEnabled)
            {
                query = "select * from Events";
            }
            else
            {
                query = "select * from v_NewAlarmEventHistoryInternal";
            }
            DateTime EndTime;
            // These local TimeSelector dates are only defaults; each branch below either replaces
            // them or converts them to UTC.
            Util.GetCultureDate(TimeSelector.EndDate, out EndTime);

            DateTime StartTime;
            Util.GetCultureDate(TimeSelector.StartDate, out StartTime);

            // update filter time if filter range has a dynamic time range or continuous update filter time
            if (((int)aaTimeRangeEnumeration.aaTR_Last30Min == m_TimeRangePicker.TimeDuration)
                || ((int)aaTimeRangeEnumeration.aaTR_Last1Hour == m_TimeRangePicker.TimeDuration)
                || ((int)aaTimeRangeEnumeration.aaTR_Last4Hours == m_TimeRangePicker.TimeDuration)
                || ((int)aaTimeRangeEnumeration.aaTR_Last1Day == m_TimeRangePicker.TimeDuration)
                || ((int)aaTimeRangeEnumeration.aaTR_LastSysTimeRange == m_TimeRangePicker.TimeDuration))
            {
                // For the relative ranges (last 30 minutes, 1 hour, 4 hours, 1 day, or the system
                // range), setting the same duration again recomputes start and end relative to
                // now, so each requery slides the window forward. This branch converts the dates
                // to UTC even in the OData case.
                m_TimeRangePicker.SetDuration(m_TimeRangePicker.TimeDuration);
                Util.GetCultureDate(m_TimeRangePicker.EndDate, out EndTime);
                Util.GetCultureDate(m_TimeRangePicker.StartDate, out StartTime);

                // Convert start time and end time to UTC time
                EndTime = TimeFormatManager.GetUTCTimeFromLocal(EndTime);
                StartTime = TimeFormatManager.GetUTCTimeFromLocal(StartTime);

            }
            else if (UpdateToCurrentTime == true)
            {
                // The window ends at the current UTC time and starts DurationMS earlier. For
                // example, a DurationMS of 3600000 with a current time of 12:00:00 gives a start
                // of 11:00:00. In the OData case the TimeSelector dates are kept unchanged.
                if (!isODataEnabled)
                {
                    EndTime = DateUtil.GetUTCCurrentTime();
                    StartTime = EndTime.AddMilliseconds(-1 * TimeSelector.DurationMS);
                }
            }
            else
            {
                // For a fixed range, only the SQL path converts the local dates to UTC; the OData
                // path keeps them as local values.
                if (!isODataEnabled)
                {
                    EndTime = TimeFormatManager.GetUTCTimeFromLocal(EndTime);
                    StartTime = TimeFormatManager.GetUTCTimeFromLocal(StartTime);
                }
            }                                               
            if (this.QueryFilters.DefaultFilter != null && this.QueryFilters.FavoriteFilters.GetDefaultFilter() != null)
            {
                // Copies the current default criteria into the favorites' default entry, so the
                // lookup by FavoritesName below sees the same criteria when it picks that entry.
                this.QueryFilters.FavoriteFilters.GetDefaultFilter().FilterCriteria = this.QueryFilters.DefaultFilter.FilterCriteria;
            }

            Filter filter = this.QueryFilters.GetAllFilters().GetFilterByName(this.FavoritesName);

            // Falls back to the default filter when no filter carries FavoritesName; the code
            // after this assumes the result is not null.
            if (filter == null) filter = this.QueryFilters.DefaultFilter;
            filter.ReplaceSqlScript(this.m_ExpressionDataList);

            // Convert time filters to UTC
            string tempFavFilter = filter.FilterValue;
            // Local time literals that follow a time column are rewritten to UTC. Splitting on
            // single quotes leaves SQL text and quoted literals as alternating tokens; a token is
            // treated as a literal when the token before it names a time column or an operator.
            // For example, "TimeOAT > 'x'" splits into "TimeOAT > " and "x"; x is parsed,
            // converted and quoted again in yyyy-MM-dd HH:mm:ss form.
            if (tempFavFilter.Contains("TimeLCT") || tempFavFilter.Contains("TimeOAT") || tempFavFilter.Contains("TimeLCTOAT"))
            {
                string[] filterparams = tempFavFilter.Split(new[] { "'" }, StringSplitOptions.RemoveEmptyEntries);
                tempFavFilter = "";
                for (int i = 0; i < filterparams.Length; i++)
                {
                    if (i > 0 && (
                        filterparams[i - 1].Contains("TimeLCT")
                        || filterparams[i - 1].Contains("TimeOAT")
                        || filterparams[i - 1].Contains("TimeLCTOAT")))
                    {
                        // Convert.ToDateTime throws on a literal it cannot parse, and nothing in
                        // this method catches that exception, so it reaches the caller.
                        DateTime fromLocalTime = TimeFormatManager.GetUTCTimeFromLocal(Convert.ToDateTime(filterparams[i].Trim()));
                        filterparams[i] = fromLocalTime.ToString("yyyy-MM-dd HH:mm:ss");
                        tempFavFilter = tempFavFilter + "\'" + filterparams[i] + "\'";
                    }
                    else
                    {
                        // Literals after =, < , > or Like get their quotes back. Any other token
                        // is appended unquoted, because splitting on quotes removed them.
                        if (i > 0 && (
                            filterparams[i - 1].Contains("=")
                            || filterparams[i - 1].Contains("<")
                            || filterparams[i - 1].Contains(">")
                            || filterparams[i - 1].Contains("Like")))
                            tempFavFilter = tempFavFilter + "\'" + filterparams[i] + "\'";
                        else
                            tempFavFilter = tempFavFilter + filterparams[i];
                    }
                }
                // The converted text is written back into the filter object itself. From here on,
                // tempFavFilter only decides whether, and how, the time clause and the mode clause
                // are added.
                filter.FilterValue = tempFavFilter;
            }

            // if Time filter is not present add UTCTime filter manually
            if (!tempFavFilter.Contains("TimeLCT") &&
                !tempFavFilter.Contains("TimeOAT") &&
                !tempFavFilter.Contains("TimeLCTOAT") &&
                !tempFavFilter.Contains("UTCTime"))
            {
                // Added only when the favorite filter names no time column. With a start of
                // 10:00:00 and an end of 11:00:00 this yields UTCTime >= '... 10:00:00.000' And
                // UTCTime <= '... 11:00:00.999', so the whole end second is included. This is the
                // one place that adds the Where keyword in that case.
                string timeFilter = " UTCTime >= '" + StartTime.ToString("yyyyMMdd HH:mm:ss") + ".000'"
                                    + " And UTCTime <= '" + EndTime.ToString("yyyyMMdd HH:mm:ss") + ".999'";
                query = query + " Where " + timeFilter;
                if(isODataEnabled) query = query.Replace("UTCTime", "Eventtime");
            }

            string strMode = "";

            // ClientMode 4 keeps only events and ClientMode 3 keeps only non-events; any other
            // mode adds no class clause.
            if (this.ClientMode == 4)
                strMode = "LOWER(Class) = 'event'";
            else if (this.ClientMode == 3)
                strMode = "LOWER(Class) <> 'event'";

            strMode = strMode.Trim();

            if (!string.IsNullOrEmpty(strMode))
            {                
                // When the favorite filter names a time column, no Where clause has been added
                // yet, so the mode clause opens it; the OData form tests IsAlarm 0 for events and
                // 1 for alarms. Otherwise the time window already opened a Where clause, so the
                // mode clause is joined with "and".
                if (tempFavFilter.Contains("TimeLCT") || 
                    tempFavFilter.Contains("TimeOAT") ||
                    tempFavFilter.Contains("TimeLCTOAT") ||
                    tempFavFilter.Contains("UTCTime"))
                {
                    if (isODataEnabled)
                        strMode = (this.ClientMode == 4) ? "IsAlarm = 0" : "IsAlarm = 1";
                    query = query + " Where " + strMode;
                }
                else
                {
                    if (isODataEnabled)
                    {
                        if (this.ClientMode == 4)
                            query += " and  IsAlarm = 0 ";
                        else if (this.ClientMode == 3)
                            query += " and  IsAlarm = 1 ";
                    }
                    else
                    { 
                        query = query + " and " + strMode;
                    }
                }                                                
            }

            // start the work to combine the favorite filter script with the historical filter script
            Filter filter2 = this.GetHistoricalQuery();
            // Of the two filters, only the historical filter's text is actually appended to the
            // query; the favorite filter above only steers the time and mode clauses.
            filter2.ReplaceSqlScript(this.m_ExpressionDataList);

            if (filter2.FilterValue.Trim() != "")
            {
                string tempstr = "";

                //We are replacing the word Group in the favorite filter to N'Group' so that
                //we can pass language other than system language 
                if (sqlAlarmProvider != null && String.Compare(sqlAlarmProvider.DBName, "A2ALMDB", true) == 0)
                {
                    // Applies only when the SQL provider exists and its database name matches
                    // A2ALMDB case-insensitively. For example, [Group] = 'x' becomes [Group] =
                    // N'x'. This branch skips the OData rewriting.
                    tempstr = filter2.FilterValue.Trim().Replace("[Group] = ", "[Group] = N");
                }
                else
                {
                    if (isODataEnabled)
                    {
                        // The OData rewrite first pads commas with a space so they split into
                        // tokens of their own.
                        tempstr = filter2.FilterValue.Trim();
                        tempstr = tempstr.Replace(",", " ,");

                        // One leading "(" and one trailing ")" are removed independently. For
                        // example, "((A) and (B))" becomes "(A) and (B)", and the padding below
                        // turns that into "( A)  and ( B) ", so every column name stands alone
                        // between spaces.
                        if (tempstr.StartsWith("("))
                        {
                            tempstr = tempstr.Remove(0, 1);
                        }

                        if (tempstr.EndsWith(")"))
                        {
                            tempstr = tempstr.Remove(tempstr.Length - 1, 1);
                        }

                        if (tempstr.Contains("("))
                        {
                            tempstr = tempstr.Replace("(", "( ");
                        }

                        if (tempstr.EndsWith(")"))
                        {
                            tempstr = tempstr.Replace(")", ") ");
                        }
                                                
                        string[] splitStringArr = tempstr.Split(' ');

                        for (int i = 0; i < splitStringArr.Length; i++)
                        {
                            // Bracketed names lose their brackets so they can match the keys of
                            // Column.m_ODataColumnMap. For example, "[Priority]" becomes
                            // "Priority", which is then replaced if the map has that key; mapped
                            // values have any single quotes turned into spaces.
                            if (splitStringArr[i].StartsWith("["))
                            {
                                splitStringArr[i] = splitStringArr[i].Replace("[", "");
                                splitStringArr[i] = splitStringArr[i].Replace("]", "");
                            }

                            if (Column.m_ODataColumnMap.ContainsKey(splitStringArr[i]))
                            {
                                splitStringArr[i] = Column.m_ODataColumnMap[splitStringArr[i]].Replace("'", " ");
                            }
                        }

                        // Tokens are joined again with a single space after each one, so the
                        // result always ends in a space.
                        tempstr = String.Empty;
                        for (int i = 0; i < splitStringArr.Length; i++)
                        {
                            tempstr = tempstr + splitStringArr[i] + " ";
                        }
                    }
                    else
                    {
                        tempstr = filter2.FilterValue.Trim();
                    }
                }

                // The same UTC conversion of time literals as for the favorite filter, applied
                // here to the historical filter text.
                if (tempstr.Contains("TimeLCT") ||
                    tempstr.Contains("TimeOAT") ||
                    tempstr.Contains("TimeLCTOAT"))
                {
                    string[] filterparams = tempstr.Split(new[] { "'" }, StringSplitOptions.RemoveEmptyEntries);
                    tempstr = "";
                    for (int i = 0; i < filterparams.Length; i++)
                    {
                        if (i > 0 && (
                            filterparams[i - 1].Contains("TimeLCT")
                            || filterparams[i - 1].Contains("TimeOAT")
                            || filterparams[i - 1].Contains("TimeLCTOAT")))
                        {
                            DateTime fromLocalTime = TimeFormatManager.GetUTCTimeFromLocal(Convert.ToDateTime(filterparams[i].Trim()));
                            filterparams[i] = fromLocalTime.ToString("yyyy-MM-dd HH:mm:ss");
                            tempstr = tempstr + "\'" + filterparams[i] + "\'";
                        }
                        else
                        {
                            if (i > 0 && (
                                filterparams[i - 1].Contains("=")
                                || filterparams[i - 1].Contains("<")
                                || filterparams[i - 1].Contains(">")
                                || filterparams[i - 1].Contains("Like")))
                                tempstr = tempstr + "\'" + filterparams[i] + "\'";
                            else
                                tempstr = tempstr + filterparams[i];
                        }
                    }
                }

                // Without a time column, the historical text is joined with "and", relying on a
                // Where clause added earlier. With a time column, it opens the Where clause only
                // if the query has none yet.
                if (!tempstr.Contains("TimeLCT") &&
                    !tempstr.Contains("TimeOAT") &&
                    !tempstr.Contains("TimeLCTOAT") &&
                    !tempstr.Contains("UTCTime"))
                {
                    query = query + " and " + tempstr;
                }
                else
                {
                    if (query.Contains("Where"))
                    {
                        query = query + " and " + tempstr;
                    }
                    else
                    {
                        query = query + " Where " + tempstr;
                    }
                }
            }

            string sFind = "Provider = 'Galaxy'";
            int iPos = 0;
            // The step covers the two-character "( " prefix plus the match itself. For example, a
            // match at index 40 moves to 42 after the insert; the match is 19 characters long, so
            // iPos becomes 61, just past it, where the closing OR clause is inserted. Searching
            // resumes from there, so the same match is never expanded twice.
            int iLength = sFind.Length + 2;
            string sReplace = " OR Provider = 'Application Server' )";

            // add () to query with more than 1 condition for "Provider", this is used to add provider filter between other filters in the large query
            while ((iPos = query.IndexOf(sFind, iPos, StringComparison.OrdinalIgnoreCase)) != -1)
            {
                query = query.Insert(iPos, "( ");
                iPos += iLength;
                query = query.Insert(iPos, sReplace);
            }

            // check the priority From and To properties
            if (!filter2.FilterCriteria.Contains("Priority") &&
                !filter2.FilterScript.Contains("Priority") &&
                !filter2.FilterValue.Contains("Priority") &&
                !query.Contains("Priority"))
            {
                // Priority bounds are added only when no Priority term appears in the historical
                // filter or in the query. The default range of 1 to 999 adds nothing; a from-value
                // of 100 adds only " And (Priority >=100)".
                if (this.m_nFromPriority > 1)
                    query = query + " And (Priority >=" + m_nFromPriority + ")";

                if (this.m_nToPriority < 999)
                    query = query + " And (Priority <=" + m_nToPriority + ")";
            }

            string sortScript = this.SortingManager.GetSortScript(false);
            // The sort clause is appended for SQL only; a query sent over REST never gets an order
            // by.
            if (!IsQueryOverREST() && sortScript != "")
            {
                query = query + " order by " + sortScript;
            }

            return query;
        }

        /// <summary>
        /// Create DataProvider object for historical and Active mode
        /// </summary>
        private void CreateDataProvider(bool retainHiddenAlarms = true)
        {
            // Distributed mode builds and submits the live subscription query; historical mode
            // only makes sure a SQL provider exists and rebinds the grid.
            if (this.IsDistributeAlarm())
            {
                //Get query
                string query = this.GetQuery();
                query = ReplaceReferenceQuery(query);

                try
                {
                    // If this step throws, the failure is only logged and the query from
                    // ReplaceReferenceQuery is used as is.
                    query = UpdateLocalNodeForQuery(query);
                }
                catch (Exception ex)
                {
                    Log.GetLog().Trace("CreateDataProvider error while checking for HotBackup: " + ex.ToString());
                }

                // Derive the alarm data provider object
                if (alarmProvider == null)
                {
                    // The COM provider is created once and then reused by later calls; the query
                    // is traced only when the provider is created.
                    alarmProvider = new AlarmMgrDataProviderCOM.AlarmMgrDataProvider();
                    Log.GetLog().Trace("CreateDataProvider: Alarm Query = " + query);
                }

                // initiate a subscription
                if (!isAlarmProviderSubscribed)
                {
                    // The first call subscribes; if that fails, the method returns before the
                    // runtime filter and the sort order are set. Later calls update the existing
                    // subscription instead, and on failure they restore m_AlarmQuery from
                    // m_PreviousAlarmQuery but still go on to set the filter.
                    if (!SubscribeAlarms(query, m_nFromPriority, m_nToPriority, retainHiddenAlarms))
                        return;
                }
                else // update the alarm query is another provider is already subscribed so that datachange is not triggered twice
                {
                    //update the alarm query
                    if (!UpdateAlarmQuery(query, this.m_nFromPriority, this.m_nToPriority))
                    {
                        if (m_PreviousAlarmQuery != null)
                            m_AlarmQuery = m_PreviousAlarmQuery;
                        MessageUtil.LogTraceMessage(string.Format("Failed to update the AlarmQuery '{0}'. Retrieving the alarms from the alarm provider may not work as expected.", query));
                    }
                }

                //Set filter to AlarmManager dll
                string somequery = string.Empty;
                // The runtime query's criteria are resolved against the expression data separately
                // from the subscription query, and then passed to SFSetFilterA together with the
                // current culture's LCID.
                query = GetRuntimeQuery().FilterCriteria;

                somequery = query;
                somequery = ReferenceManager.ResolveRelativeReferences(somequery, this.m_ExpressionDataList);

                // Integrate admin/runtime filter after all other filters are processed
                Filter runtimeFilter = GetRuntimeFilter();
                if (runtimeFilter != null)
                {
                    // The runtime filter is ANDed last. For example, criteria A and runtime filter
                    // B give "(A" + AND_OPERATOR + "B)".
                    somequery = UpdateQuerywithAndingFilterRule(somequery, runtimeFilter.FilterCriteria);
                }

                alarmProvider.SFSetFilterA(somequery, CultureInfo.CurrentCulture.LCID);

                //GetSortOrderFromColumnsManager
                this.SortingManager.SortColumns();

            }
            else
            {
                // Derive the SQL data provider object
                if (sqlAlarmProvider == null)
                {
                    sqlAlarmProvider = new aaSQLDataProvider();
                }
            }

            if (!this.IsDistributeAlarm())
            {
                // StartDataBind and AfterDataBind bracket the DataSource assignment; this binding
                // happens in historical mode only.
                ColumnsManager.StartDataBind();
                this.grdEAC.DataSource = bindingSource1;
                ColumnsManager.AfterDataBind();
            }
        }
        
        /// <summary>
        /// Get the real query should be use.
        /// if there is a converted query for current query filter. use converted query first
        /// </summary>
        /// <returns>query</returns>
        private string GetQuery()
        {
            // A converted query takes priority. When there is none, the raw m_AlarmQuery is
            // returned unchanged; in distributed mode a valid raw query is also converted and
            // saved into the default filter's criteria, as a side effect, for later use.
            string query = this.GetConvertQuery();

            if (query.Trim() == "")
            {
                query = m_AlarmQuery;

                //convert the query if there is no converted query
                QueryFilterConverter queryParser = new QueryFilterConverter(this.ColumnsManager.GetColumnList());

                if ((IsDistributeAlarm() == true)
                    && (queryParser.ValidateQueries(m_AlarmQuery) == true))
                {
                    QueryFilters.DefaultFilter.FilterCriteria = queryParser.ConvertQuery(m_AlarmQuery).GetScriptForSave();
                }
            }
            return query;
        }
        
        /// <summary>
        /// Invalid configuration shows design-time data and stops. In distributed mode, timer2 is
        /// enabled; empty criteria always resubscribe and notify, while given criteria trigger
        /// CreateDataProvider only when they differ, by ordinal comparison, from
        /// AlarmQuery_Internal. Historical mode stops timer1 and then starts a fresh fetch.
        /// </summary>
        internal void StartRequery(string queryfilterCriteria = "")
        {
            if (!ValidateConfigData())
            {
                MessageUtil.LogTraceMessage("Invalid config data.");
                ColumnsManager.BindDesignTimeData();
                ColumnsManager.BindColumns();
                return;
            }
            else
            {
                MessageUtil.LogTraceMessage("Valid config data.");
            }

            if (IsDistributeAlarm())
            {
                timer2.Enabled = true;
                string subscribedQuery = string.Empty;
                if (string.IsNullOrEmpty(queryfilterCriteria))
                {
                    CreateDataProvider(true);
                    NotifyChange(true);
                }
                else
                {//GetAlarmProvider subscription
                    subscribedQuery = queryfilterCriteria;
                    if (!String.Equals(this.AlarmQuery_Internal, subscribedQuery))
                    {
                        this.CreateDataProvider(true);
                    }
                }
            }
            else
            {
                if (timer1 != null && timer1.Enabled)
                {
                    timer1.Enabled = false;
                }

                if ((IsDistributeAlarm() && alarmProvider == null) || (!IsDistributeAlarm() && sqlAlarmProvider == null))
                {
                    // Toggling between live and historical mode destroys only alarmProvider. 
                    // The check above is to capture this condition and create the dataprovider only when needed
                    CreateDataProvider(true);
                }

                if (IsDistributeAlarm())
                {
                    requestType = RequestType.ActiveAlarm;                                     
                    timer1.Enabled = true;
                }
                else
                {
                    // Old rows are cleared and the columns are rebound before a new historical
                    // fetch starts.
                    m_AlarmControlGrid.ClearCurrentData();
                    grdEAC.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Horizontal;
                    m_AlarmControlGrid.ColumnsManager.BindColumns();		

                    // The connection settings are applied before bConnect is checked; this call
                    // also disposes and rebuilds the SQL provider.
                    SetConnectionParameter();

                    if (bConnect == true)
                    {
                        // REST is used only when REST is enabled and the SQL interface is
                        // disabled. When both are enabled, the OData-form query from
                        // CreateDBQueryScript goes through the asynchronous SQL call instead.
                        if (IsQueryOverREST() && !IsSQLInteraceEnabled())
                        {
                            Logger.LogTrace("Retriving data from OData");
                            GetAlarmsEventsDataUsingRestClient();
                        }
                        else
                        {
                            Logger.LogTrace("Retriving data from SQL");
                            InitAsyncCall();
                        }
                    }
                    else
                    {
                        MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnectionWindowsIntergation"));
                        m_ColumnsManager.BindColumns();
                    }

                }
            }
        }

        // Merges 2 queries as Anding Rule Query
        /// <summary>
        /// Query passed as AND rule for filter passed
        /// </summary>
        /// <param name="query"> query passed as And </param>
        /// <param name="filter"> filter to be ANDED</param>
        /// <returns>and of Query and Filter</returns>
        private string UpdateQuerywithAndingFilterRule(string query, string filter)
        {
            string params_query = query;
            // Wraps both parts in a single pair of parentheses without looking at their content.
            // For example, "A" and "B" give "(A" + AND_OPERATOR + "B)".
            params_query = "(" + query + AND_OPERATOR + filter + ")";
            return params_query;
        }

        // Merges 2 queries as Anding Rule Query
        /// <summary>
        /// Query passed as AND rule for filter passed
        /// </summary>
        /// <param name="query"> query passed as And </param>
        /// <param name="filter"> filter to be ANDED</param>
        /// <returns>and of query and filter by avoiding redundant grouping</returns>
        private string BuildQueryFilterString(string query, string filter)
        {
            string queryAndFilter = string.Empty;
            try
            {
                //Check whether query contains perenthesis,
                //if yes then check whether complete string is within perenthesis
                //if yes then extract string within perenthesis or else continue with the steps below
                int index = query.IndexOf('(');
                // A query that starts with "(" and ends with ")" loses that one outer pair, taking
                // the characters from index 1 for Length-2 characters. For example, "(A)" becomes
                // "A".
                if (index == 0 && query.EndsWith(")"))
                {
                    query = query.Substring(index + 1, query.Length - 2);
                }

                if (!string.IsNullOrEmpty(query))
                {
                    //Now check whether query syntax if not enclosed in perenthesis or else enclose
                    if (query.IndexOf('(') == -1)
                    {
                        queryAndFilter = "(" + query + AND_OPERATOR + filter + ")";
                    }
                    else
                    {
                        queryAndFilter = "(" + "(" + query + ")" + AND_OPERATOR + filter + ")";
                    }

                }
                else
                {
                    queryAndFilter = filter;
                }

                return queryAndFilter;

            }
            catch (Exception ex)
            {
                // A null query makes IndexOf throw; the exception is logged as a warning and an
                // empty string is returned instead.
                Logger.LogWarning(string.Format("Exception from BuildQueryFilterString() : {0}", ex.Message));
                return string.Empty;
            }
        }

        internal void SetConnectionParameter()
        {
            // A value of 0 or less, including the -1 that GetQueryTimeoutPeriod returns when the
            // registry gives nothing usable, falls back to QUERY_TIMEOUT.
            int connectionTimeOut = GetQueryTimeoutPeriod();
            bool isODataEnabled = this.IsQueryOverREST() && this.IsSQLInteraceEnabled();

            // If unable to retrive the value from the registry, default to this.QUERY_TIMEOUT 
            if (!(connectionTimeOut > 0))
            {
                connectionTimeOut = QUERY_TIMEOUT;
            }

            // The old provider is disposed and cleared so that CreateDataProvider builds a new one
            // in the historical path before its properties are set.
            if (sqlAlarmProvider != null)
            { 
                ((IDisposable)sqlAlarmProvider).Dispose();
                sqlAlarmProvider = null;
            }

            CreateDataProvider(true);

            // Each branch uses ConnectedServer for a partner historian node and the database's own
            // server otherwise, and the OData case uses the Runtime database. Authentication
            // strings are compared case-insensitively: "Windows Integrated" uses integrated
            // security, "Windows Account" adds impersonation with m_Domain and the database
            // credentials, and any other value uses a SQL login.
            if (bConnect == true)
            {
                sqlAlarmProvider.LoginTimeout = connectionTimeOut;
                sqlAlarmProvider.QueryTimeout = connectionTimeOut;
                if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner)
                    sqlAlarmProvider.ServerName = this.ConnectedServer;
                else
                    sqlAlarmProvider.ServerName = this.Database.ServerName;
                if (isODataEnabled)
                    sqlAlarmProvider.DBName = "Runtime";
                else
                    sqlAlarmProvider.DBName = this.Database.Name;

                if (String.Compare(this.Database.Authentication, "Windows Integrated", true) == 0)
                {
                    sqlAlarmProvider.IntegratedSecurity = true;
                }
                else if (String.Compare(this.Database.Authentication, "Windows Account", true) == 0)
                {
                    sqlAlarmProvider.IntegratedSecurity = true;
                    sqlAlarmProvider.ImpersonateDomainName = m_Domain;
                    sqlAlarmProvider.ImpersonateUserName = this.Database.UserID;
                    sqlAlarmProvider.ImpersonatePassword = this.Database.Password;
                }
                else
                {
                    sqlAlarmProvider.IntegratedSecurity = false;
                    sqlAlarmProvider.UserName = this.Database.UserID;
                    sqlAlarmProvider.Password = this.Database.Password;
                }
            }
            else
            {
                // When bConnect is false, the same server and database settings are applied, but
                // with SQL authentication and empty credentials.
                sqlAlarmProvider.LoginTimeout = connectionTimeOut;
                sqlAlarmProvider.QueryTimeout = connectionTimeOut;
                if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner)
                    sqlAlarmProvider.ServerName = this.ConnectedServer;
                else
                    sqlAlarmProvider.ServerName = this.Database.ServerName;
                if (isODataEnabled)
                    sqlAlarmProvider.DBName = "Runtime";
                else
                    sqlAlarmProvider.DBName = this.Database.Name;
                sqlAlarmProvider.IntegratedSecurity = false;
                sqlAlarmProvider.UserName = "";
                sqlAlarmProvider.Password = "";
            }
        }
        /// <summary>
        /// Validates the filter and notify the callback if it is valid
        /// </summary>
        /// <param name="selectedfilter">Selected filter from the configuration wizard</param>
        /// <param name="applyFilterOnly">Flag to determine whether the alarm query needs to be updated</param>
        internal void ValidateAndApplyFilter(Filter selectedfilter, bool applyFilterOnly)
        {
            // A null filter is ignored. At runtime in distributed mode, a full apply validates the
            // filter first and changes nothing if validation fails; otherwise it moves the
            // selection flag to the new filter, hides frozen columns and reapplies the favorite
            // query with the full 1 to 999 priority range.
            if (selectedfilter != null)
            {
                if (m_AlarmControlGrid.IsDistributeAlarm() && !m_AlarmControlGrid.DesignTimeMode && !applyFilterOnly)
                {
                    QueryFilterConverter queryParser = new QueryFilterConverter(m_AlarmControlGrid.ColumnsManager.GetColumnList(),m_AlarmControlGrid,true);
                    if (!queryParser.ValidateFilter(selectedfilter))
                    {
                        m_AlarmControlGrid.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                        return ;
                    }
                    m_AlarmControlGrid.m_FavoritesName = selectedfilter.FilterName;
                    m_AlarmControlGrid.QueryFilters.RunFilterName = selectedfilter.DisplayName;
                    Filter preFilter = m_AlarmControlGrid.QueryFilters.GetSelectedQuery();
                    if (preFilter != null)
                        preFilter.IsSelected = false;
                    selectedfilter.IsSelected = true;

                    // Hide the freeze columns on applying favorites query.
                    m_AlarmControlGrid.UIContext.AddParameter(ContextKey.IsFreeze.ToString(), false);
                    const Int32 ClientMinPriority = 1;
                    const Int32 ClientMaxPriority = 999;

                    m_AlarmControlGrid.ApplyFavouriteQueryFilter(queryParser, ClientMinPriority, ClientMaxPriority);
                }
                else
                {
                    // Outside a full runtime apply, applyFilterOnly only records the name so the
                    // wizard keeps its highlight. Otherwise the selection is switched only when
                    // the name differs case-insensitively, and no requery is started here.
                    if (applyFilterOnly)
                    {
                        //To retain the highlight property for the selected filter in config wizard
                        m_AlarmControlGrid.FavoritesFilterName = selectedfilter.FilterName;                        
                    }
                    else
                    {
                        if (!String.Equals(m_AlarmControlGrid.m_FavoritesName, selectedfilter.FilterName, StringComparison.OrdinalIgnoreCase))
                        {
                            Filter preFilter = m_AlarmControlGrid.QueryFilters.GetSelectedQuery();
                            if (preFilter != null)
                                preFilter.IsSelected = false;

                            m_AlarmControlGrid.m_FavoritesName = selectedfilter.FilterName;
                            m_AlarmControlGrid.QueryFilters.RunFilterName = selectedfilter.DisplayName;
                            selectedfilter.IsSelected = true;
                        }
                    }

                }
            }
        }

        protected int GetQueryTimeoutPeriod()
        {
            // -1 means no usable value: the key is missing, the value is missing, or any exception
            // was thrown, including the unboxing cast failing when the stored value is not a
            // 32-bit integer.
            int timeOut = -1;
            try
            {
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galleto\AlarmDBView\Database");
                if (regkey != null)
                {
                    Object regkeyValue = regkey.GetValue("FetchTimeOut");
                    regkey.Close();
                    if (regkeyValue != null)
                    {
                        timeOut = (Int32)regkeyValue;
                    }
                }
            }
            catch
            {
                timeOut = -1;
            }

            return timeOut;
        }

        protected int GetAlarmScanPeriod()
        {
            // If unable to retrive the value from the registry, default is to 1000.
            int scanPeriod = 1000;
            try
            {
                // Values below 50 ms are raised to 50 and logged, so a stored 20 gives 50; a
                // missing key or value keeps 1000. A SystemException, such as a failed cast, is
                // logged and also keeps the current value.
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galleto\AlarmClient");
                if (regkey != null)
                {
                    Object regkeyValue = regkey.GetValue("AlarmScanPeriod");
                    regkey.Close();

                    if (regkeyValue != null)
                    {
                        scanPeriod = (int)regkeyValue;

                        // Low poll rates will have high cpu load. 
                        // Min value accepted is 50.
                        if (scanPeriod < 50)
                        {
                            MessageUtil.LogInfoMessage(string.Format("Registry key AlarmScanPeriod is set to: {0}ms. Resetting the value to " +
                                "minimum limit 50ms. Low scan rates may cause increased CPU load.", scanPeriod));
                            scanPeriod = 50;
                        }
                        else
                        {
                            MessageUtil.LogInfoMessage(string.Format("Registry key AlarmScanPeriod is set to: {0}ms", scanPeriod));
                        }
                    }
                }
            }
            catch (System.SystemException ex)
            {
                MessageUtil.LogInfoMessage(string.Format("Error reading registry key AlarmScanPeriod: {0}", ex.Message));
            }
            return scanPeriod;
        }

        internal AlarmMgrDataProviderCOM.AlarmMgrDataProvider GetDataProvider()
        {
            // The provider is created lazily through CreateDataProvider. That method creates
            // alarmProvider only in distributed mode, so this call can still return null in
            // historical mode.
            if (alarmProvider == null)
            {
                CreateDataProvider(true);
            }
            return alarmProvider;
        }


        #region Subscribe and UpdateAlarmQuery
        // Subscribe the alarm and catpure the alarm
        //distribution mode, this function will be called whenever in Startrequery

        private bool SubscribeAlarms(string alarmQuery, int fromPriority, int toPriority, bool retainHiddenAlarms = true)
        {
            // stop updating the EAC if car references are invalid
            if (ReferenceManager.IsStringContainRef(alarmQuery) ||
                (!string.IsNullOrEmpty(m_SubscribeAlarmQuery) && ReferenceManager.IsStringContainRef(m_SubscribeAlarmQuery)
                && alarmQuery.Contains("nodata")))
            {
                // Submission is refused when the query still contains unresolved references, or
                // when the previously subscribed query had them and the new query contains
                // "nodata". Refusal returns false before any counter is reset.
                string logmessage = string.Format("Alarm Query contains un resolved references. Ignore submitting Alarm Query: {0}", alarmQuery);
                MessageUtil.LogTraceMessage(logmessage);
                return false;
            }

           // Commas are replaced by spaces before the query is passed to the provider.
           alarmQuery = alarmQuery.Replace(",", " ");
            
            AlarmMgrDataProviderCOM.eQueryType queryType;

            // ClientMode 2 subscribes to events; every other mode subscribes to current alarms.
            if (this.ClientMode == 2)
            {
                queryType = AlarmMgrDataProviderCOM.eQueryType.ALM_EVENT_QUERY;
            }
            else
            {
                queryType = AlarmMgrDataProviderCOM.eQueryType.ALM_CURRENT_ALARMS_QUERY;
            }
            

            AlarmMgrDataProviderCOM.eSortFlags sortFlags = AlarmMgrDataProviderCOM.eSortFlags.ALM_SORT_ASC;

            AlarmMgrDataProviderCOM.eAlarmFilterState alarmFilterState = AlarmMgrDataProviderCOM.eAlarmFilterState.ALM_STATETYPE_FILTER_NONE;

            if (QueryFilters.IsShelveFilter(this.m_FavoritesName))
            {
                alarmFilterState = AlarmMgrDataProviderCOM.eAlarmFilterState.ALM_STATETYPE_FILTER_SHELVED;
            }

            // The shelved state filter is used when the favorite filter is a shelve filter, so the
            // provider returns shelved alarms for it.
            bool m_bSubscribed = alarmProvider.SubscribeAlarm(0, "EAC", alarmQuery, (short)fromPriority,
                (short)toPriority, queryType, sortFlags,
                alarmFilterState, retainHiddenAlarms);

            // True only when the subscription succeeded and was made with the shelved state
            // filter.
            this.isAlarmProviderSubscribedForShelvedAlarms = m_bSubscribed && ((alarmFilterState == AlarmMgrDataProviderCOM.eAlarmFilterState.ALM_STATETYPE_FILTER_SHELVED) ? true : false);

            // The progress and statistics counters are reset whether or not the subscription
            // succeeded, as are the stored row selections.
            m_iPercentQuery = 0;

            m_ackAlarms = 0;

            m_unackAlarms = 0;

            m_unackRtnAlarms = 0;

            m_activeAlarms = 0;

            m_hiddenAlarmFilters = 0;

            m_hiddenAlarms = 0;

            m_totalAlarms = 0;

            m_actualQueryAlarms = 0;

            m_newAlarms = 0;

            if (m_previousSelectedRows != null)
            {
                m_previousSelectedRows.Clear();
            }

            if (m_apiSelectedRows != null)
            {
                m_apiSelectedRows.Clear();
            }

            // The completion handlers are attached only on the first successful subscription.
            // isAlarmProviderSubscribed keeps them from being attached twice and makes
            // CreateDataProvider use UpdateAlarmQuery from then on.
            if (!isAlarmProviderSubscribed && m_bSubscribed)
            {
                this.alarmProvider.GetActiveAlarmsCompleted += new AlarmMgrDataProviderCOM.GetActiveAlarmsCompletedEventHandler(alarmProvider_GetActiveAlarmsCompleted);
                this.alarmProvider.GetAlarmChangesCompleted += new AlarmMgrDataProviderCOM.GetAlarmChangesCompletedEventHandler(alarmProvider_GetAlarmChangesCompleted);
                this.isAlarmProviderSubscribed = true;
            }

            if (!m_bSubscribed)
            {
                MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("Subscribe_Alarm_Error"));
            }
            return m_bSubscribed;
        }

        private bool UpdateAlarmQuery(string query, int mNFromPriority, int mNToPriority)
        {
            // Uses the same query-type and shelved-state rules as SubscribeAlarms, but it does no
            // reference check, no comma replacement and no counter reset.
            AlarmMgrDataProviderCOM.eQueryType queryType = (ClientMode == 2) ? AlarmMgrDataProviderCOM.eQueryType.ALM_EVENT_QUERY : AlarmMgrDataProviderCOM.eQueryType.ALM_CURRENT_ALARMS_QUERY;
            AlarmMgrDataProviderCOM.eAlarmFilterState alarmFilterState = AlarmMgrDataProviderCOM.eAlarmFilterState.ALM_STATETYPE_FILTER_NONE;
            if (QueryFilters.IsShelveFilter(this.m_FavoritesName))
            {
                alarmFilterState = AlarmMgrDataProviderCOM.eAlarmFilterState.ALM_STATETYPE_FILTER_SHELVED;
            }
            return alarmProvider.UpdateAlarmQuery(query, (short)mNFromPriority, (short)mNToPriority, queryType, AlarmMgrDataProviderCOM.eSortFlags.ALM_SORT_ASC, alarmFilterState);
        }
        #endregion
        #region Get current Alarm changes
        // This function is called in distribution mode whenever first  GetAlarmProvider is called 
        // after subscription, or when IterateFromCycle or SFForceIteration is called
        private void alarmProvider_GetAlarmChangesCompleted(object sender, AlarmMgrDataProviderCOM.GetAlarmChangesCompletedEventArgs e)
        {
            // A pending close consumes exactly one callback and clears the flag, so later
            // callbacks are processed again.
            if (isClosing)
            {
                isClosing = false;
                return;
            }

            try
            {
                if (grdEAC.Created) // Can't close control within the UI thread
                {
                    AlarmClient.WatcherChangedEventHandler ChangedEvent = new AlarmClient.WatcherChangedEventHandler(OnAlarmChanged);
                    // Invoke runs OnAlarmChanged synchronously on the grid's UI thread with the
                    // records, the completion percentage and the error; it is skipped while the
                    // grid's handle does not exist, and any exception is logged rather than
                    // rethrown.
                    this.grdEAC.Invoke(ChangedEvent, new object[] { e.almRec, e.percentQuery, e.Error });
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Trace(
                    string.Format("Exception in function alarmProvider_GetAlarmChangesCompleted: {0}",
                    ex.Message));
                Log.GetLog().Error(string.Format("Exception in function alarmProvider_GetAlarmChangesCompleted: {0}", ex.Message));
            }
        }
        #endregion
        #region Get all Alarm changes
        // This function is called in distribution mode when the subscription is happening
        // whenever first FetchAlarms/ GetAlarmProvider is called after subscription or when IterateFromCycle or SFForceIteration is called
        private void alarmProvider_GetActiveAlarmsCompleted(object sender, AlarmMgrDataProviderCOM.GetAlarmsCompletedEventArgs e)
        {
            if (isClosing)
            {
                isClosing = false;
                return;
            }

            try
            {
                if (grdEAC.Created) // Can't close control within the UI thread
                {
                    AlarmClient.WatcherChangedEventHandler2 ActiveCompleted = new AlarmClient.WatcherChangedEventHandler2(OnAlarmActive);
                    // Same pattern as the change callback, but OnAlarmActive receives only the
                    // records and the percentage.
                    this.grdEAC.Invoke(ActiveCompleted, new object[] { e.almRec, e.percentQuery });
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Trace(
                    string.Format("Exception in function alarmProvider_GetActiveAlarmsCompleted: {0}",
                    ex.Message));
                Log.GetLog().Error(string.Format("Exception in function alarmProvider_GetActiveAlarmsCompleted: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Update the statistics context with current percentQuery
        /// </summary>
        /// <param name="percentQuery">Return the percent of the alarm query was completed</param>
        private void UpdateStatPerc(int percentQuery)
        {
            // Publishing the percentage under the Statistics key of the UI context is how
            // statistics listeners see query progress.
            m_UIContext.AddParameter(ContextKey.Statistics.ToString(), percentQuery);
        }
        #endregion

        private void ScrollToNewAlarm(Alarm newAlarm)
        {
            if (newAlarm == null)
            {
                return;
            }
            if (!(this.grdEAC.Rows.Count > 0))
                return;
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow activeRow in grdEAC.Rows)
            {
                // Assumes every row's ListObject is a DataRowView; any other list object makes
                // this cast throw.
                DataRowView sourceRow = (DataRowView)activeRow.ListObject;

                string alarmid = sourceRow["AlarmID"].ToString();
                string activeStatebak = sourceRow["StateBak"].ToString();
                string activeTypebak = sourceRow["TypeBak"].ToString();

                // A row matches only when AlarmID, TypeBak and StateBak all equal the alarm's
                // values as strings; the first matching row is scrolled into view and the search
                // stops.
                if (alarmid.Equals(newAlarm.AlarmID) &&
                    activeTypebak.Equals(newAlarm.Type) &&
                    (activeStatebak.Equals(newAlarm.State)))
                {
                    // Scroll to the matching alarm once
                    grdEAC.ActiveRowScrollRegion.ScrollRowIntoView(activeRow);
                    return;
                }
            }
        }
        #endregion
    }
}
