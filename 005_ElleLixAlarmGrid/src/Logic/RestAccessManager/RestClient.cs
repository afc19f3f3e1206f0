/*
 * Talks to a Historian REST/OData service over HTTP and turns its alarm and event records into
 * grid rows. Every URL is built from the server name and port split out of the constructor
 * argument. GetAlarms builds an Events query from a time range, a filter and a client mode. It
 * then fetches gzip-compressed BSON SlimEvent pages, one per response, and follows each page's
 * skip token by recursion until a page has none. ConvertToDataRow maps each record of a SlimEvent
 * onto a DataRow of the caller's table, converting times through TimeFormatManager and localizing
 * the alarm state. Separate calls probe $metadata for reachability, read the HistorianPartner
 * system parameter and read the SysStatusMode process value. EventExtensions reads and converts
 * values from the JSON dictionaries these calls deserialize.
 */
namespace ElleLix.AlarmGrid.Logic.RestAccessManager
{
    using ElleLix.AlarmGrid.Common;
    using ElleLix.AlarmGrid.Common.Constants;
    using ElleLix.AlarmGrid.Common.Localization;
    using ElleLix.AlarmGrid.Common.Util;
    using ElleLix.AlarmGrid.Entity.Alarm;
    using ElleLix.AlarmGrid.Entity.Configuration;
    using ElleLix.AlarmGrid.UI.Grid.GridManager;
    using ElleLix.AlarmGrid.UI.Grid.GridManager.Columns;
    using ElleLix.AlarmGrid.UI.ServerBrowser;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Bson;
    using System.Web.Script.Serialization;
    using ElleLix.AlarmGrid.UI.Shared.Util;
    using System.Web;

    /// <summary>
    /// Class used for invoking Rest Client
    /// </summary>
    public class RestClient
    {
        string serverName;
        string port;

        /// <summary>
        /// NetworkUtil splits the REST server name into a pair: Item1 is stored as the host and
        /// Item2 as the port, both kept as text for URL formatting.
        /// </summary>
        public RestClient(string restServerName)
        {
            var connectionDetails = NetworkUtil.GetServerandPortFromRestServerName(restServerName);
            serverName = connectionDetails.Item1;
            port = connectionDetails.Item2;
        }
       


        /// <summary>
        /// Returns true only when GET $metadata answers 200 OK. Integrated mode sends the process's
        /// default credentials and account mode sends the supplied user, password and domain. Any
        /// other mode, SqlServerMode included, sends no credentials. Error statuses make
        /// HttpWebRequest.GetResponse throw, so they end in the catch and return false; the error
        /// dialog is shown only in SqlServerMode.
        /// </summary>
        public bool GetConnectionStatus(SQLServerAuthenticationMode authenticationMode, string userName, string password, string domain)
        {
            try
            {
                var webReq = System.Net.WebRequest.Create(new Uri(String.Format("http://{0}:{1}/Historian/v1/$metadata", serverName, port))) as HttpWebRequest;
              
                if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                {
                    webReq.Credentials = CredentialCache.DefaultCredentials;
                }
                else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
                {
                    webReq.Credentials = new NetworkCredential(userName, password, domain);
                }
                // With PreAuthenticate, WebRequest sends the authorization header on later
                // requests to the same URI once one has succeeded, instead of waiting for a new
                // challenge each time.
                webReq.PreAuthenticate = true;
                HttpWebResponse response = webReq.GetResponse() as HttpWebResponse;
                // A success status other than 200 does not throw, but it still returns false.
                if (response.StatusCode == HttpStatusCode.OK)
                { webReq.Abort(); return true; }
                return false;
            }
            catch (Exception) 
            {
                if (authenticationMode == SQLServerAuthenticationMode.SqlServerMode) 
                MessageUtil.DisplayErrorMessage("Invalid SQL database is selected");
                return false; 
            }
        }

        /// <summary>
        /// Builds the Events URL with ParseFilter and collects every page through
        /// GetAlarmsFromQuery. The out statusCode is whatever the last page request left. The
        /// paging catches its own exceptions, so this catch mainly sees failures raised before or
        /// around it, such as in ParseFilter. In that case statusCode becomes InProgress and the
        /// method returns null instead of a collection.
        /// </summary>
        internal ReadOnlyCollection<SlimEvent> GetAlarms(string startTime, string endTime, Filter filter,out ConnectStatus statusCode,SQLServerAuthenticationMode authenticationMode,string domain,string userName, string password,ColumnsManager columnsManager,int clientMode)
        {
            // get all alarms from SQL Server.
            try
            {
                string requestString =  ParseFilter(startTime, endTime, filter,columnsManager, clientMode);

                // Never null on normal return: GetAlarmsFromQuery always wraps a list, which is
                // empty when the first page failed.
                ReadOnlyCollection<SlimEvent> alarms = GetAlarmsFromQuery(requestString, out statusCode, authenticationMode,domain,userName,password);
                if (alarms == null)
                    return null;

                return alarms;
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage(" Exception in Getting Alarms " + e.Message);

            }
            // Reached only through the catch; a failure is reported as InProgress, not
            // NotConnected.
            statusCode = ConnectStatus.InProgress;
            return null;
        }

        /// <summary>
        /// Reads the SystemParameters feed and returns the host part of the HistorianPartner
        /// parameter's value. The result is an empty string when the parameter is missing, the
        /// request fails, or the feed has no "value" array. If several entries match, the last one
        /// wins.
        /// </summary>
        public string GetHistorianPartner(SQLServerAuthenticationMode authenticationMode, string userName, string password, string domain)
        {
            string historianPartnerNodeName = string.Empty;
            Dictionary<string, object> dictionary = null;
            try
            {
               
                var webReq = System.Net.WebRequest.Create(new Uri(String.Format("http://{0}:{1}/Historian/v1/SystemParameters", serverName, port))) as HttpWebRequest;
              
                if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                {
                    webReq.Credentials = CredentialCache.DefaultCredentials;
                }
                else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
                {
                    webReq.Credentials = new NetworkCredential(userName, password, domain);
                }
                webReq.PreAuthenticate = true;
                using (HttpWebResponse response = webReq.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader str = new StreamReader(response.GetResponseStream()))
                        {
                            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                            // Lifts JavaScriptSerializer's default length limit so a large
                            // parameter list can be deserialized instead of throwing.
                            jsSerializer.MaxJsonLength = int.MaxValue; ;
                            string jsonStr = str.ReadToEnd();
                            dictionary = jsSerializer.Deserialize<Dictionary<string, object>>(jsonStr);
                            // JavaScriptSerializer turns a JSON array into an ArrayList whose
                            // items are Dictionary<string, object>. A body without a "value" key
                            // throws KeyNotFoundException, which the catch absorbs.
                            System.Collections.ArrayList options = dictionary["value"] as System.Collections.ArrayList;

                            foreach (var item in options)
                            {

                                Dictionary<string, object> archestraEvent = item as Dictionary<string, object>;
                                // The name match ignores case. An entry without a Name yields null
                                // here, so ToUpperInvariant throws and the catch ends the whole
                                // scan.
                                if (archestraEvent.GetPropertyValue<string>("Name").ToUpperInvariant() == "HistorianPartner".ToUpperInvariant())
                                {
                                    // The raw value is assigned before the Uri parse. If the value
                                    // is not an absolute URI, the Uri constructor throws, and the
                                    // catch lets this raw text be returned as is.
                                    historianPartnerNodeName = archestraEvent.GetPropertyValue<string>("Value");
                                    //Modification to handle case when multiple IDAS over multiple nic cards enabled.
                                    if (!string.IsNullOrWhiteSpace(historianPartnerNodeName))
                                    {
                                        Uri uri = new Uri(historianPartnerNodeName);
                                        historianPartnerNodeName = uri.Host;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (authenticationMode == SQLServerAuthenticationMode.SqlServerMode) 
                MessageUtil.DisplayErrorMessage("Invalid SQL database is selected");
            }
            // Returns string.Empty when nothing matched and no exception hit after a partial
            // assignment.
            return historianPartnerNodeName;

        }


        /// <summary>
        /// Featch the PropertyIndex by key.
        /// </summary>
        /// <param name="seHeader"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static int GetPropertyNameIndex(SlimEventHeader seHeader, string propertyName)
        {
            if (!seHeader.propertyNames.ContainsKey(propertyName))
                return -1;
            return seHeader.propertyNames[propertyName];
        }

        /// <summary>
        /// Featch the propertyValue by key.
        /// </summary>
        /// <param name="seHeader"></param>
        /// <param name="currentEvent"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static object GetPropertyValue(SlimEventHeader seHeader, Dictionary<int, object> currentEvent, string propertyName)
        {
            int propertyNameIndex = GetPropertyNameIndex(seHeader, propertyName.ToLowerInvariant());
            if (propertyNameIndex == -1)
                return null;
            if (!currentEvent.ContainsKey(propertyNameIndex))
                return null;
            return currentEvent[propertyNameIndex];
        }

        /// <summary>
        /// Fill the value to the specified row.
        /// </summary>
        /// <param name="row">DataTable row.</param>
        /// <param name="columnName">The Column to be added</param>
        /// <param name="value">the value to be added</param>
        private static void SetColumnValue(DataRow row, string columnName, object value)
        {
            if (row.Table.Columns.Contains(columnName))
            {
                row[columnName] = value;
            }
        }

        /// <summary>
        /// Fill the value to the specified row. 
        /// </summary>
        /// <param name="eventTable">DataTable object.</param>
        /// <param name="tfManager">TimeFormat Manager.</param>
        /// <param name="LocHelper">Localized Helper object.</param>
        /// <param name="newSlimEvent">New event object.</param>
        internal static void ConvertToDataRow(ref DataTable eventTable, TimeFormatManager tfManager,
            LocalizationHelper LocHelper, SlimEvent newSlimEvent)
        {
            foreach (Dictionary<int, object> propertyDictionary in newSlimEvent.propertyValues)
            {
                Dictionary<int, object> dictionary = propertyDictionary;
                // Convert.ToBoolean(null) returns false, so a record without IsAlarm is handled as
                // an event.
                bool isAlarm = Convert.ToBoolean(GetPropertyValue(newSlimEvent.header, dictionary, "IsAlarm"));

                // The row is created before the ID check, but a skipped row is never added to the
                // table.
                DataRow row = eventTable.NewRow();
                var idvalue = GetPropertyValue(newSlimEvent.header, dictionary, "ID");
                if (idvalue == null)
                {
                    // A record without ID is skipped, and the later records of this SlimEvent are
                    // still processed.
                    continue;
                }
                // A byte[] ID is read as a GUID, which requires exactly 16 bytes; any other ID
                // type is stored as its ToString text. The same text goes to Alarm_ID for alarms
                // and to ID for all records.
                string strUID = idvalue.GetType() == typeof(byte[]) ? new Guid(idvalue as byte[]).ToString() : idvalue.ToString();
                if (isAlarm)
                {
                    SetColumnValue(row, "Alarm_ID", strUID);
                }
                SetColumnValue(row, "ID", strUID);

                object objVal = GetPropertyValue(newSlimEvent.header, dictionary, "EventTime");
              
                // get the localized picture and store in the table.
                if (objVal != null)
                {
                    // ConvertTo goes through Convert.ChangeType with the current culture, so
                    // string times are parsed in that culture before being turned into UTC.
                    DateTime eventTime = objVal.ConvertTo<DateTime>().ToUniversalTime();


                    // Event times before the year 2000 leave UTCTime as DBNull, but the local time
                    // columns below are still filled from the same value.
                    if (eventTime.Year < 2000)
                    {
                        row["UTCTime"] = DBNull.Value;
                    }
                    else
                    {
                        row["UTCTime"] = eventTime;
                    }
                    //For alarms received over Redundancy Channel
                    //Event time is set has Unspecified and is in UTC
                    
                    eventTime = DateTime.SpecifyKind(eventTime, DateTimeKind.Unspecified);
                    // When there is no origination time, the event time is used, so TimeOAT then
                    // shows the event time.
                    object tempOATValue = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_OriginationTime");
                    if (tempOATValue == null)
                    {
                        tempOATValue = eventTime;
                    }

                    SetColumnValue(row, "EventTime", tfManager.GetTimeFromUTCByZone(eventTime));

                    objVal = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_ShelveStartTime");
                    if (objVal != null)
                    {
                        //For alarms received over Redundancy Channel
                        //Event time is set has Unspecified and is in UTC
                        DateTime shelveStartTime = DateTime.SpecifyKind(objVal.ConvertTo<DateTime>().ToUniversalTime(),DateTimeKind.Unspecified);
                        // A shelve start time equal to DateTime.MinValue counts as "not shelved"
                        // and leaves Alarm_ShelveStartTime empty.
                        if (shelveStartTime > DateTime.MinValue)
                        {
                            SetColumnValue(row, "Alarm_ShelveStartTime", tfManager.GetTimeFromUTCByZone(shelveStartTime));
                        }
                    }

                    row["TimeLCT"] = tfManager.GetTimeFromUTCByZone(eventTime);
                    // The origination time gets the same treatment as the event time: converted to
                    // UTC, its kind cleared, then shown in the configured zone.
                    row["TimeOAT"] = tfManager.GetTimeFromUTCByZone(DateTime.SpecifyKind
                        (tempOATValue.ConvertTo<DateTime>().ToUniversalTime(),DateTimeKind.Unspecified));

                    if (isAlarm)
                    {
                        // For alarms, the raw origination column copies the already-converted
                        // TimeOAT value instead of the source value.
                        SetColumnValue(row, "Alarm_OriginationTime", row["TimeOAT"]);
                    }
                    row["TimeLCTOAT"] = tfManager.GetTimeFromUTCByZone(eventTime);
                }

                // received time.
                objVal = GetPropertyValue(newSlimEvent.header, dictionary, "ReceivedTime");
                if (objVal != null)
                {
                    //For alarms received over Redundancy Channel
                    //Event time is set has Unspecified and is in UTC
                    DateTime receivedTime = DateTime.SpecifyKind(objVal.ConvertTo<DateTime>().ToUniversalTime(),DateTimeKind.Unspecified);

                    SetColumnValue(row, "ReceivedTime", tfManager.GetTimeFromUTCByZone(receivedTime));
                }

                // Priority
                objVal = GetPropertyValue(newSlimEvent.header, dictionary, "Priority");
                // Priority is written only when present, so a missing priority stays DBNull
                // instead of becoming 0.
                if(objVal != null)
                    row["Priority"] = Convert.ToInt32(objVal);

                // Type Class
                row["Type"] = GetPropertyValue(newSlimEvent.header, dictionary, "Type").ToString();
                // The as-string cast yields null for a missing or non-string Provider_System.
                row["Provider"] = GetPropertyValue(newSlimEvent.header, dictionary, "Provider_System") as string;

                if (isAlarm)
                {
                    // alarm             
                    SetColumnValue(row, "Alarm_InAlarm", Convert.ToBoolean(GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_InAlarm")).ToString());
                    SetColumnValue(row, "Alarm_Acknowledged", Convert.ToBoolean(GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_Acknowledged")).ToString());
                    SetColumnValue(row, "Alarm_Condition", GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_Condition") as string);
                    object limit = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_LimitString") as string;
                    SetColumnValue(row, "Alarm_LimitString", limit);
                    // The limit text goes both to the raw Alarm_LimitString column and to the
                    // display column Limit.
                    row["Limit"] = limit;
                    string state = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_State") as string;
                    SetColumnValue(row, "Alarm_State", state);
                    string localizerStr = "";
                    try
                    {
                        // GetLocalizationString receives the trimmed, upper-cased state as its
                        // key. If that throws, or the state is null, the raw state text is used as
                        // the key instead.
                        localizerStr = StringUtil.GetLocalizationString(state.ToString().Trim().ToUpper());
                    }
                    catch
                    {
                        localizerStr = state;
                    }
                    // The displayed State is the localized text for the raw state. The duration
                    // checks further down compare this column against AlarmState names.
                    row["State"] = LocHelper.GetLocalizedState(state,localizerStr);
                    string stateOutString;
                    // StringUtil.StateMapping is a static map from localization key back to raw
                    // state, shared by every call. Each new key is added once, and later rows with
                    // the same key reuse the entry.
                    if (!StringUtil.StateMapping.TryGetValue(localizerStr, out stateOutString))
                    {
                        try
                        {
                            // A duplicate key raises ArgumentException, which is logged instead of
                            // aborting the row.
                            StringUtil.StateMapping.Add(localizerStr, state);
                        }
                        catch (ArgumentException ex)
                        {
                            MessageUtil.LogWarningMessage("Failed to add item to dictioanry " + ex.Message);
                        }

                    }
                    string strTypeOrg = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_Type") as string;
                    SetColumnValue(row, "Alarm_Type", strTypeOrg);
                    SetColumnValue(row, "Alarm_TagType", GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_TagType") as string);
                    // Class is a display column that must exist in the table; Alarm_Class mirrors
                    // it when present.
                    row["Class"] = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_Class") as string;
                    SetColumnValue(row, "Alarm_Class", row["Class"]);
                    SetColumnValue(row, "IsAlarm", "True");
                    
                }
                else
                {
                    // event.
                    row["Class"] = "Event";
                    // IsAlarm is stored as the text "True" or "False", not as a boolean.
                    SetColumnValue(row, "IsAlarm", "False");
                }

                // Value and ValueString carry the same text.
                row["Value"] = GetPropertyValue(newSlimEvent.header, dictionary, "ValueString") as string;
                SetColumnValue(row, "ValueString", row["Value"]);
                // operator.
                row["Node"] = GetPropertyValue(newSlimEvent.header, dictionary, "Provider_NodeName") as string;
                SetColumnValue(row, "Provider_NodeName", row["Node"]);

                row["OperatorFullName"] = GetPropertyValue(newSlimEvent.header, dictionary, "User_Name") as string;
                SetColumnValue(row, "User_Name", row["OperatorFullName"]);

                row["OperatorNode"] = GetPropertyValue(newSlimEvent.header, dictionary, "User_NodeName") as string;
                SetColumnValue(row, "User_NodeName", row["OperatorNode"]);

                string account = GetPropertyValue(newSlimEvent.header, dictionary, "User_Account") as string;
                SetColumnValue(row, "User_Account", account);
                // The split accepts both '/' and '\\' as separators. For example, "Plant\\op1"
                // gives OperatorDomain "Plant" and Operator "op1". An account without a separator
                // goes whole into OperatorDomain and leaves Operator unset. For "a/b/c", parts
                // after the second are ignored.
                if (!string.IsNullOrEmpty(account))
                {
                    // There are two types of user accounts. 
                    //   1. Domain account like: domain\user.
                    //   2. Local account like: (Local)\user
                    // Split the account name to get domain name and account name.
                    string[] array = account.Split(new[] {'/', '\\'});
                    // Split always returns at least one element, so this holds for any non-empty
                    // account.
                    if (array.Length != 0)
                    {
                        row["OperatorDomain"] = array[0];
                        // operator.
                        if (array.Length > 1)
                        {
                            row["Operator"] = array[1];
                        }
                    }

                }

                // Priority should be Severity.
                var valSeverity = GetPropertyValue(newSlimEvent.header, dictionary, "Severity");
                SetColumnValue(row, "Severity", valSeverity);
                // User1 holds severity as a decimal; Convert.ToDecimal(null) gives 0, so a missing
                // severity sorts as 0.
                row["User1"] = Convert.ToDecimal(valSeverity);
                string comment = GetPropertyValue(newSlimEvent.header, dictionary, "Comment") as string;
                string group = GetPropertyValue(newSlimEvent.header, dictionary, "Source_Area") as string;
                row["Name"] = GetPropertyValue(newSlimEvent.header, dictionary, "Source_ProcessVariable") as string;
                row["Group"] = group;
                
                // The localized comment is built from the Name, Provider and Group cells as text;
                // a null comment is passed as an empty string.
                row["AlarmComment"] = LocHelper.GetLocalizedAlarmComment(
                                        row["Name"].ToString(),
                                        row["Provider"].ToString(),
                                        row["Group"].ToString(),
                                        comment==null?"":comment);
                SetColumnValue(row, "Comment", comment);

                // The remaining properties are copied unchanged into optional columns of the same
                // name. Source_ProcessVariable and Source_Area reuse the Name and Group values
                // already read.
                SetColumnValue(row, "InTouchType", GetPropertyValue(newSlimEvent.header, dictionary, "InTouchType"));
                SetColumnValue(row, "Provider_InstanceName", GetPropertyValue(newSlimEvent.header, dictionary, "Provider_InstanceName"));
                SetColumnValue(row, "Provider_SystemVersion", GetPropertyValue(newSlimEvent.header, dictionary, "Provider_SystemVersion"));
                SetColumnValue(row, "Provider_ApplicationName", GetPropertyValue(newSlimEvent.header, dictionary, "Provider_ApplicationName"));
                SetColumnValue(row, "Provider_System", GetPropertyValue(newSlimEvent.header, dictionary, "Provider_System"));
                SetColumnValue(row, "User_Agent", GetPropertyValue(newSlimEvent.header, dictionary, "User_Agent"));
                SetColumnValue(row, "Verifier_NodeName", GetPropertyValue(newSlimEvent.header, dictionary, "Verifier_NodeName"));
                SetColumnValue(row, "Verifier_Account", GetPropertyValue(newSlimEvent.header, dictionary, "Verifier_Account"));
                SetColumnValue(row, "Verifier_Name", GetPropertyValue(newSlimEvent.header, dictionary, "Verifier_Name"));
                SetColumnValue(row, "Verifier_Agent", GetPropertyValue(newSlimEvent.header, dictionary, "Verifier_Agent"));
                SetColumnValue(row, "Source_ProcessVariable", row["Name"]);
                SetColumnValue(row, "Source_Units", GetPropertyValue(newSlimEvent.header, dictionary, "Source_Units"));
                SetColumnValue(row, "Source_ConditionVariable", GetPropertyValue(newSlimEvent.header, dictionary, "Source_ConditionVariable"));
                SetColumnValue(row, "Source_Object", GetPropertyValue(newSlimEvent.header, dictionary, "Source_Object"));
                SetColumnValue(row, "Source_HierarchicalObject", GetPropertyValue(newSlimEvent.header, dictionary, "Source_HierarchicalObject"));
                SetColumnValue(row, "Source_Area", row["Group"]);
                SetColumnValue(row, "Source_HierarchicalArea", GetPropertyValue(newSlimEvent.header, dictionary, "Source_HierarchicalArea"));
                SetColumnValue(row, "Source_Engine", GetPropertyValue(newSlimEvent.header, dictionary, "Source_Engine"));
                SetColumnValue(row, "Source_Platform", GetPropertyValue(newSlimEvent.header, dictionary, "Source_Platform"));

                if (isAlarm)
                {
                    // 1. DurationMs.
                    var valDurationMs = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_DurationMs");
                    if (valDurationMs != null)
                    {
                        long Ms = Convert.ToInt64(valDurationMs);
                        if (Ms > 0)
                        {
                            // The total alarm duration is shown only for positive values and only
                            // when the State cell equals the UNACK_RTN or ACK_RTN name. For other
                            // states, or zero or negative durations, both duration columns stay
                            // empty.
                            if (row["State"].Equals(AlarmState.UNACK_RTN.ToString()) ||
                                row["State"].Equals(AlarmState.ACK_RTN.ToString()))
                            {
                                row["AlarmDuration"] = DateUtil.ConvertMSToTimeFormat(Ms.ToString());
                                // IDM:396566. In order to correctly sort by Duration, needs to keep the 
                                // a copy which is stored in MSform, will get the MS from table and convert to time when detach.
                                SetColumnValue(row, "Alarm_DurationMs", valDurationMs.ToString());
                            }
                        }
                    }

                    // 2. IDM:307968 added Alarm Duration in Alarm Gird.
                    var valUnAckDurationMs = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_UnAckDurationMs");
                    if (valUnAckDurationMs != null)
                    {
                        long Ms = Convert.ToInt64(valUnAckDurationMs);
                        if (Ms > 0)
                        {
                            // The unacknowledged duration is shown only for positive values and
                            // only when the State cell equals the ACK_ALM or ACK_RTN name, that
                            // is, once the alarm has been acknowledged.
                            if (row["State"].Equals(AlarmState.ACK_ALM.ToString()) ||
                                row["State"].Equals(AlarmState.ACK_RTN.ToString()))
                            {
                                row["UnAckDuration"] = DateUtil.ConvertMSToTimeFormat(Ms.ToString());
                                // IDM:396566. In order to correctly sort by Duration, needs to keep the 
                                // a copy which is stored in MSform, will get the MS from table and convert to time when detach.
                                SetColumnValue(row, "Alarm_UnAckDurationMs", valUnAckDurationMs.ToString());
                            }
                        }
                    }

                   // Column 'Alarm_IsSilenced'
                    SetColumnValue(row, "Alarm_IsSilenced", Convert.ToBoolean(GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_IsSilenced")));
                    //Column 'Alarm_IsShelved'
                    SetColumnValue(row, "Alarm_IsShelved", Convert.ToBoolean(GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_IsShelved")));
                    //Column 'Alarm_ShelveReason'
                    SetColumnValue(row, "Alarm_ShelveReason", GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_ShelveReason"));
                    //Column 'Alarm_ShelveDurationMs'                
                    objVal = GetPropertyValue(newSlimEvent.header, dictionary, "Alarm_ShelveDurationMs");
                    // The shelve duration is kept twice: as raw milliseconds text and as the
                    // formatted ShelveDuration.
                    if (objVal != null)
                    {
                        var ms = objVal.ToString();
                        SetColumnValue(row, "Alarm_ShelveDurationMs", ms);
                        var duration = DateUtil.ConvertMSToTimeFormat(ms);
                        SetColumnValue(row, "ShelveDuration", duration);
                    }
              }

                // others. Hide the column.
                object val = GetPropertyValue(newSlimEvent.header, dictionary, "PreviousValueString") as string;
                SetColumnValue(row, "PreviousValueString", val);
                SetColumnValue(row, "EventTimeUTCOffsetMins", GetPropertyValue(newSlimEvent.header, dictionary, "EventTimeUTCOffsetMins"));
                // Store a hidden copy of columns. IDM:223245.
                // IDM:298008. Fixed the issue that the grid will change the background color in selected row.
                // To fix this, when setting the data and filtering data for ultragrid, we manually set the background color, when select it or use the "ResetColor" to set is default color,
                // the "GetBackGroundColor" should still give the default color.
                // here we cache the default background color by adding hidden columns.
                row["StateBak"] = row["State"];
                // The Bak columns copy the display values after every other column is set, so they
                // hold the final State, Class and Type.
                row["ClassBak"] = row["Class"];
                row["TypeBak"] = row["Type"];
                // AlarmCommentBak copies the raw Comment column, not the localized AlarmComment,
                // so the table must contain a Comment column.
                row["AlarmCommentBak"] = row["Comment"];

                // The row is added only after every column is set; an exception before this point
                // leaves the row out of the table.
                eventTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Gets alarms from the specified query.
        /// </summary>
        /// <param name="requestString">The request string.</param>
        private static ReadOnlyCollection<SlimEvent> GetAlarmsFromQuery(string requestString, out ConnectStatus statusCode,SQLServerAuthenticationMode authenticationMode,string domain,string userName, string password)
        {
            MessageUtil.LogTraceMessage(requestString);
            List<SlimEvent> newEvents = new List<SlimEvent>();
            GetAllAlarmFromQuery(requestString, "",out statusCode,authenticationMode,domain,userName,password, ref newEvents);
            return newEvents.AsReadOnly();
        }

        /// <summary>
        /// Getting all Alarms from odata query
        /// </summary>
        /// <param name="requestString">Odata Query Uri</param>
        /// <param name="statusCode">Connect Status Code</param>
        /// <param name="newEvents">List of Alarms Populated during the Traversal</param>
        private static void GetAllAlarmFromQuery(string requestString, string nextLink, out ConnectStatus statusCode, SQLServerAuthenticationMode authenticationMode, string domain, string userName, string password, ref List<SlimEvent> newEvents)
        {
            statusCode = ConnectStatus.NotConnected;
            try
            {
                string requestString1 = requestString;
                if (!string.IsNullOrEmpty(nextLink))
                {
                    requestString1 = requestString + nextLink;
                }
                var webReq = System.Net.WebRequest.Create(new Uri(requestString1));
                if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                {
                    webReq.Credentials = CredentialCache.DefaultCredentials;
                }
                else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
                {
                    webReq.Credentials = new NetworkCredential(userName, password, domain);
                }
                else
                {
                    // Modes other than the two Windows modes show an error, yet the request is
                    // still sent without credentials.
                    MessageUtil.DisplayErrorMessage("Invalid SQL database is selected");
                }
                webReq.PreAuthenticate = true;

                nextLink = "";
                // statusCode becomes Connected only when this page answers 200 OK.
                ParseWebResponse(ref statusCode, newEvents, webReq, out nextLink);

                if (!string.IsNullOrEmpty(nextLink))
                {
                    MessageUtil.LogTraceMessage("ODATA Uri skipTokenLink " + requestString + "&$skiptoken=" + nextLink);
                    GetAllAlarmFromQuery(requestString, "&$skiptoken=" + nextLink, out statusCode, authenticationMode, domain, userName, password, ref newEvents);
                }

            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage(" Exception in Getting Alarms from Query " + e.Message);
            }
        }
        
        /// <summary>
        /// Parsing webResponse to get Alarms Payload and Checking Continuation Token
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="newEvents"></param>
        /// <param name="req"></param>
        /// <param name="nextLink"></param>
        private static void ParseWebResponse(ref ConnectStatus statusCode, List<SlimEvent> newEvents, WebRequest req, out string nextLink)
        {
            nextLink = string.Empty;
            using (WebResponse response = req.GetResponse() as HttpWebResponse)
            {
                if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                {
                    statusCode = ConnectStatus.Connected;
                    using (GZipStream zip = new GZipStream(response.GetResponseStream(), CompressionMode.Decompress))
                    {
                        using (BsonReader reader = new BsonReader(zip))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            SlimEvent newSlimEvent = serializer.Deserialize<SlimEvent>(reader);
                            // Logs header.Count, the count the service reports in this page's
                            // header.
                            MessageUtil.LogTraceMessage("Received Alarms" + newSlimEvent.header.Count.ToString());
                            newEvents.Add(newSlimEvent);
                            if (!string.IsNullOrEmpty(newSlimEvent.header.skipToken))
                                nextLink = newSlimEvent.header.skipToken;
                            req.Abort();
                        }
                    }                
                }
            }
        }
          
        /// <summary>
        /// Builds the Events query URL. startTime and endTime go inside datetimeoffset'...'
        /// unchanged, so they must already be valid OData literals. Only the filter criteria are
        /// URL-encoded; the literal spaces and quotes elsewhere are left for Uri to escape. A null
        /// filter throws NullReferenceException here, which GetAlarms catches.
        /// </summary>
        private string ParseFilter(string startTime, string endTime, Filter filter, ColumnsManager columnsManager, int clientMode)
        {
            string requestString;
            string filterOdataString = filter.ODATAFilterCriteria;
            filterOdataString=HttpUtility.UrlEncode(filterOdataString);
            if(!string.IsNullOrEmpty(filterOdataString))
            {
                // Note the placeholder order: the IsAlarm condition {6} comes before the user
                // filter {5}. For example, Alarms_History with criteria C gives "... EventTime lt
                // datetimeoffset'end'  and IsAlarm eq true and C".
                requestString = String.Format("http://{0}:{1}/Historian/v1/Events?$format=slimevent&$top={2}&$filter=EventTime gt datetimeoffset'{3}' and EventTime lt datetimeoffset'{4}' {6} and {5}", serverName, port, 100000, startTime, endTime, filterOdataString,GetTypeOfAlarms(clientMode));
            }
            else
            {
                // $top is fixed at 100000 here; further results arrive through the skip tokens
                // handled in GetAllAlarmFromQuery.
                requestString = String.Format("http://{0}:{1}/Historian/v1/Events?$format=slimevent&$top={2}&$filter=EventTime gt datetimeoffset'{3}' and EventTime lt datetimeoffset'{4}' {5}", serverName, port, 100000, startTime, endTime,GetTypeOfAlarms(clientMode));
            }
            MessageUtil.LogTraceMessage("ODATA Uri " + requestString);
            return requestString;
        }
        
        /// <summary>
        /// The leading " and" lets the result be appended straight after the time range. Any mode
        /// other than historical alarms or events adds no IsAlarm condition, so both kinds are returned.
        /// </summary>
        private string GetTypeOfAlarms(int clientMode)
        {
            switch (clientMode)
            {
                case (int)ClientMode.Alarms_History:
                return " and IsAlarm eq true";
                case (int)ClientMode.Historical_Events:
                return " and IsAlarm eq false";
            }
            return string.Empty;
        }

        /// <summary>
        /// Conversion from time span string to milliseconds
        /// </summary>
        /// <param name="timeFormat"></param>
        /// <returns></returns>
        public static int ConvertTimeSpanToMs(string timeFormat)
        {
            // 0 07:47:26.4359200
            timeFormat = timeFormat.Trim(new[] { '\'' });
            // Only the quote characters are trimmed. The text must then have days and hh:mm:ss,
            // optionally followed by a millisecond count, which is 0 when absent. Fractional seconds
            // after the '.' are dropped.
            int days = (Convert.ToInt32(timeFormat.Split(' ')[0]) * 24 * 60 * 60 * 1000);
            // Trace for "0 07:47:26.4359200": days 0, hours 7×3,600,000 = 25,200,000, minutes
            // 47×60,000 = 2,820,000, seconds 26×1,000 = 26,000. There is no third part, so the
            // total is 28,046,000.
            int hours = (Convert.ToInt32(timeFormat.Split(' ')[1].Split(':')[0]) * 60 * 60 * 1000);
            int minutes = (Convert.ToInt32(timeFormat.Split(' ')[1].Split(':')[1]) * 60 * 1000);
            int seconds = (Convert.ToInt32(timeFormat.Split(' ')[1].Split(':')[2].Split('.')[0]) * 1000);
            // A third space-separated part is added as milliseconds, e.g. "1 00:00:00 250" gives
            // 86,400,000 + 250 = 86,400,250. A total above int.MaxValue (about 24.8 days) does not
            // fit the int result.
            int ms = timeFormat.Split(' ').Length > 2 ? Convert.ToInt32(timeFormat.Split(' ')[2]) : 0;
            return (days + hours + minutes + seconds + ms);
        }

        /// <summary>
        /// Queries ProcessValues for the FQN SysStatusMode and reports its Text. It returns true
        /// only when the last returned row has that FQN (case ignored) and a non-null Value. In
        /// every other case, including failed requests, an empty array, or a row without FQN, Value
        /// or Text, it returns false with historianStatusValue left empty. The error dialog appears
        /// only in SqlServerMode.
        /// </summary>
        internal bool CheckHistorianStatus(ServerDetails serverDetails, out string historianStatusValue)
        {
            historianStatusValue = string.Empty;
            string SysStatusMode = "SysStatusMode";
            string historianPartnerNodeName = string.Empty;
            Dictionary<string, object> dictionary = null;
            try
            {
                // The FQN goes into the filter as a quoted literal, and the URL is not otherwise
                // encoded.
                string requestString = String.Format("http://{0}:{1}/Historian/v1/ProcessValues?$filter=FQN eq '{2}'", serverName, port, SysStatusMode);

                var webReq = System.Net.WebRequest.Create(new Uri(requestString)) as HttpWebRequest;

                if (serverDetails.AuthenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                {
                    webReq.Credentials = CredentialCache.DefaultCredentials;
                }
                else if (serverDetails.AuthenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
                {
                    webReq.Credentials = new NetworkCredential(serverDetails.UserName, serverDetails.Password, serverDetails.Domain);
                }        
                webReq.PreAuthenticate = true;
                using (HttpWebResponse response = webReq.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader str = new StreamReader(response.GetResponseStream()))
                        {
                            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                            jsSerializer.MaxJsonLength = int.MaxValue; ;
                            string jsonStr = str.ReadToEnd();
                            dictionary = jsSerializer.Deserialize<Dictionary<string, object>>(jsonStr);
                            System.Collections.ArrayList options = dictionary["value"] as System.Collections.ArrayList;
                            if (options.Count > 0) //Use the last row
                            {
                                Dictionary<string, object> archestraEvent = options[options.Count - 1] as Dictionary<string, object>;
                                if (archestraEvent != null)
                                {
                                    if (archestraEvent["FQN"].ToString().ToUpperInvariant().Equals(SysStatusMode.ToUpperInvariant())
                                        && archestraEvent["Value"] != null)
                                    {
                                        // Text is read by indexer, so a row without it throws
                                        // KeyNotFoundException. The catch turns that into a false
                                        // return, and the out value stays empty.
                                        historianStatusValue = archestraEvent["Text"].ToString();
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                 if (serverDetails.AuthenticationMode == SQLServerAuthenticationMode.SqlServerMode) 
                MessageUtil.DisplayErrorMessage("Invalid SQL database is selected");
            }
            return false;

        }

    }

    /// <summary>
    /// Extension methods for events
    /// </summary>
    public static class EventExtensions
    {
        /// <summary>
        /// Convert the value to the Set value
        /// </summary>
        /// <typeparam name="TResultType">The type of result after conversion</typeparam>
        /// <param name="value">The input value</param>
        /// <returns>The converted value</returns>
        public static TResultType ConvertTo<TResultType>(this object value)
        {
            try
            {
                Type resultType = Nullable.GetUnderlyingType(typeof(TResultType)) ?? typeof(TResultType);
                TResultType converted = (TResultType)Convert.ChangeType(value, resultType, CultureInfo.CurrentCulture);
                return converted;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method is used to get the property for a event in an archestra event
        /// </summary>
        /// <param name="archestraEvent">The archestra event</param>
        /// <param name="propertyName">The property name</param>
        /// <returns>property if key is present or null if not present</returns>
        public static object GetProperty(this Dictionary<string, object> archestraEvent, string propertyName)
        {
            try
            {
                if (archestraEvent == null)
                {
                    throw new ArgumentNullException("archestraEvent");
                }

                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    throw new ArgumentNullException("propertyName");
                }

                if (!archestraEvent.ContainsKey(propertyName))
                {
                    return null;
                }
                object value = archestraEvent[propertyName];
                return value;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method is used to get the property value for a event in an archestra event
        /// </summary>
        /// <param name="archestraEvent">This is the archestra event</param>
        /// <param name="propertyName">This is the property name</param>
        /// <returns>The property value</returns>
        public static string GetPropertyValue(this Dictionary<string, object> archestraEvent, string propertyName)
        {
            try
            {
                object value = archestraEvent[propertyName];

                if (value != null)
                {
                    return Convert.ToString(value, CultureInfo.CurrentCulture);
                }

                return null;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// This method is used to get the property value for a event in an archestra event
        /// </summary>
        /// <typeparam name="TPropertyType">The property type</typeparam>
        /// <param name="archestraEvent">This is the archestra event</param>
        /// <param name="propertyName">This is the property name</param>
        /// <returns>The property value</returns>
        public static TPropertyType GetPropertyValue<TPropertyType>(this Dictionary<string, object> archestraEvent, string propertyName)
        {
            TPropertyType typedPropertyValue = default(TPropertyType);

            try
            {
                object value = GetProperty(archestraEvent, propertyName);
                if (value != null)
                {
                    typedPropertyValue = ConvertTo<TPropertyType>(value);
                }
            }
            catch
            {
                throw;
            }

            return typedPropertyValue;
        }

        /// <summary>
        /// This method is used to get the property value for a event in an Stringent Alarm Event.
        /// </summary>
        /// <typeparam name="TPropertyType">The property type</typeparam>
        /// <param name="archestraEvent">This is the archestra event</param>
        /// <param name="propertyName">This is the property name</param>
        /// <param name="defaultValue">This is the default value in case of any exceptions </param>
        /// <returns>The property value</returns>
        public static TPropertyType GetPropertyValue<TPropertyType>(this Dictionary<string, object> archestraEvent, string propertyName, TPropertyType defaultValue)
        {
            TPropertyType typedPropertyValue = defaultValue;

            try
            {
                object value = GetProperty(archestraEvent, propertyName);
                if (value != null)
                {
                    typedPropertyValue = ConvertTo<TPropertyType>(value);
                }
            }
            catch (FormatException)
            {
                typedPropertyValue = defaultValue;
            }
            catch (OverflowException)
            {
                typedPropertyValue = defaultValue;
            }
            catch (InvalidCastException)
            {
                typedPropertyValue = defaultValue;
            }

            return typedPropertyValue;
        }
    }

}
