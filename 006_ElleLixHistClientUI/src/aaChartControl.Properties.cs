/*
 * Exposes the chart control's appearance and behaviour settings as properties. Most setters clamp
 * or check the incoming value, write it to chartImplementation, its default chart area or its
 * axes, and then set Dirty to mark the trend as changed. Setters that change layout or labels call
 * shared helpers such as SetTimeAxisLabels, SetValueAxisGridAndLabels, CalculateChartDrawingArea,
 * UpdateTraceColoring and RebuildOrnamentalSeries, so calling order matters when several
 * properties change together. The visible time window is stored as EndTime plus TimeSpan, and
 * StartTime is derived from them. That window is mirrored into a lazily created aaTimeRangePicker,
 * whose event handlers are unhooked and rehooked whenever the picker is replaced. The live mode,
 * chart type and date mode setters coordinate the refresh timer, trend items, annotation lists and
 * the picker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
   public partial class aaChartControl : System.Windows.Forms.UserControl, ElleLix.HistClient.Util.ISupportsEdit, ElleLix.HistClient.Util.IUndoRedo, ElleLix.HistClient.UI.IChartControl, ElleLix.HistClient.UI.IWatermarkControl
   {
      /// <summary>
      /// Turns live refresh on or off. The timer follows the new value on every set, and so does
      /// AnnunciateReplayMode. The picker reset and FireDatesChangedEvent run only when the mode
      /// actually changes, so setting the current value again leaves the time range alone.
      /// </summary>
      public bool LiveMode {
         get {
            return m_bLiveMode;
         }
         set {
            // This runs while m_bLiveMode still holds the old mode, so the offset is computed from
            // the new value against the previous state.
            ComputeOffsetFromNow(value);
            bool oldMode = m_bLiveMode;
            m_bLiveMode = value;
            m_liveModeTimer.Enabled = value;
            if (m_bLiveMode != oldMode) {
               TimeRangePicker.TrendMode = 0;
               if (oldMode) {  //going from live mode to replay or reg mode
                  // Leaving live mode freezes the window that was on screen. For example, if the
                  // time axis maximum maps to 10:00 and TimeSpan is one hour, the picker is set to
                  // 9:00 through 10:00 with the current Duration.
                  DateTime endTime = FromNormalizedTime(GetTimeAxis().Maximum);
                  DateTime startTime = endTime.Subtract(TimeSpan);
                  TimeRangePicker.SetStartAndEndTimesUTC(startTime, endTime, Duration);
               } else {
                  //Invalidating the startime and cycle for ALL items if anyone invalidates it as all items are displayed for 
                  //same time range
                  foreach(aaTrendItem aItem in ItemsForDataRetrieval) {
                     // Items retrieved in Full mode keep their existing live start time and cycle.
                     // Items in any other retrieval mode are flagged to recompute both when live
                     // mode starts.
                     if(aItem.ItemRetrievalMode == ElleLix.HistClient.Database.aaRetrievalMode.Full) {
                        aItem.ItemMustRefreshLiveStartAndCycle = false;
                     } else {
                        aItem.ItemMustRefreshLiveStartAndCycle = true;
                     }
                  }

                  // This is skipped in RT trend control mode. Otherwise m_liveModeIntervalCount is
                  // seeded from LiveModeRefreshEntireChartIntervalCount, and this happens only on
                  // the switch into live mode.
                  if (!m_RTTrendControlMode) {
                     // retrieve a full chart for RT because S/R points may not have been updated
                     m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                  }
               }
               FireDatesChangedEvent();
            }
            AnnunciateReplayMode();
         }
      }

      public int LiveModeIntervalMS {
         get {
            return m_liveModeTimer.Interval;
         }
         set {
            // Keeps the refresh period between 250 ms and 300000 ms. For example, 100 becomes 250
            // and 600000 becomes 300000. The getter reads the interval back from the timer, so it
            // returns the clamped value.
            m_liveModeTimer.Interval = Math.Min(300000, Math.Max(250, value));
            Dirty = true;
         }
      }

      public int FreezeDuration {
         get {
            return m_FreezeDuration;
         }
         set {
            m_FreezeDuration = value;
         }
      }

      public bool AllowFreeze {
         get {
            return m_allowFreeze;
         }
         set {
            m_allowFreeze = value;
         }
      }

      /// <summary>
      /// The getter reports only m_bShowPenSelector. The setter pushes the same value into
      /// ItemsListVisible and the editor's Visible flag, and it does not set Dirty.
      /// </summary>
      public bool ShowPenSelector {
         get {
            return m_bShowPenSelector;
         }
         set {
            // Have to make sure the items list is updated at the same time since you might unselect the show pen selector
            // while this items list is not hidden
            ItemsListVisible = m_bShowPenSelector = value;
            trendItemsList.Visible = value;
         }
      }
      /// <summary>
      /// Read when live mode is switched on, to seed the live interval counter. A new value has no
      /// effect until the next switch into live mode.
      /// </summary>
      public int LiveModeRefreshEntireChartIntervalCount {
         get {
            return m_liveModeRefreshEntireChartIntervalCount;
         }
         set {
            m_liveModeRefreshEntireChartIntervalCount = value;
         }
      }
      public System.Drawing.Color BackgroundColor {
         get {
            return chartImplementation.BackColor;
         }
         set {
            // The alpha channel is forced to 255, so the chart background is always opaque. For
            // example, ARGB(128, 10, 20, 30) is stored as ARGB(255, 10, 20, 30).
            chartImplementation.BackColor = Color.FromArgb(255, value);
            Dirty = true;
         }
      }
      public System.Drawing.Color BackGradientEndColor {
         get {
            return (chartImplementation.BackGradientEndColor);
         }
         set {
            chartImplementation.BackGradientEndColor = value;
            Dirty = true;
         }
      }
      /// <summary>
      /// Null, empty or whitespace-only values clear the background image and mark the trend dirty.
      /// A non-empty name is trimmed and applied only if ValidateImage accepts it. If the image is
      /// rejected, the previous image stays and Dirty is left unchanged.
      /// </summary>
      public string BackImage {
         get {
            return chartImplementation.BackImage;
         }
         set {
            if ((null != value) && (0 < value.Trim().Length)) {
               string fileName = value.Trim();
               if (ElleLix.HistClient.Util.aaUtilities.ValidateImage(fileName)) {
                  //Get the transparency color
                  System.Drawing.Bitmap bitmap = System.Drawing.Image.FromFile(fileName) as System.Drawing.Bitmap; ;
                  if (null != bitmap) {
                     // The image's transparent color is taken from its bottom-left pixel. For an
                     // image 100 pixels high, that is pixel (0, 99).
                     chartImplementation.BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height - 1);
                  }
                  this.chartImplementation.BackImage = fileName;
                  Dirty = true;
               }
            } else {
               chartImplementation.BackImage = "";
               Dirty = true;
            }
         }
      }
      public ElleLix.HistClient.UI.aaTrendGradientType BackGradient {
         get {
            // Translates between the control's gradient enum and the chart library's GradientType
            // through two static tables. Those tables must stay inverses of each other so that a
            // value set here reads back unchanged.
            return (ElleLix.HistClient.UI.aaTrendGradientType)s_ChartGradientTypeToGradientType[chartImplementation.BackGradientType];
         }
         set {
            chartImplementation.BackGradientType = (GradientType)s_GradientTypeToChartGradientType[value];
            Dirty = true;
         }
      }

      public System.Drawing.Color PlotColor {
         get {
            return GetDefaultChartArea().BackColor;
         }
         set {
            GetDefaultChartArea().BackColor = value;
            Dirty = true;
         }
      }
      public System.Drawing.Color PlotGradientEndColor {
         get {
            return (GetDefaultChartArea().BackGradientEndColor);
         }
         set {
            GetDefaultChartArea().BackGradientEndColor = value;
            Dirty = true;
         }
      }

      /// <summary>
      /// The getter returns m_imageBeforeGracePeriod, not the chart area's live image. The setter
      /// stores whatever the chart area actually accepted. If the file is rejected, the previous
      /// image is kept. If loading throws, the stored name becomes empty.
      /// </summary>
      public string PlotImage {
         get {
            return m_imageBeforeGracePeriod;
         }
         set {
            SetPlotAreaImage(value);
            m_imageBeforeGracePeriod = this.GetDefaultChartArea().BackImage;
            Dirty = true;
         }
      }

      /// <summary>
      /// Applies a plot-area image file. Validation is skipped in RT trend control mode. Otherwise
      /// ValidateImage shows its own error unless SuppressErrors is set. Any exception is logged
      /// and the image is cleared instead of being passed to the caller.
      /// </summary>
      void SetPlotAreaImage(string fileName) {
         try {
            if ((null != fileName) && (0 < fileName.Trim().Length)) {
               string result;
               bool validate = true;
               if (!m_RTTrendControlMode) {
                  validate = ElleLix.HistClient.Util.aaUtilities.ValidateImage(fileName, !this.SuppressErrors, out result);
               }
               if (validate) {
                  //Get the transparency color
                  System.Drawing.Bitmap bitmap = System.Drawing.Image.FromFile(fileName) as System.Drawing.Bitmap; ;
                  if (null != bitmap) {
                     // Uses the same bottom-left-pixel rule as the background image to pick the
                     // transparent color.
                     GetDefaultChartArea().BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height - 1);
                  }
                  GetDefaultChartArea().BackImage = fileName;
               }
            } else {
               GetDefaultChartArea().BackImage = "";
            }
         } catch (System.Exception ex) {
            ElleLix.Diagnostics.Logger.LogError("Failed to set the plot image. setting it to empty screen." + ex.ToString());
            GetDefaultChartArea().BackImage = "";
         }
      }

      /// <summary>
      /// Sets the plot image from an in-memory image instead of a file. A non-null value must be a
      /// Bitmap, because it is cast directly in order to read its bottom-left pixel as the
      /// transparent color. Null only clears the memory image.
      /// </summary>
      private System.Drawing.Image PlotImageFromMemory {
         set {
            if (null != value) {
               Bitmap bitmap = (Bitmap)value;
               GetDefaultChartArea().BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height - 1);
            }
            GetDefaultChartArea().BackImageMemory = value;
         }
      }

      public aaTrendGradientType PlotGradient {
         get {
            return (aaTrendGradientType)s_ChartGradientTypeToGradientType[GetDefaultChartArea().BackGradientType];
         }
         set {
            GetDefaultChartArea().BackGradientType = (GradientType)s_GradientTypeToChartGradientType[value];
            Dirty = true;
         }
      }

      /// <summary>
      /// The getter reads the chart area's border only. The setter also copies the color onto the
      /// line of all four axes: primary and secondary time axes, and primary and secondary value
      /// axes.
      /// </summary>
      public System.Drawing.Color BorderColor {
         get {
            return GetDefaultChartArea().BorderColor;
         }
         set {
            GetDefaultChartArea().BorderColor = value;
            // We don't want these other color changes to cause us to go
            // into dirty state.
            System.Drawing.Color borderColor;
            Axis timeAxis = GetTimeAxis();
            Axis valueAxis = GetValueAxis();
            GetTimeAxis2().LineColor = borderColor = GetValueAxis2().LineColor = value;
            timeAxis.LineColor = valueAxis.LineColor = borderColor;
            Dirty = true;
         }
      }

      public int BorderWidth {
         get {
            return GetDefaultChartArea().BorderWidth;
         }
         set {
            // Border width is clamped to the range 0 to 10 pixels. For example, -3 becomes 0 and
            // 15 becomes 10.
            GetDefaultChartArea().BorderWidth = Math.Max(0, Math.Min(10, value));
            Dirty = true;
         }
      }

      public System.Drawing.Drawing2D.DashStyle BorderStyle {
         get {
            return ChartPenStyleToPenStyle(GetDefaultChartArea().BorderStyle);
         }
         set {
            // Values outside DashStyle, and DashStyle.Custom, are ignored without any error. In
            // that case the border style and Dirty are left untouched.
            if (System.Enum.IsDefined(typeof(System.Drawing.Drawing2D.DashStyle), value) && value != System.Drawing.Drawing2D.DashStyle.Custom) {
               GetDefaultChartArea().BorderStyle = PenStyleToChartPenStyle(value);
               Dirty = true;
            }
         }
      }

      /// <summary>
      /// Every set runs the full switch sequence, even when the type is unchanged. The sequence is:
      /// reset data, pick the annotation list for the type, apply the XY scatter adjustments,
      /// refresh data, show or hide items, recompute the drawing area, update the item editor, and
      /// finally raise OnChartTypeChanged.
      /// </summary>
      public aaChartType ChartType {
         get {
            return m_chartType;
         }
         set {
            m_chartType = value;
            //Reset the data for existing items only after a chart type is set
            ResetData();

            //Need to set annotations list before we refresh.
            m_annotationsList = m_trendAnnotationsList;
            // The trend annotation list is the default. The XY scatter branch swaps it for
            // m_xyAnnotationsList after clearing trend points.
            if (IsXYScatterPlotChartType) {
               // clear out all of the trend data before switching to XY Scatter Plot
               // mode.
               ResetPoints();
               m_annotationsList = m_xyAnnotationsList;
               // Values-at-cursor labeling is replaced with MultipleScales when entering XY
               // scatter mode. Setting ValueAxisLabel here recomputes the drawing area and labels
               // on its own.
               if (ShowValuesAtCursors) {
                  ValueAxisLabel = aaValueAxisLabelEnumeration.MultipleScales;
               }
               // Stack Traces is not a valid option for the XY Scatter Plot.
               if (StackTraces) {
                  StackTraces = false;
               }
               // Cursor Columns have a slightly different behavior in the XY Scatter
               // Plot.
               foreach (ITrendItemImpl item in this.Items) {
                  trendItemsList.UpdateCursorColumns((item as aaTrendItem), string.Empty, string.Empty);
               }
            }

            RefreshData();
            ShowHideTrendItems();
            CalculateChartDrawingArea();
            Dirty = true;
            trendItemsList.UpdateItems();
            // The event is raised only when it has subscribers, and only after the editor list has
            // been updated.
            if (null != this.OnChartTypeChanged) {
               this.OnChartTypeChanged();
            }
         }
      }

      public bool IsTrendChartType {
         get {
            return (aaChartType.Trend == this.ChartType);
         }
      }

      public bool IsXYScatterPlotChartType {
         get {
            return (aaChartType.XYScatterPlot == this.ChartType);
         }
      }

      /// <summary>
      /// Returns the TrendItem Editor
      /// </summary>
      internal aaTrendItemEditor TrendItemsList {
         get {
            return trendItemsList;
         }
      }

      public int PenSelectorHeight {
         get {
            // The getter copies the editor's current height back into m_penSelectorHeight. This
            // keeps the field in step with any resizing done directly on the list.
            m_penSelectorHeight = trendItemsList.Height;
            return m_penSelectorHeight;
         }
         set {
            m_penSelectorHeight = value;
            trendItemsList.Height = value;
            Dirty = true;
         }
      }
      public bool InHistoryDataUpdateThread {
         get {
            return m_inHistoryDataUpdateThread;
         }
         set {
            m_inHistoryDataUpdateThread = value;
         }
      }
      public System.Drawing.Color GridColor {
         get {
            return (GetTimeAxis().MajorGrid.LineColor);
         }
         set {
            // Grid color, width and style are written to the major grids of both the time axis and
            // the value axis. Their getters read only the time axis, on the assumption that both
            // axes match.
            GetTimeAxis().MajorGrid.LineColor = GetValueAxis().MajorGrid.LineColor = value;
            Dirty = true;
         }
      }

      public int GridWidth {
         get {
            return GetTimeAxis().MajorGrid.LineWidth;
         }
         set {
            GetTimeAxis().MajorGrid.LineWidth = GetValueAxis().MajorGrid.LineWidth = value;
            Dirty = true;
         }
      }

      public System.Drawing.Drawing2D.DashStyle GridStyle {
         get {
            return ChartPenStyleToPenStyle(GetTimeAxis().MajorGrid.LineStyle);
         }
         set {
            GetTimeAxis().MajorGrid.LineStyle = GetValueAxis().MajorGrid.LineStyle = PenStyleToChartPenStyle(value);
            Dirty = true;
         }
      }

      public bool GridHorizontal {
         get {
            return GetValueAxis().MajorGrid.Enabled;
         }
         set {
            // The horizontal grid lines belong to the value axis and the vertical ones to the time
            // axis. Both toggles also set RefreshImage.
            GetValueAxis().MajorGrid.Enabled = value;
            Dirty = true;
            RefreshImage = true;
         }
      }

      public bool GridVertical {
         get {
            return GetTimeAxis().MajorGrid.Enabled;
         }
         set {
            GetTimeAxis().MajorGrid.Enabled = value;
            Dirty = true;
            RefreshImage = true;
         }
      }

      public System.Drawing.Color TimeAxisLabelColor {
         get {
            return (m_timeAxisLabelColor);
         }
         set {
            // The label color is always stored opaque. It is applied to the time axis only outside
            // XY scatter mode, but it is kept so it can be applied later.
            m_timeAxisLabelColor = Color.FromArgb(255, value);
            if (!this.IsXYScatterPlotChartType) {
               GetTimeAxis().LabelStyle.FontColor = TimeAxisLabelColor;
            }
            Dirty = true;
         }
      }

      public int NumTimeAxisValues {
         get {
            return m_timeAxisValues;
         }
         set {
            // Clamped to at least 2 and at most m_nDemoModeMaxTimeInMinutes. The grid interval is
            // rebuilt before the labels, which depend on it.
            m_timeAxisValues = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
            SetTimeAxisGridAndInterval();
            SetTimeAxisLabels();
            Dirty = true;
         }
      }

      public int NumTimeAxisGridPerValue {
         get {
            return m_timeAxisGridLinesPerValue;
         }
         set {
            // Allows 1 to 20 grid lines per labeled time value. For example, 0 becomes 1 and 25
            // becomes 20.
            m_timeAxisGridLinesPerValue = Math.Min(20, Math.Max(1, value));
            SetTimeAxisGridAndInterval();
            SetTimeAxisLabels();
            Dirty = true;
         }
      }

      public int NumValueAxisValues {
         get {
            return m_valueAxisValues;
         }
         set {
            // Allows 2 to 20 value axis labels. Grid lines and labels are rebuilt together.
            m_valueAxisValues = Math.Min(20, Math.Max(2, value));
            SetValueAxisGridAndLabels();
            Dirty = true;
         }
      }

      public int NumValueAxisGridPerValue {
         get {
            return m_valueAxisGridLinesPerValue;
         }
         set {
            // Allows 1 to 20 grid lines per labeled value.
            m_valueAxisGridLinesPerValue = Math.Min(20, Math.Max(1, value));
            SetValueAxisGridAndLabels();
            Dirty = true;
         }
      }

      public System.DateTime EndTime {
         get {
            return m_endTime;
         }
         // Only stores the end time. It does not set Dirty, update the picker or redraw, so
         // callers must update the picker and axes themselves.
         set {
            if (value != m_endTime) {
               m_endTime = value;
            }
         }
      }

      public System.DateTime StartTime {
         get {
            // Derived on every read. For example, an EndTime of 12:00 with a two-hour TimeSpan
            // gives 10:00.
            return EndTime.Subtract(TimeSpan);

         }
      }

      public System.TimeSpan TimeSpan {
         get {
            return m_timeSpan;
         }
         set {
            // Changing the span also moves StartTime, because StartTime is computed from EndTime
            // and TimeSpan.
            m_timeSpan = value;
         }
      }

      internal ElleLix.HistClient.UI.aaTimeRangeEnumeration Duration {
         get {
            return m_duration;
         }
         set {
            if (value != Duration) {
               m_duration = value;
            }
         }
      }

      public aaTimeRangePicker TimeRangePicker {
         get {
            // Created on first access through the setter, so the new picker is hooked to all five
            // events and seeded with the current window.
            if (null == m_timeRangePicker) {
               TimeRangePicker = new aaTimeRangePicker();
            }

            return m_timeRangePicker;
         }
         [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "Execution")]
         [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.Assert, Unrestricted = true)]
         set {
            // The outgoing picker is unhooked from all five events. It is disposed only when it
            // has no parent control.
            if (null != m_timeRangePicker) {
               m_timeRangePicker.OnDateRangeChanged -= new aaTimeRangePicker.DateRangeChangedDelegate(OnDateRangeChanged);
               m_timeRangePicker.EnteredTimeRangePicker -= new aaTimeRangePicker.EnteredTimeRangePickerDelegate(timeRangePicker_Entered);
               m_timeRangePicker.LeftTimeRangePicker -= new aaTimeRangePicker.LeftTimeRangePickerDelegate(timeRangePicker_Left);
               m_timeRangePicker.ResetUpdateToCurrentTimeButtonState -= new aaTimeRangePicker.ResetUpdateToCurrentTimeButtonStateDelegate(ResetUpdateToCurrentTimeButtonState);
               m_timeRangePicker.SetUpdateToCurrentTimeButtonState -= new aaTimeRangePicker.SetUpdateToCurrentTimeButtonStateDelegate(SetUpdateToCurrentTimeButtonState);
               if (null == this.m_timeRangePicker.Parent) {
                  this.m_timeRangePicker.Dispose();
               }
            }
            m_timeRangePicker = value;
            if (null != m_timeRangePicker) {
               m_timeRangePicker.OnDateRangeChanged += new aaTimeRangePicker.DateRangeChangedDelegate(OnDateRangeChanged);
               m_timeRangePicker.EnteredTimeRangePicker += new aaTimeRangePicker.EnteredTimeRangePickerDelegate(timeRangePicker_Entered);
               m_timeRangePicker.LeftTimeRangePicker += new aaTimeRangePicker.LeftTimeRangePickerDelegate(timeRangePicker_Left);
               m_timeRangePicker.ResetUpdateToCurrentTimeButtonState += new aaTimeRangePicker.ResetUpdateToCurrentTimeButtonStateDelegate(ResetUpdateToCurrentTimeButtonState);
               m_timeRangePicker.SetUpdateToCurrentTimeButtonState += new aaTimeRangePicker.SetUpdateToCurrentTimeButtonStateDelegate(SetUpdateToCurrentTimeButtonState);
               // The new picker is set up in this order: absolute mode if applicable, offset,
               // start and end times, time zone, and relative mode last.
               if (IsAbsoluteDateMode) {
                  m_timeRangePicker.SetAbsoluteDateMode();
               }
               SetTimeRangePickerOffset();
               // if the time span value is not one of the pre-defined durations, but a user override,
               // we must call this method otherwise the ToDate will not be reset and update to current 
               // time button will be hyper enabled. A false positive.
               if (Duration == ElleLix.HistClient.UI.aaTimeRangeEnumeration.Undefined && UpdateToCurrentTimeButtonState == 1) {
                  m_timeRangePicker.SetStartAndEndTimeUTCForCustomDuration(this.EndTime - this.TimeSpan, this.EndTime, Duration);
               } else {
                  m_timeRangePicker.SetStartAndEndTimesUTC(this.EndTime - this.TimeSpan, this.EndTime, Duration);
               }
               // The options time zone is applied only for predefined durations, not for a
               // user-entered span.
               if (Duration != ElleLix.HistClient.UI.aaTimeRangeEnumeration.Undefined) {
                  m_timeRangePicker.TimeZone = Options.TimeZone;
               }

               if (IsRelativeDateMode) {
                  // Relative mode is applied last, using the stored reference time and relative
                  // duration, so it is based on the window set just above.
                  m_timeRangePicker.SetRelativeDateMode(m_referenceTimeUTC, m_relativeDuration, false);
               }
            }
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
      public aaDateModeEnumeration DateMode {
         get {
            return m_dateMode;
         }
         set {
            // Runs only on an actual change. The picker is adjusted only when its own mode differs
            // from the new one.
            if (this.DateMode != value) {
               m_dateMode = value;
               if (this.DateMode != TimeRangePicker.DateMode) {
                  if (IsRelativeDateMode) {
                     // When switching to relative mode, the times are loaded without firing
                     // events, and relative mode is then anchored at StartTime with an undefined
                     // duration.
                     TimeRangePicker.SetStartAndEndTimesUTCWithoutFiringEvents(this.StartTime, this.EndTime, aaTimeRangeEnumeration.Undefined);
                     TimeRangePicker.SetRelativeDateMode(this.StartTime, aaTimeRangeEnumeration.Undefined, true);
                  } else {
                     TimeRangePicker.SetAbsoluteDateMode();
                  }
               }
               // In either direction, the reference time is copied back from the picker before
               // labels, trace colors and the editor are refreshed.
               m_referenceTimeUTC = TimeRangePicker.ReferenceTimeUTC;
               SetTimeAxisLabels();
               UpdateTraceColoring();
               trendItemsList.UpdateItems();
               Dirty = true;
            }
         }
      }

      public bool IsAbsoluteDateMode {
         get {
            return (aaDateModeEnumeration.Absolute == this.DateMode);
         }
      }

      public bool IsRelativeDateMode {
         get {
            return (aaDateModeEnumeration.Relative == this.DateMode);
         }
      }

      public bool ShowTimeAxisCursors {
         get {
            return m_timeAxisCursor1.Visible;
         }
         set {
            if (value != ShowTimeAxisCursors) {
               // Both time cursors share one visibility flag, and the getter reads only the first.
               // Nothing is recomputed when the value is unchanged.
               m_timeAxisCursor1.Visible = m_timeAxisCursor2.Visible = value;
               SetTimeAxisLabels();
               CalculateChartDrawingArea();
               Dirty = true;
            }
         }
      }

      public bool ShowTimeAxisCursorDifference {
         get {
            return (m_showTimeAxisCursorDifference);
         }
         set {
            // Only the labels are rebuilt, and only when the flag actually changes. Dirty is not
            // set.
            if (value != m_showTimeAxisCursorDifference) {
               m_showTimeAxisCursorDifference = value;
               SetTimeAxisLabels();
            }
         }
      }

      public bool ShowValueAxisCursors {
         get {
            return m_valueAxisCursor1.Visible;
         }
         set {
            // Unlike the time cursors, there is no unchanged-value check here. Every set rebuilds
            // the value labels and the drawing area and sets Dirty.
            m_valueAxisCursor1.Visible = m_valueAxisCursor2.Visible = value;
            SetValueAxisGridAndLabels();
            CalculateChartDrawingArea();
            Dirty = true;
         }
      }

      public ElleLix.HistClient.UI.ITrendCursor TimeAxisCursor1 {
         get {
            return m_timeAxisCursor1;
         }
      }
      public ElleLix.HistClient.UI.ITrendCursor TimeAxisCursor2 {
         get {
            return m_timeAxisCursor2;
         }
      }

      public System.Drawing.Color DeltaCursorColor {
         get {
            return m_deltaCursorColor;
         }
         set {
            m_deltaCursorColor = value;
            Dirty = true;
         }
      }

      public aaPenProperties TimeAxisCursor1Pen {
         get {
            return m_timeAxisCursor1.Pen;
         }
         set {
            // A null pen is ignored. InvalidateDisplay and Dirty are set only when a pen is
            // actually assigned. The same rule holds for the other three cursor pens.
            if (null != value) {
               m_timeAxisCursor1.Pen = value;
               this.InvalidateDisplay = true;
               Dirty = true;
            }
         }
      }

      /// <summary>
      /// Access to the ValueAxisCursor1 information.
      /// </summary>
      public ITrendCursor ValueAxisCursor1 {
         get { return (m_valueAxisCursor1); }
      }

      /// <summary>
      /// Access to the ValueAxisCursor2 information.
      /// </summary>
      public ITrendCursor ValueAxisCursor2 {
         get { return (m_valueAxisCursor2); }
      }

      public aaPenProperties TimeAxisCursor2Pen {
         get {
            return m_timeAxisCursor2.Pen;
         }
         set {
            if (null != value) {
               m_timeAxisCursor2.Pen = value;
               this.InvalidateDisplay = true;
               Dirty = true;
            }
         }
      }

      public aaPenProperties ValueAxisCursor1Pen {
         get {
            return m_valueAxisCursor1.Pen;
         }
         set {
            if (null != value) {
               m_valueAxisCursor1.Pen = value;
               this.InvalidateDisplay = true;
               Dirty = true;
            }
         }
      }

      public aaPenProperties ValueAxisCursor2Pen {
         get {
            return m_valueAxisCursor2.Pen;
         }
         set {
            if (null != value) {
               m_valueAxisCursor2.Pen = value;
               this.InvalidateDisplay = true;
               Dirty = true;
            }
         }
      }

      public bool ShowValuesAtCursors {
         get {
            return (aaValueAxisLabelEnumeration.ValuesAtCursor == ValueAxisLabel);
         }
         set {
            // Setting false always selects NoScale, even if the previous mode was MultipleScales.
            // The getter is true only for ValuesAtCursor.
            ValueAxisLabel = value ? aaValueAxisLabelEnumeration.ValuesAtCursor : aaValueAxisLabelEnumeration.NoScale;
         }
      }
      /// <summary>
      /// Gets or sets the ValueAxisLabel enumeration
      /// </summary>
      public aaValueAxisLabelEnumeration ValueAxisLabel {
         get {
            return (m_valueAxisLabel);
         }
         set {
            m_valueAxisLabel = value;
            // Any mode other than NoScale turns labels on through SetLabelState(true) before the
            // drawing area is recalculated.
            if (m_valueAxisLabel == ElleLix.HistClient.UI.aaValueAxisLabelEnumeration.NoScale) {
               CalculateChartDrawingArea();
            } else {
               SetLabelState(true);
               CalculateChartDrawingArea();
            }

            // Time and value labels are rebuilt on every set, including while a file is being
            // read.
            SetTimeAxisLabels();
            SetValueAxisGridAndLabels();
            if (m_bOpenFile) {
               // When we're reading the file, don't make ourselves dirty ever.
               Dirty = false;
            } else {
               Dirty = true;
            }
         }
      }
      public bool LimitsVisible {
         get {
            return (m_bShowLimits);
         }
         set {
            // Trace colors are updated before the labels are rebuilt, on each set.
            m_bShowLimits = value;
            UpdateTraceColoring();
            SetTimeAxisLabels();
            SetValueAxisGridAndLabels();
            Dirty = true;
         }
      }

      internal ElleLix.HistClient.UI.aaTrendLimit HiHiLimit {
         get {
            return m_hihiLimit;
         }
         set {
            // Each of the four limit setters stores the limit and then recolors the traces, since
            // limit bands affect the trace coloring.
            m_hihiLimit = value;
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      internal ElleLix.HistClient.UI.aaTrendLimit HiLimit {
         get {
            return m_hiLimit;
         }
         set {
            m_hiLimit = value;
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      internal ElleLix.HistClient.UI.aaTrendLimit LoLimit {
         get {
            return m_loLimit;
         }
         set {
            m_loLimit = value;
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      internal ElleLix.HistClient.UI.aaTrendLimit LoLoLimit {
         get {
            return m_loloLimit;
         }
         set {
            m_loloLimit = value;
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      public bool MovingAverageMode {
         get {
            return false;
         }
         set {
         }
      }

      public int MovingAverageSamples {
         get {
            return 0;
         }
         set {
            return;
         }
      }

      public bool SummaryDataMode {
         get {
            return false;
         }
         set {
            return;
         }
      }

      public int PanPercentage {
         get {
            return m_panPercentage;
         }
         set {
            // Pan step is clamped to 1 to 100 percent. For example, 0 becomes 1 and 150 becomes
            // 100.
            m_panPercentage = Math.Max(1, Math.Min(100, value));
            Dirty = true;
         }
      }

      public int TimeAxisZoomOutPercentage {
         get {
            return m_timeAxisZoomOutPercentage;
         }
         set {
            // Zoom-out step uses the same 1 to 100 percent range.
            m_timeAxisZoomOutPercentage = Math.Max(1, Math.Min(100, value));
            Dirty = true;
         }
      }

      public bool RetrieveAnnotations {
         get {
            return m_bRetrieveAnnotations;
         }
         set {
            m_bRetrieveAnnotations = value;
            Dirty = true;
         }
      }

      internal bool ShowAnnotationsForTagsOnTrendOnly {
         get {
            return m_bShowAnnotationsForTagsOnTrendOnly;
         }
         set {
            m_bShowAnnotationsForTagsOnTrendOnly = value;
            Dirty = true;
         }
      }

      internal bool ShowAnnotationsForAllTags {
         get {
            // Holds no state of its own. It is the inverse of ShowAnnotationsForTagsOnTrendOnly,
            // and its setter goes through that property.
            return !ShowAnnotationsForTagsOnTrendOnly;
         }
         set {
            ShowAnnotationsForTagsOnTrendOnly = !value;
            Dirty = true;
         }
      }

      internal bool ShowAnnotationsForAllUsers {
         get {
            return m_bShowAnnotationsForAllUsers;
         }
         set {
            m_bShowAnnotationsForAllUsers = value;
            Dirty = true;
         }
      }

      public bool PublicAnnotationsVisible {
         get {
            return m_bShowPublicAnnotations;
         }
         set {
            m_bShowPublicAnnotations = value;
            Dirty = true;
         }
      }

      internal ElleLix.HistClient.UI.aaTrendAnnotationsList AnnotationsList {
         get {
            return (m_annotationsList);
         }
      }

      #region Dundas 3D
      public bool Enable3D {
         get {
            return (m_bEnable3D);
         }
         set {
            // The stored flag is value AND Is3DEnabled. Requesting true when 3D is unavailable
            // stores false, so a later true request is compared against false and tried again.
            if (m_bEnable3D != value) {
               ((ChartArea3D)GetDefaultChartArea()).Area3DStyle.Enable3D = m_bEnable3D = (value && Is3DEnabled);
               Dirty = true;
               CalculateChartDrawingArea();
            }
         }
      }

      public int PointDepth3D {
         get {
            return (m_pointDepth3D);
         }
         set {
            // Depth is clamped between 1 and TOGGLE_CHART_TYPE_MS. It is written as a string
            // attribute to each series currently in the chart.
            m_pointDepth3D = Math.Min(TOGGLE_CHART_TYPE_MS, Math.Max(1, value));
            foreach (Dundas.Charting.WinControl.Series series in chartImplementation.Series) {
               series["PixelPointDepth"] = m_pointDepth3D.ToString();
            }
            Dirty = true;
         }
      }

      public int PointGapDepth3D {
         get {
            return (m_pointGapDepth3D);
         }
         set {
            // Gap depth uses the same clamp and is applied to each series already present.
            m_pointGapDepth3D = Math.Min(TOGGLE_CHART_TYPE_MS, Math.Max(1, value));
            foreach (Dundas.Charting.WinControl.Series series in chartImplementation.Series) {
               series["PixelPointGapDepth"] = m_pointGapDepth3D.ToString();
            }
            Dirty = true;
         }
      }

      public int Elevation3D {
         get {
            return (m_elevationAngle3D);
         }
         set {
            ((ChartArea3D)GetDefaultChartArea()).Area3DStyle.XAngle = m_elevationAngle3D = Math.Min(90, Math.Max(-90, value));
            Dirty = true;
         }
      }

      public int Rotation3D {
         get {
            return (m_rotationAngle3D);
         }
         set {
            ((ChartArea3D)GetDefaultChartArea()).Area3DStyle.YAngle = m_rotationAngle3D = Math.Min(180, Math.Max(-180, value));
            Dirty = true;
         }
      }

      public int Perspective3D {
         get {
            return (m_perspective3D);
         }
         set {
            ((ChartArea3D)GetDefaultChartArea()).Area3DStyle.Perspective = m_perspective3D = Math.Min(100, Math.Max(0, value));
            Dirty = true;
         }
      }

      public bool RightAngledAxes3D {
         get {
            return (m_bRightAngledAxes3D);
         }
         set {
            ((ChartArea3D)GetDefaultChartArea()).Area3DStyle.RightAngleAxes = m_bRightAngledAxes3D = value;
            Dirty = true;
         }
      }
      #endregion

      public string PrintTitle {
         get {
            // An empty title falls back to the file name without its extension. For example,
            // FileName "Boiler.dat" gives "Boiler".
            if ((0 == m_printTitle.Length)) {
               return System.IO.Path.GetFileNameWithoutExtension(FileName);
            } else {
               return m_printTitle;
            }
         }
         set {
            // The new value is compared with the getter's result, so assigning the file-derived
            // fallback while the title is empty does nothing.
            if (value != PrintTitle) {
               m_printTitle = value;
               Dirty = true;
            }
         }
      }

      public System.Drawing.Font TrendFont {
         get {
            if (null == m_trendFont) {
               // Falls back to the control default font the first time it is read while unset.
               m_trendFont = System.Windows.Forms.Control.DefaultFont;
            }
            return m_trendFont;
         }
         set {
            m_trendFont = value;
            ApplyFont(value);
         }
      }

      public float TrendFontSize {
         get {
            // A zero or negative size falls back to the default font size, and that fallback is
            // stored.
            if (0 >= m_trendFontSize) {
               m_trendFontSize = System.Windows.Forms.Control.DefaultFont.Size;
            }
            return m_trendFontSize;
         }

         set {
            m_trendFontSize = value;
            ApplyFontSize();
         }
      }

      public bool PrintTitleVisible {
         get {
            return m_bShowPrintTitle;
         }
         set {
            if (value != PrintTitleVisible) {
               m_bShowPrintTitle = value;
               Dirty = true;
            }
         }
      }

      public bool PrintTrendItemsList {
         get {
            return m_bPrintTrendItemsList;
         }
         set {
            if (value != PrintTrendItemsList) {
               m_bPrintTrendItemsList = value;
               Dirty = true;
            }
         }
      }

      public System.Drawing.Printing.PrintDocument PrintDocument {
         get {
            // The document name is reset to FileName every time the print document is fetched, so
            // it follows renames.
            printDocument.DocumentName = this.FileName;
            return printDocument;
         }
      }

      /// <summary>
      /// Hidden from designer serialization, and it does not set Dirty.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool PrintShowActiveTag {
         get {
            return m_bPrintShowActiveTag;
         }
         set {
            m_bPrintShowActiveTag = value;
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool PrintShowMarkers {
         get {
            return m_bPrintShowMarkers;
         }
         set {
            m_bPrintShowMarkers = value;
         }
      }

      public bool SuppressErrors {
         get {
            return m_bSuppressErrors;
         }
         set {
            m_bSuppressErrors = value;
         }
      }

      /// <summary>
      /// ShowErrorMessage records the message here even when the dialog is suppressed, so callers
      /// using SuppressErrors can still read the failure.
      /// </summary>
      public string LastErrorMessage {
         get {
            return m_lastErrorMessage;
         }
      }
      private void ShowErrorMessage(string message) {
         m_lastErrorMessage = message;
         // The dialog is shown only when errors are not suppressed. The message is stored either
         // way.
         if (!this.m_bSuppressErrors) {
            ElleLix.HistClient.Util.aaUtilities.ShowErrorMessage(this, message, null);
         }
      }
      #region m_dataPointLabelType, m_numDataPointLabels, RebuildOrnamentalSeries
      /// <summary>
      /// Sets/Gets DataPointLabelType
      /// </summary>
      public aaDataPointLabelingType DataPointLabelType {
         get { return (m_dataPointLabelType); }
         set {
            // Each labeling change rebuilds the ornamental series used for labels and markers.
            m_dataPointLabelType = value;
            RebuildOrnamentalSeries();
            Dirty = true;
         }
      }

      /// <summary>
      /// Sets or Gets the number of data point labels
      /// </summary>
      public int NumDataPointLabels {
         get { return (m_numDataPointLabels); }
         set {
            // Clamped to at least 2 and at most m_nDemoModeMaxTimeInMinutes before the ornamental
            // series are rebuilt.
            m_numDataPointLabels = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
            RebuildOrnamentalSeries();
            Dirty = true;
         }
      }

      /// <summary>
      /// Sets or returns the number of the marker increments.
      /// </summary>
      public int NumMarkerSizes {
         get { return (m_numMarkerSizes); }
         set {
            // Marker size increments are limited to 1 through 5.
            m_numMarkerSizes = Math.Min(5, Math.Max(1, value));
            RebuildOrnamentalSeries();
            Dirty = true;
         }
      }

      public aaTraceGradientType TraceGradientType {
         get { return (m_traceGradientType); }
         set {
            m_traceGradientType = value;
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      public int TraceGradientStartingPercentage {
         get { return (m_traceGradientStartingPercentage); }
         set {
            // Start and end percentages are each clamped to 0 through 100 independently. Nothing
            // here requires the start to be less than the end.
            m_traceGradientStartingPercentage = Math.Min(100, Math.Max(0, value));
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      public int TraceGradientEndingPercentage {
         get { return (m_traceGradientEndingPercentage); }
         set {
            m_traceGradientEndingPercentage = Math.Min(100, Math.Max(0, value));
            UpdateTraceColoring();
            Dirty = true;
         }
      }

      public bool AlwaysUseFullForXYScatterPlots {
         get {
            return (m_alwaysUseFullForXYScatterPlots);
         }
         set {
            m_alwaysUseFullForXYScatterPlots = value;
            // Triggers UpdateTrend(true) on every set, even when the value is unchanged.
            UpdateTrend(true);
            Dirty = true;
         }
      }

      public int NumXValueAxisLabels {
         get { return (m_numXValueAxisLabels); }
         set {
            // Uses the same 2 to m_nDemoModeMaxTimeInMinutes range as NumTimeAxisValues and
            // rebuilds the same time-axis grid and labels.
            m_numXValueAxisLabels = Math.Min(m_nDemoModeMaxTimeInMinutes, Math.Max(2, value));
            SetTimeAxisGridAndInterval();
            SetTimeAxisLabels();
            Dirty = true;
         }
      }
      #endregion
   }

}
