/*
 * Handles the chart control's context menu, freezing and resuming the live display, printing,
 * importing legacy CRV INI trend files, and rubber-band zoom. The popup handler sets menu items
 * from the current properties, and most click handlers forward to a single method elsewhere in the
 * class. Freeze attaches Freeze_On to the chart's PrePaint event and starts m_FreezeModeTimer; Run
 * stops that timer and restarts m_liveModeTimer, and Freeze_On then detaches itself on the next
 * paint. CRV import goes FileOpenCRV, then RestoreCRV, then ReadFromCRVFile, which sets properties
 * from INI keys, connects each distinct server once, builds the trend items and returns the
 * resulting XML state. Rubber-band scaling records a pixel anchor when the drag starts, draws
 * through a PostPaint hook, and when the drag stops turns the dragged span into value fractions or
 * a new time range inside one undo consolidation.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dundas.Charting.WinControl;
using ArchestrA.Diagnostics;
using ArchestrA.Common.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
	public partial class aaChartControl: UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
	{
        #region Private Methods

        /// <summary>
        /// Runs each time the menu opens, so item states reflect the properties at that moment.
        /// There are two separate paths. In RTT trend control mode only the highlight-pen and
        /// freeze items are touched, and only when EnableContextMenu is true. Otherwise the full
        /// editing menu is updated and the RTT items are left as they are.
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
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
                    if (AllowFreeze)
                    {
                        // Freeze is offered when this quotient is non-negative; while the freeze
                        // timer runs the item is not touched here, so cmiRun_Click is the path
                        // that re-enables it.
                        if (FreezeDuration / (TOGGLE_CHART_TYPE_MS ) >= 0)
                        {

                            if (!m_FreezeModeTimer.Enabled)
                            {
                                cmiFreeze.Enabled = true;
                            }
                        }
                        else
                        {
                            cmiFreeze.Enabled = false;
                        }
                    }
                    else
                    {
                        cmiFreeze.Enabled = false;
                    }
                }
            }
            else
            {
                // In the non-RTT path each state is computed now from the properties; for example,
                // Statistics and Data Log are disabled whenever Items is empty.
                cmi3D.Visible = Is3DEnabled;
                cmiAddAnnotation.Enabled = CanAddAnnotation();
                cmiTagList.Checked = ItemsListVisible;
                // Annotate Chart is shown only when aaUtilities reports a tablet PC operating
                // system.
                cmiAnnotateChart.Visible = aaUtilities.IsTabletPCOS();

                cmi3D.Checked = Enable3D;
                cmiPaste.Enabled = CanPaste;
                cmiDelete.Enabled = CanDelete;
                cmiStatistics.Enabled = cmiDataLog.Enabled = (Items.Length > 0);

                // The two checks come from two separate properties, so neither is derived by
                // negating the other.
                cmiAbsoluteTime.Checked = IsAbsoluteDateMode;
                cmiRelativeTime.Checked = IsRelativeDateMode;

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
            // This is a plain toggle; contextMenu_Popup shows the new value as a checkmark the
            // next time the menu opens.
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

        /// <summary>
        /// RTT mode uses its own refresh. Otherwise, when the update-to-current-time state is 1,
        /// new times are computed first and that path reloads the data, so RefreshData is called
        /// only in the else branch.
        /// </summary>
        private void cmiRefresh_Click(object sender, EventArgs e)
        {
            if (RTTrendControlMode == true)
            {
                RefreshDataForRTT();
            }
            else
            {
                if (UpdateToCurrentTimeButtonState == 1)
                {
                    // refresh times to get current ones, then refresh data won't do twice
                    TimeRangePicker.RefreshTimes(true);
                }
                else
                {
                    RefreshData();
                }
            }
        }

        private void cmiStatistics_Click(object sender, EventArgs e)
        {
            ShowStatistics();
        }

        private void cmiNarrow_Click(object sender, EventArgs e)
        {
            ShowDataInNarrowFormat();
        }

        private void cmiWide_Click(object sender, EventArgs e)
        {
            ShowDataInWideFormat();
        }

        private void cmiAbsoluteTime_Click(object sender, EventArgs e)
        {
            DateMode = aaDateModeEnumeration.aaABSOLUTE_DATE_MODE;
        }

        private void cmiRelativeTime_Click(object sender, EventArgs e)
        {
            DateMode = aaDateModeEnumeration.aaRELATIVE_DATE_MODE;
        }
        /// <summary>
        /// The handler flips the checkmark itself and then copies it into HighlightCurrentTag,
        /// keeping menu and property in step; contextMenu_Popup reads the property back on the next
        /// open.
        /// </summary>
        private void cmiHilightPen_Click(object sender, EventArgs e)
        {
            cmiHighlightPen.Checked = !cmiHighlightPen.Checked;
            if (cmiHighlightPen.Checked)
            {
                HighlightCurrentTag = true;
            }
            else
            {
                HighlightCurrentTag = false;
            }
        }

        /// <summary>
        /// These public entry points reuse the click handlers with a null EventArgs. Neither
        /// handler reads its sender or arguments, so calling them is the same as choosing the menu
        /// item.
        /// </summary>
        public void SetFreezeMode()
        {
            cmiFreeze_Click(this, null);  // external call from scripting
        }

        public void ResetFreezeMode()
        {
            cmiRun_Click(this, null);  // external call to resetfreeze
        }

        /// <summary>
        /// Both branches set m_IsfreezeModeOn, attach Freeze_On to PrePaint, start
        /// m_FreezeModeTimer with m_FreezeIntervalCount reset to 0, and invalidate so the overlay
        /// appears at once. When FreezeDuration / TOGGLE_CHART_TYPE_MS is exactly 1, the live timer
        /// and menu items are left alone. Any other non-negative quotient also stops
        /// m_liveModeTimer. A negative quotient does nothing.
        /// </summary>
        private void cmiFreeze_Click(object sender, EventArgs e)
        {
            if (FreezeDuration / (TOGGLE_CHART_TYPE_MS) == 1)  // Freeze Until Cleared
            {
                m_IsfreezeModeOn = true;
                chartImplementation.PrePaint += Freeze_On;
                m_FreezeModeTimer.Enabled = true;
                m_FreezeIntervalCount = 0;
                chartImplementation.Invalidate();
            }
            else if (FreezeDuration / (TOGGLE_CHART_TYPE_MS) >= 0)
            {
                m_IsfreezeModeOn = true;
                chartImplementation.PrePaint += Freeze_On;

                m_liveModeTimer.Enabled = false;
                m_FreezeModeTimer.Enabled = true;
                m_FreezeIntervalCount = 0;

                // Freeze and Run are swapped so that only one of them can be clicked at a time;
                // cmiRun_Click swaps them back.
                if (m_RTTrendControlMode && m_allowFreeze)
                {
                    cmiFreeze.Enabled = false;
                    cmiRun.Enabled = true;
                }

                chartImplementation.Invalidate();
            }
        }


        /// <summary>
        /// PrePaint handler that draws the freeze image and a status string just above the value
        /// axis maximum. It removes itself: once the freeze timer is disabled, the next paint
        /// detaches it and clears m_IsfreezeModeOn. Stopping the timer and invalidating is
        /// therefore enough to take the overlay away.
        /// </summary>
        private void Freeze_On(object sender, ChartPaintEventArgs e)
        {


            if (!m_FreezeModeTimer.Enabled)
            {
                chartImplementation.PrePaint -= Freeze_On;
                m_IsfreezeModeOn = false;
                return;
            }
            if (m_iFreezeMode != null)
            {
                // Centres the image horizontally using integer division. A 600-pixel chart and a
                // 100-pixel image give x = 250, or 290 in replay mode; a 601-pixel chart also
                // gives 250.
                float x = (chartImplementation.Width - m_iFreezeMode.Width) / 2;

                // replay label is bigger than live label and shove the right part of the text off in .NET
                // hence the left hand is clipped
                if (InReplayMode == true)
                {
                    x = x + 40f;
                }

                // Puts the image's bottom edge 2 pixels above the pixel position of the value axis
                // maximum.
                float y = (float)(GetValueAxis().ValueToPixelPosition(GetValueAxis().Maximum) - m_iFreezeMode.Height - 2);

                RectangleF FreezeRect = new RectangleF(x, y, m_iFreezeMode.Width, m_iFreezeMode.Height);

                m_iFreezeMode.SetResolution(m_iFreezeMode.HorizontalResolution + 1, m_iFreezeMode.VerticalResolution + 1);

                e.ChartGraphics.DrawImage(m_iFreezeMode, FreezeRect);

                using (Brush brush = new SolidBrush(Color.Black))
                {
                    using (StringFormat stringFormat = new StringFormat())
                    {

                        // The status text starts 5% of the image width past the image's right
                        // edge, on the image's top line, in the value axis title font.
                        e.ChartGraphics.DrawString(s_localizer.GetString("RTT_Chart_Status"), GetValueAxis().TitleFont, brush, new PointF((float)(x + m_iFreezeMode.Width * 1.05), y), stringFormat);

                    }
                }
            }
        }


        /// <summary>
        /// Returns the display to live updating. If the date or time changed while in replay mode,
        /// the range is first reset to end at the latest UTC time and reach back TimeSpan. For
        /// example, 12:00 UTC with a 10-minute span gives 11:50 to 12:00, and the data is then
        /// reloaded.
        /// </summary>
        private void cmiRun_Click(object sender, EventArgs e)
        {
            SelectedItemChanged();

            if (m_bDateTimeChanged && InReplayMode == true)
            {
                var time = LatestUTCNow(); // we need utc time
                var start = time.Subtract(TimeSpan);

                TimeRangePicker.SetStartAndEndTimesUTC(start, time, aaTimeRangeEnumeration.aaUNDEFINED);
                UpdateTrendTime();

                m_IsfreezeModeOn = false;

                // m_IsInRefreshMethod is raised only around this refresh and is cleared in
                // finally. A refresh that throws is only logged, and the flag is still cleared.
                try
                {
                    m_IsInRefreshMethod = true;
                    RefreshData(true, false, true);
                }
                catch (Exception excep)
                {
                    Logger.LogInfo("Couldn't refresh the trend : " + excep.Message);
                }
                finally
                {
                    m_IsInRefreshMethod = false;
                }
                m_bDateTimeChanged = false;
            }
            // Disabling the freeze timer is what makes Freeze_On remove itself on the paint
            // triggered by the Invalidate below.
            m_FreezeModeTimer.Enabled = false;
            m_liveModeTimer.Enabled = true;

            if (m_RTTrendControlMode && m_allowFreeze)
            {
                cmiRun.Enabled = false;
                cmiFreeze.Enabled = true;
            }

            // After this point m_bDateTimeChanged is always false, including when the change
            // happened outside replay mode and no range reset was done.
            if (m_bDateTimeChanged == true)
            {
                m_bDateTimeChanged = false;
            }
            chartImplementation.Invalidate();
        }

        private void printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }

        private void printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }

        /// <summary>
        /// Lays the page out from the top within the margins: an optional title band, then the
        /// captured control image, then the local time and FileName below MarginBounds in the
        /// bottom margin.
        /// </summary>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            float fPrintLeft = e.MarginBounds.Left;
            float fPrintTop = e.MarginBounds.Top;

            // Print the title, if desired
            if (PrintTitleVisible)
            {
                using (StringFormat stringFormat = new StringFormat())
                {
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    // The title band is twice the font size in points high, and fPrintTop moves
                    // down by that amount so the image starts below the title.
                    float fTitleHeight = this.Font.SizeInPoints * 2F;
                    RectangleF rectTitle = new RectangleF(fPrintLeft, fPrintTop, e.MarginBounds.Width, fTitleHeight);
                    using (Brush br = new SolidBrush(this.ForeColor))
                    {
                        g.DrawString(PrintTitle, this.Font, br, rectTitle, stringFormat);
                    }
                    fPrintTop += fTitleHeight;
                }
            }

            // The time axis title is cleared before the bitmap is captured and restored with
            // SetTimeAxisTitle right after, so it is left out of the printed image only.
            if (!PrintShowActiveTag)
                GetTimeAxis().Title = String.Empty;

            // Print the chart. If too large, scale it down preserving aspect ratio.
            using (Bitmap bmp = GetImage(PrintTrendItemsList && ItemsListVisible))
            {
                if (!PrintShowActiveTag)
                    SetTimeAxisTitle();

                // This is the height left for the image below the title; for example, a 1000-high
                // margin area and a 20-point title band leave 980.
                float bitmapTop = e.MarginBounds.Height - (fPrintTop - e.MarginBounds.Top);
                // Scaling keeps the aspect ratio by dividing both sides by the larger over-size
                // ratio. For example, a 1200x800 bitmap in a 600-wide, 980-high area gives fScaleH
                // of about 0.82 and fScaleW of 2, so it prints at 600x400. A bitmap that fits both
                // ways is drawn at its own size.
                if (bmp.Height > bitmapTop || bmp.Width > e.MarginBounds.Width)
                {
                    float fScaleH = (float)bmp.Height / bitmapTop;
                    float fScaleW = (float)bmp.Width / (float)e.MarginBounds.Width;
                    float fMyHeight = 0F;
                    float fMyWidth = 0F;
                    //Need to use the larger ratio, so take the larger fScale ratio (smaller size)
                    if (fScaleH > fScaleW)
                    {
                        fMyHeight = (float)bmp.Height / fScaleH;
                        fMyWidth = (float)bmp.Width / fScaleH;
                    }
                    else
                    {
                        fMyHeight = (float)bmp.Height / fScaleW;
                        fMyWidth = (float)bmp.Width / fScaleW;
                    }
                    g.DrawImage(bmp, fPrintLeft, fPrintTop, fMyWidth, fMyHeight);
                }
                else
                    g.DrawImageUnscaled(bmp, (int)fPrintLeft, (int)fPrintTop);
            }

            // Print the current time and filename in the bottom margin
            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Near;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                // The footer rectangle starts at the bottom margin edge; the second line is moved
                // down by one footer line height, which is twice the font size.
                RectangleF rectTime = new RectangleF(e.MarginBounds.Left,
                    e.MarginBounds.Bottom,
                    e.MarginBounds.Width,
                    this.Font.SizeInPoints * 2F);
                using (Brush br = new SolidBrush(this.ForeColor))
                {
                    // The "G" pattern formats the time as the current culture's general short date
                    // and long time.
                    g.DrawString(DateUtil.GetLocalCurrentTime().ToString("G"), this.Font, br, rectTime, stringFormat);
                    rectTime.Offset(0, this.Font.SizeInPoints * 2F);
                    g.DrawString(FileName, this.Font, br, rectTime, stringFormat);
                }
            }
        }

        /// <summary>
        /// bIncludeTagList chooses between the size of the whole user control, which includes the
        /// tag list, and only the chart's size. The caller owns the returned Bitmap;
        /// printDocument_PrintPage disposes it in a using block.
        /// </summary>
        private Bitmap GetImage(bool bIncludeTagList)
        {
            //If we're printing the tag list, take its size, otherwise only take the size of the chart
            Size controlSize = bIncludeTagList ? this.Size : chartImplementation.Size;
            return aaUtilities.GetControlBitmap(this, controlSize);
        }
        #endregion PrivateMethods


        #region Public Methods
        /// <summary>
        /// Imports a CRV file and returns whether it succeeded. On success m_filename becomes the
        /// CRV path without its extension, and Dirty ends up true because it is set after
        /// RestoreCRV clears it. On failure the error text is shown through ShowErrorMessage and
        /// m_filename is kept.
        /// </summary>
        public bool FileOpenCRV(string filename)
        {
            string sErrorStatus;
            bool bStatus = RestoreCRV(filename, out sErrorStatus);
            if (bStatus)
            {
                m_filename = CRVtoTrendName(filename);
                this.Dirty = true;
                return bStatus;
            }
            else
            {
                ShowErrorMessage(sErrorStatus);
                return bStatus;
            }
        }
        #endregion PublicMethods


        #region Internal Methods

        /// <summary>
        /// Any exception from reading, updating items or refreshing annotations becomes errorStatus
        /// and a false result. m_lastState is assigned only when ReadFromCRVFile returns normally.
        /// </summary>
        private bool RestoreCRV(string file, out string errorStatus)
        {
            try
            {
                m_lastState = ReadFromCRVFile(file);
                UpdateTrendItems();
                RefreshAnnotations();
                errorStatus = "";
                this.Dirty = false;
                return true;
            }
            catch (Exception exception)
            {
                errorStatus = exception.Message;
            }
            return false;
        }


        /// <summary>
        /// Converts an INI-format CRV into this control's state by setting properties straight from
        /// section/key pairs, then returns the XML from WriteToFile(null) as the new state.
        /// m_servers must be set and the Tags count must be non-zero, or an ApplicationException is
        /// thrown before any tag is built. The finally block always clears SetConnecting and
        /// restores the cursor, including after an abort.
        /// </summary>
        private XmlDocument ReadFromCRVFile(string file)
        {
            try
            {
                if (m_servers == null)
                {
                    throw new ApplicationException("Missing Servers property.");
                }
                XmlDocument xmlDoc = new XmlDocument();

                IniWrapper iniFile = new IniWrapper(file);
                this.StackTraces = iniFile.ReadBoolean("StackMode", "StackMode");
                GridHorizontal = iniFile.ReadBoolean("General", "ShowGridHorizontal");
                GridVertical = iniFile.ReadBoolean("General", "ShowGridVertical");
                this.PrintTrendItemsList = iniFile.ReadBoolean("General", "TagList");
                this.HighlightCurrentTag = iniFile.ReadBoolean("General", "HighliteCurrent");
                bool bUseWholeScreen = iniFile.ReadBoolean("General", "Maximized");
                NumTimeAxisGridPerValue = iniFile.ReadInteger("General", "NumXAxisGridsPerValue");
                NumValueAxisGridPerValue = iniFile.ReadInteger("General", "NumYAxisGridsPerValue");
                NumTimeAxisValues = iniFile.ReadInteger("General", "NumXAxisValues");
                NumValueAxisValues = iniFile.ReadInteger("General", "NumYAxisValues");

                bool bReplayMode = iniFile.ReadBoolean("General", "RTMode");
                LiveModeIntervalMS = iniFile.ReadInteger("General", "RTRateMS");

                string sTrendStartTime = iniFile.ReadString("Axis0", "StartTime");
                string sTrendEndTime = iniFile.ReadString("Axis0", "EndTime");
                string sTrendDuration = iniFile.ReadString("Axis0", "Duration");
                // Start and end strings go through ParsePreMedusaDate, so an unreadable date
                // becomes today's date instead of failing the load. TimeSpan is end minus start,
                // so the picker receives the same start back.
                DateTime trendStartTime = ParsePreMedusaDate(sTrendStartTime);
                EndTime = ParsePreMedusaDate(sTrendEndTime);
                Duration = GetCRVDuration(iniFile);
                TimeSpan = EndTime - trendStartTime;
                TimeRangePicker.SetStartAndEndTimesUTC(EndTime - TimeSpan, EndTime, Duration);

                PrintTitle = iniFile.ReadString("Print", "Title");
                PrintTitleVisible = iniFile.ReadBoolean("Print", "ShowTitle");
                PrintTrendItemsList = iniFile.ReadBoolean("Print", "ShowList");
                bool PrintTrendShowActive = iniFile.ReadBoolean("Print", "ShowActive");
                bool PrintTrendShowMarkers = iniFile.ReadBoolean("Print", "ShowMarkers");
                bool PrintShowActiveOnly = iniFile.ReadBoolean("Print", "ActiveOnly");

                Color cColorValue = CreateColorFromCRV(iniFile, "ColorScheme", "XCursor1Color");
                int iPenWidth = iniFile.ReadInteger("ColorScheme", "XCursor1PenWidth");
                DashStyle dStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "XCursor1PenStyle");
                TimeAxisCursor1Pen = new aaPenProperties(cColorValue, iPenWidth, dStyle);
                cColorValue = CreateColorFromCRV(iniFile, "ColorScheme", "XCursor2Color");
                iPenWidth = iniFile.ReadInteger("ColorScheme", "XCursor2PenWidth");
                dStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "XCursor2PenStyle");
                TimeAxisCursor2Pen = new aaPenProperties(cColorValue, iPenWidth, dStyle);

                cColorValue = CreateColorFromCRV(iniFile, "ColorScheme", "YCursor1Color");
                iPenWidth = iniFile.ReadInteger("ColorScheme", "YCursor1PenWidth");
                dStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "YCursor1PenStyle");
                ValueAxisCursor1Pen = new aaPenProperties(cColorValue, iPenWidth, dStyle);
                cColorValue = CreateColorFromCRV(iniFile, "ColorScheme", "YCursor2Color");
                iPenWidth = iniFile.ReadInteger("ColorScheme", "YCursor2PenWidth");
                dStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "YCursor2PenStyle");
                ValueAxisCursor2Pen = new aaPenProperties(cColorValue, iPenWidth, dStyle);

                // A Background value of 1 selects the system window colour and leaves PlotColor
                // unchanged; any other value is decoded as a colour and also applied to the plot
                // area.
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
                //We catch exceptions when reading the highlight pen width, since this key doesn't exist for CRVs saved from the Station Trend
                int iHighlightPenWidth = 1;

                // The read throws when the key is absent, and the empty catch keeps the default
                // width of 1.
                try
                {
                    iHighlightPenWidth = iniFile.ReadInteger("ColorScheme", "HighlightPenWidth");
                }
                catch
                {}

                HighlightPenWidth = iHighlightPenWidth;

                DashStyle dsHighlightPenStyle = CreateDashstyleFromCRV(iniFile, "ColorScheme", "HighlightPenStyle");

                // Each limit comes from its own section through CreateLimitFromCRV;
                // UpdateTraceColoring runs only after all four limits are set.
                LoLimit = CreateLimitFromCRV(iniFile, "LimitsLo");
                HiLimit = CreateLimitFromCRV(iniFile, "LimitsHi");
                LoLoLimit = CreateLimitFromCRV(iniFile, "LimitsLoLo");
                HiHiLimit = CreateLimitFromCRV(iniFile, "LimitsHiHi");
                UpdateTraceColoring();

                RetrieveAnnotations = iniFile.ReadBoolean("Annotations", "Retrieve");
                ShowAnnotationsForAllTags = iniFile.ReadBoolean("Annotations", "AllTags");
                PublicAnnotationsVisible = iniFile.ReadBoolean("Annotations", "Public");
                ShowAnnotationsForAllUsers = iniFile.ReadBoolean("Annotations", "AllUsers");

                // Tags are stored in sections Tag0 to Tag{n-1}; for example, Tags=3 means Tag0,
                // Tag1 and Tag2.
                int iTagCount = iniFile.ReadInteger("Tags", "Tags");

                if (iTagCount == 0)
                    throw new ApplicationException("No tags present");

                aaTrendItem[] items = new aaTrendItem[iTagCount];

                // Connect to each distinct server named in the CRV once; if the connection
                // ends up with a different server name, the new name is used for the tags.
                Hashtable HashPass1 = new Hashtable();  // hash of ini file servers
                Hashtable HashPass2 = new Hashtable();  // hash of cached connections, either new connection, or the ini server
                // Pass 1 collects distinct server names as Hashtable keys. The keys are
                // case-sensitive, so "srv" and "SRV" are connected separately. Pass 2 starts as an
                // identity map that the connect loop may overwrite.
                for (int i = 0; i < iTagCount; i++)
                {
                    string sSection = "Tag" + i;
                    string sServerName = iniFile.ReadString(sSection, "ServerName");

                    // add each tag to our hashes
                    HashPass1[sServerName] = sServerName;
                    HashPass2[sServerName] = sServerName;
                }

                foreach (string server in HashPass1.Keys)
                {
                    bool bServerAdded = false;

                    // AttemptServerConnection takes both variables by ref. When it reports
                    // bServerAdded, the possibly different newServer.Name is recorded for the tags
                    // and also registered with its UseHttp setting.
                    IServerInterface newServer = m_servers.Add(server, false);

                    AttemptServerConnection(ref newServer, ref bServerAdded);

                    // MustKill is checked after every connection attempt, so a cancelled load
                    // stops before more servers are contacted.
                    if (MustKill)
                    {
                        throw new ApplicationException(s_localizer.GetString("aaTrend_DocumentLoadAborted"));
                    }

                    if (bServerAdded)
                    {
                        HashPass2[server] = newServer.Name;     // cache new connection
                        m_servers.Add(newServer.Name, newServer.UseHttp);
                    }
                }

                for (int i = 0; i < iTagCount; i++)
                {
                    string sSection = "Tag" + i;
                    string sServerName = iniFile.ReadString(sSection, "ServerName");
                    // A name that maps to itself, compared without case, becomes empty, so
                    // CreateTrendItemFromCRV uses the CRV's own name upper-cased. For example,
                    // "hist1" mapped to "HIST1" gives "", while "hist1" mapped to "hist2" gives
                    // "hist2".
                    string sCachedServerName = (string)HashPass2[sServerName];

                    // if the server name did not change then don't use cached name
                    if (sCachedServerName.ToLower().CompareTo(sServerName.ToLower()) == 0)
                        sCachedServerName = "";

                    items[i] = CreateTrendItemFromCRV(iniFile, i, sCachedServerName);
                }

                // The items are added in one AddRange call after all are built, so an exception
                // while creating any tag means none from this loop are added.
                this.AddRange(items);

                bool bExtensionData = iniFile.ReadBoolean("Retrieval", "ExtensionData");
                bool bManualData = iniFile.ReadBoolean("Retrieval", "ManualData");
                int iHistVersion = iniFile.ReadInteger("Retrieval", "History Version");
                // For the retrieval source, both flags give automatic and one flag gives history
                // blocks or manual-only; with neither flag, Options.HistorySource keeps its
                // previous value.
                if (bExtensionData && bManualData)
                    Options.HistorySource = aaRetrievalSource.aaAUTOMATIC;
                else if (bExtensionData)
                    Options.HistorySource = aaRetrievalSource.aaHISTORY_BLOCKS;
                else if (bManualData)
                    Options.HistorySource = aaRetrievalSource.aaMANUAL_ONLY;

                // History Version 0 or 2 maps to the current retrieval version, and every other
                // value, 1 included, maps to the old one.
                if (iHistVersion == 0 || iHistVersion == 2)
                {
                    Options.HistoryVersion = aaRetrievalVersion.aaCURRENT_VERSION;
                }
                else
                {
                    Options.HistoryVersion = aaRetrievalVersion.aaOLD_VERSION;
                }
                
                return WriteToFile(null);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                SetConnecting = false;
                SetMouseCursorBackToNormal();
            }
        }


        /// <summary>
        /// Tries the current culture first, then the invariant culture, and returns DateTime.Today
        /// when both throw FormatException. Other exception types, such as ArgumentNullException
        /// for a null string, still propagate.
        /// </summary>
        private DateTime ParsePreMedusaDate(string sDate)
        {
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
        /// Builds one limit from its section: a line pen from LColor, LPenWidth and LPenStyle, an
        /// excursion pen from the E-prefixed keys, and the ShowLine and ShowExcursions flags.
        /// iPenWidth is reused for both pens.
        /// </summary>
        private aaTrendLimit CreateLimitFromCRV(IniWrapper iniFile, string section)
        {
            Color lineColorValue = CreateColorFromCRV(iniFile, section, "LColor");
            int iPenWidth = 0;
            DashStyle penDashStyle;
            iPenWidth = iniFile.ReadInteger(section, "LPenWidth");
            penDashStyle = CreateDashstyleFromCRV(iniFile, section, "LPenStyle");
            aaPenProperties linePen = new aaPenProperties(lineColorValue, iPenWidth, penDashStyle);

            Color excursionColorValue = CreateColorFromCRV(iniFile, section, "EColor");
            iPenWidth = iniFile.ReadInteger(section, "EPenWidth");
            penDashStyle = CreateDashstyleFromCRV(iniFile, section, "EPenStyle");
            aaPenProperties excursionPen = new aaPenProperties(excursionColorValue, iPenWidth, penDashStyle);

            bool bLineVisible = iniFile.ReadBoolean(section, "ShowLine");
            bool bExcursionVisible = iniFile.ReadBoolean(section, "ShowExcursions");

            return new aaTrendLimit(bLineVisible, linePen, bExcursionVisible, excursionPen);
        }


        /// <summary>
        /// Only the low four bits choose the style: 17 &amp; 15 = 1 gives Dash, 0 gives Solid, and
        /// 5 to 15 give Custom. The chosen name goes through Enum.Parse, so each string must match
        /// a DashStyle member name exactly.
        /// </summary>
        private DashStyle CreateDashstyleFromCRV(IniWrapper iniFile, string section, string key)
        {
            string crvDashStyle;

            int dashstyle = iniFile.ReadInteger(section, key);
            switch (dashstyle & 15)
            {
                case 0 :
                    crvDashStyle = "Solid";
                    break;
                case 1 :
                    crvDashStyle = "Dash";
                    break;
                case 2 :
                    crvDashStyle = "Dot";
                    break;
                case 3 :
                    crvDashStyle = "DashDot";
                    break;
                case 4 :
                    crvDashStyle = "DashDotDot";
                    break;
                default :
                    crvDashStyle = "Custom";
                    break;
            }

            return (DashStyle)Enum.Parse(typeof(DashStyle), crvDashStyle);
        }


        /// <summary>
        /// The low byte of the stored integer becomes red and the third byte becomes blue, the
        /// reverse of how Color.FromArgb(int) reads them. For example, 255 first reads as B=255 and
        /// is returned as R=255, G=0, B=0. The three-argument FromArgb gives alpha 255, so any high
        /// byte in the file is dropped.
        /// </summary>
        private Color CreateColorFromCRV(IniWrapper iniFile, string section, string key)
        {
            Color pRGB = Color.FromArgb(iniFile.ReadInteger(section, key));

            byte b = pRGB.B;
            byte g = pRGB.G;
            byte r = pRGB.R;

            Color rgb = Color.FromArgb(b, g, r);

            return rgb;
        }


        /// <summary>
        /// Maps the Axis0 Duration, stored in days, to a preset range only when Axis0 Mode is true
        /// and the value equals a preset exactly. For example, 0.5 becomes 12 hours and
        /// aaTWELVE_HOURS, while 0.6, or Mode false, gives aaUNDEFINED. The comparison is TimeSpan
        /// equality, so near misses do not match.
        /// </summary>
        private aaTimeRangeEnumeration GetCRVDuration(IniWrapper iniFile)
        {
            bool bDurationMode = iniFile.ReadBoolean("Axis0", "Mode");
            aaTimeRangeEnumeration RetDuration = aaTimeRangeEnumeration.aaUNDEFINED;
            TimeSpan tsDurationMode = TimeSpan.FromDays(iniFile.ReadDouble("Axis0", "Duration"));
            if (bDurationMode)
            {
                if (tsDurationMode.Equals(TimeSpan.FromMinutes(1)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaONE_MINUTE;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromMinutes(5)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaFIVE_MINUTES;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromMinutes(10)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTEN_MINUTES;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromMinutes(15)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaFIFTEEN_MINUTES;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromMinutes(30)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTHIRTY_MINUTES;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromHours(1)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaONE_HOUR;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromHours(2)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTWO_HOURS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromHours(4)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaFOUR_HOURS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromHours(8)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaEIGHT_HOURS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromHours(12)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTWELVE_HOURS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(1)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaONE_DAY;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(2)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTWO_DAYS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(7)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaONE_WEEK;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(14)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTWO_WEEKS;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(30)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaONE_MONTH;
                }
                else if (tsDurationMode.Equals(TimeSpan.FromDays(90)))
                {
                    RetDuration = aaTimeRangeEnumeration.aaTHREE_MONTHS;
                }
            }
            return RetDuration;
        }

        /// <summary>
        /// Creates a trend item from a CRV.
        /// </summary>
        /// <param name="iniFile">The INI file wrapper class containing the CRV.</param>
        /// <param name="tIndx">The index of the trend to create.</param>
        /// <param name="newServerName">The name of the new server to use instead of the server specified in the CRV. If null or empty, the name is obtained from the CRV.</param>
        private aaTrendItem CreateTrendItemFromCRV(IniWrapper iniFile, int tIndx, string newServerName)
        {
            // The section name follows the Tag{i} scheme used by ReadFromCRVFile. The tag name
            // comes from the NodeName key, and the server name is upper-cased unless newServerName
            // replaces it.
            string sSection = "Tag" + tIndx.ToString();

            string sTagName = iniFile.ReadString(sSection, "NodeName");
            string sServerName = iniFile.ReadString(sSection, "ServerName").ToUpper();

            if (newServerName != null && newServerName.Length > 0)
            {
                sServerName = newServerName;
            }

            Color cColorValue = CreateColorFromCRV(iniFile, sSection, "Color");
            int iPenWidth = iniFile.ReadInteger(sSection, "PenWidth");
            DashStyle dStylePenStyle = CreateDashstyleFromCRV(iniFile, sSection, "PenStyle");
            aaPenProperties Pen = new aaPenProperties(cColorValue, iPenWidth, dStylePenStyle);


            // The tag is created through m_servers under the final server name, so a name
            // substituted during the connect pass is the one the item uses.
            aaTag tag = this.m_servers.CreateTag(sServerName, sTagName, false);

            // Format is read as the text after the first '.' with its last character removed; for
            // example, "%.3f" gives "3f" and then 3. A final 'f' selects Decimal and any other
            // ending selects Scientific. A format with no '.' or a non-numeric count throws, which
            // fails the whole import through RestoreCRV.
            string sTagFormat = iniFile.ReadString(sSection, "Format");
            string sTagNumberReader = sTagFormat.Split('.')[1];
            sTagNumberReader = sTagNumberReader.Substring(0, sTagNumberReader.Length - 1);
            int iTagNumber = Int32.Parse(sTagNumberReader);
            aaTrendValueFormat tagFormat;
            if (sTagFormat.EndsWith("f"))
            {
                tagFormat = (aaTrendValueFormat)Enum.Parse(typeof(aaTrendValueFormat), "Decimal");
            }
            else
            {
                tagFormat = (aaTrendValueFormat)Enum.Parse(typeof(aaTrendValueFormat), "Scientific");
            }

            double dTagBottomY=0;
            double dTagTopY=0;

            dTagBottomY = iniFile.ReadDouble(sSection, "DisplayYMin");
            dTagTopY = iniFile.ReadDouble(sSection, "DisplayYMax");

            string sTagFixedValue = iniFile.ReadString(sSection, "FixedVal");
            string dTagNumber = iniFile.ReadString(sSection, "TagNumber");

            aaTrendItem item = new aaTrendItem(this, tag, Pen, iTagNumber, tagFormat, false);
            item.TopY = dTagTopY;
            item.BottomY = dTagBottomY;
            item.Visible = iniFile.ReadBoolean(sSection, "Visibility");

            // TimeOffset is stored in days like Duration; for example, 0.25 becomes a 6-hour
            // offset.
            double timeOffset = iniFile.ReadDouble(sSection, "TimeOffset");
            item.TimeOffset = TimeSpan.FromDays(timeOffset);
            return item;
        }


        /// <summary>
        /// Derives an appropriate INI file name from the provided CRV name.
        /// </summary>
        /// <param name="crvName">A fully-qualified or relative filename of a CRV.</param>
        /// <returns>The corresponding trend file name.</returns>
        private string CRVtoTrendName(string crvName)
        {
            // For example, C:\Trends\plant.crv becomes C:\Trends\plant; a bare plant.crv has an
            // empty directory and becomes plant.
            return Path.Combine(Path.GetDirectoryName(crvName), Path.GetFileNameWithoutExtension(crvName));
        }

        #endregion InternalMethods


        #region Rubber Band Scaling

        /// <summary>
        /// Active only when the option is on, 3D is off, at least one item exists and the mouse is
        /// over the plot area; SetMouseCursorBackToNormal uses it to choose the cross cursor.
        /// </summary>
        private bool RubberBandScalingActive
        {
            get
            {
                return (Options.RubberBandScaling && !Enable3D && Items.Length > 0 && MouseInPlotArea());
            }
        }


        /// <summary>
        /// Chooses the cursor by priority: the wait cursor while connecting or refreshing, the
        /// cross while rubber-band scaling is active, otherwise the default. From a non-UI thread
        /// the work is queued with BeginInvoke, so the cursor may not have changed yet when this
        /// returns.
        /// </summary>
        private void SetMouseCursorBackToNormal()
        {
            Action action = () =>
            {
                if (Connecting || UpdatingTrendFromRefresh)
                {
                    chartImplementation.Cursor = Cursors.WaitCursor;
                }
                else if (RubberBandScalingActive)
                {
                    chartImplementation.Cursor = Cursors.Cross;
                }
                else
                {
                    chartImplementation.Cursor = Cursors.Default;
                }
            };
            if (chartImplementation.InvokeRequired)
            {
                chartImplementation.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }


        /// <summary>
        /// Records the drag anchor in pixels and attaches RubberBandScalingPostPaint.
        /// StopRubberBandScalingDrag detaches it, and the in-drag flag lets Stop ignore calls with
        /// no matching start.
        /// </summary>
        private void StartRubberBandScalingDrag(int mouseX, int mouseY)
        {
            m_rubberBandScalingMouseX = mouseX;
            m_rubberBandScalingMouseY = mouseY;
            m_bRubberBandScalingInDrag = true;
            chartImplementation.PostPaint += RubberBandScalingPostPaint;
        }


        private void StopRubberBandScalingDrag(int mouseX, int mouseY)
        {
            if (m_bRubberBandScalingInDrag)
            {
                m_bRubberBandScalingInDrag = false;
                chartImplementation.PostPaint -= RubberBandScalingPostPaint;

                // A full redraw is needed if neither axis gets scaled.
                bool bFullRedraw = true;

                // Start an undo operation if scaling could be interpreted as an undoable action
                bool bUndoStarted = UndoConsolidationStart();

                // Scale the value axis
                if (Math.Abs(m_rubberBandScalingMouseY - mouseY) > s_minRubberBand && !StackTraces)
                {

                    // On XY scatter charts the items from GetXAxisItems(false) are scaled;
                    // otherwise all items or only the selected ones, depending on
                    // Options.ApplyRubberBandToAllTags. Stacked traces skip value scaling
                    // entirely.
                    RubberBandScaleValues(GetValueAxis(), m_rubberBandScalingMouseY, mouseY, IsXYScatterPlotChartType ? GetXAxisItems(false) : Options.ApplyRubberBandToAllTags ? Items : SelectedItems);
                    bFullRedraw = false;
                }

                // Scale the time axis
                if (Math.Abs(m_rubberBandScalingMouseX - mouseX) > s_minRubberBand)
                {
                    // On XY scatter charts the horizontal axis carries values, so it is scaled
                    // like the value axis with GetXAxisItems(true); otherwise the horizontal drag
                    // becomes a new time range.
                    if (IsXYScatterPlotChartType)
                    {
                        RubberBandScaleValues(GetTimeAxis(), m_rubberBandScalingMouseX, mouseX, GetXAxisItems(true));
                    }
                    else
                    {
                        RubberBandScaleTime(mouseX);
                    }
                    bFullRedraw = false;
                }
                UndoConsolidationEnd(bUndoStarted);

                // Deferred full redraw
                if (bFullRedraw)
                {
                    InvalidateDisplay = true;
                }
            }
        }


        /// <summary>
        /// Maps the anchor and the release X, with the release clipped to the axis, through the
        /// time axis and FromNormalizedTime. The pair is then ordered and clamped to the current
        /// range, so the result can only narrow it. For example, a current range of 10:00 to 11:00
        /// and a drag from 10:40 back to 10:15 gives 10:15 to 10:40.
        /// </summary>
        private void RubberBandScaleTime(int mouseX)
        {
            DateTime start = FromNormalizedTime(GetTimeAxis().PixelPositionToValue(m_rubberBandScalingMouseX));
            DateTime end = FromNormalizedTime(GetTimeAxis().PixelPositionToValue(ClipToAxis(GetTimeAxis(), mouseX)));
            OrderDateTimes(ref start, ref end);

            if (start < StartTime)
            {
                start = this.StartTime;
            }
            if (end > EndTime)
            {
                end = this.EndTime;
            }

            TimeRangePicker.SetStartAndEndTimesUTC(start, end, aaTimeRangeEnumeration.aaUNDEFINED);
        }


        /// <summary>
        /// Turns the dragged pixel span into fractions of the axis range for ScaleTrendItems,
        /// clamped to 0..1. For example, an axis of 0 to 100 with values 70 and 20 gives low 0.2
        /// and high 0.7. Only the release point is clipped to the axis, not the mouse-down point.
        /// </summary>
        private void RubberBandScaleValues(Axis axis, int mouseDown, int mouseUp, ICollection items)
        {
            double value1 = axis.PixelPositionToValue(mouseDown);
            double value2 = axis.PixelPositionToValue(ClipToAxis(axis, mouseUp));
            double range = axis.Maximum - axis.Minimum;
            double high = Math.Min((Math.Max(value1, value2) - axis.Minimum) / range, 1);
            double low = Math.Max((Math.Min(value1, value2) - axis.Minimum) / range, 0);

            ScaleTrendItems(items, low, high);
        }


        /// <summary>
        /// Only the Disabled display mode counts as restricted.
        /// </summary>
        private bool IsRestricted()
        {
            if (this.DisplayMode == DisplayModeEnum.Disabled)
            {
                return true;
            }
            return false;
        }

        #endregion Rubber Band Scaling
    }
}
