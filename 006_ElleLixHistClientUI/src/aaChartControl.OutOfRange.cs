/*
 * Marks trend pens whose data falls outside their configured value range, and keeps chart series,
 * visibility, highlighting and time settings in step with the trend items. Out-of-range checks
 * compare each item's valid points against its BottomY/TopY. When a check fails, arrow symbols are
 * placed on the secondary value axis, and for XY scatter plots flags are set for the X axis.
 * UpdateTrend is the refresh entry point: it guards against reentrancy through InUpdateCycle and
 * may build requests and pull a data set from the trend container before adjusting axes. The
 * cycle-count helpers convert between a point count and a millisecond resolution over the current
 * StartTime to EndTime span.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using ElleLix.Diagnostics;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;


namespace ElleLix.HistClient.UI
{
    public partial class aaChartControl : UserControl,
                                          ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Adds two custom labels to the value axis, centred on yMax and yMin, each spanning plus
        /// or minus bracket; for example yMax 100 and bracket 5 give a top label covering 95 to
        /// 105. The label text depends on the tag type and the last retrieval mode, and both labels
        /// take the pen colour.
        /// </summary>
        private void PresentHighAndLowLabels(aaTrendItem item,
                                             double yMin,
                                             double yMax,
                                             double bracket)
        {
            // uses custom labels to present min/max annunciation
            Axis valueAxis = GetValueAxis();
            // A single space is the fallback text, so a tag type with no matching case, or an
            // integer tag outside value modes, still gets a label whose text is blank.
            string topText = " ";
            string bottomText = " ";

            aaTagType tagType;
            // In real-time trend mode the tag type comes from the pen data; otherwise it comes
            // from the historian tag.
            if (m_RTTrendControlMode)
            {
                tagType = item.PenData.TagType;
            }
            else
            {
                tagType = item.Tag.TypeAsTagType;
            }
            switch (tagType)
            {
                case aaTagType.aaTAG_ANALOG:
                    topText = (item.TopY.ToString(item.ValueFormattingString));
                    bottomText = (item.BottomY.ToString(item.ValueFormattingString));
                    break;

                case aaTagType.aaTAG_DESCRETE:
                    // Discrete tags show numeric limits only for the Value and ValueCycleSum
                    // retrieval modes; in any other mode they show the tag's two state messages,
                    // Message1 at the top and Message0 at the bottom.
                    if ((item.LastRetrievalMode == aaRetrievalMode.Value) ||
                        (item.LastRetrievalMode == aaRetrievalMode.ValueCycleSum))
                    {
                        topText = (item.TopY.ToString(item.ValueFormattingString));
                        bottomText = (item.BottomY.ToString(item.ValueFormattingString));
                    }
                    else
                    {
                        topText = item.Tag.Message1;
                        bottomText = item.Tag.Message0;
                    }
                    break;

                case aaTagType.aaTAG_INTEGER:
                    // Integer tags get numeric labels only in the Value and ValueCycleSum modes
                    // and otherwise keep the blank fallback text.
                    if ((item.LastRetrievalMode == aaRetrievalMode.Value) ||
                        (item.LastRetrievalMode == aaRetrievalMode.ValueCycleSum))
                    {
                        topText = (item.TopY.ToString(item.ValueFormattingString));
                        bottomText = (item.BottomY.ToString(item.ValueFormattingString));
                    }
                    break;

                case aaTagType.aaTAG_ANALOG_DESCRETE:
                    topText = (item.TopY.ToString(item.ValueFormattingString));
                    bottomText = (item.BottomY.ToString(item.ValueFormattingString));
                    break;
            }

            CustomLabel topLabel = new CustomLabel(yMax - bracket,
                                                   yMax + bracket,
                                                   topText,
                                                   LabelRow.First,
                                                   LabelMark.None);
            topLabel.TextColor = item.PenColor;
            valueAxis.CustomLabels.Add(topLabel);
                                              
            CustomLabel bottomLabel = new CustomLabel(yMin - bracket,
                                                      yMin + bracket,
                                                      bottomText,
                                                      LabelRow.First,
                                                      LabelMark.None);
            bottomLabel.TextColor = item.PenColor;
            valueAxis.CustomLabels.Add(bottomLabel);
        }

        /// <summary>
        /// Converts the pixel height of one "M" in the value axis label font into value axis units
        /// by scaling the axis range by the ratio of text height to plot area height. For example,
        /// an axis from 0 to 100, a 15 pixel glyph and a 300 pixel plot area give 5 units.
        /// </summary>
        private double ComputeFontHeight()
        {
            // compute the height of a single char in value axis units
            Axis valueAxis = GetValueAxis();
            try
            {
                // The Graphics object is created from the control and disposed of by the using
                // block once the text has been measured.
                using (Graphics g = CreateGraphics())
                {
                    SizeF sz = g.MeasureString("M",
                        valueAxis.LabelStyle.Font);

                    Double normalizedHeight = (valueAxis.Maximum - valueAxis.Minimum) *
                        sz.Height / PlotAreaHeight;

                    return normalizedHeight;
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing graphics context, is logged, and the method then
                // falls through to the fixed fallback below instead of throwing.
                Logger.LogError(
                    "ComputeFontHeight: "
                    + e.ToString());
            }
            
            // safe value
            return (double)50;
        }


        /// <summary>
        /// Shows up or down arrows on the secondary value axis when the item's valid Y points fall
        /// below BottomY or rise above TopY. For XY scatter plots in classic mode, it also records
        /// whether the X values leave the range of the item's X axis trend item. Every call starts
        /// by hiding the secondary axis and clearing both X flags, so arrows appear only for an
        /// item that sets them again. A null or hidden item therefore leaves the axis hidden.
        /// </summary>
        private void AnnunciateOutOfRangeTrendItem(aaTrendItem item)
        {
            // Reset X axis out of range bools, as out of range axis marks are drawn on
            // first assigned "other" trend item
            Axis oAxis = GetValueAxis2();
            oAxis.Enabled = AxisEnabled.False;
            m_bXAxisOutOfRangeLow = false;
            m_bXAxisOutOfRangeHigh = false;

            if (item != null)
            {
                if (item.Visible)
                {
                    if (m_RTTrendControlMode)
                    {
                        // In real-time mode the check runs for every tag type, and neither
                        // auto-scaling nor the X axis check follows.
                        ArrayList points = item.GetValidYAxisPoints();
                        
                        bool lowOutOfRange =
                            aaTrendPoint.GetMinimumValue(points) < item.BottomY;

                        bool highOutOfRange =
                            aaTrendPoint.GetMaximumValue(points) > item.TopY;

                        // The non-short-circuit OR gives the same result as || here, because both
                        // operands are already computed booleans.
                        if (lowOutOfRange | highOutOfRange)
                        {
                            // set up the y axis
                            oAxis.Enabled = AxisEnabled.True;
                            oAxis.LabelStyle.FontColor = item.PenColor;
                            oAxis.LabelStyle.Font = s_symbolFont;

                            // The arrow labels are positioned in normalized axis coordinates, so
                            // the normalized limits are used instead of the raw BottomY and TopY.
                            double bottom = item.NormalizedBottomY;
                            double top = item.NormalizedTopY;
                            // The half-width of each arrow label is a fraction of the secondary
                            // axis range; for example, a 0 to 100 axis with a multiplier of 0.05
                            // gives 5 units on each side of the limit.
                            double tweak = (oAxis.Maximum - oAxis.Minimum) *
                                m_autoScaleMultiplier;                      
                            double labelTweak = VALUEAXISTWEAK;
                            // Old arrows are removed only when this item is out of range;
                            // otherwise the axis is simply left disabled.
                            oAxis.CustomLabels.Clear();

                            // add label
                            if (lowOutOfRange)
                            {
                                // draw under the regular label
                                oAxis.CustomLabels.Add(bottom - tweak,
                                                       bottom + tweak + labelTweak,
                                                       s_downArrowSymbol);
                            }

                            // add label
                            if (highOutOfRange)
                            {
                                // draw under the regular label
                                oAxis.CustomLabels.Add(
                                    top - tweak - labelTweak,
                                    top + tweak,
                                    s_upArrowSymbol);
                            }
                        }
                    }
                    else
                    {
                        aaTagType tagType = item.Tag.TypeAsTagType;
                        // In classic mode only analog and analog-discrete tags are checked;
                        // discrete, integer and other tags never get arrows.
                        if ((aaTagType.aaTAG_ANALOG == tagType) ||
                            (aaTagType.aaTAG_ANALOG_DESCRETE == tagType))
                        {
                            ArrayList points = item.GetValidYAxisPoints();

                            bool lowOutOfRange =
                                aaTrendPoint.GetMinimumValue(points) < item.BottomY;

                            bool highOutOfRange =
                                aaTrendPoint.GetMaximumValue(points) > item.TopY;

                            if (lowOutOfRange | highOutOfRange)
                            {
                                // set up the y axis
                                oAxis.Enabled = AxisEnabled.True;
                                oAxis.LabelStyle.FontColor = item.PenColor;
                                oAxis.LabelStyle.Font = s_symbolFont;

                                double bottom = item.NormalizedBottomY;
                                double top = item.NormalizedTopY;
                                double tweak = (oAxis.Maximum - oAxis.Minimum) * m_autoScaleMultiplier;
                                const double labelTweak = VALUEAXISTWEAK;

                                // clear old values
                                oAxis.CustomLabels.Clear();

                                // add label
                                if (lowOutOfRange)
                                {
                                    // draw under the regular label
                                    oAxis.CustomLabels.Add(bottom - tweak,
                                                           bottom + tweak + labelTweak,
                                                           s_downArrowSymbol);
                                }

                                // add label
                                if (highOutOfRange)
                                {
                                    // draw under the regular label
                                    oAxis.CustomLabels.Add(
                                        top - tweak - labelTweak,
                                        top + tweak,
                                        s_upArrowSymbol);
                                }

                                // With auto-scaling enabled, the out-of-range item is also
                                // rescaled after its arrows are placed.
                                if (Options.EnableAutoScaling)
                                {
                                    ScaleAutoTag(item);
                                }
                            }
                        }

                        // if graph type is XY check for out of range in X axis tag
                        if (IsXYScatterPlotChartType)
                        {
                            aaTrendItem xAxisItem = item.XAxisTrendItem as aaTrendItem;
                            if (xAxisItem != null)
                            {
                                aaTagType xTagType = xAxisItem.Tag.TypeAsTagType;
                                if ((aaTagType.aaTAG_ANALOG == xTagType) ||
                                    (aaTagType.aaTAG_ANALOG_DESCRETE == xTagType))
                                {
                                    // The X values of this item are compared with the limits of
                                    // the separate X axis trend item, and that item's pen colour
                                    // is kept for drawing the X axis marks.
                                    ICollection points = item.GetValidXAxisPoints();

                                    m_bXAxisOutOfRangeLow =
                                        aaTrendPoint.GetMinimumValue(points) < xAxisItem.BottomY;

                                    m_bXAxisOutOfRangeHigh =
                                        aaTrendPoint.GetMaximumValue(points) > xAxisItem.TopY;

                                    m_xAxisOutOfRangeColor = xAxisItem.PenColor;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Nothing is annunciated unless a trend item is selected. Without auto-scaling only the
        /// selected item is checked. With auto-scaling every item is passed in turn; because each
        /// call first disables the secondary axis, the arrows left showing belong to the last item
        /// in Items, while ScaleAutoTag still runs for each out-of-range classic analog item.
        /// </summary>
        private void AnnunciateOutOfRange()
        {
            aaTrendItem item = SelectedItem as aaTrendItem;
            if (item != null)
            {
                if (!Options.EnableAutoScaling)
                {
                    item = SelectedItem as aaTrendItem;
                    AnnunciateOutOfRangeTrendItem(item);
                }
                else
                {
                    foreach (ITrendItemImpl i in Items)
                    {
                        // The direct cast assumes that every entry in Items is an aaTrendItem; any
                        // other implementation would throw InvalidCastException here.
                        item = (aaTrendItem)i;
                        AnnunciateOutOfRangeTrendItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a horizontal limit line for one named limit, but only when the limit's line is
        /// visible and the item can supply a value for that name. The line is a zero-width strip
        /// whose border takes the width, colour and dash style of the limit pen.
        /// </summary>
        private static void AddLimitStripLine(
            Axis axis,
            aaTrendItem item,
            aaTrendLimit limit,
            string limitName)
        {
            if (limit.LimitLineVisible)
            {
                // limitValue is filled by GetLimitValue through ref and is used only when that
                // call returns true.
                double limitValue = 0;
                if (item.GetLimitValue(
                        limitName,
                        ref limitValue))
                {
                    StripLine stripLine = new StripLine();
                    stripLine.StripWidth = 0;
                    stripLine.BorderWidth = limit.LimitLinePen.Width;
                    stripLine.BorderColor = limit.LimitLinePen.Color;
                    stripLine.BorderStyle =
                        PenStyleToChartPenStyle(
                        limit.LimitLinePen.DashStyle);

                    // interval offset is a value in the normalized axis coordinates
                    stripLine.Interval =
                        axis.Maximum - axis.Minimum;
                    stripLine.IntervalOffset =
                        item.ToNormalized(limitValue);

                    axis.StripLines.Add(stripLine);
                }
            }
        }

        /// <summary>
        /// Maps the item's internal trend type to a chart series type through the static lookup
        /// table. The pen is then reapplied, because SetTrendPen chooses border and marker settings
        /// according to the trend type.
        /// </summary>
        public void SetTrendType(ITrendItemImpl trendItem)
        {
            SeriesChartType type =
                (SeriesChartType)s_trendTypeSeriesChartTypeMap[((aaTrendItem)trendItem).InternalTrendType];

            // Set the series' type.
            ((aaTrendItem)trendItem).Series.Type = type;

            SetTrendPen(trendItem);
        }
        
        /// <summary>
        /// Resets the series to default pen settings and then applies overrides for line-style and
        /// spline trend types. The cast with as is not checked for null, so a non-aaTrendItem
        /// argument would fail on the first Series access.
        /// </summary>
        public void SetTrendPen(ITrendItemImpl itrendItem)
        {
            aaTrendItem item = itrendItem as aaTrendItem;

            item.Series.Color = item.PenColor;
            item.Series.BorderWidth = 1;
            item.Series.MarkerSize = item.PenWidth;
            item.Series.MarkerColor = item.PenColor;
            item.Series.MarkerStyle = MarkerStyle.None;

            // Empty points are made fully transparent, with no border or marker, so gaps in the
            // data leave nothing drawn.
            item.Series.EmptyPointStyle.Color = Color.Transparent;
            item.Series.EmptyPointStyle.MarkerColor = Color.Transparent;
            item.Series.EmptyPointStyle.BorderWidth = 0;
            item.Series.EmptyPointStyle.MarkerStyle = MarkerStyle.None;

            // The series border is black with alpha 128, that is, half transparent.
            item.Series.BorderColor = Color.FromArgb(128, 0, 0, 0);

            // some trend types special cases
            if ((aaTrendType.Line == item.InternalTrendType) ||
                (aaTrendType.StepLine == item.InternalTrendType))
            {
                // For Line and StepLine the border is the drawn line itself, so it takes the pen
                // width and dash style; for other types the border stays 1 pixel wide.
                item.Series.BorderWidth = (int)item.PenWidth;
                item.Series.BorderStyle = PenStyleToChartPenStyle(item.PenDashStyle);
            }

            // only for classic trend
            if ((aaTrendType.Spline == item.InternalTrendType) &&
                (!m_RTTrendControlMode))
            {
                // special markers for some tag types in spline mode
                if (item.Tag.TypeAsTagType == aaTagType.aaTAG_INTEGER)
                {
                    item.Series.MarkerStyle = MarkerStyle.Star5;
                    item.Series.MarkerSize = 8;
                }

                if (item.Tag.TypeAsTagType == aaTagType.aaTAG_STRING)
                {
                    item.Series.MarkerStyle = MarkerStyle.Diamond;
                    item.Series.MarkerSize = 8;
                }
            }
        }

        /// <summary>
        /// Moves the selection flag to SelectedItem. The first loop clears only the first item
        /// found with IsSelected set and redraws without retrieving data. The second loop flags the
        /// item equal to SelectedItem.
        /// </summary>
        private void SetTrendItemHighlights()
        {
            bool itemChanged = false;
            int count = Items.Length;

            for (int i = 0; i < count && !itemChanged; ++i)
            {
                aaTrendItem item = Items[i] as aaTrendItem;
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                    UpdateTrend(false);
                    itemChanged = true;
                }
            }

            itemChanged = false;
            for (int i = 0; i < count && !itemChanged; ++i)
            {
                aaTrendItem item = Items[i] as aaTrendItem;
                if (SelectedItem == item)
                {
                    item.IsSelected = true;

                    // With highlighting on, the selected series is brought to the top only when
                    // several traces share one plot, that is, not in single tag mode, not stacked,
                    // and with more than one item. The trend is redrawn without retrieving data
                    // whether or not the series moved.
                    if (HighlightCurrentTag)
                    {
                        // bring it to the top
                        if (!SingleTagMode && !StackTraces && count > 1)
                        {
                            PlotTrendItemOnTop(item);
                        }
                        UpdateTrend(false);
                    }
                    itemChanged = true;
                }
            }
        }

        /// <summary>
        /// Applies visibility to every item. Cursor value updates in the pen list are blocked while
        /// the loop runs and are allowed again afterwards, so the running legend is refreshed once
        /// at the end instead of during each per-item axis rebuild.
        /// </summary>
        private void ShowHideTrendItems()
        {
            canUpdateCursorValuesInPenList = false;
            foreach (aaTrendItem i in Items)
            {
                SetTrendItemVisible(i);
            }
            canUpdateCursorValuesInPenList = true;

            // XY scatter plots have no time cursor, so the running legend is skipped for them.
            if (!IsXYScatterPlotChartType)
            {
                // show running legend
                UpdateCursorValues();
            }
        }
        
        /// <summary>
        /// The trend items list is refreshed only while it is visible.
        /// </summary>
        private void UpdateTrendItemsList()
        {
            if (trendItemsList.Visible)
            {
                trendItemsList.UpdateItems();
            }
        }

        /// <summary>
        /// After changing the graph
        /// </summary>
        public bool InvalidateDisplay
        {
            // Write-only property: the chart surface is invalidated before RefreshImage takes the
            // given value.
            set {
                chartImplementation.Invalidate();
                RefreshImage = value;
            }
        }

        /// <summary>
        /// Update a Single Trend Item; specified by the user.
        /// </summary>
        /// <param name="trendItem">ItrendItem whose visibility needs to be updated.</param>
        public void SetTrendItemVisible(ITrendItemImpl trendItem)
        {
            // An item is shown only if it is Visible and either single tag mode is off or it is
            // the selected item. For example, with SingleTagMode on, a visible item that is not
            // selected stays hidden.
            if (trendItem == null)
            {
                throw new ArgumentNullException("trendItem");
            }

            // update visibility due to SelectedItem status
            ((aaTrendItem)trendItem).Series.Enabled =
                trendItem.Visible &&
                (SelectedItem == trendItem || !SingleTagMode);

            // update since it may impact time axis resolution
            SetTimeAxisLabels();
            // Axis labels, grid and ornamental series are rebuilt after every visibility change,
            // because hidden series can change the scales.
            SetValueAxisGridAndLabels();
            RebuildOrnamentalSeries();
        }

        /// <summary>
        /// Updates and then gets the Start and End times and duration.
        /// </summary>
        public void UpdateTrendTime()
        {
            // The picker offset is applied first, so the start and end times below reflect the
            // current offline or online range.
            SetTimeRangePickerOffset();

            // compute the times using the new offline/online time range.
            DateTime startTime;
            DateTime endTime;
            // Duration is taken from the picker's own result, while TimeSpan is recomputed from
            // the returned UTC end and start times.
            Duration = TimeRangePicker.GetStartAndEndTimesUTC(out startTime, out endTime);
            m_relativeDuration = TimeRangePicker.RelativeDuration;

            EndTime = endTime;
            TimeSpan = EndTime.Subtract(startTime);

            // Live-mode bookkeeping restarts from the new start time with an interval count of
            // zero.
            m_nextStartTimeForLiveMode = StartTime;
            m_liveModeIntervalCount = 0;

            ComputeOffsetFromNow(true);

            // Replay mode is announced only while live mode is on.
            if (LiveMode)
            {
                AnnunciateReplayMode();
            }

            SetTimeAxisGridAndInterval();

            // The items list is updated here whether or not it is visible, unlike in
            // UpdateTrendItemsList.
            trendItemsList.UpdateItems();

            // Finally, trigger the notification event.
            FireDatesChangedEvent();            
        }

        #region refresh
        /// <summary>
        /// Updates the trend, optionally retrieving new data from the data server.
        /// </summary>
        /// <param name="retrieveData">If true, get new data from the data server</param>
        /// <returns>False on fail</returns>
        public bool UpdateTrend(bool retrieveData)
        {
            // Prevent exception caused by data retrieval when trend item not established, 
            // because FireMetaDataUpdateEvent was not called by the data retrieval thread.
            if (Items.Length == 0 || AutoRefreshMode == aaTrendRefreshMode.Off)
            {
                // With no items, or with auto refresh off, the method returns false and clears
                // UpdatingTrendFromRefresh without touching InUpdateCycle.
                UpdatingTrendFromRefresh = false;
                return false;
            }

            // Do not allow reentrancy. MUST be careful about returning from this method!
            if (InUpdateCycle)
            {
                // A call that arrives during an update cycle is not run. Its request to retrieve
                // data is merged into RetrieveDataOnUpdate, the watchdog timer is started if it is
                // idle, and the call returns true.
                RetrieveDataOnUpdate = RetrieveDataOnUpdate || retrieveData;

                if (!m_UpdateTrendWatchDogTimer.Enabled)
                    m_UpdateTrendWatchDogTimer.Start();
                return true;
            }
            InUpdateCycle = true;
            try
            {
                // Attempt to get the data from the embedded data retrieval engine. If the 
                // embedded data engine has the requested data available, it will leave the
                // dataset value null. Otherwise it retrieves the data from the server and 
                // sets DataSet.
                if (retrieveData && (m_TrendContainer != null))
                {
                    // Requests are rebuilt for the current time range before the container is
                    // asked for a data set.
                    BuildRequests();

                    SortedList dataSet = m_TrendContainer.GetDataSetForTrend();
                    
                    // In real-time mode a returned data set is drawn directly as live data.
                    if (m_RTTrendControlMode && dataSet != null)
                    {
                        DrawLiveData(ref dataSet);
                    }
                    
                    if (dataSet == null)
                    {
                        foreach (aaTrendItem trendItem in ItemsForDataRetrieval)
                        {
                            if (trendItem != null)
                            {
                                // query the server
                                if (trendItem.Tag != null)
                                {
                                    IServerBase server = trendItem.Tag.Server;
                                    if (server != null)
                                    {
                                        // Each logged-on state change is recorded. When a server
                                        // goes from logged on to logged off, the live-mode
                                        // interval count is set to the value that triggers a
                                        // refresh of the entire chart.
                                        if (trendItem.LastKnownLoggedOnState != server.LoggedOn)
                                        {
                                            if (trendItem.LastKnownLoggedOnState)
                                            {
                                                m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                                            }
                                            trendItem.LastKnownLoggedOnState = server.LoggedOn;
                                        }
                                    }
                                }
                            }

                            // Temporarily change the thread culture if the ItemStyle Language does not match the current trend client language.
                            CultureInfo CIUIOld = Thread.CurrentThread.CurrentUICulture;
                            // The UI culture is switched to the item's style language only so that
                            // the localized retrieval style name below is read in that language.
                            // An invalid language name is logged and the current culture is kept.
                            CultureInfo CINew = null;
                            try
                            {
                                // Convert aaTrendItem language to CultureInfo.
                                CINew = new CultureInfo(trendItem.ItemStyleLanguage);
                            }
                            catch (Exception e)
                            {
                                Logger.LogError("Creating new CultureInfo failed with message: " + e.ToString());
                                CINew = CIUIOld;
                            }
                            Thread.CurrentThread.CurrentUICulture = CINew;

                            // Bind the value in TrendOptions
                            if (String.Compare(s_localizer.GetString(@"aaTrend_AppRetrievalStyle"), 
                                               trendItem.ItemStyleSelection,
                                               StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                trendItem.ItemPredictiveOpacity = m_trendOptions.PredictiveOpacity;
                            }

                            // Reset the culture info back to trend client culture.
                            Thread.CurrentThread.CurrentUICulture = CIUIOld;

                        } // foreach (aaTrendItem TrendItem in ItemsForDataRetrieval)
                        
                    } // if (DataSet == null)
                    
                } // if RetrieveData

                if (m_RTTrendControlMode)
                {
                    SetTimeAxisLabels();
                }
                if (m_RTTrendControlMode)
                {
                    GetDefaultChartArea().TrendLabelsDisplay = TrendLabelsDisplay;
                    // A TrendLabelsDisplay value of 1 makes the inner plot fill the whole chart
                    // area, from 0 to 100 percent in both directions.
                    if (TrendLabelsDisplay == 1)
                    {
                        GetDefaultChartArea().InnerPlotPosition.X = 0.0F;
                        GetDefaultChartArea().InnerPlotPosition.Y = 0.0F;
                        GetDefaultChartArea().InnerPlotPosition.Width = 100.0F;
                        GetDefaultChartArea().InnerPlotPosition.Height = 100.0F;

                    }
                }

                // True means the update ran to the end; an exception logs a warning, rebuilds the
                // ornamental series and leads to false.
                return true;
            }
            catch (Exception e)
            {
                Logger.LogWarning("Could not Update trend: " + e.Message);
                RebuildOrnamentalSeries();
            }
            finally
            {
                // Paired with InUpdateCycle = true in try block
                if (m_RTTrendControlMode || !retrieveData || m_TrendContainer == null)
                {
                    InUpdateCycle = false;
                }
            } // try catch

            return false;
        }
        #endregion

        #region stack locking optimizer

        /// <summary>
        /// </summary>
        /// <param name="cycleCount"></param>
        /// <returns></returns>
        private int CycleCountToResolution(int cycleCount)
        {
            // Converts a point count into milliseconds per interval over the span from StartTime
            // to EndTime; a zero or negative count, or an empty or reversed span, returns the 10
            // second default.
            int result = 10000; // 10 seconds is a reasonable default
            if (cycleCount > 0)
            {
                TimeSpan span = EndTime - StartTime;
                double spanMS = span.TotalMilliseconds;
                if (spanMS > 0)
                {
                    // we divide by 1 less since we are lyning up the number with the 
                    // retrieval, which actually is equal to cycle count.
                    double intervals = 1;
                    // N points bound N minus 1 intervals: a 60000 ms span with 7 cycles gives
                    // 10000 ms, while a single cycle uses one interval and returns the whole span.
                    if (cycleCount > 1)
                    {
                        intervals = cycleCount - 1;
                    }
                    result = (int)(spanMS / intervals);
                    // Prevent integer overflow when computing resolution
                    if (result < 0)
                    {
                        // A quotient too large for Int32 can cast to a negative number, and any
                        // negative result is replaced with Int32.MaxValue.
                        result = Int32.MaxValue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// computes the cycle count from a resolution and the internal start and 
        /// end times.
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        private int CycleCountFromResolution(int resolution)
        {
            // Returns 100 cycles when the resolution is not positive or the span is empty.
            // Otherwise it rounds span divided by resolution to the nearest whole number, with at
            // least 1. For example, 60000 ms at 7000 ms gives 8.57 plus 0.5, truncated to 9.
            int result = 100;
            if (resolution > 0)
            {
                TimeSpan span = EndTime - StartTime;
                double spanMS = span.TotalMilliseconds;
                if (spanMS > 0)
                {
                    double intervals = resolution;
                    result = (int)((spanMS / intervals) + 0.5);

                    // A resolution much longer than the span rounds to 0, which is raised to 1.
                    result = Math.Max(1, result);
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Make the data requests for the current start and end times.
        /// </summary>
        public void BuildRequests()
        {
            // The requests are built only for ItemsForDataRetrieval, over the current StartTime
            // and EndTime, and are stored in m_requests, replacing the previous set.
            m_requests = MakeDataRequests(ItemsForDataRetrieval, StartTime, EndTime);
        }
    }
}
