/*
 * Saves the trend chart control's settings to an XML document and restores them from one.
 * WriteToFile rewrites a single "tagList" element under the root, storing plain settings as
 * attributes, grouped settings as child elements and one "trendItem" child per trend item, and
 * keeps the rest of an existing file. Restore calls ReadFromFile, which loads the document from
 * disk, or over http/https when the disk load fails and the path starts with such a scheme.
 * ReadFromFile then hands the document to ReadFromXml with undo recording switched off.
 * ReadFromXml applies the settings in a fixed order, connects once to each distinct server named
 * by the items, may let the user rename a server that failed, and then rebuilds the trend items.
 * The Select... helpers each read one child element and pass the current property value as the
 * fallback for every attribute they read.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using ElleLix.DataNavigatorControl;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using ElleLix.HistClient.Database;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Util;
using System.Windows.Forms;
using DundasChart = Dundas.Charting.WinControl.Chart;
using System.Drawing;
using System.Runtime.InteropServices;
using ElleLix.Common.Util;
using ElleLix.LanguageResource;



namespace ElleLix.HistClient.UI
{
    #region Trend Chart Control
    /// <summary>
    /// A user control which presents a line chart of
    /// historic data.
    /// </summary>
    /// <remarks>
    /// Display any historic tag value over time.<br></br>
    /// Presents an interface for selecting the time range to show,
    /// tag, resolution,etc.<br></br>
    /// </remarks>
    [ProgId("ElleLix.HistClient.UI.aaChartControl")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        #region Public UI

        /// <summary>
        /// Call this method to save the initiatilization of the control to a file.
        /// </summary>
        /// <p>If file is null the xml will be written but the file is only saved if one exists already.</p>
        /// <remarks>
        /// file - The file containing the initialization data<br></br>
        /// Returns - The xml document created in memory.
        /// </remarks>

        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private XmlDocument WriteToFile(string file)
        {
            // Full file access is asserted for the given path, or for an empty path when file is
            // null, so the load and save below can touch the file; the finally block reverts it on
            // every way out of the method, including exceptions.
            new FileIOPermission(FileIOPermissionAccess.AllAccess, file == null ? "" : file).Assert();           
            // This document is returned to the caller whether or not it was written to disk.
            SecureXmlDocument ret = new SecureXmlDocument();
            try
            {
                // An existing file is loaded so that anything outside tagList is kept; a null or
                // missing path starts from a fresh document with an empty root.
                if (file != null && File.Exists(file))
                {
                    ret.Load(file);
                }
                else
                {
                    ret.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><root/>");
                }
                // tagList is looked up only as a direct child of the root; XmlElement.RemoveAll
                // drops both its attributes and its children, so no setting from the old file
                // survives the rewrite.
                XmlElement tagListEl = (XmlElement)ret.DocumentElement.SelectSingleNode("tagList");
                if (tagListEl != null)
                {
                    tagListEl.RemoveAll();
                }
                else
                {
                    tagListEl = ret.CreateElement("tagList");
                    ret.DocumentElement.AppendChild(tagListEl);
                }
                using (aaXmlTools xml = new aaXmlTools(ret, tagListEl))
                {
                    // VERSION is checked by IsSupportedVersion on load, and
                    // GRIDCOLUMNSTATE_VERSION is compared with s_columnStateVersion to decide
                    // whether the saved grid column layout is applied.
                    xml.AddNewAttribute("VERSION", "1");
                    xml.AddNewAttribute("GRIDCOLUMNSTATE_VERSION", s_columnStateVersion);
                    xml.AddNewAttribute("DISPLAY_SINGLE_TAG", SingleTagMode);
                    xml.AddNewAttribute("STACK_TRACES", StackTraces);
                    xml.AddNewAttribute("SHOW_TAG_LIST", ItemsListVisible);
                    xml.AddNewAttribute("LIVE_MODE_REFRESH_INTERVAL", LiveModeIntervalMS);
                    xml.AddNewAttribute("LIVE_MODE", LiveMode);
                    xml.AddNewAttribute("LIVE_MODE_REFRESH_ENTIRE_CHART_INTERVAL_COUNT", LiveModeRefreshEntireChartIntervalCount);
                    xml.AddNewAttribute("VALUE_AXIS_LABEL", ValueAxisLabel);
                    xml.AddNewAttribute("ALLOW_GRID_EDITING", AllowGridEditing);
                    xml.AddNewAttribute("DURATION", Duration);
                    // END_TIME (as ticks) and TIME_SPAN are written when the button is not in auto
                    // mode, or when it is in auto mode and Duration is Custom; a file saved in
                    // auto mode with any other duration carries only DURATION and no fixed end
                    // time.
                    if (UpdateToCurrentTimeButtonState != (int)aaUpdateToCurrentTimeButtonState.AutoMode)
                    {
                        xml.AddNewAttribute("END_TIME", EndTime.Ticks);
                        xml.AddNewAttribute("TIME_SPAN", TimeSpan);
                    }
                    else
                    {
                        if (Duration == aaTimeRangeEnumeration.Custom)
                        {
                            xml.AddNewAttribute("END_TIME", EndTime.Ticks);
                            xml.AddNewAttribute("TIME_SPAN", TimeSpan);
                        }
                    }
                    
                    // DATE_MODE is always written; the reference time below is added only in
                    // relative date mode and is stored as UTC ticks.
                    xml.AddNewAttribute("DATE_MODE", DateMode);

                    // If we're using the relative mode then save the reference time.
                    if (IsRelativeDateMode)
                    {
                        xml.AddNewAttribute("RELATIVE_DATE_MODE_REFERENCE_TIME", TimeRangePicker.ReferenceTimeUTC.Ticks);
                    }
                    
                    xml.AddNewAttribute("CHART_TYPE", ChartType);
                    xml.AddNewAttribute("FORCE_FULL", AlwaysUseFullForXYScatterPlots);
                    xml.AddNewAttribute("UTCT_STATE", UpdateToCurrentTimeButtonState);
                    // retrieval options xml.
                    aaXmlTools optionsXmlTool = xml.AddChildTool("retreivalOptions");
                    OptionsInternal.WriteToXml(optionsXmlTool);
                    // Hierarchical Name Display
                    xml.AddChildTool("HierarchicalNameDisplay").AddNewAttribute("ENABLE", HierarchicalNameSelected);
                    // three d
                    aaXmlTools threeDTool = xml.AddChildTool("threeD");
                    threeDTool.AddNewAttribute("ENABLE", Enable3D);
                    threeDTool.AddNewAttribute("POINT_DEPTH", PointDepth3D);
                    threeDTool.AddNewAttribute("POINT_GAP_DEPTH", PointGapDepth3D);
                    threeDTool.AddNewAttribute("ROTATION", Rotation3D);
                    threeDTool.AddNewAttribute("ELEVATION", Elevation3D);
                    threeDTool.AddNewAttribute("RIGHT_ANGLE_AXES", RightAngledAxes3D);
                    threeDTool.AddNewAttribute("PERSPECTIVE", Perspective3D);
                    // time axis
                    aaXmlTools timeAxisTool = xml.AddChildTool("timeAxis");
                    timeAxisTool.AddNewAttribute("VALUES", NumTimeAxisValues);
                    timeAxisTool.AddNewAttribute("SHOW_GRID", GridVertical);
                    timeAxisTool.AddNewAttribute("GRID_LINES", NumTimeAxisGridPerValue);
                    timeAxisTool.AddNewAttribute("PAN", PanPercentage);
                    timeAxisTool.AddNewAttribute("ZOOM", TimeAxisZoomOutPercentage);
                    timeAxisTool.AddNewAttribute("SHOW_CURSOR", ShowTimeAxisCursors);
                    timeAxisTool.AddColorAttribute("LABEL_COLOR", TimeAxisLabelColor);
                    // Each cursor pen serializes itself into its own child element, created under
                    // the time axis element.
                    TimeAxisCursor1Pen.CreateXml(ret, timeAxisTool.AddChild("cursorPen"));
                    TimeAxisCursor2Pen.CreateXml(ret, timeAxisTool.AddChild("cursorPen2"));
                    // value axis
                    aaXmlTools valueAxisTool = xml.AddChildTool("valueAxis");
                    valueAxisTool.AddNewAttribute("VALUES", NumValueAxisValues);
                    valueAxisTool.AddNewAttribute("SHOW_GRID", GridHorizontal);
                    valueAxisTool.AddNewAttribute("GRID_LINES", NumValueAxisGridPerValue);
                    valueAxisTool.AddNewAttribute("SHOW_CURSOR", ShowValueAxisCursors);
                    ValueAxisCursor1Pen.CreateXml(ret, valueAxisTool.AddChild("cursorPen"));
                    ValueAxisCursor2Pen.CreateXml(ret, valueAxisTool.AddChild("cursorPen2"));
                    // Alarms and events
                    xml.AddChildTool("AlarmsAndEvents").AddNewAttribute("ENABLE", Options.AlarmsEventsEnabled);
                    // x value axis.
                    aaXmlTools xValueAxisTool = xml.AddChildTool("xValueAxis");
                    // These two values are read back by SelectxValueAxisElement, which runs only
                    // after the trend items have been loaded.
                    xValueAxisTool.AddNewAttribute("VALUES", NumXValueAxisLabels);
                    xValueAxisTool.AddNewAttribute("GRID_LINES", NumXValueAxisGridLinesPerLabel);
                    //data point labels
                    aaXmlTools dataPointLabelsTool = xml.AddChildTool("dataPointLabels");
                    dataPointLabelsTool.AddNewAttribute("TYPE", DataPointLabelType);
                    dataPointLabelsTool.AddNewAttribute("NUMBER", NumDataPointLabels);
                    dataPointLabelsTool.AddNewAttribute("MARKER_SIZES", NumMarkerSizes);
                    // trace gradient tool
                    aaXmlTools traceGradientTool = xml.AddChildTool("traceGradient");
                    traceGradientTool.AddNewAttribute("TYPE", TraceGradientType);
                    traceGradientTool.AddNewAttribute("STARTING_PERCENTAGE", TraceGradientStartingPercentage);
                    traceGradientTool.AddNewAttribute("ENDING_PERCENTAGE", TraceGradientEndingPercentage);
                    // background
                    aaXmlTools backgroundTool = xml.AddChildTool("background");
                    // Colors go through AddColorAttribute, and the read side uses ColorAttribute
                    // to parse them back.
                    backgroundTool.AddColorAttribute("COLOR", BackgroundColor);
                    backgroundTool.AddColorAttribute("GRADIENT_END_COLOR", BackGradientEndColor);
                    backgroundTool.AddNewAttribute("IMAGE", BackImage);
                    backgroundTool.AddNewAttribute("GRADIENT", BackGradient);
                    // plot area.
                    aaXmlTools plotAreaTool = xml.AddChildTool("plotArea");
                    plotAreaTool.AddColorAttribute("COLOR", PlotColor);
                    plotAreaTool.AddColorAttribute("GRADIENT_END_COLOR", PlotGradientEndColor);
                    plotAreaTool.AddNewAttribute("IMAGE", PlotImage);
                    plotAreaTool.AddNewAttribute("GRADIENT", PlotGradient);
                    // border pen
                    aaPenProperties.AddAttributes(xml.AddChildTool("borderPen"), BorderColor, BorderWidth, BorderStyle);
                    // grid pen
                    aaPenProperties.AddAttributes(xml.AddChildTool("gridPen"), GridColor, GridWidth, GridStyle);
                    // highlight.
                    aaXmlTools highlightTool = xml.AddChildTool("highlight");
                    highlightTool.AddNewAttribute("ENABLED", HighlightCurrentTag);
                    highlightTool.AddColorAttribute("COLOR", HighlightColor);
                    highlightTool.AddNewAttribute("OFFSET", HighlightPenWidth);
                    // alarm limits
                    aaXmlTools limitsTool = xml.AddChildTool("limits");
                    limitsTool.AddNewAttribute("VISIBLE", LimitsVisible);
                    // Each of the four limits writes itself under the limits element with its own
                    // key; SelectLimitsElement reads them back with the same keys.
                    HiHiLimit.CreateXml(limitsTool, "hihi");
                    HiLimit.CreateXml(limitsTool, "hi");
                    LoLimit.CreateXml(limitsTool, "lo");
                    LoLoLimit.CreateXml(limitsTool, "lolo");
                    // annotations
                    aaXmlTools annotationsTool = xml.AddChildTool("annotations");
                    annotationsTool.AddNewAttribute("RETRIEVE", RetrieveAnnotations);
                    annotationsTool.AddNewAttribute("SHOW_FOR_ALL_TAGS", ShowAnnotationsForAllTags);
                    annotationsTool.AddNewAttribute("PUBLIC_VISIBLE", PublicAnnotationsVisible);
                    annotationsTool.AddNewAttribute("SHOW_FOR_ALL_USERS", ShowAnnotationsForAllUsers);
                    // printing
                    aaXmlTools printingTool = xml.AddChildTool("printing");
                    // The print title is written from the m_printTitle field, and on load it is
                    // assigned through the PrintTitle property.
                    printingTool.AddNewAttribute("TITLE", m_printTitle);
                    printingTool.AddNewAttribute("TITLE_VISIBLE", PrintTitleVisible);
                    printingTool.AddNewAttribute("PRINT_TAGLIST", PrintTrendItemsList);
                    // TrendChartFont
                    aaXmlTools TrendChartFontTool = xml.AddChildTool("TrendChartFont");
                    // The font is stored as one string attribute; SelectTrendChartFontElement
                    // turns it back into a font with FontSerializeData.
                    string fontData = FontSerialize();
                    TrendChartFontTool.AddNewAttribute("Font", fontData);
                    // target regions
                    aaXmlTools targetRegionsTool = xml.AddChildTool("targetRegions");
                    targetRegionsTool.AddNewAttribute("OPACITY", TargetRegionOpacity);
                    targetRegionsTool.AddNewAttribute("EXCURSION_TYPE", TargetRegionExcursionType);
                    targetRegionsTool.AddColorAttribute("XY_EXCURSION_COLOR", TargetRegionExcursionColor);
                    // tag list editor
                    xml.AddChildTool("tagListEditor").AddNewAttribute("Height", trendItemsList.Height);
                    // trend items
                    aaXmlTools trendItemsTool = xml.AddChildTool("trendItems");
                    // Column state is written under the "2" name; on load the name without the
                    // suffix is still accepted as a fallback.
                    trendItemsTool.AddNewAttribute("GRIDCOLUMNSSTATE2", trendItemsList.ColumnsState);
                    // Items are written in the order Items enumerates them, and ReadFromXml
                    // rebuilds them in that same document order.
                    foreach (aaTrendItem item in Items)
                    {
                        item.CreateXml(ret, trendItemsTool.AddChild("trendItem"));
                    }

                    //Saving the trend file
                    if (file != null)
                    {
                        ret.Save(file);
                    }
                }
            }
            finally
            {
                // The assertion made at the top of the method ends here, after the save, so the
                // Save call is still covered by it.
                CodeAccessPermission.RevertAssert();
            }

            return ret;
            
        }

        /// <summary>
        /// Call this method at any time to update all the settings of the
        /// control to those specified in the file.
        /// </summary>
        /// <remarks>
        /// file - The full path to the aaTrend file used to update the control.<br></br>
        /// errorStatus - Error message, if any, containing why the file can not be processed.<br></br>
        /// Returns - false on error, details in error string.<br></br>
        /// </remarks>
        private bool Restore(string file, out string errorStatus)
        {
            try
            {
                // The loaded document is kept in m_lastState only when loading succeeded, because
                // an exception skips this assignment.
                m_lastState = ReadFromFile(file);

                // Request new values
                if (!LiveMode)
                {
                    // In live mode ReadFromXml already refreshes the data itself, so new values
                    // are requested here only for a chart that is not live.
                    UpdateTrendItems();// refresh data fired from ReadFromXml()
                    RefreshAnnotations();
                }

                errorStatus = "";
                // Dirty is cleared only on success; on failure it is left as it was, and the
                // settings already applied stay applied.
                Dirty = false;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is turned into its message and false, so errorStatus is set on
                // every path: an empty string on success and the message on failure.
                errorStatus = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Use this method to load the configuration of the control.
        /// </summary>
        /// <remarks>
        /// The file is the filename of the xml document containing all the configuration
        /// data for the control.<br></br>
        /// Returns - The full document that was read in.<br></br>
        /// </remarks>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private XmlDocument ReadFromFile(string file)
        {
            // The servers collection is needed to connect the trend items, so its absence is
            // reported before any file is opened.
            if (m_servers == null)
            {
                throw new ApplicationException("Missing Servers property.");
            }
            SecureXmlDocument doc = new SecureXmlDocument();
						try
            {
                // Read access is asserted only around Load and is reverted in the inner finally,
                // before the outer catch runs, so the URL fallback runs without it.
                new FileIOPermission(FileIOPermissionAccess.Read, file).Assert();
                try
                {
                    doc.Load(file);
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
            catch (Exception e)
            {
                // A failed disk load is retried as a web request only when the text before the
                // first colon is http or https; any other failure is rethrown.
                string protocolType = string.Empty;
                if (findHttp(file, out protocolType))
                {
                    // The web path swallows its own errors and can return a document with no
                    // content, in which case the failure shows up when ReadFromXml looks for
                    // tagList.
                    doc = GetResponseXMLFromURL(file, protocolType);
                }
                else
                {
                   throw e;
                }
            }
            
            
            // Undo additions are turned off while settings are applied and turned back on in the
            // finally block, even if ReadFromXml throws.
            m_allowUndoAdditions = false;
            try
            {
                ReadFromXml(doc);
            }
            finally
            {
                m_allowUndoAdditions = true;
            }
            
            return doc;
        }

        private SecureXmlDocument GetResponseXMLFromURL(string SourceURL, string ProtocolType)
        {
            SecureXmlDocument xmlDoc = new SecureXmlDocument();

            try
            {
                // ProtocolType is the value set by findHttp: "http" or "https".
                if (ProtocolType == "http")
                {
                    // The request is a GET sent with the current user's default credentials, and
                    // it follows up to four automatic redirects.
                    WebRequest req = WebRequest.Create(SourceURL);
                    req.Method = "GET";
                    ((HttpWebRequest)req).MaximumAutomaticRedirections = 4;
                    ((HttpWebRequest)req).MaximumResponseHeadersLength = 4;
                    ((HttpWebRequest)req).Credentials = CredentialCache.DefaultCredentials;
                    WebResponse result = req.GetResponse();
                    Stream ReceiveStream = result.GetResponseStream();

                    // When there is no response stream the document stays empty, and it is still
                    // returned.
                    if (ReceiveStream != null)
                    {
                        xmlDoc.Load(ReceiveStream);
                    }

                    result.Close();
                }
                else if (ProtocolType == "https")
                {
                    // countHTTPS counts responses whose status is not OK.
                    int countHTTPS = 0;

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(SourceURL);
                    req.MaximumAutomaticRedirections = 4;
                    req.MaximumResponseHeadersLength = 4;
                    req.Credentials = CredentialCache.DefaultCredentials;
                    CookieContainer cont = new CookieContainer();
                    req.CookieContainer = cont;
                    req.Method = "GET";

                    // Validate the server certificate
                    ServicePointManager.ServerCertificateValidationCallback +=
                    new RemoteCertificateValidationCallback(AcceptAllCertificatePolicy);

                    // The status is compared by its enum name. A first non-OK response raises the
                    // count to 1 and the request is sent again; a second raises it to 2, logs "Not
                    // Found" and leaves the loop, so the limit of 3 is never reached.
                    while (countHTTPS < 3)
                    {
                        HttpWebResponse myHttpWebResponse = (HttpWebResponse)req.GetResponse();
                        HttpStatusCode status = myHttpWebResponse.StatusCode;

                        if (!status.ToString().Equals("OK"))
                        {
                            ++countHTTPS;

                            if (countHTTPS == 2)
                            {
                                Logger.LogInfo(string.Format("url: {0} Not Found", SourceURL));
                                break;
                            }
                        }
                        else
                        {
                            // On OK the body is loaded into the returned document and the response
                            // is closed before leaving the loop.
                            Logger.LogInfo(string.Format("url: {0} Found", SourceURL));

                            Stream ReceiveStream = myHttpWebResponse.GetResponseStream();

                            if (ReceiveStream != null)
                            {
                                xmlDoc.Load(ReceiveStream);
                            }

                            myHttpWebResponse.Close();
                            break;
                        }
                    }
                }
               else if (ProtocolType == "local")
                {
                    SecureXmlDocument localXmldoc = new SecureXmlDocument();
                    localXmldoc.Load(SourceURL);
                }
            }
            catch (Exception ex)
            {
                // Any failure during the request or the parse is only logged as a warning, and the
                // document is returned as it stands at that point.
                Logger.LogWarning(ex.Message);
            }

            return xmlDoc;
        }

        /// <summary>
        /// The certificate is accepted only when SslPolicyErrors is None; a name mismatch, a chain
        /// error or a missing certificate makes the https request fail.
        /// </summary>
        public bool AcceptAllCertificatePolicy(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private bool findHttp(string url, out string ProtocolType)
        {
            bool httpCheck = false;
            ProtocolType = string.Empty;

            try
            {
                int index = url.IndexOf(":");

                if (index != -1)
                {
                    string protocol = url.Substring(0, index);

                    // The comparison ignores case, but ProtocolType is always set to lower case,
                    // which is the form GetResponseXMLFromURL compares against.
                    if (String.Compare(protocol, "http", true) == 0)
                    {
                        ProtocolType = "http";
                        httpCheck = true;
                    }
                    else if (String.Compare(protocol, "https", true) == 0)
                    {
                        ProtocolType = "https";
                        httpCheck = true;
                    }
                }
            }
            catch (Exception ee)
            {
                throw ee;
            }

            return httpCheck;

        }

        /// <summary>
        /// Applies a loaded document to the control. Plain settings come first, then servers are
        /// connected and trend items are rebuilt, then the time range, the axes and the column
        /// state are read. Live mode is switched on last.
        /// </summary>
        private void ReadFromXml(XmlDocument doc)
        {
            XmlElement tagList = null;
            try
            {
                // BeginInit is paired with EndInit in the finally block, so chart initialization
                // ends even when loading throws partway through.
                chartImplementation.BeginInit();
                tagList = (XmlElement)doc.DocumentElement.SelectSingleNode("tagList");
                if (tagList == null)
                {
                    // A document without tagList is rejected before anything about the control has
                    // been changed.
                    throw new ApplicationException("Missing 'tagList' element.");
                }
                // Outside default file mode the control is reset with Initialize first; the same
                // flag also decides below whether the retrieval options are read.
                if (m_defaultFileMode == false)
                {
                    Initialize();
                }
                // Skip over outer root element if present.
                tagList = aaXmlTools.UnwrapElement(doc, doc.DocumentElement, tagList);
                using (aaXmlTools xml = new aaXmlTools(tagList))
                {
                    // A missing VERSION is accepted; a VERSION that is present but not supported
                    // aborts the load with a localized message.
                    String ver = xml.StringAttribute("VERSION");
                    if (ver != null)
                    {
                        if (IsSupportedVersion(ver) == false)
                        {
                            throw new ApplicationException(s_localizer.GetString("aaTrend_UnsupportedTrendFileVersion"));
                        }
                    }
                    // An unknown CHART_TYPE leaves the current chart type in place; Enum.Parse is
                    // case-sensitive here, so a name that differs only in case is ignored as well.
                    string s = xml.StringAttribute("CHART_TYPE");
                    if (s != null)
                    {
                        // ArgumentException will be thrown if s not found in enumeration.
                        try
                        {
                            ChartType = (aaChartType)Enum.Parse(typeof(aaChartType), s);
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                    
                    AlwaysUseFullForXYScatterPlots = xml.BoolAttribute("FORCE_FULL", AlwaysUseFullForXYScatterPlots);
                    // Single tag mode and live mode are read into locals and applied only at the
                    // end, after the items and the time range have been loaded.
                    bool singleTagMode = xml.BoolAttribute("DISPLAY_SINGLE_TAG", SingleTagMode);
                    StackTraces = xml.BoolAttribute("STACK_TRACES", StackTraces);
                    ItemsListVisible = xml.BoolAttribute("SHOW_TAG_LIST", ItemsListVisible);

                    LiveModeIntervalMS = xml.IntAttribute("LIVE_MODE_REFRESH_INTERVAL", LiveModeIntervalMS);
                    bool liveMode = xml.BoolAttribute("LIVE_MODE", LiveMode);

                    LiveModeRefreshEntireChartIntervalCount = xml.IntAttribute(
                        "LIVE_MODE_REFRESH_ENTIRE_CHART_INTERVAL_COUNT",
                        LiveModeRefreshEntireChartIntervalCount);

                    // UTCT_STATE decides which mode event is raised: auto mode raises Live and
                    // every other state raises Replay, and this happens before any item is loaded.
                    UpdateToCurrentTimeButtonState = xml.IntAttribute("UTCT_STATE", UpdateToCurrentTimeButtonState);

                    if (UpdateToCurrentTimeButtonState == (int)aaUpdateToCurrentTimeButtonState.AutoMode)
                    {
                        FireTrendModeChanged(aaTrendModeEnumeration.Live);
                    }
                    else
                    {
                        FireTrendModeChanged(aaTrendModeEnumeration.Replay);
                    }

                    // Reads the value axis label and, only when that fails, the
                    // show-values-at-cursors flag.
                    SelectShowValuesOnCursor(xml);

                    AllowGridEditing = xml.BoolAttribute("ALLOW_GRID_EDITING", AllowGridEditing);
                    
                    if (m_defaultFileMode == false)
                    {
                        // retreival options
                        SelectRetrievalOptionsElement(xml);
                    }
                    // Hierarchical Name Display Option
                    SelectHierarchicalNameDisplayElement(xml);
                    // three d
                    SelectThreeDElement(xml);
                    // time axis
                    SelectTimeAxisElement(xml);
                    // Two Additional Settings for Data Point Labels
                    SelectDataPointLabelsElement(xml);
                    // trace gradient
                    SelectTraceGradientElement(xml);
                    // Alarms and Events
                    SelectAlarmsAndEventsElement(xml);
                    // background
                    SelectBackgroundElement(xml);
                    // tag list editor
                    SelectTagListEditorElement(xml);
                    // plot area
                    SelectPlotAreaElement(xml);
                    // border pen
                    aaPenProperties borderPen = new aaPenProperties(BorderColor, BorderWidth, BorderStyle);
                    // The temporary pen starts from the current border settings, so any attribute
                    // missing from "borderPen" keeps its current value when the pen is copied
                    // back.
                    borderPen.SetFromXml(xml.SelectChildTool("borderPen"));
                    BorderColor = borderPen.Color;
                    BorderWidth = borderPen.Width;
                    BorderStyle = borderPen.DashStyle;

                    // grid pen
                    aaPenProperties gridPen = new aaPenProperties(GridColor, GridWidth, GridStyle);
                    gridPen.SetFromXml(xml.SelectChildTool("gridPen"));
                    GridColor = gridPen.Color;
                    GridWidth = gridPen.Width;
                    GridStyle = gridPen.DashStyle;
                    // highlight
                    SelectHighlightElement(xml);
                    // alarm limits
                    SelectLimitsElement(xml);
                    // annotations
                    SelectAnnotationsElement(xml);
                    // printing
                    SelectPrintingElement(xml);
                    // TrendChartFont
                    SelectTrendChartFontElement(xml);
                    // The font just read is applied to the control immediately.
                    this.ApplyFont(this.TrendFont);
                    // target regions
                    SelectTargetRegionsElement(xml);
                    // trend items
                    XmlElement trendItems = (XmlElement)tagList.SelectSingleNode("trendItems");
                    // A missing trendItems element throws after the settings above have already
                    // been applied, and those changes are not rolled back.
                    if (trendItems == null)
                    {
                        throw new ApplicationException("Missing 'trendItems' element.");
                    }
                    XmlNodeList nl = trendItems.SelectNodes("trendItem");
                    // need Initialized items to load historian servers.
                    aaTrendItem[] items = new aaTrendItem[nl.Count];
                    // get distinct server names from aaTrend file
                    Hashtable hashServerNames = new Hashtable();
                    Hashtable renamedServerNameKeys = new Hashtable();
                    Hashtable useHttpTable = new Hashtable();
                    // First pass: builds the set of distinct server names. Keys are
                    // case-sensitive, and for a name that repeats, the USE_HTTP value of the last
                    // item wins. A null SERVER_NAME makes the Hashtable throw
                    // ArgumentNullException. renamedServerNameKeys starts as an identity map.
                    foreach (XmlNode node in nl)
                    {
                        using (aaXmlTools xmlTool = new aaXmlTools((XmlElement)node))
                        {
                            string serverName = xmlTool.StringAttribute("SERVER_NAME");
                            bool useHttp = xmlTool.BoolAttribute("USE_HTTP", false);
                            hashServerNames[serverName] = serverName;
                            renamedServerNameKeys[serverName] = serverName;
                            useHttpTable[serverName] = useHttp;
                        }
                    }

                    // Connect to unique server names only...
                    bool bConnFailed = false;
                    string failedServerName = String.Empty;
                    // Each distinct server is added and connected once. Only the first server
                    // whose connection fails is remembered, so the dialog below is offered for
                    // that one server.
                    foreach (string possibleNew in hashServerNames.Keys)
                    {
                        string serverName = possibleNew;
                        IServerInterface serverItem = m_servers.Add(serverName, (bool)useHttpTable[possibleNew]);
                        
                        //The following statement allows to connect to server under historical mode.
                        if (!AsyncConnect(serverItem, true))
                        {
                            if (!bConnFailed)
                            {
                                bConnFailed = true; // only ask question once.
                                failedServerName = serverItem.ServerName;
                              }
                         }
                        // Kill as soon as possible request received.
                        // Don't skip this check otherwise checking bConnFailed
                        // will cause us to pop up the replace Servers dialog asking
                        // for new server name.
                        if (MustKill)
                        {
                            throw new ApplicationException(s_localizer.GetString("aaTrend_DocumentLoadAborted"));
                        }
                    }

                    // If connect failed ask user to identify new valid server.
                    if (hashServerNames.Count > 0)
                    {
                        if (bConnFailed)
                        {
                            if (MessageBox.Show(s_localizer.GetString("aaTrend_ChangeServerName"), "Connection failed...!!!",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                using (aaServersConfigurator serversForm = new aaServersConfigurator(true))
                                {
                                    serversForm.Servers = m_servers;
                                    IServerInterface aaServer = m_servers.GetServer(failedServerName);
                                    serversForm.ServerListConfigurator.SelectedServer = aaServer;
                                    serversForm.ServerListConfigurator.HideGroupBoxLGHServer();
                                    serversForm.Height = serversForm.ServerListConfigurator.Height;
                                    serversForm.ShowDialog(this);
                                    renamedServerNameKeys = serversForm.ServerListConfigurator.ServerNamesChanged;
                                }
                            }
                        }
                    }

                    // Second pass: builds the items in document order. The mapped name is compared
                    // with the stored name ignoring case, so a rename that only changes case
                    // counts as no rename.
                    int i = -1;
                    foreach (XmlNode node in nl)
                    {
                        using (aaXmlTools nodeTool = new aaXmlTools((XmlElement)node))
                        {
                            string serverName = nodeTool.StringAttribute("SERVER_NAME");
                            string nameInMemory = (string)renamedServerNameKeys[serverName];
                            if (nameInMemory.ToLower().CompareTo(serverName.ToLower()) == 0)
                            {
                                // Same name implies no renaming has been done, so
                                // aaTrendItem gets an empty new server name.
                                nameInMemory = "";
                            }
                            // i starts at -1 and is pre-incremented, so the first item goes into
                            // slot 0 and every slot of items is filled.
                            items[++i] = aaTrendItem.CreateFromXml(this, (XmlElement)node, m_servers,
                                                                   nameInMemory);
                        }
                    }
                    DateUtil.GetLocalCurrentTime();

                    // Only the first item flagged IsSelected becomes its trend's selected item; if
                    // no item is flagged, the selection is left unchanged.
                    AddRange(items); // AddRange will only add unique trend items.
                    // Assign whichever trend is selected to the items select object.
                    int max = items.Length;
                    bool bFoundSelected = false; // Ensure only the first is picked.
                    for (int j = 0; j < max && !bFoundSelected; j++)
                    {
                        aaTrendItem item = items[j];
                        if (item.IsSelected)
                        {
                            item.Trend.SelectedItem = item;
                            bFoundSelected = true;
                        }
                    }

                    // The time range picker and both value axes are read only after the items have
                    // been added.
                    ReadTimeRangePickerFromXml(xml);
                    // Value Axis
                    SelectValueAxisElement(xml);
                    // x value axis
                    SelectxValueAxisElement(xml);
                    using (aaXmlTools trendItemsTool = new aaXmlTools(trendItems))
                    {
                        // The newer column state attribute is preferred and the older name is used
                        // as a fallback; the state is applied only when the file's
                        // GRIDCOLUMNSTATE_VERSION exactly equals s_columnStateVersion, and
                        // otherwise the default widths stay and a message is logged.
                        string columnState = trendItemsTool.StringAttribute("GRIDCOLUMNSSTATE2");
                        if (columnState == null)
                        {
                            columnState = trendItemsTool.StringAttribute("GRIDCOLUMNSSTATE");
                        }
                        if (columnState != null)
                        {
                            //compare the grid column state version with the current version value
                            string gridStateVersion = xml.StringAttribute("GRIDCOLUMNSTATE_VERSION");
                            if (gridStateVersion != null && gridStateVersion.Equals(s_columnStateVersion))
                            {
                                trendItemsList.ColumnsState = columnState;
                            }
                            else
                            {
                                //default column width will be applied as the number of columns in .aaTrend file dosen't match with the number of columns in UI.
                                Logger.LogInfo("Number of columns in .aaTrend file dosen't match" +
                                    " with number of columns in UI. Applying default column width.");
                            }
                        }
                    }

                    // Single Tag Mode
                    SingleTagMode = singleTagMode;
                    if (liveMode)
                    {
                        // refresh data if we specified startup on liveMode..
                        RefreshData();
                    }
                    // set mode after refreshdata so data will refresh if control initially in remote/replay mode.
                    LiveMode = liveMode;
                }
            }
            
            finally
            {
                // These steps run whether the load completed or threw: the connecting state is
                // cleared, the mouse cursor is restored, chart initialization ends and the display
                // is marked for redraw.
                SetConnecting = false; // Cancelled or completed the connecting operation.
                SetMouseCursorBackToNormal();
                chartImplementation.EndInit();
                InvalidateDisplay = true;
                // We need this call even after the paint call in order to force the
                // selected view to be seen.
                SetTrendItemHighlights();
            }
        }
        private void SelectShowValuesOnCursor(aaXmlTools xml)
        {
	          // SHOW_VALUES_AT_CURSORS is read only when VALUE_AXIS_LABEL is missing or is not a
	          // valid enumeration name. For example, a valid label sets ValueAxisLabel and leaves
	          // ShowValuesAtCursors unchanged. WriteToFile always writes the label and never the
	          // flag.
	          bool showValuesVisible = true;
            // value axis label
            String valueAxisLabel = xml.StringAttribute("VALUE_AXIS_LABEL");
            if (valueAxisLabel != null)
            {
                try
                {
                    ValueAxisLabel = (aaValueAxisLabelEnumeration) Enum.Parse(
                        typeof (aaValueAxisLabelEnumeration), valueAxisLabel);
	                    showValuesVisible = false;
                }
                catch (ArgumentException)
                {
                    // An invalid label name is only traced, and the flag fallback below is then
                    // used.
                    Logger.LogTrace(String.Format("{0} element is not found", valueAxisLabel));
                }
            }
	        if (showValuesVisible)
            {
                ShowValuesAtCursors = xml.BoolAttribute("SHOW_VALUES_AT_CURSORS", ShowValuesAtCursors);
            }
        }
        private void SelectRetrievalOptionsElement(aaXmlTools xml)
        {
            aaXmlTools optionsTool = xml.SelectChildTool("retreivalOptions");
            if (optionsTool != null)
            {
                // The current undo/redo state is passed along with the element, so the options
                // reader can tell a file load from an undo or redo replay.
                OptionsInternal.ReadFromXml(optionsTool.Element, IsUndoOrRedoing);
            }
        }
        private void SelectxValueAxisElement(aaXmlTools xml)
        {
            // x value axis
            aaXmlTools xValueAxisTool = xml.SelectChildTool("xValueAxis");
            // A missing xValueAxis element leaves both the label count and the
            // grid-lines-per-label count unchanged.
            if (xValueAxisTool != null)
            {
                NumXValueAxisLabels = xValueAxisTool.IntAttribute("VALUES", NumXValueAxisLabels);
                NumXValueAxisGridLinesPerLabel = xValueAxisTool.IntAttribute("GRID_LINES", NumXValueAxisGridLinesPerLabel);
            }
        }
        private void SelectValueAxisElement(aaXmlTools xml)
        {
            // Value Axis
            aaXmlTools valueAxisTool = xml.SelectChildTool("valueAxis");
            if (valueAxisTool != null)
            {
                NumValueAxisValues = valueAxisTool.IntAttribute("VALUES", NumValueAxisValues);
                GridHorizontal = valueAxisTool.BoolAttribute("SHOW_GRID", GridHorizontal);
                NumValueAxisGridPerValue = valueAxisTool.IntAttribute("GRID_LINES", NumValueAxisGridPerValue);
                ShowValueAxisCursors = valueAxisTool.BoolAttribute("SHOW_CURSOR", ShowValueAxisCursors);
                // Each cursor pen is rebuilt from its own child element, and the current pen is
                // passed as the fallback.
                ValueAxisCursor1Pen = aaPenProperties.CreateFromXml(valueAxisTool.SelectChildTool("cursorPen"), ValueAxisCursor1Pen);
                ValueAxisCursor2Pen = aaPenProperties.CreateFromXml(valueAxisTool.SelectChildTool("cursorPen2"), ValueAxisCursor2Pen);
            }
        }
        private void SelectTargetRegionsElement(aaXmlTools xml)
        {
            // target regions
            aaXmlTools targetRegionsTool = xml.SelectChildTool("targetRegions");
            if (targetRegionsTool != null)
            {
                TargetRegionOpacity = targetRegionsTool.IntAttribute("OPACITY", TargetRegionOpacity);
                // A missing EXCURSION_TYPE keeps the current type; an unknown name is caught and
                // ignored as well, while opacity and color are still read.
                string excursionType = targetRegionsTool.StringAttribute("EXCURSION_TYPE");
                if (excursionType != null)
                {
                    // Intentionally ignoring bad values.
                    try
                    {
                        TargetRegionExcursionType = (aaTargetRegionExcursionType)
                            Enum.Parse(typeof(aaTargetRegionExcursionType), excursionType);
                    }
                    catch (ArgumentException)
                    {
                      }
                }
                TargetRegionExcursionColor = targetRegionsTool.ColorAttribute("XY_EXCURSION_COLOR", TargetRegionExcursionColor);
            }
        }
        private void SelectTrendChartFontElement(aaXmlTools xml)
        {
            // TrendChartFont
            aaXmlTools TrendChartFontTool = xml.SelectChildTool("TrendChartFont");
            if (TrendChartFontTool != null)
            {
                // The font is replaced only when the TrendChartFont element exists; the string is
                // turned back into a font by FontSerializeData.
                string fontData = TrendChartFontTool.StringAttribute("Font");
                TrendFont = this.FontSerializeData(fontData);
            }
        }
        private void SelectPrintingElement(aaXmlTools xml)
        {
            // printing
            aaXmlTools printingTool = xml.SelectChildTool("printing");
            if (printingTool != null)
            {
                // The title is set through the PrintTitle property, with the current title as the
                // fallback.
                PrintTitle = printingTool.StringAttribute("TITLE", PrintTitle);
                PrintTitleVisible = printingTool.BoolAttribute("TITLE_VISIBLE", PrintTitleVisible);
                PrintTrendItemsList = printingTool.BoolAttribute("PRINT_TAGLIST", PrintTrendItemsList);
            }
        }
        private void SelectAnnotationsElement(aaXmlTools xml)
        {
            // annotations
            aaXmlTools annotationsTool = xml.SelectChildTool("annotations");
            if (annotationsTool != null)
            {
                // Each annotation flag falls back to its current value when its attribute is
                // missing.
                RetrieveAnnotations = annotationsTool.BoolAttribute("RETRIEVE", RetrieveAnnotations);
                ShowAnnotationsForAllTags = annotationsTool.BoolAttribute("SHOW_FOR_ALL_TAGS", ShowAnnotationsForAllTags);
                PublicAnnotationsVisible = annotationsTool.BoolAttribute("PUBLIC_VISIBLE", PublicAnnotationsVisible);
                ShowAnnotationsForAllUsers = annotationsTool.BoolAttribute("SHOW_FOR_ALL_USERS", ShowAnnotationsForAllUsers);
            }
        }
        private void SelectLimitsElement(aaXmlTools xml)
        {
            // alarm limits
            aaXmlTools limitsTool = xml.SelectChildTool("limits");
            if (limitsTool != null)
            {
                LimitsVisible = limitsTool.BoolAttribute("VISIBLE", LimitsVisible);
                HiHiLimit.SetFromXml(limitsTool, "hihi");
                HiLimit.SetFromXml(limitsTool, "hi");
                LoLimit.SetFromXml(limitsTool, "lo");
                LoLoLimit.SetFromXml(limitsTool, "lolo");
                // Trace coloring is recalculated after all four limits are read, and only when the
                // limits element is present.
                UpdateTraceColoring();
            }
        }
        #endregion
    }
    #endregion
}
