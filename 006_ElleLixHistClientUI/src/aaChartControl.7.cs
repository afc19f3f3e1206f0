/*
 * Builds the text and custom labels that the Dundas chart shows on its time and value axes: cursor
 * readouts, the time-axis title, value scales in several layouts, limit strip lines and
 * out-of-range arrows. SetValueAxisGridAndLabels is the central rebuild. Inside BeginInit/EndInit
 * it derives the axis interval and picks one Present* layout from ValueAxisLabel and StackTraces.
 * It then adds cursor labels, the title, limit lines and out-of-range markers, and sets
 * InvalidateDisplay. Every Present* layout clears the axis CustomLabels and places labels as bands
 * in value-axis units, spaced by the label height from ComputeFontHeight. Cursor positions are
 * stored as normalized numbers and turned into DateTime values with FromNormalizedTime and
 * ToNormalizedTime.
 */
using ElleLix;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.UI;
using ElleLix.Diagnostics;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
	/// Trend Chart aaChartControl class.
	/// </summary>
    public partial class aaChartControl : System.Windows.Forms.UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {

        #region Time Axis Cursor Labels

        /// <summary>
        /// Returns a string containing the time difference between 
        /// the times in firstDateTime and secondDateTime.
        /// The granularity is: 
        ///      1 day
        ///      1 millisecond if bMilliseconds = true
        ///      1 second if bMilliseconds = false
        /// </summary>
        /// <param name="first">The first point in time</param>
        /// <param name="second">The second point in time</param>
        /// <param name="bMilliseconds">Whether or not to render time out to milliseconds</param>
        private static string TimeDifferenceToString(DateTime first, DateTime second, bool bMilliseconds)
        {
            long diffTicks;
            string longFormat;

            // Both times are truncated to the chosen unit before subtracting, so fractions below
            // that unit never show. For 10:00:00.900 and 10:00:02.100, seconds mode gives 02 − 00
            // = 2 s, while millisecond mode gives 1.200 s.
            if (bMilliseconds)
            {
                diffTicks  = TicksToMilliseconds(second) - TicksToMilliseconds(first);
                longFormat = "HH:mm:ss.fff";
            }
            else
            {
                diffTicks  = TicksToSeconds(second) - TicksToSeconds(first);
                longFormat = "HH:mm:ss";
            }

            // The absolute value makes the result independent of which argument is earlier.
            diffTicks = Math.Abs(diffTicks);
            // Whole days are split off. The remainder is wrapped in a DateTime counted from tick
            // zero only so it can be formatted with HH:mm:ss. A difference of 1 day 3 h 4 min 5 s
            // gives days = 1 and a time of 03:04:05.
            long days = diffTicks / TimeSpan.TicksPerDay;
            DateTime timeRemaining = new DateTime(diffTicks % TimeSpan.TicksPerDay);
            // The localized "aaTrend_Days" resource receives the day count and the time-of-day
            // string as its two format arguments.
            return s_localizer.Format("aaTrend_Days", days.ToString(), timeRemaining.ToString(longFormat));
        }    

        // Returns the ticks of dt rounded down to the nearest ms.
        private static long TicksToMilliseconds(DateTime dt)
        {
            // Integer division truncates, and DateTime ticks are never negative, so this rounds
            // down. For example, 12,345,678 ticks / 10,000 = 1,234 ms, which gives back 12,340,000
            // ticks.
            long valueInMilliseconds = dt.Ticks / TimeSpan.TicksPerMillisecond;

            return valueInMilliseconds * TimeSpan.TicksPerMillisecond;
        }

        // Returns the ticks of dt rounded down to the nearest s.
        private static long TicksToSeconds(DateTime dt)
        {
            // Same truncation at TicksPerSecond, which is 10,000,000 ticks. For example,
            // 25,000,000 ticks becomes 2 s, or 20,000,000 ticks.
            long valueInSeconds = dt.Ticks / TimeSpan.TicksPerSecond;

            return valueInSeconds * TimeSpan.TicksPerSecond;
        }

        #endregion
        #region IChartControl Members and Related

       
        /// <summary>
        /// Get the date/time of the specified cursor
        /// </summary>
        public void DateTimeAtCursor(ITrendCursor cursor, ref DateTime cursorTime)
        {
            if (cursor == null)
                throw new System.ArgumentNullException("cursor");

            // A NaN position marks a disabled cursor. In that case cursorTime is left as the
            // caller passed it, because it is a ref parameter that is only written when the
            // position is a number.
            double cursorPosition = cursor.Position;
            if (!Double.IsNaN(cursorPosition))
                cursorTime = FromNormalizedTime(cursorPosition);
        }

        /// <summary>
        /// Sets the position of a cursor.  Moves based X coordinate of time axis.
        /// </summary>
        /// <overloads>
        /// Set the X position of the specified cursor.  
        /// This does cause the other cursor to be updated.
        /// </overloads>
        /// <param name="cursor">The cursor to set</param>
        /// <param name="timeValue">The position in UTC</param>
        public void SetXCursorPos(ITrendCursor cursor, DateTime timeValue)
        {
            if (cursor == null)
                throw new System.ArgumentNullException("cursor");

            // The incoming value is passed through Options.TimeZone.ToUtc before it is normalized,
            // so it is read as a time in the chart's configured zone.
            cursor.Position = ToNormalizedTime(Options.TimeZone.ToUtc(timeValue));

            // Time-axis labels are rebuilt before the display is flagged for redraw, so the next
            // paint shows the new cursor text.
            SetTimeAxisLabels();           
            this.InvalidateDisplay = true;
        }

        /// <summary>
        /// Sets the position of a cursor.  Moves based on X coordinate of time axis
        /// </summary>
        /// <param name="cursor">The cursor to set</param>
        /// <param name="position">The X coerdinate of time axis to set</param>
        public void SetXCursorPos(ITrendCursor cursor, double position)
        {
            if (cursor == null)
                throw new System.ArgumentNullException("cursor");

            // The position is stored exactly as given. It is not checked against [0,1] and not
            // converted.
            cursor.Position = position;
            SetTimeAxisLabels();
            this.InvalidateDisplay = true;
        }

        /// <summary>
        /// Sets the x axis trend item
        /// </summary>
        /// <overloads>
        /// Sets the x axis trend item index.
        /// An index of -1 will remove the Xaxis trend item
        /// </overloads>
        /// <param name="item">The item to set as the x axis trend item</param>
        /// <param name="index">The index of the trend item in the items list.
        /// An index of -1 will remove the Xaxis trend item</param>
        public void SetXAxisTrendItemIndex(ITrendItemImpl item, int index)
        {
            (item as aaTrendItem).XAxisTrendItemIndex = index;
            
            // After the x-axis link changes, data no longer needed is dropped, the value-axis
            // labels and limit lines are rebuilt, the trend is redrawn, and the item list is
            // refreshed. Dirty then marks the configuration as modified.
            RemoveUnneededData();
            this.SetValueAxisGridAndLabels();
            UpdateTrend(true);
            this.TrendItemsList.UpdateItems();
            Dirty = true;
        }

        #endregion
        #region Data Presentation

        #region Time Axis label


        /// <summary>
        /// Get the time as DateTime at the time axis cursor location normalized as a number [0,1]
        /// If normalized is outside [0,1], the DateTime at that point is still returned
        /// </summary>
        private DateTime PresentTimeAxisCursor(
            Axis timeAxis,
            aaTrendCursor cursor,
            LabelRow row, 
            ITrendItemImpl item,
            aaTimeZone timeZone,
            string format,
            ref aaTrendPoint point, 
            ref string units)
        {
            double normalizedTime = cursor.Position;
            // With a disabled cursor the method adds no label and returns the time at the axis
            // minimum.
            if (Double.IsNaN(normalizedTime))
                return FromNormalizedTime(timeAxis.Minimum); // cursor disabled

            DateTime cursorTime;
            string label = "";

            // Get the value (and name) of the item at the cursor:
            if (item != null)
            {
                // A ref argument must match the parameter type exactly, so the point goes through
                // an ITrendPoint local and is cast back afterwards. If ValueAtCursor returns a
                // point that is not an aaTrendPoint, point becomes null.
                ITrendPoint tempPoint = point;
                // When an item is given, its own FromNormalizedTime converts the position. The
                // chart's conversion is used only in the branch with no item.
                cursorTime = ((aaTrendItem)item).FromNormalizedTime(normalizedTime);
                item.ValueAtCursor(cursorTime, ref tempPoint, ref label, ref units);
                point = tempPoint as aaTrendPoint;

                // A text value of "(null)", compared case-insensitively, replaces whatever label
                // ValueAtCursor produced with the literal "NULL".
                if (point != null && 
                    !String.IsNullOrEmpty(point.TextValue) && 
                    point.TextValue.Equals("(null)", StringComparison.OrdinalIgnoreCase))
                    label = "NULL";
            }
            else // No proper item
            {
                cursorTime = FromNormalizedTime(normalizedTime);
            }

            // Add the (time of) cursor as a label at the start of the axis
            string sCursorTime;
            // Absolute mode shows the cursor time converted from UTC into the given time zone.
            // Relative mode shows the long-form offset from TimeRangePicker.ReferenceTimeUTC,
            // computed from the chart's own conversion of the position rather than from the
            // item-specific cursorTime.
            if (this.IsAbsoluteDateMode)
            {
                sCursorTime = timeZone.FromUtc(cursorTime).ToString(format);
            } 
            else
            {
                sCursorTime = aaTimeOffsetFormat.ToLongForm( 
                    FromNormalizedTime(normalizedTime) - this.TimeRangePicker.ReferenceTimeUTC );
            }
            // Units are appended directly after the value. With time 10:15:00, label "42.5" and
            // units "kPa", the text is "(10:15:00) 42.5kPa".
            string sLabel = "(" + sCursorTime + ") " + label + units;
            double labelWidth = MeasureLabel(timeAxis, sLabel);
            // The label starts at the axis minimum and spans its measured width, so it sits at the
            // left end of the time axis in the requested row.
            CustomLabel cursorLabel = new CustomLabel(timeAxis.Minimum,
                timeAxis.Minimum + labelWidth, sLabel, row, LabelMark.None);
            // The text takes the cursor's pen color so each readout can be matched to its cursor
            // line.
            cursorLabel.TextColor = cursor.Pen.Color;
            timeAxis.CustomLabels.Add(cursorLabel);

            return cursorTime; 
        }
        #endregion

        #region ValueAxis Tick Mark and Label Controls
       
	    // Returns the format string for the time axis labels
        string TimeAxisLabelFormat(out bool bMilliseconds)
        {
            // bMilliseconds is always set to agree with the returned format, so callers such as
            // TimeDifferenceToString render differences at the same precision as the labels.
            bMilliseconds = false;
            // In live mode with an update interval below TOGGLE_CHART_TYPE_MS, milliseconds are
            // always shown. The date is added only when the visible span is one day or more.
            if (LiveMode && (LiveModeIntervalMS < TOGGLE_CHART_TYPE_MS))
            {
                bMilliseconds = true;
                if (TimeSpan.TotalDays >= 1.0)
                {
                    return aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision;
                }
                else
                {
                    return aaFormatUtilities.LongTimeFormatMillisecondPrecision;
                }
            }
            else
            {
                // Only display milliseconds when the zoom range is less than 1 minute
                if (TimeSpan.TotalMinutes < 1.0)
                {
                    bMilliseconds = true;
                    return aaFormatUtilities.LongTimeFormatMillisecondPrecision;
                }
                else
                {
                    // "G" is the .NET general date/long time pattern of the current culture, which
                    // has no fractional seconds.
                    return "G";
                }
            }
        }

        /// <summary>
        /// Updates the value axis and its tickmarks and labels.
        /// </summary>
        public void SetValueAxisGridAndLabels()
        {
            // BeginInit/EndInit bracket every axis change below, so the chart is not laid out
            // again for each intermediate step.
            chartImplementation.BeginInit();

            Axis valueAxis = GetValueAxis();

            bool showCursors = this.ShowValueAxisCursors;

            // Strip lines are cleared on both axes because limit lines are added back further down
            // only when they still apply to the current selection.
            valueAxis.StripLines.Clear();
            GetTimeAxis().StripLines.Clear();

            m_valueAxisCursor1.Visible = m_valueAxisCursor2.Visible = showCursors;

            aaTrendItem selectedItem = this.SelectedItem as aaTrendItem;

            // For example, an axis range of 0..100 with NumValueAxisValues = 11 gives an interval
            // of 10. With NumValueAxisGridPerValue = 2 the grid interval is 5. NumValueAxisValues
            // of 1 would make the divisor zero.
            double valueInterval = (valueAxis.Maximum - valueAxis.Minimum)/(NumValueAxisValues - 1);

            valueAxis.Interval = valueInterval;
            valueAxis.MajorTickMark.Interval = valueInterval;
            valueAxis.MajorGrid.Interval = valueInterval/NumValueAxisGridPerValue;
            valueAxis.MajorTickMark.IntervalOffset = 0; // reset the interval offset
            // Tick marks start disabled on each rebuild. Only the analog branch of
            // PresentSingleScale turns them back on.
            valueAxis.MajorTickMark.Enabled = false;

            // StackTraces overrides both the single-scale and multiple-scale choices.
            // ValuesAtCursor ignores stacking. NoScale adds no labels here.
            switch (ValueAxisLabel)
            {
                case aaValueAxisLabelEnumeration.SingleScale:
                    if (StackTraces)
                        PresentStackedScale();
                    else
                        PresentSingleScale();
                    break;
                case aaValueAxisLabelEnumeration.MultipleScales:
                    if (StackTraces)
                        PresentStackedScale();
                    else
                        PresentMultipleScales();
                    break;
                case aaValueAxisLabelEnumeration.ValuesAtCursor:
                    PresentValuesAtCursors();
                    break;
                case aaValueAxisLabelEnumeration.NoScale:
                    break;
            }
            // Add an empty label to prevent crash when user tries to modify value axis display range properties.
            // Chart Manager checks that value axis interval is not 0 or Double.NaN (Bugs 240634 and 252234)
            if (valueAxis.CustomLabels.Count == 0)
                valueAxis.CustomLabels.Add(-0.1, +0.1, ""); 

            // Cursor labels and the title are refreshed after the scale so they reflect the same
            // selection and axis state.
            PresentCursorLabels();
            SetTimeAxisTitle();
            // Limit lines need LimitsVisible and a visible selected item. In an XY scatter plot
            // they appear only when the item has an x-axis partner, whose limits go on the time
            // axis, which serves as the x axis.
            if (this.LimitsVisible && selectedItem != null && selectedItem.Visible)
            {
                if (this.IsXYScatterPlotChartType)
                {
                    if (selectedItem.HasXAxisTrendItem)
                    {
                        // Set the value for the (existing) item
                        AddLimitStripLines(selectedItem, valueAxis);
                        // Set the limits for the x-axis item
                        AddLimitStripLines(selectedItem.XAxisTrendItem as aaTrendItem, GetTimeAxis());
                    }
                }
                else // Normal chart type
                {
                    AddLimitStripLines(selectedItem, valueAxis);
                }
            }
            // The out-of-range check runs last. It rewrites the secondary value axis and the
            // x-axis out-of-range fields, independent of the labels built above.
            AnnunciateOutOfRange();
            chartImplementation.EndInit();

            this.InvalidateDisplay = true;
        }

        private void AddLimitStripLines(aaTrendItem item, Axis axis)
        {
            // No limit lines are drawn in RT trend control mode. Otherwise only analog tags get
            // them, four per item: HiHi, Hi, Lo and LoLo.
            if (m_RTTrendControlMode)
                return;

            if (aaTagType.analog == item.Tag.TypeAsTagType)
            {
                AddLimitStripLine(axis, item, HiHiLimit, "HiHi");
                AddLimitStripLine(axis, item, HiLimit, "Hi");
                AddLimitStripLine(axis, item, LoLimit, "Lo");
                AddLimitStripLine(axis, item, LoLoLimit, "LoLo");
            }
        }

        internal void SetTimeAxisTitle()
        {
            aaTrendItem selectedItem = this.SelectedItem as aaTrendItem;

            // A scatter plot with no value scale shows no title at all.
            if (this.IsXYScatterPlotChartType && this.ValueAxisLabel == aaValueAxisLabelEnumeration.NoScale)
            {
                GetTimeAxis().Title = "";
            }
            else
            {
                if (selectedItem != null)
                {
                    // The title takes the selected pen's color, which ties the time axis visually
                    // to that item.
                    GetTimeAxis().TitleColor = selectedItem.PenColor;

                    StringBuilder timeAxisTitle = new StringBuilder();

                    if (!selectedItem.Visible)
                        timeAxisTitle.Append(s_localizer.GetString("aaTrend_Hidden"));

                    string resString = "";
                    string x_resString = "";
                    // check if analog tag is returned as integer data type
                    switch (selectedItem.LastRetrievalMode)
                    {
                        case aaRetrievalMode.Delta:
                        case aaRetrievalMode.Rateofchange:
                        case aaRetrievalMode.Slopeofchange:
                        case aaRetrievalMode.Minimum:
                        case aaRetrievalMode.Maximum:
                        case aaRetrievalMode.Average:
                        case aaRetrievalMode.MinimumActualTime:
                        case aaRetrievalMode.MaximumActualTime:
                        case aaRetrievalMode.AverageTimeWeighted:
                        case aaRetrievalMode.TotalTimeWeighted:
                        {
                            // setting the decimal point as 2.
                            if (selectedItem.Tag != null)
                            {
                                // For an analog tag whose RawType is 2, rate-of-change with zero
                                // decimal places forces 2 decimals and records this in
                                // floatingPointAnalogTagDetected and oldDecimalValue. A later call
                                // in another mode restores 0 decimals only when that flag was set
                                // by the forcing. The state lives on the control, so it carries
                                // over between calls.
                                if (selectedItem.Tag.TypeAsTagType.Equals(aaTagType.analog) && selectedItem.Tag.RawType == 2)
                                {
                                    if (selectedItem.LastRetrievalMode.Equals(aaRetrievalMode.Rateofchange))
                                    {
                                        if (selectedItem.DecimalPlaces == 0)
                                        {
                                            floatingPointAnalogTagDetected = true;
                                            oldDecimalValue = 0;
                                            selectedItem.DecimalPlaces = 2;
                                        }
                                    }
                                    else
                                    {
                                        //For any other retreival mode set the decimal point as zero for integer tags 
                                        if (floatingPointAnalogTagDetected && oldDecimalValue == 0)
                                        {
                                            selectedItem.DecimalPlaces = 0;
                                            floatingPointAnalogTagDetected = false;
                                        }
                                    }
                               }

                            }

                            // Resolution takes priority over cycle count. When both are zero, no
                            // suffix is added. With resolution set, the suffix is " - " followed
                            // by LastResolutionString.
                            if (selectedItem.LastResolution != 0)
                                resString = " - " + selectedItem.LastResolutionString;
                            else if (selectedItem.LastCycleCount != 0)
                                resString = " - " + selectedItem.LastCycleCount.ToString();
                            break;
                        }
                    }
                    // In a scatter plot with an x-axis partner, the title names both items, each
                    // with its own retrieval mode and suffix.
                    if (this.IsXYScatterPlotChartType && selectedItem.HasXAxisTrendItem)
                    {
                        // Show the properties of the x axis item as well
                        aaTrendItem tempItem = selectedItem.XAxisTrendItem as aaTrendItem;

                        // check if analog tag is returned as integer data type
                        switch (tempItem.LastRetrievalMode)
                        {
                            case aaRetrievalMode.Delta:
                            case aaRetrievalMode.Rateofchange:
                            case aaRetrievalMode.Slopeofchange:
                            case aaRetrievalMode.Minimum:
                            case aaRetrievalMode.Maximum:
                            case aaRetrievalMode.Average:
                            case aaRetrievalMode.MinimumActualTime:
                            case aaRetrievalMode.MaximumActualTime:
                            case aaRetrievalMode.AverageTimeWeighted:
                            case aaRetrievalMode.TotalTimeWeighted:
                            {
                                // setting the decimal point as 2.
                                if (selectedItem.Tag != null)
                                {
                                    if (selectedItem.Tag.TypeAsTagType.Equals(aaTagType.analog) && selectedItem.Tag.RawType == 2)
                                    {
                                        if (selectedItem.LastRetrievalMode.Equals(aaRetrievalMode.Rateofchange))
                                        {
                                            if (selectedItem.DecimalPlaces == 0)
                                            {
                                                floatingPointAnalogTagDetected = true;
                                                oldDecimalValue = 0;
                                                selectedItem.DecimalPlaces = 2;
                                            }
                                        }
                                        else if (floatingPointAnalogTagDetected && oldDecimalValue == 0)
                                        {
                                            selectedItem.DecimalPlaces = 0;
                                            floatingPointAnalogTagDetected = false;
                                        }
                                    }

                                }
                                // The x-axis suffix comes from the partner item's own resolution
                                // or cycle count, using the same priority as above.
                                if (tempItem.LastResolution != 0)
                                    x_resString = " - " + tempItem.LastResolutionString;
                                else if (tempItem.LastCycleCount != 0)
                                    x_resString = " - " + tempItem.LastCycleCount.ToString();
                                break;
                            }
                        }
                        // The result has the form "Y [mode - res] " followed by the localized
                        // "versus" text, then "X [mode - res]". For example: "Flow [Average -
                        // 1000] versus Pressure [Average]".
                        timeAxisTitle.Append(selectedItem.Name)
                                         .Append(" [")
                                         .Append(aaTag.LocalizeRetrievalMode(selectedItem.LastRetrievalMode))
                                         .Append(resString)
                                         .Append("] ")
                                         .Append(s_localizer.GetString("aaTrend_Versus"))
                                         .Append(selectedItem.XAxisTrendItem.Name)
                                         .Append(" [")
                                         .Append(aaTag.LocalizeRetrievalMode(tempItem.LastRetrievalMode))
                                         .Append(x_resString)
                                         .Append("]");
                    }
                    else if (m_RTTrendControlMode)
                    {
                        // In RT mode, the title is the pen name, or the RT tag name when the pen
                        // name is null or empty, with no mode or resolution.
                        if (selectedItem.PenData.PenName != null && selectedItem.PenData.PenName.Length > 0)
                            timeAxisTitle.Append(selectedItem.PenData.PenName);
                        else
                            timeAxisTitle.Append(selectedItem.PenData.RTTagName);
                    }
                    else
                    {
                        timeAxisTitle.Append(selectedItem.Name)
                            .Append(" [");

                        string title = aaTag.LocalizeRetrievalMode(selectedItem.LastRetrievalMode);
                        // For summary data, the bracket holds the localized summary text and the
                        // summary frequency. This replaces the retrieval mode and drops the
                        // resolution suffix.
                        if (selectedItem.ItemGetSummaryData)
                        {
                            title = s_localizer.GetString("aaTrend_Summary") + selectedItem.ItemSummaryFrequency.ToString();
                        }
                        else
                        {
                            title += resString;
                        }

                        timeAxisTitle.Append(title)
                                     .Append("]");
                    }

                    GetTimeAxis().Title = timeAxisTitle.ToString();
                }
                else // No item.  Time Axis will not be shown, so just blank it.
                {
                    GetTimeAxis().Title = "";
                }
            }
        }

        private bool SelectedItemVisible
        {
            get
            {
                // True only when an item is selected and that item is visible. Null selection
                // gives false.
                ITrendItemImpl item = this.SelectedItem;
                return ((item != null) && item.Visible);
            }
        }

        /// <summary>
        /// Sets tick marks and labels for single scale.
        /// </summary>
        private void PresentSingleScale()
        {
            Axis valueAxis = GetValueAxis();
            valueAxis.CustomLabels.Clear();

            aaTrendItem selectedItem = this.SelectedItem as aaTrendItem;

            // Labels describe only the selected item. With no selection the axis is left without
            // labels, and the caller then adds its placeholder.
            if (selectedItem != null)
            {
                valueAxis.LabelStyle.FontColor = selectedItem.PenColor;

                // A pen scaled exactly from 0 to 1 (in either direction) is labelled as a discrete tag
                aaTagType tagType;
                // In historian mode the tag's type decides the layout. In RT mode the type comes
                // from the pen data, unless the pen's scale makes it discrete.
                if (!m_RTTrendControlMode)
                    tagType = selectedItem.Tag.TypeAsTagType;
                else if (selectedItem.BottomY == 0 && selectedItem.TopY == 1)
                    tagType = aaTagType.discrete;
                else if (selectedItem.TopY == 0 && selectedItem.BottomY == 1)
                    tagType = aaTagType.discrete;
                else
                    tagType = selectedItem.PenData.TagType;

                switch (tagType)
                {
                    case aaTagType.discrete:
                    {
                        // The 0 and 1 labels are centered on the normalized positions of those
                        // values, each spanning ±deltaY. If 0 maps to 0.2 and 1 maps to 0.8,
                        // deltaY is 0.6 and the bands are −0.4..0.8 and 0.2..1.4.
                        double oneY = selectedItem.ToNormalized(1.0);
                        double zeroY = selectedItem.ToNormalized(0.0);
                        double deltaY = oneY - zeroY;
                        // Outside RT mode the tag's Message0/Message1 are always used. In RT mode
                        // they are used only when the tag and both messages exist; otherwise the
                        // BottomY and TopY numbers are shown.
                        bool useMessages = !m_RTTrendControlMode ||
                            (selectedItem.Tag != null && selectedItem.Tag.Message0 != null && selectedItem.Tag.Message1 != null);

                        if (useMessages)
                        {
                            valueAxis.CustomLabels.Add(zeroY - deltaY, zeroY + deltaY,
                                                       selectedItem.Tag.Message0);
                            valueAxis.CustomLabels.Add(oneY - deltaY, oneY + deltaY,
                                                       selectedItem.Tag.Message1);
                        }
                        else
                        {
                            valueAxis.CustomLabels.Add(zeroY - deltaY, zeroY + deltaY,
                                                       selectedItem.BottomY.ToString());
                            valueAxis.CustomLabels.Add(oneY - deltaY, oneY + deltaY,
                                                       selectedItem.TopY.ToString());
                        }
                        break;
                    }

                    case aaTagType.message:
                    case aaTagType.DutyCycleAsMsg:
                    // Message-type tags get just an empty placeholder label, so the axis has no
                    // scale values.
                    valueAxis.CustomLabels.Add(-0.1, 0.1, "");
                    break;

                    case aaTagType.analog:
                    case aaTagType.multipleValues:
                    {
                        // Values step from BottomY toward TopY in NumValueAxisValues − 1 equal
                        // steps. Each label is centered on its normalized position and spans half
                        // a grid interval on either side. The loop is bounded by NormalizedTopY
                        // rather than by a count. For example, BottomY 0, TopY 100 and 11 values
                        // give labels 0, 10, 20 and so on.
                        valueAxis.MajorTickMark.Enabled = true;
                        double interval = valueAxis.MajorGrid.Interval / 2;
                        double yValue = selectedItem.BottomY;
                        double yStep = (selectedItem.TopY - yValue) / (NumValueAxisValues - 1);
                        double yInc = (selectedItem.NormalizedTopY - selectedItem.NormalizedBottomY - 0.002) / (NumValueAxisValues - 1);
                        double nVal = selectedItem.NormalizedBottomY + VALUEAXISTWEAK;
                        while (nVal < selectedItem.NormalizedTopY)
                        {
                            valueAxis.CustomLabels.Add(nVal - interval, nVal + interval,
                                                       yValue.ToString(selectedItem.ValueFormattingString));
                            yValue += yStep;
                            nVal += yInc;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets tick marks and labels for values at cursors.
        /// </summary>
        private void PresentValuesAtCursors()
        {
            Axis valueAxis = GetValueAxis();
            valueAxis.CustomLabels.Clear();

            // The label height in axis units sets the row spacing. A "Cursor" header goes just
            // below the axis maximum, in the first time cursor's color.
            double interval = ComputeFontHeight();
            double intervalH = interval/2;
            double top = valueAxis.Maximum - VALUEAXISTWEAK;
            CustomLabel timeLabel = new CustomLabel(top - intervalH, top + intervalH,
                                                    s_localizer.GetString("aaTrend_Cursor"),
                                                    LabelRow.First, LabelMark.None);
            timeLabel.TextColor = m_timeAxisCursor1.Pen.Color;
            valueAxis.CustomLabels.Add(timeLabel);

            // Only the first time cursor supplies values. A NaN position skips every item row and
            // leaves just the header and the bottom label.
            double cursorValue = m_timeAxisCursor1.Position;
            if (!Double.IsNaN(cursorValue))
            {
                if (this.SingleTagMode)
                {
                    if (this.SelectedItemVisible)
                        PresentValuesAtCursorsForItem(this.SelectedItem as aaTrendItem, ref top, interval, cursorValue);
                }
                else
                {
                    // Items are listed top-down in Items order, and the loop stops at the first
                    // item whose row would fall below the axis minimum.
                    foreach (aaTrendItem item in this.Items)
                    {
                        if (PresentValuesAtCursorsForItem(item, ref top, interval, cursorValue))
                            break;
                    }
                }
            }

            // A single-space label at the axis bottom means the axis always carries labels at both
            // ends, even when no item row was added.
            double bottom = valueAxis.Minimum + VALUEAXISTWEAK;
            valueAxis.CustomLabels.Add(bottom - intervalH, bottom + intervalH, " ");
        }

        private bool PresentValuesAtCursorsForItem(aaTrendItem item, ref double y, double interval, double cursorValue)
        {
            // Each visible item moves y down one interval before its row is placed. The method
            // returns true only when that row would cross the axis minimum. Hidden items return
            // false and do not move y. For example, a range of 0..100 with interval 5 places the
            // header near 100, the first item near 95, and so on.
            if (item.Visible)
            {
                Axis valueAxis = GetValueAxis();
                double intervalH = interval / 2;
                y = y - interval;
                if (y - intervalH < valueAxis.Minimum)
                    return true;

                ITrendPoint point = null;
                // cursorString starts as a single space, so the label stays blank when
                // ValueAtCursor leaves the string unchanged.
                string cursorString = " ";
                string units = null;
                item.ValueAtCursor(item.FromNormalizedTime(cursorValue), ref point, ref cursorString, ref units);
                CustomLabel label = new CustomLabel(y - intervalH, y + intervalH, cursorString, LabelRow.First, LabelMark.None);
                label.TextColor = item.PenColor;
                valueAxis.CustomLabels.Add(label);
            }
            return false;
        }

        /// <summary>
        /// Sets tick marks and labels for multiple scales.
        /// </summary>
        private void PresentMultipleScales()
        {
            Axis valueAxis = GetValueAxis();
            valueAxis.CustomLabels.Clear();
            // With no items, no labels are added here, and SetValueAxisGridAndLabels then adds its
            // placeholder.
            if (this.Items.Length != 0)
            {
                double interval = ComputeFontHeight();
                // Each item gets a high label at yMax and a low label at yMin. Both bounds then
                // move inward by one interval, so later items nest inside earlier ones.
                double yMax = valueAxis.Maximum - VALUEAXISTWEAK;
                double yMin = valueAxis.Minimum + VALUEAXISTWEAK;

                if (this.SingleTagMode)
                {
                    if (this.SelectedItemVisible)
                        PresentMultipleScalesForItem(this.SelectedItem as aaTrendItem, ref yMin, ref yMax, interval);
                }
                else
                {
                    foreach (aaTrendItem item in this.Items)
                    {
                        if(PresentMultipleScalesForItem(item, ref yMin, ref yMax, interval))
                            break;
                    }
                }
            }
        }

        private bool PresentMultipleScalesForItem(aaTrendItem item, ref double yMin, ref double yMax, double interval)
        {
            // Hidden items, non-numeric items, and scatter-plot items without an x-axis partner
            // are skipped without using any space.
            if (!item.Visible || !item.IsNumeric || (this.IsXYScatterPlotChartType && !item.HasXAxisTrendItem))
                return false;

            // Labeling stops when the remaining gap is less than two label heights. For example,
            // 0..100 with interval 10 fits items at 100/0, 90/10, 80/20 and so on until yMax −
            // yMin < 20.
            if ((yMax - yMin) < (interval * 2))
                return true; // not enough room to add more

            PresentHighAndLowLabels(item, yMin, yMax, interval / 2);

            yMax -= interval;
            yMin += interval;

            return false;
        }

        /// <summary>
        /// Sets tick marks and labels for stacked scale.
        /// </summary>
        private void PresentStackedScale()
        {
            Axis valueAxis = GetValueAxis();
            valueAxis.CustomLabels.Clear();

            if (Items.Length != 0)
            {
                double interval = ComputeFontHeight();
                double intervalH = interval / 2;
                double maximum = valueAxis.Maximum - VALUEAXISTWEAK;
                // Single-space labels at the top and bottom always mark the axis ends. Every
                // visible item is then labeled inside its own normalized band, with no stopping
                // when bands overlap.
                valueAxis.CustomLabels.Add(maximum - intervalH, maximum + intervalH, " ");

                double minimum = valueAxis.Minimum + VALUEAXISTWEAK;
                valueAxis.CustomLabels.Add(minimum - intervalH, minimum + intervalH, " ");

                if (SingleTagMode)
                {
                    if (this.SelectedItemVisible)
                        PresentStackedScaleForItem(this.SelectedItem as aaTrendItem, intervalH);
                }
                else 
                {
                    foreach (aaTrendItem item in Items)
                    {
                        if (item.Visible)
                            PresentStackedScaleForItem(item, intervalH);
                    }
                }
            }

            
        }

        // Contract the range of normalized Y by tweak, so that the two
        // labels are not written in the same space.
        private void PresentStackedScaleForItem(aaTrendItem item, double tweak)
        {
            // For example, a band of 0.5..1.0 with a tweak of 0.05 contracts to 0.55..0.95 with a
            // bracket of 0.2. The high label then covers 0.75..1.15 and the low label covers
            // 0.35..0.75.
            double normalizedBottomY = item.NormalizedBottomY + tweak;
            double normalizedTopY = item.NormalizedTopY - tweak;
            double bracket = (normalizedTopY - normalizedBottomY) / 2;
            PresentHighAndLowLabels(item, normalizedBottomY, normalizedTopY, bracket);
        }

        /// <summary>
        /// Add labels for high and low points
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="yMin">Bottom of value scale</param>
        /// <param name="yMax">Top of value scale</param>
        /// <param name="bracket">bracket of one label</param>
        private void PresentHighAndLowLabels(aaTrendItem item, double yMin, double yMax, double bracket)
        {
            Axis valueAxis = GetValueAxis();
            string yMaxValue = " ";
            string yMinValue = " ";
            aaTagType tagType;
            
            // The tag type comes from the pen data in RT mode and from the historian tag
            // otherwise.
            if (m_RTTrendControlMode)
            {
                tagType = item.PenData.TagType;
            }
            else
            {
                tagType = item.Tag.TypeAsTagType;
            }

            // based on limits
            switch (tagType)
            {
                case aaTagType.analog:
                    yMaxValue = item.TopY.ToString(item.ValueFormattingString);
                    yMinValue = item.BottomY.ToString(item.ValueFormattingString);
                    break;
                case aaTagType.discrete:
                    if (item.LastRetrievalMode == aaRetrievalMode.ValueAtSpecifiedTime || item.LastRetrievalMode == aaRetrievalMode.ValueForPriorTime)
                    {
                        yMaxValue = item.TopY.ToString(item.ValueFormattingString);
                        yMinValue = item.BottomY.ToString(item.ValueFormattingString);
                    }
                    else
                    {
                        yMaxValue = item.Tag.Message1;
                        yMinValue = item.Tag.Message0;
                    }
                    break;
                case aaTagType.message:
                    if (item.LastRetrievalMode == aaRetrievalMode.ValueAtSpecifiedTime || item.LastRetrievalMode == aaRetrievalMode.ValueForPriorTime)
                    {
                        yMaxValue = item.TopY.ToString(item.ValueFormattingString);
                        yMinValue = item.BottomY.ToString(item.ValueFormattingString);
                    }
                    break;
                case aaTagType.multipleValues:
                    yMaxValue = item.TopY.ToString(item.ValueFormattingString);
                    yMinValue = item.BottomY.ToString(item.ValueFormattingString);
                    break;
            }
            // The high label is centered on yMax and the low label on yMin, each ±bracket wide and
            // drawn in the pen color.
            CustomLabel Hlabel = new CustomLabel(yMax - bracket, yMax + bracket, yMaxValue, LabelRow.First, LabelMark.None);
            Hlabel.TextColor = item.PenColor;
            valueAxis.CustomLabels.Add(Hlabel);

            CustomLabel Llabel = new CustomLabel(yMin - bracket, yMin + bracket, yMinValue, LabelRow.First, LabelMark.None);
            Llabel.TextColor = item.PenColor;
            valueAxis.CustomLabels.Add(Llabel);
        }

        /// <summary>
        /// Computes the height of a value axis label in value axis units
        /// </summary>
        private double ComputeFontHeight()
        {
            Axis valueAxis = GetValueAxis();
            try
            {
                // A Graphics object from the control measures the label font, and it is disposed
                // when done.
                using (
                    // Create graphics object to get a more accurate representation of what we measure text height to be
                    Graphics g = this.CreateGraphics()
                    )
                {
                    SizeF textSize = g.MeasureString("M",valueAxis.LabelStyle.Font);
                    // The pixel height of "M" is converted to axis units as range × height /
                    // PlotAreaHeight. A range of 100 with 15 px text in a 300 px plot gives 5.
                    return (valueAxis.Maximum - valueAxis.Minimum) * textSize.Height / PlotAreaHeight;
                }
            }
            catch (Exception ex)
            {
                ElleLix.Diagnostics.Logger.LogError("ComputeFontHeight: " + ex.ToString());
            }
            // When measurement throws, the error is logged and a fixed height of 50.0 axis units
            // is returned instead.
            return 50.0;
        }

        /// <summary>
        /// Adds tick marks and labels to axis if necessary
        /// </summary>
        private void AnnunciateOutOfRange()
        {
            // The secondary value axis is disabled, and both x-axis flags are cleared on every
            // call. They stay that way unless a check below finds points outside the item's scale.
            Axis valueAxis = GetValueAxis2();
            valueAxis.Enabled = AxisEnabled.False;
            m_bXAxisOutOfRangeLow = false;
            m_bXAxisOutOfRangeHigh = false;

            aaTrendItem selectedItem = this.SelectedItem as aaTrendItem;

            if (selectedItem != null && selectedItem.Visible)
            {
                if (m_RTTrendControlMode)
                {
                    // In RT mode the check runs for any tag type. It compares the smallest and
                    // largest valid y points against BottomY and TopY.
                    ArrayList rtypdata = selectedItem.GetValidYAxisPoints();
                    bool lower = aaTrendPoint.GetMinimumValue(rtypdata) < selectedItem.BottomY;
                    bool upper = aaTrendPoint.GetMaximumValue(rtypdata) > selectedItem.TopY;
                    if (lower || upper)
                    {   // at least one item is out of range
                        valueAxis.Enabled = AxisEnabled.True;
                        valueAxis.LabelStyle.FontColor = selectedItem.PenColor;
                        // The symbol font is needed so the up and down arrow strings render as
                        // glyphs.
                        valueAxis.LabelStyle.Font = s_symbolFont;

                        double midB = selectedItem.NormalizedBottomY;
                        double midT = selectedItem.NormalizedTopY;
                        // Arrow bands are centered on the normalized bottom and top of the item's
                        // scale. Their half-width is the axis range × m_autoScaleMultiplier, and
                        // the tweak stretches each band inward toward the plot.
                        double gap = (valueAxis.Maximum - valueAxis.Minimum) * m_autoScaleMultiplier;
                        double tweak = VALUEAXISTWEAK;

                        // Clearing first leaves the secondary axis with only the arrows that
                        // apply: down, up, or both.
                        valueAxis.CustomLabels.Clear();

                        if (lower)
                            valueAxis.CustomLabels.Add(midB - gap, midB + gap + tweak, s_downArrowSymbol);
                        if (upper)
                            valueAxis.CustomLabels.Add(midT - gap - tweak, midT + gap, s_upArrowSymbol);
                    }
                }
                else
                {
                    aaTagType tagType = selectedItem.Tag.TypeAsTagType;
                    // In historian mode only analog and multipleValues tags are checked for values
                    // outside the scale.
                    if (aaTagType.analog == tagType || aaTagType.multipleValues == tagType)
                    {
                        ArrayList rtypdata = selectedItem.GetValidYAxisPoints();
                        bool lower = aaTrendPoint.GetMinimumValue(rtypdata) < selectedItem.BottomY;
                        bool upper = aaTrendPoint.GetMaximumValue(rtypdata) > selectedItem.TopY;

						if (lower ||upper)
                        {   // at least one item is out of range
                            valueAxis.Enabled = AxisEnabled.True;
                            valueAxis.LabelStyle.FontColor = selectedItem.PenColor;
                            valueAxis.LabelStyle.Font = s_symbolFont;

                            double midB = selectedItem.NormalizedBottomY;
                            double midT = selectedItem.NormalizedTopY;
                            double gap = (valueAxis.Maximum - valueAxis.Minimum) * m_autoScaleMultiplier;
                            double tweak = VALUEAXISTWEAK;

                            valueAxis.CustomLabels.Clear();

                            if (lower)
                                valueAxis.CustomLabels.Add(midB - gap, midB + gap + tweak, s_downArrowSymbol);
                            if (upper)
                                valueAxis.CustomLabels.Add(midT - gap - tweak, midT + gap, s_upArrowSymbol);
                        }
                    }

                    // In a scatter plot, the x values from the selected item's GetValidXAxisPoints
                    // are compared with the x-axis partner's scale. This method only sets
                    // m_bXAxisOutOfRangeLow/High and m_xAxisOutOfRangeColor and adds no labels for
                    // that axis.
                    if (this.IsXYScatterPlotChartType)
                    {
                        aaTrendItem tempItem = selectedItem.XAxisTrendItem as aaTrendItem;
                        if (tempItem != null)
                        {
                            if (aaTagType.analog == tempItem.Tag.TypeAsTagType || aaTagType.multipleValues == tempItem.Tag.TypeAsTagType)
                            {
                                ICollection rawData = selectedItem.GetValidXAxisPoints();
                                m_bXAxisOutOfRangeLow = aaTrendPoint.GetMinimumValue(rawData) < tempItem.BottomY;
                                m_bXAxisOutOfRangeHigh = aaTrendPoint.GetMaximumValue(rawData) > tempItem.TopY;
                                m_xAxisOutOfRangeColor = tempItem.PenColor;
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
