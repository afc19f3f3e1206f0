using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using ElleLix.Common.Util;
using ElleLix.Diagnostics;

using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;

namespace ElleLix.HistClient.UI
{
	/// <summary>
	/// aaChartControl contains an aaTrendControl that displays Historian data for trend items or quick display items added by
	/// means of the AddItems method.
	/// </summary>
	/// <include file='aaChartControl.xml' path='doc/def[@id="aaChartControlClass"]/*' />
	/// <include file='aaChartControl.xml' path='doc/seealso[@id="aaChartControlClass"]/*' />
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        #region Private event methods
        /// <summary>
        /// Draws the rubber band if RubberBandScaling is enabled and rubber banding in progress;
        /// to be used as a PostPaint event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void RubberBandScalingPostPaint(object sender, Dundas.Charting.WinControl.ChartPaintEventArgs e)
        {
            if (IsRestricted())
                return;
            // MousePosition is in screen coordinates, and the rectangle is drawn in this control's
            // client coordinates.
            Point mousePoint = PointToClient(System.Windows.Forms.Control.MousePosition);

            // Min and Abs give a rectangle of non-negative size whichever way the mouse moved from
            // the start point.
            e.ChartGraphics.DrawRectangle(OptionsInternal.RubberBandScalingPen,
                Math.Min(mousePoint.X, m_rubberBandScalingMouseX),
                Math.Min(mousePoint.Y, m_rubberBandScalingMouseY),
                Math.Abs(mousePoint.X - m_rubberBandScalingMouseX),
                Math.Abs(mousePoint.Y - m_rubberBandScalingMouseY));
        }

        /// <summary>
        /// A paint event handler that is added to the Chart's PostPaint event.
        /// This handler draws the not licensed message in the center of the
        /// chart.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void NotLicensedPostPaint(object sender, Dundas.Charting.WinControl.ChartPaintEventArgs e)
        {
            // Only the first event args are kept, and later paints draw through that same
            // ChartGraphics.
            if (m_chartPaintEventArgs == null)
                m_chartPaintEventArgs = e;

            NotLicensedPostPaintAction();
        }
        #endregion Private event methods

        #region Class methods
        private void NotLicensedPostPaintAction()
        {
            // this forces a redrawing of the chart, which should put in gray and that
            // it is not licensed.  Do not remove or not licensed trend seems to stop working
            DisplayMode = m_DisplayMode;

            // The DisplayMode assignment above runs before this check, so it happens on every
            // paint, licensed or not.
            if (!IsRestricted())
                return;

            if (m_chartPaintEventArgs != null)
            {
                //  Try several sizes of font, the goal being to make the font as big as
                //  is possible while still fitting on two lines of the drawing area.
                int[] fontSize = { 26, 22, 20, 18, 16, 14, 12, 10, 8, 6, 4 };
                Font font = null;
                try
                {
                    string NotLicensed = s_localizer.GetString(IsXYScatterPlotChartType && m_trendXYPlotMode == Feature1DisplayModeEnum.DemoMode ?
                            "aaTrend_XYScatterPlotNotLicensed" // text to use when not licensed trend is in Demonstration Mode
                            : // Normal not licensed behavior
                            "aaTrend_TrendNotLicensed");
                    string ContactSysAdmin = s_localizer.GetString("aaTrend_SeeLicenseStatus");
                    // Use the chart's own rectangle to determine the positioning.
                    float width = chartImplementation.Right - chartImplementation.Left;
                    float height = chartImplementation.Bottom - chartImplementation.Top;
                    // If no size fits, the loop ends with the last size, 4 point, still in use.
                    for (int i = 0; i < fontSize.Length; ++i) // go through all the font sizes
                    {
                        // Each rejected font is disposed before the next one is created, and the
                        // finally disposes the one that was used.
                        if (font != null)
                            font.Dispose();
                        font = new Font("Arial", fontSize[i], FontStyle.Regular);
                        SizeF stringSize1 = m_chartPaintEventArgs.ChartGraphics.MeasureString(NotLicensed, font);
                        SizeF stringSize2 = m_chartPaintEventArgs.ChartGraphics.MeasureString(ContactSysAdmin, font);
                        if (stringSize1.Width < width && stringSize2.Width < width) // we're done if we get small
                            break;          //  enough to fit, note that this is two lines of text put together
                    }
                    using (Brush brush = new SolidBrush(Color.CornflowerBlue))
                        using (Brush lbrush = new SolidBrush(Color.DarkSlateBlue))
                            {
                            // With only Alignment set, the text is centered horizontally on pt and
                            // its first line starts at mid-height.
                            PointF pt = new PointF(width / 2, height / 2);
                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Center;
                                // The filled rectangle covers the whole chart, hiding the trend
                                // behind the message.
                                m_chartPaintEventArgs.ChartGraphics.FillRectangle(brush,
                                    0, 0, width, height);
                                m_chartPaintEventArgs.ChartGraphics.DrawString(NotLicensed + "\n" + ContactSysAdmin,
                                    font, lbrush, pt, sf);
                            }
                        }
                    }
                finally
                {
                    if (font != null)
                        font.Dispose();
                }
                }
            }

        /// <summary>
        /// Gets the axis bounds.
        /// </summary>
        /// <value>The axis bounds.</value>
        private RectangleF AxisBounds
        {
            get
            {
                double left = GetTimeAxis().ValueToPixelPosition(0);
                // Screen y grows downward, so the top edge comes from the value 1000 and the
                // bottom edge from 0.
                double top = GetValueAxis().ValueToPixelPosition(1000);
                double right = GetTimeAxis().ValueToPixelPosition(1000);
                double bottom = GetValueAxis().ValueToPixelPosition(0);
                RectangleF axisBounds = new RectangleF((float)left, (float)top, (float)(right - left),
                    (float)(bottom - top));
                return axisBounds;
            }
        }

        private static double ClipToAxis(Dundas.Charting.WinControl.Axis axis, double pixelPosition)
        {
            double left = axis.ValueToPixelPosition(axis.Minimum);
            double right = axis.ValueToPixelPosition(axis.Maximum);
            // On a vertical or reversed axis, pixel positions fall as values rise, so the two ends
            // are ordered before clamping. Example: with the minimum at pixel 400 and the maximum
            // at pixel 50, 20 clamps to 50 and 500 clamps to 400.
            if (left < right)
                return Math.Max(left, Math.Min(right, pixelPosition));
            return Math.Max(right, Math.Min(left, pixelPosition));
        }

        /// <summary>
        /// Creates the ornamental Series.
        /// </summary>
        private void CreateOrnamentalSeries()
        {
            string ornamentalSeriesName = "$ORNAMENTAL_SERIES&SINGLETON";
            chartImplementation.Series.Add(ornamentalSeriesName);
            m_ornamentalSeries = chartImplementation.Series[ornamentalSeriesName];
            m_ornamentalSeries.ChartArea = DEFAULT_CHART_AREA;
            m_ornamentalSeries.Type = Dundas.Charting.WinControl.SeriesChartType.Point;
            m_ornamentalSeries.Font = this.Font;
        }
        /// <summary>
        /// Rebuilds the ornamental Series.
        /// </summary>
        private void RebuildOrnamentalSeries()
        {
            OrnamentalSeries.Points.Clear();
            if (IsXYScatterPlotChartType)
            {
                // Points are always cleared, but only the XY scatter plot puts them back, each
                // item over the display range shifted by its TimeOffset.
                foreach (aaTrendItem item in SortIndependentItems)
                    item.AddToOrnamentalSeries(StartTime + item.TimeOffset, EndTime + item.TimeOffset);
            }
            InvalidateDisplay = true;
        }

        private void AnnunciateReplayMode()
        {
            // ReplayModePaint uses s_replayModeImage without a null check, so the handler is
            // subscribed only when the image exists.
            if (s_replayModeImage != null)
            {
                // Removing first keeps the handler from being subscribed twice; removing a handler
                // that is not subscribed does nothing.
                chartImplementation.PostPaint -= ReplayModePaint;
                if (InReplayMode)
                    chartImplementation.PostPaint += ReplayModePaint;
                InvalidateDisplay = true;
            }
        }
        /// <summary>
        /// The paint event that draws the replay mode image and the playback speed above the value axis.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void ReplayModePaint(object sender, Dundas.Charting.WinControl.ChartPaintEventArgs e)
        {
            if (IsRestricted())
                return;

            // Both widths are integers, so the halving truncates before the float conversion.
            // Example: 501 - 100 gives 401, and 401 / 2 gives 200.
            float left = (((Control)chartImplementation).Width - s_replayModeImage.Width) / 2;
            // The image sits 2 pixels above the pixel of the value axis maximum.
            float top = (float)(GetValueAxis().ValueToPixelPosition(GetValueAxis().Maximum) - s_replayModeImage.Height - 2);
            RectangleF r = new RectangleF(left, top, s_replayModeImage.Width, s_replayModeImage.Height);
            e.ChartGraphics.DrawImage(s_replayModeImage, r);
            // The speed text starts 1.05 image widths from the image's left edge; for a 40 pixel
            // image that is 42 pixels, leaving a 2 pixel gap.
            using (Brush b = new SolidBrush(Color.Black))
                using (StringFormat sf = new StringFormat())
                    e.ChartGraphics.DrawString(OptionsInternal.PlaybackSpeed.ToString(), GetValueAxis().TitleFont, b,
                        new PointF((float)(left + (s_replayModeImage.Width * 1.05)), top), sf);
        }

        public void ToggleChartType()
        {
            // A toggle less than 1000 ms after the last accepted one is ignored.
            if (DateUtil.GetLocalCurrentTime() <
                m_soonestToggleChartType)
                return;
            m_soonestToggleChartType = DateUtil.GetLocalCurrentTime().AddMilliseconds(1000);

            ChartType = IsXYScatterPlotChartType ? aaChartType.ChartType : aaChartType.XYScatterPlotChartType;

            // Alarm and event series are removed from every item after switching to the XY scatter
            // plot; switching back does not re-add them here.
            if (IsXYScatterPlotChartType)
                foreach (aaTrendItem item in Items)
                    RemoveAlarmsAndEventSeries(item);
        }

        /// <summary>
        /// Shows the target region prior to paint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void TargetRegionPrePaint(object sender, ChartPaintEventArgs e)
        {
            // Note that although this pre-paint is important for correctness because it will
            // cause the target region to be drawn behind drawn items, it needs to be called
            // before PostPaint events that other objects have, because there isn't a way to have
            // the line types of those other objects drawn first.
            if (sender is ChartArea)
            {
                // Only the selected item's target region is drawn.
                aaTrendItem item = SelectedItem as aaTrendItem;
                if (item != null)
                {
                    aaTargetRegion targetRegion = item.TargetRegionToDraw;
                    if (targetRegion != null)
                    {
                        // save the Region instance because it will
                        // be replaced by targetRegion's Region instance
                        Region savedRegion = e.ChartGraphics.Clip;
                        // Drawing is clipped to the axis bounds, and the saved clip is restored
                        // afterwards so later painting is not limited to them.
                        e.ChartGraphics.SetClip(AxisBounds);
                        targetRegion.Draw(e.ChartGraphics, item);
                        e.ChartGraphics.Clip = savedRegion;
                    }
                }
            }
        }
        #endregion

        internal Int32 NextID()
        {
            // The counter is incremented before it is returned, so each call returns a value one
            // higher than the previous call.
            return ++m_trendItemID;
        }

        /// <summary>
        /// Sets the point properties for all the points of the selected trend item. Currently it just sets the pen to null.
        /// </summary>
        public void SetPointProperties()
        {
            if (SelectedItem != null)
            {
                aaTrendItem item = SelectedItem as aaTrendItem;
                if (item.Series.Points.Count > 0)
                {
                    foreach (aaTrendPoint point in item.Series.Points)
                        point.Pen = null;
                }
            }
        }

        /// <summary>
        /// Updates the tool tip of the Chart control. If the tool tip object is null, nothing is shown. The previous tool tip (if any) is deactivated; if the new tool tip text is nonzero in length, it is set and activated.
        /// </summary>
        /// <param name="toolTipText">The tool tip string to set the Chart to.</param>
        public void UpdateToolTip(string toolTipText)
        {
            // The text is stored even when there is no tool tip object.
            m_tooltiptext = toolTipText;
            if (m_SetToolTip != null)
            {
                if (m_SetToolTip.Active)
                    m_SetToolTip.Active = false;
                // A null or empty text leaves the tool tip deactivated.
                if (toolTipText != null && toolTipText.Length > 0)
                {
                    m_SetToolTip.SetToolTip(chartImplementation, toolTipText);
                    m_SetToolTip.Active = true;
                }
            }
        }

        /// <summary>
        /// Logic only works for RTT.
        /// Gets called when a user hits on Freeze button in the RT-TrendView context menu.
        /// </summary>
        /// <returns>If everything goes right, this will return a true else it will return false.</returns>
        public bool FreezeTheTrend()
        {
            bool success = true;
            try
            {
                // The click handler is called with a null sender and null event args. Exceptions
                // are logged at info level and reported as false.
                cmiFreeze_Click(null, null);
            }
            catch (Exception e)
            {
                success = false;
                ElleLix.Diagnostics.Logger.LogInfo("Couldn't freeze the trend : " + e.Message);
            }
            return success;
        }

        /// <summary>
        /// Logic only works for RTT.
        /// Gets called when a user hits on Run button in the RT-TrendView context menu.
        /// </summary>
        /// <returns>If everything goes right, this will return a true else it will return false.</returns>
        public bool RunTheTrend()
        {
            bool success = true;
            try
            {
                // This has the same contract as FreezeTheTrend: null sender and args, and
                // exceptions reported as false.
                cmiRun_Click(null, null);
            }
            catch (Exception e)
            {
                success = false;
                ElleLix.Diagnostics.Logger.LogInfo("Couldn't unfreeze the trend : " + e.Message);
            }
            return success;
        }

        /// <summary>
        /// Logic only works for RTT.
        /// Calling RefreshData on demand.
        /// </summary>
        /// <returns>True on success and false on error condition.</returns>
        public bool RefreshDataForRTT()
        {
            bool success = true;
            try
            {
                // When freeze mode of RTFT is on, control should not respond to any refresh request.
                // When history data refresh thread is in progress, responding to any refresh request 
                // will cause the history and RTFT data to be misaligned, because two loop are refreshing same 
                // tag concurrently.
                if (m_IsfreezeModeOn || m_inHistoryDataUpdateThread)
                {
                    // The refresh is skipped and reported as false, without any logging.
                    return false;
                }

                m_IsInRefreshMethod = true;
                success = RefreshData(true, false, true);

            }
            catch (Exception e)
            {
                success = false;
                ElleLix.Diagnostics.Logger.LogInfo("Couldn't refresh the trend : " + e.Message);
            }
            finally
            {
                // The flag is cleared on every path, including the early return and exceptions.
                m_IsInRefreshMethod = false;
            }
            return success;
        }
        /// <summary>
        /// Logic only works for RTT.
        /// Evaluates the runtime tag name of the item by replacing a leading relative reference
        /// (me., myplatform., myengine., myarea., mycontainer.) with the owning object name.
        /// </summary>
        /// <param name="item"> an aaTrendItem to be add to the trendchart.</param>
        /// <returns>Evaluated Runtime Tagname for the trend item.</returns>
        public string GetEvaluatedRuntimeTagname(aaTrendItem item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // A relative name comes back lowercased except for the owning object name. Only the
            // leading prefix is replaced: with owner "Tank1", "Me.Level" becomes "Tank1.level"
            // and "me.a.me.b" becomes "Tank1.a.me.b".
            if (item.Name.ToLower().StartsWith("me."))
                return m_owningObjectName + "." + item.Name.ToLower().Substring("me.".Length);
            if (item.Name.ToLower().StartsWith("myplatform."))
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myplatform.".Length);
            if (item.Name.ToLower().StartsWith("myengine."))
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myengine.".Length);
            if (item.Name.ToLower().StartsWith("myarea."))
                return m_owningObjectName + "." + item.Name.ToLower().Substring("myarea.".Length);
            if (item.Name.ToLower().StartsWith("mycontainer."))
                return m_owningObjectName + "." + item.Name.ToLower().Substring("mycontainer.".Length);

            // Names without a relative prefix keep their original case.
            return item.Name;
        }
        /// <summary>
        /// Logic only works for RTT.
        /// Changes the active/inactive state of a trend item (any type of trend item).
        /// </summary>
        /// <param name="item">an aaTrendItem.</param>
        public void ChangeRTTrendItemState(aaTrendItem item)
		{
			TrendItemsList.ChangeItemState(item);		
		}
        /// <summary>
        /// Logic only works for RTT.
        /// Gets the pen value at cursor1.
        /// </summary>
        /// <param name="item">an Item for which the pen value at cursor1 need to be returned.</param>
        /// <returns>the pen value at cursor1.</returns>
        public double GetPenValueAtCurs(ITrendItemImpl item)
        {
            double penValue = 0;
            try
            {
                if (item == null)
                {
                    throw new System.ArgumentNullException("item");
                }

                // do not get the point from the series but from the trend item itself
                // since we want every data mode's data to have its own
                ITrendPoint pt = null;
                string value = "";
				string timestamp = ""; // not used for rtt

                item.ValueAtCursor(
                    FromNormalizedTime(m_timeAxisCursor1.Position), ref pt, ref value, ref timestamp);

                // An empty value leaves 0. A value that does not parse is logged and also yields
                // 0, since TryParse sets its output to 0 on failure. Parsing uses the current
                // culture.
                if (!string.IsNullOrEmpty(value) && !double.TryParse(value, out penValue))
                {
                    Logger.LogInfo("Conversion to Double failed in GetPenValueAtCurs()");
                }
            }
            catch (Exception)
            {
                // Only exceptions, including a null item, give -1.
                penValue = -1; // for existing RT trend, return -1
            }        
           
            return penValue;      
        }

        /// <summary>
        /// Logic only works for RTT.
        /// Gets the pen value at cursor2.
        /// </summary>
        /// <param name="item">an Item for which the pen value at cursor2 need to be returned.</param>
        /// <returns>the pen value at cursor2.</returns>
        public double GetPenValueAtCurs2(ITrendItemImpl item)
        {
            double penValue = 0;
            try
            {
                if (item == null)
                {
                    throw new System.ArgumentNullException("item");
                }
                ITrendPoint pt = null; // do not get the point from the series but 
				// from the trend item itself because every data mode's data now has its own
				string value = "";
                string timestamp = ""; // unused for live

                item.ValueAtCursor(
                    FromNormalizedTime(m_timeAxisCursor2.Position), ref pt, ref value, ref timestamp);

                // Unlike the cursor 1 method, an empty value throws here and yields -1, while a
                // null value converts to 0.
                penValue = Convert.ToDouble(value);
            }
            catch (Exception e)
            {
                Logger.LogWarning(e.Message);
                penValue = -1;
            }
            return penValue;
        }

        /// <summary>
        /// Logic only works for RTT.
        /// Invoked when a user selects another pen; updates the selected item.
        /// </summary>
        /// <returns>If all goes well, true, else false.</returns>
        public bool SelectedPenChanged()
        {
            bool success = true;
            try
            {
                SelectedItemChanged();
            }
            catch (Exception)
            {
                // The exception is dropped without logging; only the false result reports it.
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Once a user selects an item (row in the history view), calling this method, moves the selected item towards the up.
        /// </summary>
        /// <returns></returns>
        public bool MoveUp()
        {
            bool success = true;
            try
            {
                trendItemsList.MoveUp();
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Once a user selects an item (row in the history view), calling this method, moves the selected item towards the down.
        /// </summary>
        /// <returns></returns>
        public bool MoveDown()
        {
            bool success = true;
            try
            {
                trendItemsList.MoveDown();
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Set the context menu for the RTTrend.
        /// --Highlight Pen - enabled
        /// --Freeze - default mode-disabled
        /// --Run - enabled only when the control is in freeze mode.
        /// --Refresh - enabled.
        /// </summary>
        private void SetContextMenuRTTrend()
        {
            cmiHighlightPen = new MenuItem();
            cmiFreeze = new MenuItem();
            cmiRun = new MenuItem();
            cmiRTTRefresh = new MenuItem();

            // This method will clear the ContextMenu and add only Highlight Pen,
            // Freeze, Run, and Refresh options to it
            ClearAndAddRTTContextMenu();
            // contxt menu enabling and disabling
            contextMenu.Popup += new System.EventHandler(contextMenu_Popup);

            // since highlight pen is available by default
            cmiHighlightPen.Enabled = true;
            // The Index values 0 to 3 match the order in which ClearAndAddRTTContextMenu added the
            // items. The items are already in the menu at this point, which Index needs in order
            // to position them.
            cmiHighlightPen.Index = 0;
            cmiHighlightPen.Shortcut = Shortcut.None;
            cmiHighlightPen.ShowShortcut = false;
            cmiHighlightPen.Text = s_localizer.GetString("RTTContextMenu_HighlightPen");
            cmiHighlightPen.Visible = true;
            cmiHighlightPen.Click += new System.EventHandler(cmiHilightPen_Click);

            // Freese is not available by default
            cmiFreeze.Enabled = false;
            cmiFreeze.Index = 1;
            cmiFreeze.Shortcut = Shortcut.None;
            cmiFreeze.ShowShortcut = false;
            cmiFreeze.Text = s_localizer.GetString("RTTContextMenu_Freeze");
            cmiFreeze.Visible = true;
            cmiFreeze.Click += new System.EventHandler(cmiFreeze_Click);

            // Freeze stays disabled here in every mode. Run is enabled only in RT trend mode, with
            // freezing allowed and the trend frozen.
            if (m_RTTrendControlMode && m_allowFreeze)
            {
                // Run is enabled only if control is in freeze mode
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
                // do not provide ability to freese the trend control
                cmiFreeze.Enabled = false;
                cmiRun.Enabled = false;
            }

            cmiRun.Index = 2;
            cmiRun.Shortcut = Shortcut.None;
            cmiRun.ShowShortcut = false;
            cmiRun.Text = s_localizer.GetString("RTTContextMenu_Run");
            cmiRun.Visible = true;
            cmiRun.Click += new System.EventHandler(cmiRun_Click);

            cmiRTTRefresh.Enabled = true;
            cmiRTTRefresh.Index = 3;
            cmiRTTRefresh.Shortcut = Shortcut.None;
            cmiRTTRefresh.ShowShortcut = false;
            cmiRTTRefresh.Text = s_localizer.GetString("RTTContextMenu_Refresh");
            cmiRTTRefresh.Visible = true;
            cmiRTTRefresh.Click += new System.EventHandler(cmiRefresh_Click);
        }

        /// <summary>
        /// This method will clear the ContextMenu and add only Highlight Pen,
        /// Freeze, Run, and Refresh options to it
        /// </summary>
        private void ClearAndAddRTTContextMenu()
        {
            ContextMenu.MenuItems.Clear();
            contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { 
				cmiHighlightPen, cmiFreeze, cmiRun, cmiRTTRefresh});
        }

        /// <summary>
        /// Adds a single real-time pen to the trend.
        /// </summary>
        /// <param name="rtTag">an aaRTTrendItem</param>
        /// <returns></returns>
        public bool AddRTTag(aaRTTrendItem rtTag)
        {
            bool success = false;
            aaRTTrendItem[] rtItem = { rtTag };
            try
            {
                // Exceptions raised while adding to the chart are caught inside AddRTTrendItems
                // and never reach the catch below.
                AddTagsForRTT(rtItem);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// This method is called by functions which add pens. This method add pen
        /// to end of array passed accordingly.
        /// </summary>
        /// <param name="arrayObject">input array type object to be passed</param>
        /// <param name="newElement">input value type object to be passed</param>
        /// <returns>Returns the resulted array</returns>
        public static Array ExpandArray(Array arrayObject, object newElement)
        {
            if (newElement == null)
            {
                throw new System.ArgumentNullException("newElement");
            }
            int len = 1;
            Type elementType = newElement.GetType();
            if (arrayObject != null)
            {
                len += arrayObject.Length;
                // The new array keeps the element type of the existing one, so newElement must be
                // assignable to that type or SetValue throws. With no existing array, the runtime
                // type of newElement is used.
                elementType = arrayObject.GetType().GetElementType();
            }
            // Each call allocates and copies the whole array, so adding n elements one at a time
            // copies on the order of n² elements in total.
            Array expanded = Array.CreateInstance(elementType, len);
            if (arrayObject != null)
            {
                arrayObject.CopyTo(expanded, 0);
            }
            expanded.SetValue(newElement, expanded.Length - 1);
            return expanded;
        }

        /// <summary>
        /// This method is called by functions which delete pen to enable the deleting of  RTT.
        /// This method removes the elements whose pen id matches the given one; the remaining
        /// pens keep their order.
        /// </summary>
        /// <param name="arr">input array type object to be passed</param>
        /// <param name="penId">pen id of the element to remove</param>
        /// <returns>Returns the resulted array</returns>	
        public static Array DeleteElement(Array arr, string penId)
        {
            if (arr == null)
            {
                throw new System.ArgumentNullException("arr");
            }
            bool isActualTagFound = false;
            Type elementType = Type.GetType("aaRTTrendItem");
            Array temp = null;

            try
            {
                // To verify whether tag we want to delete exists in the array or not
                for (int i = 0; i < arr.Length; i++)
                {
                    // A null pen id in any element throws here, and the catch then returns arr
                    // unchanged.
                    if (((aaRTTrendItem)arr.GetValue(i)).PenData.PenID.Equals(penId))
                        isActualTagFound = true;
                }
                // An empty array, or one without the pen id, comes back as the same instance, not
                // as a copy.
                if (!isActualTagFound) // If tag is not present then return the same array unchanged
                {
                    return (arr);
                }
                int len = 1;
                if (arr != null)
                {
                    // The result has room for exactly one removal. When two or more elements share
                    // penId, the copy loop runs past the end, SetValue throws, and the catch
                    // returns the original array.
                    len = (arr.Length) - 1;
                    elementType = arr.GetType().GetElementType();
                }
                temp = Array.CreateInstance(elementType, len);
                int k = 0;
                // reassignment of the values of array
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!(penId == ((aaRTTrendItem)arr.GetValue(i)).PenData.PenID))
                    {
                        temp.SetValue(arr.GetValue(i), k++);
                    }
                }
            }
            catch
            {
                return arr;
            }
            return (temp);
        }

        /// <summary>
        /// Adds an array of RTTrendItems to the items for retrieval and to the trend.
        /// </summary>
        /// <param name="realTimeTag">an array of aaRTTrendItems</param>
        public void AddTagsForRTT(aaRTTrendItem[] realTimeTag)
        {
            if (realTimeTag == null)
            {
                throw new System.ArgumentNullException("realTimeTag");
            }
            if (m_rtItemsForRetrieval == null)
            {
                // The first batch is stored by reference. Until a later add replaces it with a new
                // array, any changes the caller makes to realTimeTag show up in the retrieval
                // list.
                m_rtItemsForRetrieval = realTimeTag;
            }
            else
            {
                // Tags join the retrieval list before they are added to the chart, and they stay
                // in it even if adding them to the chart fails.
                for (int i = 0; i < realTimeTag.Length; i++)
                    m_rtItemsForRetrieval = (aaRTTrendItem[])(ExpandArray(m_rtItemsForRetrieval, realTimeTag[i]));
            }
            bool undoWasConsolidating = UndoConsolidationStart();
            AddRTTrendItems(realTimeTag);
            // AddRTTrendItems catches its own exceptions, so this call is always reached and gets
            // back the state returned by UndoConsolidationStart.
            UndoConsolidationEnd(undoWasConsolidating);
        }

        /// <summary>
        /// Adds items depending on Trend Items
        /// </summary>
        /// <param name="tags"></param>
        /// 
        public void AddRTTrendItems(aaRTTrendItem[] tags)
        {
            if (tags == null)
            {
                throw new System.ArgumentNullException("tags");
            }
            try
            {
                aaTrendItem[] trendItems = new aaTrendItem[tags.Length];
                for (int i = 0; i < tags.Length; i++)
                {
                    trendItems[i] = tags[i].TrendItem;//item.TrendItem is used from RTtrenditem
                }
                ITrendItemImpl[] trendIitem = trendItems;

                // Adds the trend pens to the chart as the history view does
                AddRTTRange(trendIitem, tags);
                if (LiveMode)
                {
                    foreach (aaTrendItem item in ItemsForDataRetrieval)
                    {
                        // LiveMode2 items are exempt from refreshing their live start and cycle;
                        // items in every other retrieval mode are flagged to refresh.
                        if (item.ItemRetrievalMode == aaRetrievalMode.LiveMode2)
                            item.ItemMustRefreshLiveStartAndCycle = false;
                        else
                            item.ItemMustRefreshLiveStartAndCycle = true;
                    }
                }

                if (AutoRefreshMode == aaTrendRefreshMode.OnBoth || AutoRefreshMode == aaTrendRefreshMode.OnAddTags)
                {
                    // to get the new end time (e.g "now" if "until now" mode 
                    // is selected) before refreshing the data and time axis
                    if (UpdateToCurrentTimeButtonState ==
                        ElleLix.HistClient.Util.aaButtonStates.Checked)
                        TimeRangePicker.RefreshTimes(true);
                    UpdateTrendItems();

                    // In RTTrend mode, you do not want to do a refresh as this path kills 
                    // data points that were retrieved via the data post.
                    if (!m_RTTrendControlMode)
                        RefreshData();
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(
                    "Failed to add the tags to the tag list: " + e.Message);
                // Failures are only traced, and the caller gets neither an exception nor a result.
                return;

            }
        }
        /// <summary>
        /// Adds the trend items to the chart for RTT: adds their series, trend types and pens,
        /// and hands them with the RT trend information to the trend items list.
        /// </summary>
        /// <param name="trendItems">List of trend itmes to be added to the buffer</param>
        /// <param name="realTimeTrendItems">Set of RT trend informaiton</param>        
        public void AddRTTRange(ITrendItemImpl[] trendItems, aaRTTrendItem[] realTimeTrendItems)
        {
            if (trendItems == null)
            {
                throw new System.ArgumentNullException("trendItems");
            }
            foreach (aaTrendItem trendItem in trendItems)
            {
                try
                {
                    // Any exception from adding the named series is ignored, so the item is still
                    // configured and handed to the trend items list.
                    chartImplementation.Series.Add(trendItem.UniqueID);
                }
                catch (System.Exception)
                {

                }
                Series series = trendItem.Series;
                // Empty points are drawn transparent so that gaps in the data leave no visible
                // marker.
                series.EmptyPointStyle.Color = Color.Transparent;
                series.ChartArea = trendItem.ChartArea;
                SetTrendType(trendItem);
                if (trendItem.TrendType == aaTrendType.Auto)
                {
                    // SetTrendType has already run once. For Auto items the internal type is
                    // recomputed, and SetTrendType is repeated only if that changed the type.
                    aaTrendType test = trendItem.InternalTrendType;
                    trendItem.SetInternalTrendTypeForAuto(); // in case it changes
                    if (test != trendItem.InternalTrendType) // then re-do if it does
                        SetTrendType(trendItem);
                }

                series["PixelPointDepth"] = PointDepth3D.ToString();
                series["PixelPointGapDepth"] = PointGapDepth3D.ToString();
                SetTrendPen(trendItem);
                SetTrendItemVisible(trendItem);
                series.Font = Font;
                trendItem.Series.ShadowColor = HighlightColor;

            }
            // Pens added while Connecting do not mark the trend as changed.
            if (!Connecting)
                Dirty = true;
            // The trend items list generates the qualities and sends the data to the trend items.
            trendItemsList.AddRTTrendItems(trendItems, realTimeTrendItems);
            // Listeners are notified only after the trend items list already holds the items.
            if (OnTrendItemAdded != null && trendItems != null)
            {
                foreach (aaTrendItem trendItem in trendItems)
                    OnTrendItemAdded(this, trendItem);
            }
            EnableDisableStackTraces();
            SetTimeRangePickerOffset();

        }

        /// <summary>
        /// Provides fast polylines for the chart control
        /// </summary>
        /// <param name="useFastPolyLines"></param>
        public void SetFastPolyLines(bool useFastPolyLines)
        {
            //Use fast polylines
            foreach (ITrendItemImpl item in Items)
            {
                (item as aaTrendItem).Series.SetAttribute("FAST_POLYLINES",
                        useFastPolyLines ? "1" : "0");
            }
        }

        /// <summary>
        /// Adds the received real-time data rows to each RT trend item and draws the data.
        /// The data rows of each pen are looked up in <paramref name="pens"/> by pen id.
        /// </summary>
        /// <param name="pens"></param>
        public void DrawLiveData(ref SortedList pens)
        {
            if (pens == null || pens.Count <= 0)
            {
                ElleLix.Diagnostics.Logger.LogTrace("Pens is either null or Pens count is 0, exiting without drawing");
                return;
            }

            // An exception for any pen is logged below and ends the loop, so the remaining pens
            // are not drawn in this call.
            try
            {
                //Idx for buffer statuc call
                int rttBufferReturnedCount = 1;
                // Re-enable refresh after we are done drawing RT and rebuilding history data.
                cmiRTTRefresh.Enabled = true;

                //Since the pens and the rttItemsForretrieval will hold the count, we will draw the data per pen

                foreach (aaRTTrendItem item in RTTItemsForRetrieval)
                {
                    object id = item.PenData.PenID;
                    // A pen id that is missing from pens gives a null row list here.
                    List<RTDataRow> rowArr = (List<RTDataRow>)pens[id];
                    bool draw = false;
                    int width = this.Width;

                    if (m_bLiveMode && (m_bTimeChanged == false))
                    {
                        if (m_bOnlyRefresh == true)
                        {
                            item.TrendItem.AddData(rowArr, StartTime, EndTime, m_nextStartTimeForLiveMode,
                            item.TrendItem.ItemRetrievalMode, item.TrendItem.ItemResolution, draw, width); //<--- AddDAta called as soon as we have the RT data
                            // The flag is cleared only when the counter reaches the last pen of
                            // RTTItemsForRetrieval, so every pen in this pass still takes the
                            // refresh-only path.
                            if (rttBufferReturnedCount == RTTItemsForRetrieval.Length)
                            {
                                BOnlyRefresh = false;
                            }
                            rttBufferReturnedCount++;

                            //Clear the RT Buffer data row list
                            if (item.m_RTLiveDataRowList != null && item.m_RTLiveDataRowList.Count != 0)
                                item.m_RTLiveDataRowList.Clear();
                        }
                        else
                        {
                            // To display all RTFT datapoints during the interval for every few seconds
                            //(1) AppendList to item.m_RTLiveDataRowList
                            if (this.LiveModeRefreshEntireChartIntervalCount > 0)
                            {
                                item.m_RTLiveDataRowList.AddRange(rowArr);
                            }

                            //(2) AddData as usual
                            item.TrendItem.AddData(rowArr, StartTime, EndTime, m_nextStartTimeForLiveMode,
                                    item.TrendItem.ItemRetrievalMode, item.TrendItem.ItemResolution, draw, width); //<--- AddDAta called as soon as we have the RT data

                            //(3) IF N% of the refreshes, AddData in m_RTLiveDataRowList and trim-down traffic
                            if (m_liveModeIntervalCount == this.LiveModeRefreshEntireChartIntervalCount)
                            {
                                // Density = # Points / Width in Pixels; the collected rows are added
                                // only if the density is 1.0 or more.
                                double density = 0;
                                // A single collected row, or rows that share one timestamp, span 0
                                // ms and leave the density at 0.
                                if (item.m_RTLiveDataRowList != null && item.m_RTLiveDataRowList.Count != 0)
                                {
                                    DateTime firstRowTime = item.m_RTLiveDataRowList[0].Time;
                                    TimeSpan spanOfAvailableDataRows = item.m_RTLiveDataRowList[item.m_RTLiveDataRowList.Count - 1].Time - firstRowTime;

                                    TimeSpan timeSpan = EndTime - StartTime;
                                    Double totalMS1 = spanOfAvailableDataRows.TotalMilliseconds;
                                    Double totalMS2 = timeSpan.TotalMilliseconds;

                                    int bucketSize = 1;
                                    /*
                                        trimming thresholds to be as follows
                                        (1) up to 30 minutes, trim to 2 * the normal bucketSize of 1
                                        (2) more than 30 minutes, trim to 5 * the normal bucketSize of 1
                                    */
                                    if (totalMS2 <= 30 * 60 * 1000)
                                    {
                                        // This applies up to and including 1,800,000 ms, so a
                                        // window of exactly 30 minutes still uses 2.
                                        bucketSize = 2;
                                    }
                                    else
                                    {
                                        bucketSize = 5;
                                    }

                                    // Milliseconds of the visible window per group of bucketSize
                                    // pixels. Example: a 20 minute window is 1,200,000 ms, and
                                    // with bucketSize 2 and a width of 600 pixels this gives 4,000
                                    // ms.
                                    double milisecondBuckets = (totalMS2 * bucketSize) / this.Width;

                                    // Skips a zero window, where StartTime equals EndTime. With a
                                    // width of 0 the division gives positive infinity, so the
                                    // density comes out as 0 and nothing is added.
                                    if (milisecondBuckets > 0)
                                    {
                                        // The ratio compares the time span of the collected rows,
                                        // first to last, with one bucket; the number of rows does
                                        // not enter it. Continuing the example, rows spanning
                                        // 8,000 ms give a density of 2 and are added with draw
                                        // set. Rows spanning 3,000 ms give 0.75 and are not added.
                                        density = totalMS1 / milisecondBuckets;
                                    }
                                }
                                if (density >= 1)
                                {
                                    draw = true;
                                    // This runs only on the pass where the interval count equals
                                    // the configured count, and that count is not advanced here.
                                    // draw is true for this one call and reset right after, so the
                                    // per-pen AddData calls keep passing false.
                                    item.TrendItem.AddData(item.m_RTLiveDataRowList, StartTime, EndTime, m_nextStartTimeForLiveMode,
                                        item.TrendItem.ItemRetrievalMode, item.TrendItem.ItemResolution, draw, width); //<--- AddDAta called as soon as we have the RT data
                                    draw = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        //regular live - non run mode scenario live refresh interval is hit (10 seconds, 30 seconds, etc.)
                        item.TrendItem.AddData(rowArr, StartTime, EndTime, m_nextStartTimeForLiveMode,
                            item.TrendItem.ItemRetrievalMode, item.TrendItem.ItemResolution, draw, width); //<--- AddDAta called as soon as we have the RT data

                        //At this point clear m_bTimechanged - flag had been set to true by a user hitting on RTFT data pull buttons (or by server)
                        if (m_bTimeChanged == true)
                        {
                            // This counts the same way as the refresh-only path: both flags are
                            // cleared only after the last pen has been handled.
                            if (rttBufferReturnedCount == RTTItemsForRetrieval.Length)
                            {
                                m_bTimeChanged = false;
                                m_bOnlyRefresh = false;
                            }
                            rttBufferReturnedCount++;

                            //Clear the RT Buffer data row list
                            if (item.m_RTLiveDataRowList != null && item.m_RTLiveDataRowList.Count != 0)
                                item.m_RTLiveDataRowList.Clear();
                        }
                    }
                    //This should now append the newly aggregated qualities to the new points and build the dataPoints to be drawn.
                    DrawTrendData(item.TrendItem, m_nextStartTimeForLiveMode,
                        EndTime, item.TrendItem.ItemRetrievalMode, item.TrendItem.ItemCycleCount, item.TrendItem.ItemResolution);
                    item.TrendItem.SetPointColors();
                    // Update out-of-range annunciation for new data
                    if (SelectedItem == item.TrendItem)
                        AnnunciateOutOfRange();

                }//Foreach
            }
            catch (Exception f)
            {
                ElleLix.Diagnostics.Logger.LogError("Exception in DrawLiveData  :" + f.Message);
            }

        }
        /// <summary>
        /// Builds the data request for RTT which should exclude requests to the UDH. 
        /// This is to avoid fetching dummy data and hit on disk, for the RT Engine erro value. 
        /// </summary>
        public void BuildRequestsForRTT()
        {
            SortedList list = new SortedList();
            try
            {
                if (RTTItemsForRetrieval != null && RTTItemsForRetrieval.Length != 0)
                {
                    foreach (aaRTTrendItem aaRTTItem in RTTItemsForRetrieval)
                    {
                        if ((aaRTTItem.HTag != null))
                        {
                            // Items of UDH servers, and items without an HTag, are left out of the
                            // requests.
                            if (!aaRTTItem.HTag.ServerType.Equals(aaServerType.UDHServer))
                            {
                                // SortedList.Add throws on a duplicate key. Two items with the
                                // same pen id therefore end in the catch below, and m_requests
                                // keeps its previous value.
                                list.Add(aaRTTItem.PenData.PenID, aaRTTItem);
                            }
                        }
                    }
                }

                // When no item is left, the call returns null and m_requests becomes null.
                m_requests = MakeDataRequestsForRTT(list, StartTime, EndTime);
            }
            catch (Exception exc)
            {
                ElleLix.Diagnostics.Logger.LogWarning(exc.Message);
            }

        }
        /// <summary>
        /// For making Requests for RTT
        /// </summary>
        /// <param name="list">List of tags</param>
        /// <param name="startTime">Start Time</param>
        /// <param name="endTime">End Time</param>
        /// <returns>list of df requests</returns>
        public SortedList MakeDataRequestsForRTT(SortedList list, DateTime startTime, DateTime endTime)
        {
            if (list == null)
            {
                throw new System.ArgumentNullException("list");
            }
            aaTrendItem[] trendItems = new aaTrendItem[list.Count];
            aaRTTrendItem rtItem;
            int k = 0;
            // SortedList enumerates by key, so the trend items and their requests come out in
            // pen-id order.
            for (int i = 0; i < list.Count; i++)
            {
                rtItem = list.GetByIndex(i) as aaRTTrendItem;
                // Requests are built on new aaTrendItem instances made from the pen data and tag,
                // not on the items shown in the chart.
                trendItems[k++] = new aaTrendItem(this, rtItem.PenData, rtItem.HTag);
            }
            if (trendItems.Length != 0)
            {
                ITrendItemImpl[] trendIitem = trendItems;
                return MakeDataRequests(trendIitem, startTime, endTime);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Wrapper method of the TrendItems list that updates the real trend item at the given index.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        public void UpdateItemEditor(object value, int index)
        {
            TrendItemsList.UpdateRealTrendItem(value, index);
        }
        /// <summary>
        /// This method is called in TrendItemsList audition method when Owning Object  changed
        /// we need to update the Item that is one of the Items held for RTT client
        /// </summary>
        /// <param name="item">ANd aaTRendItem</param>
        public void OwningObjectChanged(aaTrendItem item)
        {
            TrendItemsList.UpdateOwningObject(item);
        }
        /// <summary>
        /// This method calls UpdateItemEditor of the TrendItemsList class.
        /// </summary>
        /// <param name="item">An aaTrendItem</param>
        /// <param name="value">The aaTRend item data</param>
        /// <param name="index">The column to be updated</param>
        public void UpdateItemEditor(aaTrendItem item, object value, int index)
        {
            TrendItemsList.UpdateItemEditor(item, value, index);
        }

       /// <summary>
        /// Updates item list to refresh header information
        /// This method is useful after a DA Server type tag hierarchy is browsed. Without this call, client 
        /// does not know how to rebuild header information.
       /// </summary>
        public void UpdateItemList()
        {
            trendItemsList.UpdateItems();
        }
		
        /// <summary>
        /// Updates the RT Items for retrieval.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="penId">The pen id.</param>
        public void UpdateRTItemsForRetrieval(aaTag tag, string penId)
        {
            foreach (aaRTTrendItem item in RTTItemsForRetrieval)
            {
                if (item.PenData.PenID.Equals(penId))
                {
                    item.HTag = tag;
                    item.TrendItem.Tag = tag;
                    // Only the first item with the pen id is updated; both the RT item and its
                    // trend item receive the new tag.
                    break;
                }
            }
        }
        /// <summary>
        /// Resets the chart.
        /// </summary>
        public void ResetChart()
        {
            RefreshData(true, true, true);
        }
        /// <summary>
        /// Applies the font.
        /// </summary>
        /// <param name="font">The font.</param>
        public void ApplyFont(Font font)
        {
            // A single Font instance is shared by the items list and all axes, so disposing it
            // affects all of them.
            if (font != null)
            {
                //Called Font set of TrendItems List which inturn refreshes the Pen Header Control.
                trendItemsList.Font = (Font)font;
                trendItemsList.UpdateRowData();

                // base header
                GetValueAxis().LabelStyle.Font = (Font)font;
                GetTimeAxis().LabelStyle.Font = (Font)font;
                GetTimeAxis().TitleFont = (Font)font;
                GetValueAxis().TitleFont = (Font)font;

                GetTimeAxis2().LabelStyle.Font = (Font)font;
                GetValueAxis2().LabelStyle.Font = (Font)font;

                m_timeAxisCursor1.Axis.LabelStyle.Font = (Font)font;
                m_timeAxisCursor2.Axis.LabelStyle.Font = (Font)font;
            }
        }

        /// <summary>
        /// Applies the font size.
        /// </summary>
        public void ApplyFontSize()
        {
            float fs = m_trendFontSize;

            // A size of zero or less falls back to DefaultFont's size. The family and style come
            // from TrendFont when it is set, otherwise from DefaultFont.
            if (m_trendFontSize <= 0)
            {
                fs = DefaultFont.Size;
            }
            Font tmpFont;
            if (TrendFont == null)
            {
                tmpFont = new Font(DefaultFont.FontFamily, fs, DefaultFont.Style);
            }
            else
            {
                tmpFont = new Font(TrendFont.FontFamily, fs, TrendFont.Style);
            }
            // The new font is applied before it becomes TrendFont; the old TrendFont was read
            // above only for its family and style.
            ApplyFont(tmpFont);
            TrendFont = tmpFont;
        }

        /// <summary>
        /// Cursors the post paint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dundas.Charting.WinControl.ChartPaintEventArgs"/> instance containing the event data.</param>
        private void CursorPostPaint(object sender, ChartPaintEventArgs e)
        {
            if (IsRestricted())
                return;

            ((aaTrendCursor)TimeAxisCursor1).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)TimeAxisCursor2).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)ValueAxisCursor1).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)ValueAxisCursor2).DrawCursor(e.ChartGraphics);

            // This is drawn after the four cursors, so it lies on top of them.
            DrawXOutOfRange(e.ChartGraphics);
        }
    }

}
