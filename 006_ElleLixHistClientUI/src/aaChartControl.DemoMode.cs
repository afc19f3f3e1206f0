using System;
using System.Collections;
using System.Drawing;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    #region aaChartControl
    /// <summary>
    /// Trend object
    /// </summary>
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        #region Trend related delegates
        /// <summary>
        /// The ItemPropertiesChangedDelegate.
        /// </summary>
        /// <param name="trendItem">The trend item.</param>
        internal delegate void ItemPropertiesChangedDelegate(ITrendItemImpl trendItem);

        /// <summary>
        /// The PenSelectionChangedDelegate.
        /// </summary>
        public delegate void PenSelectionChangedDelegate();

        /// <summary>
        /// The PenDisplayChangedDelegate.
        /// </summary>
        public delegate void PenDisplayChangedDelegate();

        /// <summary>
        /// The CallDrawRequests Delegate.
        /// </summary>
        private delegate void CallDrawRequests();

        /// <summary>
        /// The ChartTypeChangedDelegate.
        /// </summary>
        internal delegate void ChartTypeChangedDelegate();
        #endregion Trend related delegates

        #region protectedMethods

        /// <summary>
        /// Post paint event on chart for paint cursors
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ChartPaintEventArgs arguments</param>
        private void CursorPostPaint(object sender, ChartPaintEventArgs e)
        {
            // Cursors are drawn in the chart's post-paint pass, so they render over the series and
            // the plot area image.
            if (IsRestricted())
            {
                // If the control is disabled due to insufficient license, the
                // cursors should not be shown.
                return;
            }
            ((aaTrendCursor)TimeAxisCursor1).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)TimeAxisCursor2).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)ValueAxisCursor1).DrawCursor(e.ChartGraphics);
            ((aaTrendCursor)ValueAxisCursor2).DrawCursor(e.ChartGraphics);

            // The out-of-range arrows are drawn after the four cursors, so they stay on top where
            // they overlap.
            DrawXOutOfRange(e.ChartGraphics);
        }

        void DrawXOutOfRange(ChartGraphics g)
        {
            // Nothing is drawn unless at least one of the two flags is set, and then no brush is
            // created.
            if (!XAxisOutOfRangeLow && !XAxisOutOfRangeHigh)
            {
                return;
            }

            using (var b = new SolidBrush(XAxisOutOfRangeColor))
            {
                // Both rectangles come from the default chart area in relative coordinates and are
                // turned into absolute pixels, so the arrows follow any resize of the area.
                var area = GetDefaultChartArea();
                var plotArea = g.GetAbsoluteRectangle(area.InnerPlotPosition.ToRectangleF());
                var chartArea = g.GetAbsoluteRectangle(area.Position.ToRectangleF());
                // The bottom edge of the inner plot area is used as the vertical anchor for both
                // arrows.
                var yCenter = plotArea.Y + plotArea.Height; // at bottom

                if (XAxisOutOfRangeLow)
                {
                    // Midway between the left edge of the chart area and the left edge of the plot
                    // area. For example, chart area X = 10 and plot X = 60 puts the arrow at x =
                    // 35.
                    var xCenter = (plotArea.X + chartArea.X) / 2; // center between tick labels and plot area on left by axis titles
                    g.DrawString(s_leftArrowSymbol, s_symbolFont, b, new PointF(xCenter, yCenter), StringFormat.GenericTypographic);
                }
                if (XAxisOutOfRangeHigh)
                {
                    // Midway between the right edges of the plot area and the chart area. For
                    // example, plot 60+400 and chart 10+480 give (460 + 490) / 2 = 475.
                    var xCenter = (plotArea.X + plotArea.Width + chartArea.X + chartArea.Width) / 2; // center between tick labels and plot area on right of chart area
                    g.DrawString(s_rightArrowSymbol, s_symbolFont, b, new PointF(xCenter, yCenter), StringFormat.GenericTypographic);
                }
            }
        }

        /// <summary>
        /// The call into GetProfileInt goes through this wrapper so that the permission demand is
        /// made before it runs.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private static int WrapperGetProfileInt(string lpAppName, string lpKeyName, int nDefault)
        {
            return GetProfileInt(lpAppName, lpKeyName, nDefault);
        }

        /// <summary>
        /// Utility class for reading ini files
        /// </summary>
        private class IniWrapper
        {
            // ini file name
            private string iniFilePath;

            /// <summary>
            /// The path is stored as given and is only used when a value is read.
            /// </summary>
            internal IniWrapper(string fileName)
            {
                iniFilePath = fileName;
            }

            internal string ReadString(string section, string key)
            {
                // Values longer than 254 characters are cut short, because the buffer holds 255
                // characters including the terminator.
                StringBuilder buf = new StringBuilder(255);

                try
                {
                    // The default is "", so a missing section or key gives an empty string rather
                    // than an exception.
                    WindowsFunction.GetPrivateProfileString(
                        section, key, "", buf, 255, iniFilePath);
                }
                catch (Exception e)
                {
                    // A failure is logged and the buffer's current contents are returned, so
                    // callers always get a string back.
                    ElleLix.Diagnostics.Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                }
                return buf.ToString();
            }

            internal bool ReadBoolean(string section, string key)
            {
                bool retVal = false;
                string value = ReadString(section, key);
                // An empty or missing value gives false without logging anything. Any nonzero
                // integer counts as true, for example "2" is true.
                if (value.Length != 0)
                {
                    try
                    {
                        // Text that is not an integer, such as "true", throws here and is logged,
                        // and the result stays false.
                        retVal = int.Parse(value) != 0;
                    }
                    catch (Exception e)
                    {
                        ElleLix.Diagnostics.Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return retVal;
            }
            internal int ReadInteger(string section, string key)
            {
                int retVal = 0;
                // An empty value, or one that fails to parse or overflows Int32, gives 0. Only the
                // failures are logged.
                string value = ReadString(section, key);
                if (value.Length != 0)
                {
                    try
                    {
                        retVal = int.Parse(value);
                    }
                    catch (Exception e)
                    {
                        ElleLix.Diagnostics.Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return retVal;
            }

            internal double ReadDouble(string section, string key)
            {
                double retVal = 0;
                string value = ReadString(section, key);
                if (value.Length != 0)
                {
                    try
                    {
                        // Parsing uses the current culture, so the decimal separator depends on
                        // the user's locale settings. Invalid or empty input gives 0.
                        retVal = double.Parse(value);
                    }
                    catch (Exception e)
                    {
                        ElleLix.Diagnostics.Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return retVal;
            }
        }
        #endregion PrivateMethods

        #region PublicAndInternalMethods
        /// <summary>
        /// Create SortedList of trend item clips that need to be populated with
        /// real-time data from the current trend.
        /// </summary>
        /// <param name="list">A SortedList of RTTrendItem objects</param>
        /// <param name="startTime">The realtime retrieval start time</param>
        /// <param name="endTime">The realtime retrieval end time</param>
        /// <returns>SortedList of trend item clips</returns>
        /// <see cref="aaRTTrendItem"/>
        public SortedList MakeDataRequestsForRTT(SortedList list, DateTime startTime, DateTime endTime)
        {
            // Only a null list throws. An empty list gives null, not an empty SortedList.
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            aaTrendItem[] tis = new aaTrendItem[list.Count];
            aaRTTrendItem rtti;
            int startOfRows = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // The "as" cast gives null for a value that is not an aaRTTrendItem, and the next
                // line then reads PenData from that null.
                rtti = list.GetByIndex(i) as aaRTTrendItem;
                // A temporary aaTrendItem is built from each real-time item's pen data and tag, in
                // the list's sorted order.
                tis[startOfRows++] = new aaTrendItem(this, rtti.PenData, rtti.HTag);
            }
            return ((tis.Length > 0) ? MakeDataRequests(tis, startTime, endTime) : null);
        }

        public void UpdateItemEditor(object value, int index)
        {
            trendItemsList.UpdateRealTrendItem(value, index);
        }

        #region ISupportsEdit implementation
        /// <summary>
        /// Updates item editor
        /// </summary>
        /// <param name="item">The trend item to update</param>
        public void OwningObjectChanged(aaTrendItem item)
        {
            trendItemsList.UpdateOwningObject(item);
        }

        public void UpdateItemEditor(aaTrendItem item, object value, int index)
        {
            trendItemsList.UpdateItemEditor(item, value, index);
        }

        public void UpdateItemList()
        {
            trendItemsList.UpdateItems();
        }
        #endregion ISupportsEdit implementation

        /// <summary>
        /// Updates item editor
        /// </summary>
        /// <param name="tag">The tag to update</param>
        /// <param name="penId">The pen to update the tag</param>
        public void UpdateRTItemsForRetrieval(aaTag tag, string penId)
        {

            // Only the first item whose PenID matches is updated. If no item matches, nothing
            // changes.
            foreach (aaRTTrendItem rtti in RTTItemsForRetrieval)
            {
                if (rtti.PenData.PenID.Equals(penId))
                {
                    // Both the real-time item and its trend item get the new tag, so the two stay
                    // the same.
                    rtti.HTag = tag;
                    rtti.TrendItem.Tag = tag;
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes chart control, re-retrieving the historical and/or
        /// realtime data for all trend items, removing exisiting trend items,
        /// and reseting all user modifed properties to their default values.
        /// </summary>
        public void ResetChart()
        {
            // All three flags are true, so data is fetched again and the user changes are
            // discarded as described in the summary.
            RefreshData(true, true, true);
        }

        public void ApplyFont(Font font)
        {
            // A null font leaves every font unchanged.
            if (font == null) return;

            trendItemsList.Font = font;
            // The rows are refreshed after the font is set, so the item list can lay itself out
            // again with the new font.
            trendItemsList.UpdateRowData();

            ((AxisLabels)GetValueAxis()).LabelStyle.Font = font;
            ((AxisLabels)GetTimeAxis()).LabelStyle.Font = font;

            GetTimeAxis().TitleFont = font;
            GetValueAxis().TitleFont = font;

            // Set the font property on non-primary axis as well

            ((AxisLabels)GetTimeAxis2()).LabelStyle.Font = font;
            ((AxisLabels)GetValueAxis2()).LabelStyle.Font = font;

            ((AxisLabels)this.m_timeAxisCursor1.Axis).LabelStyle.Font = font;
            ((AxisLabels)this.m_timeAxisCursor2.Axis).LabelStyle.Font = font;
        }

        public void ApplyFontSize()
        {
            // A size of zero or less falls back to the default control font size.
            float trendFontSize = m_trendFontSize;
            if (m_trendFontSize <= 0)
                trendFontSize = Control.DefaultFont.Size;

            Font font;

            // If TrendFont is null, the family and style of the default control font are used, so
            // the result is never null.
            if (TrendFont == null)
                font = new Font(Control.DefaultFont.FontFamily, trendFontSize, Control.DefaultFont.Style);
            else
                font = new Font(TrendFont.FontFamily, trendFontSize, TrendFont.Style);

            // The font is applied before TrendFont is replaced, and the new Font object becomes
            // TrendFont.
            ApplyFont(font);
            TrendFont = font;
        }
        #endregion PublicAndInternalMethods

        #region PublicProperties
        public static bool Is3DEnabled
        {
            get
            {
                // This reads the Enable3D value in the HistClient section of the Windows profile
                // each time the property is read. A missing value reads as 0, which means false.
                if (WrapperGetProfileInt(@"HistClient", @"Enable3D", 0) != 0)
                {
                    return true;
                }
                return false;
            }
        }

        #region Demo Mode Properties
        /// <summary>
        /// Switche to demo mode on
        /// </summary>
        /// <param name="bSwitchToDemoMode"></param>
        private void SwitchToDemoMode(bool bSwitchToDemoMode)
        {
            // The switch happens through the DisplayMode setter, so the watermark image changes
            // along with the mode.
            if (bSwitchToDemoMode)
            {
                DisplayMode = DisplayModeEnum.DemoMode;
            }
            else
            {
                DisplayMode = DisplayModeEnum.Normal;
            }
        }

        /// <summary>
        /// Gets and sets the startup behavior of the control.
        /// </summary>
        /// <remarks>
        /// This can be set to display a watermark.
        /// </remarks>
        public Feature1DisplayModeEnum Feature1DisplayMode
        {
            get
            {
                return m_trendXYPlotMode;
            }
            set
            {
                // This property reads and writes the m_trendXYPlotMode field.
                m_trendXYPlotMode = value;
            }
        }

        /// <summary>
        /// Current start time of Demo mode
        /// </summary>
        public DateTime DemoModeStartedAt
        {
            get { return m_demoModeStartedAt; }
            set { m_demoModeStartedAt = value; }
        }
        /// <summary>
        /// Gets ands sets when the license for the control expires
        /// </summary>
        public DateTime DemoExpiration
        {
            get { return m_demoExpiration; }
            set { m_demoExpiration = value; }
        }

        /// <summary>
        /// Gets and sets the expiration time of the grace mode.
        /// </summary>
        public DateTime GraceModeExpiration
        {
            get { return m_graceModeExpiration; }
            set
            {
                // The stored value is one minute later than the value assigned, so reading it back
                // does not return the value that was set.
                m_graceModeExpiration = value.AddMinutes(1); // Add extra time as buffer for proper shutdown.
            }
        }
        /// <summary>
        /// Gets and sets the remaining time in demo mode.
        /// </summary>
        public int DemoMinutesRemaining
        {
            get
            {
                DateTime currDate = DateTime.Now;
                TimeSpan diffSinceStartTime = currDate - m_demoModeStartedAt;
                TimeSpan diffLicense = m_demoExpiration.Subtract(currDate);
                // TimeSpan.Minutes is only the minutes part (0 to 59). It is not the total, so
                // after 1 h 5 min it counts as 5. The result goes negative once this part is
                // larger than the maximum.
                return m_nDemoModeMaxTimeInMinutes - diffSinceStartTime.Minutes;
            }
        }

        /// <summary>
        /// Gets and sets the remaining time in grace mode.
        /// </summary>
        public int GraceModeMinutesRemaining
        {
            get
            {
                TimeSpan diffLicense = m_graceModeExpiration.Subtract(System.DateTime.Now);
                // Only the minutes part of the remaining time is returned. For example, 2 h 10 min
                // gives 10, and an expired grace period gives a negative number or 0.
                return (diffLicense.Minutes);
            }
        }
        /// <summary>
        /// Gets or sets the display mode of the control
        /// </summary>
        public DisplayModeEnum DisplayMode
        {
            get
            {
                return m_DisplayMode;
            }
            set
            {
                switch (value)
                {
                    case DisplayModeEnum.DemoMode:
                        if (TrendWatermarkObj != null)
                        {
                            waterMarkImage = TrendWatermarkObj.ShowDemoImage(DemoMinutesRemaining);

                            if (waterMarkImage != null)
                            {
                                // The user's own plot image is remembered only the first time a
                                // watermark replaces it, so switching between demo and grace mode
                                // does not save a watermark as the original.
                                if (m_imageBeforeGracePeriod == string.Empty)
                                {
                                    m_imageBeforeGracePeriod = PlotImage;
                                }
                                PlotImageFromMemory = waterMarkImage;
                            }
                        }
                        m_DisplayMode = value;
                        break;

                    case DisplayModeEnum.GraceMode:
                        if (TrendWatermarkObj != null)
                        {
                            waterMarkImage = TrendWatermarkObj.ShowGraceImage(
                                 PlotImage, GraceModeMinutesRemaining);

                            if (waterMarkImage != null)
                            {
                                if (m_imageBeforeGracePeriod == string.Empty)
                                {
                                    m_imageBeforeGracePeriod = PlotImage;
                                }
                                PlotImageFromMemory = waterMarkImage;
                            }
                        }
                        m_DisplayMode = value;
                        break;

                    case DisplayModeEnum.Disabled:
                        if (TrendWatermarkObj != null)
                        {
                            // Zero minutes is passed, so the disabled watermark uses the same
                            // image as a demo that has run out. The saved original image is not
                            // recorded in this case.
                            waterMarkImage = TrendWatermarkObj.ShowDemoImage(0);

                            if (waterMarkImage != null)
                            {
                                PlotImageFromMemory = waterMarkImage;
                            }
                        }
                        m_DisplayMode = value;
                        break;

                    case DisplayModeEnum.Normal:
                    default:
                        // Any value that is not handled above is stored as Normal, and the
                        // remembered image is put back.
                        SetPlotAreaImage(m_imageBeforeGracePeriod);
                        m_DisplayMode = DisplayModeEnum.Normal; ;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to refresh the mode image
        /// </summary>
        public bool RefreshImage
        {
            get
            {
                // Without a watermark object this reads as false, and setting it does nothing.
                return (TrendWatermarkObj == null ? false : TrendWatermarkObj.RefreshImage);
            }
            set
            {
                if (TrendWatermarkObj != null)
                {
                    TrendWatermarkObj.RefreshImage = value;
                }
            }

        }

        #endregion Demo Mode Properties

        #endregion PublicProperties
        public void SetLicenseWebServiceUrl(string webServiceAddress)
        {
        }

        /// <summary>
        /// Cleanup after destruction
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }
        #region Exposed Resultant Objects


        /// <summary>
        /// Gets reference to internal chart control implementation
        /// </summary>
        public Control ChartImplementation
        {
            get
            {
                return ChartImplementationInternal;
            }
        }

        internal Chart ChartImplementationInternal
        {
            get
            {
                return this.chartImplementation;
            }
        }

        public void BuildPlaybackSpeedMenuItems(Menu m)
        {
            if (m == null)
            {
                throw new ArgumentNullException("m");
            }

            aaPlaybackSpeed.BuildMenuItems(m);
        }
        /// <summary>
        /// Gets or sets the context menu associated with the control.
        /// </summary>
        public override System.Windows.Forms.ContextMenu ContextMenu
        {
            get
            {
                return contextMenu;
            }
            set
            {
                // The same menu is given to the inner chart, so right-clicking the chart shows it
                // too.
                contextMenu = ((Control)chartImplementation).ContextMenu = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets/Sets a value indicating whether to scale data using a tag's UOM.
        /// </summary>
        public bool UpdateUOMScaling
        {
            get;
            internal set;
        }

        /// <summary>
        /// Get an array with the specified aaTag objects for a historian.  Since
        /// the tags must exist and some tag properties are needed for plotting,
        /// populate these objects.
        /// </summary>
        /// <param name="server">A IServerBase object for a historian</param>
        /// <param name="tagNames">An array of one or more tag names</param>
        /// <returns></returns>
        public aaTag[] GetTagsFromSource(IServerBase server, string[] tagNames)
        {
            if (tagNames == null)
            {
                throw new ArgumentNullException("tagNames");
            }

            // The array always has one slot for each name. If logging on fails, every slot is
            // still null when it is returned.
            aaTag[] tags = new aaTag[tagNames.Length];

            IServerInterface serverInterface = server as IServerInterface;
            string errorMessage;

            // Servers that do not implement IServerInterface skip the logon step and go straight
            // to filling in the tags.
            if (serverInterface != null)
            {
                if (!serverInterface.LoggedOn)
                {
                    if (!serverInterface.LogOn(out errorMessage))
                    {
                        return tags;
                    }
                }
            }

            for (int i = 0; i < tagNames.Length; i++)
            {
                tags[i] = new aaTag(tagNames[i], server);
                // Each tag is filled in from the server because plotting needs tag properties, not
                // just the name.
                tags[i].FillIn();
            }
            return tags;
        }
    }
    #endregion aaChartControl
}
