/*
 * Reads chart settings back from XML child elements, round-trips the trend font as Base64 text,
 * and drives the chart's refresh, file, time-navigation and scaling commands. Each Select…Element
 * reader overlays one child element's attributes onto the current properties, and
 * ReadTimeRangePickerFromXml rebuilds the time range on TimeRangePicker in a fixed order.
 * TriggerRefresh and the option and scale commands end in RefreshData, which chooses the RTT path
 * when m_RTTrendControlMode is set and the AF path otherwise. Pan, zoom and the time-span setters
 * all route through TimeRangePicker, so the picker holds the visible range. The file commands wrap
 * Restore and Save, and they update m_filename, Dirty and m_bHasBeenSaved only after success.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    public partial class aaChartControl : System.Windows.Forms.UserControl, ElleLix.HistClient.Util.ISupportsEdit,
        ElleLix.HistClient.Util.IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Applies the "highlight" child if present; otherwise the highlight settings stay
        /// unchanged. Each call passes the current value alongside the attribute name, so the
        /// existing setting is the fallback. The pen width is read from the attribute named OFFSET.
        /// </summary>
        private void SelectHighlightElement(aaXmlTools xml)
        {
            aaXmlTools highlightElem = xml.SelectChildTool("highlight");
            if (highlightElem != null)
            {
                HighlightCurrentTag = highlightElem.BoolAttribute("ENABLED", HighlightCurrentTag);
                HighlightColor      = highlightElem.ColorAttribute("COLOR", HighlightColor);
                HighlightPenWidth   = highlightElem.IntAttribute("OFFSET", HighlightPenWidth);
            }
        }

        /// <summary>
        /// Applies the "plotArea" child: colours and image use the current values as fallbacks.
        /// GRADIENT is read without a fallback and is parsed only when present.
        /// </summary>
        private void SelectPlotAreaElement(aaXmlTools xml)
        {
            aaXmlTools plotAreaElem = xml.SelectChildTool("plotArea");
            if (plotAreaElem != null)
            {
                PlotColor         = plotAreaElem.ColorAttribute("COLOR", PlotColor);
                PlotGradientEndColor = plotAreaElem.ColorAttribute("GRADIENT_END_COLOR", PlotGradientEndColor);
                PlotImage         = plotAreaElem.StringAttribute("IMAGE", PlotImage);
                string plotGradientEnum = plotAreaElem.StringAttribute("GRADIENT");
                if (plotGradientEnum != null)
                {
                    try
                    {
                        // Enum.Parse throws ArgumentException for a name the enum does not define.
                        // The catch keeps the previous PlotGradient and writes a trace line, which
                        // formats the element tool rather than the rejected text.
                        PlotGradient = (aaTrendGradientType)Enum.Parse(typeof(aaTrendGradientType), plotGradientEnum);
                    }
                    catch (ArgumentException)
                    {
                        Logger.LogTrace(string.Format("{0} element is not found", plotAreaElem));
                    }
                }
            }
        }

        /// <summary>
        /// Restores the tag list editor's height, but only when both the "tagListEditor" child and
        /// the trendItemsList control exist.
        /// </summary>
        private void SelectTagListEditorElement(aaXmlTools xml)
        {
            aaXmlTools tagList = xml.SelectChildTool("tagListEditor");
            if (tagList != null)
            {
                if (trendItemsList != null)
                {
                    trendItemsList.Height = tagList.IntAttribute("Height", trendItemsList.Height);
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectPlotAreaElement, for the control background. An unknown GRADIENT
        /// name is dropped without logging, so BackGradient keeps its previous value.
        /// </summary>
        private void SelectBackgroundElement(aaXmlTools xml)
        {
            aaXmlTools backgroundElem = xml.SelectChildTool("background");
            if (backgroundElem != null)
            {
                BackgroundColor = backgroundElem.ColorAttribute("COLOR", BackgroundColor);
                BackGradientEndColor = backgroundElem.ColorAttribute("GRADIENT_END_COLOR", BackGradientEndColor);
                BackImage     = backgroundElem.StringAttribute("IMAGE",      BackImage);
                string bgGradientEnum = backgroundElem.StringAttribute("GRADIENT");
                if (bgGradientEnum != null)
                {
                    try
                    {
                        BackGradient = (aaTrendGradientType)Enum.Parse(typeof(aaTrendGradientType), bgGradientEnum);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Only the ENABLE attribute of "AlarmsAndEvents" is read, and it goes into Options rather
        /// than onto a property of the control.
        /// </summary>
        private void SelectAlarmsAndEventsElement(aaXmlTools xml)
        {
            aaXmlTools alarmsAndEvents = xml.SelectChildTool("AlarmsAndEvents");
            if (alarmsAndEvents != null)
            {
                Options.AlarmsEventsEnabled = alarmsAndEvents.BoolAttribute("ENABLE", Options.AlarmsEventsEnabled);
            }
        }

        /// <summary>
        /// TYPE is parsed first and an unknown name is dropped without logging. The two percentages
        /// are still applied afterwards, so a bad TYPE does not block them.
        /// </summary>
        private void SelectTraceGradientElement(aaXmlTools xml)
        {
            aaXmlTools traceGradient = xml.SelectChildTool("traceGradient");
            if (traceGradient != null)
            {
                string type = traceGradient.StringAttribute ("TYPE");
                if (type != null)
                {
                    try
                    {
                        TraceGradientType = (aaTraceGradientType) Enum.Parse (typeof(aaTraceGradientType), type);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                TraceGradientStartingPercentage = traceGradient.IntAttribute ("STARTING_PERCENTAGE", TraceGradientStartingPercentage);
                TraceGradientEndingPercentage = traceGradient.IntAttribute("ENDING_PERCENTAGE", TraceGradientEndingPercentage);
            }
        }

        /// <summary>
        /// Reads the labelling type from TYPE, then NUMBER and MARKER_SIZES. As in the trace
        /// gradient reader, a failed enum parse does not stop the integer attributes from being
        /// applied.
        /// </summary>
        private void SelectDataPointLabelsElement(aaXmlTools xml)
        {
            aaXmlTools dataPointLabels = xml.SelectChildTool("dataPointLabels");
            if (dataPointLabels != null)
            {
                string type = dataPointLabels.StringAttribute("TYPE");
                if (type != null)
                {
                    try
                    {
                        DataPointLabelType = (aaDataPointLabelingType)Enum.Parse(typeof(aaDataPointLabelingType), type);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                NumDataPointLabels = dataPointLabels.IntAttribute("NUMBER", NumDataPointLabels);
                NumMarkerSizes = dataPointLabels.IntAttribute("MARKER_SIZES", NumMarkerSizes);
            }
        }

        /// <summary>
        /// Copies time-axis counts, grid, pan and zoom percentages, cursor visibility and label
        /// colour. It then builds both cursor pens from the child elements "cursorPen" and
        /// "cursorPen2", passing the current pens to CreateFromXml as fallbacks.
        /// </summary>
        private void SelectTimeAxisElement(aaXmlTools xml)
        {
            aaXmlTools timeAxis = xml.SelectChildTool("timeAxis");
            if (timeAxis != null)
            {
                NumTimeAxisValues           = timeAxis.IntAttribute ("VALUES", NumTimeAxisValues);
                GridVertical                = timeAxis.BoolAttribute("SHOW_GRID", GridVertical);
                NumTimeAxisGridPerValue     = timeAxis.IntAttribute ("GRID_LINES", NumTimeAxisGridPerValue);
                PanPercentage               = timeAxis.IntAttribute ("PAN", PanPercentage);
                TimeAxisZoomOutPercentage   = timeAxis.IntAttribute("ZOOM",           TimeAxisZoomOutPercentage);
                ShowTimeAxisCursors         = timeAxis.BoolAttribute("SHOW_CURSOR",   ShowTimeAxisCursors);
                TimeAxisLabelColor          = timeAxis.ColorAttribute("LABEL_COLOR",  TimeAxisLabelColor);
                TimeAxisCursor1Pen          = aaPenProperties.CreateFromXml (timeAxis.SelectChildTool("cursorPen"),  TimeAxisCursor1Pen);
                TimeAxisCursor2Pen          = aaPenProperties.CreateFromXml (timeAxis.SelectChildTool("cursorPen2"), TimeAxisCursor2Pen);
            }
        }

        private void SelectHierarchicalNameDisplayElement(aaXmlTools xml)
        {
            aaXmlTools hierarchicalNameDisplay = xml.SelectChildTool("HierarchicalNameDisplay");
        }

        /// <summary>
        /// Copies every 3D chart setting from the "threeD" child, each keeping its current value as
        /// the fallback.
        /// </summary>
        private void SelectThreeDElement(aaXmlTools xml)
        {
            aaXmlTools threeD = xml.SelectChildTool("threeD");
            if (threeD != null)
            {
                Enable3D          = threeD.BoolAttribute("ENABLE", Enable3D);
                PointDepth3D      = threeD.IntAttribute("POINT_DEPTH", PointDepth3D);
                PointGapDepth3D   = threeD.IntAttribute("POINT_GAP_DEPTH", PointGapDepth3D);
                Rotation3D        = threeD.IntAttribute("ROTATION", Rotation3D);
                Elevation3D       = threeD.IntAttribute("ELEVATION", Elevation3D);
                Perspective3D     = threeD.IntAttribute("PERSPECTIVE", Perspective3D);
                RightAngledAxes3D = threeD.BoolAttribute("RIGHT_ANGLE_AXES", RightAngledAxes3D);
            }
        }

        /// <summary>
        /// Only the exact string "1" counts as supported. Because Equals is called on the argument,
        /// a null version raises NullReferenceException instead of returning false.
        /// </summary>
        private static bool IsSupportedVersion(String version)
        {
            return version.Equals("1");
        }

        /*****************************************************************************/
        /// <summary>
        /// Font serialize 
        /// </summary>
        /*****************************************************************************/
        public string FontSerialize()
        {
            // Serializes TrendFont with BinaryFormatter and returns the bytes as Base64, the form
            // FontSerializeData reads back. On any of the three caught exceptions it logs a
            // warning and returns String.Empty; other exceptions propagate. The stream is disposed
            // in finally on every path.
            string fontData = String.Empty;
            MemoryStream MemStream = new MemoryStream();
            try
            {
                // Serialize Font Property.
                BinaryFormatter binaryBinaryFormatter = new BinaryFormatter();
                binaryBinaryFormatter.Serialize(MemStream, TrendFont);
                fontData = Convert.ToBase64String(MemStream.ToArray());
            }
            catch (InvalidOperationException ex)
            {
                Logger.LogWarning("Font Serialize: " + ex.ToString());
            }
            catch (ArgumentNullException ex)
            {
                Logger.LogWarning("Font Serialize: " + ex.ToString());
            }
            catch (DecoderFallbackException ex)
            {
                Logger.LogWarning("Font Serialize: " + ex.ToString());
            }
            finally
            {
                // Dispose Of memory stream.
                MemStream.Dispose();
            }
            return fontData;
        }

        /// <summary>
        /// Only lets the font and its enumerations through when reading font data.
        /// </summary>
        private sealed class FontSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves a type only when the assembly name begins with "System.Drawing," and the
            /// type is Font, FontStyle or GraphicsUnit. These are the types a serialized Font graph
            /// refers to. Any other type, or a null assembly name, throws SerializationException,
            /// which ends the Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName != null && assemblyName.StartsWith("System.Drawing,", StringComparison.Ordinal))
                {
                    if (typeName == typeof(Font).FullName)
                        return typeof(Font);
                    if (typeName == typeof(FontStyle).FullName)
                        return typeof(FontStyle);
                    if (typeName == typeof(GraphicsUnit).FullName)
                        return typeof(GraphicsUnit);
                }
                throw new SerializationException("Unexpected type in font data: " + typeName);
            }
        }

        /*****************************************************************************/
        /// <summary>
        /// Font Deserializer
        /// </summary>
        /*****************************************************************************/

        public Font FontSerializeData(string trendChartCont)
        {
            // Starts from Control.DefaultFont, so a caught failure still returns a usable font.
            // FromBase64String throws FormatException for text that is not Base64, and the binder
            // throws SerializationException. Neither is caught here, so both reach the caller, and
            // in that case TrendFont is not changed.
            Font deserializedFont = Control.DefaultFont;
            try
            {
                using (MemoryStream Mem = new MemoryStream(Convert.FromBase64String(trendChartCont)))
                {
                    // Deserialize Font Property.
                    BinaryFormatter binaryBinaryFormatter = new BinaryFormatter();
                    binaryBinaryFormatter.Binder = new FontSerializationBinder();
                    // The "as" cast yields null when the payload's root object is not a Font, and
                    // the check below then falls back to the default font.
                    deserializedFont =
                        binaryBinaryFormatter.Deserialize(Mem) as Font;

                    // check for a valid deserialized font
                    // if not or the name is empty then go ahead
                    // and use the control default font
                    if ((deserializedFont == null) ||
                        string.IsNullOrEmpty(deserializedFont.Name))
                    {
                        deserializedFont = Control.DefaultFont;
                    }
 
                    // assign the trend font to the deserialized font
                    TrendFont = deserializedFont;
                }
            }
            catch (ArgumentNullException ex)
            {
                Logger.LogWarning("Font Deserialize: " + ex.ToString());
            }
            catch (InvalidOperationException ex)
            {
                Logger.LogWarning("Font Deserialize: " + ex.ToString());
            }
            return deserializedFont;
        }

        /*****************************************************************************/
        /// <summary>
        /// Read the Time Range Picker settings, the Duration, Date Mode and End Time.
        /// </summary>
        /// <param name="xml">The XML tool corresponding to the saved settings.</param>
        /*****************************************************************************/
        private void ReadTimeRangePickerFromXml(aaXmlTools xml)
        {
            // A missing or unknown DATE_MODE leaves the enum's zero value. A missing or unknown
            // DURATION leaves Last8Hours.
            aaDateModeEnumeration dateMode = 0;
            string                datemodeStr = xml.StringAttribute("DATE_MODE");
            if (datemodeStr != null)
            {
                try
                {
                    dateMode = (aaDateModeEnumeration)Enum.Parse(typeof(aaDateModeEnumeration), datemodeStr);
                }
                catch (ArgumentException)
                {
                }
            }

            bool    isStandardDateMode = (dateMode == aaDateModeEnumeration.Standard);
            aaTimeRangeEnumeration duration = aaTimeRangeEnumeration.Last8Hours;
            string tempDuration = xml.StringAttribute("DURATION");
            if (tempDuration != null)
            {
                try
                {
                    duration = (aaTimeRangeEnumeration)Enum.Parse(typeof(aaTimeRangeEnumeration), tempDuration);
                }
                catch (ArgumentException)
                {
                }
            }

            // Duration is assigned before END_TIME and TIME_SPAN are read. The picker calls below
            // therefore receive the duration that was just parsed.
            Duration = duration;

            // The picker's update-to-current flag mirrors the Update-to-Current button, which is
            // Active or not. This is set before the start and end times are pushed to the picker.
            if (UpdateToCurrentTimeButtonState == (int)ButtonStyleWithModes.Active)
            {
                TimeRangePicker.UpdateToCurrentTimeState = aaUpdateToCurrentTimeState.ShouldUpdateToCurrentTime;
            }
            else
            {
                TimeRangePicker.UpdateToCurrentTimeState = aaUpdateToCurrentTimeState.NotUpdateToCurrentTime;
			}

            // END_TIME holds raw DateTime ticks, and the current EndTime's ticks are the fallback.
            // The start is derived as EndTime minus TimeSpan rather than stored. For example, an
            // end of 12:00 with an 8-hour span gives a start of 04:00.
            EndTime  = new DateTime (xml.LongAttribute    ("END_TIME",  EndTime.Ticks));
            TimeSpan = xml.TimeSpanAttribute("TIME_SPAN", TimeSpan);

            // A None duration with the button Active uses the custom-duration setter. Every other
            // combination uses the plain UTC setter.
            if (duration == aaTimeRangeEnumeration.None && UpdateToCurrentTimeButtonState == (int)ButtonStyleWithModes.Active)
            {
                TimeRangePicker.SetStartAndEndTimeUTCForCustomDuration (EndTime - TimeSpan, EndTime, Duration);
            }
            else
            {
                TimeRangePicker.SetStartAndEndTimesUTC(EndTime - TimeSpan, EndTime, Duration);
            }

            // A relative date mode needs its saved reference time. A missing or non-positive value
            // skips SetRelativeDateMode, and the range just set stays in place.
            if (false == isStandardDateMode)
            {
                long relativeDateModeReferenceTime = 0;
                xml.LongAttribute("RELATIVE_DATE_MODE_REFERENCE_TIME", ref relativeDateModeReferenceTime);
                if (relativeDateModeReferenceTime > 0)
                {
                    TimeRangePicker.SetRelativeDateMode(new DateTime(relativeDateModeReferenceTime), duration , true);
                }
            }

            DateMode = dateMode;  // must assign after the custom end has been stored away
        }

        /*****************************************************************************/
        /// <summary>
        /// Save the chart control in an Image file of the selected type as the file
        /// extension
        /// </summary>
        /*****************************************************************************/
        public bool FileSaveImage()
        {
            // The dialog filter comes from localized resources, and its extensions must match the
            // table in FileSaveImage(string). A cancelled dialog returns false without saving
            // anything.
            string savedFile = null;
            // The filter types need to match the hardcoded list below
            DialogResult result = aaSandBox.ChooseSaveFileName(s_localizer.GetString("aaTrend_saveImageFilter"),
                                                               1,
                                                               null, ref savedFile);
            return (result == DialogResult.OK) && FileSaveImage(savedFile);
        }

        /*****************************************************************************/
        /// <summary>
        /// Save the Chart Control as an Image file of the specified filename and format
        /// </summary>
        /*****************************************************************************/
        public bool FileSaveImage(string fileName)
        {
            // Every failure, including a null file name, is caught at the end and shown to the
            // user, and the method then returns false rather than throwing.
            try {

                if (fileName == null) {
                    throw new ArgumentNullException ("fileName");
                }

                ChartImageFormat format = ChartImageFormat.Jpeg;

                // The lookup keys are upper-case, so the extension taken from the name is
                // upper-cased before the lookup.
                Hashtable extensionToImageFormat = new Hashtable { { ".JPG", ChartImageFormat.Jpeg },
                                                                   { ".JPEG", ChartImageFormat.Jpeg },
                                                                   { ".SVG", ChartImageFormat.Svg },
                                                                   { ".BMP", ChartImageFormat.Bmp },
                                                                   { ".GIF", ChartImageFormat.Gif },
                                                                   { ".PNG", ChartImageFormat.Png } };

                // Traces: "trend.png" gives ".PNG" and a PNG file. "trend" has no period, so
                // ".JPG" is appended and JPEG is used. "trend.txt" gives ".TXT", which is not in
                // the table, so the file becomes "trend.txt.JPG" in JPEG. Because the last period
                // is taken, a period in a folder name yields an unknown extension and ".JPG" is
                // appended.
                int iPeriod = fileName.LastIndexOf ('.');

                string defExt     = ".JPG";
                string actualExt  = ".JPG";

                if (iPeriod == -1) {
                    fileName += defExt;
                }

                if (iPeriod >= 0) {
                    actualExt = fileName.Substring (iPeriod).ToUpper();
                }

                if (!extensionToImageFormat.ContainsKey (actualExt)) {
                    fileName += defExt;
                    actualExt = defExt;
                }

                format = (ChartImageFormat)extensionToImageFormat[actualExt];

                this.chartImplementation.SaveAsImage (fileName, format);

                return true;

            }
            catch (Exception e) {
                ShowErrorMessage(e.Message);
            }

            return false;
        }

        /*****************************************************************************/
        /// <summary>
        /// Save the chart's data in a comma separated (CSV) file. The user is 
        /// prompted for the file name.
        /// </summary>
        /*****************************************************************************/
        public bool FileSaveData()
        {
            // Open the Save As dialog to get the file name.
            return aaUtilities.SaveDataView(aaTrendData.WideDataView(this), Options.TimeZone);
        }

        /*****************************************************************************/
        /// <summary>
        /// Save the chart's data in a comma separated (CSV) file of the given name.
        /// </summary>
        /*****************************************************************************/
        public bool FileSaveData(string fileName)
        {
            // Builds the wide data view of this chart and writes it as CSV under the given name,
            // with timestamps handled through the option time zone.
            return aaUtilities.SaveDataView(aaTrendData.WideDataView(this), Options.TimeZone, fileName);
        }

        /// <summary>
        /// True whenever m_offsetFromNowMS is nonzero. ComputeOffsetFromNow can only make it
        /// nonzero in live mode with the Update-to-Current button Inactive.
        /// </summary>
        public bool InReplayMode
        {
            // for the moment, we use the simple criterion for this mode but there may be others
            // that will be diffucult to detect, like we are in live mode but gave server
            // a start and end time in the past in the same time (unlikely)
            get
            {
                return 0 != m_offsetFromNowMS;
            }
        }

        // this is explicitly exposed to the internal clients
        public void PlaybackSpeedChanged()
        {
            // Re-announces the replay state so that a playback speed change is reflected in the
            // display.
            AnnunciateReplayMode();
        }

        /// <summary>
        /// Worked example: in live mode with the button Inactive, an EndTime five minutes behind
        /// LatestUTCNow gives -300000 ms. An EndTime ahead of now is clamped to 0 by Math.Min. In
        /// all other cases the offset is reset to 0.
        /// </summary>
        private void ComputeOffsetFromNow(bool bLiveMode)
        {
            // In live mode where the update to current button is enabled, there is no offset.
            // Either these is no goTime set or the system time catches up on each refresh and
            // there will be no offset.
            // For addtional live mode time ranges there's no offset.
            m_offsetFromNowMS = 0;
            if (bLiveMode && UpdateToCurrentTimeButtonState == (int)ButtonStyleWithModes.Inactive)
            {
                m_offsetFromNowMS = Math.Min(0, EndTime.Subtract(LatestUTCNow()).TotalMilliseconds);
            }
        }

        /// <summary>
        /// The list is always cleared, but annotations are fetched for StartTime to EndTime only
        /// when retrieval is enabled and the chart has at least one item. Errors are logged and not
        /// rethrown, so callers carry on.
        /// </summary>
        public void RefreshAnnotations()
        {
            try
            {
                AnnotationsList.Reset();
                if (RetrieveAnnotations && Items.Length > 0)
                {
                    AnnotationsList.RetrieveAnnotations(StartTime, EndTime);
                }
                InvalidateDisplay = true;
            }
            catch (Exception e)
            {
                Logger.LogError("Trouble with RefreshAnnotations: " + e.ToString());
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so the value is set only at run time. DoNotRefresh
        /// makes TriggerRefresh and both RefreshData paths return without fetching data.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public aaTrendRefreshMode AutoRefreshMode
        {
            get
            {
                return m_autoRefreshMode;
            }
            set
            {
                m_autoRefreshMode = value;
            }
        }

        /// <summary>
        /// Items whose TrendType is Auto recompute their internal type first. Only items whose type
        /// actually changed are redrawn and reported, which avoids redundant display events.
        /// </summary>
        public void TriggerRefresh()
        {
            // Convert the Internal TrendType
            foreach (aaTrendItem item in SortIndependentItems)
            {
                if (item.TrendType == aaTrendType.Auto)
                {
                    aaTrendType internalTrendType = item.InternalTrendType;
                    item.SetInternalTrendTypeForAuto();
                    aaTrendType modifiedInternalTrendType = item.InternalTrendType;
                    if (internalTrendType != modifiedInternalTrendType)
                    {
                        SetTrendType(item);
                        FireTrendItemDisplayChanged(item);
                    }
                }
            }
            if (AutoRefreshMode != aaTrendRefreshMode.DoNotRefresh)
            {
                // In live mode every retrieval item is flagged to refresh its live start and
                // cycle, except items whose retrieval mode is Auto.
                if (LiveMode)
                {
                    foreach (aaTrendItem item in ItemsForDataRetrieval)
                    {
                        if (item.ItemRetrievalMode == aaRetrievalMode.Auto)
                        {
                            item.ItemMustRefreshLiveStartAndCycle = false;
                            continue;
                        }

                        item.ItemMustRefreshLiveStartAndCycle = true;
                    }

                    // Outside RT mode the interval counter is set to the full-chart threshold. The
                    // live-mode cycle can then reach the point where it refreshes the entire
                    // chart.
                    if (!m_RTTrendControlMode)
                    {
                        m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
                    }
                }
                // The chart is marked Dirty after the refresh, so it counts as modified for
                // saving.
                RefreshData();
                Dirty = true;
            }
        }

        /// <summary>
        /// Default refresh: update the time range and auto-connect servers, without firing
        /// RefreshDataEvent.
        /// </summary>
        public bool RefreshData()
        {
            return RefreshData(true, true, false);
        }

        /// <summary>
        /// Calls LogonObeyingAutoConnect for each item whose tag has a server implementing
        /// IServerInterface. A server shared by several items is called once per item, because
        /// unlike RefreshServerTimes there is no de-duplication.
        /// </summary>
        void AutoConnectToServers()
        {
            foreach (var item in SortIndependentItems)
            {
                if (item.Tag != null && item.Tag.Server != null)
                {
                    var serverInterface = item.Tag.Server as IServerInterface;
                    if (serverInterface != null)
                        serverInterface.LogonObeyingAutoConnect();
                }
            }
        }

        /// <summary>
        /// RefreshData
        /// </summary>
        /// <param name="bUpdateTrendTime">If true, the time range for the 
        /// trend will be updated based on the current time</param>
        /// <param name="bAutoConnect">If true, each server (if any) associated
        /// with the item's tags will be checked to see if a connection is
        /// required based on AutoConnect property of the server.
        /// </param>
        /// <param name="bFireEvent">If true, trend event RefreshDataEvent is fired</param>
        /// <returns>true if success</returns>
        bool RefreshData(bool bUpdateTrendTime, bool bAutoConnect, bool bFireEvent)
        {
            // The mode flag chooses the path. Only the RTT path can fire RefreshDataEvent, so
            // bFireEvent has no effect in the AF path.
            if (!m_RTTrendControlMode)
                return RefreshDataForAF(bUpdateTrendTime, bAutoConnect);
            else
                return RefreshDataForRTT(bUpdateTrendTime, bAutoConnect, bFireEvent);
        }

        bool RefreshDataForRTT(bool bUpdateTrendTime, bool bAutoConnect, bool bFireEvent)
        {
            // The wait cursor is shown for the whole refresh. The finally block restores the saved
            // cursor even on the early DoNotRefresh return and on an exception.
            Cursor save = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (AutoRefreshMode == aaTrendRefreshMode.DoNotRefresh)
                {
                    return true;
                }

                if (bAutoConnect)
                {
                    AutoConnectToServers();
                }

                if (!m_RTTrendControlMode)
                {
                    AnnunciateReplayMode();
                    RefreshServerTimes();
                }
                // bFireEvent controls both clearing the existing item data and raising
                // RefreshDataEvent. Event handlers therefore start from empty items.
                if (bFireEvent)
                {
                    ResetData();
                }

                // If requested, update the time range for the trend chart
                if (bUpdateTrendTime)
                {
                    UpdateTrendTime();
                }
                // Time axis labels are rebuilt on every pass, even when the time range was not
                // updated.
                SetTimeAxisLabels();

                // Fire an event that can be hooked up to retrieve data, etc.
                if (bFireEvent)
                {
                    // The wait cursor is set again just before the event, so handlers run under
                    // it.
                    Cursor.Current = Cursors.WaitCursor;
                    FireRefreshDataEvent();
                }
    
            }
            catch (Exception ex)
            {
                // Failures are logged at Info level and reported as false. The finally block still
                // runs.
                Logger.LogInfo(string.Format("Exception in RefreshData :  {0}", ex.Message));
                return false;
            }
            finally 
            {
                // Re-arms the freeze timer after every attempt, successful or not, while freeze
                // mode is on.
                if (FreezeModeOn)
                {
                    m_FreezeModeTimer.Enabled = true; 
                }
                Cursor.Current = save;
            }
            return true;
        }

        bool RefreshDataForAF(bool bUpdateTrendTime, bool bAutoConnect)
        {
            if (AutoRefreshMode == aaTrendRefreshMode.DoNotRefresh)
            {
                return true;
            }

            // A refresh requested during an update cycle is deferred instead of run. The flags are
            // OR-merged, so any deferred request that asked for a time update or auto-connect
            // keeps it. The watchdog timer is started only if it is not already running.
            if (InUpdateCycle)
            {
                UpdateTrendTimeOnRefresh |= bUpdateTrendTime;
                AutoConnectOnRefresh |= bAutoConnect;
                if (m_RefreshWatchDogTimer.Enabled == false)
                {
                    m_RefreshWatchDogTimer.Start();
                }
                return true;
            }

            // If we're in live mode then we'll reprime the live mode
            // timer when we leave.
            m_liveModeTimer.Enabled = false;
            UpdatingTrendFromRefresh = true;
            Cursor save = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Auto-connect runs before the try block, so exceptions raised here are not handled by
            // the catch below.
            if (bAutoConnect)
            {
                AutoConnectToServers();
            }

            try
            {
                // Order: clear the item data, snapshot the server clocks, then move the time
                // range, which can depend on those server times, and finally redraw through
                // UpdateTrend.
                ResetData();
                RefreshServerTimes();

                // If requested, update the time range for the trend chart
                if (bUpdateTrendTime)
                {
                    UpdateTrendTime();
                }
                return UpdateTrend(true);
            }
            catch (Exception e)
            {
                Logger.LogWarning("Unable to perform update trend: " + e.ToString());
                // On failure the refresh-in-progress flag is cleared here before false is
                // returned.
                UpdatingTrendFromRefresh = false;
                return false;
            }
            finally 
            {
                m_liveModeTimer.Enabled = LiveMode;
                // Outside live mode there is no offset from now, so replay mode ends.
                // AnnunciateReplayMode then shows the resulting state.
                if (false == LiveMode)
                {
                    m_offsetFromNowMS = 0;
                }
                AnnunciateReplayMode();
                Cursor.Current = save;
            }
        }

        /// <summary>
        /// In RT mode only items whose PenData.HistTag differs from String.Empty are reset, and the
        /// data of the other items is kept. Annotations are cleared in both modes.
        /// </summary>
        public void ResetData()
        {
            if (!m_RTTrendControlMode)
            {
                foreach (aaTrendItem item in Items)
                {
                    item.ResetData();
                }
            }
            else
            {
                foreach (aaTrendItem item in Items)
                {
                    if (item.PenData.HistTag != string.Empty)
                    {
                        item.ResetData();
                    }
                }
            }

            AnnotationsList.Reset();
        }

        /// <summary>
        /// Delegates ResetPoints to every item, in contrast to ResetData, which applies the RT-mode
        /// filter.
        /// </summary>
        public void ResetPoints()
        {
            foreach (aaTrendItem item in Items)
            {
                item.ResetPoints();
            }
        }

        /// <summary>
        /// Takes one clock reading into m_simServerTime and records whether simulation time is
        /// active. Both are then exposed through IsSimulationTime and SimulatedServerTime until the
        /// next call.
        /// </summary>
        void RefreshServerTimes()
        {
            // Get current time for all servers queried.
            // We'll use the current time to set the end point of
            // the x-axis range.
            m_simServerTime = aaClock.UtcNow;

            m_bSimulationTime = ElleLix.HistClient.UI.Simulation.aaSimulationAccess.IsSimTime;

            // The hashtable is used as a set: servers are stored as keys, so a server shared by
            // several items is refreshed once. The stored value is never read.
            Hashtable serverHash = new Hashtable();
            foreach (aaTrendItem item in Items)
            {
                if (item.Tag != null && item.Tag.Server != null)
                {
                    serverHash[item.Tag.Server] = Items;
                }
            }
            foreach (IServerBase server in serverHash.Keys)
            {
                aaServer realServer = server as aaServer;
                // In simulation time an aaServer receives the simulated clock. Servers of any
                // other type, or any server outside simulation time, query their own time instead.
                if (IsSimulationTime && realServer != null)
                {
                    // Initialize our clock using simulated time
                    realServer.UpdateSimServerTime(m_simServerTime);
                }
                else if (server != null)
                {
                    server.RefreshServerTime();
                }
            }
        }

        public void EditProperties()
        {
            // Opens the properties dialog modally for this chart. The using block disposes the
            // dialog after it closes.
            using (aaPropertiesForm dlg = new aaPropertiesForm ())
            {
               dlg.Trend = this;
               dlg.ShowDialog (this);
            }
        }

        public void EditOptions()
        {
            // The current server is copied only when one exists. Otherwise OptionsInternal keeps
            // whatever server it already had.
            if (CurrentServer != null)
            {
                OptionsInternal.CurrentServer = CurrentServer;
            }
            OptionsInternal.Edit(this);
        }

        public void ShowLicenseStatus()
        {
            if (m_trendAction != null)
            {
                m_trendAction.ShowLicenseDetails();
            }
        }

        /// <summary>
        /// True exactly when m_trendAction is set, the same condition under which ShowLicenseStatus
        /// does anything.
        /// </summary>
        public bool CanShowLicenseStatus()
        {
            bool result = false;
            if (m_trendAction != null)
                {
                return true;
                }
            return result;
        }

        /// <summary>
        /// Pushes the edited time zone to the picker before refreshing. It repeats the Auto
        /// trend-type re-evaluation of TriggerRefresh, but over Items rather than
        /// SortIndependentItems.
        /// </summary>
        public void OnOptionsEdited(object sender, EventArgs args)
        {
            TimeRangePicker.TimeZone = Options.TimeZone;
            // Convert the Internal TrendType
            foreach (aaTrendItem item in Items)
            {
                if (item.TrendType == aaTrendType.Auto)
                {
                    aaTrendType internalTrendType = item.InternalTrendType;
                    item.SetInternalTrendTypeForAuto();
                    aaTrendType modifiedInternalTrendType = item.InternalTrendType;
                    if (internalTrendType != modifiedInternalTrendType)
                    {
                        SetTrendType(item);
                        FireTrendItemDisplayChanged(item);
                    }
                }
            }
            RefreshData();
        }

        /// <summary>
        /// Returns a shallow copy, so callers can reorder or replace entries without affecting the
        /// shared static array.
        /// </summary>
        internal static object[] GetGradientTypes()
        {
            return (object[]) s_trendGradients.Clone();
        }

        /// <summary>
        /// The file name is cleared even if Initialize fails.
        /// </summary>
        public bool FileNew()
        {
            bool success = Initialize();
            m_filename = "";
            return success;
        }

        /// <summary>
        /// Open a Trend file.
        /// </summary>
        /// <param name="fileName">Path to the file</param>
        /// <param name="duration">defaults to not initialized.  optional parameter to define the Runtime Duration</param>
        /// <returns>True if the file was read with success</returns>
        public bool FileOpen(string fileName, [Optional] aaTimeRangeEnumeration duration)
        {
            // When duration is omitted it takes the enum's zero value. The range override below
            // runs only when duration differs from None.
            string error;
            bool success = Restore(fileName, out error);
            
            if (success)
            {
                try
                {
                    // Uri accepts only absolute paths or URIs. A relative path throws here, and
                    // the catch reports failure after Restore has already applied the file.
                    Uri fileFullPath = new Uri(fileName);
                    if (fileFullPath.IsFile)
                    {
                        // File name and Dirty are updated only for file URIs. m_bHasBeenSaved is
                        // set for any successfully opened URI.
                        m_filename = fileName;
                        if (duration != aaTimeRangeEnumeration.None)
                        {
                            // A caller-supplied duration replaces the saved one, keeping the
                            // restored start and end, and then items and annotations are reloaded
                            // for the new range.
                            TimeRangePicker.SetStartAndEndTimes(StartTime, EndTime, duration);
                            UpdateTrendItems();
                            RefreshAnnotations();
                        }

                        Dirty = false;
                    }
                    m_bHasBeenSaved = true;
                }
                catch (Exception ex)
                {
                    ShowErrorMessage(ex.Message);
                    success = false;
                }
            }
            else
            {
                ShowErrorMessage(error);
            }

            return success;
        }

        /// <summary>
        /// Path of the per-user default trend, named "Default.aaTrend" under the application data
        /// folder for TrendObjectName.
        /// </summary>
        private static string GetDefaultTrendFilePath()
        {
            return aaXmlTools.ApplicationDataPath(TrendObjectName, "Default.aaTrend");
        }

        /*****************************************************************************/
        /// <summary>
        /// default open file
        /// </summary>
        /*****************************************************************************/
        public bool FileOpenDefault()
        {
            // Does nothing in the designer. A missing default file returns false without an error
            // message. m_defaultFileMode is true only while Restore runs, and finally clears it on
            // every exit.
            if (this.DesignMode)
            {
                return false;
            }

            string error;
            string defaulttrendPath = GetDefaultTrendFilePath();
            try
            {
                m_defaultFileMode = true;
                if (!File.Exists(defaulttrendPath))
                    return false;
                bool result = Restore(defaulttrendPath, out error);
                if (!result)
                    ShowErrorMessage(error);
                return result;
            }
            finally
            {
                m_defaultFileMode = false;
            }
        }

        /*****************************************************************************/
        /// <summary>
        /// defaut save file
        /// </summary>
        /*****************************************************************************/
        public bool FileSaveDefault()
        {
            // Writes the default trend only when none exists, so an existing default file is never
            // overwritten and the method returns false in that case.
            string error;
            string defaulttrendPath = GetDefaultTrendFilePath();
            if (File.Exists(defaulttrendPath))               
                return false;             
            bool result = Save(defaulttrendPath, out error);
            if (!result)
                ShowErrorMessage(error);
            return result;
        }

        /// <summary>
        /// Open a Trend file.
        /// </summary>
        /// <returns>True if the file was read with success</returns>
        public bool FileOpen()
        {
            // Passing None keeps the time range stored in the chosen file.
            string savedFileName = null;

            string[] savedFileDependentList;
            DialogResult result = aaSandBox.ChooseOpenFileName(FileFilter,
                                                               1,
                                                               false,
                                                               ref savedFileName,
                                                               out savedFileDependentList);
            return (result == DialogResult.OK) && FileOpen(savedFileName, aaTimeRangeEnumeration.None);
        }

        /// <summary>
        /// Saves and adopts the file name as the chart's current file, clearing Dirty.
        /// </summary>
        public bool FileSave(string fileName)
        {
            return FileSave(fileName, true);
        }

        /// <summary>
        /// With modifyDirty false, a successful save writes a copy and keeps the current file name
        /// and Dirty state. m_bHasBeenSaved is set in both cases. On failure the error is shown and
        /// false is returned.
        /// </summary>
        public bool FileSave(string fileName, bool modifyDirty)
        {
            string error;
            bool success = Save(fileName, out error);
            if (success)
            {
                m_bHasBeenSaved = true;
                //after file successfully saved, update the file name and dirty status.
                if (modifyDirty)
                {
                    m_filename = fileName;
                    Dirty = false;
                    return success;
                }
            }
            else
            {
                ShowErrorMessage(error);
            }
            return success;
        }

        /// <summary>
        /// The dialog starts at the current FileName. Cancel returns false, and exceptions are
        /// shown and turn into false.
        /// </summary>
        public bool FileSave()
        {
            try
            {
                string initialFileName = FileName;
                DialogResult result = aaSandBox.ChooseSaveFileName(FileFilter, 1, null, ref initialFileName);

                if (result == DialogResult.OK)
                {
                    return FileSave(initialFileName);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Shifts the window back by PanPercentage of its span.
        /// </summary>
        public bool PanLeft()
        {
            return Pan(-1);
        }

        /// <summary>
        /// Shifts the window forward by PanPercentage of its span.
        /// </summary>
        public bool PanRight()
        {
            return Pan(1);
        }

        bool Pan(int direction)
        {
            // reference time is based on  EndTime, not StartTime or EndTime_LiveMode.
            DateTime start, end = EndTime;
            // Ticks are divided by 100 before multiplying, so integer division truncates first.
            // Example: a 1-hour span with PanPercentage 25 and direction -1 moves the end back 15
            // minutes, and the new range is the hour ending there.
            start = end.AddTicks(TimeSpan.Ticks / 100 * PanPercentage * direction);
            // The picker update is bracketed by UndoConsolidationStart and UndoConsolidationEnd,
            // and the flag returned by the start call is handed back to the end call.
            bool undoConsolidationStart = UndoConsolidationStart();
            bool retval = TimeRangePicker.SetStartAndEndTimesUTC(start.Subtract(TimeSpan), start, aaTimeRangeEnumeration.None);
            UndoConsolidationEnd(undoConsolidationStart);

            return retval;
        }
	
        public bool ZoomIn()
        {
            DateTime startTime, endTime;
            // With cursors shown, the new range is the span between the two cursor times, seeded
            // with the current start and end and put in order. This allows the cursors to be
            // placed in either order.
            if (ShowTimeAxisCursors)
            {
                startTime = StartTime;
                DateTimeAtCursor(TimeAxisCursor1, ref startTime);
                endTime = EndTime;
                DateTimeAtCursor(TimeAxisCursor2, ref endTime);
                OrderDateTimes(ref startTime, ref endTime);
            }
            else
            {
                // Each side is trimmed by span/200 × percentage, so the window shrinks by
                // percentage% overall. Example: 1 hour with 50 trims 15 minutes from each end,
                // leaving 30 minutes. Floor keeps the trim to whole milliseconds.
                double totalMilliseconds = Math.Floor((TimeSpan.TotalMilliseconds / 200) * TimeAxisZoomOutPercentage);
                startTime = StartTime.AddMilliseconds(totalMilliseconds);
                endTime = EndTime.AddMilliseconds(-totalMilliseconds);
            }

            return TimeRangePicker.SetStartAndEndTimesUTC(startTime, endTime, aaTimeRangeEnumeration.None);
        }

        public bool ZoomOut()
        {
            // (TimeSpan.TotalMilliseconds / 200) is how the spacing is computed between displayed time values minus a small epsilon which
            // tweaks the ToString() to display what we want at the limit of dropping the second field.
            double zoomOutMS = Math.Ceiling ((TimeSpan.TotalMilliseconds / 200) * TimeAxisZoomOutPercentage);
            // Each side grows by the same amount that ZoomIn trims. For example, 1 hour with 50
            // becomes 1.5 hours. Ceiling rounds the amount up to whole milliseconds.
            DateTime endTime   = EndTime.AddMilliseconds   ( zoomOutMS);
            DateTime startTime = StartTime.AddMilliseconds (-zoomOutMS);

            // Keep the start time before the end time.
            while (startTime >= endTime) {
                startTime = startTime.AddMilliseconds (-10.0 / 3.0);
            }

            return TimeRangePicker.SetStartAndEndTimesUTC (startTime, endTime, aaTimeRangeEnumeration.None);
        }

        /// <summary>
        /// Wraps from the last item to the first. With three items, index 2 becomes 0, and an index
        /// of -1 becomes 0. With fewer than two items nothing changes and false is returned.
        /// </summary>
        public bool MoveNextTag()
        {
            if (Items.Length == 0 || Items.Length == 1)
            {
                return false;
            }

            SelectedIndex = (SelectedIndex + 1) % Items.Length;
            return true;
        }

        /// <summary>
        /// Does not wrap: it returns false at index 0 or with no selection, and otherwise moves
        /// back one position.
        /// </summary>
        public bool MovePreviousTag()
        {
            if (Items.Length == 0 || SelectedIndex <= 0)
            {
                return false;
            }

            SelectedIndex = (SelectedIndex - 1) % Items.Length;
            return true;
        }

        /// <summary>
        /// Get/Set the Visibility status of the current selected trend item 
        /// </summary>
        public bool CurrentTagVisible
        {
            // False when nothing is selected.
            get
            {
                return SelectedItem != null ? SelectedItem.Visible : false;
            }
            // Without a selection the assignment does nothing. Otherwise the chart, tag list,
            // annotations and time-axis title are all refreshed, because each depends on which
            // items are visible.
            set
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Visible = value;
                    SetTrendItemVisible(SelectedItem);
                    trendItemsList.UpdateItems();
                    // redraw annotations
                    RefreshAnnotations();
                    // Update the time axis title
                    SetTimeAxisTitle();
                }
            }
        }

        /// <summary>
        /// Delete the selected trend item 
        /// </summary>
        public bool DeleteCurrentTag()
        {
            // Always reports success, whatever RemoveSelected does.
            RemoveSelected();
            return true;
        }

        /// <summary>
        /// Stored by the tag list control, so reading or setting it acts on the list selection
        /// directly.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return trendItemsList.SelectedIndex;
            }
            set
            {
                trendItemsList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get the chart Start and End times
        /// </summary>
        /// <param name="start">Start time</param>
        /// <param name="endTime">End time</param>
        /// <returns>The time range duration</returns>
        public aaTimeRangeEnumeration GetTrendTimeSpan(out DateTime start, out DateTime endTime)
        {
            // Returns the end converted from UTC to the option time zone. The start is derived as
            // that end minus TimeSpan, not read from StartTime.
            endTime = Options.TimeZone.FromUtc(EndTime);
            start = endTime - TimeSpan;
            return Duration;
        }

        /// <summary>
        /// Set the Start time, End time and duration 
        /// </summary>
        /// <param name="start">The new start time</param>
        /// <param name="endTime">The new end time</param>
        /// <param name="duration">The new duration</param>
        /// <returns>True on success</returns>
        public bool SetTrendTimeSpan(DateTime start, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            // Uses SetStartAndEndTimes, the non-UTC setter, whereas pan and zoom pass UTC times to
            // SetStartAndEndTimesUTC.
            return TimeRangePicker.SetStartAndEndTimes(start, endTime, duration);
        }

        /// <summary>
        /// IsSimulationTime
        /// Indicates whether we are in simulation mode or historization.
        /// </summary>
        public bool IsSimulationTime
        {
            // Snapshot taken by RefreshServerTimes. It changes only on the next refresh.
            get
            {
                return m_bSimulationTime;
            }
        }

        /// <summary>
        /// SimulatedServerTime
        /// Contains the current time from the simulation time server.
        /// </summary>
        public DateTime SimulatedServerTime
        {
            // The clock reading taken by RefreshServerTimes, which it also passes to
            // simulation-mode aaServer instances.
            get
            {
                return m_simServerTime;
            }
        }

        /// <summary>
        /// Set the original scales of only the selected Tags
        /// </summary>
        public bool SetOriginalScale()
        {
            // Restores the original range of the selected items only.
            return SetOriginalScale(SelectedItems);
        }

        /// <summary>
        /// Set the original scales of all Tags
        /// </summary>
        public bool SetOriginalScaleAll()
        {
            // Restores the original range of every item.
            return SetOriginalScale(Items);
        }

        /// <summary>
        /// avoidTrendItemUiUpdate is raised for the loop so each item's change does not trigger its
        /// own UI update. Auto-precision items recompute decimal places from the restored bottom
        /// and top. The value axis is redrawn only if at least one item was processed, but
        /// RefreshData always runs, and an empty array returns false.
        /// </summary>
        bool SetOriginalScale(ITrendItemImpl[] trendItems)
        {
            // Make sure TrendItems don't interfere with each
            // other's scale manipulations.
            avoidTrendItemUiUpdate = true;
            bool scaled = false;
            foreach (aaTrendItem item in trendItems)
            {
                item.SetOriginalRange();
                if (item.AutoPrecision)
                    item.DecimalPlaces = (int)GetAutoPrecisionValue(item.BottomY, item.TopY);
                ScaleItem(item);
                scaled = true;
            }
            avoidTrendItemUiUpdate = false;
            if (scaled)
            {
                // General update.
                RefreshChartForValueAxis();
            }
            RefreshData();
            return scaled;
        }

        /// <summary>
        /// In XY scatter mode other items can use this item as their X axis. Each such independent
        /// item is rescaled too, found by reference comparison through object casts, which rule out
        /// any overloaded equality.
        /// </summary>
        internal void ScaleItem(ITrendItemImpl item)
        {
            aaTrendItem trendItem = item as aaTrendItem;
            trendItem.ScaleValues();
            if (IsXYScatterPlotChartType)
            {
                //When scaling the Y Axis values of an Independent trend we
                //are making the trend into more of an xy trend by changing
                //the Y valueas and not the X value.
                //When scaling a trendtype that is already independent we need
                //to redraw the pen.  So the code below finds any trends that
                //are Independent and have a XAxisTrendItem reference and redraws the pen.
                foreach (aaTrendItem XYTrend in SortIndependentItems)
                {
                    if ((object)trendItem == (object)XYTrend.XAxisTrendItem)
                    {
                        XYTrend.ScaleValues();
                    }
                }
            }

        }
        /// <summary>
        /// Increase the scale size of all selected Tags
        /// </summary>
        public bool ScaleUpTag()
        {
            // Scale factor 0.5 for the selected items.
            return ScaleAndMoveTagsUpDown(SelectedItems, 0.5, 8.0);
        }

        /// <summary>
        /// Increase the scale size of all Tags
        /// </summary>
        public bool ScaleUpAllTags()
        {
            // Scale factor 0.5 for every item.
            return ScaleAndMoveTagsUpDown(Items, 0.5, 8.0);
        }

        /// <summary>
        /// Decrease the scale size of all selected Tags
        /// </summary>
        public bool ScaleDownTag()
        {
            // Scale factor 2.0 for the selected items.
            return ScaleAndMoveTagsUpDown(SelectedItems, 2.0, 6.0);
        }

        /// <summary>
        /// Decrease the scale size of all Tags
        /// </summary>
        public bool ScaleDownAllTags()
        {
            // Scale factor 2.0 for every item.
            return ScaleAndMoveTagsUpDown(Items, 2.0, 6.0);
        }

        /// <summary>
        /// Move Up All selected Tag scales
        /// </summary>
        public bool ScaleMoveUpTag()
        {
            // Scale factor 1.0 with an offset of -0.05 for the selected items.
            return ScaleAndMoveTagsUpDown(SelectedItems, 1.0, -0.05);
        }

        /// <summary>
        /// Move Up All Tag scales 
        /// </summary>
        public bool ScaleMoveUpAllTags()
        {
            // Scale factor 1.0 with an offset of -0.05 for every item.
            return ScaleAndMoveTagsUpDown(Items, 1.0, -0.05);
        }

        /// <summary>
        /// Move Down All selected Tag scales
        /// </summary>
        public bool ScaleMoveDownTag()
        {
            // Scale factor 1.0 with the offset taken from m_scaleMoveByPercentage, for the
            // selected items.
            return ScaleAndMoveTagsUpDown(SelectedItems, 1.0, m_scaleMoveByPercentage);
        }

        /// <summary>
        /// Move Down All Tag scales
        /// </summary>
        public bool ScaleMoveDownAllTags()
        {
            // Scale factor 1.0 with the offset taken from m_scaleMoveByPercentage, for every item.
            return ScaleAndMoveTagsUpDown(Items, 1.0, m_scaleMoveByPercentage);
        }

        /// <summary>
        /// Scale all Tags to the range entered in a dialog
        /// </summary>
        public bool ScaleAllTagsDlg()
        {
            // Needs at least one item and a selection. The dialog starts with the first selected
            // item's range, and on OK that range is applied to all items, not only the selected
            // ones. Cancel and the empty cases return false.
            if (Items.Length == 0)
            {
                return false;
            }
            
            using (aaTrendItemScaleDialog dlg = new aaTrendItemScaleDialog())
            {        
                if (SelectedItems.Length != 0)
                {
                    ITrendItemImpl item = SelectedItems[0];
                    dlg.TopValue = item.TopY;
                    dlg.BottomValue = item.BottomY;
                
                    if (DialogResult.OK == dlg.ShowDialog(this))  
                    {
                        return ScaleTags(Items, dlg.BottomValue, dlg.TopValue);
                    }
                        
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Same update pattern as SetOriginalScale. UI updates of individual items are suppressed
        /// during the loop, the value axis is redrawn only when at least one item changed, and
        /// RefreshData always runs. The result is false for an empty array.
        /// </summary>
        bool ScaleAndMoveTagsUpDown(ITrendItemImpl[] trendItems, double scaleFactor, double offsetFactor)
        {
            // Make sure TrendItems don't interfere with each
            // other's scale manipulations.
            avoidTrendItemUiUpdate = true;
            bool modified = false;
            foreach (aaTrendItem item in trendItems)
            {
                ScaleAndMoveTagUpDown(item, scaleFactor, offsetFactor);
                modified = true;
            }
            avoidTrendItemUiUpdate = false;
            if (modified)
            {
                // General update.
                RefreshChartForValueAxis();
            }
            RefreshData();
            return modified;
        }
    }
}
