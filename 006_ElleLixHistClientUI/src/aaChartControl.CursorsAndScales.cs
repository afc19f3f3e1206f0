/*
 * Builds the text shown on the chart's axes: cursor readouts on the secondary time axis,
 * value-axis scale labels, limit strip lines and the time-axis title that describes the selected
 * item. MeasureLabel and PlotAreaWidth turn a measured pixel width into axis units, so labels can
 * be packed end to end from the right or left edge of an axis. SetValueAxisGridAndLabels is the
 * main refresh path: inside one BeginInit/EndInit batch it clears strip lines, sets the grid
 * interval, picks a scale presenter from ValueAxisLabel and StackTraces, then rebuilds cursor
 * labels, the title and the limit lines. Cursors hold normalized positions, which
 * FromNormalizedTime and FromNormalized turn into times and values. SelectedItem, the four cursor
 * fields and the floatingPointAnalogTagDetected/oldDecimalValue pair are state shared between
 * these methods.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;
using ArchestrA.CommonUI.ThemeColor;

namespace ElleLix.HistClient.UI
{
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Presents the cursor labels.
        /// </summary>
        private void PresentTrendCursorLabels()
        {
            // Cursor readouts go on the secondary time axis. Clearing it first means every call
            // rebuilds all readouts from scratch.
            Axis xAxis = GetTimeAxis2();
            xAxis.CustomLabels.Clear();

            // item is null when nothing is selected or the selection is not an aaTrendItem.
            // PresentTimeAxisCursor then falls back to the chart's own time conversion.
            aaTrendItem item = SelectedItem as aaTrendItem;
            // Time-axis cursor readouts appear only when they are switched on and a selected item
            // exists and is visible.
            if (ShowTimeAxisCursors && SelectedItemVisible)
            {


                aaTimeZone timeZone = Options.TimeZone;
                bool            bMilliseconds;
                // The same precision flag drives both the label format and the rounding in
                // TimeDifferenceToString, so the difference matches the shown times.
                string          format = TimeAxisLabelFormat(out bMilliseconds);

                aaTrendPoint point1 = null;
                string units = "";
                // Cursor 1 goes on row Second and cursor 2 on row First. Both start at the axis
                // minimum, so they stack vertically rather than overlapping. units is passed by
                // reference to both calls, so the difference label gets whatever units text the
                // calls leave in it.
                DateTime time1 = PresentTimeAxisCursor(xAxis, m_timeAxisCursor1, LabelRow.Second, item, timeZone, format, ref point1, ref units);

                aaTrendPoint point2 = null;
                DateTime time2 = PresentTimeAxisCursor(xAxis, m_timeAxisCursor2, LabelRow.First, item, timeZone, format, ref point2, ref units);

                if (ShowTimeAxisCursorDifference)
                {
                    string sDifference = "";
                    // A point stays null when a cursor has no position (NaN) or there is no item.
                    // In that case only the time difference is shown.
                    if (point1 != null && point2 != null)
                    {
                        // If either sample has no value, the difference shows the null text
                        // instead of a number.
                        if (point1.Empty || point2.Empty)
                        {
                            sDifference = aaUtilities.NullText + " ";
                        }
                        else if (item.IsValueAtCursorEmpty == true)
                        {
                            // IsValueAtCursorEmpty acts as a one-shot flag: the value difference
                            // is left blank once, and the flag is reset so the next refresh
                            // computes it again.
                            sDifference = "";
                            item.IsValueAtCursorEmpty = false;
                        }
                        else
                        {
                            // Cursor 2 minus cursor 1, for example 12.5 − 10 = 2.5, formatted with
                            // the item's value format and followed by units, such as "2.50kg ".
                            sDifference = (point2.Value - point1.Value).ToString(item.ValueFormattingString) + units + " ";
                        }
                    }

                    // The time difference in brackets is always added, even when the value part is
                    // empty.
                    string text = sDifference + "(" + TimeDifferenceToString(time1, time2, bMilliseconds) + ") ";

                    // The difference label is right-aligned to the axis maximum on row First,
                    // opposite the left-aligned cursor readouts.
                    double textWidth = MeasureLabel(xAxis, text);
                    CustomLabel label = new CustomLabel(
                        xAxis.Maximum - textWidth, 
                        xAxis.Maximum, 
                        text, 
                        LabelRow.First, 
                        LabelMark.None);

                    label.TextColor = DeltaCursorColor;

                    xAxis.CustomLabels.Add(label);
                }
            }

            if (xAxis.CustomLabels.Count == 0)
            {
                // Must have something in the axis so that it will visibly invalidate
                xAxis.CustomLabels.Add(
                    new CustomLabel(xAxis.Minimum, xAxis.Maximum, " ", LabelRow.First, LabelMark.None)
                );
            }

            // Value-axis cursor readouts use row Second and are packed from the right edge
            // leftwards.
            if (ShowValueAxisCursors)
            {
                StringBuilder valueCursorLabel = new StringBuilder(s_localizer.GetString("aaTrend_ValueCursor"));
                StringBuilder cursor1Label = new StringBuilder("[1]:");

                StringBuilder cursor2Label = new StringBuilder("[2]:");

                StringBuilder cursorDiffLabel = new StringBuilder();
                // For a non-numeric item, or with no item, the readout shows only the "[1]:" and
                // "[2]:" prefixes.
                if (null != item && item.IsNumeric)
                {
                    double cursor1Value = double.NaN;
                    AppendValueCursorValue(cursor1Label, ref cursor1Value, m_valueAxisCursor1, item);
                    double cursor2Value = double.NaN;
                    AppendValueCursorValue(cursor2Label, ref cursor2Value, m_valueAxisCursor2, item);
                    // The difference appears only when both cursors produced a number. Positions
                    // outside the item's band, and digital messages, leave the value as NaN.
                    if (!double.IsNaN(cursor1Value) && !double.IsNaN(cursor2Value))
                    {
                        cursorDiffLabel
                            .Append('[')
                            .Append(s_localizer.GetString("aaTrend_ValueCursorDiff"))
                            .Append("]: ")
                            .Append((cursor2Value - cursor1Value).ToString(item.ValueFormattingString));
                    }
                }

                // Each AddLabelPiece call ends its label at right and then moves right left by the
                // label's width. Adding the pieces last-first therefore reads left to right as
                // heading, [1], [2], difference. Example: maximum 100 with widths 10, 15, 15 and
                // 20 for heading, [1], [2] and difference gives difference 80–100, [2] 65–80, [1]
                // 50–65 and heading 40–50.
                double right = xAxis.Maximum;

                AddLabelPiece(xAxis, ref right, cursorDiffLabel, LabelRow.Second, Color.Black);
                AddLabelPiece(xAxis, ref right, cursor2Label, LabelRow.Second, ValueAxisCursor2Pen.Color);
                AddLabelPiece(xAxis, ref right, cursor1Label, LabelRow.Second, ValueAxisCursor1Pen.Color);
                AddLabelPiece(xAxis, ref right, valueCursorLabel, LabelRow.Second, Color.Black);

            }


            // The values-at-cursor column depends on the cursor position, so it is rebuilt
            // together with the cursor labels.
            if (ShowValuesAtCursors)
                PresentValuesAtCursors();
        }

        /// <summary>
        /// Places one label whose right edge is at right, in axis units, then moves right to the
        /// label's left edge for the next piece.
        /// </summary>
        private void AddLabelPiece(
            Axis a, ref double right, StringBuilder labelText, LabelRow row, Color labelColor)
        {
            string labelString = labelText.ToString();
            double textWidth = MeasureLabel(a, labelString);

            CustomLabel label = new CustomLabel(
                right - textWidth,
                right,
                labelString,
                row, LabelMark.None);
            label.TextColor = labelColor;
            a.CustomLabels.Add(label);

            right = right - textWidth;
        }

        /// <summary>
        /// Mirror of AddLabelPiece: the label starts at left and left advances past it, so pieces
        /// pack rightwards from a left edge.
        /// </summary>
        private void AddLabelPieceLeft(
            Axis a, ref double left, StringBuilder labelText, LabelRow row, Color labelColor)
        {
            string labelString = labelText.ToString();
            double textWidth = MeasureLabel(a, labelString);

            CustomLabel label = new CustomLabel(
                left,
                left + textWidth,
                labelString,
                row, LabelMark.None);
            label.TextColor = labelColor;
            a.CustomLabels.Add(label);

            left = left + textWidth;
        }


        /// <summary>
        /// Writes the item value at a value-axis cursor into sb. cursorValue is set only for analog
        /// and expression tags, so callers can test it with IsNaN.
        /// </summary>
        private void AppendValueCursorValue(StringBuilder sb, ref double cursorValue, aaTrendCursor cursor, aaTrendItem item)
        {
            double pos = cursor.Position;
            // A NaN position means the cursor is not placed. Positions outside the item's
            // normalized band add nothing, because the item has no value there.
            if (!double.IsNaN(pos) && pos <= item.NormalizedTopY && pos >= item.NormalizedBottomY)
            {
                // FromNormalized maps the cursor's normalized height back into the item's
                // engineering units.
                double value = item.FromNormalized(pos);

                if (aaTagType.Analog == item.Tag.TypeAsTagType || aaTagType.Expression == item.Tag.TypeAsTagType)
                {
                    sb.Append(' ').Append(value.ToString(item.ValueFormattingString));
                    cursorValue = value;
                }
                else
                {
                    // Discrete-style tags show Message0 at or below 0 and Message1 at or above 1.
                    // A value strictly between them appends nothing.
                    if (value <= 0.0)
                    {
                        sb.Append(' ').Append(item.Tag.Message0);
                    }
                    else if (value >= 1.0)
                    {
                        sb.Append(' ').Append(item.Tag.Message1);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a string's pixel width into axis units: pixel width × axis range ÷ plot pixel
        /// width. Example: range 0–100, plot width 500 px and text width 50 px give 10 units. The
        /// appended "-" adds a little padding so neighbouring pieces don't touch.
        /// </summary>
        private double MeasureLabel(Axis xAxis, string labelText)
        {
            // A Graphics object is created and disposed on every call, so this measures with the
            // control's current device context.
            using (Graphics g = CreateGraphics())
            {
                SizeF textSize = g.MeasureString(labelText + "-", xAxis.LabelStyle.Font);
                return (xAxis.Maximum - xAxis.Minimum) * textSize.Width / PlotAreaWidth;
            }
        }

        /// <summary>
        /// Pixel width of the inner plot: chart width × area Position.Width % ×
        /// InnerPlotPosition.Width %. Dividing by 10000 removes both percentages. Example: 1000 px
        /// × 90 × 80 / 10000 = 720 px.
        /// </summary>
        private double PlotAreaWidth
        {
            get
            {
                return
                    (Enable3D ? 0.8 : 1.0) *  //This is done because the value axis and the time axis cursor labels are still calculated from the 2D chart view and not from the 3D chart view.
                    chartImplementation.Width *
                    GetDefaultChartArea().Position.Width *
                    GetDefaultChartArea().InnerPlotPosition.Width /
                    10000.0;
            }
        }

        /// <summary>
        /// Pixel height of the inner plot, computed the same way as PlotAreaWidth but without the
        /// 3D factor.
        /// </summary>
        private double PlotAreaHeight
        {
            get
            {
                return
                    chartImplementation.Height *
                    GetDefaultChartArea().Position.Height *
                    GetDefaultChartArea().InnerPlotPosition.Height /
                    10000.0f;
            }
        }

        /// <summary>
        /// Time differece to string.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <param name="bMilliseconds">if set to <c>true</c> [b milliseconds].</param>
        private static string TimeDifferenceToString(DateTime first, DateTime second, bool bMilliseconds)
        {
            // Both times are truncated to whole milliseconds or seconds before subtracting, so the
            // difference matches the displayed precision.
            long difference;
            string format;
            if (bMilliseconds)
            {
                difference = TicksToMilliseconds(second) - TicksToMilliseconds(first);
                format = "HH:mm:ss.fff";
            }
            else
            {
                difference = TicksToSeconds(second) - TicksToSeconds(first);
                format = "HH:mm:ss";
            }

            // The absolute value makes the cursor order irrelevant: cursor 2 may sit left of
            // cursor 1.
            difference = Math.Abs(difference);

            // The tick difference is split into whole days and a remainder. The remainder is
            // formatted as a time of day by wrapping it in a DateTime. Example: 1 day 2 h 3 min 4
            // s gives days "1" and "02:03:04".
            return s_localizer.Format("aaTrend_Days", Convert.ToString(difference / TimeSpan.TicksPerDay), (new DateTime(difference % TimeSpan.TicksPerDay)).ToString(format));
        }

        /// <summary>
        /// Ticks to milliseconds.
        /// </summary>
        /// <param name="dt">The dt.</param>
        private static long TicksToMilliseconds(DateTime dt)
        {
            // Integer division followed by multiplication drops the sub-millisecond ticks.
            // Example: 12,345,678 ticks ÷ 10,000 = 1,234, × 10,000 = 12,340,000.
            return dt.Ticks / TimeSpan.TicksPerMillisecond * TimeSpan.TicksPerMillisecond; // Rounding!
        }

        /// <summary>
        /// Ticks to seconds.
        /// </summary>
        /// <param name="dt">The dt.</param>
        private static long TicksToSeconds(DateTime dt)
        {
            // Same truncation at whole seconds (10,000,000 ticks). Example: 123,456,789 becomes
            // 120,000,000.
            return dt.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond; // Rounding!
        }

        /// <summary>
        /// cursorTime is passed by reference and left unchanged when the cursor has no position.
        /// Callers should initialise it to a fallback value.
        /// </summary>
        public void DateTimeAtCursor(ITrendCursor cursor, ref System.DateTime cursorTime)
        {
            if (cursor == null) throw new ArgumentNullException("cursor");
            double dPos = cursor.Position;
            if (!double.IsNaN(dPos))
            {
                cursorTime = FromNormalizedTime(dPos);
            }
        }

        /// <summary>
        /// timeValue is given in the chart's display time zone. It is converted to UTC before
        /// normalizing, because the normalized time scale is UTC-based here.
        /// </summary>
        public void SetXCursorPos(ITrendCursor cursor, System.DateTime timeValue)
        {
            if (cursor == null) throw new ArgumentNullException("cursor");
            cursor.Position = ToNormalizedTime(Options.TimeZone.ToUtc(timeValue));

            // Setting the position alone does not refresh the readouts, so the labels are rebuilt
            // and a repaint is requested.
            SetTimeAxisLabels();
            InvalidateDisplay = true;
        }

        /// <summary>
        /// Overload for a position that is already normalized, so no time-zone conversion is
        /// applied.
        /// </summary>
        public void SetXCursorPos(ITrendCursor cursor, double position)
        {
            if (cursor == null) throw new ArgumentNullException("cursor");
            cursor.Position = position;

            SetTimeAxisLabels();
            InvalidateDisplay = true;
        }

        /// <summary>
        /// Sets the X axis trend item index.
        /// </summary>
        /// <param name="item">The trend item.</param>
        /// <param name="index">The index.</param>
        public void SetXAxisTrendItemIndex(ITrendItemImpl item, int index)
        {
            (item as aaTrendItem).XAxisTrendItemIndex = index;

            // Changing which item supplies X values invalidates the loaded data and scales.
            // Unneeded data is dropped, scales are rebuilt, the trend and item list are refreshed,
            // and Dirty marks the chart as changed.
            RemoveUnneededData();

            SetValueAxisGridAndLabels();

            UpdateTrend(true);
            TrendItemsList.UpdateItems();
            Dirty = true;
        }

        /// <summary>
        /// Presents the time axis cursor.
        /// </summary>
        /// <param name="timeAxis">The time axis.</param>
        /// <param name="cursor">The cursor.</param>
        /// <param name="row">The row.</param>
        /// <param name="item">The trend item.</param>
        /// <param name="timeZone">The aaTimeZone.</param>
        /// <param name="format">The format.</param>
        /// <param name="point">Return trend point.</param>
        private DateTime PresentTimeAxisCursor(Axis timeAxis, aaTrendCursor cursor, LabelRow row, ITrendItemImpl item, aaTimeZone timeZone, string format, ref aaTrendPoint point, ref string units)
        {
            // A NaN position adds no label, and the method returns the time at the axis minimum so
            // the difference calculation still has an operand.
            double pos = cursor.Position;
            if (!double.IsNaN(pos))
            {
                DateTime dt;
                string value = "";

                if (item != null)
                {
                    // A ref argument must match the parameter type exactly, so the point goes
                    // through an ITrendPoint local. The cast back yields null if the result is not
                    // an aaTrendPoint.
                    ITrendPoint p = point;
                    // With an item, both the time and the sampled value come from the item's own
                    // conversion. Without one, the chart's conversion is used.
                    dt = ((aaTrendItem)item).FromNormalizedTime(pos);
                    item.ValueAtCursor(dt, ref p, ref value, ref units);
                    point = p as aaTrendPoint;
                    // A sample whose text is "(null)", in any letter case, is shown as "NULL".
                    if (point != null && !String.IsNullOrEmpty(point.TextValue) &&
                        point.TextValue.Equals("(null)", StringComparison.OrdinalIgnoreCase))
                    {
                        // if the mode is regular or condition with a gap, pass in NULL text to the value in the cursor label
                        value = "NULL";
                    }
                }
                else
                {
                    dt = FromNormalizedTime(pos);
                }

                string sTime;
                // Absolute mode converts the UTC time into the display zone using the chosen
                // format. Relative mode shows the offset from the time-range picker's UTC
                // reference instead.
                if (IsAbsoluteDateMode)
                {
                    sTime = timeZone.FromUtc(dt).ToString(format);
                }
                else
                {
                    TimeSpan ts = FromNormalizedTime(pos) - TimeRangePicker.ReferenceTimeUTC;
                    sTime = aaTimeOffsetFormat.ToLongForm(ts);
                }

                // Label text is "(time) " followed by value and units with no space between them,
                // for example "(12:00:05) 42.1kg".
                string d = "(" + sTime + ") " + value + units;

                double textWidth = MeasureLabel(timeAxis, d);

                // Left-aligned at the axis minimum and sized by MeasureLabel. The two cursors sit
                // on different rows, so they don't collide.
                CustomLabel label = new CustomLabel(timeAxis.Minimum, timeAxis.Minimum + textWidth, d, row, LabelMark.None);
                label.TextColor = cursor.Pen.Color;
                timeAxis.CustomLabels.Add(label);

                return dt;
            }

            // A hidden cursor counts as sitting at the left edge of the time axis.
            return FromNormalizedTime(timeAxis.Minimum);
        }

        /// <summary>
        /// Computes the label format for the time axis based on SR mode and time range.
        /// </summary>
        /// <returns>The time format string.</returns>
        private string TimeAxisLabelFormat(out bool bMilliseconds)
        {
            // Fast live updates get millisecond precision, with a date prefix once the span
            // reaches a day. Any span under one minute also gets milliseconds. Everything else
            // uses the "G" general date/time format without milliseconds.
            if (LiveMode && LiveModeIntervalMS < TOGGLE_CHART_TYPE_MS)
            {
                bMilliseconds = true;

                if (TimeSpan.TotalDays >= 1.0)
                {
                    return aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision;
                }
                return aaFormatUtilities.LongTimeFormatMillisecondPrecision;
            }
            if (TimeSpan.TotalMinutes < 1.0)
            {
                bMilliseconds = true;
                return aaFormatUtilities.LongTimeFormatMillisecondPrecision;
            }
            bMilliseconds = false;
            return "G";
        }

        /// <summary>
        /// Sets the value axis grid and labels.
        /// </summary>
        public void SetValueAxisGridAndLabels()
        {
            // Batches every axis change so the chart does not redraw for each one. EndInit closes
            // the batch near the end.
            chartImplementation.BeginInit();

            Axis valueAxis = GetValueAxis();
            bool bValueAxisCursors = ShowValueAxisCursors;

            valueAxis.StripLines.Clear();
            GetTimeAxis().StripLines.Clear();
            // Value-axis cursor visibility simply follows the ShowValueAxisCursors setting.
            m_valueAxisCursor1.Visible = m_valueAxisCursor2.Visible = bValueAxisCursors;

            aaTrendItem item = SelectedItem as aaTrendItem;

            // Splits the axis range into NumValueAxisValues − 1 steps, which needs
            // NumValueAxisValues above 1. Example: 0–100 with 11 values gives an interval of 10,
            // and a grid step of 5 when NumValueAxisGridPerValue is 2.
            double interval = (valueAxis.Maximum - valueAxis.Minimum) / (NumValueAxisValues - 1);
            valueAxis.Interval = interval;
            valueAxis.MajorTickMark.Interval = interval;
            valueAxis.MajorGrid.Interval = interval / NumValueAxisGridPerValue;
            valueAxis.MajorTickMark.IntervalOffset = 0.0;
            // Tick marks start off here. Analog and expression single scales switch them back on.
            valueAxis.MajorTickMark.Enabled = false;

            // Stacked traces override both single and multiple scale layouts. ValueAxisLabel
            // values not listed add no scale labels here.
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
            }

            if (valueAxis.CustomLabels.Count == 0)
            {
                // Work around the bug that the value axis area gets collapsed when there is no labels on the value axis when painting
                valueAxis.CustomLabels.Add(-0.1, 0.1, "");
            }

            PresentCursorLabels();
            SetTimeAxisTitle();
            // Limit lines need the option on and a visible selected item. In an XY scatter plot
            // they are drawn only when an X item exists, with the X item's limits placed on the
            // time axis.
            if (LimitsVisible && item != null && item.Visible)
            {
                if (IsXYScatterPlotChartType)
                {
                    //do it only when there is X axis trend item
                    if (item.HasXAxisTrendItem)
                    {
                        AddLimitStripLines(item, valueAxis);
                        AddLimitStripLines(item.XAxisTrendItem as aaTrendItem, GetTimeAxis());
                    }
                }
                else
                {
                    AddLimitStripLines(item, valueAxis);
                }
            }

            AnnunciateOutOfRange();

            chartImplementation.EndInit();

            // The repaint is requested after EndInit, once all axis changes are committed.
            InvalidateDisplay = true;
        }

        /// <summary>
        /// Adds the limit strip lines.
        /// </summary>
        /// <param name="item">The trend item</param>
        /// <param name="axis">The axis</param>
        private void AddLimitStripLines(aaTrendItem item, Axis axis)
        {
            // do not add stripline for RTTrendControl mode
            if (m_RTTrendControlMode)
                return;

            // Only analog tags get limit lines: the four lines HiHi, Hi, Lo and LoLo.
            if (item.Tag.TypeAsTagType == aaTagType.Analog)
            {
                AddLimitStripLine(axis, item, HiHiLimit, "HiHi");
                AddLimitStripLine(axis, item, HiLimit, "Hi");
                AddLimitStripLine(axis, item, LoLimit, "Lo");
                AddLimitStripLine(axis, item, LoLoLimit, "LoLo");
            }
        }

        /// <summary>
        /// Sets the time axis title.
        /// </summary>
        internal void SetTimeAxisTitle()
        {
            // Title text is the selected item's name, retrieval mode and resolution, drawn in the
            // item's pen colour. "Hidden" text is prefixed when the item is not visible.
            aaTrendItem item = SelectedItem as aaTrendItem;

            // label the X axis if it is XYScatterPlot chart type and the traces are not numeric
            if (IsXYScatterPlotChartType && ValueAxisLabel == aaValueAxisLabelEnumeration.NoScale)
            {
                GetTimeAxis().Title = "";
                return;
            }

            if (item != null)
            {
                GetTimeAxis().TitleColor = item.PenColor;

                StringBuilder sb = new StringBuilder();

                if (!item.Visible)
                {
                    sb.Append(s_localizer.GetString("aaTrend_Hidden"));
                }

                string resolution = "";
                string resolutionXaxis = "";

                // Only the listed retrieval modes get a resolution suffix. For a RawType 2 analog
                // tag in Raw mode with 0 decimal places, 2 places are forced and the forced state
                // is remembered in fields. Leaving Raw mode restores 0 places while that state and
                // an oldDecimalValue of 0 remain.
                switch (item.LastRetrievalMode)
                {
                    case aaRetrievalMode.Average:
                    case aaRetrievalMode.BestFit:
                    case aaRetrievalMode.Minimum:
                    case aaRetrievalMode.Maximum:
                    case aaRetrievalMode.Raw:
                    case aaRetrievalMode.First:
                    case aaRetrievalMode.Last:
                    case aaRetrievalMode.Delta:
                    case aaRetrievalMode.RangeOfValues:
                    case aaRetrievalMode.RatioOfValues:
                        if (item.Tag != null && item.Tag.TypeAsTagType.Equals(aaTagType.Analog) && item.Tag.RawType == 2)//2 for floating point analog tags.
                        {
                            if (item.LastRetrievalMode.Equals(aaRetrievalMode.Raw))
                            {
                                //Check if its the floating point analog tag
                                if (item.DecimalPlaces == 0)
                                {
                                    floatingPointAnalogTagDetected = true;
                                    oldDecimalValue = 0;
                                    item.DecimalPlaces = 2;
                                }
                            }
                            else
                            {
                                if (floatingPointAnalogTagDetected)
                                {
                                    if (oldDecimalValue == 0)//if 0 decimal places are not selected.
                                    {
                                        item.DecimalPlaces = 0;
                                        floatingPointAnalogTagDetected = false;
                                    }
                                }
                            }
                        }

                        // A non-zero resolution takes priority over the cycle count. Example:
                        // resolution 0 with a cycle count of 100 gives " - 100".
                        if (item.LastResolution != 0)
                        {
                            resolution = " - " + item.LastResolutionString;
                        }
                        else if (item.LastCycleCount != 0)
                        {
                            resolution = " - " + item.LastCycleCount.ToString();
                        }
                        break;
                    default:
                        break;
                }

                // In an XY scatter plot the X item's retrieval mode decides the X suffix. The
                // decimal-place adjustment inside still acts on the selected Y item.
                if (IsXYScatterPlotChartType && item.HasXAxisTrendItem)
                {
                    aaTrendItem itemXaxisTrend = item.XAxisTrendItem as aaTrendItem;
                    switch (itemXaxisTrend.LastRetrievalMode)
                    {
                        case aaRetrievalMode.Average:
                        case aaRetrievalMode.BestFit:
                        case aaRetrievalMode.Minimum:
                        case aaRetrievalMode.Maximum:
                        case aaRetrievalMode.Raw:
                        case aaRetrievalMode.First:
                        case aaRetrievalMode.Last:
                        case aaRetrievalMode.Delta:
                        case aaRetrievalMode.RangeOfValues:
                        case aaRetrievalMode.RatioOfValues:
                            if (item.Tag != null && item.Tag.TypeAsTagType.Equals(aaTagType.Analog) && item.Tag.RawType == 2)//2 for floating point analog tags.
                            {
                                if (item.LastRetrievalMode.Equals(aaRetrievalMode.Raw))
                                {
                                    //Check if its the floating point analog tag
                                    if (item.DecimalPlaces == 0)
                                    {
                                        floatingPointAnalogTagDetected = true;
                                        oldDecimalValue = 0;
                                        item.DecimalPlaces = 2;
                                    }
                                }
                                else
                                {
                                    if (floatingPointAnalogTagDetected)
                                    {
                                        if (oldDecimalValue == 0)//if 0 decimal places are not selected.
                                        {
                                            item.DecimalPlaces = 0;
                                            floatingPointAnalogTagDetected = false;
                                        }
                                    }
                                }
                            }

                            if (itemXaxisTrend.LastResolution != 0)
                            {
                                resolutionXaxis = " - " + itemXaxisTrend.LastResolutionString;
                            }
                            else if (itemXaxisTrend.LastCycleCount != 0)
                            {
                                resolutionXaxis = " - " + itemXaxisTrend.LastCycleCount.ToString();
                            }
                            break;
                        default:
                            break;
                    }
                    // The title reads "Y [mode - res] " followed by the localized versus text,
                    // then "X [mode - res]".
                    sb
                        .Append(item.Name)
                        .Append(" [")
                        .Append(aaTag.LocalizeRetrievalMode(item.LastRetrievalMode))
                        .Append(resolution)
                        .Append("] ")
                        .Append(s_localizer.GetString("aaTrend_Versus"))
                        .Append(item.XAxisTrendItem.Name)
                        .Append(" [")
                        .Append(aaTag.LocalizeRetrievalMode(itemXaxisTrend.LastRetrievalMode))
                        .Append(resolutionXaxis)
                        .Append("]");
                }
                else
                {
                    // In RTTrendControl mode the title is only the pen name, or the RT tag name
                    // when the pen name is null or empty.
                    if (m_RTTrendControlMode)
                    {
                        // In RTTrendControl mode, we always use PenName as chart label except when chart
                        // opens new data source and there's not PenName.
                        if ((item.PenData.PenName != null) && (item.PenData.PenName.Length > 0))
                        {
                            sb.Append(item.PenData.PenName);
                        }
                        else
                        {
                            sb.Append(item.PenData.RTTagName);
                        }
                    }
                    else
                    {
                        sb
                            .Append(item.Name)
                            .Append(" [");
                        string mode = aaTag.LocalizeRetrievalMode(item.LastRetrievalMode);
                        // Summary data replaces the retrieval mode with the summary text plus
                        // frequency, and no resolution is appended.
                        if (item.ItemGetSummaryData)
                        {
                            mode = s_localizer.GetString("aaTrend_Summary") + item.ItemSummaryFrequency;
                        }
                        else
                        {
                            mode += resolution;
                        }
                        sb.Append(mode)
                            .Append("]");
                    }
                }
                GetTimeAxis().Title = sb.ToString();
            }
            else
            {
                // With no selection the title is blank, so no stale text from an earlier item
                // remains.
                GetTimeAxis().Title = "";
            }
        }

        /// <summary>
        /// Gets a value indicating whether [selected item visible].
        /// </summary>
        /// <value><c>true</c> if [selected item visible]; otherwise, <c>false</c>.</value>
        private bool SelectedItemVisible
        {
            get
            {
                // True only for a non-null selection whose Visible flag is set.
                ITrendItemImpl item = SelectedItem;

                return
                    item != null &&
                    item.Visible;
            }
        }

        /// <summary>
        /// Presents the single scale.
        /// </summary>
        private void PresentSingleScale()
        {
            // Draws one scale for the selected item in its pen colour. With no selected
            // aaTrendItem the axis is left without labels.
            Axis a = GetValueAxis();
            a.CustomLabels.Clear();

            aaTrendItem item = SelectedItem as aaTrendItem;
            if (item != null)
            {
                a.LabelStyle.FontColor = item.PenColor;

                aaTagType type;
                // Outside RTTrendControl mode the tag decides the type. In that mode a 0–1 range
                // in either direction counts as Digital, and other ranges use the pen's tag type.
                if (!m_RTTrendControlMode)
                {
                    type = item.Tag.TypeAsTagType;
                }
                else
                {
                    // Discrete trace
                    if (item.BottomY == 0.0 && item.TopY == 1.0)
                        type = aaTagType.Digital;
                    else if (item.TopY == 0.0 && item.BottomY == 1.0)
                        type = aaTagType.Digital;
                    else
                        type = item.PenData.TagType;
                }

                switch (type)
                {
                    case aaTagType.Digital:
                        {
                            // Labels sit at the normalized positions of 0 and 1, each spanning ±
                            // the distance between them. Example: 0 at 20 and 1 at 80 give offset
                            // 60, so the ranges are −40..80 and 20..140.
                            double m = item.ToNormalized(1.0);
                            double n = item.ToNormalized(0.0);
                            double offset = m - n;
                            if (!m_RTTrendControlMode)
                            {
                                a.CustomLabels.Add(n - offset, n + offset, item.Tag.Message0);
                                a.CustomLabels.Add(m - offset, m + offset, item.Tag.Message1);
                            }
                            else
                            {
                                // Without a tag, or with a missing message, the RT mode shows the
                                // numeric BottomY and TopY instead of message text.
                                if (null == item.Tag)
                                {
                                    //No message0 or message1
                                    a.CustomLabels.Add(n - offset, n + offset, item.BottomY.ToString());
                                    a.CustomLabels.Add(m - offset, m + offset, item.TopY.ToString());
                                }
                                else
                                {
                                    if (item.Tag.Message0 != null && item.Tag.Message1 != null)
                                    {
                                        a.CustomLabels.Add(n - offset, n + offset, item.Tag.Message0);
                                        a.CustomLabels.Add(m - offset, m + offset, item.Tag.Message1);
                                    }
                                    else
                                    {
                                        //No message0 or message1
                                        a.CustomLabels.Add(n - offset, n + offset, item.BottomY.ToString());
                                        a.CustomLabels.Add(m - offset, m + offset, item.TopY.ToString());
                                    }
                                }
                            }
                        }
                        break;
                    case aaTagType.Discrete:
                        // Discrete and string tags get one blank label, so the axis has a label
                        // but shows no scale.
                        a.CustomLabels.Add(-0.1, 0.1, "");
                        break;
                    case aaTagType.String:
                        a.CustomLabels.Add(-0.1, 0.1, "");
                        break;
                    case aaTagType.Analog:
                        {
                            // Analog scale: values step evenly from BottomY to TopY, and positions
                            // step from just above NormalizedBottomY. Shrinking the span by 0.002
                            // keeps the last step under NormalizedTopY, so for a small
                            // VALUEAXISTWEAK the top value passes the loop test. Example: values
                            // 0–50 with 11 labels step by 5.
                            a.MajorTickMark.Enabled = true;

                            double offset = a.MajorGrid.Interval / 2.0;
                            double scaleValue = item.BottomY;
                            double valueIncrement = (item.TopY - scaleValue) / (NumValueAxisValues - 1);
                            double positionIncrement = (item.NormalizedTopY - item.NormalizedBottomY - 0.002) / (NumValueAxisValues - 1);
                            double position = item.NormalizedBottomY + VALUEAXISTWEAK;

                            while (position < item.NormalizedTopY)
                            {
                                a.CustomLabels.Add(position - offset, position + offset, scaleValue.ToString(item.ValueFormattingString));
                                scaleValue += valueIncrement;
                                position += positionIncrement;
                            }
                        }
                        break;
                    case aaTagType.Expression:
                        {
                            // The expression scale is built exactly like the analog scale.
                            a.MajorTickMark.Enabled = true;

                            double offset = a.MajorGrid.Interval / 2.0;
                            double scaleValue = item.BottomY;
                            double valueIncrement = (item.TopY - scaleValue) / (NumValueAxisValues - 1);
                            double positionIncrement = (item.NormalizedTopY - item.NormalizedBottomY - 0.002) / (NumValueAxisValues - 1);
                            double position = item.NormalizedBottomY + VALUEAXISTWEAK;

                            while (position < item.NormalizedTopY)
                            {
                                a.CustomLabels.Add(position - offset, position + offset, scaleValue.ToString(item.ValueFormattingString));
                                scaleValue += valueIncrement;
                                position += positionIncrement;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Presents the values at cursors.
        /// </summary>
        private void PresentValuesAtCursors()
        {
            // Shows a "Cursor" heading near the top in cursor 1's colour, then one row per visible
            // item with its value at time cursor 1, working downward. A blank end label follows.
            Axis a = GetValueAxis();
            a.CustomLabels.Clear();

            // The font height, in axis units, is the row pitch. Half of it is each label's extent
            // above and below its centre.
            double fontHeight = ComputeFontHeight();
            double offset = fontHeight / 2.0;

            double yValue = a.Maximum - VALUEAXISTWEAK;

            CustomLabel label = new CustomLabel(yValue - offset, yValue + offset, s_localizer.GetString("aaTrend_Cursor"), LabelRow.First, LabelMark.None);
            label.TextColor = m_timeAxisCursor1.Pen.Color;
            a.CustomLabels.Add(label);

            // Only time cursor 1 feeds this column. With no position, just the heading and end
            // label are added.
            double cursorValue = m_timeAxisCursor1.Position;
            if (!double.IsNaN(cursorValue))
            {
                if (SingleTagMode)
                {
                    if (SelectedItemVisible)
                        PresentValuesAtCursorsForItem(SelectedItem as aaTrendItem, ref yValue, fontHeight, cursorValue);
                }
                else
                {
                    // notes: this is the new more performant way to do the loop
                    foreach (aaTrendItem i in Items)
                    {
                        // A true return means the next row would fall below the axis minimum, so
                        // the remaining items are skipped.
                        if (PresentValuesAtCursorsForItem(i, ref yValue, fontHeight, cursorValue))
                            break; // break out of the foreach
                    }
                }
            }

            double endValue = a.Minimum + VALUEAXISTWEAK;
            // A blank label near the bottom closes the column.
            a.CustomLabels.Add(endValue - offset, endValue + offset, " ");
        }

        /// <summary>
        /// Presents the values at cursors for item.
        /// </summary>
        /// <param name="item">The trend item.</param>
        /// <param name="y">The y.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="cursorValue">The cursor value.</param>
        /// <returns>if true, experies through for each loop backers</returns>
        private bool PresentValuesAtCursorsForItem(aaTrendItem item, ref double y, double interval, double cursorValue)
        {
            // Hidden items take no row and never stop the loop.
            if (item.Visible)
            {
                Axis a = GetValueAxis();

                double offset = interval / 2.0;

                // y moves down before placing, so the first item sits one font height below the
                // heading. Example: maximum 100 and height 5 put the first row 5 below the
                // heading.
                y -= interval;

                // If the row would cross the axis minimum, nothing is added and true is returned
                // to stop the caller's loop.
                if (y - offset < a.Minimum)
                {
                    return true; // returning true experies through the for each loop
                }

                ITrendPoint point = null;
                // The value starts as a single space, so the row stays blank if ValueAtCursor
                // leaves it unchanged.
                string strValueAtCursor = " ";
                string unit = null;
                item.ValueAtCursor(item.FromNormalizedTime(cursorValue), ref point, ref strValueAtCursor, ref unit);

                CustomLabel label = new CustomLabel(y - offset, y + offset, strValueAtCursor, LabelRow.First, LabelMark.None);
                label.TextColor = item.PenColor;
                a.CustomLabels.Add(label);
            }
            return false; // returning false allows the for each loop to continue
        }

        /// <summary>
        /// Presents the multiple scales.
        /// </summary>
        private void PresentMultipleScales()
        {
            // Draws nested high/low scale pairs: each qualifying item takes the next position in
            // from both the top and the bottom.
            Axis a = GetValueAxis();
            a.CustomLabels.Clear();

            // With no items the axis is left empty. SetValueAxisGridAndLabels then adds its
            // placeholder label.
            if (Items.Length != 0)
            {
                double fontHeight = ComputeFontHeight();

                double max = a.Maximum - VALUEAXISTWEAK;
                double min = a.Minimum + VALUEAXISTWEAK;

                if (SingleTagMode)
                {
                    if (SelectedItemVisible)
                        PresentMultipleScalesForItem(SelectedItem as aaTrendItem, ref min, ref max, fontHeight);
                }
                else
                {
                    // notes: this is the new more performant way to do the loop
                    foreach (aaTrendItem i in Items)
                    {
                        if (PresentMultipleScalesForItem(i, ref min, ref max, fontHeight))
                            break;  // break out of the foreach
                    }
                }
            }
        }

        /// <summary>
        /// Presents the multiple scales for item.
        /// </summary>
        /// <param name="item">The trend item.</param>
        /// <param name="yMin">The minimum Y.</param>
        /// <param name="yMax">The maximum Y.</param>
        /// <param name="interval">The interval.</param>
        /// <return>if true, this will experie through the for each loop</return>
        private bool PresentMultipleScalesForItem(aaTrendItem item, ref double yMin, ref double yMax, double interval)
        {
            // Skipped items consume no space and let the loop continue.
            if (!item.Visible ||
                !item.IsNumeric ||
                (IsXYScatterPlotChartType && !item.HasXAxisTrendItem)) // skip hidden or non-numeric items, or XY scatter items without an X axis item
            {
                return false; // false allow the foreach loop to continue
            }

            // A pair needs at least two font heights between the current top and bottom. Example:
            // 95 and 5 with height 5 keep fitting until the gap drops below 10, and then the
            // remaining items are skipped.
            if (yMax - yMin < interval * 2.0)
            {
                return true; // returning true allows the for each loop to fail through
            }
            // PresentHighAndLowLabels receives the current top and bottom positions and half the
            // font height. The bounds then move one font height inward for the next item.
            PresentHighAndLowLabels(item, yMin, yMax, interval / 2.0);
            yMax -= interval;
            yMin += interval;

            return false; // false allows the for each loop to continue
        }

        /// <summary>
        /// Presents the stacked scale.
        /// </summary>
        private void PresentStackedScale()
        {
            // Each visible item gets labels inside its own stacked band. Blank labels pin the top
            // and bottom of the axis.
            Axis valAxis = GetValueAxis();
            valAxis.CustomLabels.Clear();
            if (Items.Length != 0)
            {
                // height is half the font height and is used as the extent of each label.
                double height = ComputeFontHeight() / 2;
                double yMax = valAxis.Maximum - VALUEAXISTWEAK;

                // Fixes the problem that the second scale will over write the first scale when stack traces
                valAxis.CustomLabels.Add(yMax - height, yMax + height, " ");

                double yMin = valAxis.Minimum + VALUEAXISTWEAK;

                // Added for completeness
                valAxis.CustomLabels.Add(yMin - height, yMin + height, " ");

                if (SingleTagMode)
                {
                    if (SelectedItemVisible)
                        PresentStackedScaleForItem(SelectedItem as aaTrendItem, height);
                }
                else
                {
                    // Unlike the other layouts, this layout always goes through every visible item
                    // and never stops early.
                    foreach (aaTrendItem item in Items)
                    {
                        if (item.Visible)
                            PresentStackedScaleForItem(item, height);
                    }
                }
            }
        }

        /// <summary>
        /// Presents the stacked scale for item.
        /// </summary>
        /// <param name="item">The trend item</param>
        /// <param name="tweak">The tweak</param>
        private void PresentStackedScaleForItem(aaTrendItem item, double tweak)
        {
            // Shrinks the item's band by half a font height at each end and passes half the
            // remaining span as the interval. Example: band 0–50 with tweak 2 gives 2–48 and an
            // interval of 23.
            double yMin = item.NormalizedBottomY + tweak;
            double yMax = item.NormalizedTopY - tweak;
            double interval = (yMax - yMin) / 2.0;

            PresentHighAndLowLabels(item, yMin, yMax, interval);
        }
    }
}
