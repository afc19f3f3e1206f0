using Dundas.Charting.WinControl;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Database.Server;
using ElleLix.HistClient.TagPicker;
using ElleLix.HistClient.TimeRangePicker;
using ElleLix.HistClient.HistDb.TrendSqlDBHelper;
using ElleLix.DateUtilities;
using ElleLix.CommonUI;
using Control = System.Windows.Forms.Control;

namespace ElleLix.HistClient.UI
{
  /// <summary>
  /// Control to display multiple trend items on a chart.  Also can show tagdata in 2d.
  /// </summary>
  [ProgId("ElleLix.HistClient.UI.aaChartControl")]
  [ClassInterface(ClassInterfaceType.None)]
  public partial class aaChartControl
    : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
  {
    internal void FirePenDisplayChangedEvent()
    {
      if (OnPenDisplayChanged != null)
        OnPenDisplayChanged();
    }

    internal void FireTrendItemDisplayChanged(aaTrendItem trendItem)
    {
      // The update chain runs only when updates are not suppressed.
      // Handlers are raised last, so they see the refreshed list, colours and axes.
      if (!avoidTrendItemUiUpdate)
      {
        UpdateTrendItemsList();

        UpdateTraceColoring();

        this.UpdateTrend(true);

        RefreshChartForValueAxis();

        if (OnTrendItemDisplayCharacteristicsChanged != null)
          OnTrendItemDisplayCharacteristicsChanged(this, trendItem);
      }
    }

    private void FireTrendModeChanged(aaTrendModeEnumeration trendMode)
    {
      if (OnTrendModeChanged != null)
        OnTrendModeChanged(trendMode);
    }

    /// <summary>
    ///  This method is called to set the colors to be used in the control
    /// </summary>
    private void SetThemeColors()
    {
      // Set the Backgorund color of the Trend item list
      splitterList.BackColor = aaThemeUtilities.GetColor(ThemeColor.EUserInterfacePart.GridlinesColor);
    }

    internal ChartArea GetDefaultChartArea()
    {
      return m_defaultChartArea;
    }

    internal void RemoveAlarmsAndEventSeries(aaTrendItem trendItem)
    {
      string alarmsSeriesName = trendItem.Name + "AlarmSeries";
      string trendSeriesName = trendItem.Name + "TrendSeries";
      string eventSeriesName = trendItem.Name + eventAnnotationSeriesNameSuffix;

      // list is in order of series addition; iterate backwards over this list to
      // remove all alarms
      for (int i = chartImplementation.Series.Count - 1; i >= 0; --i)
      {
        // Matching is by substring, so any series whose name contains one of the three composed
        // names is removed.
        if (chartImplementation.Series[i].Name.Contains(alarmsSeriesName) ||
            chartImplementation.Series[i].Name.Contains(trendSeriesName) ||
            chartImplementation.Series[i].Name.Contains(eventSeriesName))
        {
          // Iterating from the end keeps the indices of series not yet visited stable after
          // RemoveAt.
          chartImplementation.Series.RemoveAt(i);
        }
      }
    }

    /// <summary>
    /// Remove an item from the trend
    /// </summary>
    /// <param name="trendItem"></param>
    private void RemoveTrendItemFromTrend(aaTrendItem trendItem)
    {
      // The item's own series and data go first. The axes are then relabelled from the items that
      // remain.
      trendItem.ResetData();
      chartImplementation.Series.Remove(trendItem.Series);

      RemoveAlarmsAndEventSeries(trendItem);

      SetTimeAxisLabels();
      SetValueAxisGridAndLabels();
      EnableDisableStackTraces();
    }

    /// <summary>
    /// Get or set the cyclic scan number of rows that defines width and coarseness of data section
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int CyclicRows
    {
      // Once the setter has run, the stored value is always returned. Nothing here clears
      // m_bUseCyclicRows again.
      get
      {
        if (m_bUseCyclicRows)
          return m_cyclicRows;
        else
          return GetRowCount(StartTime, EndTime);
      }
      set
      {
        m_bUseCyclicRows = true;
        m_cyclicRows = value;
      }
    }

    /// <summary>
    /// Determine number of rows for each tag based on time range and other conditions
    /// </summary>
    /// <param name="s">Start time</param>
    /// <param name="e">End time</param>
    /// <returns>Number of rows</returns>
    internal int GetRowCount(DateTime s, DateTime e)
    {
      // start with maximum rows for the current bitmap
      double max = (e.Subtract(s).TotalMilliseconds / this.TimeSpan.TotalMilliseconds) *
        (Screen.PrimaryScreen.WorkingArea.Width / 1.5);

      // rows can be lower based on range and the maximum number of rows in server for a
      // given range
      double serverMax = (this.TimeSpan.TotalMilliseconds / SQLCLOCKRESOLUTION);

      // Cyclic rows replace both limits only outside live mode. In live mode the view-based limits
      // apply even when CyclicRows has been set.
      if ((m_bUseCyclicRows) && !LiveMode)
        max = serverMax = m_cyclicRows;

      // Truncates toward zero and never returns fewer than 2 rows. For example, a range equal to
      // the view span on a 1920-pixel-wide screen gives max = 1920 / 1.5 = 1280, and the smaller
      // of that and the server limit wins.
      return (int)Math.Max(2, Math.Min(max, serverMax)); // at least two rows, to assemble data
    }

    /// <summary>
    /// Sets the Enabled state of all axis labels
    /// </summary>
    /// <param name="state">true to enable, false to disable</param>
    private void SetLabelState(bool state)
    {
      ((AxisLabels)this.GetTimeAxis()).LabelStyle.Enabled = state;
      ((AxisLabels)this.GetTimeAxis2()).LabelStyle.Enabled = state;
      ((AxisLabels)this.GetValueAxis()).LabelStyle.Enabled = state;
      ((AxisLabels)this.GetValueAxis2()).LabelStyle.Enabled = state;
    }

    /// <summary>
    /// Maximize the plot area
    /// </summary>
    private void MaximizeThePlotArea()
    {
      // maximize the chart area
      this.splitterList.Height = 2;
      // With the fixed constants below, the clamps never trigger: OutHeight 99.8, InHeight 99.8 -
      // 7.5 = 92.3 with time cursors, InX 1.996, Width 99.8 * 96.8 / 100 = 96.61.
      this.GetDefaultChartArea().InnerPlotPosition.X = 0.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Y = 0.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Width = 100.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Height = 100.0f;
      // move the chart area to make room for the time axis label
      this.GetDefaultChartArea().Position.Y =
        0.1f;
      float OutHeight = this.GetDefaultChartArea().Position.Height =
        100.0f - (2.0f * this.GetDefaultChartArea().Position.Y);
      // 2 for size of the time axis tick bar above the time axis label
      // .5 for the two pixels of chart area below that tick bar
      // shift up by 2.5% of the total chart size (3.5 after we add the 1% to make room)
      float InY;
      if (this.ShowTimeAxisCursors)
      {
        // add 1.5 to allow for time cursor marks
        InY = 3.5f;
      }
      else
      {
        InY = 2.0f;
      }
      // 4 to account for the amount above the time axis that the time indicator goes
      float Height = 4.0f;

      if (InY < 0.0f)
        InY = 0.0f;
      else
        if (InY > 100.0f)
          InY = 100.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Y = InY;
      float InHeight = OutHeight - (InY + Height);
      if (InHeight < 0.0f)
        InHeight = 0.0f;
      else
        if (InHeight > 100.0f)
          InHeight = 100.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Height = InHeight;
      // 2 for size of the value axis tick bar right across from the value axis label
      // 1 for the pixel of chart area right of that tick bar
      float InWidth = 2.0f;
      float OutWidth = 1.0f;
      // shift right by 2% of the total chart size
      this.GetDefaultChartArea().Position.X =
        0.1f;
      float areaWidth = this.GetDefaultChartArea().Position.Width =
        100.0f - (2.0f * this.GetDefaultChartArea().Position.X);

      float InX = (InWidth * areaWidth) / 100.0f;
      if (InX < 0.0f)
        InX = 0.0f;
      else
        if (InX > 100.0f)
          InX = 100.0f;
      this.GetDefaultChartArea().InnerPlotPosition.X = InX;
      float Width = (areaWidth * (areaWidth - (InWidth + OutWidth))) / 100.0f;
      if (Width < 0.0f)
        Width = 0.0f;
      else
        if (Width > 100.0f)
          Width = 100.0f;
      this.GetDefaultChartArea().InnerPlotPosition.Width = Width;

      // Axis labels are hidden because this layout leaves no margin for them.
      SetLabelState(false);
    }

    /// <summary>
    /// Calculate where the plot area should be based on label positions
    /// </summary>
    private void CalculateChartDrawingArea()
    {
      // A chart of 2 pixels or less is left as is. This return comes before the try block, so
      // ReCalc and InvalidateDisplay are skipped too.
      if (chartImplementation.Height <= 2 ||
        chartImplementation.Width <= 2)
        return;
      try
      {
        GetValidFontHeight(this.Font);

        // Font height as a percentage of chart size; every margin below is a multiple of it. For
        // example, a 13 px font on a 400 x 800 chart gives vPercent 3.25 and hPercent 1.625.
        float vPercent = this.Font.GetHeight() * 100 / chartImplementation.Height;
        float hPercent = this.Font.GetHeight() * 100 / chartImplementation.Width;

        // if the value axis is turned off, this is all easy, maximize the plot area!
        if (ValueAxisLabel == aaValueAxisLabelEnumeration.NoScale)
        {
          // Returning inside the try still runs the finally block, so the area is recalculated.
          MaximizeThePlotArea();
          return;
        }

        // adjust room for settings button and resize bar if control is in real time mode
        if (m_RTTrendControlMode)
        {
          if (ShowPenSelector)
            splitterList.Height = 2;
          else
            splitterList.Height = 1;
        }

        // RT trend mode: if we don't need to display labels, then don't leave any room for it
        if (m_RTTrendControlMode)
        {
          GetDefaultChartArea().TrendLabelsDisplay = TrendLabelsDisplay;
          if (TrendLabelsDisplay == aaWaterMarkSettingEnumeration.Off)
          {
            GetDefaultChartArea().InnerPlotPosition.X = 0.0f;
            GetDefaultChartArea().InnerPlotPosition.Y = 0.0f;
            GetDefaultChartArea().InnerPlotPosition.Width = 100.0f;
            GetDefaultChartArea().InnerPlotPosition.Height = 100.0f;
            // The label-less RT layout also goes through the finally block.
            return;
          }
        }

        #region plot area vertical

        GetDefaultChartArea().Position.Y = 0.1f * vPercent;
        float OutHeight = GetDefaultChartArea().Position.Height =
            100.0f - (2.0f * GetDefaultChartArea().Position.Y);

        float InY;
        if (m_RTTrendControlMode)
        {
          if (ShowTimeAxisCursors)
          {
            // add 1.5 to allow for time cursor marks
            InY = vPercent * 3.5f;
          }
          else
          {
            InY = vPercent * 2.0f;
          }
          // 4 to account for the amount above the time axis that the time indicator goes
          float Height = vPercent * 4.0f;

          if (InY < 0.0f)
            InY = 0.0f;
          else
            if (InY > 100.0f)
              InY = 100.0f;
          GetDefaultChartArea().InnerPlotPosition.Y = InY;

          float InHeight = OutHeight - (InY + Height);
          if (InHeight < 0.0f)
            InHeight = 0.0f;
          else
            if (InHeight > 100.0f)
              InHeight = 100.0f;
          GetDefaultChartArea().InnerPlotPosition.Height = InHeight;
        }
        else
        {
          // Worked example with vPercent 3.25: Position.Y 0.325 gives OutHeight 99.35. InY = 13.81
          // for a trend or 6.89 for XY, and Height = 17.06.
          InY = vPercent *
            (this.IsXYScatterPlotChartType ? 2.12f : 4.25f);
          float Height = vPercent * 5.25f;

          float realY = OutHeight * InY / 100f;
          if (realY < 0f)
          {
            realY = 0f;
          }
          else if (realY > 100f)
          {
            realY = 100f;
          }
          GetDefaultChartArea().InnerPlotPosition.Y = realY;

          // Inner positions are percentages of the chart area, so they are scaled by OutHeight.
          // With the numbers above, a trend gets 99.35 * (99.35 - 30.88) / 100 = 68.03.
          float realHeight = OutHeight * (OutHeight - (InY + Height)) / 100f;
          if (realHeight < 0f)
          {
            realHeight = 0f;
          }
          else if (realHeight > 100f)
          {
            realHeight = 100f;
          }
          GetDefaultChartArea().InnerPlotPosition.Height = realHeight;
        }
        #endregion plot area vertical

        #region plot area horizontal

        float InWidth = hPercent * 6.0f;
        float OutWidth = hPercent * 3.0f;

        if (m_RTTrendControlMode)
        {
          // if the value axis has no labels, further compress the amount of room we need
          Axis a = GetValueAxis();
          int valueAxisMaximumLength = 0;
          if (a != null)
            valueAxisMaximumLength = a.Maximum.ToString().Length;
          // The left margin grows with the printed width of the axis maximum plus decimals. For
          // example, "100" with 2 decimals gives a factor of 0.5 + 5 * 0.1 = 1.0; with no selected
          // item the factor is 0.7.
          if (SelectedItem != null)
            InWidth *= 0.5f + ((valueAxisMaximumLength + SelectedItem.DecimalPlaces) * 0.1f);
          else
            InWidth *= 0.7f;
          OutWidth *= 0.6f;
        }

        GetDefaultChartArea().Position.X = 0.1f * hPercent;
        float areaWidth = GetDefaultChartArea().Position.Width =
          100.0f - (2.0f * GetDefaultChartArea().Position.X);

        float InX = (InWidth * areaWidth) / 100.0f;
        if (InX < 0.0f)
          InX = 0.0f;
        else
          if (InX > 100.0f)
            InX = 100.0f;
        GetDefaultChartArea().InnerPlotPosition.X = InX;

        // With hPercent 1.625: InWidth 9.75, OutWidth 4.875, areaWidth 99.675, InX 9.72 and Width
        // 99.675 * 85.05 / 100 = 84.77.
        float Width = (areaWidth * (areaWidth - (InWidth + OutWidth))) / 100.0f;
        if (Width < 0.0f)
          Width = 0.0f;
        else
          if (Width > 100.0f)
            Width = 100.0f;
        GetDefaultChartArea().InnerPlotPosition.Width = Width;

        #endregion plot area horizontal
      }
      catch (Exception ex)
      {
        // Layout errors are logged and not rethrown. The finally block still recalculates and
        // flags a redraw.
        ElleLix.Diagnostics.Logger.LogError(ex.ToString());
      }
      finally
      {
        GetDefaultChartArea().ReCalc();
        InvalidateDisplay = true;
      }
    }

    /// <summary>
    /// Sets the gridline frequency and the interval value of the time axis
    /// </summary>
    private void SetTimeAxisGridAndInterval()
    {
      // calculate what the interval for the value axis labels should be to show about 6 axis labels
      double interval = (GetTimeAxis().Maximum - GetTimeAxis().Minimum) /
        ((this.IsXYScatterPlotChartType)
        ?
        NumXValueAxisLabels - 1
        :
        NumTimeAxisValues - 1);

      // Axis range divided into label gaps. For example, a 0..1 axis with 7 labels gives 1/6; the
      // gridline count per label then subdivides it. The label count must exceed 1.
      GetTimeAxis().Interval = GetTimeAxis2().Interval = interval;
      GetTimeAxis().MajorGrid.Interval =
        interval / ((this.IsXYScatterPlotChartType)
        ?
        NumXValueAxisGridLinesPerLabel
        :
        NumTimeAxisGridPerValue);
    }

    /// <summary>
    /// Sets the time axis labels and tickmarks
    /// </summary>
    private void SetTimeAxisLabels()
    {
      // Without servers, neither the existing custom labels nor the ornamental series are touched.
      if (m_servers == null)
        return;

      // Clear Old Custom Labels, we will write our own
      ((AxisLabels)this.GetTimeAxis()).CustomLabels.Clear();

      ((Grid)GetTimeAxis().MajorTickMark).Enabled = (Items.Length != 0);

      // turn on the display of labels, labels, and pointcounts if there is data to display
      if (Items.Length != 0)
      {
        SetTimeAxisTitle();

        if (this.IsXYScatterPlotChartType)
        {
          SetXAxisLabels();
        }
        else
        {
          // assign a font to labels
          ((AxisLabels)this.GetTimeAxis()).LabelStyle.FontColor = TimeAxisLabelColor;

          if (IsAbsoluteDateMode)
          {
            SetAbsoluteTimeAxisLabels();
          }
          else
          {
            SetRelativeTimeAxisLabels();
          }
        }
        PresentCursorLabels();
      }

      // Ornamental series are rebuilt even when there are no items.
      this.RebuildOrnamentalSeries();
    }

    internal string FormatTimeOffset(TimeSpan offset)
    {
      // Absolute mode returns the offset itself. Relative mode returns the date and time in the
      // view time zone.
      if (IsAbsoluteDateMode)
        return aaTimeOffsetFormat.ToCanonicalForm(offset);

      // else format the time offset in global time, but relative to reference time

      DateTime dt = this.StartTimeFromOffset(offset);

      string shortDate = dt.ToShortDateString();

      string longTime = dt.ToLongTimeString();

      return shortDate + " " + longTime;
    }

    internal DateTime StartTimeFromOffset(TimeSpan offset)
    {
      // StartTimeFromOffset and TimeOffsetFromStartTime are inverses through the view time zone
      // and the reference time.
      return this.Options.TimeZone.FromUtc(this.TimeRangePicker.ReferenceTimeUTC + offset);
    }

    internal TimeSpan TimeOffsetFromStartTime(DateTime dt)
    {
      return this.Options.TimeZone.ToUtc(dt) - this.TimeRangePicker.ReferenceTimeUTC;
    }

    /// <summary>
    /// Sets the time axis labels and tickmarks
    /// </summary>
    private void SetAbsoluteTimeAxisLabels()
    {
      // calculate the UTC start time for this axis (may be offset for trendItem)
      DateTime startTime = this.StartTime;
      DateTime endTime = this.EndTime;

      aaTimeZone timeZone = this.Options.TimeZone;

      ITrendItemImpl trendItem = this.SelectedItem;
      if (trendItem != null)
      {
        // Labels follow the selected item's time offset, so they show the times that item's data
        // is plotted at.
        startTime += trendItem.TimeOffset;
        endTime += trendItem.TimeOffset;
      }

      // use as tag for adding labels
      double timeTag = 0;

      // depending on number of numTimeAxisValues calculate ticks to space axis
      // labels the width of clientRectangle.  This is the same as -range
      long ticksForInterval = this.TimeSpan.Ticks / (NumTimeAxisValues - 1);

      // depending on the time format label the labels on the axis
      // timeAxis is labelsformat is using custom nomimalTimeFormat
      string timeAxisLabelFormat = this.TimeRangePicker.Format;

      // Tick steps are TimeSpan / (NumTimeAxisValues - 1). For example, 1 hour with 7 labels gives
      // 10 minutes per step.
      for (int index = 0; index < NumTimeAxisValues; ++index)
      {
        string labelText = "";
        if (timeAxisLabelFormat.CompareTo(aaFormatUtilities.NominalDateTimeFormat) == 0)
        {
          string shortDate = timeZone.FromUtc(startTime).ToShortDateString();
          // local to view time zone
          DateTime labelTime = timeZone.FromUtc(startTime);
          DateTime endTimeLocal = this.Options.TimeZone.FromUtc(endTime);
          // Integer tick division can leave the last step short of the end, so the last label
          // shows the end time exactly.
          if (index == NumTimeAxisValues - 1 && labelTime != endTimeLocal)
          {
            labelTime = endTimeLocal;
          }

          string longTime = labelTime.ToLongTimeString();

          // If we are here, we don't have to worry about RT mode, so just look at our subtype
          if (this.TimeSpan.TotalMilliseconds < MSRESOLUTIONTHRESHOLD ||
            LiveMode && LiveModeIntervalMS < TOGGLE_CHART_TYPE_MS)
          {
            longTime = timeZone.FromUtc(startTime).ToString(aaFormatUtilities.LongTimeFormatMillisecondPrecision);
          }

          // Turn longDate + LongTime around if we have less
          // than two days (leaving room for weekday)
          if (this.TimeSpan.TotalDays > 2.0)
          {
            labelText = shortDate + "\n" + longTime;
          }
          else
          {
            labelText = longTime + "\n" + shortDate;
          }
        }
        else
        {
          // handles the regualr case
          labelText = timeZone.FromUtc(startTime).ToString(timeAxisLabelFormat);
        }

        // position the timeAxisLabels evenly on x-axis
        double fromPosition = timeTag - GetTimeAxis().Interval;
        double toPosition = timeTag + GetTimeAxis().Interval;

        ((AxisLabels)this.GetTimeAxis()).CustomLabels.Add(
          fromPosition,
          toPosition,
          labelText);

        // make next tag time
        startTime = startTime.AddTicks(ticksForInterval);

        // move next label location over
        timeTag += GetTimeAxis().Interval;
      }
    }

    /// <summary>
    /// Sets the time axis labels and tickmarks
    /// </summary>
    private void SetRelativeTimeAxisLabels()
    {
      // create relative time labels
      TimeSpan[] labels = new TimeSpan[NumTimeAxisValues];
      // Labels are offsets from the reference time, not clock times.
      long ticksForStartTime = (this.StartTime - this.TimeRangePicker.ReferenceTimeUTC).Ticks;
      long ticksForInterval = this.TimeSpan.Ticks / (NumTimeAxisValues - 1);

      for (int labelIndex = 0; labelIndex < NumTimeAxisValues; ++labelIndex)
      {
        labels[labelIndex] = new TimeSpan(ticksForStartTime);
        ticksForStartTime += ticksForInterval;
      }

      // convert the labels timeSpans to relative time strings
      string[] labelText = aaTimeOffsetFormat.ToShortForm(labels);

      // we want to centerpoint the string "Relative" to the middle of the time axis
      // mark the middle time string and add the word "Relative"
      int middle = NumTimeAxisValues / 2;

      bool isNumberOddLabels = true;
      if (NumTimeAxisValues == middle * 2)
      {
        isNumberOddLabels = false;
      }

      // The leading newline puts the word on the line below the time labels.
      string relativeText = "\n" + s_localizer.GetString("aaTrend_Relative");

      // With an odd count, such as 7 (middle 3), the middle label sits at the axis centre and
      // carries the word itself.
      if (isNumberOddLabels)
      {
        labelText[middle] = labelText[middle] + relativeText;
      }

      // present the labels on the time axis
      double counter = 0;

      for (int i = 0; i < NumTimeAxisValues; ++i)
      {
        // position the timeAxisLabels evenly on x-axis
        double fromPosition = counter - GetTimeAxis().Interval;
        double toPosition = counter + GetTimeAxis().Interval;

        ((AxisLabels)this.GetTimeAxis()).CustomLabels.Add(
          fromPosition,
          toPosition,
          labelText[i]);

        // move next label location over
        counter += GetTimeAxis().Interval;
      }

      // if we have an even number of labels on the timeaxis
      // add the relative to the middle of our labels
      if (!isNumberOddLabels)
      {
        // With an even count, such as 6 (middle 3), this label spans 2I..3I. Its centre, 2.5I, is
        // the axis centre between the two middle labels.
        double position = (middle) * GetTimeAxis().Interval;
        ((AxisLabels)this.GetTimeAxis()).CustomLabels.Add(
          position - GetTimeAxis().Interval,
          position,
          relativeText);
      }
    }

    private void SetXAxisLabels()
    {
      Axis timeAxis = this.GetTimeAxis();
      ((AxisLabels)this.GetTimeAxis()).CustomLabels.Clear();

      aaTrendItem trendItem = this.SelectedItem as aaTrendItem;

      if (trendItem != null)
        trendItem = trendItem.XAxisTrendItem as aaTrendItem;

      if (trendItem != null)
      {
        // set the color of the custom labels to the same as the trend item
        ((AxisLabels)timeAxis).LabelStyle.FontColor = trendItem.PenColor;

        switch (trendItem.Tag.TypeAsTagType)
        {
          case aaTagType.Discrete:
            // Discrete tags get two labels, at the normalized positions of states 0 and 1. Each
            // spans one state step either side.
            double farstate = trendItem.ToNormalized(1.0);
            double nearstate = trendItem.ToNormalized(0.0);
            double stepstates = farstate - nearstate;
            ((AxisLabels)(timeAxis)).CustomLabels.Add(
              nearstate - stepstates,
              nearstate + stepstates,
              trendItem.Tag.Message0);
            ((AxisLabels)(timeAxis)).CustomLabels.Add(
              farstate - stepstates,
              farstate + stepstates,
              trendItem.Tag.Message1);
            break;

          case aaTagType.String:
            ((AxisLabels)(timeAxis)).CustomLabels.Add(
              -0.1,
              0.1,
              String.Empty);

            break;

          case aaTagType.Table:

            ((AxisLabels)(timeAxis)).CustomLabels.Add(
              -0.1,
              0.1,
              String.Empty);
            break;
          case aaTagType.Integer:
          case aaTagType.Real:
            {
              // create the axis marks
              ((Grid)timeAxis.MajorTickMark).Enabled = true;
              double time = timeAxis.MajorGrid.Interval / 2.0;

              // redo the value labels as its easier
              double valueTag = trendItem.BottomY;
              // valueInc steps in engineering units, while normalizedValueInc steps the position.
              // Both advance once per label from the bottom of the item's range.
              double valueInc = (trendItem.TopY - valueTag) / (NumXValueAxisLabels - 1);
              double normalizedValueInc = ((trendItem.NormalizedTopY - trendItem.NormalizedBottomY) - 0.002) / (NumXValueAxisLabels - 1);
              // The strict comparison with NormalizedTopY stops before the top. The 0.002 taken
              // from the range keeps the last label from being cut off by rounding.
              for (double normalizedValue = trendItem.NormalizedBottomY + VALUEAXISTWEAK; normalizedValue < trendItem.NormalizedTopY; normalizedValue += normalizedValueInc)
              {
                // position the timeAxisLabels evenly on x-axis
                double fromPosition = normalizedValue - timeAxis.Interval;
                double toPosition = normalizedValue + timeAxis.Interval;

                ((AxisLabels)(timeAxis)).CustomLabels.Add(
                                  fromPosition,
                                  toPosition,
                                  valueTag.ToString(trendItem.ValueFormattingString));
                // move next label location over
                valueTag += valueInc;
              }

              break;
            }
          case aaTagType.Empty:
            break;
        }
      }

      // Setup the Empty axis
      // We are doing this for 
      // 1) String tags
      // 2) Empty or unsupported data type tags
      // 3) TrendItem not set
      if (((AxisLabels)(timeAxis)).CustomLabels.Count == 0)
      {
        ((AxisLabels)(timeAxis)).CustomLabels.Add(
          -0.1,
          0.1,
          String.Empty);
      }
    }

    /// <summary>
    /// Present the cursor display on the time axis
    /// </summary>
    private void PresentCursorLabels()
    {
      if (this.IsXYScatterPlotChartType)
      {
        PresentXYCursorLabels();
      }
      else
      {
        PresentTrendCursorLabels();

        if (this.canUpdateCursorValuesInPenList == true)
        {
          // Pen-list cursor columns are updated except when the RT control is in design mode.
          if (this.RTTrendControlMode == false ||
              (this.RTTrendControlMode == true && this.RTTrendControlDesignMode == false))
          {
            this.UpdateCursorValues();
          }
        }
      }
    }

    /// <summary>
    /// In XY mode the value cursors read the selected item. The time-axis (X) cursors read that
    /// item's X-axis item.
    /// </summary>
    private void PresentXYCursorLabels()
    {
      Axis timeAxis = this.GetTimeAxis2();
      ((AxisLabels)timeAxis).CustomLabels.Clear();

      aaTrendItem item = this.SelectedItem as aaTrendItem;

      // present the value axis cursor labels
      if (this.ShowValueAxisCursors)
      {
        StringBuilder cursorTitle = new StringBuilder(s_localizer.GetString("aaTrend_YValueCursor"));
        StringBuilder cursor1Label = new StringBuilder("[1]:");
        StringBuilder cursor2Label = new StringBuilder("[2]:");
        StringBuilder diffLabel = new StringBuilder();
        if (item != null && item.IsNumeric)
        {
          double value1 = double.NaN;
          AppendValueCursorValue(cursor1Label, ref value1, m_valueAxisCursor1, item);
          double value2 = double.NaN;
          AppendValueCursorValue(cursor2Label, ref value2, m_valueAxisCursor2, item);
          if (!(double.IsNaN(value1) || double.IsNaN(value2)))
            diffLabel.Append('[').Append(s_localizer.GetString("aaTrend_ValueCursorDiff")).Append("]: ").Append((value2 - value1).ToString(item.ValueFormattingString));
        }

        double left = timeAxis.Minimum;
        // Value cursor pieces are laid out left to right from the axis minimum.
        AddLabelPieceLeft(timeAxis, ref left, cursorTitle, LabelRow.First, Color.Black);
        AddLabelPieceLeft(timeAxis, ref left, cursor1Label, LabelRow.First, ValueAxisCursor1Pen.Color);
        AddLabelPieceLeft(timeAxis, ref left, cursor2Label, LabelRow.First, ValueAxisCursor2Pen.Color);
        AddLabelPieceLeft(timeAxis, ref left, diffLabel, LabelRow.First, Color.Black);
      }

      // present the time axis cursor labels
      if (this.ShowTimeAxisCursors)
      {
        if (item != null)
          item = item.XAxisTrendItem as aaTrendItem;

        StringBuilder cursorTitle = new StringBuilder(s_localizer.GetString("aaTrend_XValueCursor"));
        StringBuilder cursor1Label = new StringBuilder("[1]:");
        StringBuilder cursor2Label = new StringBuilder("[2]:");
        StringBuilder diffLabel = new StringBuilder();
        if (item != null && item.IsNumeric)
        {
          double value1 = double.NaN;
          AppendValueCursorValue(cursor1Label, ref value1, m_timeAxisCursor1, item);
          double value2 = double.NaN;
          AppendValueCursorValue(cursor2Label, ref value2, m_timeAxisCursor2, item);
          if (!(double.IsNaN(value1) || double.IsNaN(value2)))
            diffLabel.Append('[').Append(s_localizer.GetString("aaTrend_ValueCursorDiff")).Append("]: ").Append((value2 - value1).ToString(item.ValueFormattingString));
        }

        double right = timeAxis.Maximum;
        // These pieces are laid out right to left from the maximum. They are added in reverse
        // reading order so they read title, [1], [2], difference.
        AddLabelPiece(timeAxis, ref right, diffLabel, LabelRow.First, Color.Black);
        AddLabelPiece(timeAxis, ref right, cursor2Label, LabelRow.First, TimeAxisCursor2Pen.Color);
        AddLabelPiece(timeAxis, ref right, cursor1Label, LabelRow.First, TimeAxisCursor1Pen.Color);
        AddLabelPiece(timeAxis, ref right, cursorTitle, LabelRow.First, Color.Black);
      }

      // A blank label keeps the secondary axis row present.
      if (timeAxis.CustomLabels.Count == 0)
      {
        timeAxis.CustomLabels.Add(
          new CustomLabel(
            timeAxis.Minimum,
            timeAxis.Maximum,
            " ",
            LabelRow.First,
            LabelMark.None));
      }

    }

    private void UpdateCursorValues()
    {
      string valueAtCursor1 = string.Empty;
      ITrendPoint dataItem1 = null;
      string altLabel1 = null;
      string valueAtCursor2 = string.Empty;

      foreach (ITrendItemImpl trendItem in this.Items)
      {
        aaTrendItem aTrendItem = trendItem as aaTrendItem;
        if (aTrendItem == null)
          continue;

        // Per-item reset keeps one item's cursor text from carrying over to the next.
        valueAtCursor1 = string.Empty;
        dataItem1 = null;
        altLabel1 = null;
        valueAtCursor2 = string.Empty;

        aTrendItem.ValueAtCursor(
        aTrendItem.FromNormalizedTime(
        m_timeAxisCursor1.Position),
        ref dataItem1,
        ref valueAtCursor1,
        ref  altLabel1);

        // The point and alternate-label variables are reused for cursor 2 and must be cleared
        // first.
        dataItem1 = null;
        altLabel1 = null;
        aTrendItem.ValueAtCursor(
        aTrendItem.FromNormalizedTime(m_timeAxisCursor2.Position),
        ref dataItem1,
        ref valueAtCursor2,
        ref altLabel1);

        // Update the Cursor 1 and Cursor 2 values in aaTrendPenInfo.
        this.trendItemsList.UpdateCursorColumns(aTrendItem,
          valueAtCursor1, valueAtCursor2);
      }
    }

    private void PresentTrendCursorLabels()
    {
      Axis timeAxis = this.GetTimeAxis2();
      ((AxisLabels)timeAxis).CustomLabels.Clear();

      aaTrendItem item = this.SelectedItem as aaTrendItem;

      // Display the difference between the two time cursors if both are their 
      // times are within the StartTime and EndTime of the chart view.
      if (this.ShowTimeAxisCursors && this.SelectedItemVisible)
      {
        aaTimeZone timeZone = this.Options.TimeZone;

        bool isAbsoluteDateMode;
        string timeFormat = TimeAxisLabelFormat(out isAbsoluteDateMode);

        aaTrendPoint cursorTrendItem1 = null;
        string altLabel1 = "";
        // Cursor 1 is shown on the second label row and cursor 2 on the first.
        DateTime cursorTime1 = PresentTimeAxisCursor(timeAxis, m_timeAxisCursor1,
          LabelRow.Second, item, timeZone, timeFormat, out cursorTrendItem1, out altLabel1);

        aaTrendPoint cursorTrendItem2 = null;
        // altLabel1 is overwritten here, so the difference text uses cursor 2's alternate label.
        DateTime cursorTime2 = PresentTimeAxisCursor(timeAxis, m_timeAxisCursor2,
          LabelRow.First, item, timeZone, timeFormat, out cursorTrendItem2, out altLabel1);

        // Show the difference in values between the cursors as an optional extra parameter.
        if (this.ShowTimeAxisCursorDifference)
        {
          string valueString = "";

          if (cursorTrendItem1 != null && cursorTrendItem2 != null)
          {
            if (cursorTrendItem1.Empty || cursorTrendItem2.Empty)
            {
              // Empty values cannot be differenced, use NullText instead.
              valueString = aaUtilities.NullText + " ";
            }
            else if (item.IsValueAtCursorEmpty)
            {
              // No value at all to display at the left or right of the time axis
              // because there is no data at all available.

              valueString = "";
              // The flag is consumed: it is cleared once the blank text has been produced.
              item.IsValueAtCursorEmpty = false;
            }
            else
            {
              valueString = (cursorTrendItem2.Value - cursorTrendItem1.Value).ToString(item.ValueFormattingString)
                + altLabel1 + " ";
            }
          }

          string differenceText = valueString + "(" + TimeDifferenceToString(cursorTime1, cursorTime2, isAbsoluteDateMode) + ") ";

          // Present the difference between the cursors near the right side of the time axis.
          double differenceWidth = MeasureLabel(timeAxis, differenceText);
          // The difference is right-aligned against the axis maximum on the first row.
          CustomLabel differenceValueCustom = new CustomLabel(
            timeAxis.Maximum - differenceWidth, timeAxis.Maximum, differenceText,
            LabelRow.First,
            LabelMark.None);

          timeAxis.CustomLabels.Add(differenceValueCustom);
        }
      }

      // make a dummy label to ensure the time axis is minimally present
      if (timeAxis.CustomLabels.Count == 0)
      {
        CustomLabel dummyLabel = new CustomLabel(
          timeAxis.Minimum,
          timeAxis.Maximum,
          " ",
          LabelRow.First,
          LabelMark.None);
        timeAxis.CustomLabels.Add(dummyLabel);
      }

      if (this.ShowValueAxisCursors)
      {
        StringBuilder cursorTitle = new StringBuilder(s_localizer.GetString("aaTrend_ValueCursor"));
        StringBuilder cursor1Label = new StringBuilder("[1]:");
        StringBuilder cursor2Label = new StringBuilder("[2]:");
        StringBuilder diffLabel = new StringBuilder();
        if (item != null && item.IsNumeric)
        {
          double value1 = double.NaN;
          AppendValueCursorValue(cursor1Label, ref value1, m_valueAxisCursor1, item);
          double value2 = double.NaN;
          AppendValueCursorValue(cursor2Label, ref value2, m_valueAxisCursor2, item);
          if (!(double.IsNaN(value1) || double.IsNaN(value2)))
            diffLabel.Append('[').Append(s_localizer.GetString("aaTrend_ValueCursorDiff")).Append("]: ").Append((value2 - value1).ToString(item.ValueFormattingString));
        }

        double right = timeAxis.Maximum;
        // Value cursor pieces are right-aligned on the second row, added in reverse reading order.
        AddLabelPiece(timeAxis, ref right, diffLabel, LabelRow.Second, Color.Black);
        AddLabelPiece(timeAxis, ref right, cursor2Label, LabelRow.Second, ValueAxisCursor2Pen.Color);
        AddLabelPiece(timeAxis, ref right, cursor1Label, LabelRow.Second, ValueAxisCursor1Pen.Color);
        AddLabelPiece(timeAxis, ref right, cursorTitle, LabelRow.Second, Color.Black);
      }

      // Here we present point values at the two cursors.
      if (this.ShowValuesAtCursors)
        this.PresentValuesAtCursors();

    }

    private void AddLabelPiece(Axis a, ref double right, StringBuilder labelText, LabelRow row, Color labelColor)
    {
      string text = labelText.ToString();
      double textWidth = MeasureLabel(a, text);
      // Each piece ends where the previous one began. The caller's right edge moves left by the
      // text width.
      CustomLabel c = new CustomLabel(right - textWidth, right, text, row, LabelMark.None);
      c.TextColor = labelColor;
      a.CustomLabels.Add(c);
      right -= textWidth;
    }

    private void AddLabelPieceLeft(Axis a, ref double left, StringBuilder labelText, LabelRow row, Color labelColor)
    {
      string text = labelText.ToString();
      double textWidth = MeasureLabel(a, text);
      // Mirror of AddLabelPiece: the left edge moves right by the text width.
      CustomLabel c = new CustomLabel(left, left + textWidth, text, row, LabelMark.None);
      c.TextColor = labelColor;
      a.CustomLabels.Add(c);
      left += textWidth;
    }

    private void AppendValueCursorValue(StringBuilder sb, ref double cursorValue, aaTrendCursor cursor, aaTrendItem item)
    {
      double cursorNormalized = cursor.Position;
      // A NaN cursor or a position outside the item's normalized range appends nothing and leaves
      // cursorValue NaN. Callers then show no difference.
      if (!double.IsNaN(cursorNormalized))
      {
        // Ensure the cursor is within the bounds of the current normalized axis
        if (cursorNormalized <= item.NormalizedTopY && cursorNormalized >= item.NormalizedBottomY)
        {
          // Get the denormalized equivalent of the normalized cursor value
          // This value is what will be seen in the value axis labels
          double cursorValueNotNormalized = item.FromNormalized(cursorNormalized);

          if ((aaTagType.Real == item.Tag.TypeAsTagType) ||
            (aaTagType.Integer == item.Tag.TypeAsTagType))
          {
            // get the value formatting string for this tag
            sb.Append(' ').Append(cursorValueNotNormalized.ToString(item.ValueFormattingString));
            // Only Real and Integer tags set cursorValue, so discrete tags never produce a
            // difference.
            cursorValue = cursorValueNotNormalized;
          }
          else
          {
            // This is a discrete value
            if (cursorValueNotNormalized <= 0.0)
            {
              sb.Append(' ').Append(item.Tag.Message0);
            }
            else if (cursorValueNotNormalized >= 1.0)
            {
              sb.Append(' ').Append(item.Tag.Message1);
            }
          }
        }
      }
    }

    /// <summary>
    /// Measure the width of a label in axis units
    /// </summary>
    private double MeasureLabel(Axis xAxis, string labelText)
    {
      using (Graphics graphics = CreateGraphics())
      {
        // The appended dash adds a character of spacing between adjacent pieces.
        SizeF textSize = graphics.MeasureString(labelText + "-", xAxis.LabelStyle.Font);
        // Converts pixels to axis units. For example, a 0..1 axis, 60 px of text and a 600 px plot
        // give 0.1.
        return (xAxis.Maximum - xAxis.Minimum) * textSize.Width / PlotAreaWidth;
      }
    }

    /// <summary>
    /// Two percentages multiplied, divided by 10000, give pixels. For example, 800 * 99.675 * 84.77
    /// / 10000 is about 676 px.
    /// </summary>
    private double PlotAreaWidth
    {
      get
      {
        // the width adjustment for 3D essentially ends up changing a 10 by 10 view into a
        // 10.8 by 9.2 view, thus why we multiple by .8 for 3D.
        return ((this.Enable3D) ? 0.8 : 1.0) * chartImplementation.Width * GetDefaultChartArea().Position.Width *
          GetDefaultChartArea().InnerPlotPosition.Width / 10000.0;
      }
    }

    private double PlotAreaHeight
    {
      get
      {
        // Same percentage-to-pixel conversion as PlotAreaWidth, with no 3D adjustment.
        return chartImplementation.Height * GetDefaultChartArea().Position.Height *
          GetDefaultChartArea().InnerPlotPosition.Height / 10000.0f;
      }
    }

  }
}
