/*
 * Holds the settings surface of a chart user control. Most setters clamp the incoming value, push
 * it onto the chart's time axis, value axis, cursors, 3D area or series, and then set Dirty to
 * record an unsaved change. Setters that change layout call helpers such as
 * SetTimeAxisGridAndInterval, SetTimeAxisLabels, SetValueAxisGridAndLabels and
 * CalculateChartDrawingArea in a fixed order. The TimeRangePicker property detaches and reattaches
 * event handlers when the picker is swapped. DateMode keeps the picker's mode and reference time
 * in step with the control. The retrieval-style methods ask aaRetrievalStyles for lists under both
 * the full culture name and the neutral language. The event helpers at the end raise events only
 * when they have subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    #region ChartControl class

    /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl"]/*' />
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Chart type as defined by aaChartType
        /// </summary>
        public aaChartType ChartType
        {
            // Returns the stored type; the setter below is where all of the mode switching
            // happens.
            get { return m_chartType; }
            set
            {
                // The new type is stored before anything else because every later step, including
                // the IsXYScatterPlotChartType check, reads ChartType; ResetData therefore runs
                // against the new type.
                m_chartType = value;
                ResetData();

                // The trend annotation list is the default and is replaced only for scatter plots,
                // so switching back to Trend always restores it.
                m_annotationsList = m_trendAnnotationsList;
                if (IsXYScatterPlotChartType)
                {
                    ResetPoints();

                    // do not allow valuesAtCursors in XYScatterPlot Mode
                    m_annotationsList = m_xyAnnotationsList;
                    // Values-at-cursors is turned off by moving ValueAxisLabel to MultipleScales,
                    // so the ValueAxisLabel setter's drawing-area and label recalculation also
                    // runs here.
                    if (ShowValuesAtCursors)
                    {
                        ValueAxisLabel = aaValueAxisLabelEnumeration.MultipleScales;
                    }

                    // do not allow stack traceline in XYScatterPlot Mode
                    if (StackTraces)
                    {
                        // Assigned through the property rather than the field so that the
                        // StackTraces setter's own work runs.
                        StackTraces = false;
                    }

                    // need to update the XYPoints cursor column(s)
                    // to be enabled or disabled
                    foreach (ITrendItemImpl item in Items)
                    {
                        // The as-cast gives null for an item that is not an aaTrendItem, and that
                        // value is passed straight to UpdateCursorColumns along with two empty
                        // strings.
                        aaTrendItem trendItem = item as aaTrendItem;
                        trendItemsList.UpdateCursorColumns(
                            trendItem,
                            string.Empty,
                            string.Empty);
                    }
                }

                // These steps run for every chart type, in this order: refresh the data, recompute
                // which trend items show, then lay out the drawing area for the new type.
                RefreshData();
                ShowHideTrendItems();

                CalculateChartDrawingArea();

                // Marks the control as changed before the item list is refreshed and listeners are
                // told about the new type.
                Dirty = true;

                // update the Cursor Column to refresh value columns
                trendItemsList.UpdateItems();

                // Checked for null because invoking an event with no subscribers would throw a
                // NullReferenceException.
                if (null != OnChartTypeChanged)
                {
                    OnChartTypeChanged();
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.IsTrendChartType"]/*' />
        public bool IsTrendChartType
        {
            // Compares against the current ChartType; for any value other than Trend this is
            // false.
            get { return (ChartType == aaChartType.Trend); }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.IsXYScatterPlotChartType"]/*' />
        public bool IsXYScatterPlotChartType
        {
            // Compares against the current ChartType; used throughout the class to switch
            // behaviour for scatter plots.
            get { return aaChartType.XYScatterPlot == ChartType; }
        }

        /// <summary>
        /// Gives other classes in the assembly access to the trend item editor that the chart-type
        /// and date-mode setters refresh.
        /// </summary>
        internal aaTrendItemEditor TrendItemsList { get { return trendItemsList; } }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PenSelectorHeight"]/*' />
        public int PenSelectorHeight
        {
            get
            {
                // The getter reads the editor's actual Height and re-caches it, so a height
                // changed elsewhere, for example by layout or a splitter, is what gets reported.
                m_penSelectorHeight = trendItemsList.Height;
                return m_penSelectorHeight;
            }
            set
            {
                // The value is written both to the cache and to the editor so that the two agree
                // right away.
                m_penSelectorHeight = value;
                trendItemsList.Height = value;
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.InHistoryDataUpdateThread"]/*' />
        public bool InHistoryDataUpdateThread
        {
            // A plain flag with no side effects; nothing in this class reads it.
            get { return m_inHistoryDataUpdateThread; }
            set { m_inHistoryDataUpdateThread = value; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.GridColor"]/*' />
        public Color GridColor
        {
            // The grid getters read only the time axis, while the setters below write both axes
            // through chained assignment, so the axes match whenever they are set through these
            // properties.
            get { return GetTimeAxis().MajorGrid.LineColor; }
            set
            {
                // The chained assignment sets the value axis first and then copies the same colour
                // onto the time axis.
                GetTimeAxis().MajorGrid.LineColor =
                    GetValueAxis().MajorGrid.LineColor = value;
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.GridWidth"]/*' />
        public int GridWidth
        {
            get { return GetTimeAxis().MajorGrid.LineWidth; }
            set
            {
                GetTimeAxis().MajorGrid.LineWidth =
                    GetValueAxis().MajorGrid.LineWidth = value;
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.GridStyle"]/*' />
        public DashStyle GridStyle
        {
            get
            {
                // The chart library's line style is converted to a DashStyle so that callers see
                // the standard drawing type.
                return ChartPenStyleToPenStyle(GetTimeAxis().MajorGrid.LineStyle);
            }
            set
            {
                // The DashStyle is converted once, and the same converted style is given to both
                // axes.
                GetTimeAxis().MajorGrid.LineStyle =
                    GetValueAxis().MajorGrid.LineStyle = PenStyleToChartPenStyle(value);
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.GridHorizontal"]/*' />
        public bool GridHorizontal
        {
            get { return GetValueAxis().MajorGrid.Enabled; }
            set
            {
                // Unlike the colour, width and style setters, the two grid visibility setters also
                // set RefreshImage as well as Dirty.
                GetValueAxis().MajorGrid.Enabled = value;
                Dirty = true;
                RefreshImage = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.GridVertical"]/*' />
        public bool GridVertical
        {
            get { return GetTimeAxis().MajorGrid.Enabled; }
            set
            {
                // Vertical grid lines belong to the time axis, and horizontal ones belong to the
                // value axis.
                GetTimeAxis().MajorGrid.Enabled = value;
                Dirty = true;
                RefreshImage = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisLabelColor"]/*' />
        public Color TimeAxisLabelColor
        {
            get { return m_timeAxisLabelColor; }
            set
            {
                // Color.FromArgb(255, value) forces full opacity; for example a half-transparent
                // red with ARGB (128,255,0,0) is stored as (255,255,0,0).
                m_timeAxisLabelColor = Color.FromArgb(255, value);
                // In scatter plot mode the colour is stored but not applied to the axis labels.
                if (!IsXYScatterPlotChartType)
                {
                    GetTimeAxis().LabelStyle.FontColor = TimeAxisLabelColor;
                }
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumTimeAxisValues"]/*' />
        public int NumTimeAxisValues
        {
            get { return m_timeAxisValues; }
            set
            {
                // Clamped to at least 2 and at most m_nDemoModeMaxTimeInMinutes, so a value of 1
                // becomes 2; the grid interval is then recomputed before the labels are rebuilt.
                m_timeAxisValues = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
                SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumTimeAxisGridPerValue"]/*' />
        public int NumTimeAxisGridPerValue
        {
            get { return m_timeAxisGridLinesPerValue; }
            set
            {
                // Clamped to the range 1 to 20, so 0 becomes 1 and 25 becomes 20.
                m_timeAxisGridLinesPerValue = Math.Min(20, Math.Max(1, value));
                SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumValueAxisValues"]/*' />
        public int NumValueAxisValues
        {
            get { return m_valueAxisValues; }
            set
            {
                // Clamped to the range 2 to 20; a single call to SetValueAxisGridAndLabels
                // rebuilds both the grid and the labels.
                m_valueAxisValues = Math.Min(20, Math.Max(2, value));
                SetValueAxisGridAndLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumValueAxisGridPerValue"]/*' />
        public int NumValueAxisGridPerValue
        {
            get { return m_valueAxisGridLinesPerValue; }
            set
            {
                // Clamped to the range 1 to 20, so 0 becomes 1 and 30 becomes 20.
                m_valueAxisGridLinesPerValue = Math.Min(20, Math.Max(1, value));
                SetValueAxisGridAndLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.EndTime"]/*' />
        public DateTime EndTime
        {
            get { return m_endTime; }
            set
            {
                // The equality check only skips a redundant store; setting EndTime here triggers
                // no redraw and does not set Dirty.
                if (value != m_endTime)
                {
                    m_endTime = value;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.StartTime"]/*' />
        public DateTime StartTime
        {
            // StartTime is always derived from the end time; for example, EndTime 10:00 with a
            // one-hour TimeSpan gives 09:00, so moving the start means changing EndTime or
            // TimeSpan.
            get { return EndTime.Subtract(TimeSpan); }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeSpan"]/*' />
        public TimeSpan TimeSpan
        {
            // A plain field with no side effects; StartTime and the TimeRangePicker setter read
            // it.
            get { return m_timeSpan; }
            set { m_timeSpan = value; }
        }

        /// <summary>
        /// The duration choice that the TimeRangePicker setter passes to the picker and uses to
        /// decide between the custom and standard time setters.
        /// </summary>
        internal aaTimeRangeEnumeration Duration
        {
            get { return m_duration; }
            set
            {
                if (value != m_duration)
                {
                    m_duration = value;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeRangePicker"]/*' />
        public aaTimeRangePicker TimeRangePicker
        {
            get
            {
                // The picker is created lazily, and the assignment goes through the setter so that
                // the new picker gets its handlers, date mode and current times.
                if (null == m_timeRangePicker)
                {
                    TimeRangePicker = new aaTimeRangePicker();
                }
                return m_timeRangePicker;
            }
            // The setter demands the named "Execution" permission set and asserts unrestricted UI
            // permission for its body.
            [PermissionSetAttribute(SecurityAction.Demand, Name = "Execution"),
             UIPermissionAttribute(SecurityAction.Assert, Unrestricted = true)]
            set
            {
                // The old picker's handlers are removed first so that it stops calling into this
                // control; it is disposed only if it has no Parent, because a parented control is
                // disposed by its container.
                if (null != m_timeRangePicker)
                {
                    m_timeRangePicker.OnDateRangeChanged -= OnDateRangeChanged;
                    m_timeRangePicker.EnteredTimeRangePicker -= timeRangePicker_Entered;
                    m_timeRangePicker.LeftTimeRangePicker -= timeRangePicker_Left;
                    m_timeRangePicker.ResetUpdateToCurrentTimeButtonState -= ResetUpdateToCurrentTimeButtonState;
                    m_timeRangePicker.SetUpdateToCurrentTimeButtonState -= SetUpdateToCurrentTimeButtonState;
                    if (null == m_timeRangePicker.Parent)
                    {
                        m_timeRangePicker.Dispose();
                    }
                }

                // Null is accepted: the old picker is detached and nothing new is attached.
                m_timeRangePicker = value;

                if (null != m_timeRangePicker)
                {
                    // These five subscriptions mirror the five removals above; a handler added
                    // here must also be removed there, or a replaced picker keeps calling this
                    // control.
                    m_timeRangePicker.OnDateRangeChanged += OnDateRangeChanged;
                    m_timeRangePicker.EnteredTimeRangePicker += timeRangePicker_Entered;
                    m_timeRangePicker.LeftTimeRangePicker += timeRangePicker_Left;
                    m_timeRangePicker.ResetUpdateToCurrentTimeButtonState += ResetUpdateToCurrentTimeButtonState;
                    m_timeRangePicker.SetUpdateToCurrentTimeButtonState += SetUpdateToCurrentTimeButtonState;

                    // The new picker is brought into line with the control's date mode, offset and
                    // time range, in that order.
                    if (IsAbsoluteDateMode) m_timeRangePicker.SetAbsoluteDateMode();
                    SetTimeRangePickerOffset();

                    // A custom duration while the update-to-current-time button state is 1 goes
                    // through the custom-duration setter; every other case uses the standard
                    // setter. Both receive EndTime - TimeSpan as the start.
                    if (aaTimeRangeEnumeration.Custom == Duration && 1 == UpdateToCurrentTimeButtonState)
                    {
                        // By this point m_timeRangePicker is non-null, so the getter returns it
                        // without creating another picker.
                        TimeRangePicker.SetStartAndEndTimeUTCForCustomDuration(
                        EndTime - TimeSpan, EndTime, Duration);
                    }
                    else
                    {
                        TimeRangePicker.SetStartAndEndTimesUTC(EndTime - TimeSpan, EndTime, Duration);
                    }

                    // The time zone from Options is applied only for non-custom durations.
                    if (aaTimeRangeEnumeration.Custom != Duration)
                    {
                        TimeRangePicker.TimeZone = Options.TimeZone;
                    }

                    // Relative mode is applied last, using the stored reference time and relative
                    // duration; the third argument is false here, whereas the DateMode setter
                    // passes true.
                    if (IsRelativeDateMode)
                    {
                        TimeRangePicker.SetRelativeDateMode(m_referenceTimeUTC, m_relativeDuration, false);
                    }
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.DateMode"]/*' />
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public aaDateModeEnumeration DateMode
        {
            get { return m_dateMode; }
            set
            {
                // All of the work runs only when the mode actually changes, so setting the same
                // mode again does nothing.
                if (DateMode != value)
                {
                    m_dateMode = value;
                    // The picker is switched only when its mode differs; reading TimeRangePicker
                    // here may create the picker lazily.
                    if (DateMode != TimeRangePicker.DateMode)
                    {
                        if (IsRelativeDateMode)
                        {
                            // In relative mode the picker first gets the current StartTime to
                            // EndTime range as a Custom duration without firing events, and then
                            // it is anchored in relative mode at StartTime.
                            TimeRangePicker.SetStartAndEndTimesUTCWithoutFiringEvents(
                                StartTime, EndTime, aaTimeRangeEnumeration.Custom);
                            TimeRangePicker.SetRelativeDateMode(StartTime, aaTimeRangeEnumeration.Custom, true);
                        }
                        else
                            TimeRangePicker.SetAbsoluteDateMode();
                    }
                    // The reference time is copied back from the picker after the switch in both
                    // modes, so the control and the picker agree.
                    m_referenceTimeUTC = TimeRangePicker.ReferenceTimeUTC;
                    // Labels, trace colouring and the item list are all refreshed because each one
                    // depends on the date mode.
                    SetTimeAxisLabels();
                    UpdateTraceColoring();
                    trendItemsList.UpdateItems();
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.IsAbsoluteDateMode"]/*' />
        public bool IsAbsoluteDateMode
        {
            get { return (aaDateModeEnumeration.AbsoluteDate == DateMode); }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.IsRelativeDateMode"]/*' />
        public bool IsRelativeDateMode
        {
            get { return (aaDateModeEnumeration.RelativeDate == DateMode); }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ShowTimeAxisCursors"]/*' />
        public bool ShowTimeAxisCursors
        {
            // The first cursor's visibility stands for both, because the setter always sets the
            // two cursors together.
            get { return (m_timeAxisCursor1.Visible); }
            set
            {
                // The layout work runs only on a change; the chained assignment then shows or
                // hides both time cursors.
                if (value != ShowTimeAxisCursors)
                {
                    m_timeAxisCursor1.Visible = m_timeAxisCursor2.Visible = value;
                    SetTimeAxisLabels();
                    CalculateChartDrawingArea();

                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ShowTimeAxisCursorDifference"]/*' />
        public bool ShowTimeAxisCursorDifference
        {
            get { return m_showTimeAxisCursorDifference; }
            set
            {
                // Only the labels are rebuilt; this setter does not set Dirty.
                if (value != m_showTimeAxisCursorDifference)
                {
                    m_showTimeAxisCursorDifference = value;
                    SetTimeAxisLabels();
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ShowValueAxisCursors"]/*' />
        public bool ShowValueAxisCursors
        {
            get
            {
                return (m_valueAxisCursor1.Visible);
            }
            set
            {

                // There is no change check here, so setting the same value again still reruns the
                // label and drawing-area layout.
                m_valueAxisCursor1.Visible = m_valueAxisCursor2.Visible = value;
                SetValueAxisGridAndLabels();
                CalculateChartDrawingArea();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisCursor1"]/*' />
        public ITrendCursor TimeAxisCursor1
        {
            // The cursors are exposed through ITrendCursor; their pens are set through the
            // separate pen properties.
            get { return m_timeAxisCursor1; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisCursor2"]/*' />
        public ITrendCursor TimeAxisCursor2
        {
            get { return m_timeAxisCursor2; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisCursor1Pen"]/*' />
        public aaPenProperties TimeAxisCursor1Pen
        {
            get { return m_timeAxisCursor1.Pen; }
            set
            {
                // A null pen is ignored and the previous pen stays; a real change sets
                // InvalidateDisplay to request a repaint and marks the control Dirty.
                if (value != null)
                {
                    m_timeAxisCursor1.Pen = value;
                    InvalidateDisplay = true;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ValueAxisCursor1"]/*' />
        public ITrendCursor ValueAxisCursor1
        {
            get { return m_valueAxisCursor1; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ValueAxisCursor2"]/*' />
        public ITrendCursor ValueAxisCursor2
        {
            get { return m_valueAxisCursor2; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisCursor2Pen"]/*' />
        public aaPenProperties TimeAxisCursor2Pen
        {
            get { return m_timeAxisCursor2.Pen; }
            set
            {
                if (value != null)
                {
                    // The same null-guarded pattern as the first time cursor pen.
                    m_timeAxisCursor2.Pen = value;
                    InvalidateDisplay = true;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ValueAxisCursor1Pen"]/*' />
        public aaPenProperties ValueAxisCursor1Pen
        {
            get { return m_valueAxisCursor1.Pen; }
            set
            {
                if (value != null)
                {
                    // Value-axis cursor pens follow the same rule: null is ignored, and otherwise
                    // the display is invalidated and Dirty is set.
                    m_valueAxisCursor1.Pen = value;
                    InvalidateDisplay = true;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ValueAxisCursor2Pen"]/*' />
        public aaPenProperties ValueAxisCursor2Pen
        {
            get { return m_valueAxisCursor2.Pen; }
            set
            {
                if (value != null)
                {
                    m_valueAxisCursor2.Pen = value;
                    InvalidateDisplay = true;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ShowValuesAtCursors"]/*' />
        public bool ShowValuesAtCursors
        {
            // Derived from ValueAxisLabel: true maps to ValuesAtCursor and false maps to NoScale,
            // so turning it off while ValueAxisLabel is MultipleScales also changes the label to
            // NoScale.
            get { return (aaValueAxisLabelEnumeration.ValuesAtCursor == ValueAxisLabel); }
            set { ValueAxisLabel = (value) ? aaValueAxisLabelEnumeration.ValuesAtCursor : aaValueAxisLabelEnumeration.NoScale; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ValueAxisLabel"]/*' />
        public aaValueAxisLabelEnumeration ValueAxisLabel
        {
            get { return m_valueAxisLabel; }
            set
            {
                m_valueAxisLabel = value;

                // NoScale only recomputes the drawing area; every other label mode first calls
                // SetLabelState(true) and then recomputes it.
                if (aaValueAxisLabelEnumeration.NoScale == m_valueAxisLabel)
                {
                    CalculateChartDrawingArea();
                }
                else
                {
                    SetLabelState(true);
                    CalculateChartDrawingArea();
                }

                // Get the time axis label colors in sync
                SetTimeAxisLabels();
                // The time axis labels are rebuilt before the value axis grid and labels, which
                // keeps the label colours of the two axes in step.
                SetValueAxisGridAndLabels();

                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.LimitsVisible"]/*' />
        public bool LimitsVisible
        {
            get { return m_bShowLimits; }
            set
            {
                // Showing or hiding limits affects trace colouring as well as the labels, so all
                // three are refreshed.
                m_bShowLimits = value;
                UpdateTraceColoring();
                // Get the time axis label colors in sync
                SetTimeAxisLabels();
                SetValueAxisGridAndLabels();

                Dirty = true;
            }
        }

        internal aaTrendLimit HiHiLimit
        {
            get { return m_hihiLimit; }
            set
            {
                // Each limit setter replaces the limit object as a whole and recolours the traces;
                // HiHi, Hi, Lo and LoLo all follow the same pattern.
                m_hihiLimit = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        internal aaTrendLimit HiLimit
        {
            get { return m_hiLimit; }
            set
            {
                m_hiLimit = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        internal aaTrendLimit LoLimit
        {
            get { return m_loLimit; }
            set
            {
                m_loLimit = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        internal aaTrendLimit LoLoLimit
        {
            get { return m_loloLimit; }
            set
            {
                m_loloLimit = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.MovingAverageMode"]/*' />
        /// <summary>
        /// Enable MovingAverageMode. This will cause the trend client to request
        /// a Moving Average of the displayed trend. 
        /// </summary> 
        /// <returns>
        /// Status of MovingAverage enablement.
        /// </returns> 
        public bool MovingAverageMode
        {
            // MovingAverage is not available in this release
            get 
            { 
                // The getter returns false whatever is assigned, because the setter discards its
                // value.
                return false; 
            }
            set
            { 
                // MovingAverage is not available in this release
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.MovingAverageSamples"]/*' />
        public int MovingAverageSamples
        {
            // MovingAverage is not available in this release
            get
            {
                // The getter returns 0 whatever is assigned.
                return 0;
            }
            set
            { 
                // MovingAverage is not available in this release
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.SummaryDataMode"]/*' />
        /// <summary>
        /// Enable SummaryDataMode. This will cause the trend client to request
        /// Summary data to display the trend. 
        /// </summary> 
        /// <returns>
        /// Status of SummaryDataMode enablement.
        /// </returns> 
        public bool SummaryDataMode
        {
            // SummaryDataMode is not available in this release
            get 
            { 
                // The getter returns false whatever is assigned.
                return false; 
            }
            set
            { 
                // SummaryDataMode is not available in this release
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PanPercentage"]/*' />
        public int PanPercentage
        {
            get
            {
                return m_panPercentage;
            }
            set
            {
                // Clamped to the range 1 to 100, so 0 becomes 1 and 150 becomes 100.
                m_panPercentage = Math.Max(1, Math.Min(100, value));
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TimeAxisZoomOutPercentage"]/*' />
        public int TimeAxisZoomOutPercentage
        {
            get
            {
                return m_timeAxisZoomOutPercentage;
            }
            set
            {
                // Clamped to the range 1 to 100, the same as PanPercentage.
                m_timeAxisZoomOutPercentage = Math.Max(1, Math.Min(100, value));
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.RetrieveAnnotations"]/*' />
        public bool RetrieveAnnotations
        {
            get { return m_bRetrieveAnnotations; }
            set
            {
                // Only the flag is stored and Dirty is set; no retrieval is started here.
                m_bRetrieveAnnotations = value;
                Dirty = true;
            }
        }

        internal bool ShowAnnotationsForTagsOnTrendOnly
        {
            get { return m_bShowAnnotationsForTagsOnTrendOnly; }
            set
            {
                // ShowAnnotationsForAllTags is built on this same field.
                m_bShowAnnotationsForTagsOnTrendOnly = value;
                Dirty = true;
            }
        }
        internal bool ShowAnnotationsForAllTags
        {
            // This is the inverse of the trend-only flag and shares its field, so setting either
            // property changes the other.
            get { return !ShowAnnotationsForTagsOnTrendOnly; }
            set
            {
                ShowAnnotationsForTagsOnTrendOnly = !value;
                Dirty = true;
            }
        }
        internal bool ShowAnnotationsForAllUsers
        {
            get { return m_bShowAnnotationsForAllUsers; }
            set
            {
                // A plain flag, independent of the tag-scope flags above.
                m_bShowAnnotationsForAllUsers = value;
                Dirty = true;
            }
        }
        public bool PublicAnnotationsVisible
        {
            get { return m_bShowPublicAnnotations; }
            set
            {
                // A plain flag; setting it only marks the control Dirty.
                m_bShowPublicAnnotations = value;
                Dirty = true;
            }
        }

        internal aaTrendAnnotationsList AnnotationsList
        {
            // Returns whichever list the ChartType setter chose: the scatter list in scatter mode,
            // and the trend list otherwise.
            get { return m_annotationsList; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.Enable3D"]/*' />
        public bool Enable3D
        {
            get { return m_bEnable3D; }
            set
            {
                // The stored flag and the 3D area both become value && Is3DEnabled; when
                // Is3DEnabled is false, a request for true stores false, so each repeated true
                // request runs this branch again.
                if (m_bEnable3D != value)
                {
                    (GetDefaultChartArea() as ChartArea3D).Area3DStyle.Enable3D = m_bEnable3D = (value && Is3DEnabled);
                    Dirty = true;
                    CalculateChartDrawingArea();
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PointDepth3D"]/*' />
        public int PointDepth3D
        {
            get { return m_pointDepth3D; }
            set
            {
                // Clamped to at least 1 and at most TOGGLE_CHART_TYPE_MS, then written as the
                // "PixelPointDepth" custom attribute on each series currently in the chart.
                m_pointDepth3D = Math.Min(TOGGLE_CHART_TYPE_MS, Math.Max(1, value));
                foreach (Series series in chartImplementation.Series)
                {
                    series["PixelPointDepth"] = m_pointDepth3D.ToString();
                }

                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PointGapDepth3D"]/*' />
        public int PointGapDepth3D
        {
            get { return m_pointGapDepth3D; }
            set
            {
                // Uses the same clamping as the point depth and sets "PixelPointGapDepth" on each
                // existing series.
                m_pointGapDepth3D = Math.Min(TOGGLE_CHART_TYPE_MS, Math.Max(1, value));
                foreach (Series series in chartImplementation.Series)
                {
                    series["PixelPointGapDepth"] = m_pointGapDepth3D.ToString();
                }

                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.Elevation3D"]/*' />
        public int Elevation3D
        {
            get { return m_elevationAngle3D; }
            // The clamped value is stored and applied in one chained assignment; for example 120
            // becomes 90 and -100 becomes -90.
            set
            {
                (GetDefaultChartArea() as ChartArea3D).Area3DStyle.XAngle = m_elevationAngle3D =
                Math.Min(90, Math.Max(-90, value));

                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.Rotation3D"]/*' />
        public int Rotation3D
        {
            get { return m_rotationAngle3D; }
            // The rotation is clamped to the range -180 to 180 before it is stored and applied.
            set
            {
                (GetDefaultChartArea() as ChartArea3D).Area3DStyle.YAngle = m_rotationAngle3D =
                Math.Min(180, Math.Max(-180, value));
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.Perspective3D"]/*' />
        public int Perspective3D
        {
            get { return m_perspective3D; }
            // The perspective is clamped to the range 0 to 100 before it is stored and applied.
            set
            {
                (GetDefaultChartArea() as ChartArea3D).Area3DStyle.Perspective = m_perspective3D =
                Math.Min(100, Math.Max(0, value));
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.RightAngledAxes3D"]/*' />
        public bool RightAngledAxes3D
        {
            get { return m_bRightAngledAxes3D; }
            // Stored and applied unchanged, since any bool is valid.
            set
            {
                (GetDefaultChartArea() as ChartArea3D).Area3DStyle.RightAngleAxes =
                    m_bRightAngledAxes3D = value;
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PrintTitle"]/*' />
        public string PrintTitle
        {
            get
            {
                // An empty title falls back to the file name without its extension; for example, a
                // FileName of Trends\Boiler.trend gives Boiler.
                if (m_printTitle.Length > 0)
                {
                    return m_printTitle;
                }
                else
                {
                    return Path.GetFileNameWithoutExtension(FileName);
                }
            }
            set
            {
                // The value is compared with the getter's result, so assigning the fallback name
                // while no explicit title is set counts as no change and m_printTitle stays empty.
                if (value != PrintTitle)
                {
                    m_printTitle = value;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TrendFont"]/*' />
        public Font TrendFont
        {
            get
            {
                // Falls back to the control's DefaultFont on first read; this caching does not
                // mark the control Dirty.
                if (m_trendFont == null)
                {
                    m_trendFont = DefaultFont;
                }
                return m_trendFont;
            }
            set
            {
                m_trendFont = value;
                // ApplyFont receives the value exactly as it was assigned.
                ApplyFont(value);
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TrendFontSize"]/*' />
        public float TrendFontSize
        {
            get
            {
                // A size of zero or less counts as unset and is replaced by DefaultFont.Size when
                // read.
                if (m_trendFontSize <= 0)
                {
                    m_trendFontSize = DefaultFont.Size;
                }
                return m_trendFontSize;
            }
            set
            {
                // The value is stored as given, even 0 or a negative number; the getter's fallback
                // deals with those cases later.
                m_trendFontSize = value;
                ApplyFontSize();
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PrintTitleVisible"]/*' />
        public bool PrintTitleVisible
        {
            get { return m_bShowPrintTitle; }
            set
            {
                if (value != PrintTitleVisible)
                {
                    // Changes only when the value differs, and then marks Dirty.
                    m_bShowPrintTitle = value;
                    Dirty = true;
                }
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PrintTrendItemsList"]/*' />
        public bool PrintTrendItemsList
        {
            get { return m_bPrintTrendItemsList; }
            set
            {
                if (value != PrintTrendItemsList)
                {
                    m_bPrintTrendItemsList = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// PrintDocument object that handles printing the trend.
        /// </summary>
        public PrintDocument PrintDocument
        {
            get
            {
                // DocumentName is refreshed from FileName every time the document is fetched, so a
                // renamed trend prints under its new name.
                printDocument.DocumentName = FileName;
                return printDocument;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PrintShowActiveTag"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PrintShowActiveTag
        {
            // Hidden from designer serialization and has no side effects.
            get { return m_bPrintShowActiveTag; }
            set { m_bPrintShowActiveTag = value; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.PrintShowMarkers"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PrintShowMarkers
        {
            get { return m_bPrintShowMarkers; }
            set { m_bPrintShowMarkers = value; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.SuppressErrors"]/*' />
        public bool SuppressErrors
        {
            get { return m_bSuppressErrors; }
            // ShowErrorMessage checks this flag before it shows a dialog.
            set { m_bSuppressErrors = value; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.LastErrorMessage"]/*' />
        public string LastErrorMessage
        {
            get { return m_lastErrorMessage; }
        }

        private void ShowErrorMessage(string message)
        {
            // The message is recorded before the suppression check, so LastErrorMessage is
            // available even when no dialog is shown.
            m_lastErrorMessage = message;

            if (!SuppressErrors)
            {
                ElleLix.HistClient.Util.aaUtilities.ShowErrorMessage(this, message, (string)null);
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.DataPointLabelType"]/*' />
        public aaDataPointLabelingType DataPointLabelType
        {
            get
            {
                return m_dataPointLabelType;
            }
            set
            {
                // The label settings rebuild the ornamental series after storing, so the change
                // shows without a full data refresh.
                m_dataPointLabelType = value;
                RebuildOrnamentalSeries();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumDataPointLabels"]/*' />
        public int NumDataPointLabels
        {
            get { return m_numDataPointLabels; }
            set
            {
                // Clamped to at least 2 and at most m_nDemoModeMaxTimeInMinutes.
                m_numDataPointLabels = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
                RebuildOrnamentalSeries();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumMarkerSizes"]/*' />
        public int NumMarkerSizes
        {
            get { return m_numMarkerSizes; }
            set
            {
                // Clamped to the range 1 to 5 before the ornamental series is rebuilt.
                m_numMarkerSizes = Math.Min(5, Math.Max(1, value));
                RebuildOrnamentalSeries();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TraceGradientType"]/*' />
        public aaTraceGradientType TraceGradientType
        {
            get { return m_traceGradientType; }
            set
            {
                // The gradient settings only recolour the traces; they do not reload data.
                m_traceGradientType = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TraceGradientStartingPercentage"]/*' />
        public int TraceGradientStartingPercentage
        {
            get { return m_traceGradientStartingPercentage; }
            set
            {
                // The start and end are each clamped to the range 0 to 100 on their own, so the
                // start can be greater than the end.
                m_traceGradientStartingPercentage = Math.Min(100, Math.Max(0, value));
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TraceGradientEndingPercentage"]/*' />
        public int TraceGradientEndingPercentage
        {
            get { return m_traceGradientEndingPercentage; }
            set
            {
                m_traceGradientEndingPercentage = Math.Min(100, Math.Max(0, value));
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.AlwaysUseFullForXYScatterPlots"]/*' />
        public bool AlwaysUseFullForXYScatterPlots
        {
            get { return m_alwaysUseFullForXYScatterPlots; }
            set
            {
                // UpdateTrend(true) runs at once, so the next retrieval uses the new choice.
                m_alwaysUseFullForXYScatterPlots = value;
                UpdateTrend(true);
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumXValueAxisLabels"]/*' />
        public int NumXValueAxisLabels
        {
            get { return m_numXValueAxisLabels; }
            set
            {
                // Clamped to at least 2 and at most m_nDemoModeMaxTimeInMinutes, then the grid
                // interval is recomputed and the labels are rebuilt.
                m_numXValueAxisLabels = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
                SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.NumXValueAxisGridLinesPerLabel"]/*' />
        public int NumXValueAxisGridLinesPerLabel
        {
            get { return m_numXValueAxisGridLinesPerLabel; }
            set
            {
                // Clamped to the range 1 to 20, the same as the other grid-per-label settings.
                m_numXValueAxisGridLinesPerLabel = Math.Min(20, Math.Max(1, value));
                SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.XAxisOutOfRangeLow"]/*' />
        public bool XAxisOutOfRangeLow
        {
            // These out-of-range values are read-only here and are set elsewhere in the class.
            get { return m_bXAxisOutOfRangeLow; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.XAxisOutOfRangeHigh"]/*' />
        public bool XAxisOutOfRangeHigh
        {
            get { return m_bXAxisOutOfRangeHigh; }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.XAxisOutOfRangeColor"]/*' />
        public Color XAxisOutOfRangeColor
        {
            get { return m_xAxisOutOfRangeColor; }
        }

        internal Series OrnamentalSeries
        {
            get
            {
                // Keeps the ornamental series as the last series: if it is already last it is
                // returned; otherwise it is removed and added again at the end. For example, [A,
                // O, B] becomes [A, B, O], and an empty collection simply gets O added.
                int nLastSeries = chartImplementation.Series.Count - 1;
                if (nLastSeries >= 0)
                {
                    if (m_ornamentalSeries == chartImplementation.Series[nLastSeries])
                    {
                        return m_ornamentalSeries;
                    }
                    else
                    {
                        chartImplementation.Series.Remove(m_ornamentalSeries);
                    }
                }

                chartImplementation.Series.Add(m_ornamentalSeries);
                return m_ornamentalSeries;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TargetRegionExcursionType"]/*' />
        public aaTargetRegionExcursionType TargetRegionExcursionType
        {
            get { return m_targetRegionExcursionType; }
            set
            {
                // The excursion type affects the trace colours, so they are recomputed.
                m_targetRegionExcursionType = value;
                UpdateTraceColoring();
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TargetRegionOpacity"]/*' />
        public int TargetRegionOpacity
        {
            get { return m_targetRegionOpacity; }
            set
            {
                // Clamped to the range 0 to 100; only a repaint is requested, not a recolour.
                m_targetRegionOpacity = Math.Min(100, Math.Max(0, value));
                InvalidateDisplay = true;
                Dirty = true;
            }
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.TargetRegionExcursionColor"]/*' />
        public Color TargetRegionExcursionColor
        {
            get { return m_targetRegionExcursionColor; }
            set
            {
                // The colour is stored and Dirty is set; nothing is redrawn here.
                m_targetRegionExcursionColor = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Public property to retrieve the number of ChartControl-specific Analog Retrieval Styles
        /// </summary>
        /// <returns>
        /// integer number of ChartControl-specific Analog Retrieval Styles
        /// </returns>
        public int NumOptionsStyles
        {
            get
            {
                // Asks for the system style list twice, once under the full culture name such as
                // "de-DE" and once under the neutral language "de", and returns the longer count;
                // any exception is logged and the count becomes 1.
                int count = 0;
                try
                {
                    // The version is fixed at 9 here, whereas the item-level methods below drop to
                    // 8 for older servers.
                    int version = 9;
                    aaStringObjectPair[] sysStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.Name, 
                        version, 
                        false);
                    aaStringObjectPair[] neutralSysStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, 
                        version, 
                        false);
                    count = neutralSysStyles.Length;
                    if (sysStyles.Length > count)
                    {
                        count = sysStyles.Length;
                    }
                }
                catch (Exception exc)
                {
                    ElleLix.Diagnostics.Logger.LogError(exc.ToString());
                    count = 1;
                }
                return count;
            }
        }
        /// <summary>
        /// Public function to retrieve the ChartControl-specific Analog Retrieval Style description at
        /// the selected index
        /// </summary>
        /// <returns>
        /// string of description at index
        /// </returns>
        public string GetOptionsStyle(int index)
        {
            int count = 0;
            // The localized custom-style name is what the method returns if anything in the try
            // block throws.
            string custom = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
            string styleDescription = "";

            try
            {
                int version = 9;
                aaStringObjectPair[] sysStyles = aaRetrievalStyles.ServeStyleList(
                    System.Globalization.CultureInfo.CurrentCulture.Name, 
                    version,
                    false);
                aaStringObjectPair[] neutralSysStyles = aaRetrievalStyles.ServeStyleList(
                    System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                    version,
                    false);
                // The culture-specific list is used when it is at least as long as the neutral
                // list; the method then returns the DisplayString at index, and an index outside
                // the chosen list throws into the catch, which returns the custom name.
                count = neutralSysStyles.Length;
                if (sysStyles.Length >= count)
                {
                    count = sysStyles.Length;
                    if (count == 0)
                    {
                        styleDescription = custom;
                    }
                    if (index >= count)
                    {
                        styleDescription = "";
                    }
                    styleDescription = sysStyles[index].DisplayString;
                }
                else
                {
                    if (count == 0)
                    {
                        styleDescription = custom;
                    }
                    if (index >= count)
                    {
                        styleDescription = "";
                    }
                    styleDescription = neutralSysStyles[index].DisplayString;
                }
            }
            catch (Exception exc)
            {
                ElleLix.Diagnostics.Logger.LogError(exc.ToString());
                styleDescription = custom;
            }
            return styleDescription;
        }
        /// <summary>
        /// Public property to return the number of Analog styles for a
        /// selected trend Tag status
        /// </summary>
        /// <returns>
        /// integer number number of Analog Retrieval Styles
        /// </returns>
        public int NumItemStyles(ITrendItemImpl trendItem)
        {
            // A null item counts as 1 style, and a failed lookup also falls back to 1.
            int count = 0;

            if (trendItem == null)
            {
                count = 1;
            }
            else
            {
                try
                {
                    // "active mode" retrieval styles do not work on old servers
                    int version = 9;
                    // Servers older than version 9 are asked for version 8 lists.
                    if (!trendItem.Tag.Server.IsVersion9OrHigher)
                    {
                        version = 8;
                    }
                    // This shared static field is set before both ServeStyleList calls so that
                    // they build lists for this item; the as-cast gives null for items that are
                    // not aaTrendItem.
                    aaRetrievalStyles.retrievalTrendItem = trendItem as aaTrendItem;
                    aaStringObjectPair[] tagStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.Name, version, true);
                    aaStringObjectPair[] neutralTagStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, version, true);
                    // As with the system styles, the longer of the culture-specific and neutral
                    // lists gives the count.
                    count = neutralTagStyles.Length;
                    if (tagStyles.Length > count)
                    {
                        count = tagStyles.Length;
                    }
                }
                catch (Exception exc)
                {
                    ElleLix.Diagnostics.Logger.LogError(exc.ToString());
                    count = 1;
                }
            }
            return count;
        }
        /// <summary>
        /// Public function to retrieve the Analog tag status description at the selected index
        /// </summary>
        /// <returns>
        /// string of description at index
        /// </returns>
        public string GetItemStyle(ITrendItemImpl trendItem, int index)
        {
            string styleDescription = "";
            string custom = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
            if (trendItem == null)
            {
                // With no item there is no list to consult, so the custom name is returned.
                styleDescription = custom;
            }
            else
            {
                try
                {
                    int count = 0;
                    // "active mode" retrieval styles do not work on old servers
                    int version = 9;
                    if (!trendItem.Tag.Server.IsVersion9OrHigher)
                    {
                        version = 8;
                    }
                    // The static item is set again here so that the lists match this item even if
                    // another call changed the field in between.
                    aaRetrievalStyles.retrievalTrendItem = trendItem as aaTrendItem;
                    aaStringObjectPair[] tagStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.Name, version, true);
                    aaStringObjectPair[] neutralTagStyles = aaRetrievalStyles.ServeStyleList(
                        System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, version, true);
                    count = neutralTagStyles.Length;
                    // Uses the same list choice as GetOptionsStyle; an out-of-range index throws
                    // and returns the custom name through the catch.
                    if (tagStyles.Length >= count)
                    {
                        count = tagStyles.Length;
                        if (count == 0)
                        {
                            styleDescription = custom;
                        }
                        if (index >= count)
                        {
                            styleDescription = "";
                        }
                        styleDescription = tagStyles[index].DisplayString;
                    }
                    else
                    {
                        if (count == 0)
                        {
                            styleDescription = custom;
                        }
                        if (index >= count)
                        {
                            styleDescription = "";
                        }
                        styleDescription = neutralTagStyles[index].DisplayString;
                    }
                }
                catch (Exception exc)
                {
                    ElleLix.Diagnostics.Logger.LogError(exc.ToString());
                    styleDescription = custom;
                }
            }
            return styleDescription;
        }

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.UpdateToCurrentTimeButtonState"]/*' />
        public int UpdateToCurrentTimeButtonState
        {
            // A plain int; the TimeRangePicker setter treats the value 1 together with a Custom
            // duration as a special case.
            get { return m_UpdateToCurrentTimeButtonState; }
            set { m_UpdateToCurrentTimeButtonState = value; }
        }
        #region Events
        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendItemAdded"]/*' />
        public event TrendItemDelegate OnTrendItemAdded;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendItemRemoved"]/*' />
        public event TrendItemDelegate OnTrendItemRemoved;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendItemSelected"]/*' />
        public event TrendItemDelegate OnTrendItemSelected;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendDatesChanged"]/*' />
        public event TrendDatesChangedDelegate OnTrendDatesChanged;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendStateChanged"]/*' />
        public event TrendStateChangedDelegate OnTrendStateChanged;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnRefreshData"]/*' />
        public event TrendDataRefreshed OnRefreshData;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendItemDisplayCharacteristicsChanged"]/*' />
        public event TrendItemDelegate OnTrendItemDisplayCharacteristicsChanged;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnTrendModeChanged"]/*' />
        public event TrendModeChangedDelegate OnTrendModeChanged;

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnChartTypeChanged"]/*' />
        internal event ChartTypeChangedDelegate OnChartTypeChanged;

        /// <summary>
        /// A parameterless delegate, raised at the end of the ChartType setter.
        /// </summary>
        internal delegate void ChartTypeChangedDelegate();

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnPenSelectionChanged"]/*' />
        public event PenSelectionChangedDelegate OnPenSelectionChanged;

        /// <summary>
        /// Parameterless; FirePenSelectionChangedEvent raises it.
        /// </summary>
        public delegate void PenSelectionChangedDelegate();

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.OnPenDisplayChanged"]/*' />
        public event PenDisplayChangedDelegate OnPenDisplayChanged;

        /// <summary>
        /// Parameterless, like the other change notifications in this block.
        /// </summary>
        public delegate void PenDisplayChangedDelegate();

        /// <include file='doc\aaChartControl.uex' path='docs/doc[@for="aaChartControl.ItemPropertiesChanged"]/*' />
        internal event ItemPropertiesChangedDelegate ItemPropertiesChanged;

        /// <summary>
        /// Parameterless, used by the internal ItemPropertiesChanged event.
        /// </summary>
        internal delegate void ItemPropertiesChangedDelegate();

        #endregion Events

        #region Fire Events

        /// <summary>
        /// Each helper checks for subscribers and then invokes the event with no arguments.
        /// </summary>
        private void FireDatesChangedEvent()
        {
            if (null != OnTrendDatesChanged)
            {
                OnTrendDatesChanged();
            }
        }

        /// <summary>
        /// Raised with no arguments, so listeners must read any data they need back from the
        /// control.
        /// </summary>
        private void FireRefreshDataEvent()
        {
            if (null != OnRefreshData)
            {
                OnRefreshData();
            }
        }

        /// <summary>
        /// Internal so that other classes in the assembly can report state changes through this
        /// control.
        /// </summary>
        internal void FireStateChangedEvent()
        {
            if (null != OnTrendStateChanged)
            {
                OnTrendStateChanged();
            }
        }

        /// <summary>
        /// Internal for the same reason: other classes in the assembly can raise the pen-selection
        /// notification.
        /// </summary>
        internal void FirePenSelectionChangedEvent()
        {
            if (null != OnPenSelectionChanged)
            {
                OnPenSelectionChanged();
            }
        }
        #endregion Fire Events
    }
    #endregion
}
