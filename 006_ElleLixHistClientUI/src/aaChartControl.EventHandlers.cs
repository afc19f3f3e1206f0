namespace ElleLix.HistClient.UI {
    using System;
    using System.ComponentModel.Design.Serialization;
    using System.Configuration;
    using System.Configuration.Assemblies;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Resources;
    using Microsoft.Win32;
    using System.Text;
    using System.Runtime.InteropServices;
    using Dundas.Charting.WinControl;
    using ElleLix.HistClient.UI.Simulation;
    using ElleLix.HistClient.Util;
    using ElleLix.HistClient.TimeRangePicker;
    using ElleLix.HistClient.Database;
    using System.Collections.Generic;
    using ElleLix.Diagnostics;

    public partial class aaChartControl : System.Windows.Forms.UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl {

        /// <summary>
        /// Adds the alarm and event markers of the trend item to a marker series.
        /// </summary>
        /// <param name="trendItem">Trend item.</param>
        /// <param name="eventDataset">Event dataset.</param>
        private void CreateDotEventAndAlarmsSeries(aaTrendItem trendItem, DataSet eventDataset) {

            string tagName;
            // Events are matched against the source tag when the tag has one, otherwise against
            // the tag's own name.
            tagName = !string.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;

            var localAlarmList = this.FindAlarmsAndEvents(trendItem, eventDataset);
            Series onAlarmSeries = CreateEventAnnoation(this, trendItem);
            var eventImageName = "Circle.png";
            trendItem.EventAndAlarmSeries.Add(onAlarmSeries);
            var path = String.Format("{0}", (BrandHelper.Instance.BrandFolderPath + eventImageName));
            
            foreach (TagEvent tagEvents in trendItem.EventsList) {
                // Acknowledged alarms get no marker. Events are also skipped when the marker image
                // cannot be validated.
                if (tagEvents.Source_ProcessVariable.Equals(tagName, StringComparison.InvariantCultureIgnoreCase) &&
                    tagEvents.Namespace.Equals(trendItem.Tag.SourceServer, StringComparison.InvariantCultureIgnoreCase) &&
                   aaUtilities.ValidateImage(path) && !(tagEvents.Type == "Alarm.Acknowledged")) {

                    // A set alarm is marked on the first trend point that falls between the
                    // alarm's start and end times. If no point falls in that range, no marker is
                    // added.
                    if (tagEvents.Type == "Alarm.Set") {
                        foreach (var alarm in localAlarmList) {
                            if (alarm.eventID == tagEvents.eventID) {
                                DataPoint point = null;
                                foreach (aaTrendPoint trendPoint in trendItem.Points) {
                                    if (alarm.startTime <= trendPoint.When && trendPoint.When <= alarm.endTime) {
                                        point = new DataPoint(trendPoint.XValue, trendPoint.YValues[0]);
                                        break;
                                    }
                                }

                                if (point != null) {
                                    point.MarkerImage = String.Format("{0}", (BrandHelper.Instance.BrandFolderPath + eventImageName));
                                    onAlarmSeries.Points.Add(point);
                                }
                            }
                        }
                    }
                    else if (trendItem.NormalizedValueAtTimeForTrendItem(tagEvents.eventtime)) {
                        var value = 0.0;
                        var distance = 0.0;
                        // value starts at 0.0 and is passed in as the fallback value.
                        value = ParseStringValue(tagEvents.ValueString, value);
                        var xValue = trendItem.ToNormalizedTime(tagEvents.eventtime);

                        // Write events are placed at the scaled written value. All other events
                        // sit at zero on the value scale.
                        if ((tagEvents.Type == "Application.Write") || (tagEvents.Type == "User.Write") ||
                                (tagEvents.Type == "User.Write.Secured") || (tagEvents.Type == "User.Write.Verified")) {
                            distance = trendItem.ScaleValue(value);
                        }
                        else {
                            distance = 0;
                        }
                        var point = new DataPoint(xValue, distance);
                        point.MarkerImage = String.Format("{0}", (BrandHelper.Instance.BrandFolderPath + eventImageName));
                        onAlarmSeries.Points.Add(point);
                    }
                }
            }
        }

        private void DrawTrendSeriesOnAlarmSeries(aaTrendItem trendItem, DataSet eventDataset) {
            // Custom drawing for the in-alarm state.
            var localAlarmList = this.FindAlarmsAndEvents(trendItem, eventDataset);
            var alarmTrendSeriesName = "TrendSeries";
            var alarmCounter = 0;
            foreach (var alarm in localAlarmList) {

                alarmCounter++;
                var temp = trendItem.Name + alarmTrendSeriesName + alarmCounter.ToString();
                // Each alarm gets its own series, named item name + "TrendSeries" + a 1-based
                // counter. It holds only the points inside the alarm's start/end range, so that
                // segment can be drawn and given its own tooltip.
                this.chartImplementation.Series.Add(temp);
                var TrendSeriesChart = this.chartImplementation.Series[temp];
                TrendSeriesChart.ChartArea = DEFAULT_CHART_AREA;
                TrendSeriesChart.Color = trendItem.PenColor;
                TrendSeriesChart.MarkerSize = 5;
                TrendSeriesChart.Points.Clear();

                foreach (aaTrendPoint trendPoint in trendItem.Points) {
                    if (alarm.startTime <= trendPoint.When && trendPoint.When <= alarm.endTime) {
                        TrendSeriesChart.Points.AddXY(trendPoint.XValue, trendPoint.YValues[0]);
                    }
                }
                TrendSeriesChart.ToolTip = this.CreateToolTipForAlarm(alarm);
                TrendSeriesChart.BorderWidth = trendItem.PenWidth;
                TrendSeriesChart.Type = trendItem.Series.Type;
                TrendSeriesChart.MarkerColor = trendItem.PenColor;
                TrendSeriesChart.MarkerStyle = MarkerStyle.Circle;
                TrendSeriesChart.Enabled = true;
                // The series is recorded on the item alongside its markers.
                trendItem.EventAndAlarmSeries.Add(TrendSeriesChart);
            }
        }

        private void PrepareEventColorImages(Color penColor) {
            var eventImageNames = new string[] {
             "Alarm.Acknowledged.png",        
             "Application.Write.png",
             "GreyCircle.png",
             "User.Write.png",
             "User.Write.Secured.png",        
             "User.Write.Verified.png"
            };

            var appDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "\\ElleLix\\ActiveFactory\\EventImages";
            var tempFilePath = string.Empty;

            if (!Directory.Exists(appDataFolderPath)) {
                Directory.CreateDirectory(appDataFolderPath);
            }
            try {
                for (int i = 0; i < eventImageNames.Count(); i++) {
                    var path = BrandHelper.Instance.BrandFolderPath;
                    path = path + eventImageNames[i];
                    if (File.Exists(path)) {
                        // Coloured copies of the images are cached in one folder per pen colour
                        // name. An image is only generated when its copy is not already there.
                        var pathToCheck = appDataFolderPath + "\\" + penColor.Name;
                        if (!Directory.Exists(pathToCheck)) {
                            Directory.CreateDirectory(pathToCheck);
                            tempFilePath = pathToCheck + "\\" + eventImageNames[i];
                            ApplyColorOnEventImages(path, penColor, tempFilePath);

                        }
                        else {
                            tempFilePath = pathToCheck + "\\" + eventImageNames[i];
                            if (!File.Exists(tempFilePath)) {
                                ApplyColorOnEventImages(path, penColor, tempFilePath);
                            }
                        }
                    }


                }
            }
            catch (Exception ex) {
                Logger.LogTrace($"{ex.StackTrace}{ex.Message}");
            }
        }

        /// <summary>
        /// Draws all the history data for a trend item. This is used to draw the main
        /// value trend as well as any X-axis function.
        /// </summary>
        /// <param name="trendItem"></param>
        /// <param name="requestServerTime"></param>
        /// <param name="requestEndTime"></param>
        /// <param name="requestLastRetrievalMode"></param>
        /// <param name="requestLastCycleCount"></param>
        /// <param name="requestLastResolution"></param>
        /// <returns></returns>
        /// <remarks>
        /// The reason why we need to pass in the requestServerTime and requestEndTime is because
        /// it is possible that after the original data refresh, enough time passes such that the
        /// time difference has changed.  This would produce different data content than what
        /// is represented by the trend item here but yet not trigger a data refresh.  For example,
        /// if the current time is 10:00 and the trend item end time is also 10:00, and enough time
        /// passes such that the now time is 10:00:10 -- the data retrieved would have been the same
        /// as kept in the trend item.
        /// </remarks>
        public int[] DrawTrendData(aaTrendItem trendItem, DateTime requestServerTime, DateTime requestEndTime, aaRetrievalMode requestLastRetrievalMode, int requestLastCycleCount, int requestLastResolution) {
            if (trendItem == null) throw new ArgumentNullException("trendItem");

            // If the request item characteristics changed then we need to refresh the axes.
            bool refreshAxes = (trendItem.LastRetrievalMode != requestLastRetrievalMode)
                || (trendItem.LastCycleCount != requestLastCycleCount)
                || (trendItem.LastResolution != requestLastResolution);
            if (trendItem.LastRetrievalMode != requestLastRetrievalMode) trendItem.LastRetrievalMode = requestLastRetrievalMode;
            if (trendItem.LastCycleCount != requestLastCycleCount) trendItem.LastCycleCount = requestLastCycleCount;
            if (trendItem.LastResolution != requestLastResolution) trendItem.LastResolution = requestLastResolution;

            if (aaSimulationAccess.IsSimTime) {
                // We need to refresh the server time because the new request might
                // have a slower refresh rate (i.e. less refresh rate).
                RefreshServerTimes();
            }


            //Populate the trends point array
            int[] traceMarkers = trendItem.RebuildPoints(StartTime.Add(trendItem.TimeOffset), requestEndTime, requestServerTime);

            // If the retrieval mode changed, then we might have to refresh the chart as well.
            if (refreshAxes && (SelectedItem == trendItem)) {
                SetTimeAxisTitle();
            }

            return traceMarkers;

        }

        internal void UpdateTraceColoring() {
            foreach (ITrendItemImpl item in Items) {
                ((aaTrendItem)item).SetPointColors();
            }
        }

        internal void UpdateTraceColoringForSelectedItem() {
            aaTrendItem trend = SelectedItem as aaTrendItem;
            if (trend != null) {
                trend.SetPointColors();
            }
        }

        internal void UpdateTraceColoringForPreviousItem() {
            aaTrendItem trend = PreviousSelectedItem as aaTrendItem;
            if (trend != null) {
                trend.SetPointColors();
            }
        }

        internal Axis GetTimeAxis() {
            return GetDefaultChartArea().AxisX;
        }

        internal Axis GetTimeAxis2() {
            return GetDefaultChartArea().AxisX2;
        }

        internal Axis GetValueAxis() {
            return GetDefaultChartArea().AxisY;
        }

        internal Axis GetValueAxis2() {
            return GetDefaultChartArea().AxisY2;
        }

        internal bool MouseInPlotArea() {
            try {
                Point mousePosition = this.PointToClient(MousePosition);
                double xValue = GetTimeAxis().PixelPositionToValue(mousePosition.X);
                double yValue = GetValueAxis().PixelPositionToValue(mousePosition.Y);
                // The mouse counts as in the plot area only when both its axis values fall within
                // the axes' minimum and maximum.
                return ((xValue >= GetTimeAxis().Minimum)
                        && (xValue <= GetTimeAxis().Maximum)
                        && (yValue >= GetValueAxis().Minimum)
                        && (yValue <= GetValueAxis().Maximum));
            }
            catch {
                // chart control may not be displayed
            }
            return false;
        }

        public bool CanAddAnnotation() {
            try {
                if (this.RetrieveAnnotations && this.ItemsForAnnotation.Length > 0) {
                    Point mousePosition = this.PointToClient(MousePosition);
                    if (chartImplementation.Bounds.Contains(mousePosition)) {
                        // The clicked time and value are stored for AddAnnotation, which is called
                        // later from the context menu.
                        m_contextMenuTime = GetTimeAxis().PixelPositionToValue(mousePosition.X);
                        m_contextMenuValue = GetValueAxis().PixelPositionToValue(mousePosition.Y);

                        // can't add annotations when in 3D mode.
                        if (Enable3D == false) return true;
                    }
                }
            }
            catch {
            }
            return false;
        }

        public void AddAnnotation() {
            AnnotationsList.AddAnnotation(m_contextMenuTime, m_contextMenuValue);
        }

        /// <summary>
        /// Adds tags found on the given data object.  This
        /// is used primarially with drag and drop operations.
        /// </summary>
        /// <param name="dataObject">Data object to get the server from.</param>
        private void AddTagsFromDataObject(IDataObject dataObject) {
            this.AddTags(GetTagsFromDataObject(dataObject));
        }

        /// <summary>Gets a list of tags from the given data object.</summary>
        /// <param name="dataObject">Date object to read.</param>
        /// <returns>
        /// An array of aaTag objects.  This guarantees non-null.
        /// </returns>
        private aaTag[] GetTagsFromDataObject(IDataObject dataObject) {
            string serverName = aaTagPicker.GetServerFromTagList(dataObject);

            string[] tagNames = aaTagPicker.GetTagsFromTagList(dataObject);
            aaTag[] tags = new aaTag[tagNames.Length];
            for (int t = 0; t < tagNames.Length; t++)
                tags[t] = Servers.CreateTag(serverName, tagNames[t], false);

            return tags;
        }

        [UIPermission(SecurityAction.Assert, Unrestricted = true)]
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        internal bool Confirm(string question) {
            return (DialogResult.Yes == aaSandBox.MessageBox(this.Parent, question, s_localizer.GetString("aaTrend_ConfirmationWarning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question));
        }

        private Image GetTagTypeImage(aaTag tag) {
            // The tag type selects the index of its icon in the image list.
            return tlImageList.Images[(int)s_TagTypeToImage[tag.TypeAsTagType]];
        }

        #region static helpers
        internal static void OrderDateTimes(ref DateTime first, ref DateTime second) {
            if (second < first) {
                DateTime tmp = second;
                second = first;
                first = tmp;
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the connection test is successful, false otherwise.
        /// </summary>
        /// <param name="server">Server to connect to.</param>
        /// <param name="bQuick">Use a quick logon.</param>
        [UIPermission(SecurityAction.Assert, Unrestricted = true)]
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private bool AsyncConnect(IServerInterface server, bool bQuick) {
            // Connect to the server
            SetConnecting = true;
            aaAsyncServerConnect connectObj = new aaAsyncServerConnect();
            try {
                connectObj.Server = server;
                // The full logon is used after the user has changed the connection settings. The
                // quick logon is used otherwise.
                if (bQuick == false) {
                    connectObj.Logon();
                }
                else {
                    connectObj.QuickLogon();
                }
            }
            catch (Exception ex) {
                Logger.LogError(ex.ToString());
                // Rethrowing with throw ex resets the exception's stack trace. The logged text
                // keeps the original one.
                throw ex;
            }
            finally {
                SetConnecting = false;
                SetMouseCursorBackToNormal();

                // When the control must be killed, its MDI parent is closed once the attempt ends,
                // whether it succeeded or failed.
                if (MustKill) {
                    // Close child form
                    ((Form)Parent).MdiParent.Close();
                }
            }

            if (connectObj.Connected) {
                server.TriggerStateNotification();
            }

            // Done
            return connectObj.Connected;
        }

        /// <summary>
        /// Creates the tool tip for the respective alarm based on the alarm data.
        /// </summary>
        /// <param name="alarm">Alarm.</param>
        /// <returns>Returns the tool tip for the respective alarm.</returns>
        private string CreateToolTipForAlarm(Alarm alarm) {
            //Creating tool tip for the alarm
            var condition = string.Empty;
            condition = alarm.Alarm_Condition.Replace('.', ' ');
            // The duration is measured after both times are converted to local time.
            TimeSpan duration = alarm.endTime.ToLocalTime() - alarm.startTime.ToLocalTime();
            string toolTip = "Type: " + condition + "\r\nLimit: " + alarm.Limit_String + "\r\nAlarm time: " + alarm.startTime.ToLocalTime().ToString() + "\r\nClear time : " +
                    alarm.endTime.ToLocalTime().ToString() + "\r\nIn alarm: " + GetHumanizedTimeDuration(duration.TotalMilliseconds) + " \r\nSeverity: " + alarm.serverity.ToString();
            return toolTip;

        }

        /// <summary>Attempts to connect to the current server.</summary>
        /// <param name="server">Server interface object.</param>
        /// <param name="bChanged">Was the connection changed?</param>
        private void AttemptServerConnection(ref IServerInterface server, ref bool bChanged) {
            // The user is prompted only when the quick connect fails.
            if (server is IServerInterface && AsyncConnect((IServerInterface)server, true) == false)  //Connection failed, it was no quick connect
            {

                aaSplashScreen.CloseForm();
                string oldName = server.Name;
                string aServerName = oldName;
                bChanged = false;
                bool bSuccess = false;
                // The loop repeats until a connection succeeds, the user cancels, or the control
                // must be killed. Cancelling counts as success, so the loop ends.
                while (bSuccess == false && MustKill == false) {
                    string sError = s_localizer.GetString("aaTrend_UnableToConnectToo") + " " + aServerName;
                    bool fullConnection = System.Windows.Forms.MessageBox.Show(s_localizer.GetString("aaTrend_ChangeServerName"), sError, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes;

                    using (aaServerConnectionForm dialog = new aaServerConnectionForm(fullConnection)) {
                        dialog.Server = server;
                        dialog.ServerConnectionControl.ServerName = aServerName;
                        if (DialogResult.OK == dialog.ShowDialog(this)) {
                            // Update the server
                            string newName = dialog.ServerConnectionControl.ServerName;
                            // The same name, ignoring case, reuses the existing server object with
                            // the updated settings. A new name builds a new server, and the trend
                            // switches to it only if the connection succeeds.
                            if (newName.ToLower().CompareTo(oldName.ToLower()) == 0) {
                                dialog.ServerConnectionControl.CopyTo(server);
                                server.Update();
                                bSuccess = AsyncConnect((IServerInterface)server, false);
                            }
                            else {
                                IServerInterface new_server = (aaServerFactory.Create(newName, dialog.ServerConnectionControl.UseHTTP) as IServerInterface);
                                dialog.ServerConnectionControl.CopyTo((IServerInterface)new_server);
                                bSuccess = AsyncConnect((IServerInterface)new_server, true);

                                if (bSuccess == true) {
                                    // Associate the server with this trend
                                    server = new_server;
                                    bChanged = true;
                                }
                            }
                            // The next prompt shows the name the user just tried.
                            aServerName = newName;
                        }
                        else {
                            bSuccess = true;
                        }
                    } // end of using (aaServerConnectionForm dialog = ...
                }// End while Success  == false
            } //End if connection failed
        }

        /// <summary>Plots a trend item to the end of the series collection.</summary>
        /// <param name="item">Item to move.</param>
        private void PlotTrendItemOnTop(ITrendItemImpl item) {
            aaTrendItem trend = (item as aaTrendItem);
            if (trend != null) {
                // Removing the series and adding it again puts it last in the collection, so it is
                // drawn over the others.
                chartImplementation.Series.Remove(trend.Series);
                chartImplementation.Series.Add(trend.Series);
            }
        }

        /// <summary>
        /// Gets the retrieval mode in a user query.
        /// </summary>
        /// <param name="userQuery"></param>
        /// <returns></returns>
        /// <remarks>
        /// Returns aaRetrievalMode.Undefined if one of the known modes are not found
        /// in the user query.
        /// </remarks>
        private static aaRetrievalMode GetRetrievalModeInUserQuery(string userQuery) {
            string[] modes = Enum.GetNames(typeof(aaRetrievalMode));
            for (int i = 0; i < modes.Length; i++) {
                // Modes are matched only when they appear in single quotes, ignoring case. The
                // first enum name that is found wins.
                string oneMode = "'" + modes[i] + "'";
                if (userQuery.IndexOf(oneMode, StringComparison.OrdinalIgnoreCase) != -1) {
                    return (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), modes[i], true);
                }
            }
            return aaRetrievalMode.Undefined;
        }

        #region event handlers

        internal void SelectedItemChanged() {
            SetTrendItemHighlights();
            ShowHideTrendItems();
            UpdateTraceColoringForSelectedItem();
            UpdateTraceColoringForPreviousItem();
            SetValueAxisGridAndLabels();
            SetTimeAxisLabels();
            AnnotationsList.Rescale();

            if (OnTrendItemSelected != null)
                OnTrendItemSelected(this, SelectedItem);
        }

        private void m_liveModeTimer_Tick(object sender, System.EventArgs e) {
            // A tick that arrives while an update is running is dropped, so that refreshes do not
            // overlap.
            if (InUpdateCycle == true) return;  // Skip while an update is in progress

            long currReset;
            bool fireTrendModeChange;
            DateTime now;

            if (IsSimulationTime == true) {
                // Real-Time Trend control support for simulation.
                // Check if the reset flag has been set.  This is set when the
                // time is changed.
                currReset = aaSimulationAccess.GetSimResetFlag;
                // A changed reset flag means the simulation time was changed. Setting the counter
                // to the threshold makes the next interval check a full redraw, and this tick does
                // nothing more.
                if (currReset != m_lastReset) {
                    m_lastReset = currReset;
                    m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                    RefreshData();
                    return;
                }
            }

            now = LatestUTCNow();
            fireTrendModeChange = false;

            // If the m_offsetFromNow flagged has been set, then we need to handle the offset
            // scenario.  This occurs when the user is in the middle of playing back the trend
            // and the realtime trend timer triggers -- i.e. the end time should not be set to
            // UTCNow because we are not yet caught up.
            // PlaybackSpeed-- In case of Play back speed start increasing the offset to move towards the current time..., this needs to be done until we
            //reach the current time. At this step we get current time offset, then based on the speed add the offset to current time before calling to refresh.
            if (m_offsetFromNowMS != 0) {
                // Each tick moves the replay offset by the interval times (speed - 1). For
                // example, at an interval of 1000 ms, speed 4 and an offset of -10000 ms, the
                // offset becomes -7000 ms, so the trend closes 3 s on now per tick. At speed 1 the
                // offset stays the same. At a speed below 1 it moves further behind now.
                m_offsetFromNowMS = m_offsetFromNowMS + (LiveModeIntervalMS * (OptionsInternal.PlaybackSpeed.Speed - 1));
                // Once the offset reaches or passes zero, the trend has caught up with now. The
                // speed is then put back to 1 and live mode resumes.
                if (m_offsetFromNowMS >= 0) {
                    // We caught up to now so null out the offset.
                    m_offsetFromNowMS = 0;
                    // PlaybackSpeed-- if here we have reached now so the speed has to be equal to1.. Change it back to 1 .
                    OptionsInternal.PlaybackSpeed.Speed = 1;
                    AnnunciateReplayMode();
                    // We need to transition back to live mode if we were in replay mode.
                    // Setting the trend mode to live associates all the external interfaces to the new value and
                    // eventually calls back into our implementation of the interface to actual set it.  We need to be
                    // careful here because we set LiveMode as well (under the covers) which also sets TrendMode to be
                    // Live.  The way around this is to check TrendMode first and fire off an extra trend mode change.
                    if (m_TrendMode == aaTrendModeEnumeration.Replay) {
                        fireTrendModeChange = true;
                        m_TrendMode = aaTrendModeEnumeration.Live;
                        TimeRangePicker.TrendMode = ElleLix.HistClient.TimeRangePicker.aaTrendModeEnum.Live;
                        UpdateToCurrentTimeButtonState = 1;
                        FireTrendModeChanged(m_TrendMode);
                    }
                }

                // The end time trails now by the offset that is left, which is zero once the trend
                // has caught up.
                EndTime = now.AddMilliseconds(m_offsetFromNowMS);

                if (m_TrendMode == aaTrendModeEnumeration.Live && !fireTrendModeChange) {
                    m_TrendMode = aaTrendModeEnumeration.Replay;
                    TimeRangePicker.TrendMode = ElleLix.HistClient.TimeRangePicker.aaTrendModeEnum.Replay;
                }

                // While the offset is non-zero this leaves the trend in replay, whatever branch
                // was taken above.
                m_TrendMode = aaTrendModeEnumeration.Replay;
                TimeRangePicker.TrendMode = ElleLix.HistClient.TimeRangePicker.aaTrendModeEnum.Replay;
            }//offset!=0
            else {
                // With no offset, the end time follows the clock but never moves backwards.
                if (EndTime < now) {
                    EndTime = now;
                    m_TrendMode = aaTrendModeEnumeration.Live;
                    TimeRangePicker.TrendMode = ElleLix.HistClient.TimeRangePicker.aaTrendModeEnum.Live;
                }
                if (m_TrendMode == aaTrendModeEnumeration.Replay) {
                    m_TrendMode = aaTrendModeEnumeration.Live;
                    TimeRangePicker.TrendMode = ElleLix.HistClient.TimeRangePicker.aaTrendModeEnum.Live;
                }

            }
            // Should we redraw the entire chart instead of incremental update?
            if (++m_liveModeIntervalCount > LiveModeRefreshEntireChartIntervalCount &&
                LiveModeRefreshEntireChartIntervalCount > 0) {
                m_bRefreshNeeded = true;

                // Outside real-time trend mode the counter is reset before the refresh. In
                // real-time trend mode it is reset after it.
                if (!m_RTTrendControlMode) {
                    m_liveModeIntervalCount = 0;
                    RefreshData(true);
                }
                else {
                    RefreshData();
                    m_liveModeIntervalCount = 0;
                }
            }
            else {
                // Always update trend in live mode, artifact was fixed and shows up without this.
                UpdateTrend(true);
            }

            // Save off the start time to be used by the incremental update code.  Use the poll
            // window offset just to be safe.
            double pollWindowOffsetMS = aaTrendDataRequest.s_PollWindowOffsetMS
                        + SQLCLOCKRESOLUTION;
            // The next incremental query starts this far before the end time. The overlap covers
            // the poll window plus the clock resolution, so late samples are not missed.
            m_nextStartTimeForLiveMode = EndTime.AddMilliseconds(-pollWindowOffsetMS);

            // The picker is not updated while it has focus, so the user's editing is not
            // overwritten.
            if (m_bFocusInTimeRangePicker == false) {
                // Can live mode change the startday?
                // No, but let's use the difference from the
                // original entires for consistency.
                DateTime et = EndTime;
                DateTime st = et.Subtract(TimeSpan);
                TimeRangePicker.SetStartAndEndTimesUTCWithoutFiringEvents(st, et, aaTimeRangeEnumeration.Custom);
            }
        }

        private void m_FreezeModeTimer_Tick(object sender, System.EventArgs e) {
            if (FreezeDuration > 0) {
                // The freeze lasts FreezeDuration / TOGGLE_CHART_TYPE_MS - 3 ticks. For example, a
                // 10000 ms freeze with a 1000 ms toggle ends after 7 ticks.
                if (++m_FreezeIntervalCount > FreezeDuration / TOGGLE_CHART_TYPE_MS - 3) {
                    if (m_bDateTimeChanged == true && this.InReplayMode == true) {
                        // need to adjust the Now time to be consistent
                        // with the timespan because there were cases where we froze it for several
                        // seconds we would get a big end time delta.
                        DateTime et = LatestUTCNow();
                        DateTime st = et.Subtract(TimeSpan);
                        TimeRangePicker.SetStartAndEndTimesUTC(st, et);
                        UpdateTrendTime();
                        m_IsfreezeModeOn = false;
                        RefreshDataForRTT();
                        m_bDateTimeChanged = false;
                    }
                    // Ending the freeze restarts the live timer and stops this one.
                    m_liveModeTimer.Enabled = true;
                    m_FreezeModeTimer.Enabled = false;
                    if (m_RTTrendControlMode == true && m_allowFreeze == true) {
                        cmiFreeze.Enabled = true;
                        cmiRun.Enabled = false;
                    }
                }
            }
            else {
                // With no duration, the freeze ends only when FreezeModeOn is cleared.
                if (!FreezeModeOn) {
                    m_liveModeTimer.Enabled = true;
                    m_FreezeModeTimer.Enabled = false;
                    if (m_RTTrendControlMode == true && m_allowFreeze == true) {
                        cmiFreeze.Enabled = true;
                        cmiRun.Enabled = false;
                    }
                }
            }
        }

        /// <summary>Mouse down event handler.</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Mouse Event Args</param>
        private void MouseDownEvent(System.Object sender, MouseEventArgs args) {
            if (args.Button == MouseButtons.Left) {
                if (m_timeAxisCursor1.IsActive) {
                    m_selectedTrendCursor = m_timeAxisCursor1;
                }
                else if (m_timeAxisCursor2.IsActive) {
                    m_selectedTrendCursor = m_timeAxisCursor2;
                }
                else if (m_valueAxisCursor1.IsActive) {
                    m_selectedTrendCursor = m_valueAxisCursor1;
                }
                else if (m_valueAxisCursor2.IsActive) {
                    m_selectedTrendCursor = m_valueAxisCursor2;
                }
                else {
                    SetMouseCursorBackToNormal();
                    m_selectedTrendCursor = null;

                    if (RubberBandScalingActive)
                        StartRubberBandScalingDrag(args.X, args.Y);
                }
            } // Left button
            else if (args.Button == MouseButtons.Right) {
                if (m_RTTrendControlMode) {
                    if (this.chartImplementation.ContextMenu == null) {
                        this.chartImplementation.ContextMenu = contextMenu; // Hook up the context menu if the chart has none
                    }
                    if (this.EnableContextMenu) {
                        this.ClearAndAddRTTContextMenu(); // Add contect menu if flag is set
                    }
                    else {
                        ContextMenu.MenuItems.Clear();  // Else clear the context menu
                    }
                }//if
            }//right button
        }//function

        private void MouseUpEvent(object sender, MouseEventArgs args) {
            SetMouseCursorBackToNormal();

            if (m_selectedTrendCursor != null) {
                m_selectedTrendCursor.UpdatePosition();
                if (m_selectedTrendCursor.Axis == GetTimeAxis())
                    SetTimeAxisLabels();
                // NOTE -- we don't update the axis labels in this case
                //         because they haven't actually changed...
            }

            m_selectedTrendCursor = null;
            StopRubberBandScalingDrag(args.X, args.Y);
        }

        private void MouseMoveEvent(object sender, MouseEventArgs args) {
            if (args.Button == MouseButtons.None) {
                if (oldPosition != Cursor.Position) {
                    m_toolTip.SetToolTip(chartImplementation, aaTrendToolTip.GetToolTip(this, args.X, args.Y));
                }

                if (m_timeAxisCursor1.IsActive) {
                    chartImplementation.Cursor = m_timeAxisCursor1.SelectionCursor;
                }
                else if (m_timeAxisCursor2.IsActive) {
                    chartImplementation.Cursor = m_timeAxisCursor2.SelectionCursor;
                }
                else if (m_valueAxisCursor1.IsActive) {
                    chartImplementation.Cursor = m_valueAxisCursor1.SelectionCursor;
                }
                else if (m_valueAxisCursor2.IsActive) {
                    chartImplementation.Cursor = m_valueAxisCursor2.SelectionCursor;
                }
                else {
                    SetMouseCursorBackToNormal();
                }
            }
            else if (args.Button == MouseButtons.Left) {
                if (m_selectedTrendCursor != null) {
                    m_selectedTrendCursor.UpdatePosition();
                    if (m_selectedTrendCursor.Axis == GetTimeAxis()) {
                        // Draw Cursor XY Plot:
                        if (IsXYScatterPlotChartType == true) PresentXYCursorLabels();
                        else PresentTrendCursorLabels();
                    }
                    else if (m_selectedTrendCursor.Axis == GetValueAxis())
                        SetValueAxisGridAndLabels();
                }
                else if (m_bRubberBandScalingInDrag == true) {
                    InvalidateDisplay = true;
                }
            }
        }

        private void m_toolTip_Popup(object sender, PopupEventArgs e) {
            // Cache the position so that we don't end up calling
            // the tooltip method when not necessary.
            oldPosition = Cursor.Position;
        }

        private void chartImplementation_DoubleClick(object sender, System.EventArgs e) {
            if (m_RTTrendControlMode == false) {
                (new UIPermission(UIPermissionWindow.AllWindows)).Assert();
                try {
                    ItemsListVisible = !ItemsListVisible;
                    this.Focus();
                }
                finally {
                    CodeAccessPermission.RevertAssert();
                }
            }
        }

        private void chartImplementation_Click(object sender, System.EventArgs e) {
            (new UIPermission(UIPermissionWindow.AllWindows)).Assert();
            try {
                this.Focus();
            }
            finally {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Called when resizing the chart control.
        /// </summary>
        private void chartImplementation_Resize(object sender, System.EventArgs e) {
            if (IsDisposing == true) return;

            if (chartImplementation.Width >= 2 && chartImplementation.Height >= 2) {
                // The plot width is saved only while the chart has a usable size of at least 2 by
                // 2.
                SavedPlotAreaWidth = PlotAreaWidth;
            }

            // Make sure that the width and height is not 0 or less.
            // Regardless for the 0 width and height, the control just doesn't size when the user
            // does this but rather then assume values are incorrectly whenever width or height
            // are 0.  The fix is to not make the width and height equal to zero but rather the
            // minimum of 1.
            chartImplementation.Width = Math.Max(1, chartImplementation.Width);
            chartImplementation.Height = Math.Max(1, chartImplementation.Height);

            bool oldDirty = Dirty;
            // Layout changes made during the resize are not recorded as undo steps, and the Dirty
            // flag is restored afterwards.
            bool oldConsol = this.UndoConsolidationStart();

            // Size the drawing area to define the visible range
            CalculateChartDrawingArea();

            // Need to make sure the stacked trend -- when collapsed -- stays that way.
            EnableDisableStackTraces();

            UndoConsolidationEndIgnoreChanges(oldConsol);
            // adjust the size to fit the visible area after disabling the stack traces
            CalculateChartDrawingArea();

            Dirty = oldDirty;
            DisplayMode = m_DisplayMode;
            RefreshData();
        }


        private void aaTrend_SystemColorsChanged(object sender, EventArgs e) {
            SetThemeColors();
        }

        /// <summary>
        /// Called after the control is created.  Perform any initialization
        /// here...
        /// </summary>
        private void aaTrend_Load(object sender, System.EventArgs e) {
            {
                // Cache the initial state.
                m_lastState = WriteToFile(null);
                // The initial state is both the undo baseline and the last saved state.
                m_lastSaved = m_lastState;

                m_allowUndoAdditions = true;
                InUpdateCycle = false;

                // I need to update the value axis style for highlightening the trend item.
                CalculateChartDrawingArea();

                // This an initial state, so set Dirty to false after draw everything.
                Dirty = false;

            } //function
        }

        private void OnDateRangeChanged(object sender, aaDateRangeChangedArgs args) {
            FireDatesChangedEvent();
            if (AutoRefreshMode == aaTrendRefreshMode.OnTimeSpanChange ||
                AutoRefreshMode == aaTrendRefreshMode.OnBoth) {
                if (LiveMode) {
                    // In real-time trend mode, items retrieved in Full mode skip the live start
                    // and cycle refresh. Every other item needs it.
                    foreach (aaTrendItem item in ItemsForDataRetrieval) {
                        // Items retrieved in full mode need no live refresh when the real-time trend is in use.
                        if (item.ItemRetrievalMode == aaRetrievalMode.Full &&
                                m_RTTrendControlMode) {
                            item.ItemMustRefreshLiveStartAndCycle = false;
                        }
                        else {
                            item.ItemMustRefreshLiveStartAndCycle = true;
                        }
                    }
                    if (!this.m_RTTrendControlMode) {
                        // Setting the counter to the threshold makes the next live tick do a full
                        // redraw.
                        m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                    }
                }
                if (!this.m_RTTrendControlMode) {
                    m_bRefreshNeeded = true;
                    RefreshData();
                }
            } //function
            // The trend is marked dirty only when the picker's times differ from the trend's start
            // and end times.
            if (!Dirty && this.TimeStampChanged()) {
                Dirty = true;
            }
        } //function

        private bool TimeStampChanged() {
            if ((DateTime.Compare(StartTime, TimeRangePicker.StartDateUTC) == 0) && (DateTime.Compare(EndTime, TimeRangePicker.EndDateUTC) == 0))
                return false;
            return true;
        }

        private void timeRangePicker_Entered() {
            m_bFocusInTimeRangePicker = true;
        }

        private void timeRangePicker_Left() {
            m_bFocusInTimeRangePicker = false;
        }

        private void ResetUpdateToCurrentTimeButtonState() {
            UpdateToCurrentTimeButtonState = 0;
            FireTrendModeChanged(aaTrendModeEnumeration.Replay);
        }

        private void SetUpdateToCurrentTimeButtonState() {
            UpdateToCurrentTimeButtonState = 1;
            if (this.InReplayMode) {
                this.LiveMode = true;
            }
            FireTrendModeChanged(aaTrendModeEnumeration.Live);

        }

        internal void aaTrend_DragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e) {
            e.Effect = DetermineDropEffects(e);
        }

        internal void aaTrend_DragOver(System.Object sender, System.Windows.Forms.DragEventArgs e) {
            e.Effect = DetermineDropEffects(e);
        }

        internal void aaTrend_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e) {
            bool oldConsol = this.UndoConsolidationStart();
            try {
                aaTrendItem xTrend = SelectedItem as aaTrendItem;
                aaTrendItem result = AddTrendItems(GetTagsFromDataObject(e.Data));

                // -- adjust the X-axis assignment
                if ((result != null) && XAssignmentAllowed(e)) {
                    // The dropped item becomes the X axis of the item that was selected before the
                    // drop.
                    xTrend.XAxisTrendItem = result;

                    RemoveUnneededData();
                    SetValueAxisGridAndLabels();
                    UpdateTrend(true);
                    TrendItemsList.UpdateItems();
                    TrendItemsList.Sort(true);
                }
            }
            catch (Exception ex) {
                Logger.LogError(ex.ToString());
            }//catch
            finally {
                // All changes from the drop are consolidated into one undo step, even when adding
                // the tags fails.
                this.UndoConsolidationEnd(oldConsol);
            }//finally
        }

        /// <summary>Determines if the drop will be accepted.</summary>
        /// <param name="e">Drag event args for the object being dragged.</param>
        /// <returns>
        /// <see cref="DragDropEffects"/> value. This contains the drop effect
        /// such as copy or none depending on the data object and if the 
        /// server will be known.
        /// </returns>
        private DragDropEffects DetermineDropEffects(DragEventArgs e) {
            try {
                if (e.Data.GetDataPresent(aaTagPicker.TagPickerTagListDragFormat)) {
                    string serverName = aaTagPicker.GetServerFromTagList(e.Data);
                    // A drop is refused when the server in the tag list cannot be added. A link is
                    // offered only when X assignment is allowed.
                    if (Servers.Add(serverName, false) != null) {
                        return XAssignmentAllowed(e)
                                ? DragDropEffects.Copy | DragDropEffects.Link
                                : DragDropEffects.Copy;
                    }
                }
            }
            catch (Exception ex) {
                Logger.LogError(ex.ToString());
            }//catch
            return DragDropEffects.None;
        }

        #endregion event handlers

    }
}
