/*
 * Part of the chart control that draws arrows when the X axis is out of range, reads a 3D setting
 * from the Windows profile, and switches the display mode. Each display mode swaps the plot-area
 * image for one made by the watermark object. Before the first swap it keeps the original image
 * name, so that a later switch to Normal can restore it. The file also exposes the inner chart and
 * its context menu, and turns tag names into filled-in tags after logging on to the server. A
 * nested helper reads typed values from an INI file; read or parse errors are logged and give
 * empty, zero or false values.
 */
using System;
using System.Drawing;
using System.Diagnostics;

using Dundas.Charting.WinControl;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using ElleLix.Diagnostics;
using System.IO;
using System.Text;

namespace ElleLix.HistClient.UI
{
    // This is an actual custom control.
    public partial class aaChartControl : UserControl,
                             ISupportsEdit,
                             IUndoRedo,
                             IChartControl, IWatermarkControl
    {        
        /// <summary>
        /// Draws the arrows that show the X axis is out of range
        /// </summary>
        /// <param name="g">the chart graphics to draw on</param>
        private void DrawXOutOfRange(ChartGraphics g)
        {
            // Nothing is drawn, and no brush is created, unless at least one side is out of range;
            // the using block disposes the brush after both arrows are drawn.
            if (XAxisOutOfRangeLow || XAxisOutOfRangeHigh)
            {
                using (Brush arrowBrush = new SolidBrush(XAxisOutOfRangeColor))
                {
                    // The inner plot and chart-area positions are relative, so both are converted
                    // to absolute drawing coordinates before midpoints between them are computed.
                    RectangleF innerPlotRect = g.GetAbsoluteRectangle(GetDefaultChartArea().InnerPlotPosition.ToRectangleF());
                    RectangleF areaRect = g.GetAbsoluteRectangle(GetDefaultChartArea().Position.ToRectangleF());
                    // Both arrows sit on the bottom edge of the inner plot, which is where the X
                    // axis is drawn.
                    float arrowY = innerPlotRect.Y + innerPlotRect.Height;
                    if (XAxisOutOfRangeLow)
                    {
                        // The left arrow is centred in the margin between the area's left edge and
                        // the plot's left edge; for example, area X 10 and plot X 50 put it at 30.
                        float leftX = (innerPlotRect.X + areaRect.X) / 2f;
                        g.DrawString(s_leftArrowSymbol, s_symbolFont, arrowBrush, new PointF(leftX, arrowY), StringFormat.GenericTypographic);
                    }
                    if (XAxisOutOfRangeHigh)
                    {
                        // The right arrow is centred in the right margin; for example, plot X 50
                        // with width 400 ends at 450, and area X 10 with width 500 ends at 510, so
                        // the arrow goes at 480.
                        float rightX = (innerPlotRect.X + innerPlotRect.Width + areaRect.X + areaRect.Width) / 2f;
                        g.DrawString(s_rightArrowSymbol, s_symbolFont, arrowBrush, new PointF(rightX, arrowY), StringFormat.GenericTypographic);
                    }
                }
            }
        }

        /// <summary>
        /// wrapper for GetProfileInt
        /// </summary>
        /// <param name="lpAppName">lpAppName</param>
        /// <param name="lpKeyName">lpKeyName</param>
        /// <param name="nDefault">nDefault</param>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private static int WrapperGetProfileInt(string lpAppName, string lpKeyName, int nDefault)
        {
            return GetProfileInt(lpAppName, lpKeyName, nDefault);
        }

        /// <summary>
        /// Gets whether user interface needs to be in 3D display or not
        /// </summary>
        /// 
        public static bool Is3DEnabled
        {
            get
            {
                // Reads the Enable3D integer from the HistClient section, using 0 when the key is
                // missing; any non-zero value, such as 1 or -1, turns 3D on.
                return (WrapperGetProfileInt("HistClient", "Enable3D", 0) != 0);
            }
        }

        private void SwitchToDemoMode(bool bSwitchToDemoMode)
        {
            // Routes through the DisplayMode setter, so the watermark image change and the restore
            // of the saved image happen there.
            if (bSwitchToDemoMode)
            {
                DisplayMode = DisplayModeEnum.DemoMode;
            }
            else
            {
                // Switch back to normal mode if not licensed widgets.
                DisplayMode = DisplayModeEnum.Normal;                 
            }
        }

        /// <summary>
        /// Gets or sets the trend XY Plot display mode.
        /// </summary>
        public Feature1DisplayModeEnum Feature1DisplayMode
        {
            get { return m_trendXYPlotMode; }
            set { m_trendXYPlotMode = value; }
        }
  
        public DateTime DemoExpiration
        {
            get { return m_demoExpiration; }
            // The stored expiry is one minute later than the value assigned; assigning 10:00
            // stores 10:01.
            set { m_demoExpiration = value.AddMinutes(1); }
        }

        public DateTime GraceModeExpiration
        {
            get { return m_graceModeExpiration; }
            set { m_graceModeExpiration = value.AddMinutes(1); }
        }

        public int DemoMinutesRemaining
        {
            // Takes only the Minutes component of the remaining span, not the total, so 90 minutes
            // left gives 30 and a past expiry gives zero or a negative value.
            get { return m_demoExpiration.Subtract(DateTime.Now).Minutes; }
        }

        public int GraceModeMinutesRemaining
        {
            get { return m_graceModeExpiration.Subtract(DateTime.Now).Minutes; }
        }


        public DisplayModeEnum DisplayMode
        {
            get { return m_DisplayMode; }
            set
            {
                // Each case stores the mode even when no watermark object exists or no image comes
                // back, so the mode can change while the displayed image stays the same.
                switch (value)
                {
                    case DisplayModeEnum.DemoMode:
                        {
                            if (TrendWatermarkObj != null)
                            {
                                waterMarkImage = TrendWatermarkObj.ShowDemoImage(DemoMinutesRemaining);
                                if (waterMarkImage != null)
                                {
                                    // The current plot image is saved only while the saved name is
                                    // still empty, so repeated demo or grace switches never
                                    // overwrite the original with a watermark image.
                                    if (m_imageBeforeGracePeriod == string.Empty)
                                    {
                                        m_imageBeforeGracePeriod = PlotImage;
                                    }
                                    PlotImageFromMemory = waterMarkImage; 
                                }
                            }
                                    
                            m_DisplayMode = value;
                            break;
                        }
                    case DisplayModeEnum.GraceMode:
                        {
                            if (TrendWatermarkObj != null)
                            {
                                // Unlike demo mode, the grace image is built from the current plot
                                // image together with the remaining minutes.
                                waterMarkImage = TrendWatermarkObj.ShowGraceImage(PlotImage, GraceModeMinutesRemaining);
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
                        }
                    case DisplayModeEnum.Disabled:
                        {
                            if (TrendWatermarkObj != null)
                            {
                                // Disabled asks for the demo image with zero minutes, and it does
                                // not save the current plot image before replacing it.
                                waterMarkImage = TrendWatermarkObj.ShowDemoImage(0);
                                if (waterMarkImage != null)
                                {
                                    PlotImageFromMemory = waterMarkImage;
                                }
                            }
                            m_DisplayMode = value;
                            break;
                        }
                    // Normal and any other value restore the image saved by the demo or grace
                    // case, and the stored mode is always forced to Normal.
                    default:
                        {
                            SetPlotAreaImage(m_imageBeforeGracePeriod);
                            m_DisplayMode = DisplayModeEnum.Normal;
                            break;
                        }
                }     
            } 
        }

        #region Private Members
        public bool RefreshImage
        {
            // Reads false when there is no watermark object; setting the value is then silently
            // ignored.
            get { return (TrendWatermarkObj != null && TrendWatermarkObj.RefreshImage); }
            set
            {
                if (TrendWatermarkObj != null)
                {
                    TrendWatermarkObj.RefreshImage = value;
                }
            }
        }

        #endregion Private Members

        public void SetLicenseWebServiceUrl(string  webServiceAddress) 
        {
            //NOP
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Gets the contained Dundas Chart control
        /// </summary>
        /// <remarks>
        /// this is for internal use only. As a developer you are not meant to modify the
        /// setting on the contained Dundas Chart Control. 
        /// </remarks>
        public Control ChartImplementation
        {
            get { return ChartImplementationInternal; }
        }

        /// <summary>
        /// Gets the contained Dundas Chart control
        /// </summary>
        /// <remarks>
        /// this is for internal use only. As a developer you are not meant to modify the
        /// setting on the contained Dundas Chart Control. 
        /// </remarks>
        internal Chart ChartImplementationInternal { get { return chartImplementation; } }

        /// <summary>
        /// Builds the menu items that regulate the speed of playback
        /// </summary>
        /// <param name="m"></param>
        /// <remarks>
        /// This allows container applications to set a menu item according to the playback 
        /// speed settings of the trend control
        /// </remarks>
        public void BuildPlaybackSpeedMenuItems(Menu m)
        {
            // Fails fast on a null menu before handing the menu to the shared playback-speed
            // builder.
            if (m == null)
                throw new ArgumentNullException("m");

            aaPlaybackSpeed.BuildMenuItems(m);
        }
        #region IChartControl Members

        /// <summary>
        /// Gets/sets the right click menu displayed for this object.
        /// </summary>
        public override ContextMenu ContextMenu
        {
            get { return this.contextMenu; }
            set
            {
                // The same menu is assigned to the inner chart, so right-clicks on the chart
                // surface, which covers this control, show it too; the getter returns only the
                // stored field.
                contextMenu = chartImplementation.ContextMenu = value;
            }
        }

        public aaTag[] GetTagsFromSource(IServerBase server, string[] tagNames)
        {
            if (tagNames == null)
                throw new System.ArgumentNullException("tagNames");
            // The result always has one slot per name. If logon fails, it is returned with every
            // slot null, so callers must check each element.
            aaTag[] rv = new aaTag[tagNames.Length];
            // connect to the server, if necessary
            if (server is IServerInterface
                && !((IServerInterface)server).LoggedOn)
            {
                // Logon is attempted only for servers that implement IServerInterface and report
                // they are not logged on; other servers go straight to building tags.
                string path;
                if (!((IServerInterface)server).LogOn(out path))
                {
                    return rv;
                }
            }
            for (int i = 0; i < tagNames.Length; ++i)
            {
                rv[i] = new aaTag(tagNames[i], server);
                // FillIn is called for each tag in turn on the same server, in the order of the
                // names; an empty name array yields an empty result.
                rv[i].FillIn();
            }
            return rv;
        }


        #endregion

        #region IniWrapper

        /// <summary>
        /// Holds only the file path; each read calls the Windows profile API again, so nothing from
        /// the file is cached.
        /// </summary>
        private class IniWrapper
        { 
            private string iniFilePath;

            internal IniWrapper(string fileName)
            {
                iniFilePath = fileName;
            }

            internal string ReadString(string section, string key)
            {
                // Values longer than the 255-character buffer are cut short; a missing key yields
                // the empty default passed to the API.
                StringBuilder value = new StringBuilder(255);
                try
                {
                    WindowsFunction.GetPrivateProfileString(section, key, "", value, 255, iniFilePath);
                }
                catch (Exception e)
                {
                    // On an exception the error is logged and whatever the buffer holds, usually
                    // empty, is returned instead of throwing.
                    Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                }
                return value.ToString();
            }

            internal Boolean ReadBoolean(string section, string key)
            {
                Boolean boolValue = false;
                string value = ReadString(section, key);
                if (value.Length != 0)
                {
                    try
                    {
                        // Only integer text is accepted: "0" gives false and "2" gives true, while
                        // "true" fails to parse, is logged, and gives false.
                        boolValue = int.Parse(value) != 0 ? true : false;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return boolValue;
            }

            internal int ReadInteger(string section, string key)
            {
                int intValue = 0;
                string value = ReadString(section, key);
                if (value.Length != 0)
                {
                    try
                    {
                        // A missing key gives 0 without logging; text such as "12a" fails to
                        // parse, is logged, and also gives 0.
                        intValue = int.Parse(value);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return intValue;
            }

            internal double ReadDouble(string section, string key)
            {
                double doubleValue = 0.0;
                string value = ReadString(section, key);
                if (value.Length != 0)
                {
                    try
                    {
                        // double.Parse uses the current culture, so the decimal separator in the
                        // file must match the user's regional settings; otherwise the value is
                        // logged and 0.0 is returned.
                        doubleValue = double.Parse(value);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Error Reading CRV File Section: " + section + " Key: " + key + " : " + e.ToString());
                    }
                }
                return doubleValue;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Interface to expose the event
        /// </summary>
        internal delegate void ChartTypeChangedDelegate();

        /// <summary>
        /// Interface to expose the event
        /// </summary>
        internal delegate void ItemPropertiesChangedDelegate(ITrendItemImpl trendItem);

        /// <summary>
        /// Interface for calling the Draw()
        /// </summary>
        private delegate void CallDrawRequests();

        /// <summary>
        /// Interface to expose the event
        /// </summary>
        public delegate void PenDisplayChangedDelegate();

        /// <summary>
        /// Interface to expose the event
        /// </summary>
        public delegate void PenSelectionChangedDelegate();
        #endregion



    }
}
