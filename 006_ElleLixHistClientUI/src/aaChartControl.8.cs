using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using aaHistClientUI;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;
using aaHistClientDatabase;

namespace ElleLix.HistClient.UI {
    /// <summary>
    /// Chart trend object implementation.
    /// </summary>
    public partial class aaChartControl :
        UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl {

        /// <summary>
        /// Use to invalidate the display without refreshing the underlying chart image, before doing the invalidate this call also sets RefreshImage to the input value. 
        /// This allows to guarantee that a subsequent call will draw from the chart image. Note that a value of true does not absolutely guarantee a new chart.
        /// </summary>
        public bool InvalidateDisplay {
            set {
                // The chart is invalidated before RefreshImage is set.
                chartImplementation.Invalidate();
                RefreshImage = value;
            }
        }

        /// <summary>
        /// Adds a horizontal strip line to the axis for the given limit of a trend item, if the limit line is visible.
        /// </summary>
        /// <param name="axis">The axis receiving the strip line.</param>
        /// <param name="item">The trend item.</param>
        /// <param name="limit">The limit settings.</param>
        /// <param name="limitName">The name of the limit.</param>
        private static void AddLimitStripLine(Axis axis, aaTrendItem item, aaTrendLimit limit, string limitName) {
            if (limit.LimitLineVisible) {
                double limitValue = 0;
                // A limit whose value the item cannot supply gets no line, even when the line is
                // set visible.
                if (item.GetLimitValue(limitName, ref limitValue)) {
                    StripLine stripLine = new StripLine();
                    stripLine.StripWidth = 0;
                    stripLine.BorderWidth = limit.LimitLinePen.Width;
                    stripLine.BorderColor = limit.LimitLinePen.Color;
                    stripLine.BorderStyle = PenStyleToChartPenStyle(limit.LimitLinePen.DashStyle);
                    // An interval equal to the full axis span makes the zero-width strip repeat
                    // only outside the axis, so one line is drawn. The offset uses the item's
                    // normalized value, not its engineering value.
                    stripLine.Interval = axis.Maximum - axis.Minimum;
                    stripLine.IntervalOffset = item.ToNormalized(limitValue);
                    axis.StripLines.Add(stripLine);
                }
            }
        }

        #region Aspects-of-TrendItem-to-be-Changed

        /// <summary>
        /// Sets the type of the trend.
        /// </summary>
        /// <param name="trendItem">The trend item.</param>
        public void SetTrendType(ITrendItemImpl trendItem) {
            SeriesChartType newType = (SeriesChartType)s_trendTypeSeriesChartTypeMap[((aaTrendItem)trendItem).InternalTrendType];
            ((aaTrendItem)trendItem).Series.Type = newType;
            // Pen settings depend on the trend type, so they are reapplied after the series type
            // changes.
            SetTrendPen(trendItem);
        }

        /// <summary>
        /// Sets the pen used to draw the trend item.
        /// </summary>
        /// <param name="itrendItem">The trend item.</param>
        public void SetTrendPen(ITrendItemImpl itrendItem) {
            // get access to the trend item
            aaTrendItem item = itrendItem as aaTrendItem;

            // setup new one
            item.Series.Color = item.PenColor;
            // Border width is reset to 1 for every type and widened to the pen width only for line
            // and step-line trends. Pen width otherwise sets the marker size.
            item.Series.BorderWidth = 1;
            item.Series.MarkerSize = item.PenWidth;
            item.Series.MarkerColor = item.PenColor;
            item.Series.MarkerStyle = MarkerStyle.None;
            // Empty points are drawn fully transparent with no border or marker, leaving gaps in
            // the trace.
            item.Series.EmptyPointStyle.Color = Color.Transparent;
            item.Series.EmptyPointStyle.MarkerColor = Color.Transparent;
            item.Series.EmptyPointStyle.BorderWidth = 0;
            item.Series.EmptyPointStyle.MarkerStyle = MarkerStyle.None;
            item.Series.BorderColor = Color.FromArgb(128, 0, 0, 0); // default border color across all types of trends

            if (aaTrendType.Line == item.InternalTrendType ||
                aaTrendType.StepLine == item.InternalTrendType) {
                item.Series.BorderWidth = item.PenWidth;
                item.Series.BorderStyle = PenStyleToChartPenStyle(item.PenDashStyle); 
            }
            // In real-time mode, point trends keep MarkerStyle.None set above.
            if ((aaTrendType.Point == item.InternalTrendType) && !m_RTTrendControlMode) {
                const int pointMarkerSize = 8;

                if (aaTagType.TimeExpression == item.Tag.TypeAsTagType) {
                    item.Series.MarkerStyle = MarkerStyle.Star5;
                    item.Series.MarkerSize = pointMarkerSize;
                }
                if (aaTagType.MDTSlice == item.Tag.TypeAsTagType) {
                    item.Series.MarkerStyle = MarkerStyle.Diamond;
                    item.Series.MarkerSize = pointMarkerSize;
                }
            }
        }
        #endregion

        #region Visibility of Trend Items

        /// <summary>
        /// Deselects at most one previously selected item, then selects the current SelectedItem.
        /// Each change redraws without retrieving data.
        /// </summary>
        void SetTrendItemHighlights() {
            bool foundHighligted = false;
            int itemsCount = Items.Length;

            // First check for previous selected item and deselect it.
            for (int count = 0; count < itemsCount && foundHighligted == false; count++) {
                aaTrendItem trendItem = Items[count] as aaTrendItem;
                // If the item was selected and we have a new selection, then deselect.
                if (trendItem.IsSelected == true) {
                    trendItem.IsSelected = false;
                    // Update the trend to reflect the change.
                    UpdateTrend(false);
                    foundHighligted = true;
                }
            }

            // Then select the new item.
            foundHighligted = false;
            for (int count = 0; count < itemsCount && foundHighligted == false; count++) {
                aaTrendItem trendItem = Items[count] as aaTrendItem;

                // Turn on highlight
                if (SelectedItem == trendItem) {
                    trendItem.IsSelected = true;
                    if (HighlightCurrentTag == true) {
                        // Only bring the trend to front, if we are not in SingleTag Mode, not
                        // in Stack Mode and if we have more than one item.
                        if ((SingleTagMode == false) &&
                            (StackTraces == false) &&
                            (itemsCount > 1)) {
                            // Bringing a trend to front only matters when several traces overlap.
                            // In single-tag or stack mode only one trace shares the plot area.
                            PlotTrendItemOnTop(trendItem);
                        }
                        // Update the trend to reflect the change.
                        UpdateTrend(false);
                    }
                    foundHighligted = true;
                }
            }
        }

        /// <summary>
        /// Adjust what is shown in the plot area based upon whether the trend is being viewed in normal or stack mode
        /// </summary>
        void ShowHideTrendItems() {
            // Cursor value updates are suspended while each item's visibility and the axes are
            // rebuilt. This lets them be recomputed once after the loop instead of once per item.
            canUpdateCursorValuesInPenList = false;
            // Show all or only current trend
            foreach (aaTrendItem item in Items) {
                SetTrendItemVisible(item);
            }
            canUpdateCursorValuesInPenList = true;

            // Update cursor values in preparation
            if (IsXYScatterPlotChartType == false) {
                UpdateCursorValues();
            }
        }

        #endregion

        void UpdateTrendItemsList() {
            if (trendItemsList.Visible) {
                trendItemsList.UpdateItems();
            }
        }

        /// <summary>
        /// Sets the visibility of a trend item
        /// </summary>
        /// <param name="trendItem">Trend item to show or hide</param>
        public void SetTrendItemVisible(ITrendItemImpl trendItem) {
            if (trendItem == null) {
                throw new ArgumentNullException("trendItem");
            }
            ((aaTrendItem)trendItem).Series.Enabled = trendItem.Visible && ((SelectedItem == trendItem) || !SingleTagMode);
            SetTimeAxisLabels();
            SetValueAxisGridAndLabels();
            RebuildOrnamentalSeries();
        }

        /// <summary>
        /// Updates the trends time scale and any related settings.
        /// </summary>
        public void UpdateTrendTime() {
            SetTimeRangePickerOffset();
            DateTime start;
            DateTime end;
            Duration = TimeRangePicker.GetStartAndEndTimesUTC(out start, out end);
            m_relativeDuration = TimeRangePicker.RelativeDuration;

            EndTime = end;
            TimeSpan = EndTime.Subtract(start);
            // Live-mode fetching restarts from the start of the new range with its interval count
            // cleared.
            m_nextStartTimeForLiveMode = StartTime;
            m_liveModeIntervalCount = 0;
            ComputeOffsetFromNow(true);
            if (LiveMode) {
                AnnunciateReplayMode();
            }

            SetTimeAxisGridAndInterval();
            trendItemsList.UpdateItems();
            FireDatesChangedEvent();
        }

        /// <summary>
        /// Update Trend Items take the new dates or penlist and update the display
        /// </summary>
        /// <returns></returns>
        public bool UpdateTrend(bool retrieveData) {
            // With no items, or with refresh mode None, nothing is drawn. The refresh marker is
            // cleared so the caller does not wait on this update.
            if (Items.Length == 0 || (int)AutoRefreshMode == (int)aaTrendRefreshMode.None) {
                UpdatingTrendFromRefresh = false;
                return false;
            }

            // Re-entrant calls do not start a second cycle. They OR their retrieval request into
            // the pending flag, make sure the watchdog timer is running, and report success.
            if (InUpdateCycle) {
                RetrieveDataOnUpdate |= retrieveData;
                if (!m_UpdateTrendWatchDogTimer.Enabled) {
                    m_UpdateTrendWatchDogTimer.Start();
                }
                return true;
            }
            InUpdateCycle = true;

            try {
                // Note: connection event is delayed to give this routine a chance to handle cursor updates. Otherwise, cursor values get refreshed multiple times.
                if (retrieveData) {
                    if (m_TrendContainer != null) {
                        BuildRequests();
                        SortedList trendData = m_TrendContainer.GetDataSetForTrend();
                        // If we're in live mode we need to splice the new data into the archive,
                        // draw it and move tag related state structures to the new indecies
                        if (m_RTTrendControlMode) {
                            if (trendData != null) {
                                // Draw the live data
                                DrawLiveData(ref trendData);
                            }
                        }
                        // The per-item connection and style checks run only when the container
                        // returned no data set.
                        if (trendData == null) {
                            foreach (aaTrendItem item in ItemsForDataRetrieval) {
                                IServerBase server = item.Tag.Server;

                                // Detect a connect sequence for a tag.  This is required for "snap to"
                                // To be after connection has occurred. 
                                if (server != null) {
                                    // Only a change in logged-on state is acted on. A
                                    // connected-to-disconnected transition forces the next live
                                    // update to refresh the whole chart.
                                    if (item.LastKnownLoggedOnState != server.LoggedOn) {
                                        if (item.LastKnownLoggedOnState == true) {
                                            // The server was connected, and is now not connected.
                                            // So, now is not connected for a while.  Time to refresh the chart.
                                            m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                                        }

                                        item.LastKnownLoggedOnState = server.LoggedOn;
                                    }
                                }

                                // The UI culture is switched to the item's language so the
                                // localized style name compares in that language. An unparsable
                                // language falls back to the current culture.
                                CultureInfo currentThreadCulture = Thread.CurrentThread.CurrentUICulture;
                                CultureInfo itemThreadCulture = null;
                                try {
                                    itemThreadCulture = new CultureInfo(item.ItemStyleLanguage);
                                }
                                catch (Exception ex) {
                                    ElleLix.Diagnostics.Logger.LogError("Creating new CultureInfo failed with message: " + ex.ToString());
                                    itemThreadCulture = currentThreadCulture;
                                }
                                Thread.CurrentThread.CurrentUICulture = itemThreadCulture;

                                // Check whether Predictive style is set and update.
                                if (string.Compare(s_localizer.GetString("aaTrend_AppRetrievalStyle"),
                                                   item.ItemStyleSelection,
                                                   StringComparison.OrdinalIgnoreCase) == 0) {
                                    item.ItemPredictiveOpacity = m_trendOptions.PredictiveOpacity;
                                }

                                // Restores the caller's UI culture for the next item and for the
                                // rest of the thread.
                                Thread.CurrentThread.CurrentUICulture = currentThreadCulture;
                            }
                        }
                    }
                }

                // Update start and end dates, if in RT mode (start of the Update Cycle)
                if (m_RTTrendControlMode) {
                    SetTimeAxisLabels();
                }

                if (m_RTTrendControlMode) {
                    // Turn on/off the "Tags on plot" and "Tag names button"
                    GetDefaultChartArea().TrendLabelsDisplay = TrendLabelsDisplay;
                    if (TrendLabelsDisplay == (int)aaTrendLabelsSetting.TrendOnlyLabelsDisplay) {
                        GetDefaultChartArea().InnerPlotPosition.X = 0;
                        GetDefaultChartArea().InnerPlotPosition.Y = 0;
                        GetDefaultChartArea().InnerPlotPosition.Width = 100;
                        GetDefaultChartArea().InnerPlotPosition.Height = 100;
                    }
                }

                return true;
            }
            catch (Exception ex) {
                ElleLix.Diagnostics.Logger.LogInfo("Could not Update trend: " + ex.Message);
                RebuildOrnamentalSeries();
            }
            finally {
                // Clear the flag if there is nothing more to do.
                if (m_RTTrendControlMode == true || retrieveData == false || m_TrendContainer == null) {
                    InUpdateCycle = false;
                }
            }

            return false;
        }

        #region Replay and Live mode
        /// <summary>
        /// N samples span N-1 intervals, so the span is divided by cycleCount-1 (a single cycle
        /// uses the whole span). For example, a 1-hour range (3,600,000 ms) with 101 cycles gives
        /// 36,000 ms. A cycle count of zero or less, or an empty or reversed range, returns 10000.
        /// </summary>
        private int CycleCountToResolution(int cycleCount) {
            // Default on error is to ask for 100 values and let server decide on resultion.
            int reso = 10000;

            if (cycleCount > 0) {
                TimeSpan ts = (TimeSpan)(EndTime - StartTime);
                double totalmsec = ts.TotalMilliseconds;
                if (totalmsec > 0) {
                    double scaleFactor = 1;
                    if (cycleCount > 1) {
                        scaleFactor = cycleCount - 1;
                    }
                    reso = (int)(totalmsec / scaleFactor);
                    // The double-to-int cast of a span too large for int gives an unspecified
                    // value in an unchecked context. A negative result is pinned to int.MaxValue.
                    if (reso < 0) {
                        reso = int.MaxValue;
                    }
                }
            }
            return reso;
        }

        /// <summary>
        /// This is not the exact inverse of CycleCountToResolution. It divides the span by the
        /// resolution without adding one back, so 101 cycles becomes 36,000 ms and then 100 cycles
        /// over one hour.
        /// </summary>
        private int CycleCountFromResolution(int resolution) {
            // Default on error is to ask for 100 values which means resolution will be based on total time so far!
            int cycleCount = 100;

            if (resolution > 0) {
                TimeSpan ts = (TimeSpan)(EndTime - StartTime);
                double totalmsec = ts.TotalMilliseconds;
                if (totalmsec > 0) {
                    double intervalCount = resolution;
                    // Rounds to the nearest whole count. A resolution wider than the span can
                    // round to 0 (0.4 + 0.5 truncates to 0), so the count is floored at 1.
                    cycleCount = (int)(totalmsec / intervalCount + 0.5);
                    cycleCount = System.Math.Max(1, cycleCount);
                }
            }
            return cycleCount;
        }

        /// <summary>Build an object that can be passed to the container to request data</summary>
        public void BuildRequests() {
            m_requests = MakeDataRequests(ItemsForDataRetrieval, StartTime, EndTime);
        }

        #endregion

    }
}
