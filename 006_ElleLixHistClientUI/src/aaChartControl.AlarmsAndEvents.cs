/*
 * Builds the alarm and event overlay for the trend chart and draws each request's trend data.
 * ReadAlarmData adds to TotalEvent for every request that carries an alarm data set and collects
 * those requests. DrawTrendAlarmData then hands each visible trend item to DrawAlarmsAndEvents,
 * which uses TotalEvent to choose between full alarm bands with event markers, a dot series, or no
 * overlay. For full drawing, FindAlarmsAndEvents filters event rows to the item's tag, server and
 * time window, fills the item's EventsList and pairs set and clear rows into Alarm objects.
 * UpdateAlarmsSeries turns each alarm into a colored series, and UpdateEventSeries then reads
 * EventsList to place image markers, so it must run after the alarms are found. DrawTrendData
 * draws values, applying overrides from a user-defined query's first row and repeating
 * auto-scaling for expression tags.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;

using Dundas.Charting.WinControl;
using Data = System.Data;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.UI;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using ElleLix.Diagnostics;


namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Event Analysis Trend Control
    /// </summary>
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        #region Methods

        /// <summary>
        /// To get the reqests which have alarmdataset on them and to get the total event out of these requests
        /// </summary>
        /// <param name="alarmDataRequests">alarm requests where the event data are stored </param>
        /// <param name="request">actual request which may have event</param>
        private void ReadAlarmData(List<aaTrendDataRequest> alarmDataRequests, aaTrendDataRequest request)
        {
            // Requests without an alarm data set, or whose set has no tables, are neither counted
            // nor collected, so later drawing never sees them.
            if (request.AlarmDataSet != null)
            {
                int totalAlarmSet;
                int totalAlarmCleared;
                int totalEvents;
                Data.DataTableCollection dTableCol = request.AlarmDataSet.Tables;
                if (dTableCol != null && dTableCol.Count > 0)
                {
                    Data.DataTable alarmsDataTable = dTableCol[0];
                    if (alarmsDataTable != null)
                    {
                        // Only the first table is read, and its Type column must be a string
                        // column for Field<string> to work.
                        totalAlarmSet = alarmsDataTable.AsEnumerable().Where(row => row.Field<string>("Type") == "Alarm.Set").Count();
                        totalAlarmCleared = alarmsDataTable.AsEnumerable().Where(row => row.Field<string>("Type") == "Alarm.Clear").Count();
                        totalEvents = alarmsDataTable.AsEnumerable().Where(row => row.Field<string>("Type") == "Application.Write" 
                            || row.Field<string>("Type") == "User.Write" 
                            || row.Field<string>("Type") == "User.Write.Secured" 
                            || row.Field<string>("Type") == "User.Write.Verified"
                            || row.Field<string>("Type") == "Alarm.Acknowledged" ).Count();
                        // TotalEvent is accumulated across calls rather than reset here. Each
                        // set/clear pair counts once, through the larger of the two counts.
                        // Example: 3 Alarm.Set, 5 Alarm.Clear and 2 User.Write rows add 2 + 5 = 7.
                        this.TotalEvent += totalEvents + (totalAlarmSet >= totalAlarmCleared ? totalAlarmSet : totalAlarmCleared);
                        // The request is collected only when its first table exists, even if none
                        // of its rows matched a counted type.
                        alarmDataRequests.Add(request);
                    }
                }
            }
        }

        /// <summary>
        /// If trend is not in Event analysis mode, set the point colors of Trend Items
        /// </summary>
        /// <param name="requests">All the requests that are created</param>      
        private void SetTrendItemColors(SortedList requests)
        {
            // Recoloring applies only to requests that have finished retrieving and are not in
            // alarm/event mode; the other requests keep their current point colors.
            foreach (aaTrendDataRequest request in requests.Values)
            {
                //not in alarm event mode
                if (!request.IsAlarmEventEnabled && request.RetrieveCompleted)
                {
                    foreach (aaTrendItem item in request.TrendItems)
                    {
                        item.SetPointColors();                        
                        // After the points are recolored, the out-of-range annunciation is
                        // refreshed only for the item that is currently selected.
                        if (SelectedItem == item)
                        {
                            AnnunciateOutOfRange();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw a trend data in the chart
        /// </summary>
        /// <param name="request">tag to draw the trend data in</param>
        private void DrawTrendData(aaTrendDataRequest request)
        {
            // flag to show the UOM features were not licensed or we couldn't flow the UOM for Static queries
            bool hasUOMLicenseFailedValue = false;
            /// don't want to warn multiple times for each expression for adding more than one expression
            bool isWarned = false;

            // Each item starts from the request's resolution, cycle count and retrieval mode. A
            // user-defined query may then replace these through the ref parameters, and may
            // replace the item's tag.
            foreach (aaTrendItem trendItem in request.TrendItems)
            {
                int resolution = request.Resolution;
                int cycleCount = request.CycleCount;
                aaRetrievalMode retrievalMode = request.RetrievalMode;

                aaTrendItem originalTagItem = trendItem;
                if (request.UseUserDefinedQuery)
                {
                    // Parameters are taken from the first row of the query's result table, and the
                    // tag is swapped only when the request holds exactly one item.
                    GetUserDefinedQueryPlotingParameter(request.DataSet, ref originalTagItem, ref resolution, ref cycleCount, ref retrievalMode, request.TrendItems.Count);
                }

                // The license-failure flag is ORed across items, so one failing item is enough to
                // set EventsUOMLicenseFailed at the end.
                hasUOMLicenseFailedValue = hasUOMLicenseFailedValue || originalTagItem.HasUOMLicenseFailedValue;
                // An expression tag with no data is reported and skipped entirely: it is not drawn
                // and not auto-scaled.
                if ((originalTagItem.Data.Count < 1) && (originalTagItem.Tag.IsExpression))
                {
                    Logger.LogWarning(s_localizer.Format("Warning_invalidExpression") + originalTagItem.Name);
                    if (originalTagItem.HasUOMLicenseFailedValue)
                    {
                        Logger.LogWarning(s_localizer.Format("Warning_No_AdancedLicense_ForExp") + originalTagItem.Name);
                        // isWarned stops the check below from logging a second license warning for
                        // later expression items once this branch has logged one.
                        isWarned = true;
                    }

                    continue;
                }

                if (!isWarned && originalTagItem.HasUOMLicenseFailedValue && originalTagItem.Tag.IsExpression)
                {
                    Logger.LogWarning(s_localizer.Format("Warning_No_AdancedLicense_ForExp") + originalTagItem.Name);
                }

                if (originalTagItem.Tag.IsExpression)
                {
                    try
                    {
                        // The value in column index 10 of the first data point's source row is
                        // compared with the tag's units. When they differ, it is copied into both
                        // Units and OriginalUnits. Any exception here, such as a short row, is
                        // logged and drawing continues.
                        if (originalTagItem.Tag.Units != originalTagItem.Data[0].Row.ItemArray[10].ToString())
                        {
                            originalTagItem.Tag.OriginalUnits = originalTagItem.Tag.Units = originalTagItem.Data[0].Row.ItemArray[10].ToString();
                        }
                    }
                    catch (Exception excep)
                    {
                        Logger.LogError(excep.Message);
                    }

                    // Auto-scaling is requested when a file was just opened or a refresh is
                    // pending. These flags are cleared only after the loop, so they apply to every
                    // item in this call.
                    if (m_bOpenFileAutoScale || m_bRefreshNeeded)
                    {
                        originalTagItem.Tag.IsAutoScaleCallNeeded = true;
                    }
                    // Refresh time, we need to recalcualte auto-scale values, so re-init count! 2 is the extrapolaton count to get 
                    //valid auto-scale values (with extreames).
                    if (m_bRefreshNeeded)
                    {
                        // Only a counter that has already gone past 2 is reset, which restarts the
                        // auto-scale passes below. A counter at 1 or 2 simply continues.
                        if (originalTagItem.Tag.AutoScaleCallCount > 2)
                        {
                            originalTagItem.Tag.AutoScaleCallCount = 0;
                        }
                    }
                }

                // The possibly overridden retrieval mode, cycle count and resolution are passed to
                // the per-item overload rather than the request's own values.
                DrawTrendData(originalTagItem, request.ServerTime, request.EndTime, retrievalMode, cycleCount, resolution);

                // Starting from a count of 0, ScaleAutoTag runs on three successive draws (counts
                // 0, 1 and 2). It stops once the count reaches 3 and resumes only after a refresh
                // resets it.
                if (originalTagItem.Tag.IsExpression && originalTagItem.Tag.IsAutoScaleCallNeeded && 
                    originalTagItem.Tag.AutoScaleCallCount <= 2 /*Min Count needed to get extreams(min/max)*/)
                {
                    ScaleAutoTag(originalTagItem);
                    originalTagItem.Tag.AutoScaleCallCount++;
                }
            }

            // Both flags are consumed once per DrawTrendData call, so a later call only
            // auto-scales expression items whose counters are still at or below 2.
            if (m_bOpenFileAutoScale)
            {
                m_bOpenFileAutoScale = false;
            }
            // We need to reset it once.
            if (m_bRefreshNeeded)
            {
                m_bRefreshNeeded = false;
            }

            // This is assigned on every call, so a pass without license failures clears a flag set
            // by an earlier pass.
            EventsUOMLicenseFailed = hasUOMLicenseFailedValue;
        }

        /// <summary>
        /// Draw Alarms and Events from the requests on the trend item
        /// </summary>
        /// <param name="alarmDataRequests">requests that has event data</param>
        private void DrawTrendAlarmData(List<aaTrendDataRequest> alarmDataRequests)
        {
            // Every visible item in TrendItemsList is cleared and redrawn once for each completed
            // alarm request, not only the items belonging to that request.
            foreach (aaTrendDataRequest request in alarmDataRequests)
            {
                if (request.RetrieveCompleted)
                {
                    foreach (aaTrendItem trendItem in TrendItemsList.Items)
                    {
                        if (request.AlarmDataSet != null && trendItem.Visible)
                        {
                            // Old overlay series are removed before the images for the pen color
                            // are prepared and the new overlay is drawn.
                            RemoveAlarmsAndEventSeries(trendItem);
                            PrepareEventColorImages(trendItem.PenColor);
                            // In single-tag mode only the selected item receives the overlay.
                            // Other visible items are still cleared by the removal above.
                            if (!SingleTagMode)
                            {
                                DrawAlarmsAndEvents(trendItem, request.AlarmDataSet);
                            }
                            else
                            {
                                if (trendItem.IsSelected)
                                {
                                    DrawAlarmsAndEvents(trendItem, request.AlarmDataSet);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// to get the plotting parameter and tag to treat if user defined query
        /// Overriding, but not mventing the tag id given in user query due to datadownload 
        /// </summary>
        /// <param name="ds">data set for UserDefinedQuery</param>
        /// <param name="trendItem">trendItem</param>
        /// <param name="resolutions">resolutions</param>
        /// <param name="cycleCount">CycleCount</param>
        /// <param name="retrievalMode">RetrievalMode</param>
        /// <param name="itemsCount">number of items in the request</param>
        private static void 
            GetUserDefinedQueryPlotingParameter(System.Data.DataSet ds, ref aaTrendItem trendItem, ref int resolutions, ref int cycleCount, ref aaRetrievalMode retrievalMode, int itemsCount)
        {
            // With an empty result table nothing is overridden, and the caller's values pass
            // through unchanged.
            if (ds.Tables[0].Rows.Count >= 1)
            {
                // Prepare Resolution
                if (ds.Tables[0].Columns.Contains("wwResolution"))
                {
                    // The unboxing cast requires the column to hold Int32 values; a value of
                    // another type throws InvalidCastException.
                    resolutions = (int)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwResolution"]];
                }

                // Cycle Count
                if (ds.Tables[0].Columns.Contains("wwCycleCount"))
                {
                    cycleCount = (int)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwCycleCount"]];
                }

                // Retrieval mode
                if (ds.Tables[0].Columns.Contains("wwRetrievalMode"))
                {
                    // Once the column exists, the mode is first reset to None. An empty or
                    // unparseable value therefore yields None rather than the request's mode.
                    retrievalMode = aaRetrievalMode.None;
                    var retrievalModeFromDataSet = (string)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwRetrievalMode"]];
                    //Fix for Defect-87343
                    if (retrievalModeFromDataSet.IndexOf("Minimum", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        // Any text containing "Minimum" maps to BoundingMin, and text containing
                        // "maximum" (compared case-insensitively) maps to BoundingMax, before the
                        // general enum parse runs.
                        retrievalModeFromDataSet = aaRetrievalMode.BoundingMin.ToString();
                    }
                    else if (retrievalModeFromDataSet.IndexOf("maximum", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        retrievalModeFromDataSet = aaRetrievalMode.BoundingMax.ToString();
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(retrievalModeFromDataSet))
                        {
                            // Enum.Parse ignores case here. For example, "cyclic" would match a
                            // member named Cyclic, if the enum has one.
                            retrievalMode =
                                (aaRetrievalMode)
                                Enum.Parse(typeof(aaRetrievalMode), retrievalModeFromDataSet, true);
                        }
                    }
                    catch (ArgumentException aex)
                    {
                        // A failed parse is only logged, leaving the mode at None.
                        Logger.LogWarning("Error parsing retrievalmode '" + retrievalModeFromDataSet + "', Error: " + aex.ToString());
                    }
                }

                // Tag Name
                if (ds.Tables[0].Columns.Contains("aaN"))
                {
                    // The aaN value must be a string; a DBNull value would fail this cast.
                    string tagNameFromDset = (string)ds.Tables[0].Rows[0][ds.Tables[0].Columns["aaN"]];
                    /// It is always better to select trend item, rather than first check in List.
                    if (!string.IsNullOrEmpty(tagNameFromDset) &&
                        !string.Equals(tagNameFromDset, trendItem.Tag.Name, StringComparison.OrdinalIgnoreCase) &&
                        itemsCount == 1)
                    {
                        // The replacement tag keeps the item's server and takes only the name from
                        // the query. With more than one item in the request, the query's tag name
                        // is ignored.
                        var aatag = new aaTag(tagNameFromDset, trendItem.Tag.Server);
                        trendItem.Tag = aatag;
                    }
                }
            }
        }

        /// <summary>
        /// To identify if required columns are missing in data set
        /// </summary>
        private bool IsAllPlottingColumnsAvailable(Data.DataSet ds, string userQuery)
        {
            // Missing names are appended with a trailing ", ". For example, if aaQ and aaS are
            // absent, the message starts with "aaQ, aaS, ".
            string missingCols = string.Empty;
            if (ds.Tables[0].Rows.Count >= 1)
            {
                // The eight columns checked are those the plotting code reads: aaT, aaDV, aaIQ,
                // aaQ, aaQD, aaS, aaSV and aaN.
                if (!ds.Tables[0].Columns.Contains("aaT"))
                {
                    missingCols += "aaT, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaDV"))
                {
                    missingCols += "aaDV, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaIQ"))
                {
                    missingCols += "aaIQ, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaQ"))
                {
                    missingCols += "aaQ, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaQD"))
                {
                    missingCols += "aaQD, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaS"))
                {
                    missingCols += "aaS, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaSV"))
                {
                    missingCols += "aaSV, ";
                }
                if (!ds.Tables[0].Columns.Contains("aaN"))
                {
                    missingCols += "aaN, ";
                }
                if (!string.IsNullOrEmpty(missingCols))
                {
                    // The message box and error log appear only when the trimmed query differs
                    // from the last failing query. Repeated refreshes of the same faulty query
                    // therefore report it once.
                    if (!oldWrongUserQuery.Trim().Equals(userQuery.Trim()))
                    {
                        string errmsg = " columns required for plotting the data correctly, are missing in the user query. Please provide all required columns.";
                        aaSandBox.MessageBox(this, missingCols + errmsg, "UserDefinedQuery", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Logger.LogError(missingCols + errmsg + "Current Query : " + userQuery);
                    }
                    // The failing query is remembered even when no message was shown, so only a
                    // change of query text can trigger a new report.
                    oldWrongUserQuery = userQuery;
                    return false;
                }
                return true;
            }
            // An empty result table also returns false, but without any message and without
            // updating oldWrongUserQuery.
            return false;
        }

        /// <summary>
        /// Returns the single point series that holds event markers for a trend item, named after
        /// the item plus eventAnnotationSeriesNameSuffix. When Add throws, the series already
        /// registered under that name is looked up, emptied and returned without its styling being
        /// reapplied. Otherwise the new series is placed in the default chart area as a
        /// semi-transparent black point series with 10-pixel markers, using the trend's font and 3D
        /// depth settings.
        /// </summary>
        public Series CreateEventAnnoation(aaChartControl trend, aaTrendItem trendItem)
        {
            string eventAnnotationSeriesName = trendItem.Name + eventAnnotationSeriesNameSuffix; 
            try
            {
                trend.ChartImplementationInternal.Series.Add(eventAnnotationSeriesName);
            }
            catch (Exception )
            {
                Series sr = trend.ChartImplementationInternal.Series[eventAnnotationSeriesName];
                sr.Points.Clear();
                return sr;
            }
            Series series = trend.ChartImplementationInternal.Series[eventAnnotationSeriesName];
            series.ChartArea = DEFAULT_CHART_AREA;
            series.Type = SeriesChartType.Point;
            series["PixelPointDepth"] = trend.PointDepth3D.ToString();
            series["PixelPointGapDepth"] = trend.PointGapDepth3D.ToString();
            series.Font = trend.Font;

            series.Color = series.BorderColor = System.Drawing.Color.FromArgb(128, 0, 0, 0);
            
            series.BorderWidth = 1;
            series.MarkerSize = 10;
            series.Enabled = true;
            return series;
        }

        /// <summary>
        /// Creates an alarm using the information in a tag event 
        /// </summary>
        /// <param name="eventItem">Event from the database.</param>
        /// <param name="startTime">Start time - Set time</param>
        /// <param name="endTime">End time - Cleared Time</param>
        /// <param name="endValueString">Value during the time the alarm was cleared.</param>
        /// <returns>an alarm indicating the time period, state of the alarm and the condition at which the 
        /// alarm was triggered.</returns>
        private Alarm GetAlarmForTagEvent(TagEvent eventItem, DateTime startTime, DateTime endTime, string endValueString)
        {
            // Field values are copied from the event that supplies the alarm's details; only the
            // end value comes from the caller, which for a matched pair is the clear row's value.
            Alarm alarm = new Alarm();
            alarm.endTime = endTime;
            alarm.startTime = startTime;
            alarm.Alarm_Type = eventItem.Alarm_Type;
            alarm.eventID = eventItem.eventID;
            alarm.serverity = eventItem.serverity;
            alarm.Priority = eventItem.Priority;
            alarm.ValueString = eventItem.ValueString;
            alarm.EndValueString = endValueString;
            alarm.Limit_String = eventItem.Alarm_LimitString;
            alarm.Alarm_Condition = eventItem.Alarm_Condition;
            // A missing duration becomes 0, so every Alarm carries a number.
            if (!eventItem.alarm_durationms.HasValue)
            {
                alarm.alarm_durationms = 0;
            }
            else
            {
                alarm.alarm_durationms = eventItem.alarm_durationms.Value;
            }

            return alarm;
        }

        /// <summary>
        /// Find alarms in event dataset. All alarm related information is put into a group of alarm objects and returned  
        /// </summary>
        /// <param name="trendItem">trend item that has the event and alarm dataset</param>
        /// <param name="eventDataset">event dataset</param>
        /// <returns>list of alarm objects with all information on their occurrence</returns>
        private List<Alarm> FindAlarmsAndEvents(aaTrendItem trendItem, Data.DataSet eventDataset)
        {
            // tagName is captured by the filter delegate and assigned before the query is
            // enumerated, so the filter compares against the item's source tag, or its name when
            // no source tag is set.
            string tagName = null;
            Func<Data.DataRow, bool> dr = delegate(Data.DataRow row)
            {
                // Rows outside the item's trend window are dropped. Both window ends are converted
                // to UTC because the rows carry UTC times.
                if ((row.Field<DateTime>("EventTimeUtc") < trendItem.TrendStartTime.ToUniversalTime()) ||
                    (row.Field<DateTime>("EventTimeUtc") > trendItem.TrendEndTime.ToUniversalTime()))
                    return false;
                // The row's Namespace must match the tag's source server, ignoring case. The
                // Namespace and Source_ProcessVariable columns must be non-null for these Equals
                // calls.
                if (!(row.Field<string>("Namespace").Equals(trendItem.Tag.SourceServer, StringComparison.OrdinalIgnoreCase)))
                    return false;

                return row.Field<string>("Source_ProcessVariable").Equals(tagName, StringComparison.OrdinalIgnoreCase);
            };

            List<Alarm> alarmList = new List<Alarm>();
            if (eventDataset != null && eventDataset.Tables.Count > 0)
            {

                List<TagEvent> tagEventList = new List<TagEvent>();
                tagName = !String.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;
                var eventContainsDesiredAlarm = eventDataset.Tables[0].AsEnumerable().Where(dr);
                foreach (Data.DataRow row in eventContainsDesiredAlarm)
                {
                    TagEvent eventItem = new TagEvent();
                    eventItem.eventtime = row.Field<DateTime>("EventTimeUtc");
                    eventItem.eventID = row.Field<string>("Alarm_ID");
                    eventItem.Type = row.Field<string>("Type");
                    eventItem.serverity = row.Field<int>("Severity");
                    // Both alarm_durationms and Alarm_DurationMs are read. Column lookup in a
                    // DataRow ignores case when the names differ only by case, so both may resolve
                    // to the same column.
                    eventItem.alarm_durationms = row.Field<int?>("alarm_durationms");
                    eventItem.Alarm_Type = row.Field<string>("Alarm_Type");
                    eventItem.Priority = row.Field<int>("Priority");
                    eventItem.ValueString = row.Field<string>("ValueString");
                    eventItem.PreviousValueString = row.Field<string>("PreviousValueString");
                    eventItem.Source_ProcessVariable = row.Field<string>("Source_ProcessVariable");
                    eventItem.Provider_NodeName = row.Field<string>("Provider_NodeName");
                    eventItem.User_Name = row.Field<string>("User_Name");
                    eventItem.User_Account = row.Field<string>("User_Account");
                    eventItem.Verifier_Name = row.Field<string>("Verifier_Name");
                    eventItem.Verifier_Account = row.Field<string>("Verifier_Account");
                    eventItem.Alarm_DurationMs = row.Field<int?>("Alarm_DurationMs");
                    eventItem.Alarm_UnAckDurationMs = row.Field<int?>("Alarm_UnAckDurationMs");
                    eventItem.Alarm_OriginationTime = row.Field<DateTime?>("Alarm_OriginationTime");
                    eventItem.Alarm_InAlarm = row.Field<bool?>("Alarm_InAlarm");
                    eventItem.Alarm_Condition = row.Field<string>("Alarm_Condition");
                    eventItem.Alarm_LimitString = row.Field<string>("Alarm_LimitString");
                    eventItem.Comment = row.Field<string>("Comment");
                    eventItem.Namespace = row.Field<string>("Namespace") == null ? string.Empty : row.Field<string>("Namespace");

                    // Every type except Alarm.Clear goes into the item's EventsList for marker
                    // drawing. All matching rows, clears included, go into tagEventList for
                    // pairing.
                    if ( ( eventItem.Type == "Alarm.Set" || 
                           eventItem.Type == "Alarm.Acknowledged" ||
                           eventItem.Type == "User.Write" || 
                           eventItem.Type == "Application.Write" || 
                           eventItem.Type == "User.Write.Secured" ||
                           eventItem.Type == "User.Write.Verified" ))
                    {
                        trendItem.EventsList.Add(eventItem);
                    }
                    tagEventList.Add(eventItem);
            
                }
                // Pairing walks the rows in table order. A clear not already consumed by an
                // earlier set becomes an alarm running from the trend start to the clear time.
                // Example: a lone Clear for ID B at t0 gives an alarm from TrendStartTime to t0.
                foreach (TagEvent eventItem in tagEventList)
                {
                    if (!eventItem.isProcessed && (eventItem.Type == "Alarm.Clear"))
                    {
                        Alarm alarm = GetAlarmForTagEvent(eventItem, trendItem.TrendStartTime, eventItem.eventtime, eventItem.ValueString);
                        eventItem.isProcessed = true;
                        alarmList.Add(alarm);
                    }
                    else
                        if (!eventItem.isProcessed && (eventItem.Type == "Alarm.Set"))
                        {
                            eventItem.isProcessed = true;
                            bool startTimeFound = false;
                            foreach (TagEvent startTimeEvent in tagEventList)
                            {
                                if (!(startTimeEvent.isProcessed) && (startTimeEvent.eventID == eventItem.eventID) &&
                                     (startTimeEvent.Type == "Alarm.Clear"))
                                {
                                   startTimeFound = true;
                                    startTimeEvent.isProcessed = true;
                                    Alarm alarm = GetAlarmForTagEvent(eventItem, eventItem.eventtime, startTimeEvent.eventtime, startTimeEvent.ValueString);
                                    alarmList.Add(alarm);
                                    break;
                                }
                            }
                            if (!startTimeFound)
                            {
                                // A set with no matching clear stays open up to the trend end time
                                // and has an empty end value.
                                Alarm alarm = GetAlarmForTagEvent(eventItem, eventItem.eventtime, trendItem.TrendEndTime, string.Empty);
                                alarmList.Add(alarm);
                            }        
                        }
                
                }
            }
            return alarmList;
        }

        /// <summary>
        /// Draws the alarms and events for given trend item and event dataset
        /// </summary>
        /// <param name="trendItem">trend Item on which event and alarm needs to be drawn</param>
        /// <param name="eventDataset">event dataset to use for however changes</param>
        private void DrawAlarmsAndEvents(aaTrendItem trendItem, Data.DataSet eventDataset)
        {
            try
            {
                // Both per-item collections are emptied first. EventsList is refilled only by
                // FindAlarmsAndEvents, so in the lower tiers it stays empty after this call.
                trendItem.EventAndAlarmSeries.Clear();
                trendItem.EventsList.Clear();
                aaTrendItem alarmSeriesTagItem = trendItem;

                // TotalEvent chooses the overlay. For example, 25 events give full alarm bands and
                // image markers, 60 events give the dot series, and 0 or 150 events remove the
                // annotation series.
                if ((m_TotalEvent > 0) && (m_TotalEvent <= 30) && (alarmSeriesTagItem != null))
                {
                    // Order matters here: UpdateAlarmsSeries fills EventsList through
                    // FindAlarmsAndEvents, and UpdateEventSeries then reads that list.
                    aaTrendItem eventIndicatorSeriesTagItem = UpdateAlarmsSeries(alarmSeriesTagItem, eventDataset);
                    DrawTrendSeriesOnAlarmSeries(alarmSeriesTagItem, eventDataset);
                    UpdateEventSeries(eventIndicatorSeriesTagItem);

                }
                else if ((m_TotalEvent > 30) && (m_TotalEvent <= 100) && (alarmSeriesTagItem != null))
                {
                    CreateDotEventAndAlarmsSeries(alarmSeriesTagItem, eventDataset);
                }
                else
                {
                    try
                    {
                        // With no overlay to draw, the item's annotation series is removed. The
                        // lookup throws when no such series exists, and that exception is ignored.
                        Series sr = chartImplementation.Series[trendItem.Name + eventAnnotationSeriesNameSuffix];
                        this.chartImplementation.Series.Remove(sr);
                    }
                    catch (Exception )
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the drawing steps is only traced, leaving whatever series
                // were added before the failure.
                Logger.LogTrace(string.Format("{0}{1}", ex.StackTrace, ex.Message));
            }
        }

        /// <summary>
        /// Update the alarms series for the trend item
        /// </summary>
        /// <param name="trendItem">trend item for which the alarm series need to update</param>
        /// <param name="eventDataset">event dataset </param>
        private aaTrendItem UpdateAlarmsSeries(aaTrendItem trendItem, Data.DataSet eventDataset)
        {
            List<Alarm> alarmList = FindAlarmsAndEvents(trendItem, eventDataset);
            string alarmSeriesName = "AlarmSeries";
            int count = 0;
            foreach (Alarm alarm in alarmList)
            {
                count++;
                // Series names are numbered from 1 per item, for example "PumpAlarmSeries1",
                // "PumpAlarmSeries2". Series.Add is called with no duplicate check, so a series
                // left under the same name from an earlier draw would make Add throw.
                string alarmSeriesCompleteName = trendItem.Name + alarmSeriesName + count.ToString();
                chartImplementation.Series.Add(alarmSeriesCompleteName);
                Series alarmSeries = chartImplementation.Series[alarmSeriesCompleteName];
                alarmSeries.ChartArea = DEFAULT_CHART_AREA;
                alarmSeries.Color = GetSeverityColor(alarm.serverity,trendItem.PenColor);
                alarmSeries.MarkerSize = 5;
                alarmSeries.Points.Clear();
                // Formatting and reparsing to "yyyy-MM-dd HH:mm:ss" drops the sub-second part of
                // the bounds and point times. For example, an alarm starting at 10:00:05.700
                // becomes 10:00:05, so a point at 10:00:05.200 falls inside it.
                DateTime alarmStartTime = DateTime.ParseExact(alarm.startTime.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);
                DateTime alarmEndTime = DateTime.ParseExact(alarm.endTime.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);
                foreach (aaTrendPoint point in trendItem.Points)
                {
                    DateTime pointTime = DateTime.ParseExact(point.When.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);
                    // Bounds are inclusive at both ends. Only existing trend points within the
                    // alarm interval are copied, so an alarm with no points in its interval yields
                    // an empty series.
                    if ((alarmStartTime <= pointTime) && (pointTime <= alarmEndTime))
                    {
                        alarmSeries.Points.AddXY(point.XValue, point.YValues[0]);
                    }
                }
                alarmSeries.ToolTip = CreateToolTipForAlarm(alarm);
                // The band is drawn 6 pixels wider than the trend pen, using the same chart type,
                // so it sits as a thick colored outline along that stretch of the trend.
                alarmSeries.BorderWidth = trendItem.PenWidth + 6;
                alarmSeries.Type = trendItem.Series.Type;
                alarmSeries.MarkerColor = GetSeverityColor(alarm.serverity, trendItem.PenColor);
                alarmSeries.MarkerStyle = MarkerStyle.Circle;
                alarmSeries.Enabled = true;
                trendItem.EventAndAlarmSeries.Add(alarmSeries);
            }

            return trendItem;
        }
        /// <summary>
        /// Create a virtual point which lies outside the range 
        /// </summary>
        /// <param name="trendItem">trend item for which the virtual point need to be created</param>
        /// <param name="itemTime">time of the virtual point</param>
        /// <param name="itemValue">value of the virtual point</param>
        /// <returns>virtual point outside the range</returns>
        private DataPoint CreateVirtualPoint(aaTrendItem trendItem, DateTime itemTime, string itemValue)
        {
            // An unparseable value becomes 0 before scaling. A point is returned only when both
            // normalized time and value lie strictly between 0 and 1000; otherwise the result is
            // null, so callers must check for it.
            double value = 0.0;
            double.TryParse(itemValue, out value);
            double normalizedValue = trendItem.ScaleValue(value);
            double normalizedTime = trendItem.ToNormalizedTime(itemTime);
            if ((normalizedTime > 0) && (normalizedTime < 1000) && (normalizedValue > 0) && (normalizedValue < 1000))
            {
                return new DataPoint(normalizedTime, normalizedValue);
            }
            else
            {
                return null;

            }
        }

        /// <summary>
        /// Get humanized time duration for time in milli second.
        /// time is retrieved in milli second precision
        /// </summary>
        /// <param name="timeInMillisecond">the time in milli seconds whose humanized value is asked</param>
        /// <returns>humanized time duration</returns>
        private string GetHumanizedTimeDuration(double timeInMillisecond)
        {
            string humanizedTimeDuration = string.Empty;
            // A negative duration returns an empty string.
            if (timeInMillisecond >= 0)
            {
                double timeValue = 0;
                // The largest unit whose rounded count is above zero wins, and Math.Round rounds
                // midpoints to even. For example, 64,800,000 ms (18 hours) rounds to 1 day.
                // 43,200,000 ms (12 hours) rounds to 0 days and so reads "12 hours".
                if ((timeValue = Math.Round(timeInMillisecond / (24 * 60 * 60 * 1000))) > 0)
                {
                    humanizedTimeDuration = timeValue == 1 ? timeValue.ToString() + " day" : timeValue.ToString() +  " days" ;
                }
                else if ((timeValue = Math.Round(timeInMillisecond / (60 * 60 * 1000))) > 0)
                {
                    humanizedTimeDuration = timeValue == 1 ? timeValue.ToString() + " hour" : timeValue.ToString() + " hours" ;
                }
                else if ((timeValue = Math.Round(timeInMillisecond / (60 * 1000))) > 0)
                {
                    humanizedTimeDuration = timeValue == 1 ? timeValue.ToString() + " minute" : timeValue.ToString() + " minutes";
                }
                else if ((timeValue = (Math.Round(timeInMillisecond / 1000))) > 0)
                {
                    humanizedTimeDuration =  timeValue == 1 ? timeValue.ToString() + " second" : timeValue.ToString() +" seconds" ;
                }
                else
                {
                    // Durations under 500 ms round to 0 seconds and are shown in raw milliseconds.
                    // For example, 400 prints "400 milliseconds", while 1 or less uses the
                    // singular.
                    humanizedTimeDuration = timeInMillisecond <= 1 ? timeInMillisecond.ToString() + " millisecond" : timeInMillisecond.ToString() + " milliseconds";
                }
            }
            return humanizedTimeDuration;
        }

        /// <summary>
        /// Update the Event Series with the event list in the trend item
        /// </summary>
        private void UpdateEventSeries(aaTrendItem trendItem)
        {
            // The annotation series is created, or emptied if it already exists, and registered
            // with the item's overlay series before any markers are added.
            Series eventAnnatationSeries = CreateEventAnnoation(this, trendItem);
            trendItem.EventAndAlarmSeries.Add(eventAnnatationSeries);
            string tagName = !String.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;
            string toolTipForMarker = null;
            foreach (TagEvent eventList in trendItem.EventsList)
            {
                // Alarm.Set entries are skipped because sets are already drawn as bands by
                // UpdateAlarmsSeries.
                if (eventList.Type != "Alarm.Set")
                {
                    string eventImageFolderPath = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );
                    // Marker images are looked up in a folder named after the pen color's Name,
                    // under the common application data folder, with one file per event type, such
                    // as User.Write.png.
                    string eventImagePath = eventImageFolderPath + @"\ElleLix\ActiveFactory\EventImages\" + trendItem.PenColor.Name + @"\" +  eventList.Type + ".png";

                    // A marker is placed only when the event's source and namespace match the
                    // item, the image file validates, and the trend item reports a value at the
                    // event time.
                    if (eventList.Source_ProcessVariable.Equals(tagName, StringComparison.InvariantCultureIgnoreCase) 
                        && eventList.Namespace.Equals(trendItem.Tag.SourceServer, StringComparison.InvariantCultureIgnoreCase)
                        && aaUtilities.ValidateImage(eventImagePath) 
                        && trendItem.NormalizedValueAtTimeForTrendItem(eventList.eventtime))
                    {   
                        double alarmStValue = 0;
                        double normalizedActivityValue = 0;
                        alarmStValue = ParseStringValue(eventList.ValueString, alarmStValue);
                        // The marker sits at the event time on the trend line itself, using the
                        // item's normalized value at that moment rather than the event's own
                        // value.
                        double xValue = trendItem.ToNormalizedTime(eventList.eventtime);
                        normalizedActivityValue = trendItem.NormalizedValueAtTime(eventList.eventtime);
                        DataPoint normalizedPoint = new DataPoint(xValue, normalizedActivityValue);

                        if ((eventList.Type == "Application.Write") || eventList.Type == "User.Write" || eventList.Type == "User.Write.Secured" || eventList.Type == "User.Write.Verified" )
                        {
                            toolTipForMarker = CreateEventToolTip(eventList);
                            normalizedPoint.ToolTip = toolTipForMarker;
                            normalizedPoint.MarkerImage = eventImagePath;
                            eventAnnatationSeries.Points.Add(normalizedPoint);
                        }
                        else
                        {
                            normalizedPoint.MarkerImage = eventImagePath;
                            if (eventList.Type == "Alarm.Acknowledged")
                            {
                                normalizedPoint.ToolTip = "Event Type : " + @"Acknowledged" + "\r\n" +
                                    "Alarm: " + (eventList.Alarm_Condition != null ? eventList.Alarm_Condition : string.Empty) + "\r\n" +
                                    (eventList.Comment) + "\r\nUnacknowlege Duration : " + GetHumanizedTimeDuration((double)eventList.Alarm_UnAckDurationMs) +
                                    "\r\nAlarm Time: " + (eventList.Alarm_OriginationTime.HasValue ? eventList.Alarm_OriginationTime.Value.ToString() : string.Empty) +
                                    "\r\nBy User: " + eventList.User_Name +
                                    "\r\nBy Account: " + eventList.User_Account +
                                    "\r\nFrom Node: " + eventList.Provider_NodeName +
                                    "\r\nIn Alarm: " + (eventList.Alarm_InAlarm.HasValue ? eventList.Alarm_InAlarm.Value.ToString() : string.Empty) +
                                    "\r\nTime: " + eventList.eventtime.ToLocalTime().ToString();
                            }
                            else
                            {
                                // Any other type that reaches this branch gets a tooltip built
                                // from the alarm condition, duration, origination time, event time
                                // and limit; null strings are shown as empty text.
                                normalizedPoint.ToolTip = "Type : " + (eventList.Alarm_Condition != null ? eventList.Alarm_Condition : string.Empty) + "\r\n" +
                                    "In Alarm: " + (eventList.Alarm_DurationMs.HasValue ? GetHumanizedTimeDuration((double)eventList.Alarm_DurationMs) : string.Empty) + "\r\n" +
                                    "Alarm Time : " + (eventList.Alarm_OriginationTime.HasValue ? eventList.Alarm_OriginationTime.Value.ToString() : string.Empty) +
                                    "\r\nClear Time: " + eventList.eventtime.ToLocalTime().ToString() + "\r\n" + "Limit: " + (eventList.Alarm_LimitString != null ? eventList.Alarm_LimitString : string.Empty);
                            }
                            eventAnnatationSeries.Points.Add(normalizedPoint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parse the value in a string and create a double value
        /// </summary>
        /// <param name="stringValue">string value that need to parsed</param>
        /// <param name="alarmStValue">double value of the string</param>
        private double ParseStringValue(string stringValue, double alarmStValue)
        {
            // A value containing ':' is read as an invariant "g" TimeSpan and converted to
            // seconds. For example, "1:30:00" gives 5400.
            if (stringValue.Contains(':'))
            {
                try
                {
                    alarmStValue = TimeSpan.ParseExact(stringValue, "g", CultureInfo.InvariantCulture).TotalSeconds;
                }
                catch (FormatException ex)
                {
                    // When the TimeSpan text is malformed, the value passed in by the caller is
                    // returned unchanged.
                    Logger.LogTrace(string.Format("{0}{1}", ex.StackTrace, ex.Message));
                }
            }
            else
            {
                // Plain numbers use double.TryParse, which writes 0 to the out value on failure,
                // so the incoming value is lost in this branch.
                double.TryParse(stringValue, out alarmStValue);
            }
            return alarmStValue;
        }

        /// <summary>
        /// Create the tool tip for a tag event
        /// </summary>
        /// <param name="eventList">event for which the tool tip wish to create</param>
        /// <returns>tool tip </returns>
        private string CreateEventToolTip(TagEvent eventList)
        {
            string toolTipToReturn = string.Empty;
            // Only the four write types get text; any other type returns an empty string. For the
            // first two types the dot in the type is replaced by a space, so "User.Write" reads
            // "User Write".
            switch (eventList.Type)
            {
                case "Application.Write":
                    toolTipToReturn = "Event Type : " + eventList.Type.Replace('.', ' ') + "\r\n" + eventList.Comment + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString + "\r\nTime : " + eventList.eventtime.ToLocalTime().ToString();
                    break;
                case "User.Write":
                    toolTipToReturn = "Event Type : " + eventList.Type.Replace('.', ' ') + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name + "\r\n Account: " + eventList.User_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString + "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " + eventList.eventtime.ToLocalTime().ToString();
                    break;
                case "User.Write.Secured":
                    toolTipToReturn = "Event Type : " + "Secured Write" + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name + "\r\nAccount: " + eventList.User_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString + "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " + eventList.eventtime.ToLocalTime().ToString();
                    break;
                case "User.Write.Verified":
                    toolTipToReturn = "Event Type : " + "Verified Write " + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name + "\r\n Account: " + eventList.User_Account + "\r\nVerifying User : " + eventList.Verifier_Name + "\r\nVerifying Account : " + eventList.Verifier_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString + "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " + eventList.eventtime.ToLocalTime().ToString();
                    break;
            }
            return toolTipToReturn;
        }

        /// <summary>
        /// Get the color from a severity code
        /// </summary>
        /// <param name="severityCode">severity code whose color wish to get</param>
        /// <returns>color for the given severity</returns>
        private System.Drawing.Color GetSeverityColor(int severityCode,System.Drawing.Color PenColor)
        {
            // Codes that match none of the cases keep the item's pen color at alpha 153.
            System.Drawing.Color severityColor = System.Drawing.Color.FromArgb(153, PenColor);  //Default colour will be the pencolor of the item

            switch ((Severity)severityCode)
            {
                case Severity.Low:
                    // Low and Critical use alpha 90 while Medium and High use 153, so Low and
                    // Critical bands are more transparent.
                    severityColor = System.Drawing.Color.FromArgb(90, 255, 0, 255);  
                    break;
                case Severity.Medium:
                    severityColor = System.Drawing.Color.FromArgb(153, System.Drawing.Color.Blue);
                    break;
                case Severity.High:
                    severityColor = System.Drawing.Color.FromArgb(153, System.Drawing.Color.Yellow);
                    break;
                case Severity.Critical:
                    severityColor =  System.Drawing.Color.FromArgb(90, System.Drawing.Color.Red);
                    break;
            }

            return severityColor;
        }

        #endregion
    }
}
