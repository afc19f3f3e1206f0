/*
 * Restores the chart from a .crv file and handles the context menu, freeze and run, printing and
 * the conversion between time and axis position. ReadFromCRVFile reads the file's sections through
 * IniWrapper and sets chart, pen, limit and annotation properties. It then connects each distinct
 * server once, builds one trend item per Tag section and returns the control's state from
 * WriteToFile(null), which RestoreCRV stores in m_lastState before items and annotations are
 * refreshed. Freeze mode subscribes Freeze_On to the chart's PrePaint and starts
 * m_FreezeModeTimer. cmiRun_Click stops that timer, and the next paint then makes Freeze_On
 * unsubscribe itself. The normalized-time helpers map between DateTime and the time axis using
 * EndTime, the TimeSpan property and the axis bounds.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ElleLix;
using ElleLix.Common.Util;
using ElleLix.Diagnostics;
using ElleLix.HistClient;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Encapsulates an aaChartControl and supporting UI elements.
    /// Provides a chart that charts trend items.
    /// </summary>
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Decides whether a drag may assign the X field of an XY scatter plot. It needs scatter
        /// mode, grid editing, a drop near the X axis, a selected trend item that can take part in
        /// the scatter plot and a first dragged tag of integer or real type; any other case returns
        /// false.
        /// </summary>
        private bool XAssignmentAllowed(DragEventArgs e)
        {
            if (IsXYScatterPlotChartType)
            {
                if (AllowGridEditing)
                {
                    // If the drop point is "close" to the X Axis at all, allow the user 
                    // to select that field.
                    Point point = chartImplementation.PointToClient(new Point(e.X, e.Y));
                    if (chartImplementation.ClientRectangle.Contains(point))
                    {
                        // see how close we are to the x axis
                        Axis xAxis = GetTimeAxis();
                        // The drop point's value on the time axis must lie within that axis's
                        // Minimum..Maximum, so drops to the left or right of the plotted range are
                        // rejected.
                        double xtime = xAxis.PixelPositionToValue(point.X);
                        Axis yAxis = GetValueAxis();

                        // "Close" means within 4% of the value axis range. For example, a value
                        // axis from 0 to 200 gives a threshold of 8, so a drop at value 5
                        // qualifies and a drop at value 10 does not.
                        double closenessThreshold = (yAxis.Maximum - yAxis.Minimum) * 0.04;

                        // The distance is measured from the value axis minimum, which is the
                        // bottom edge where the X axis is drawn, not from the top of the plot.
                        if (Math.Abs(yAxis.PixelPositionToValue(point.Y) - yAxis.Minimum) < closenessThreshold &&
                            xtime >= xAxis.Minimum &&
                            xtime <= xAxis.Maximum)
                        {
                            // test for ability - a trend item that can take part in the scatter plot
                            if (SelectedItem is aaTrendItem &&
                                ((aaTrendItem)SelectedItem).CanParticipateInXYScatterPlot)
                            {
                                aaTag[] dragTags = GetTagsFromDataObject(e.Data);
                                if (dragTags.Length > 0)
                                {
                                    // Only the first dragged tag is checked. aaInteger and aaReal
                                    // return true; any other type falls through to the final
                                    // false.
                                    switch (dragTags[0].TypeAsTagType)
                                    {
                                        case aaTagType.aaInteger:
                                        case aaTagType.aaReal:
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the "now" used to place the time range. Simulated time wins outright, an empty
        /// item list gives the system UTC time, and otherwise the latest server time among the
        /// items is used.
        /// </summary>
        private DateTime LatestUTCNow()
        {
            DateTime simulatedTime = aaClock.UtcNow;
            if (aaSimulationAccess.IsSimTime)
                return simulatedTime;

            if (Items.Length == 0)
                return DateTime.UtcNow;

            // The result starts at DateTime.MinValue, so if every item throws in the loop below,
            // MinValue is returned.
            DateTime latestTime = DateTime.MinValue;
            foreach (aaTrendItem trendItem in Items)
            {
                try
                {
                    if (!m_RTTrendControlMode)
                    {
                        // A logged-on server supplies its own clock; otherwise the local UTC time
                        // stands in for that item. The maximum over all items wins, so one server
                        // running ahead moves the whole chart forward.
                        DateTime serverTime = (trendItem.Tag.Server.LoggedOn) ? trendItem.Tag.Server.ServerTime : DateTime.UtcNow;
                        if (serverTime > latestTime)
                            latestTime = serverTime;
                    }
                    else
                    {
                        // In RTT mode, server clocks are not consulted: each item simply
                        // overwrites latestTime with the current UTC time from DateUtil.
                        latestTime = DateUtil.GetUTCCurrentTime();
                    }
                }
                catch (Exception ex)
                {
                    // A failing item is logged and skipped, so one unreachable server does not
                    // stop the others from supplying a time.
                    Logger.LogError(ex.ToString());
                }
            }
            return latestTime;
        }

        /// <summary>
        /// Set the offset of the time range picker based on the latest now time of all the trend items
        /// </summary>
        private void SetTimeRangePickerOffset()
        {
            // The offset is the gap between the latest server time and local UTC. For example, a
            // server two minutes ahead gives +2 minutes. RTT and simulation modes force a zero
            // offset.
            if (m_RTTrendControlMode || aaSimulationAccess.IsSimTime)
            {
                TimeRangePicker.TimeOffset = new TimeSpan(0);
            }
            else
            {
                TimeRangePicker.TimeOffset = LatestUTCNow() - DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Maps a DateTime to a time axis position, with EndTime at the axis Maximum and EndTime
        /// minus TimeSpan at the Minimum. For example, with an axis from 0 to 100 and a one hour
        /// span, a time 15 minutes before EndTime gives (1 - 0.25) * 100 + 0 = 75.
        /// </summary>
        internal double ToNormalizedTime(DateTime time)
        {
            // want to know relative to the current 
            return (1 + (time.Ticks - EndTime.Ticks) / (1.0 * TimeSpan.Ticks)) * (GetTimeAxis().Maximum - GetTimeAxis().Minimum) + GetTimeAxis().Minimum;
        }

        /// <summary>
        /// Same formula as ToNormalizedTime, but the caller passes the axis bounds, which avoids
        /// three GetTimeAxis calls per point when many points are converted.
        /// </summary>
        internal double ToNormalizedTimeFast(DateTime time, double Maximum, double Minimum)
        {
            // want to know relative to the current 
            return (1 + (time.Ticks - EndTime.Ticks) / (1.0 * TimeSpan.Ticks)) * (Maximum - Minimum) + Minimum;
        }

        /// <summary>
        /// Inverse of ToNormalizedTime. With an axis from 0 to 100 and a one hour span, position 75
        /// gives (0.75 - 1) * one hour = -15 minutes, so EndTime minus 15 minutes. Equal axis
        /// bounds would divide by zero.
        /// </summary>
        internal DateTime FromNormalizedTime(double time)
        {
            long dticks = (long)(((time - GetTimeAxis().Minimum) / (GetTimeAxis().Maximum - GetTimeAxis().Minimum) - 1) * TimeSpan.Ticks + EndTime.Ticks);
            return new DateTime(dticks);
        }

        //To show the backcolor for trend legend
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            // Refreshes menu item states each time the menu opens. RTT mode only touches the
            // highlight pen and freeze items, and only when the context menu is enabled; other
            // modes update the general editing and view items.
            if (m_RTTrendControlMode)
            {
                if (EnableContextMenu)
                {
                    cmiHighlightPen.Checked = HighlightCurrentTag;
                    if (AllowHighlightPen)
                    {
                        cmiHighlightPen.Enabled = true;
                    }
                    else
                    {
                        cmiHighlightPen.Enabled = false;
                    }

                    // Freeze is disabled when it is not allowed or when FreezeDuration /
                    // TOGGLE_CHART_TYPE_MS is negative, the same ratio cmiFreeze_Click tests.
                    if ((!AllowFreeze) || (FreezeDuration / TOGGLE_CHART_TYPE_MS) < 0)
                    {
                        cmiFreeze.Enabled = false;
                    }
                    else
                    {
                        // While the freeze timer runs, the item keeps whatever state
                        // cmiFreeze_Click or cmiRun_Click gave it, so opening the menu during a
                        // freeze does not re-enable it.
                        if (m_FreezeModeTimer.Enabled == false)
                        {
                            cmiFreeze.Enabled = true;
                        }
                    }
                }
            }
            else
            {
                cmi3D.Visible = Is3DEnabled;
                cmiAddAnnotation.Enabled = CanAddAnnotation();
                cmiTagList.Checked = ItemsListVisible;
                cmiAnnotateChart.Visible = aaUtilities.IsTabletPCOS();
                cmi3D.Checked = this.Enable3D;
                cmiPaste.Enabled = CanPaste;
                cmiDelete.Enabled = CanDelete;
                // Statistics and the data log both need at least one trend item, so both are
                // disabled on an empty chart.
                cmiStatistics.Enabled = cmiDataLog.Enabled = (Items.Length != 0);
                cmiAbsoluteTime.Checked = IsAbsoluteDateMode;
                cmiRelativeTime.Checked = IsRelativeDateMode;
                // only enable if the feature is available
                cmiLicenseStatus.Enabled = CanShowLicenseStatus();
            }
        }

        private void cmiAnnotateChart_Click(object sender, EventArgs e)
        {
            AnnotateChart();
        }
        private void cmiAddAnnotation_Click(object sender, EventArgs e)
        {
            AddAnnotation();
        }
        private void cmiTagList_Click(object sender, EventArgs e)
        {
            ItemsListVisible = !ItemsListVisible;
        }
        private void cmi3D_Click(object sender, EventArgs e)
        {
            Enable3D = !Enable3D;
        }
        private void cmiPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }
        private void cmiDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }
        private void cmiProperties_Click(object sender, EventArgs e)
        {
            EditProperties();
        }
        private void cmiOptions_Click(object sender, EventArgs e)
        {
            EditOptions();
        }
        private void cmiLicenseStatus_Click(object sender, EventArgs e)
        {
            ShowLicenseStatus();
        }
        private void cmiRefresh_Click(object sender, EventArgs e)
        {
            if (this.RTTrendControlMode)
            {
                RefreshDataForRTT();
            }
            else
            {

                // When the update-to-current button is enabled, the time range picker refreshes
                // its times; otherwise the data is refreshed for the current range.
                if (UpdateToCurrentTimeButtonState == (short)aaTrendToolbarButtonStateEnumeration.Enabled)
                    TimeRangePicker.RefreshTimes(true);
                else
                    RefreshData();
            }
        }
        private void cmiStatistics_Click(object sender, EventArgs e)
        {
            ShowStatistics();
        }

        private void cmiNarrow_Click(object sender, EventArgs e)
        {
            ShowDataInNarrowFormat(false);
        }
        private void cmiWide_Click(object sender, EventArgs e)
        {
            ShowDataInWideFormat(false);
        }

        private void cmiAbsoluteTime_Click(object sender, EventArgs e)
        {
            DateMode = aaDateModeEnumeration.Absolute;
        }
        private void cmiRelativeTime_Click(object sender, EventArgs e)
        {
            DateMode = aaDateModeEnumeration.Relative;
        }
        private void cmiHilightPen_Click(object sender, EventArgs e)
        {
            // Toggles the menu check and mirrors the new state into HighlightCurrentTag.
            cmiHighlightPen.Checked = !cmiHighlightPen.Checked;
            if (cmiHighlightPen.Checked == true)
            {
                HighlightCurrentTag = true;
            }
            else
            {
                HighlightCurrentTag = false;
            }
        }

        /// <summary>
        /// C# Wrapper for cmiFreeze_Click
        /// </summary>
        public void SetFreezeMode()
        {
            // cmiFreeze_Click and cmiRun_Click never read sender or e, so passing null for the
            // event arguments is harmless.
            cmiFreeze_Click(this, null);
        }

        /// <summary>
        /// C# Wrapper for cmiRun_Click
        /// </summary>
        public void ResetFreezeMode()
        {
            cmiRun_Click(this, null);
        }

        //To add Freeze functionality to RTT
        private void cmiFreeze_Click(object sender, EventArgs e)
        {
            // A ratio of exactly 1 starts the freeze overlay and timer but leaves the live timer
            // running and the menu items unchanged. Any other non-negative ratio also stops the
            // live timer, and a negative ratio does nothing.
            if ((FreezeDuration / TOGGLE_CHART_TYPE_MS) == 1)
            {
                m_IsfreezeModeOn = true;
                // Each freeze adds a PrePaint subscription. Freeze_On removes it on the first
                // paint after m_FreezeModeTimer has been disabled.
                chartImplementation.PrePaint += new Dundas.Charting.WinControl.PaintEventHandler(Freeze_On);
                m_FreezeModeTimer.Enabled = true;
                m_FreezeIntervalCount = 0;
                chartImplementation.Invalidate();
            }
            else if ((FreezeDuration / TOGGLE_CHART_TYPE_MS) >= 0)
            {
                // In this branch, live updates stop while frozen, and in RTT mode with freeze
                // allowed, Freeze is disabled and Run is enabled so only the opposite action is
                // offered.
                m_IsfreezeModeOn = true;
                chartImplementation.PrePaint += new Dundas.Charting.WinControl.PaintEventHandler(Freeze_On);
                m_liveModeTimer.Enabled = false;
                m_FreezeModeTimer.Enabled = true;
                m_FreezeIntervalCount = 0;
                if (m_RTTrendControlMode && m_allowFreeze)
                {
                    cmiFreeze.Enabled = false;
                    cmiRun.Enabled = true;
                }
                chartImplementation.Invalidate();
            }
        }//end cmiFreeze_Click

        /// <summary>
        /// Runs before each chart paint while frozen. It draws the freeze image and a status text
        /// above the plot area, or unsubscribes itself and clears m_IsfreezeModeOn once the freeze
        /// timer is off.
        /// </summary>
        private void Freeze_On(object sender, ChartPaintEventArgs e)
        {
            if (m_FreezeModeTimer.Enabled == false)
            {
                // A new delegate over the same target and method compares equal to the one added
                // in cmiFreeze_Click, so this removes that subscription.
                chartImplementation.PrePaint -= new Dundas.Charting.WinControl.PaintEventHandler(Freeze_On);
                m_IsfreezeModeOn = false;
                return;
            }
            if (m_iFreezeMode != null)
            {
                // Centers the image horizontally. For example, a 600 pixel chart and a 40 pixel
                // image put it at x = 280, and replay mode shifts it 40 pixels further right.
                float width = (chartImplementation.Width - m_iFreezeMode.Width) / 2;
                if (this.InReplayMode)
                {
                    width += 40;
                }
                // Places the image's bottom edge 2 pixels above the pixel position of the value
                // axis maximum, which is the top of the plotted values.
                float height = (float)(GetValueAxis().ValueToPixelPosition(GetValueAxis().Maximum) - m_iFreezeMode.Height - 2);
                RectangleF imgRect = new RectangleF(width, height,
                    (float)m_iFreezeMode.Width, (float)m_iFreezeMode.Height);
                
                m_iFreezeMode.SetResolution((m_iFreezeMode.HorizontalResolution) + (float)1, (m_iFreezeMode.VerticalResolution) + (float)1);
                e.ChartGraphics.DrawImage(m_iFreezeMode, imgRect);

                // The status text starts at 1.05 image widths from the image's left edge (for
                // example, 280 + 42 = 322 for a 40 pixel image) and uses the value axis title
                // font.
                using (Brush brush = new SolidBrush(Color.Black))
                using (StringFormat xfmt = new StringFormat())
                    e.ChartGraphics.DrawString(s_localizer.GetString("RTT_Chart_Status"),
                        GetValueAxis().TitleFont,
                        brush,
                        new PointF((float)(width + m_iFreezeMode.Width * 1.05),
                            height),
                        xfmt);
            }
        }//end Freeze_On


        /// <summary>
        /// Turns "freeze" off; enables auto-update and clears out
        /// any cached RTT (or updates any legacy tags).
        /// </summary>
        private void cmiRun_Click(object sender, EventArgs e)
        {
            // Ends a freeze. If the date or time changed while in replay mode, the range is first
            // moved to end at the latest server time. The timers are then swapped back and the
            // menu items restored.
            this.SelectedItemChanged();
            if (this.m_bDateTimeChanged && this.InReplayMode)
            {
                // The new range keeps the current TimeSpan and ends at LatestUTCNow, so the chart
                // jumps back to live data with the same width.
                DateTime dtEnd = LatestUTCNow();
                DateTime dtStart = dtEnd.Subtract(this.TimeSpan);
                this.TimeRangePicker.SetStartAndEndTimesUTC(dtStart, dtEnd, aaTimeRangeEnumeration.Custom);
                UpdateTrendTime();
                m_IsfreezeModeOn = false;
                try
                {
                    // m_IsInRefreshMethod is set for the duration of the refresh and cleared in
                    // finally, even when RefreshData throws. A refresh failure is only logged.
                    m_IsInRefreshMethod = true;
                    this.RefreshData(true, false, true);
                }
                catch (Exception exp)
                {
                    Logger.LogInfo("Couldn't refresh the trend : " + exp.Message);
                }
                finally
                {
                    m_IsInRefreshMethod = false;
                }
                m_bDateTimeChanged = false;
            }
            // Stopping the freeze timer is what makes the next Freeze_On call remove its PrePaint
            // handler and clear m_IsfreezeModeOn.
            m_FreezeModeTimer.Enabled = false;
            m_liveModeTimer.Enabled = true;
            if (m_RTTrendControlMode && m_allowFreeze)
            {
                cmiRun.Enabled = false;
                cmiFreeze.Enabled = true;
            }

            if (m_bDateTimeChanged)
            {
                m_bDateTimeChanged = false;
            }
            // Forces the repaint that runs Freeze_On with the timer off, which removes the
            // overlay.
            chartImplementation.Invalidate();
        }//end cmiRun_Click
        private void printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e) { }
        private void printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e) { }
        /// <summary>
        /// Prints one page from the top margin down: an optional title band, then the control's
        /// bitmap scaled to fit, then a two-line footer with the local print time and the file
        /// name.
        /// </summary>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            float xLeft = e.MarginBounds.Left;
            float yTop = e.MarginBounds.Top;

            // print the title if requested
            if (PrintTitleVisible)
            {

                using (StringFormat textFormat = new StringFormat())
                {
                    textFormat.Alignment = StringAlignment.Center;
                    textFormat.LineAlignment = StringAlignment.Center;
                    textFormat.FormatFlags = StringFormatFlags.NoWrap;
                    textFormat.Trimming = StringTrimming.EllipsisCharacter;

                    // The title band is twice the font size tall, and the image starts directly
                    // below it.
                    float titleHeight = Font.SizeInPoints * 2.0F;

                    RectangleF titleRect = new RectangleF(xLeft, yTop, e.MarginBounds.Width, titleHeight);
                    using (Brush backgroundBrush = new SolidBrush(ForeColor))
                        graphics.DrawString(PrintTitle, Font, backgroundBrush, titleRect, textFormat);
                    yTop += titleHeight;
                }
            }

            // Without the active tag, the time axis title is blanked only while the bitmap is
            // captured, and SetTimeAxisTitle restores it right afterwards.
            if (!PrintShowActiveTag)
                GetTimeAxis().Title = "";


            // get the image as a bitmap
            using (Bitmap image = GetImage(PrintTrendItemsList && ItemsListVisible))
            {
                if (!PrintShowActiveTag)
                    SetTimeAxisTitle();


                // calculate the scaling factor needed to fit the whole image on the page
                float availableHeight = (e.MarginBounds.Height - (yTop - e.MarginBounds.Top));
                if (image.Height > availableHeight ||
                    image.Width > e.MarginBounds.Width)
                {
                    // Both dimensions are divided by the larger ratio to keep the aspect. For
                    // example, a 1000x500 image in 800x600 gives xratio 1.25 and yratio 0.83, so
                    // the image is drawn at 800x400.
                    float yratio = ((float)image.Height) / availableHeight;
                    float xratio = ((float)image.Width) / (float)e.MarginBounds.Width;

                    // use the maximum dimension as the scalable one; so that both will be scaled 
                    // by same factor
                    float scaledWidth = 0F;
                    float scaledHeight = 0F;
                    if (yratio > xratio)
                    {
                        scaledHeight = image.Height / yratio;
                        scaledWidth = image.Width / yratio;
                    }
                    else
                    {
                        scaledHeight = image.Height / xratio;
                        scaledWidth = image.Width / xratio;
                    }

                    graphics.DrawImage(image, xLeft, yTop, scaledWidth, scaledHeight);
                }
                else
                {
                    // An image that already fits is drawn at its own size, without scaling.
                    graphics.DrawImageUnscaled(image, (int)xLeft, (int)yTop);
                }
            }

            // print the footer
            using (StringFormat textFormat = new StringFormat())
            {
                textFormat.Alignment = StringAlignment.Near;
                textFormat.LineAlignment = StringAlignment.Near;
                textFormat.FormatFlags = StringFormatFlags.NoWrap;
                textFormat.Trimming = StringTrimming.EllipsisCharacter;

                // The footer starts at the bottom margin edge, below the margin area, and its
                // second line is offset by the same two-font-size height.
                RectangleF footerRect = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Bottom,
                    e.MarginBounds.Width, Font.SizeInPoints * 2.0F);
                using (Brush backgroundBrush = new SolidBrush(ForeColor))
                {
                    graphics.DrawString(DateUtil.GetLocalCurrentTime().ToString("G"),
                        Font, backgroundBrush, footerRect, textFormat);
                    footerRect.Offset(0, Font.SizeInPoints * 2.0F);
                    graphics.DrawString(FileName, Font, backgroundBrush, footerRect,
                        textFormat);
                }
            }
        }
        /// <summary>
        /// Captures the whole control (chart and items list) when the list is included, or an area
        /// the size of the chart implementation otherwise. The caller owns and disposes the bitmap.
        /// </summary>
        private Bitmap GetImage(bool bIncludeTagList)
        {
            Size size;
            if (bIncludeTagList)
                size = Size;
            else size = chartImplementation.Size;

            return aaUtilities.GetControlBitmap(this, size);
        }
        #region protected member methods

        /// <summary>
        /// Reads a .crv file and restores the trend chart to
        /// the state it was in when saved.
        /// </summary>
        /// <param name="filename">The file that we need to upload.</param>
        /// <returns>True if the file is usable, false otherwise.</returns>
        public bool FileOpenCRV(string filename)
        {
            // On success, the document name is taken from the .crv file name and the trend
            // action's SSO flags are set from the current Servers. On failure, the error message
            // is shown and false is returned.
            string status;
            bool bStatus = RestoreCRV(filename, out status);
            if (bStatus)
            {
                m_filename = CRVtoTrendName(filename);
                if (m_trendAction != null)
                {
                    m_trendAction.SSOLicenseAcquired = Servers.GetEntitled();
                    m_trendAction.EnableSSO = (Servers.GetAuthenticationToken() != null);
                    Logger.LogTrace(string.Format("FileOpenDefault : m_trendAction.EnableSSO {0}", m_trendAction.EnableSSO));
                }
                // RestoreCRV clears Dirty, but an imported .crv is marked dirty here so that it
                // still counts as unsaved.
                Dirty = true;
                return bStatus;
            }
            else
            {
                ShowErrorMessage(status);
            }
            return bStatus;
        }
        /// <summary>
        /// Restores the chart from a *.crv file.
        /// </summary>
        /// <param name="file">Name of the file to load configuration from.</param>
        /// <param name="errorStatus">The error message if any.</param>
        /// <returns>True if the information was successfully extracted, false otherwise.</returns>
        private bool RestoreCRV(string file, out string errorStatus)
        {
            // Any exception from reading the file or applying its state becomes errorStatus with a
            // false return, so callers get no exception and must check the result.
            try
            {
                // The XML returned by ReadFromCRVFile becomes m_lastState before UpdateTrendItems
                // and RefreshAnnotations run, so those steps see the restored layout.
                m_lastState = ReadFromCRVFile(file);
                UpdateTrendItems();
                RefreshAnnotations();
                errorStatus = "";
                Dirty = false;
                return true;
            }
            catch (Exception e)
            {
                errorStatus = e.Message;
            }
            return false;
        }
        /// <summary>
        /// Reads a .CRV file, merges it with default values, and
        /// returns it as an XMLDocument.
        /// </summary>
        /// <param name="file">Name of the file to read layout information from.</param>
        /// <returns>XMLDocument of .crv file layout that can be passed into ConfiguredSetControlsToLayout </returns>
        private XmlDocument ReadFromCRVFile(string file)
        {
            // Applies the file's values directly to the control's properties as it reads them. A
            // failure part way through leaves the earlier properties already changed, while the
            // finally block still resets the connecting state and the mouse cursor.
            try
            {
                // Servers are needed to register servers and create tags, so the import fails
                // early without them.
                if (m_servers == null)
                {
                    throw new System.ApplicationException("Missing Servers property.");
                }

                IniWrapper iniFile = new IniWrapper(file);

                // Keys are read section by section. Later reads overwrite earlier ones, so
                // PrintTrendItemsList ends with Print/ShowList rather than General/TagList.
                StackTraces = iniFile.ReadBoolean("StackMode", "StackMode");
                GridHorizontal = iniFile.ReadBoolean("General", "ShowGridHorizontal");
                GridVertical = iniFile.ReadBoolean("General", "ShowGridVertical");
                PrintTrendItemsList = iniFile.ReadBoolean("General", "TagList");
                HighlightCurrentTag = iniFile.ReadBoolean("General", "HighliteCurrent");
                bool maximized = iniFile.ReadBoolean("General", "Maximized");
                NumTimeAxisGridPerValue = iniFile.ReadInteger("General", "NumXAxisGridsPerValue");
                NumValueAxisGridPerValue = iniFile.ReadInteger("General", "NumYAxisGridsPerValue");
                NumTimeAxisValues = iniFile.ReadInteger("General", "NumXAxisValues");
                NumValueAxisValues = iniFile.ReadInteger("General", "NumYAxisValues");
                bool liveMode = iniFile.ReadBoolean("General", "RTMode");
                LiveModeIntervalMS = iniFile.ReadInteger("General", "RTRateMS");

                string sStart = iniFile.ReadString("Axis0", "StartTime");
                string sEnd = iniFile.ReadString("Axis0", "EndTime");
                string sDuration = iniFile.ReadString("Axis0", "Duration");
                // The start and end times are parsed with fallbacks, and TimeSpan is their
                // difference, so EndTime - TimeSpan passed to the picker equals the stored start
                // time.
                DateTime startTime = ParsePreMedusaDate(sStart);
                EndTime = ParsePreMedusaDate(sEnd);
                Duration = GetCRVDuration(iniFile);
                TimeSpan = EndTime - startTime;
                TimeRangePicker.SetStartAndEndTimesUTC(EndTime - TimeSpan, EndTime, Duration);
                PrintTitle = iniFile.ReadString("Print", "Title");
                PrintTitleVisible = iniFile.ReadBoolean("Print", "ShowTitle");
                PrintTrendItemsList = iniFile.ReadBoolean("Print", "ShowList");
                bool showActive = iniFile.ReadBoolean("Print", "ShowActive");
                bool showMarkers = iniFile.ReadBoolean("Print", "ShowMarkers");
                bool activeOnly = iniFile.ReadBoolean("Print", "ActiveOnly");

                Color color = CreateColorFromCRV(iniFile, "ColorScheme", "XCursor1Color");
                int width = iniFile.ReadInteger("ColorScheme", "XCursor1PenWidth");
                DashStyle style = CreateDashstyleFromCRV(iniFile, "ColorScheme", "XCursor1PenStyle");
                TimeAxisCursor1Pen = new aaPenProperties(color, width, style);

                color = CreateColorFromCRV(iniFile, "ColorScheme", "XCursor2Color");
                width = iniFile.ReadInteger("ColorScheme", "XCursor2PenWidth");
                style = CreateDashstyleFromCRV(iniFile, "ColorScheme", "XCursor2PenStyle");
                TimeAxisCursor2Pen = new aaPenProperties(color, width, style);

                color = CreateColorFromCRV(iniFile, "ColorScheme", "YCursor1Color");
                width = iniFile.ReadInteger("ColorScheme", "YCursor1PenWidth");
                style = CreateDashstyleFromCRV(iniFile, "ColorScheme", "YCursor1PenStyle");
                ValueAxisCursor1Pen = new aaPenProperties(color, width, style);

                color = CreateColorFromCRV(iniFile, "ColorScheme", "YCursor2Color");
                width = iniFile.ReadInteger("ColorScheme", "YCursor2PenWidth");
                style = CreateDashstyleFromCRV(iniFile, "ColorScheme", "YCursor2PenStyle");
                ValueAxisCursor2Pen = new aaPenProperties(color, width, style);

                // A Background value of 1 selects the system window color and leaves PlotColor
                // untouched. Any other value is converted as a color and used for both the
                // background and the plot.
                if (iniFile.ReadInteger("ColorScheme", "Background") == 1)
                {
                    BackgroundColor = SystemColors.Window;
                }
                else
                {
                    BackgroundColor = CreateColorFromCRV(iniFile, "ColorScheme", "Background");
                    PlotColor = BackgroundColor;
                }

                BorderColor = CreateColorFromCRV(iniFile, "ColorScheme", "BorderColor");
                BorderWidth = iniFile.ReadInteger("ColorScheme", "BorderPenWidth");
                BorderStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "BorderPenStyle");

                GridColor = CreateColorFromCRV(iniFile, "ColorScheme", "GridColor");
                GridWidth = iniFile.ReadInteger("ColorScheme", "GridPenWidth");
                GridStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "GridPenStyle");

                HighlightCurrentTag = iniFile.ReadBoolean("General", "HighliteCurrent");
                HighlightColor = CreateColorFromCRV(iniFile, "ColorScheme", "HighlightColor");
                // HighlightPenWidth falls back to 1 when reading the key throws.
                int tmpPenWidth = 1;
                try
                {
                    // The line may be missing from the file.
                    tmpPenWidth = iniFile.ReadInteger("ColorScheme", "HighlightPenWidth");
                }
                catch
                {
                }
                HighlightPenWidth = tmpPenWidth;
                CreateDashstyleFromCRV(iniFile, "ColorScheme", "HighlightPenStyle");

                LoLimit = CreateLimitFromCRV(iniFile, "LimitsLo");
                HiLimit = CreateLimitFromCRV(iniFile, "LimitsHi");
                LoLoLimit = CreateLimitFromCRV(iniFile, "LimitsLoLo");
                HiHiLimit = CreateLimitFromCRV(iniFile, "LimitsHiHi");

                UpdateTraceColoring();

                // Annotation block

                RetrieveAnnotations = iniFile.ReadBoolean("Annotations", "Retrieve");
                ShowAnnotationsForAllTags = iniFile.ReadBoolean("Annotations", "AllTags");
                PublicAnnotationsVisible = iniFile.ReadBoolean("Annotations", "Public");
                ShowAnnotationsForAllUsers = iniFile.ReadBoolean("Annotations", "AllUsers");

                // A file with zero tags is rejected, and RestoreCRV reports this message.
                int numTags = iniFile.ReadInteger("Tags", "Tags");

                if (numTags == 0)
                {
                    throw new System.ApplicationException("No tags present");
                }

                aaTrendItem[] trendItems = new aaTrendItem[numTags];

                // unique server names, and the server name to use for each
                Hashtable uniqueServers = new Hashtable();
                // uniqueServers gathers each server name once. uniqueServerMapOldNewName maps each
                // name from the file to the name actually used, which starts out the same and
                // changes only when the user picks another server.
                Hashtable uniqueServerMapOldNewName = new Hashtable();
                // Load all of the unique servers for this document
                // before load of the trend items.

                for (int cnt = 0; cnt < numTags; cnt++)
                {
                    // Sections are named Tag0 through Tag(n-1). The keys are matched
                    // case-sensitively, so names that differ only in case are connected
                    // separately.
                    string section = "Tag" + cnt.ToString();
                    string sServerName = iniFile.ReadString(section, "ServerName");
                    uniqueServers[sServerName] = sServerName;
                    uniqueServerMapOldNewName[sServerName] = sServerName;
                }

                //Load Unique Servers then build them.
                foreach (string serverName in uniqueServers.Keys)
                {
                    bool bUserCancel = false;
                    // Each distinct server is added and connected once before any tag is built.
                    // AttemptServerConnection may replace the server through the ref parameter and
                    // report a user cancel.
                    IServerInterface server = m_servers.Add(serverName, false);
                    AttemptServerConnection(ref server, ref bUserCancel);
                    // MustKill aborts the whole load with a localized message.
                    if (MustKill)
                    {
                        throw new ApplicationException(s_localizer.GetString("aaTrend_DocumentLoadAborted"));
                    }

                    // On a user cancel, the name of the server returned by AttemptServerConnection
                    // is recorded as the replacement and added to Servers, so every tag from the
                    // original server moves to it.
                    if (bUserCancel)
                    {
                        uniqueServerMapOldNewName[serverName] = server.Name;
                        m_servers.Add(server.Name, server.UseHttp);
                    }
                }

                for (int cnt = 0; cnt < numTags; cnt++)
                {
                    string section = "Tag" + cnt.ToString();
                    string sServerName = iniFile.ReadString(section, "ServerName");
                    // newServerName will usually be "".  The alternative
                    // is that it will be non-blank.  non-blank name is the server
                    // that the user wrishes to use to replace the trend items current
                    // server.  This server should have already been added in the step above.
                    string newServerName = (string)uniqueServerMapOldNewName[sServerName];
                    // A mapped name equal to the file's name, ignoring case, becomes empty, which
                    // tells CreateTrendItemFromCRV to keep the name from the file.
                    if (newServerName.ToLower().CompareTo(sServerName.ToLower()) == 0)
                    {
                        newServerName = "";
                    }
                    trendItems[cnt] = CreateTrendItemFromCRV(iniFile, cnt, newServerName);
                }

                // All trend items are added in one call, in file order.
                AddRange(trendItems);

                // Retrieval block
                bool extensionData = iniFile.ReadBoolean("Retrieval", "ExtensionData");
                bool manualData = iniFile.ReadBoolean("Retrieval", "ManualData");
                int historyVersion = iniFile.ReadInteger("Retrieval", "History Version");

                // Both flags select interpolated data, one flag alone selects analog or forced,
                // and neither flag leaves Options.HistorySource unchanged.
                if ((extensionData) && (manualData))
                {
                    Options.HistorySource = aaRetrievalSource.Interpolated;
                }
                else if (extensionData)
                {
                    Options.HistorySource = aaRetrievalSource.Analog;
                }
                else if (manualData)
                {
                    Options.HistorySource = aaRetrievalSource.Forced;
                }

                //if old file, set to version 1.0 else 2.0
                if (historyVersion == 0 || historyVersion == 2)
                {
                    // Version values 0 and 2 both map to Version1, and every other value maps to
                    // Version2.
                    Options.HistoryVersion = aaRetrievalVersion.Version1;
                }
                else
                {
                    Options.HistoryVersion = aaRetrievalVersion.Version2;
                }

                // The returned document is the control's state after the import, serialized by
                // WriteToFile, not the raw file contents.
                return WriteToFile(null);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the connecting state and the wait cursor are
                // always reset after the import attempt.
                SetConnecting = false;
                SetMouseCursorBackToNormal();
            }
        }

        /// <summary>
        /// Date/Time Format information is now saved in a different format.
        /// Unfortunately, the behavior of DateTime.Parse() with default settings
        /// does not properly parse the old format.
        /// 
        /// To fix this:  
        ///     - try to parse the date string with default settings
        ///     - if that doesn't work, try using invariant format
        ///     - if that doesn't work, return 'today'
        /// </summary>
        /// <param name="sDate">String containing Date/Time</param>
        /// <returns>DateTime representation of input string</returns>
        private DateTime ParsePreMedusaDate(string sDate)
        {
            // Tries the current culture first, then the invariant culture, and falls back to
            // today's local date at midnight. Only FormatException is caught, so a null string
            // still throws.
            try
            {
                return DateTime.Parse(sDate);
            }
            catch (FormatException)
            {
                try
                {
                    return DateTime.Parse(sDate, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return DateTime.Today;
                }
            }
        }
        /// <summary>
        /// Builds one limit from a Limits section. The L keys form the first pen and the E keys the
        /// second, and they are combined with the ShowLine and ShowExcursions flags.
        /// </summary>
        private aaTrendLimit CreateLimitFromCRV(IniWrapper iniFile, string section)
        {
            aaTrendLimit limit;
            Color color = CreateColorFromCRV(iniFile, section, "LColor");
            int width = iniFile.ReadInteger(section, "LPenWidth");
            DashStyle style = CreateDashstyleFromCRV(iniFile, section, "LPenStyle");
            aaPenProperties leftLimitPen = new aaPenProperties(color, width, style);

            color = CreateColorFromCRV(iniFile, section, "EColor");
            width = iniFile.ReadInteger(section, "EPenWidth");
            style = CreateDashstyleFromCRV(iniFile, section, "EPenStyle");
            aaPenProperties rightLimitPen = new aaPenProperties(color, width, style);

            bool bShowLine = iniFile.ReadBoolean(section, "ShowLine");
            bool bshowExcursions = iniFile.ReadBoolean(section, "ShowExcursions");

            limit = new aaTrendLimit(bShowLine, leftLimitPen, bshowExcursions, rightLimitPen);

            return limit;
        }
        /// <summary>
        /// Only the low four bits are used. Values 0 to 4 map to Solid, Dash, Dot, DashDot and
        /// DashDotDot; any other value maps to Custom. For example, 17 &amp; 15 = 1 gives Dash.
        /// </summary>
        private DashStyle CreateDashstyleFromCRV(IniWrapper iniFile, string section, string key)
        {
            string strDashStyle;
            int dataStyle = iniFile.ReadInteger(section, key);
            switch (dataStyle & 15)
            {
                case 0: strDashStyle = "Solid"; break;
                case 1: strDashStyle = "Dash"; break;
                case 2: strDashStyle = "Dot"; break;
                case 3: strDashStyle = "DashDot"; break;
                case 4: strDashStyle = "DashDotDot"; break;
                case 8: strDashStyle = "Custom"; break;
                default: strDashStyle = "Custom"; break;
            }
            return (DashStyle)Enum.Parse(typeof(DashStyle), strDashStyle);
        }
        /// <summary>
        /// Swaps the red and blue bytes and forces full opacity. For example, a stored 0x0000FF
        /// first yields B = 255 and R = 0, and becomes a red of 255 with a blue of 0.
        /// </summary>
        private Color CreateColorFromCRV(IniWrapper iniFile, string section, string key)
        {
            Color FromFile = Color.FromArgb(iniFile.ReadInteger(section, key));
            byte B = (FromFile.B), G = (FromFile.G), R = (FromFile.R);
            return Color.FromArgb(B, G, R);
        }
        /// <summary>
        /// Returns a preset time range only when Axis0/Mode is true and the duration matches a
        /// preset exactly; otherwise it returns Custom. For example, with the mode set, a Duration
        /// of 0.5 days is 12 hours and gives Hour12.
        /// </summary>
        private aaTimeRangeEnumeration GetCRVDuration(IniWrapper iniFile)
        {
            bool mode = iniFile.ReadBoolean("Axis0", "Mode");
            aaTimeRangeEnumeration duration = aaTimeRangeEnumeration.Custom;
            // The stored duration is in days, so a one minute preset must convert to exactly
            // TimeSpan.FromMinutes(1) to match.
            TimeSpan span = TimeSpan.FromDays(iniFile.ReadDouble("Axis0", "Duration"));
            if (mode)
            {
                if (span.Equals(TimeSpan.FromMinutes(1)))
                {
                    duration = aaTimeRangeEnumeration.Minute1;
                }
                else if (span.Equals(TimeSpan.FromMinutes(5)))
                {
                    duration = aaTimeRangeEnumeration.Minute5;
                }
                else if (span.Equals(TimeSpan.FromMinutes(10)))
                {
                    duration = aaTimeRangeEnumeration.Minute10;
                }
                else if (span.Equals(TimeSpan.FromMinutes(15)))
                {
                    duration = aaTimeRangeEnumeration.Minute15;
                }
                else if (span.Equals(TimeSpan.FromMinutes(30)))
                {
                    duration = aaTimeRangeEnumeration.Minute30;
                }
                else if (span.Equals(TimeSpan.FromHours(1)))
                {
                    duration = aaTimeRangeEnumeration.Hour1;
                }
                else if (span.Equals(TimeSpan.FromHours(2)))
                {
                    duration = aaTimeRangeEnumeration.Hour2;
                }
                else if (span.Equals(TimeSpan.FromHours(4)))
                {
                    duration = aaTimeRangeEnumeration.Hour4;
                }
                else if (span.Equals(TimeSpan.FromHours(8)))
                {
                    duration = aaTimeRangeEnumeration.Hour8;
                }
                else if (span.Equals(TimeSpan.FromHours(12)))
                {
                    duration = aaTimeRangeEnumeration.Hour12;
                }
                else if (span.Equals(TimeSpan.FromDays(1)))
                {
                    duration = aaTimeRangeEnumeration.Day1;
                }
                else if (span.Equals(TimeSpan.FromDays(2)))
                {
                    duration = aaTimeRangeEnumeration.Day2;
                }
                else if (span.Equals(TimeSpan.FromDays(7)))
                {
                    duration = aaTimeRangeEnumeration.Day7;
                }
                else if (span.Equals(TimeSpan.FromDays(14)))
                {
                    duration = aaTimeRangeEnumeration.Day14;
                }
                else if (span.Equals(TimeSpan.FromDays(30)))
                {
                    duration = aaTimeRangeEnumeration.Day30;
                }
                else if (span.Equals(TimeSpan.FromDays(90)))
                {
                    duration = aaTimeRangeEnumeration.Day90;
                }
                else
                {
                    duration = aaTimeRangeEnumeration.Custom;
                }
            }

            return duration;
        }
        /// <summary>
        /// Builds one trend item from section Tag{tIndx}. It creates the tag on the chosen server
        /// and sets the pen, value format, display range, visibility and time offset.
        /// </summary>
        private aaTrendItem CreateTrendItemFromCRV(IniWrapper iniFile, int tIndx, string newServerName)
        {
            string sectionIDT = "Tag" + tIndx.ToString();

            string nodeName = iniFile.ReadString(sectionIDT, "NodeName");
            // The file's server name is upper-cased, and a non-empty replacement name from the
            // connection step overrides it.
            string serverName = iniFile.ReadString(sectionIDT, "ServerName").ToUpper();
            if (newServerName != null && newServerName.Length > 0)
            {
                serverName = newServerName;
            }

            Color color = CreateColorFromCRV(iniFile, sectionIDT, "Color");
            int penWidth = iniFile.ReadInteger(sectionIDT, "PenWidth");
            DashStyle style = CreateDashstyleFromCRV(iniFile, sectionIDT, "PenStyle");
            aaPenProperties penProp = new aaPenProperties(color, penWidth, style);

            aaTag tag = m_servers.CreateTag(serverName, nodeName, false);

            string s = iniFile.ReadString(sectionIDT, "Format");
            // Parse out the number of decimal places.
            string[] fStr = s.Split('.');
            // The format's decimal count is the text between the first '.' and the last character.
            // For example, "%.3f" splits into "%" and "3f" and gives 3. A format without '.'
            // throws, and the load fails.
            string sDecPlaces = fStr[1].Substring(0, fStr[1].Length - 1);
            int decPlaces = int.Parse(sDecPlaces);

            aaTrendValueFormat format;
            // A trailing "f" selects Decimal, and any other ending, such as "%.2e", selects
            // Scientific.
            if (s.EndsWith("f"))
                format = (aaTrendValueFormat)Enum.Parse(typeof(aaTrendValueFormat), "Decimal");
            else
                format = (aaTrendValueFormat)Enum.Parse(typeof(aaTrendValueFormat), "Scientific");

            double lValueAxisYMin = iniFile.ReadDouble(sectionIDT, "DisplayYMin");
            double lValueAxisYMax = iniFile.ReadDouble(sectionIDT, "DisplayYMax");
            string sFixedVal = iniFile.ReadString(sectionIDT, "FixedVal");
            string sTagnum = iniFile.ReadString(sectionIDT, "TagNumber");

            aaTrendItem trendItem = new aaTrendItem(this, tag, penProp, decPlaces, format, false);
            trendItem.TopY = lValueAxisYMax;
            trendItem.BottomY = lValueAxisYMin;
            trendItem.Visible = iniFile.ReadBoolean(sectionIDT, "Visibility");

            // The time offset is stored in days, so 0.25 becomes a six hour offset.
            double dTimeOffset = iniFile.ReadDouble(sectionIDT, "TimeOffset");
            TimeSpan tsTimeOffset = TimeSpan.FromDays(dTimeOffset);
            trendItem.TimeOffset = tsTimeOffset;
            return trendItem;
        }

        #endregion
    }
}
