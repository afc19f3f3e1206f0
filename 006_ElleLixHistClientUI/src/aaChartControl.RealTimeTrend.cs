/*
 * Adds interactive and real-time behaviour to the partial chart user control. A mouse drag draws a
 * rubber-band rectangle through a PostPaint handler, and on release it rescales the value axis,
 * the X axis or the time range as one undo step. Other paint handlers draw an unlicensed banner, a
 * replay-mode image and a target region, and each is skipped or shown according to the display
 * mode. For real-time trends the control builds a context menu and wraps freeze, run, refresh and
 * pen-move calls so that exceptions come back as false. New tags are appended to
 * m_rtItemsForRetrieval and to the chart's series, BuildRequestsForRTT turns those items into
 * m_requests, and DrawLiveData then feeds each pen's rows, keyed by PenID, into its trend item and
 * redraws it.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Microsoft.Win32;
using Dundas.Charting.WinControl;
using ElleLix.CommonUI.Diagnostics.Logging;
using ElleLix.Common.Diagnostics;
using System.Security.Permissions;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.Util.GenericTagPicker;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI.ChartSupport;
using ElleLix.HistClient.Command.CommandData;
using ElleLix.Common.Util;
using PaintEventHandler = Dundas.Charting.WinControl.PaintEventHandler;

namespace ElleLix.HistClient.UI
{
    public partial class aaChartControl
    : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        #region MT additions

        /// <summary>
        /// COnvert the CRV name to the trend name 
        /// </summary>
        /// <param name="crvName"></param>
        /// <returns></returns>
        private string CRVtoTrendName(string crvName)
        {
            // Keeps the directory and drops only the extension, so "dir\trend.crv" becomes
            // "dir\trend".
            return Path.Combine(
                  Path.GetDirectoryName(crvName),
                  Path.GetFileNameWithoutExtension(crvName));
        }

        #endregion //MT additions

        /// <summary>
        /// True only when the option is on, the chart is not 3D, at least one item exists and the
        /// mouse is over the plot area; the cursor logic below uses it to choose the crosshair.
        /// </summary>
        private bool RubberBandScalingActive
        {
            get
            {
                return (Options.RubberBandScaling &&
                        !Enable3D &&
                        Items.Length > 0 &&
                        MouseInPlotArea());
            }
        }

        private void SetMouseCursorBackToNormal()
        {
            // Cursors are chosen by priority: the wait cursor while connecting or refreshing wins
            // over the crosshair, and the crosshair wins over the default cursor.
            Action action = delegate
            {
                if (Connecting || UpdatingTrendFromRefresh)
                {
                    this.chartImplementation.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                }
                else if (RubberBandScalingActive)
                {
                    this.chartImplementation.Cursor = System.Windows.Forms.Cursors.Cross;
                }
                else
                {
                    this.chartImplementation.Cursor = System.Windows.Forms.Cursors.Default;
                }
            };
            // When this runs off the UI thread the change is queued with BeginInvoke, so the
            // cursor updates after this method has returned rather than before.
            if (this.chartImplementation.InvokeRequired)
            {
                this.chartImplementation.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }


        #region Rubber band scaling (Alt-down drag activated)
        void StartRubberBandScalingDrag(int mouseX, int mouseY)
        {
            // The anchor point, in pixels, is shared with StopRubberBandScalingDrag and with the
            // paint handler, which both measure the rectangle from it.
            m_rubberBandScalingMouseX = mouseX;
            m_rubberBandScalingMouseY = mouseY;
            m_bRubberBandScalingInDrag = true;

            // While the handler stays subscribed, every repaint during the drag draws the
            // rectangle; the stop method removes it with an equal delegate to the same method.
            chartImplementation.PostPaint += new PaintEventHandler(RubberBandScalingPostPaint);
        }


        void StopRubberBandScalingDrag(int mouseX, int mouseY)
        {
            // A mouse-up without a matching start does nothing, so the handler is never removed
            // twice and no scaling happens.
            if (m_bRubberBandScalingInDrag)
            {
                m_bRubberBandScalingInDrag = false;

                chartImplementation.PostPaint -= new PaintEventHandler(RubberBandScalingPostPaint);

                // Stays true only when neither axis was rescaled, in which case a redraw is forced
                // so the rectangle drawn during the drag is cleared.
                bool invalidateDisplayNeeded = true;

                // Sum multiple changes to a single undo

                bool undoConsolidation = UndoConsolidationStart();

                // Value axis

                if (Math.Abs(m_rubberBandScalingMouseY - mouseY) > s_minRubberBand)
                {
                   {
                       // The value axis changes only when the vertical drag exceeds
                       // s_minRubberBand and traces are not stacked. XY scatter plots rescale
                       // their Y-axis items, and other charts rescale either all items or only the
                       // selected ones, as the option chooses.
                       if (!StackTraces)
                       {
                           RubberBandScaleValues(
                               GetValueAxis(),
                               m_rubberBandScalingMouseY,
                               mouseY,
                               IsXYScatterPlotChartType ?
                               GetXAxisItems(false) :
                               Options.ApplyRubberBandToAllTags ?
                               this.Items :
                               this.SelectedItems);

                           invalidateDisplayNeeded = false;
                       }
                   }
                }

                // Time/X axis

                if (Math.Abs(m_rubberBandScalingMouseX - mouseX) > s_minRubberBand)
                {
                    // In an XY scatter plot the time axis carries X values, so those items are
                    // rescaled by value; in a trend chart the drag narrows the time range instead.
                    if (IsXYScatterPlotChartType)
                    {
                        RubberBandScaleValues(
                            GetTimeAxis(),
                            m_rubberBandScalingMouseX,
                            mouseX,
                            GetXAxisItems(true));
                    }
                    else
                    {
                        RubberBandScaleTime(mouseX);
                    }

                    invalidateDisplayNeeded = false;
                }

                // Ending the consolidation here makes a drag that changed both axes undo as a
                // single step.
                UndoConsolidationEnd(undoConsolidation);

                if (invalidateDisplayNeeded)
                {
                    InvalidateDisplay = true;    // With mouse drag, somehow we do not get a redraw even though the display changes
                }
            }
        }

        void RubberBandScaleTime(int mouseX)
        {
            // The start comes from the unclipped anchor pixel, while the end is clipped to the
            // axis so that releasing past the plot edge stops at that edge.
            DateTime newStartTime =
                FromNormalizedTime(
                    GetTimeAxis().PixelPositionToValue(
                        m_rubberBandScalingMouseX));

            DateTime newEndTime =
                FromNormalizedTime(
                    GetTimeAxis().PixelPositionToValue(
                        ClipToAxis(GetTimeAxis(), mouseX)));

            // Swaps the times when needed, so a right-to-left drag gives the same range as a
            // left-to-right one.
            OrderDateTimes(
                ref newStartTime,
                ref newEndTime);

            // The new range is clamped to the current one, so a rubber band can only zoom in. For
            // example, with a 10:00–11:00 range, a band from 10:20 that would reach 11:05 becomes
            // 10:20–11:00.
            if (newStartTime < StartTime)
            {
                newStartTime = StartTime;
            }

            if (newEndTime > EndTime)
            {
                newEndTime = EndTime;
            }

            // The result is applied as a custom time range through the picker rather than by
            // setting the axes directly.
            TimeRangePicker.SetStartAndEndTimesUTC(
                newStartTime,
                newEndTime,
                aaTimeRangeEnumeration.CustomTimeRange);

        }

        void RubberBandScaleValues(
            Axis axis,
            int mouseDown,
            int mouseUp,
            ICollection items)
        {
            // Only the release pixel is clipped to the axis; the press pixel is used as recorded.
            double axisMouseDown =
                axis.PixelPositionToValue(
                    mouseDown);

            double axisMouseUp =
                axis.PixelPositionToValue(
                    ClipToAxis(axis, mouseUp));

            // Both ends are turned into fractions of the current axis span. The field named
            // minimum holds the fraction of the larger value, capped at 1.0, and maximum holds the
            // fraction of the smaller value, floored at 0.0. On a 0–100 axis, a drag from 80 down
            // to 30 gives minimum 0.8 and maximum 0.3, so ScaleTrendItems receives (0.3, 0.8).
            double axisLength =
                axis.Maximum -
                axis.Minimum;

            double minimum =
                Math.Min(
                    (Math.Max(axisMouseDown, axisMouseUp) -
                     axis.Minimum) / axisLength,
                    1.0);

            double maximum =
                Math.Max(
                    (Math.Min(axisMouseDown, axisMouseUp) -
                     axis.Minimum) / axisLength,
                    0.0);

            ScaleTrendItems(items, maximum, minimum);
        }

        /// <summary>
        /// Restricted only when the display mode is Disabled; the paint handlers use this to stop
        /// drawing on top of the unlicensed banner.
        /// </summary>
        private bool IsRestricted()
        {
            if (DisplayMode == DisplayModeEnum.Disabled)
            {
                 return true;
            }
            return false;
        }

        void RubberBandScalingPostPaint(object sender, ChartPaintEventArgs e)
        {
            
            if (IsRestricted())
                return;
            // The mouse position is read at paint time, so the rectangle follows the cursor. Min
            // and Abs normalise the corner and size for any drag direction.
            Point mousePos = PointToClient(System.Windows.Forms.Control.MousePosition);

            e.ChartGraphics.DrawRectangle(
                OptionsInternal.RubberBandScalingPen,
                Math.Min(mousePos.X, m_rubberBandScalingMouseX),
                Math.Min(mousePos.Y, m_rubberBandScalingMouseY),
                Math.Abs(mousePos.X - m_rubberBandScalingMouseX),
                Math.Abs(mousePos.Y - m_rubberBandScalingMouseY));
        }

        #endregion // Rubber band scaling (Alt-down drag activated)

        #region Draw an annunciator message if the content is not licensed

        void NotLicensedPostPaint(object sender, ChartPaintEventArgs e)
        {
            // Only the first event's arguments are stored; later paints reuse those first-captured
            // arguments for the banner.
            if (m_chartPaintEventArgs == null)
            {
                m_chartPaintEventArgs = e;   // Hold on to this to draw the message *after* the display is disabled
            }

            NotLicensedPostPaintAction();           
        }

        private void NotLicensedPostPaintAction()
        {
            // The stored mode is reapplied before the check, so the restriction test reflects
            // m_DisplayMode.
            DisplayMode = m_DisplayMode;

            if (!IsRestricted())
                return;

            if (m_chartPaintEventArgs != null)
            {
                // Sizes are tried from largest to smallest, and the first one at which both lines
                // are narrower than the control is kept. If none fits, the loop ends on the last
                // size, 4, and that size is used.
                int[] fontSizes = new int[] { 26, 22, 20, 18, 16, 14, 12, 10, 8, 6, 4 };

                Font f = null;

                try
                {
                    string strMessage =
                        IsXYScatterPlotChartType && (m_trendXYPlotMode == Feature1DisplayModeEnum.DemoMode) ?
                        s_localizer.GetString("aaTrend_XYScatterPlotNotLicensed") :
                        s_localizer.GetString("aaTrend_TrendNotLicensed");

                    string strSeeLicenseStatus = s_localizer.GetString("aaTrend_SeeLicenseStatus");

                    // The banner covers the control's full width and height, not just the chart
                    // area.
                    float plotAreaWidth = this.chartImplementation.Right - this.chartImplementation.Left;
                    float plotAreaHeight = this.chartImplementation.Bottom - this.chartImplementation.Top;

                    for (int fontSizeIndex = 0; fontSizeIndex < fontSizes.Length; fontSizeIndex++)
                    {
                        f = new Font(
                           "Arial",
                           fontSizes[fontSizeIndex],
                           FontStyle.Regular);

                        SizeF textSize1 = m_chartPaintEventArgs.ChartGraphics.MeasureString(strMessage, f);
                        SizeF textSize2 = m_chartPaintEventArgs.ChartGraphics.MeasureString(strSeeLicenseStatus, f);

                        if ((textSize1.Width < plotAreaWidth) && (textSize2.Width < plotAreaWidth))
                        {
                            break;
                        }
                    }

                    // The whole area is filled first so the chart underneath is hidden. The text
                    // is then centred horizontally on the midpoint, for example at (200,150) for a
                    // 400×300 control; only Alignment is set, so the text starts at that vertical
                    // midpoint and runs down from it.
                    using (Brush backBrush = new SolidBrush(Color.CornflowerBlue))
                    {
                        using (Brush frontBrush = new SolidBrush(Color.DarkSlateBlue))
                        {
                            PointF stringLocation = new PointF(
                                plotAreaWidth / 2.0f,
                                plotAreaHeight / 2.0f);

                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Center;

                                m_chartPaintEventArgs.ChartGraphics.FillRectangle(backBrush, 0, 0, plotAreaWidth, plotAreaHeight);

                                m_chartPaintEventArgs.ChartGraphics.DrawString(
                                    strMessage + "\n" + strSeeLicenseStatus, f, 
                                    frontBrush,
                                    stringLocation,
                                    sf);
                            }
                        }
                    }

                    
                }
                finally
                {
                    // The last font created is disposed even when measuring or drawing throws.
                    if (f != null)
                    {
                        f.Dispose();
                    }
                }
            }

           
        }
        #endregion // Draw an annunciator message if the content is not licensed

        #region Utility methods
        /// <summary>
        /// Clamps a pixel coordinate to the span between the axis minimum and maximum, whichever
        /// pixel is smaller. For example, with the minimum at pixel 400, the maximum at pixel 50
        /// and an input of 20, the result is Max(50, Min(400, 20)) = 50.
        /// </summary>
        static double ClipToAxis(Axis a, double pixelPosition)
        {
            double minimumPixel =
                a.ValueToPixelPosition(a.Minimum);

            double maximumPixel =
                 a.ValueToPixelPosition(a.Maximum);

            if (minimumPixel < maximumPixel)
            {
                return Math.Max(minimumPixel, (Math.Min(maximumPixel, pixelPosition)));
            }
            else
            {
                return Math.Max(maximumPixel, Math.Min(minimumPixel, pixelPosition));
            }
        }
        #endregion // Utility methods

        #region OrnamentalSeries related
        void CreateOrnamentalSeries()
        {
            // The series is fetched by the same fixed name right after it is added, so the field
            // refers to the chart's own series object.
            string ornSeriesName = "$ORNAMENTAL_SERIES&SINGLETON";

            this.chartImplementation.Series.Add(ornSeriesName);

            m_ornamentalSeries = chartImplementation.Series[ornSeriesName];

            m_ornamentalSeries.ChartArea = DEFAULT_CHART_AREA;

            m_ornamentalSeries.Type = SeriesChartType.Point;

            m_ornamentalSeries.Font = this.Font;
        }

        void RebuildOrnamentalSeries()
        {
            // Points are cleared on every rebuild, and only XY scatter plots add new ones, so in
            // other chart types the series stays empty.
            OrnamentalSeries.Points.Clear();

            if (IsXYScatterPlotChartType)
            {
                // Each independent item adds points for the current range shifted by its own
                // TimeOffset.
                foreach (aaTrendItem i in SortIndependentItems)
                {
                    i.AddToOrnamentalSeries(
                        StartTime + i.TimeOffset,
                        EndTime + i.TimeOffset);
                }
            }

            InvalidateDisplay = true;
        }
        #endregion

        #region ReplayMode annunciation related
        void AnnunciateReplayMode()
        {
            // Nothing happens without the image. Removing the handler before adding it back keeps
            // at most one subscription, so repeated calls never draw the image twice.
            if (s_replayModeImage != null)
            {
                chartImplementation.PostPaint -= new PaintEventHandler(ReplayModePaint);

                if (InReplayMode)
                {
                    chartImplementation.PostPaint += new PaintEventHandler(ReplayModePaint);
                }

                InvalidateDisplay = true;
            }
        }

        void ReplayModePaint(object sender, ChartPaintEventArgs e)
        {
            if (IsRestricted())
                return;

            // The widths are integers, so the division truncates before the conversion to float: a
            // 500-pixel control with a 101-pixel image gives 199. The image's bottom sits 2 pixels
            // above the pixel of the value axis maximum.
            float imageX =
                (this.chartImplementation.Width - s_replayModeImage.Width) / 2;

            float imageY =
                (float)(GetValueAxis().ValueToPixelPosition(
                    GetValueAxis().Maximum) - s_replayModeImage.Height - 2);

            RectangleF imageRect =
                new RectangleF(imageX, imageY, s_replayModeImage.Width, s_replayModeImage.Height);

            e.ChartGraphics.DrawImage(s_replayModeImage, imageRect);

            using (Brush rrSpeedBrush = new SolidBrush(Color.Black))
            {
                using (StringFormat format = new StringFormat())
                {
                    // The playback speed is drawn to the right of the image, offset by 5% of the
                    // image width, in the value axis title font.
                    e.ChartGraphics.DrawString(
                        OptionsInternal.PlaybackSpeed.ToString(),
                        GetValueAxis().TitleFont,
                        rrSpeedBrush,
                        new PointF((float)(imageX + (float)s_replayModeImage.Width * 1.05), imageY),
                        format);
                }
            }
        }
        #endregion

        #region Chart type toggling


        public void ToggleChartType()
        {
            // Apply debouncing logic

            if (DateUtil.GetLocalCurrentTime() < m_soonestToggleChartType)
            {
                return;
            }

            m_soonestToggleChartType = DateUtil.GetLocalCurrentTime().AddMilliseconds(1000);

            // From an XY scatter plot the chart becomes a trend chart; from any other type it
            // becomes an XY scatter plot.
            ChartType = IsXYScatterPlotChartType ? aaChartType.aaTrendChart : aaChartType.aaXYScatterPlotChart;

            // After switching to XY scatter, every item has its alarm and event series removed.
            if (IsXYScatterPlotChartType == true)
            {
                foreach (aaTrendItem ti in this.Items)
                {
                    RemoveAlarmsAndEventSeries(ti);
                }
            }
        }
        #endregion

        #region Target region drawing
        void TargetRegionPrePaint(object sender, ChartPaintEventArgs e)
        {
            // Draws only for ChartArea senders, and only for the selected item when that item has
            // a target region.
            if (sender is ChartArea)
            {
                aaTrendItem ti = SelectedItem as aaTrendItem;

                if (ti != null)
                {
                    aaTargetRegion tr = ti.TargetRegionToDraw;

                    if (tr != null)
                    {
                        // The current clip is saved, narrowed to the axis bounds while the region
                        // is drawn, and then restored so later painting is not clipped.
                        Region r = e.ChartGraphics.Clip;

                        e.ChartGraphics.SetClip(this.AxisBounds);

                        tr.Draw(e.ChartGraphics, ti);

                        e.ChartGraphics.Clip = r;
                    }
                }
            }
        }

        private RectangleF AxisBounds
        {
            get
            {

                // The rectangle runs from the pixels of time 0 and value 1000 to those of time
                // 1000 and value 0, so both axes are treated as spanning 0 to 1000.
                double xRight =
                    GetTimeAxis().ValueToPixelPosition(0.0);

                double yBottom =
                    GetValueAxis().ValueToPixelPosition(1000.0);

                return new RectangleF(
                    (float)xRight,
                    (float)yBottom,
                    (float)(GetTimeAxis().ValueToPixelPosition(1000.0) - xRight),
                    (float)(GetValueAxis().ValueToPixelPosition(0.0) - yBottom));

            }
        }
        #endregion // Target region drawing
        #region Item handling

        internal int NextID()
        {
            // Pre-increment returns the updated counter, so each call yields a value one higher
            // than the last.
            return ++m_trendItemID;
        }

        #endregion // Item handling

        #region Highlighting

        public void SetPointProperties()
        {
            // The selected item is cast to aaTrendItem and each point to aaTrendPoint; setting Pen
            // to null clears any per-point pen.
            if (SelectedItem != null)
            {
                aaTrendItem ti = (SelectedItem as aaTrendItem);
                if (ti.Series.Points.Count > 0)
                {
                    foreach (Object o in ti.Series.Points)
                        (o as aaTrendPoint).Pen = null;
                }
            }
        }
        #endregion

        #region MT Additions for Range Support
        /// <summary>
        /// Update tool tip text of chart control
        /// </summary>
        /// <param name="toolTipText"></param>
        public void UpdateToolTip(string toolTipText)
        {
            // The text is stored even when no tooltip object exists.
            m_tooltiptext = toolTipText;

            if (null != m_SetToolTip)
            {
                // The tooltip is switched off first and turned back on only for non-empty text, so
                // null or "" leaves it off.
                if (m_SetToolTip.Active)
                {
                    m_SetToolTip.Active = false;
                }

                if (toolTipText != null &&
                    toolTipText.Length > 0)
                {
                    m_SetToolTip.SetToolTip(chartImplementation, toolTipText);
                    m_SetToolTip.Active = true;
                }
            }
        }

        public bool FreezeTheTrend()
        {
            bool retVal = true;
            try
            {
                // Drives the same handler as the Freeze menu item with a null sender and args; any
                // exception is logged and reported as false.
                cmiFreeze_Click(null, null);
            }
            catch (Exception e)
            {
                retVal = false;
                Diagnostics.Logger.LogInfo("Couldn't freeze the trend : " + e.Message);
            }
            
            return retVal;
        }

        public bool RunTheTrend()
        {
            bool retVal = true;
            try
            {
                // Same pattern as freezing, using the Run menu handler.
                cmiRun_Click(null, null);
            }
            catch (Exception e)
            {
                retVal = false;
                Diagnostics.Logger.LogInfo("Couldn't unfreeze the trend : " + e.Message);
            }

            return retVal;
        }

        public bool RefreshDataForRTT()
        {
            bool retVal = true;
            try
            {
                // Refuses while frozen or while the history update thread is running. The return
                // inside try still passes through finally, which resets the flag.
                if (m_IsfreezeModeOn || m_inHistoryDataUpdateThread)
                {
                    return false;
                }
                // The flag is set only around RefreshData and cleared in finally, even when an
                // exception occurs.
                m_IsInRefreshMethod = true;
                retVal = RefreshData(true, false, true);                
            }
            catch (Exception e)
            {
                retVal = false;
                Diagnostics.Logger.LogInfo("Couldn't refresh the trend : " + e.Message);
            }
            finally
            {
                m_IsInRefreshMethod = false;
            }
            return retVal;
        }

        public string GetEvaluatedRuntimeTagname(aaTrendItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Each prefix is matched case-insensitively by lower-casing the name and is replaced
            // by m_owningObjectName, and the remainder stays lower-cased. For example, "Me.Level"
            // with owner "Tank1" becomes "Tank1.level"; names with no listed prefix come back
            // unchanged.
            if (item.Name.ToLower().StartsWith("me."))
            {
                return m_owningObjectName + "." + item.Name.ToLower().Substring("me.".Length);
            }
            else if (item.Name.ToLower().StartsWith("myplatform."))
            {
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myplatform.".Length);
            }
            else if (item.Name.ToLower().StartsWith("myengine."))
            {
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myengine.".Length);
            }
            else if (item.Name.ToLower().StartsWith("myarea."))
            {
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myarea.".Length);
            }
            else if (item.Name.ToLower().StartsWith("mycontainer."))
            {
                return m_owningObjectName + "." + item.Name.ToLower().Substring("mycontainer.".Length);
            }
                
            return item.Name;   
         }

        /// <summary>
        /// Changes the state of the aaTrendItem
        /// </summary>
        /// <param name="item"></param>
        public void ChangeRTTrendItemState(aaTrendItem item)
        {
            // Delegates the state change to the items list.
            TrendItemsList.ChangeItemState(item);
        }
       
        public double GetPenValueAtCurs(ITrendItemImpl item)
        {
            // Returns 0.0 when the value is empty or cannot be parsed (the parse failure is
            // logged), and -1 on any exception, including a null item.
            double itemValue = 0.0;
            try
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
            ITrendPoint trendPoint = null;
            string actualValue = "";
            string actualValueType = "";
            // The position of the first time cursor is converted from the normalised axis value to
            // a time before the lookup.
            item.ValueAtCursor(FromNormalizedTime(m_timeAxisCursor1.Position), ref trendPoint, ref actualValue, ref actualValueType);
            if (!string.IsNullOrEmpty(actualValue))
            {
                // TryParse uses the current culture's number format.
                if (!Double.TryParse(actualValue, out itemValue))
                {
                    Diagnostics.Logger.LogInfo("Conversion to Double failed in GetPenValueAtCurs()");
                }
            }
            }
            catch (Exception)
            {
                itemValue = -1;
            }
            return itemValue;
        }

        public double GetPenValueAtCurs2(ITrendItemImpl item)
        {
            double itemValue = 0.0;
            try
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
            ITrendPoint trendPoint = null;
            string actualValue = "";
            string actualValueType = "";
            // Reads the second time cursor instead of the first.
            item.ValueAtCursor(FromNormalizedTime(m_timeAxisCursor2.Position), ref trendPoint, ref actualValue, ref actualValueType);
            itemValue = Convert.ToDouble(actualValue);
            }
            catch (Exception )
            {
                itemValue = -1;
            }
            return itemValue;
        }

        public bool SelectedPenChanged()
        {
            bool retVal = true;
            try
            {
                // Any exception from the selection update becomes false.
                SelectedItemChanged();
            }
            catch(Exception)
            {
                retVal = false;
            }
            return retVal;
        }
        
        public bool MoveUp()
        { 
            bool retVal = true;
            try
            {
                // Reorders through the items list and reports exceptions as false; MoveDown below
                // does the same.
                trendItemsList.MoveUp();
            }
            catch (Exception) {
                retVal = false;
            }
            return retVal;
        }
       
        public bool MoveDown()
        {
            bool retVal = true;
            try
            {
                trendItemsList.MoveDown();
                
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        private void SetContextMenuRTTrend()
        {
            
            // Create the menu items
            cmiHighlightPen = new MenuItem();
            // Creates new menu items on every call, replacing any earlier instances held in these
            // fields.
            cmiFreeze = new MenuItem();
            cmiRun = new MenuItem();
            cmiRTTRefresh = new MenuItem();
            
            // The menu is filled before the items are configured; the items are the same objects,
            // so the settings below still apply to the menu.
            ClearAndAddRTTContextMenu();
            
            contextMenu.Popup += new EventHandler(contextMenu_Popup);
           

            // Highlights selected pen on the trend
            cmiHighlightPen.Enabled = true;
            // Index fixes the item's position: 0 highlight, 1 freeze, 2 run, 3 refresh.
            cmiHighlightPen.Index = 0;
            cmiHighlightPen.Shortcut = System.Windows.Forms.Shortcut.None;            
            cmiHighlightPen.ShowShortcut = false;
            cmiHighlightPen.Text = s_localizer.GetString("RTTContextMenu_HighlightPen");
            cmiHighlightPen.Visible = true;
            cmiHighlightPen.Click += new EventHandler(cmiHilightPen_Click);

            // Freezes the trend
            cmiFreeze.Enabled = false;
            // Freeze is disabled when created and stays disabled in both branches below.
            cmiFreeze.Index = 1;
            cmiFreeze.Shortcut = System.Windows.Forms.Shortcut.None;            
            cmiFreeze.ShowShortcut = false;
            cmiFreeze.Text = s_localizer.GetString("RTTContextMenu_Freeze");
            cmiFreeze.Visible = true;
            cmiFreeze.Click += new EventHandler(cmiFreeze_Click);

            // Run is enabled only in real-time trend mode with freezing allowed and the trend
            // currently frozen.
            if (m_RTTrendControlMode && m_allowFreeze)
            {
                if (m_IsfreezeModeOn)
                {
                    cmiRun.Enabled = true;
                }
                else
                {
                    cmiRun.Enabled = false;
                }
            }
            else
            {
                cmiFreeze.Enabled = false;
                cmiRun.Enabled = false;
            }

            // Unfreezes the trend
            cmiRun.Index = 2;
            cmiRun.Shortcut = System.Windows.Forms.Shortcut.None;
            cmiRun.ShowShortcut = false;
            cmiRun.Text = s_localizer.GetString("RTTContextMenu_Run");
            cmiRun.Visible = true;
            // Run's enabled state was decided above; only its layout and handler are set here.
            cmiRun.Click += new EventHandler(cmiRun_Click);

            // Refreshes the trend
            cmiRTTRefresh.Enabled = true;
            cmiRTTRefresh.Index = 3;
            cmiRTTRefresh.Shortcut = System.Windows.Forms.Shortcut.None;            
            cmiRTTRefresh.ShowShortcut = false;
            cmiRTTRefresh.Text = s_localizer.GetString("RTTContextMenu_Refresh");
            cmiRTTRefresh.Visible = true;
            // The real-time refresh item uses the same cmiRefresh_Click handler as the standard
            // refresh.
            cmiRTTRefresh.Click += new EventHandler(cmiRefresh_Click);

        }

        /// <summary>
        /// Clears and Adds the context menu for Real Time Trend
        /// </summary>
        private void ClearAndAddRTTContextMenu()
        {
            // Clears all existing items, then adds the four real-time items in the order that
            // matches their Index values.
            ContextMenu.MenuItems.Clear();
            contextMenu.MenuItems.AddRange(new MenuItem[] { cmiHighlightPen, cmiFreeze, cmiRun, cmiRTTRefresh });
        }

        /// <summary>
        /// Calls the AddTagsForRTT Method
        /// </summary>
        /// <param name="rtTag">Real time trend item</param>
        /// <returns>true if succeeds</returns>
        public bool AddRTTag(aaRTTrendItem rtTag)
        {         
            // Wraps the single tag in an array; any exception becomes false.
            bool result =false;
            aaRTTrendItem[] tags = { rtTag };
            try
            {
                AddTagsForRTT(tags);                
                result = true;
            }
            catch(System.Exception )
            {
                result = false;
            }
            return result;
        }
                
        /// <summary>
        /// Expands Trend items from TrendeItems Array
        /// </summary>
        /// <param name="arrayObject">Old array</param>
        /// <param name="newElement"> Incremental element to be added to array</param>
        /// <returns></returns>
        public static Array ExpandArray(Array arrayObject, object newElement)
        {
            // The element is required because its runtime type is the element type when there is
            // no existing array.
            if (newElement == null) {
                throw new ArgumentNullException("newElement");
            }

            int newarraylength = 1;
            // If an array exists, its element type is used instead of the new element's type, so
            // SetValue throws when the new element does not fit that type.
            Type elementType = newElement.GetType();

            if (arrayObject != null)
            {
                newarraylength += arrayObject.Length;
                elementType = arrayObject.GetType().GetElementType();                
            }

            // A copy one longer than the input is built: with 2 elements, the copy has length 3
            // and the new element goes at index 2.
            Array arrayNew = System.Array.CreateInstance(
               elementType, newarraylength);

            if (arrayObject != null)
            {
                arrayObject.CopyTo(arrayNew, 0);
            }

            arrayNew.SetValue(newElement, arrayNew.Length-1);

            return arrayNew;
        }

        /// <summary>
        ///  DeleteElement from the array based on Pen ID
        /// </summary>
        /// <param name="arr">TrendItems Array</param>
        /// <param name="penId">Pen Id</param>
        /// <returns></returns>
        public static Array DeleteElement(Array arr, string penId)
        {
            // The first loop only checks for a match; when there is none, the same array instance
            // is returned unchanged.
            if (arr == null) 
            {
                throw new ArgumentNullException("arr");
            }

            bool itemFound = false;
            // Replaced by the input array's element type before it is used, because arr is known
            // to be non-null at that point.
            Type elementType = Type.GetType("aaRTTrendItem");
            Array copyOfarr = null;
            try
            {
                for (int j = 0; j < arr.Length; j++)
                {
                    if ((((aaRTTrendItem) arr.GetValue(j)).PenData.PenID).Equals(penId))
                    {                       
                        itemFound = true;
                    }
                }
                if (itemFound == false)
                {
                    return arr;
                }
                else
                {
                    int newarraylength = 1;
                    if (arr != null)
                    {
                        // The copy is sized one element shorter, and elements whose PenID differs
                        // from penId are copied across in their original order.
                        newarraylength = arr.Length - 1;
                        elementType = arr.GetType().GetElementType();
                    }                    
                    
                    copyOfarr = System.Array.CreateInstance(elementType, newarraylength);

                    int _iNew = 0;

                    for (int i = 0; i < arr.Length; i++)
                    {
                        if(penId != (arr.GetValue(i) as aaRTTrendItem).PenData.PenID)
                        {                      
                            copyOfarr.SetValue(arr.GetValue(i),_iNew++);
                        }                      
                    }                                    
                }
            }
            catch
            {
                // Any exception, such as an element that is not an aaRTTrendItem, returns the
                // original array.
                return arr;    
            }
            return copyOfarr;
        }
       
        /// <summary>
        /// Adds RTT by processing tags from TrendItems Ojbect
        /// </summary>
        /// <param name="realTimeTag"></param>
        public void AddTagsForRTT(aaRTTrendItem[] realTimeTag)
        {
            if (realTimeTag == null)
            {
                throw new ArgumentNullException("realTimeTag");
            }

            // The first call adopts the caller's array itself. Later calls append one tag at a
            // time, each copying the whole array, so 3 existing tags plus 2 new ones grow to 4 and
            // then 5.
            if (m_rtItemsForRetrieval == null)
            {
                m_rtItemsForRetrieval = realTimeTag;
            }
            else
            {
                for (int i = 0; i < realTimeTag.Length; i++)
                {
                    m_rtItemsForRetrieval = (aaRTTrendItem[])ExpandArray(m_rtItemsForRetrieval, realTimeTag[i]);
                }
            }
            // All the items are added inside one undo consolidation, so they undo together.
            bool undoConsolidation = UndoConsolidationStart();

            AddRTTrendItems(realTimeTag);                                             

            UndoConsolidationEnd(undoConsolidation);
        }

        /// <summary>
        /// Calls AddRTRange
        /// </summary>
        /// <param name="tags"></param>
        public void AddRTTrendItems(aaRTTrendItem[] tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }

            try
            {
                // Each tag's TrendItem is placed at the same index, so AddRTTRange can pair trend
                // items with real-time items by position.
                aaTrendItem[] trItems = new aaTrendItem[tags.Length];
                for (int i = 0; i < tags.Length; i++)
                {
                    trItems[i] = tags[i].TrendItem;
                }
                ITrendItemImpl[] tri = trItems;
                
                AddRTTRange(tri, tags);

                //  Convert all added items to refresh mode 

                if (LiveMode)
                {
                    // In live mode this covers every retrieval item, not just the new ones:
                    // LiveReplay items are not refreshed, and all others are marked to refresh
                    // their live start and cycle.
                    foreach (aaTrendItem i in ItemsForDataRetrieval)
                    {
                        if (i.ItemRetrievalMode == aaRetrievalMode.LiveReplay)
                        {
                            i.ItemMustRefreshLiveStartAndCycle = false;
                        }
                        else
                        {
                            i.ItemMustRefreshLiveStartAndCycle = true;
                        }
                    }
                }

                // Runs only when auto-refresh covers adding tags. The time picker is refreshed
                // only when the update-to-current-time button state is 1, and RefreshData is
                // skipped in real-time trend control mode.
                if (AutoRefreshMode == aaTrendRefreshMode.OnBoth ||
                    AutoRefreshMode == aaTrendRefreshMode.OnAddTags)
                {
                    if (UpdateToCurrentTimeButtonState == 1)
                    {
                        TimeRangePicker.RefreshTimes(true);
                    }

                    UpdateTrendItems();
                    if (m_RTTrendControlMode != true)
                         RefreshData();                    
                }
            }
            catch (Exception e)
            {
                // Exceptions are swallowed and traced, so AddTagsForRTT and AddRTTag still report
                // success, and the tags already appended to m_rtItemsForRetrieval stay there.
                System.Diagnostics.Trace.WriteLine("Failed to add the tags to the tag list: " + e.Message);
            }
        }

        /// <summary>
        /// Adds RTT trend and RTT items to their respective arrays
        /// </summary>
        /// <param name="trendItems"></param>
        /// <param name="realTimeTrendItems"></param>
        public void AddRTTRange(ITrendItemImpl[] trendItems, aaRTTrendItem[] realTimeTrendItems)
        {
            if (trendItems == null) {
                throw new ArgumentNullException("trendItems");
            }

            // Each element is cast to aaTrendItem; the series is named by the item's UniqueID.
            foreach (aaTrendItem i in trendItems)
            {
                try
                {
                    this.chartImplementation.Series.Add(i.UniqueID);
                }
                catch (Exception) {} // Series already exists, assume that this is a re-attach.

                // The series is configured with a transparent empty-point colour and the item's
                // chart area before its type and pen are set.
                Series s = i.Series;

                s.EmptyPointStyle.Color = Color.Transparent;
                s.ChartArea = i.ChartArea;

                SetTrendType(i);

                // For Auto items the internal type is recomputed, and the trend type is applied
                // again only when that changes it.
                if (i.TrendType == aaTrendType.Auto)
                {
                    aaTrendType oldType = i.InternalTrendType;
                    i.SetInternalTrendTypeForAuto();
                    aaTrendType newType = i.InternalTrendType;
                    if (oldType != newType)
                    {
                        SetTrendType(i);
                    }
                }

                // The 3D depth settings are passed to the series as string attributes.
                s["PixelPointDepth"] = PointDepth3D.ToString();
                s["PixelPointGapDepth"] = PointGapDepth3D.ToString();

                SetTrendPen(i);
                SetTrendItemVisible(i);

                s.Font = this.Font;

                i.Series.ShadowColor = this.HighlightColor;
            }

            // While connecting, adding items does not mark the chart dirty.
            if (!Connecting)
            {
                Dirty = true;
            }

            // The items list receives both arrays together before the added event fires once per
            // item.
            trendItemsList.AddRTTrendItems(trendItems, realTimeTrendItems);

            if (OnTrendItemAdded != null &&
                trendItems != null)
            {
                foreach (aaTrendItem i in trendItems)
                {
                    OnTrendItemAdded(this, i);
                }
            }

            // Stacked traces and the time range picker offset are updated after the list holds the
            // new items.
            EnableDisableStackTraces();
            SetTimeRangePickerOffset();
        }

        public void SetFastPolyLines(bool useFastPolyLines)
        {
            foreach (aaTrendItem i in Items)
            {
                // The attribute is written as "1" or "0" on every item's series.
                i.Series.SetAttribute("FAST_POLYLINES", useFastPolyLines ? "1" : "0");
            }
        }

        #region Live Data/RT Trend
        
        public void DrawLiveData(ref SortedList pens)
        {
            // Null or empty input is logged at trace level, and the method returns without
            // drawing.
            if (pens == null || pens.Count <= 0)
            {
                Diagnostics.Logger.LogTrace("Pens is either null or Pens count is 0, exiting without drawing");
                return;
            }
            try
            {
                // The count tracks the position of the current pen, so the flags are cleared only
                // after the last item in RTTItemsForRetrieval is processed.
                int count = 1;

                cmiRTTRefresh.Enabled = true;

                foreach (aaRTTrendItem i in RTTItemsForRetrieval)
                {

                    object id = i.PenData.PenID;
                    // Rows are looked up by PenID; a pen missing from the list gives null rows to
                    // AddData.
                    List<RTDataRow> eData = (List<RTDataRow>)pens[id];
                    bool isSlopped = false;
                    int chartWidth = this.Width;


                    // Three paths. An only-refresh pass adds rows once and clears the accumulated
                    // list. A normal live pass accumulates rows and periodically re-adds them with
                    // the slope flag. When not live, or after a time change, rows are simply
                    // added.
                    if (m_bLiveMode && !m_bTimeChanged)
                    {
                        if (m_bOnlyRefresh)
                        {
                            i.TrendItem.AddData(eData, StartTime, EndTime, m_nextStartTimeForLiveMode, i.TrendItem.ItemRetrievalMode, i.TrendItem.ItemResolution, isSlopped,chartWidth);
                            if (count == RTTItemsForRetrieval.Length)
                            {
                                BOnlyRefresh = false;
                            }
                            count++;
                            if (i.m_RTLiveDataRowList != null && i.m_RTLiveDataRowList.Count != 0)
                                i.m_RTLiveDataRowList.Clear();
                        }
                        else
                        {
                            // Rows accumulate only when a whole-chart refresh interval is
                            // configured.
                            if (LiveModeRefreshEntireChartIntervalCount > 0)
                            {
                                i.m_RTLiveDataRowList.AddRange(eData);                               
                            }
                            i.TrendItem.AddData(eData, StartTime, EndTime, m_nextStartTimeForLiveMode, i.TrendItem.ItemRetrievalMode, i.TrendItem.ItemResolution, isSlopped, chartWidth);

                            // When the interval counter reaches the configured count, the
                            // accumulated rows are tested for density.
                            if (m_liveModeIntervalCount == LiveModeRefreshEntireChartIntervalCount)
                            {
                                // determining the number of pixels between points using the interval count set
                                double numberOfPixelsBetweenPoints = 0;

                                if (i.m_RTLiveDataRowList != null && i.m_RTLiveDataRowList.Count != 0)
                                {
                                    DateTime firstValueTime = i.m_RTLiveDataRowList[0].Time;
                                    TimeSpan rTDataSetTimeRange = i.m_RTLiveDataRowList[i.m_RTLiveDataRowList.Count - 1].Time - firstValueTime;

                                    TimeSpan chartTimeRangeSpan = this.EndTime - this.StartTime;

                                    double rTDataSetTimeRangeInms = rTDataSetTimeRange.TotalMilliseconds;
                                    double chartTimeRangeInms = chartTimeRangeSpan.TotalMilliseconds;

                                    // The starting value of 1 is always overwritten: ranges up to
                                    // 1,800,000 ms (30 minutes) use 2, and longer ranges use 5.
                                    int intervalLengthInMinutes = 1; 

                                    if (chartTimeRangeInms <= 1800000)
                                    {
                                        intervalLengthInMinutes = 2; 
                                    }
                                    else // Over 30 mins, use longer init intervals. 
                                    {
                                        intervalLengthInMinutes = 5;
                                    }

                                    // Example: a one-hour range (3,600,000 ms) on a 900-pixel
                                    // control gives 4000 × 5 = 20,000. Accumulated rows spanning
                                    // 60,000 ms then give 3, which is at least 1, so they are
                                    // re-added with isSlopped true.
                                    double numberOfPixelsForAnInterval = (chartTimeRangeInms / chartWidth) * intervalLengthInMinutes;

                                    // A positive value is required before dividing, so a
                                    // zero-length chart range leaves the result at 0 and no re-add
                                    // happens.
                                    if (numberOfPixelsForAnInterval > 0)
                                    {
                                        numberOfPixelsBetweenPoints = ((rTDataSetTimeRangeInms / numberOfPixelsForAnInterval));
                                    }
                                }

                                // calculation done, calling AddData with the arguments, this will now indicate whether the data is dense or sparse, the result can also vary in future
                                if (numberOfPixelsBetweenPoints >= 1)
                                {
                                    // isSlopped is true only for this call and is reset right
                                    // after it.
                                    isSlopped = true;
                                    i.TrendItem.AddData(i.m_RTLiveDataRowList, StartTime, EndTime, m_nextStartTimeForLiveMode, i.TrendItem.ItemRetrievalMode, i.TrendItem.ItemResolution, isSlopped, chartWidth);
                                    isSlopped = false;//resets to false for future calls.
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside normal live updates the rows are added directly. After a time
                        // change, the change and only-refresh flags are cleared once the last pen
                        // is done, and each pen's accumulated rows are dropped.
                        i.TrendItem.AddData(eData, StartTime, EndTime, m_nextStartTimeForLiveMode, i.TrendItem.ItemRetrievalMode, i.TrendItem.ItemResolution, isSlopped, chartWidth);
                        if (m_bTimeChanged)
                        {
                            if (count == RTTItemsForRetrieval.Length)
                            {
                                m_bTimeChanged = false;
                                m_bOnlyRefresh = false;
                            }
                            count++;
                            if (i.m_RTLiveDataRowList != null && i.m_RTLiveDataRowList.Count != 0)
                                i.m_RTLiveDataRowList.Clear();
                        }
                    }

                    
                    // Each pen is redrawn from m_nextStartTimeForLiveMode to EndTime after its
                    // data is added, and its point colours are reapplied.
                    DrawTrendData(i.TrendItem, m_nextStartTimeForLiveMode, EndTime, i.TrendItem.ItemRetrievalMode,
                        i.TrendItem.ItemCycleCount, i.TrendItem.ItemResolution);
                    
                    i.TrendItem.SetPointColors();
                    if (SelectedItem == i.TrendItem)
                    {
                        // The out-of-range annunciation is refreshed only for the currently
                        // selected item.
                        AnnunciateOutOfRange();
                    }
                }
            }
            catch (System.Exception e)
            {
                // An exception stops processing for the remaining pens and is logged.
                Diagnostics.Logger.LogError("Exception in DrawLiveData  :" + e.Message);
            }
        }

        public void BuildRequestsForRTT()
        {
            // Pens are keyed by PenID in a sorted list; a duplicate PenID makes Add throw, so the
            // exception is logged and m_requests is left unchanged.
            SortedList pens = new SortedList();
            try
            {
                if (RTTItemsForRetrieval != null && RTTItemsForRetrieval.Length > 0)
                {
                    foreach (aaRTTrendItem item in RTTItemsForRetrieval)
                    {
                        if (item.HTag != null)
                        {
                            // Items without an HTag, or whose server type is aaASBRuntime, are
                            // left out of the request list.
                            if (!item.HTag.ServerType.Equals(aaServerType.aaASBRuntime))
                            {
                                pens.Add(item.PenData.PenID, item);
                            }
                        }
                    }
                }
                // m_requests is replaced with requests for the current StartTime to EndTime range,
                // even when the pen list is empty.
                m_requests = MakeDataRequestsForRTT(pens, StartTime, EndTime);
            }
            catch (Exception e)
            {
                Diagnostics.Logger.LogWarning(e.Message);
            }
        }
        #endregion
        #endregion // MT Additions for Range Support
    }
}
