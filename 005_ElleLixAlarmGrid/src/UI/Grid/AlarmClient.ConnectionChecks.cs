/*
 * Checks and prepares the connections that the alarm grid control needs to the historian's SQL
 * database and its history blocks, and turns the chosen query filter into a query string. Server
 * names are tried first with a SQL port from the INI file, then by a direct connection, and then
 * with a port found through the SQL port bridge. A port that works is written back to the INI
 * file. When the configured login cannot create the alarm views, the fallback accounts and then a
 * dialog are tried in turn. The async variants run under lockobj and return their results in a
 * result object instead of out parameters. The file also forwards grid events, checks acknowledge
 * and shelve credentials by sending window messages to the viewer, and loads the fourth sort
 * column.
 */
using ElleLix.Visualization.GraphicLibraryPublic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Event;
using ElleLix.AlarmGrid.Entity.Event.SearchCriteria;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.Common.Security;
using System.Xml;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.Detail;
using ElleLix.AlarmGrid.Data.Event;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.AlarmGrid.Common.Exceptions;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Data.Provider;
using ElleLix.AlarmGrid.Data.Event.EventSearch;
using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Data.Configuration;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using static ElleLix.AlarmGrid.UI.Grid.AlarmClient;
using System.Globalization;
using Infragistics.Win.UltraWinGrid;
using Database = ElleLix.AlarmGrid.UI.Grid.Properties.Database;
using ElleLix.Visualization.SQLPORT;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {
        #region Exposed method

        /// <summary>
        /// Hit test for a 17×17 pixel square in the bottom-right area of rect, inset one square
        /// width from the right edge.
        /// </summary>
        private bool InRightRect(Rectangle rect, Point point)
        {
            // Example: rect (0, 0, 100, 50) gives the square (66, 33, 17, 17), so x from 66 to 82
            // and y from 33 to 49 count as inside, because Rectangle.Contains excludes the right
            // and bottom edges.
            Rectangle smallRect = new Rectangle(rect.X + rect.Width - 34,
                rect.Y + rect.Height - 17, 17, 17);
            return smallRect.Contains(point);
        }

        #endregion Exposed method

        // override font changed to re render scroll buttons if font changes
        private void grdEAC_FontChanged(object sender, EventArgs e)
        {
            // Running the resize handler again lays out the scroll buttons for the new font size.
            AlarmControlGrid_Resize(sender, e);
        }

        /// <summary>
        /// Tests the history blocks database and returns false on failure, after showing the error
        /// message. It also returns false when the partner node has no recorded server yet.
        /// historianPartner is filled by NetworkUtil when the test runs, and is empty otherwise.
        /// </summary>
        internal Boolean CheckHistoryBlocksConnection(string domain, string server, string dbName, string userName,
            string password, SQLServerAuthenticationMode authenticationMode, out string historianPartner)
        {
            // Out parameters must be assigned on every path, including the early return below.
            historianPartner = string.Empty;
            // The requery button is a UI control, so it is disabled through Invoke when the caller
            // is on a worker thread. It is not enabled again in this method.
            if (this.InvokeRequired) this.Invoke((System.Delegate)new System.Action(() => { staAlarmStatusBar.BtnRequery.Enabled = false; }));
            else staAlarmStatusBar.BtnRequery.Enabled = false;
            MessageUtil.LogTraceMessage("prepare CheckHistoryBlocksConnection");
            // The partner node with no ConnectedServer yet is treated as not reachable. The
            // current Database.ServerName is recorded and the node is switched to Primary, so the
            // next check goes to the primary instead of probing the partner again.
            if (EACConfiguration.HistorianNode.Partner == this.HistorianServerNode)
            {
                if (string.IsNullOrEmpty(ConnectedServer))
                {
                    ConnectedServer = Database.ServerName; //update the actual historian node so control doesn't test server down all the time
                    HistorianServerNode = EACConfiguration.HistorianNode.Primary;
                    return false;//return false and go to thread waiting loop when test connection on down partner node
                }
            }
            // This is reached on the partner node only when ConnectedServer is already set,
            // because the empty case returned above. That server replaces the one passed in.
            if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner) server = this.ConnectedServer;           
            // Ret is false only after the message below has been shown, so callers need not report
            // the failure again.
            var Ret = NetworkUtil.CheckHistoryBlocksConnection(domain, server, dbName, userName, password, authenticationMode, out historianPartner);
            if (Ret == false)
            {
                // The error text names the server that was actually tested, which may be
                // ConnectedServer rather than the argument.
                string errorMsg = string.Format(EAC_Error.Error_HistoryBlocksConnection, server);
                RuntimeBehaviorManager.DisplayErrorMessage(errorMsg);
                return false;
            }
            MessageUtil.LogTraceMessage("after CheckSQLConnection");
            return Ret;
        }

        /// <summary>
        /// Builds the "server,port" form of a SQL Server name. The port is added only for a
        /// non-empty name and a positive port that differs from DEFAULT_SQLPORT.
        /// </summary>
        internal static string AppendPortToServer(string serverName, int portNumber)
        {
           // Examples: ("srv", 0) gives "srv", ("", 50000) gives "", and ("srv", 50000) gives
           // "srv,50000" as long as 50000 is not DEFAULT_SQLPORT.
           if((!string.IsNullOrEmpty(serverName))
             && (portNumber>0)
             && (portNumber != AlarmClient.DEFAULT_SQLPORT)) 
                return serverName + "," + portNumber;
           return serverName;
        }
       
       /// <summary>
       /// Looks up a port for server, from the INI file when useIni is true and from the SQL port
       /// bridge otherwise, and tests a connection with it. Returns true only when a positive port
       /// was found and the test succeeded. portNumber is returned even on failure, so callers can
       /// tell "no port" (0 or less) from "port found but connection failed".
       /// </summary>
       internal Boolean TestConnectionWithPort(string domain, string server, string dbName, string userName,
            string password, SQLServerAuthenticationMode authenticationMode, int connectionTimeOut, bool useIni, out int portNumber, out int errorCode)
        {

            // A new bridge is created for each call, so no port state is kept in this control
            // between calls.
            IGetSQLPort portBridge = new SQLPortBridge();
            errorCode = 0;
            // errorCode stays 0 when no port is found, because no connection test runs in that
            // case.
            portNumber = useIni ? portBridge.ReadPortFromINI(server) : portBridge.GetSQLPort(server);
            // A port of 0 or less skips the test and the method returns false.
            if (portNumber > 0)
            {
                string serverWithPort = AppendPortToServer(server, portNumber);
                MessageUtil.LogTraceMessage(String.Format("{0}: Test connection for {1}", this.Name, serverWithPort));
                // When the port equals DEFAULT_SQLPORT, serverWithPort is the bare name, so the
                // test then uses the default port.
                if (eacConfiguration.TestConnection(domain, serverWithPort, dbName, userName, password, authenticationMode, connectionTimeOut, out errorCode))
                {
                    // A port read from the INI file is already stored there. Only a port found by
                    // the bridge, and only once it has connected, is written back.
                    if (!useIni)
                    {
                        //Write SQLPORT only if not from ini file, AND Connection is Successful with this port.
                        portBridge.WritePortToINI(serverWithPort);
                    }
                    MessageUtil.LogTraceMessage(String.Format("{0}: Retry Database connection succeeded for {1}.", this.Name, serverWithPort));
                    return true;
                }
                else
                    MessageUtil.LogTraceMessage(String.Format("{0}: Retry Database connection failed with errorcode {1} for {2}.", this.Name, errorCode, serverWithPort));
            }
            // Reached when no port was found or the test with the port failed. errorCode then
            // holds the failure code, or 0.
            return false;
        }

        /// <summary>
        /// Finds a way to connect to server and returns it in serverWithPort, which is either the
        /// bare name or "name,port". An empty server returns false without any test.
        /// </summary>
        internal Boolean TestConnectionWithRetryOption(string domain, string server, string dbName, string userName,
            string password, SQLServerAuthenticationMode authenticationMode, out string serverWithPort)
        {
            // Starts as the input, so a caller that logs serverWithPort after a failure gets the
            // name that was tried.
            serverWithPort = server;
            if (string.IsNullOrEmpty(server))
            {
                return false;
            }

            // A comma means the caller already gave a port. Such a name skips the INI lookup, the
            // bridge retry and the INI update.
            bool isFullServerName = (!string.IsNullOrEmpty(server)) ? server.Contains(",") : false;

            bool sqlConnection = false;
            Int32 errorCode = 0;
            Int32 portNumber = 0;
            bool useIni = false;

            //Test connection with the port from the ini file first when no port is given.
            if (!isFullServerName)
            {
                // A connection timeout of 0 is passed through to TestConnection, here and in the
                // tests below.
                sqlConnection = TestConnectionWithPort(domain, server, dbName, userName, password, authenticationMode, 0, true, out portNumber, out errorCode);
                if (sqlConnection)
                {
                    serverWithPort = AppendPortToServer(server, portNumber);
                }
                else
                {
                    // If the INI had a port and the test with it failed with an error code of 0 or
                    // less, useIni is set. That skips the direct test below and the method returns
                    // false. A positive error code lets the direct test run.
                    if(portNumber>0)
                       useIni = (errorCode <= 0);
                }
            }

            // Runs when the INI step did not connect and did not set useIni. This covers full
            // names, a missing INI port, and INI failures with a positive error code.
            if (!sqlConnection && !useIni)
            {
                bool directConnection = false;
                serverWithPort = server;
                // directConnection records whether the bare name connected. Only that case updates
                // the INI file below. A success through the bridge retry does not.
                sqlConnection = directConnection = eacConfiguration.TestConnection(domain, server, dbName, userName, password, authenticationMode, 0, out errorCode);
                // For names without a port, the listed error codes lead to a retry with a port
                // from the bridge. Any other code leads to one more direct test.
                if (!sqlConnection)
                {
                    //Check for Connection Errors only for the case if full ServerName is not specified
                    if ((errorCode == 0x0005 || errorCode == ERROR_LOGON_FAILURE) && !isFullServerName)//Check for Administrator Privileges
                    {
                        //First try for sqlie, it should failed if service account doesn't have admin privileges
                        sqlConnection = TestConnectionWithPort(domain, server, dbName, userName, password, authenticationMode, 0, false, out portNumber, out errorCode);
                        if (sqlConnection)
                        {
                            serverWithPort = AppendPortToServer(server, portNumber);
                        }
                    }
                    else
                    {
                        // A second direct test of the same server, so a server that failed the
                        // first time can still connect here.
                        sqlConnection = directConnection = eacConfiguration.TestConnection(domain, server, dbName, userName, password, authenticationMode, 0, out errorCode);
                    }
                }
                // Writes the bare server name to the INI file after a direct success. This happens
                // only when the caller gave no port.
                if (directConnection && !isFullServerName) //Update sqlie in case of successful connection only if Full ServerName is not specified
                {
                    IGetSQLPort portBridge = new SQLPortBridge();
                    portBridge.WritePortToINI(server);
                }
            }

            return sqlConnection;
        }

        /// <summary>
        /// Connects, checks the database, and makes sure the alarm views exist, showing an error
        /// message on each failure path. Returns true only when both the connection and the view
        /// step succeed. If a fallback account was used, sqlMode, isDbExist and historianPartner
        /// come from that account's check.
        /// </summary>
        internal Boolean CheckSQLConnectionAndView(string domain, string server, string dbName, string userName,
            string password, SQLServerAuthenticationMode authenticationMode, out SQLMode sqlMode, out bool isDbExist, out bool isCreateViewSuccess, out string historianPartner, out string serverWithPort)
        {
            MessageUtil.LogTraceMessage(String.Format("{0}: Prepare CheckSQLConnectionAndView for {1}.", this.Name, server));
            isCreateViewSuccess = false;
            historianPartner = string.Empty;
            serverWithPort = string.Empty;

            // On a connection failure, sqlMode is set to Detailed and isDbExist to false, only so
            // that the out parameters are assigned.
            if (TestConnectionWithRetryOption(domain, server, dbName, userName, password, authenticationMode, out serverWithPort) == false)
            {
                MessageUtil.LogTraceMessage(String.Format("{0}: Database connection failed for {1}.", this.Name, serverWithPort));
                isDbExist = false;
                sqlMode = SQLMode.Detailed;
                return false;
            }
            // From here on the name that connected is used, which may include ",port".
            server = serverWithPort;
            MessageUtil.LogInfoMessage(String.Format("{0}: Database connection succeeded for {1}.", this.Name, server));
            // NetworkUtil fills sqlMode, isDbExist and historianPartner, and these decide which
            // error message is shown below.
            var Ret = NetworkUtil.CheckSQLConnection(domain, server, dbName, userName, password, authenticationMode, out sqlMode, out isDbExist, out historianPartner);
            MessageUtil.LogTraceMessage(String.Format("{0}: After CheckSQLConnectionAndView for {1}.", this.Name, server));

            // Each failure gets one message, chosen in order: Windows integrated login, then a
            // missing database, then the Error format mode, then a generic login failure that
            // names userName.
            if (!Ret)
            {
                if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                {
                    RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnectionWindowsIntergation"));
                }
                else if (!isDbExist)
                {
                    RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBNotExist", dbName));
                }
                else if (sqlMode == SQLMode.Error)
                {
                    //in this case, also need to create view, let DBA to remove these alarm view in Database
                    RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBFormat"));
                }
                else
                {
                    RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", userName));
                }
                return false;
            }

            #region Create view if view not exist
            // The grant script is the history script for the current SQL mode (detailed or
            // consolidated) plus the select-privilege script, joined by a single space.
            string grantInfo = "";
            if (sqlMode == SQLMode.Detailed) grantInfo = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryDetail");
            else grantInfo = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryConsolidate");
            grantInfo = grantInfo + " " + StringUtil.GetErrorMessage("SqlAddPrivilageSelect");
            try
            {
                MessageUtil.LogTraceMessage("prepare CreateInitView");
                // The configured login is tried first. The wwAdmin account, then the wwuser
                // account, then the dialog are tried only while each step before has failed.
                if (!NetworkUtil.CreateInitView(domain, server, dbName, userName, password, authenticationMode, grantInfo))
                {
                    MessageUtil.LogTraceMessage("after CreateInitView, return false");
                    // check it is really error when using wwAdmin (only when its password is set)
                    string adminPassword = FallbackAccountPassword("wwAdmin");
                    // An account with no password setting is not tried and shows no error. It is
                    // treated as failed, so the chain moves on to the next account.
                    bool IsSuccess = adminPassword != null && NetworkUtil.CheckSQLConnection(domain, server, dbName, "wwAdmin", adminPassword, SQLServerAuthenticationMode.SqlServerMode, out sqlMode, out isDbExist, out historianPartner);
                    if (!IsSuccess && adminPassword != null)
                    {
                        // check wwadmin failed
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", "wwAdmin"));
                    }
                    // This condition is true when the wwAdmin connection failed, or when it
                    // succeeded but the view creation with it failed. In both cases the chain
                    // moves on to wwuser.
                    if ((IsSuccess) && (!NetworkUtil.CreateInitView(domain, server, dbName, "wwAdmin", adminPassword, SQLServerAuthenticationMode.SqlServerMode, grantInfo)) || (!IsSuccess))
                    {
                        string userPassword = FallbackAccountPassword("wwuser");
                        IsSuccess = userPassword != null && NetworkUtil.CheckSQLConnection(domain, server, dbName, "wwuser", userPassword, SQLServerAuthenticationMode.SqlServerMode, out sqlMode, out isDbExist, out historianPartner);
                        if (!IsSuccess && userPassword != null)
                        {
                            RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", "wwuser"));
                        }
                        if ((IsSuccess) && (!NetworkUtil.CreateInitView(domain, server, dbName, "wwuser", userPassword, SQLServerAuthenticationMode.SqlServerMode, grantInfo)) || (!IsSuccess))
                        {
                            // As the last step, the user creates the views in a modal dialog using
                            // the original login. Cancelling or failing there returns false.
                            CreateAlarmDBViewForm createAlarmDBViewForm = new CreateAlarmDBViewForm(this);
                            createAlarmDBViewForm.SetData(authenticationMode.ToString(), domain, server, dbName, userName, password, sqlMode);
                            createAlarmDBViewForm.ShowDialog();
                            if (!createAlarmDBViewForm.IsSuccess)
                            {
                                isCreateViewSuccess = false;
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while creating the views is shown as its message and the
                // method returns false. It is not passed on to the caller.
                RuntimeBehaviorManager.DisplayErrorMessage(ex.Message);
                isCreateViewSuccess = false;
                return false;
            }
            #endregion
            // Reached when one of the logins or the dialog created the views.
            isCreateViewSuccess = true;
            return true;
        }

        /// <summary>
        /// Picks the filter to run, marks it selected, records its name as the last running filter
        /// and the favorites name, and returns its query. Returns an empty string when there are no
        /// QueryFilters, no usable filter, or an empty converted query.
        /// </summary>
        internal string GetConvertQuery()
        {
            if (this.QueryFilters != null)
            {
                Filter filter = null;
                Filter favoriteDefaultFilter = null;
                // When bFromQueryFav is set, the favorite named FavoritesName is preferred, and
                // the selected query is used only when no favorite has that name.
                if (false == bFromQueryFav)
                {
                    filter = this.QueryFilters.GetSelectedQuery();                   
                }
                else
                {
                    filter = this.QueryFilters.FavoriteFilters.GetFilterByName(this.FavoritesName);
                    if (filter == null)
                    {
                        filter = this.QueryFilters.GetSelectedQuery();
                    }
                }
                
                // Either filter falls back to DefaultFilter when nothing was found, so filter is
                // null here only if DefaultFilter is null too.
                favoriteDefaultFilter = this.QueryFilters.FavoriteFilters.GetDefaultFilter();
                filter = filter != null ? filter : this.QueryFilters.DefaultFilter;
                favoriteDefaultFilter = favoriteDefaultFilter != null ? favoriteDefaultFilter : this.QueryFilters.DefaultFilter;

                // An empty favorites list is given the chosen filter, so later name lookups have
                // at least one entry.
                if (this.QueryFilters.FavoriteFilters.Count == 0 && filter != null)
                {
                    this.QueryFilters.FavoriteFilters.Add(filter);
                }

                // In distributed alarm mode, a filter that the converter rejects is unselected and
                // replaced by the favorite named FavoritesName, or by the default favorite when
                // that name is empty. The replacement is not validated again.
                if (IsDistributeAlarm())
                {
                    QueryFilterConverter queryFilterConverter = new QueryFilterConverter(this.ColumnsManager.GetColumnList(), this, true);
                    if (filter == null || false == queryFilterConverter.ValidateFilter(filter))
                    {
                        if (filter != null) filter.IsSelected = false;
                        if (!string.IsNullOrEmpty(FavoritesName))
                        {
                            filter = this.QueryFilters.FavoriteFilters.GetFilterByName(FavoritesName);
                        }
                        else
                        {
                            filter = favoriteDefaultFilter;
                        }                       
                    }                           
                }

                // The chosen filter's name becomes both m_LastRunningFilterName and
                // m_FavoritesName. The lookup by FavoritesName below depends on this.
                if (filter != null)
                {
                    this.m_LastRunningFilterName = this.m_FavoritesName = filter.FilterName;
                    filter.IsSelected = true;
                }
                else
                {
                    // With no filter, DefaultFilter is marked selected and only the favorites name
                    // is updated. The method returns empty at this point when there is no default
                    // favorite either.
                    this.QueryFilters.DefaultFilter.IsSelected = true;
                    if (favoriteDefaultFilter != null) this.m_FavoritesName = favoriteDefaultFilter.FilterName;                 
                    else return String.Empty;
                }
                // In design mode the favorite lookup is skipped, and the filter chosen above is
                // converted as it is.
                if (!DesignTimeMode)
                {
                    // the filter can be get from Favorite View, so update default fav in the case when the fav name is "Default"
                    if (filter != null && favoriteDefaultFilter != null && String.Compare(this.FavoritesName, "Default", true) == 0)
                    {
                        this.QueryFilters.FavoriteFilters.GetDefaultFilter().FilterCriteria = this.QueryFilters.DefaultFilter.FilterCriteria;
                    }
                    // When a favorite with the current FavoritesName exists, its criteria are the
                    // ones converted. This includes the Default favorite, which was just updated
                    // from DefaultFilter.
                    Filter currentfilter = this.QueryFilters.FavoriteFilters.GetFilterByName(this.FavoritesName);
                    if (currentfilter != null)  filter = currentfilter; //get correct query for favorite name change                                                            
                }
                
                // ConvertFilter returns an empty string for a null filter, so the null-filter path
                // above still gives a string result.
                return ConvertFilter(filter);
            }
            return "";
        }

        private void grdEAC_LostFocus(object sender, System.EventArgs e)
        {
            // Raising the control's own event lets the code that hosts this control see the focus
            // changes of the inner grid.
            OnLostFocus(e);
        }

        /// <summary>
        /// Converts a filter with the current column list. A null filter, or a query that is empty
        /// or only whitespace, gives "".
        /// </summary>
        private string ConvertFilter(Filter currentfilter)
        {
            if (currentfilter != null)
            {
                QueryFilterConverter queryConvert = new QueryFilterConverter(this.ColumnsManager.GetColumnList(), this, true);
                string query = queryConvert.ConvertFilter(currentfilter);
                if (query.Trim() != String.Empty)
                    return query;
            }
            return "";
        }

        private void grdEAC_KeyUp(object sender, KeyEventArgs e)
        {
            // [HideAlarm],[ShelveAlarm],[Distributed AlarmDB], ignore other key event.
            if (IsDistributeAlarm())
            {
                // Only End and Home are handled. Each first calls SelectAlarmEntry with action 0
                // across all rows, then calls it with action 33 on the target row alone, and
                // scrolls that row into view.
                switch (e.KeyValue)
                {
                    case 0x23://key "End"
                        int rowCount = this.grdEAC.Rows.Count;
                        m_HideAlarmManager.SelectAlarmEntry(0, 0, rowCount);
                        short keyactions = 33;
                        // For End the target is the last row, index rowCount - 1. With 10 rows
                        // that is row 9.
                        m_HideAlarmManager.SelectAlarmEntry(keyactions, (rowCount - 1), (rowCount - 1));
                        grdEAC.ActiveRowScrollRegion.Scroll(RowScrollAction.LastRow);
                        break;
                    case 0x24://key "Home"
                        int count = this.grdEAC.Rows.Count;
                        m_HideAlarmManager.SelectAlarmEntry(0, 0, count);
                        short shortkeyactions = 33;
                        // For Home the target is row 0, and the grid scrolls to its first row.
                        m_HideAlarmManager.SelectAlarmEntry(shortkeyactions, 0, 0);
                        grdEAC.ActiveRowScrollRegion.Scroll(RowScrollAction.FirstRow);
                        break;
                }
            }
            // else default to send all Key Events.
            OnKeyUp(e);
        }

        private void grdEAC_KeyDown(object sender, KeyEventArgs e)
        {
            // Preview all Key Down events and pass along to runtime.
            OnKeyDown(e);
        }

        private void grdEAC_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        private void grdEAC_Enter(object sender, System.EventArgs e)
        {
            OnEnter(e);
        }

        private void grdEAC_Leave(object sender, System.EventArgs e)
        {
            OnLeave(e);
        }

        private void grdEAC_MouseEnter(object sender, System.EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void grdEAC_MouseLeave(object sender, System.EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void grdEAC_DoubleClick(object sender, System.EventArgs e)
        {
            OnDoubleClick(e);
        }

        /// <summary>
        /// Async version of the history blocks check. The result and any error message go into a
        /// HistoryBlocksDB object, with Error set to null on success. Unlike the synchronous
        /// version, the partner node with no ConnectedServer is not treated specially here.
        /// </summary>
        private HistoryBlocksDB CheckHistoryBlocksConnectionAsync(string domain, string server, string dbName, string userName, string password,
          SQLServerAuthenticationMode authenticationMode)
        {
            HistoryBlocksDB historyBlocksDB;
            // lockobj makes these checks run one at a time, and protects ConnectedServer and the
            // related fields against the async SQL check.
            lock (lockobj)
            {
                historyBlocksDB = new HistoryBlocksDB();
                historyBlocksDB.historianPartner = string.Empty;
                // Invoke blocks until the UI thread runs the action. A UI thread that is waiting
                // on lockobj at this point would deadlock with this thread.
                if (this.InvokeRequired) this.Invoke((System.Delegate)new System.Action(() => { staAlarmStatusBar.BtnRequery.Enabled = false; }));
                else staAlarmStatusBar.BtnRequery.Enabled = false;
                MessageUtil.LogTraceMessage("prepare CheckHistoryBlocksConnection");
                if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner)
                    server = ConnectedServer;
                // The partner name is written directly into the result object's field through the
                // out parameter.
                var Ret = NetworkUtil.CheckHistoryBlocksConnection(domain, server, dbName, userName, password, authenticationMode, out historyBlocksDB.historianPartner);
                if (Ret == false)
                {
                    string errorMsg = string.Format(EAC_Error.Error_HistoryBlocksConnection, server);
                    RuntimeBehaviorManager.DisplayErrorMessage(errorMsg);
                    // The message is stored as well as shown, so the caller can tell failure from
                    // success by a non-null Error.
                    historyBlocksDB.Error = errorMsg;
                    return historyBlocksDB;
                }
                MessageUtil.LogTraceMessage("after CheckHistoryBlocksConnection");
                historyBlocksDB.Error = null;
                return historyBlocksDB;
            }
        }

        /// <summary>
        /// Async version of the SQL connection and view check. It returns an SQLDB object instead
        /// of out parameters, uses ConnectedServer on the partner node, and skips view creation for
        /// the Runtime database. IsDbExist is false after any connection or login failure and true
        /// after the database check has passed.
        /// </summary>
        private SQLDB CheckSQLConnectionAndViewAsync(string domain, string server, string dbName, string userName,
            string password, SQLServerAuthenticationMode authenticationMode)
        {
            SQLDB sqlDB;
            // Serialized with the history blocks check through the same lockobj.
            lock (lockobj)
            {
                MessageUtil.LogTraceMessage(String.Format("{0}: Prepare CheckSQLConnectionAndViewAsync for {1}.", this.Name, server));
                sqlDB = new SQLDB();
                sqlDB.IsCreateViewSuccess = false;
                sqlDB.IsDbExist = false;
                String historianPartner = string.Empty;
                if (this.InvokeRequired) this.Invoke((System.Delegate)new System.Action(() => { staAlarmStatusBar.BtnRequery.Enabled = false; }));
                else staAlarmStatusBar.BtnRequery.Enabled = false;

                // if active node is secondary, will need to use the new primary node in order to create or grant permission in DB.
                if (this.HistorianServerNode == EACConfiguration.HistorianNode.Partner)                
                    server = ConnectedServer;            

                string serverWithPort = string.Empty;
                // On a connection failure no error message is shown here, unlike the login
                // failures below. The failure is only logged.
                if (TestConnectionWithRetryOption(domain, server, dbName, userName, password, authenticationMode, out serverWithPort) == false)
                {
                    MessageUtil.LogTraceMessage(String.Format("{0}: Database connection failed for {1}.", this.Name, serverWithPort));
                    sqlDB.IsCreateViewSuccess = false;
                    sqlDB.historianPartner = historianPartner;
                    sqlDB.IsDbExist = false;
                    return sqlDB;
                }
                server = serverWithPort;
                MessageUtil.LogInfoMessage(String.Format("{0}: Database connection succeeded for {1}.", this.Name, server));
                // sqlMode and IsDbExist are written directly into the result object's fields.
                var Ret = NetworkUtil.CheckSQLConnection(domain, server, dbName, userName, password, authenticationMode, out sqlDB.sqlMode, out sqlDB.IsDbExist, out historianPartner);
                MessageUtil.LogTraceMessage(String.Format("{0}: After CheckSQLConnectionAndViewAsync for {1}.", this.Name, server));

                if (!Ret)
                {
                    if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                    {
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnectionWindowsIntergation"));
                    }
                    else if (!sqlDB.IsDbExist)
                    {
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBNotExist", dbName));
                    }
                    else if (sqlDB.sqlMode == SQLMode.Error)
                    {
                        // in this case, also need to create view, let DBA to remove these alarm view in Database
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBFormat"));
                    }
                    else
                    {
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", userName));
                    }
                    // IsDbExist is set to false here, even when the check reported that the
                    // database exists. Callers therefore see false for any login or format
                    // failure.
                    sqlDB.IsCreateViewSuccess = false;
                    sqlDB.historianPartner = historianPartner;
                    sqlDB.IsDbExist = false;
                    return sqlDB;
                }

                #region Create View with the DB Selected is not in Events form.
                // View creation is skipped for the Runtime database (the name is compared without
                // regard to case). Such a database goes straight to the success result.
                if (!String.Equals(dbName, "Runtime", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Update the Database Specification for alarms and Events Grid to be updated with the specific server Name configured.
                    Database.ServerName = server;
                    // The shared Database.ServerName is set to the name that connected before the
                    // views are created, so later queries by the grid go to that server.
                    string grantInfo = "";
                    if (sqlDB.sqlMode == SQLMode.Detailed) grantInfo = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryDetail");
                    else grantInfo = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryConsolidate");
                    grantInfo = grantInfo + " " + StringUtil.GetErrorMessage("SqlAddPrivilageSelect");

                    try
                    {
                        MessageUtil.LogTraceMessage("prepare CreateInitView");
                        if (!NetworkUtil.CreateInitView(domain, server, dbName, userName, password, authenticationMode, grantInfo))
                        {
                            MessageUtil.LogTraceMessage("after CreateInitView, return false");
                            // check it is really error when using wwAdmin (only when its password is set)
                            string adminPassword = FallbackAccountPassword("wwAdmin");
                            // Same fallback chain as in the synchronous version: configured login,
                            // then wwAdmin, then wwuser, then the dialog. A fallback account's
                            // check overwrites sqlMode, IsDbExist and historianPartner in the
                            // result.
                            bool IsSuccess = adminPassword != null && NetworkUtil.CheckSQLConnection(domain, server, dbName, "wwAdmin",
                                adminPassword, SQLServerAuthenticationMode.SqlServerMode, out sqlDB.sqlMode, out sqlDB.IsDbExist, out historianPartner);
                            if (!IsSuccess && adminPassword != null)
                            {
                                // check wwadmin failed
                                RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection",
                                    "wwAdmin"));
                            }
                            if ((IsSuccess) && (!NetworkUtil.CreateInitView(domain, server, dbName,
                                "wwAdmin", adminPassword, SQLServerAuthenticationMode.SqlServerMode, grantInfo)) || (!IsSuccess))
                            {
                                string userPassword = FallbackAccountPassword("wwuser");
                                IsSuccess = userPassword != null && NetworkUtil.CheckSQLConnection(domain, server, dbName, "wwuser", userPassword,
                                    SQLServerAuthenticationMode.SqlServerMode, out sqlDB.sqlMode, out sqlDB.IsDbExist, out historianPartner);
                                if (!IsSuccess && userPassword != null)
                                {
                                    RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", "wwuser"));
                                }
                                if ((IsSuccess) && (!NetworkUtil.CreateInitView(domain, server, dbName,
                                    "wwuser", userPassword, SQLServerAuthenticationMode.SqlServerMode, grantInfo)) || (!IsSuccess))
                                {
                                    // The dialog runs modally on the calling thread while lockobj
                                    // is still held.
                                    CreateAlarmDBViewForm createAlarmDBViewForm = new CreateAlarmDBViewForm(this);
                                    createAlarmDBViewForm.SetData(authenticationMode.ToString(), domain, server, dbName, userName, password, sqlDB.sqlMode);
                                    createAlarmDBViewForm.ShowDialog();
                                    if (!createAlarmDBViewForm.IsSuccess)
                                    {
                                        // Once the connection is up, a view creation failure still
                                        // reports IsDbExist as true.
                                        sqlDB.IsCreateViewSuccess = false;
                                        sqlDB.historianPartner = historianPartner;
                                        sqlDB.IsDbExist = true;
                                        return sqlDB;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the view step are shown and turned into a failed result
                        // instead of being thrown to the caller.
                        RuntimeBehaviorManager.DisplayErrorMessage(ex.Message);
                        sqlDB.IsCreateViewSuccess = false;
                        sqlDB.historianPartner = historianPartner;
                        sqlDB.IsDbExist = true;
                        return sqlDB;
                    }
                }
                #endregion
                // Success: the views were created, or were not needed because the database is
                // Runtime.
                sqlDB.IsCreateViewSuccess = true;
                sqlDB.historianPartner = historianPartner;
                sqlDB.IsDbExist = true;
                return sqlDB;
            }
        }

        /// <summary>
        /// The password of a built-in alarm database account that is tried when the configured login cannot
        /// create the alarm views: the appSetting "ElleLix.AlarmGrid.Password.&lt;account&gt;"; null when none
        /// is set, and the account is then not tried.
        /// </summary>
        private static string FallbackAccountPassword(string account)
        {
            return System.Configuration.ConfigurationManager.AppSettings["ElleLix.AlarmGrid.Password." + account];
        }

        /// <summary>
        /// Hides the InAlarm and AckState columns by clearing IsVisible on them, matching names
        /// without regard to case. The column objects are changed in place, and no column is
        /// removed.
        /// </summary>
        internal void HideInAlarmAndAckStateColumns()
        {
            List<Entity.Configuration.Column> ColList = m_ColumnsManager.GetColumnList();
            // The count is read once before the loop. The loop only changes flags, so the list
            // size does not change while it runs.
            for (int index = ColList.Count, i = 0; i < index; i++)
            {
                if (ColList[i].ColumnName.Equals("InAlarm", StringComparison.CurrentCultureIgnoreCase) || ColList[i].ColumnName.Equals("AckState", StringComparison.CurrentCultureIgnoreCase))
                {
                    ColList[i].IsVisible = false;
                }
            }
        }
        /// <summary>
        /// Asks the viewer application to check credentials for an acknowledge or shelve action,
        /// and returns the viewer's reply. Returns -1 when the security mode is neither OS nor
        /// InTouch, in which case no message is sent.
        /// </summary>
        public static int CanPerformAckOrShelveOperationFromEAC(string userDetails, string domain, string pswrd, bool bSmartCard = false, string strCredentials = "")
        {
            // Convert the user object in to intptr which can be sent as message parameter
            IntPtr userObj = Marshal.StringToHGlobalAnsi(userDetails);
            // The strings are copied to unmanaged ANSI memory because the message carries only
            // pointers. Both blocks are freed at the end on every path through the mode checks.
            IntPtr pswrdObj = Marshal.StringToHGlobalAnsi(pswrd);
            int nOSRetVal = -1;
            // OS security sends the OS message, or, for smart cards, first sends the credentials
            // and then the smart card message. InTouch security sends the InTouch message.
            if (INTOUCHSECMODE.eOS == m_eIntouchSecMode)
            {
                if(bSmartCard)
                {
                    IntPtr credentialsObj = Marshal.StringToHGlobalAnsi(strCredentials);
                    //send message to Intouchviewapp to set smartcard user credentials
                    Win32.SendMessage(GetViewerHandle(), m_SetCurrentSmartCardUserInfoMessage, credentialsObj, IntPtr.Zero);
                    // SendMessage returns only after the viewer has handled the message, so the
                    // credentials buffer can be freed right away.
                    Marshal.FreeHGlobal(credentialsObj);
                    //Send a message to Viewer application to let it know that this message is for
                    // checking credentials for ack or shelving 
                    nOSRetVal = Win32.SendMessage(GetViewerHandle(), m_ValidateSmartCardUserForAckOrShelveMessageID, userObj, pswrdObj);
                }
                else
                {
                    //Send a message to Viewer application to let it know that this message is for
                    // checking credentials for ack or shelving 
                    nOSRetVal = Win32.SendMessage(GetViewerHandle(), m_ValidateOSUserForAckOrShelveMessageID, userObj, pswrdObj);
                }
            }
            else if (INTOUCHSECMODE.eInTouch == m_eIntouchSecMode)
            {
                //Send register intouch password message
                nOSRetVal = Win32.SendMessage(GetViewerHandle(), m_ValidateIntouchUserForAckOrShelveMessageID, userObj, pswrdObj);
            }
            Marshal.FreeHGlobal(userObj);
            Marshal.FreeHGlobal(pswrdObj);
            // The value is the result of SendMessage, or -1 when no message was sent.
            return nOSRetVal;
        }

        /// <summary>
        /// Load fourth sort column
        /// </summary>
        /// <param name="sortNode"></param>
        private void LoadFourthSortColumn(XmlNode sortNode)
        {
            // Reads the sort column and sort direction for the fourth sort level from a sort node
            // in the configuration XML. A null node leaves both unchanged.
            if (sortNode != null)
            {
                XmlNode sortColumn = sortNode.Attributes.GetNamedItem(XMLColumn);
                if (sortColumn != null)
                {
                    Entity.Configuration.Column column = m_ColumnsManager.GetColumnByName(sortColumn.Value);
                    // The column is accepted only if it exists, is visible, and differs from the
                    // first three sort columns (names compared without regard to case). Otherwise
                    // a warning is logged and Fourth is left as it was.
                    if (column != null && column.IsVisible && (string.Compare(SortColumn_Internal.First, sortColumn.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
                        && (string.Compare(SortColumn_Internal.Second, sortColumn.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
                        && (string.Compare(SortColumn_Internal.Third, sortColumn.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0))
                    {
                        SortColumn_Internal.Fourth = sortColumn.Value;
                    }
                    else
                    {
                        MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ColumnDetails_SortColumns", sortNode.Name));
                    }
                }
                // The same variable is reused for the direction attribute, so a missing column
                // attribute does not stop the direction from being read.
                sortColumn = sortNode.Attributes.GetNamedItem(XMLAttributeSort);
                if (sortColumn != null)
                {
                    // Only a descending value sets SortOrder.Fourth to true. Any other value, or a
                    // missing attribute, leaves the current setting unchanged.
                    if (string.Compare(sortColumn.Value, SortOrderDescending, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        SortOrder.Fourth = true;
                    }
                }
            }
        }
    }
}
