/*
 * Builds the list of extra REST columns from a data dictionary XML file, and exposes the query,
 * client mode, favorites, count, priority and signature properties of the alarm grid.
 * BuildRestColumns first calls GetNewVersionDataDictionaryFileFromHistorian, which may download
 * event property definitions over HTTP and save them as a per-machine file. It writes the embedded
 * dictionary to disk if no generic file exists yet, and then ReadColumnsFromDataDictionaryXml
 * turns whichever file it prefers into Column objects. The property setters share mutable state:
 * m_AlarmQuery, m_ClientMode, isHistoricalMode, isLoading and the bFromQueryFav flag. Changes to
 * the query, the client mode and the favorite reset the IsFreeze context parameter to false before
 * they refresh the grid.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Entity.Configuration;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Log;
using ElleLix.AlarmGrid.UI.Grid.Methods;
using ElleLix.AlarmGrid.UI.Action;
using System.Text;
using ElleLix.AlarmGrid.Common.Util;
using System.Collections.Generic;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using ElleLix.Visualization.GraphicLibraryPublic;
using Embeeded = ElleLix.AlarmGrid.Properties;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {

        /// <summary>
        /// Returns the next free display order after appending dictionary columns. For example,
        /// with order 10 and three dictionary columns not already in columnList, those columns get
        /// 10, 11 and 12, ShelveDuration gets 13, and the method returns 14.
        /// </summary>
        private int BuildRestColumns(int order, List<Column> columnList)
        {
            // The folder is created when missing, so that the later writes of the embedded file
            // and the downloaded file do not fail because the directory does not exist.
            string dictionaryFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "galleto\\eac\\dictionaries");
            if (!Directory.Exists(dictionaryFolder))
            {
                Directory.CreateDirectory(dictionaryFolder);
            }
            string DataDictionaryFileName = "DataDictionaryFile.xml";
            string dictionaryPath = Path.Combine(dictionaryFolder, DataDictionaryFileName);
            // The boolean result is ignored. The call matters mainly for its side effect: it sets
            // m_HistInstDataDictName, but only when a server name is available, and
            // ReadColumnsFromDataDictionaryXml prefers that path when the file exists.
            GetNewVersionDataDictionaryFileFromHistorian(dictionaryFolder, DataDictionaryFileName);
            // The generic file is written from the embedded resource only once, when it is absent,
            // and is never overwritten afterwards. It is written with Encoding.Unicode, which
            // matches the UTF-16 declaration of the downloaded file.
            if (!File.Exists(dictionaryPath))
            {
                string dictionarydata = Embeeded.DataDictionary.DataDictionaryFile;
                StreamWriter writer = new StreamWriter(dictionaryPath, false, Encoding.Unicode);
                writer.Write(dictionarydata);
                writer.Close();
            }
            // Guarantees a non-null list, so the Clear call at the start of
            // ReadColumnsFromDataDictionaryXml cannot hit a null reference.
            if (RESTColumns == null || RESTColumns.Count == 0)
            {
                RESTColumns = new List<Column>();
            }
            order = ReadColumnsFromDataDictionaryXml(order, dictionaryPath, columnList);
            return order;
        }

        /// <summary>
        /// Rebuilds RESTColumns from scratch on each call. Every child element of the document root
        /// becomes a Column built with the same fixed arguments true and 120 and the next order
        /// number. Elements whose ColumnName already appears in columnList are skipped.
        /// </summary>
        private int ReadColumnsFromDataDictionaryXml(int order, string DataDictionaryFileName, List<Column> columnList)
        {
            RESTColumns.Clear();
            string dictionaryPath = DataDictionaryFileName;
            XmlDocument doc = new XmlDocument();
            // A per-machine file left by an earlier successful download wins over the path passed
            // in, even if the refresh just attempted failed. The generic file is used only when no
            // per-machine file exists.
            if (File.Exists(m_HistInstDataDictName))
            {
                dictionaryPath = m_HistInstDataDictName;
            }
            doc.Load(dictionaryPath);
            XmlNodeList columnNodeList = doc.DocumentElement.SelectNodes("/columnlist/column");
            // Each child element must carry a ColumnName attribute, a display-name element and a
            // ColumnType element. The ColumnType text goes through Enum.Parse, which is
            // case-sensitive and throws on a name that ColumnType does not define.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // Compares names with ordinal, case-sensitive equality, so a column already in the
                // grid's list is not added a second time as a REST column.
                if (columnList.Any(x => x.ColumnName == node.Attributes["ColumnName"].InnerText))
                {
                    continue;
                }

                // The post-increment hands the current order to this column and then advances the
                // counter, so consecutive dictionary columns get consecutive order values.
                Column c = new Column(node.Attributes["ColumnName"].InnerText, node[XMLElementDisplayName].InnerText, (ColumnType)Enum.Parse(typeof(ColumnType), node["ColumnType"].InnerText), true, 120, order++);
                RESTColumns.Add(c);
            }
            // ShelveDuration is appended after all dictionary columns and takes the last order
            // number, so the returned value is one past it.
            Column duration = new Column("ShelveDuration", "ShelveDuration", ColumnType.Duration, true, 120, order++);
            RESTColumns.Add(duration);
            return order;
        }

        private bool GetNewVersionDataDictionaryFileFromHistorian(string folderPath, string dataDictionaryFileName)
        {
            string ConnServer = string.Empty;
            // A Partner node reads from ConnectedServer; every other HistorianServerNode value
            // uses the server name from the Database settings.
            if (HistorianServerNode == EACConfiguration.HistorianNode.Partner)
            {
                ConnServer = ConnectedServer;
            }
            else
            {
                ConnServer = Database.ServerName;
            }
            // A blank server name returns before m_HistInstDataDictName is assigned, so that field
            // keeps whatever path it held before.
            if (string.IsNullOrWhiteSpace(ConnServer))
            {
                return false;
            }

            // Item1 is the host part and Item2 the port of the REST server name. The host is then
            // resolved to a machine name, which is used both in the request and in the file name,
            // so a machine named SRV1 gives SRV1_DataDictionaryFile.xml.
            var serverNode = NetworkUtil.GetServerandPortFromRestServerName(ConnServer);
            ConnServer = serverNode.Item1;
            var machineName = NetworkUtil.GetMachineName(ConnServer);
            // The path is assigned before the request, so after a failed download it still names
            // the file a previous download would have produced.
            m_HistInstDataDictName = Path.Combine(folderPath, machineName + "_" + dataDictionaryFileName);
            string Url = string.Format("http://{0}:{1}/Historian/v1/EventProperties", machineName, serverNode.Item2);
            try
            {
                WebRequest request = WebRequest.Create(Url);
                // Authentication is compared case-insensitively. "Windows Integrated" sends the
                // process's default credentials, "Windows Account" sends the stored user ID and
                // password with m_Domain, and any other value leaves Credentials unset.
                if (string.Compare(Database.Authentication, "Windows Integrated", true) == 0)
                {
                    request.Credentials = CredentialCache.DefaultCredentials;
                }
                else if (string.Compare(Database.Authentication, "Windows Account", true) == 0)
                {
                    request.Credentials = new NetworkCredential(m_Database.UserID, m_Database.Password, m_Domain);
                }
                request.PreAuthenticate = true;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                request.Method = "GET";

                // Only an OK response is read, decoded as UTF-8. Any other status leaves results
                // empty, and the Substring call below then throws and is caught.
                var httpResponse = request.GetResponse() as HttpWebResponse;
                StringBuilder results = new StringBuilder();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream resStream = httpResponse.GetResponseStream())
                    {
                        StreamReader reader = new StreamReader(resStream, Encoding.UTF8);
                        results.Append(reader.ReadToEnd());
                    }
                }

                string res = results.ToString();
                // Keeps the text from the first '[' to the last ']' inclusive, which drops any
                // wrapper object around the array. For a body {"value":[{...}]}, the start is the
                // index of '[' and the length is last minus first plus one, giving just [{...}]. A
                // body without brackets makes Substring throw, which ends in a false result.
                string resultJSON = res.Substring(res.IndexOf("["), res.LastIndexOf("]") - res.IndexOf("[") + 1);
                var dcolumn = serializer.Deserialize<List<DictionaryColumn>>(resultJSON);
                // Each DictionaryColumn becomes a column element with the same shape
                // ReadColumnsFromDataDictionaryXml reads back. Both methods use
                // XMLElementDisplayName for the display-name element, so they must stay in step.
                var col = dcolumn.Select(item => new XElement("column",
                                        new XAttribute("ColumnName", item.PropertyName),
                                        new XElement(XMLElementDisplayName, item.DisplayName),
                                        new XElement("Description", item.Description),
                                        new XElement("ColumnType", item.DataType)
                                      )
                                    );

                // The root element is named columnlist and declares the xsi and xsd namespace
                // prefixes. The reader only walks the root's children, so the root name itself is
                // not checked when loading.
                XElement columnList = new XElement("columnlist",
                                           new XAttribute(XNamespace.Xmlns + @"xsi", @"http://www.w3.org/2001/XMLSchema-instance"),
                                           new XAttribute(XNamespace.Xmlns + @"xsd", @"http://www.w3.org/2001/XMLSchema")
                                           );
                columnList.Add(col);

                // Declares UTF-16, the same encoding used when the embedded fallback dictionary is
                // written.
                XDocument doc = new XDocument(
                    new XDeclaration("1.0", "UTF-16", null), columnList
                    );
                // Overwrites any earlier per-machine file for the same machine.
                doc.Save(m_HistInstDataDictName);
            }
            catch (Exception)
            { 
                // Every failure, whether network, authentication, parsing or file I/O, is
                // swallowed here and reported only as false. Saving is the last step, so an
                // existing file is left as it was unless the save itself failed partway.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Filled by ReadColumnsFromDataDictionaryXml: the dictionary columns that are not already
        /// in the grid's column list, followed by ShelveDuration.
        /// </summary>
        public List<Column> RESTColumns { get; set; }
        /// <summary>
        /// At run time the getter returns the query with relative references replaced by
        /// ReplaceReferenceQuery. At design time it returns the raw stored text, so the designer
        /// persists the reference rather than its current value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [NeedSerialize("AlarmControlGrid.AlarmQuery")]
        public string AlarmQuery
        {
            get
            {
                if (DesignTimeMode)
                {
                    return m_AlarmQuery;
                }
                else
                {
                    if (IsRelativeReference(m_AlarmQuery))
                    {
                        return ReplaceReferenceQuery(m_AlarmQuery);
                    }
                    else
                    {
                        return m_AlarmQuery;
                    }
                }
            }
            set
            {
                // Assigning the current value is a no-op, so the query is not revalidated,
                // refiltered or requeried.
                if (m_AlarmQuery.Equals(value))
                    return;
                // m_PreviousAlarmQuery holds the old query only while this setter runs and is
                // reset to null at its end, so only code called from inside the setter can see it.
                m_PreviousAlarmQuery = m_AlarmQuery;
                m_AlarmQuery = value;
                // validate and format the AlarmQuery string.
                if (IsDistributeAlarm())
                {
                    // Only validate in distribute alarm mode - acquired database alarm mode not required validation (as they will pull everything regardless.
                QueryFilterConverter queryConvert = new QueryFilterConverter(ColumnsManager.GetColumnList());
                // The query text has already been stored before validation. A query that fails
                // validation stays in m_AlarmQuery, but the default filter is not updated and no
                // requery is triggered.
                if (queryConvert.ValidateQueries(m_AlarmQuery))
                {
                        m_UIContext.AddParameter(Common.Constants.ContextKey.IsFreeze.ToString(), false);
                    //Sets up and converts a property string to Default filter.
                    if (!DesignTimeMode)
                    {
                        string filePath = "";
                        int iFileExist = 0;
                        // IsAlrmgrpFileExist fills filePath through the ref parameter. That path
                        // is used only when the alarm group file reports at least one group.
                        bool isext = Common.Util.Util.IsAlrmgrpFileExist(ref filePath);
                        if (isext)
                        {
                            iFileExist = GetInTouchAlmGroupCount(filePath);
                            if (iFileExist > 0)
                            {
                                string inTouchFilterString = FilterConvert(m_AlarmQuery, filePath);
                                QueryFilters.DefaultFilter.FilterCriteria = inTouchFilterString;
                            }
                        }
                        // The plain converter is used both when there is no alarm group file and
                        // when the file has zero groups, so the default filter is always set on
                        // the runtime path.
                        if (!isext || iFileExist == 0)
                        QueryFilters.DefaultFilter.FilterCriteria = queryConvert.ConvertQuery(m_AlarmQuery).GetScriptForSave();
                    }
                    else
                    {
                        // At design time the alarm group file is never consulted; the query is
                        // always converted by QueryFilterConverter.
                        FilterRootNode root = queryConvert.ConvertQuery(m_AlarmQuery);
                        QueryFilters.DefaultFilter.FilterCriteria = root.GetScriptForSave();
                    }

                    // Assigning the same text through AlarmQuery_Internal is what triggers the
                    // grid refresh and any reference subscription at run time.
                    AlarmQuery_Internal = m_AlarmQuery;
                }
                }

                // Runs whether or not validation succeeded or distributed mode was active.
                m_PreviousAlarmQuery = null;

            }
        }

        /// <summary>
        /// The getter returns the raw query without reference replacement. The setter always stores
        /// the value, but it refreshes the grid only in distributed mode, at run time, and while no
        /// load is in progress.
        /// </summary>
        internal string AlarmQuery_Internal
        {
            get
            {
                return m_AlarmQuery;
            }
            set
            {
                m_AlarmQuery = value;
                if (IsDistributeAlarm() && !DesignTimeMode && !isLoading)
                {
                    // BeginUpdate suspends grid painting during the refresh, and the finally block
                    // always calls EndUpdate, so painting resumes even when the refresh throws.
                    grdEAC.BeginUpdate();
                    try
                    {
                        if (IsRelativeReference(m_AlarmQuery))
                        {
                            ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.LogTraceMessage(
                                "AlarmQuery_Internal: has reference Start to subscrbe the value:" + m_AlarmQuery);
                            // Hidden alarms are restored before requerying unless RetainHidden is
                            // set.
                            if (!RuntimeBehaviorProperty.RetainHidden)
                                HideRuleManager.UnHideAll();
                            // bFromQueryFav is true only for the duration of RefreshAlarmControl,
                            // so code reached from that refresh can tell it was caused by a query
                            // or favorite change.
                            bFromQueryFav = true;
                            m_RuntimeBehaviorManager.RefreshAlarmControl();
                            bFromQueryFav = false;
                            // For a query with a relative reference, the subscription starts after
                            // the refresh, so later value changes of the reference can drive the
                            // query.
                            StartSubscribeReference();
                        }
                        else
                        {
                            ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.LogTraceMessage(
                                "AlarmQuery_Internal:" + value);
                            if (!RuntimeBehaviorProperty.RetainHidden)
                                HideRuleManager.UnHideAll();
                            bFromQueryFav = true;
                            m_RuntimeBehaviorManager.RefreshAlarmControl();
                            bFromQueryFav = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged with message and stack trace and are not rethrown, so
                        // a failed requery does not break the property assignment.
                        ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.LogTraceMessage("Find error when requerying after updating query filter, Message:" + ex.Message + ". Trace:" + ex.StackTrace);
                    }
                    finally
                    {
                        grdEAC.EndUpdate();
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the client mode property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ClientMode")]
        [System.ComponentModel.Browsable(false)]
        public int ClientMode
        {
            // Maps the internal AlarmControlType to the numeric ClientDataModeType. Any value not
            // listed is reported as CurrentAlarms.
            get
            {
                if (m_ClientMode == AlarmControlType.RecentAlarmsAndEvents)
                    return (int)ClientDataModeType.RecentAlarmsAndEvents;
                else if (m_ClientMode == AlarmControlType.HistoricalAlarms)
                    return (int)ClientDataModeType.HistoricalAlarms;
                else if (m_ClientMode == AlarmControlType.HistoricalEvents)
                    return (int)ClientDataModeType.HistoricalEvents;
                else if (m_ClientMode == AlarmControlType.HistoricalAlarmsAndEvents)
                    return (int)ClientDataModeType.HistoricalAlarmsAndEvents;
                else
                    return (int)ClientDataModeType.CurrentAlarms;
            }
            // isHistoricalMode is updated as soon as the value is recognized, before the same-mode
            // check and before filter validation. An unrecognized value shows an error and returns
            // with nothing changed.
            set
            {
                AlarmControlType actType = AlarmControlType.CurrentAlarms;
                // Keeps the previous historical flag so a rejected switch can be rolled back.
                bool oldValue = isHistoricalMode;
                switch (value)
                {
                    case (int)ClientDataModeType.RecentAlarmsAndEvents:
                        {
                            actType = AlarmControlType.RecentAlarmsAndEvents;
                            isHistoricalMode = false;

                            break;
                        }
                    case (int)ClientDataModeType.HistoricalAlarms:
                        {
                            actType = AlarmControlType.HistoricalAlarms;
                            isHistoricalMode = true;
                            break;
                        }
                    case (int)ClientDataModeType.HistoricalEvents:
                        {
                            actType = AlarmControlType.HistoricalEvents;
                            isHistoricalMode = true;
                            break;
                        }
                    case (int)ClientDataModeType.HistoricalAlarmsAndEvents:
                        {
                            actType = AlarmControlType.HistoricalAlarmsAndEvents;
                            isHistoricalMode = true;
                            break;
                        }
                    case (int)ClientDataModeType.CurrentAlarms:
                        {
                            actType = AlarmControlType.CurrentAlarms;
                            isHistoricalMode = false;
                            break;
                        }
                    default:
                        {
                            RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ClientMode"));
                            return;
                        }
                }

                // Setting the mode that is already active changes nothing further, including the
                // freeze flag.
                if (m_ClientMode == actType)
                    return;

                m_UIContext.AddParameter(Common.Constants.ContextKey.IsFreeze.ToString(), false);

                // The column list is rebuilt when the switch crosses between historical and
                // non-historical modes, and also on every switch into a non-historical mode while
                // RetrieveUsingREST is set.
                if (oldValue != isHistoricalMode || (RetrieveUsingREST && !isHistoricalMode))
                {
                    isRuntimeModeChanged = true;
                    ModifyColumnList();
                    UpdateColumnList();
                }

                // if changing to current mode, we need to validate the current filter.
                if (!DesignTimeMode)
                {
                    // Only a switch from a historical mode to CurrentAlarms or
                    // RecentAlarmsAndEvents is validated. A non-empty default filter that fails
                    // validation disconnects, shows an error naming the target mode, restores
                    // isHistoricalMode and the columns, and leaves m_ClientMode unchanged.
                    if ((actType == AlarmControlType.CurrentAlarms || actType == AlarmControlType.RecentAlarmsAndEvents) &&
                        (m_ClientMode == AlarmControlType.HistoricalAlarms || m_ClientMode == AlarmControlType.HistoricalEvents || m_ClientMode == AlarmControlType.HistoricalAlarmsAndEvents))
                    {
                        QueryFilterConverter queryConvert = new QueryFilterConverter(ColumnsManager.GetColumnList());
                        if (QueryFilters.DefaultFilter.FilterCriteria.Trim() != "" && !queryConvert.ValidateFilter(QueryFilters.DefaultFilter))// validate the default filter script here
                    {
                            Disconnect();
                        string clientModeText = "";
                        if (actType == AlarmControlType.CurrentAlarms)
                        {
                            clientModeText = StringUtil.GetLocalizationString("ClientMode_CurrentAlarms");
                        }
                        else if (actType == AlarmControlType.RecentAlarmsAndEvents)
                        {
                            clientModeText = StringUtil.GetLocalizationString("ClientMode_RecentAlarmsAndEvents");
                        }
                        else if (actType == AlarmControlType.HistoricalAlarms)
                        {
                            clientModeText = StringUtil.GetLocalizationString("ClientMode_HistoricalAlarms");
                        }
                        else if (actType == AlarmControlType.HistoricalEvents)
                        {
                            clientModeText = StringUtil.GetLocalizationString("ClientMode_HistoricalEvents");
                        }
                        else if (actType == AlarmControlType.HistoricalAlarmsAndEvents)
                        {
                            clientModeText = StringUtil.GetLocalizationString("ClientMode_HistoricalAlarmsAndEvents");
                        }
                        RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_UnableToSwitchAlarmMode", clientModeText));
                            // Restoring the old flag and rebuilding the columns again undoes the
                            // column change made earlier in this setter.
                            isHistoricalMode = oldValue;
                            ModifyColumnList();
                            UpdateColumnList();
                            return;
                        }
                    }
                }
                 
                // The mode is committed only after validation has passed, so all the rebinding
                // below uses the new mode.
                m_ClientMode = actType;
                if (!DesignTimeMode)
                {
                    if (!isLoading)
                    {
                        // Rebinding happens only when no load is already running and StartDataBind
                        // returns true. isLoading blocks re-entry while the data is rebound and
                        // the control refreshed.
                        if (ColumnsManager.StartDataBind())
                        {
                            isLoading = true;
                            if (!IsDistributeAlarm())
                            {
                                // Outside distributed mode the visible alarm table is converted
                                // and rebound inside BeginUpdate/EndUpdate. AfterDataBind runs
                                // only after EndUpdate.
                                m_runtimetable = ColumnsManager.ConvertVisibleAlarmTable();

                                grdEAC.BeginUpdate();
                                try
                                {
                                    ReBindData();
                                    grdEAC.DataSource = bindingSource1;
                                    SortingManager.SortColumns();// Must place after ReBindData();
                                }
                                catch (Exception ex)
                                {
                                    ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.LogTraceMessage("Error rebinding data and sorting columns, Message:" + ex.Message + ". Trace:" + ex.StackTrace);
                                }
                                finally
                                {
                                    grdEAC.EndUpdate();
                                }
                                ColumnsManager.AfterDataBind();
                            }
                            else
                            {
                                // In distributed mode only the columns are rebound; the rows come
                                // from the RefreshAlarmControl call that follows.
                                ColumnsManager.BindColumns();
                            }
                        }
                        
                        m_RuntimeBehaviorManager.RefreshAlarmControl();
                        // Cleared after the refresh whether or not StartDataBind succeeded.
                        isLoading = false;
                    }
                }
                else
                {
                            // At design time the columns are rebound unless a load is running, and
                            // the status bar is always updated to show the new mode.
                            if (!isLoading)
                            {
                                ColumnsManager.BindColumns();
                            }
                            AlarmStatusManager.SetStatusBarData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the web service status in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ConnectStatus
        {
            get
            {
                // The status lives in the UI context. A missing entry reads as NotConnected, and a
                // ToString result of null reads as an empty string.
                object include = m_UIContext.GetParameter(Common.Constants.ContextKey.ConnectStatus.ToString());
                // default case
                if (include == null)
                {
                    return Common.Constants.ConnectStatus.NotConnected.ToString();
                }
                else
                {
                    m_ConnectStatus = include.ToString();
                    return (m_ConnectStatus == null) ? "" : m_ConnectStatus;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the domain property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.Domain")]
        [System.ComponentModel.Browsable(false)]
        public string Domain
        {
            get
            {
                // The stored domain is also the domain part of the network credential used for
                // "Windows Account" authentication when the data dictionary is downloaded.
                return (m_Domain == null) ? "" : m_Domain;
            }
            set
            {
                m_Domain = value;
            }
        }

        /// <summary>
        /// Gets or sets the favorites value in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Favorite
        {
            get
            {
                // FavoritesName already maps null to "Default", so this branch covers an empty or
                // whitespace name. It returns empty only when the default filter is not selected
                // and ClientMode is numerically above RecentAlarmsAndEvents; otherwise it returns
                // "Default".
                if (null == FavoritesName || FavoritesName.Trim() == "")
                {
                    if (!QueryFilters.DefaultFilter.IsSelected &&
                        ClientMode > (int)ClientDataModeType.RecentAlarmsAndEvents)
                        return string.Empty;
                    else
                        return "Default";
                }
                else
                    return FavoritesName;
            }
            set
            {
                // A name with no matching filter is ignored. In distributed mode a filter that
                // fails validation is logged as a warning and not applied.
                if (null != QueryFilters.GetFilterByName(value))
                {
                    Filter filterToSet = QueryFilters.GetFilterByName(value);
                    if (IsDistributeAlarm())
                    {
                    QueryFilterConverter queryConvert = new QueryFilterConverter(ColumnsManager.GetColumnList(), this, true);
                    if (!queryConvert.ValidateFilter(filterToSet))
                    {
                        ArchestrA.Diagnostics.Logger.LogWarning(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                        return;
                    }
                    }
                    m_UIContext.AddParameter(Common.Constants.ContextKey.IsFreeze.ToString(), false);
                    m_FavoritesName = value.Trim();
                        Filter orginalSelectedQry = QueryFilters.GetSelectedQuery();
                        filterToSet.IsSelected = true;

                        // The comparison ignores case, so reselecting the filter that is already
                        // selected does not deselect it right after it was marked selected.
                        if (orginalSelectedQry != null && !string.Equals(m_FavoritesName, orginalSelectedQry.FilterName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            orginalSelectedQry.IsSelected = false;
                        }

                    // The refresh is flagged as coming from a favorite change for the duration of
                    // the call.
                    bFromQueryFav = true;
                    RuntimeBehaviorManager.RefreshAlarmControl();
                    bFromQueryFav = false;
                }
            }
        }

        internal string FavoritesName
        {
            get
            {
                // A null backing field reads as "Default".
                return (m_FavoritesName == null) ? "Default" : m_FavoritesName;
            }
            set
            {
                // A change is applied only when the name differs after trimming and lowercasing
                // and a filter with that name exists. The previous name is kept in
                // m_LastRunningFilterName before the requery.
                if (m_FavoritesName.Trim().ToLower() != value.Trim().ToLower() &&
                    null != QueryFilters.GetFilterByName(value))
                {
                    m_LastRunningFilterName = m_FavoritesName;
                    m_FavoritesName = value.Trim();
                    //requery method will make sure not both sort and filter formula will be used to query on the EA DAS SQL provider
                    gridMgr.Requery();
                }
            }
        }

        internal string FavoritesFilterName
        {
            get
            {
                return m_FavoritesFilterName;
            }
            set
            {
                // Unlike FavoritesName, the new name is stored even when no filter of that name
                // exists. In that case the current selection is cleared and nothing is selected.
                if (m_FavoritesFilterName.Trim().ToLower() != value.Trim().ToLower())
                {
                    // Looks up both filters before any selection changes, so clearing the old
                    // selection cannot affect which filter is found.
                    Filter filterToSet = m_AlarmControlGrid.QueryFilters.GetFilterByName(value);
                    Filter currentSelectedFilter = m_AlarmControlGrid.QueryFilters.GetSelectedFilter();
                    m_FavoritesFilterName = value.Trim();
                    if (currentSelectedFilter != null)
                        currentSelectedFilter.IsSelected = false;
                    if (filterToSet != null)
                        filterToSet.IsSelected = true;
                    //requery method will make sure not both sort and filter formula will be used to query on the EA DAS SQL provider
                    gridMgr.Requery();
                }
            }
        }
        /// <summary>
        /// Gets or sets the font property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.Font")]
        [System.ComponentModel.Browsable(false)]
        public string Font
        {
            get
            {
                // A null font name reads as "Arial".
                return (m_Font == null) ? "Arial" : m_Font;
            }
            set
            {
                m_Font = value;
            }
        }

        /// <summary>
        /// Gets the HiddenAlarmFilters property in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal int HiddenAlarmFilters
        {
            get
            {
                // Reports zero while the alarm status manager is frozen, whatever the stored
                // count.
                if (m_AlarmStatusManager.IsFrozen())
                {
                    return 0;
                }
                return m_hiddenAlarmFilters;
            }
        }

        /// <summary>
        /// Gets the HiddenAlarms property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.HiddenAlarms")]
        [System.ComponentModel.Browsable(false)]
        public int HiddenAlarms
        {
            get
            {
                // Like HiddenAlarmFilters, reads zero while frozen.
                if (m_AlarmStatusManager.IsFrozen())
                {
                    return 0;
                }
                return m_hiddenAlarms;
            }
        }

        /// <summary>
        /// Gets or sets the max number of database records to be returned per query.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.MaxDatabaseRecords")]
        [System.ComponentModel.Browsable(false)]
        public int MaxDatabaseRecords
        {
            get
            {
                return m_MaxDatabaseRecords;
            }
            set
            {
                // Stored without validation; this property applies no range check.
                m_MaxDatabaseRecords = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the new alarm event mode property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.NewAlarmEventMode")]
        [System.ComponentModel.Browsable(false)]
        public int NewAlarmEventMode
        {
            get
            {
                return m_NewAlarmEventMode;
            }

            set
            {
                // Every assignment, even of the same value, resets isNewAlarmTriggered.
                m_NewAlarmEventMode = value;
                //This logic help to handle opening graphic display every time as per last scrool position
                isNewAlarmTriggered = false;
            }
        }

        /// <summary>
        /// Gets or sets the query filters property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.QueryFilters")]
        [System.ComponentModel.Browsable(false)]
        public FilterProperty QueryFilters
        {
            get
            {
                // Lazily initialized, so the first read always returns a filter property and never
                // null.
                if(m_QueryFilters == null)
                    InitQueryFilter();//init the property once to avoid the filter field be set to null when other control is changed.
                return m_QueryFilters;
            }
            set
            {
                // When nothing has been initialized yet, the assignment runs InitQueryFilter and
                // discards the incoming value. Only later assignments replace the stored filters.
                if(m_QueryFilters == null)
                    InitQueryFilter();//init the property once to avoid the filter field be set to null when other control is changed.
                else
                {
                    m_QueryFilters = value;
                }
            }
        }

        /// <summary>
        /// Gets the TotalRowCount property in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int TotalRowCount
        {
            get
            {
                //in REST, must calculate on the visibility DT
                if (IsDistributeAlarm()) return GetGridEAC().Rows.Count;
                else
                {
                    // The VisibleAlarm context entry holds an int count when querying over REST
                    // without the SQL interface, and otherwise a List of Alarm. Any other content
                    // counts as zero.
                    object value = UIContext.GetParameter(Common.Constants.ContextKey.VisibleAlarm.ToString());
                    if (this.IsQueryOverREST() && !this.IsSQLInteraceEnabled())
                    {
                        // then value should be VisibleAlarmDataTable data count
                        if (value == null || !(value is int)) return 0;
                        else return Convert.ToInt32(value);
                    }
                    else
                    {
                        if (value != null && value is System.Collections.IEnumerable)
                        {
                            List<Entity.Alarm.Alarm> list = (List<Entity.Alarm.Alarm>)value;
                            if (list == null) return 0;
                            return list.Count;
                        }
                        else
                            return 0;
                    }
                   
                }
            }
        }
        /// <summary>
        /// Gets the SelectedCount property in the designer
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int SelectedCount
        {
            get
            {
                int iCount = 0;
                // In distributed mode the count comes from m_SelectCount; otherwise it is the
                // grid's own selected rows.
                if (IsDistributeAlarm()) // For distribute alarm - do customized counting rather than using its own.
                    iCount = m_SelectCount;
                else
                iCount = grdEAC.Selected.Rows.Count;
                return iCount;
            }
        }

        /// <summary>
        /// Gets or sets the From priority property in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int FromPriority
        {
            get
            {
                return m_nFromPriority;
            }
            set
            {
                // A value rejected by ValidatePriority is logged and the stored range is left
                // unchanged. An accepted value that exceeds ToPriority pulls ToPriority up with
                // it, so with 1..5 setting FromPriority to 10 gives 10..10.
                if (ValidationAction.ValidatePriority(value))
                {
                    m_nFromPriority = value;
                    if (m_nToPriority < m_nFromPriority)
                    {
                        m_nToPriority = m_nFromPriority;
                    }
                }
                else
                    Logger.GetLog().Error("'FromPriority' must be in the range of 1 to 999.");
            }
        }

        /// <summary>
        /// Gets or sets the To priority property in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int ToPriority
        {
            get
            {
                return m_nToPriority;
            }
            set
            {
                // Mirrors FromPriority: with 10..20, setting ToPriority to 3 lowers FromPriority
                // as well, giving 3..3, so From never exceeds To.
                if (ValidationAction.ValidatePriority(value))
                {
                    m_nToPriority = value;
                    if (m_nFromPriority > m_nToPriority)
                    {
                        m_nFromPriority = m_nToPriority;
                    }
                }
                else
                    Logger.GetLog().Error("'ToPriority' must be in the range of 1 to 999.");
            }
        }

        /// <summary>
        /// Relates to timeformat implemented by runtimebehaviormanager.
        /// Time property exposed in the designer to set the timeformat implemented by runtime behavior.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TimeFormat Time
        {
            get
            {
                // Created on first read, bound to gridMgr, and cached after that.
                if (m_TimeFormat == null)
                {
                    m_TimeFormat = new TimeFormat(gridMgr);
                }
                return m_TimeFormat;
            }
        }

        /// <summary>
        /// Gets the RowCount property in the designer
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RowCount
        {
            get
            {
                // Always counts the grid's rows, unlike TotalRowCount, which outside distributed
                // mode reads the context entry instead.
                return GetGridEAC().Rows.Count;
            }
        }
        /// <summary>
        /// Revers to the unackalarms count seen during runtime
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int UnackAlarms
        {
            get
            {
                // Read-only view of the unacknowledged-alarm counter.
                return m_unackAlarms;
            }
        }

        /// <summary>
        /// Gets or sets the UpdateToCurrentTime property in the designer.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.UpdateToCurrentTime")]
        [System.ComponentModel.Browsable(false)]
        public bool UpdateToCurrentTime
        {
            get
            {
                return m_UpdateToCurrentTime;
            }
            set
            {
                m_UpdateToCurrentTime = value;
            }
        }

        /// <summary>
        /// Exposes TimeZone managed by timezone property in the designer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Properties.TimeZone1 TimeZone
        {
            get
            {
                // Plain pass-through to m_TimeZone with no validation.
                return m_TimeZone;
            }
            set
            {
                m_TimeZone = value;
            }
        }

        /// <summary>
        /// Gets or sets the ShelveSignature property in the designer
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool RequiresShelveSignature
        {
            get
            {
                // Stored flag with no side effects. It carries no NeedSerialize attribute, unlike
                // AckSignature.
                return m_ShelveSignature;
            }

            set
            {
                m_ShelveSignature = value;
            }
        }

        /// <summary>
        /// Gets or sets the acknowledge signature property in the designer
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AckSignature")]
        [System.ComponentModel.Browsable(false)]
        public AckSignature AckSignature
        {
            get
            {
                // Created lazily with the DesignTimeMode value current at the first read; later
                // mode changes do not rebuild it.
                if (m_AckSignature == null)
                {
                    m_AckSignature = new AckSignature(DesignTimeMode);
                }
                return m_AckSignature;
            }
            set
            {
                m_AckSignature = value;
            }
        }

        /// <summary>
        /// These four properties are plain pass-throughs to their backing fields, with no
        /// validation or change notification.
        /// </summary>
        public bool IsSignatureComment { get => m_IsSignatureComment; set => m_IsSignatureComment = value; }
        public string SigLoginOperatorName { get => m_SigLoginOperatorName; set => m_SigLoginOperatorName = value; }
        public string SigLoginOpeatorDomain { get => m_SigLoginOpeatorDomain; set => m_SigLoginOpeatorDomain = value; }
        public bool IsSmartCardLogin { get => m_IsSmartCardLogin; set => m_IsSmartCardLogin = value; }

        /// <summary>
        /// Exposes the ackComment in the design.
        /// Initialize and set the AckComment through default propertygrid editor window (fall back scenario).
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AckComment")]
        [System.ComponentModel.Browsable(false)]
        public AckComment AckComment
        {
            get
            {
                // Created lazily, so the getter never returns null even if null was assigned
                // earlier.
                if (m_AckComment == null)
                {
                    m_AckComment = new AckComment();
                }
                return m_AckComment;
            }
            set
            {
                m_AckComment = value;
            }
        }

        /// <summary>
        /// Exposes the 'Database' property in design mode.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Database Database
        {
            get
            {
                // Created lazily with this control as its owner.
                // GetNewVersionDataDictionaryFileFromHistorian reads its ServerName and
                // Authentication values.
                if (m_Database == null)
                {
                    m_Database = new Database(this);
                }
                return m_Database;
            }
            set
            {
                m_Database = value;
            }
        }

        /// <summary>
        /// Internal SortColumn Property, detaield sort column by display names and directions
        /// </summary>
        [NeedSerialize("AlarmControlGrid.SortColumn")]
        internal SortColumn SortColumn_Internal
        {
            get
            {
                // Kept separate from the public SortColumn: each has its own backing field and is
                // created on first read, so reading one does not create the other.
                if (m_SortColumn_Internal == null)
                {
                    m_SortColumn_Internal = new SortColumn(this);
                }
                return m_SortColumn_Internal;
            }
            set
            {
                m_SortColumn_Internal = value;
            }
        }

        /// <summary>
        /// Exposes the 'SortColumn' property in design mode.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public SortColumnDisplayName SortColumn
        {
            get
            {
				// Created lazily with this control as its owner, independently of
				// SortColumn_Internal.
				if(m_SortColumnDisplayName == null) m_SortColumnDisplayName = new SortColumnDisplayName(this);
                return m_SortColumnDisplayName;
            }
            set
            {
                m_SortColumnDisplayName = value;
            }
        }
    }

}
