/*
 * Reads saved trend settings out of XML child elements into chart properties, restores the time
 * range, saves chart images and data exports, opens and saves trend files (including a default
 * file in the application data folder), and drives data refresh, pan, zoom and tag stepping. Each
 * Select*Element reader looks up one named child element and, only when it exists, overwrites
 * properties, passing each property's current value as the fallback so missing attributes keep
 * their setting. The public RefreshData goes through a private overload that picks a path on
 * m_RTTrendControlMode. The AF path defers itself while an update cycle is running, and otherwise
 * stops the live timer, resets data, refreshes server clocks and calls UpdateTrend. File opening
 * sets m_bOpenFile before Restore runs. Pan and zoom hand new start and end times to
 * TimeRangePicker with a Custom duration.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Xml;
using Dundas.Charting.WinControl;
using aaNativeWindowsApiMethods;

using ElleLix.Diagnostics;

using Util            = ElleLix.HistClient.Util;
using Database        = ElleLix.HistClient.Database;
using UI              = ElleLix.HistClient.UI;
using UICommon        = ElleLix.HistClient.UI.Common;
using TagPicker       = ElleLix.HistClient.TagPicker;
using TimeRangePicker = ElleLix.HistClient.TimeRangePicker;
using System.Linq;

namespace ElleLix.HistClient.UI
{
   public partial class aaChartControl: UserControl, Util.ISupportsEdit, Util.IUndoRedo, UI.IChartControl, IWatermarkControl
   {

      // XML element reading...
      void SelectTargetRegionsElement       (Util.aaXmlTools xml)
      {
         // "targetRegions" element...
         Util.aaXmlTools pTargetRegions = xml.SelectChildTool("targetRegions");
         // A missing element leaves every target-region setting as it was, because each read below
         // uses the current value as its fallback.
         if (pTargetRegions != null)
         {
            TargetRegionOpacity            = pTargetRegions.IntAttribute("OPACITY", TargetRegionOpacity);
            string sExcursionType          = pTargetRegions.StringAttribute("EXCURSION_TYPE");
            // Enum.Parse throws ArgumentException on a name the enum doesn't define, and the empty
            // catch then keeps the current excursion type.
            if (sExcursionType != null)
               try 
               {
                  TargetRegionExcursionType  = (aaTargetRegionExcursionType) Enum.Parse(typeof(aaTargetRegionExcursionType), sExcursionType);
               }
               catch (ArgumentException) {}
            TargetRegionExcursionColor     = pTargetRegions.ColorAttribute("XY_EXCURSION_COLOR", TargetRegionExcursionColor);
         }
      }
      /// <summary>
      /// Unlike the other readers, this one always assigns TrendFont. It gets Control.DefaultFont
      /// when the element is missing or holds a legacy "Font" attribute, and a Name/Size font
      /// otherwise.
      /// </summary>
      void SelectTrendChartFontElement (Util.aaXmlTools xml)
      {
         Font trendFont = Control.DefaultFont;
         Util.aaXmlTools xmlTrendFont = xml.SelectChildTool("TrendChartFont");

         if (xmlTrendFont != null)
         {
            trendFont = Control.DefaultFont;
            // Searching for the "Font" key indicates the presence of a legacy font definition
            string legacyFontDefinition = xmlTrendFont.StringAttribute("Font");
            // A legacy "Font" attribute is not parsed at all. The default font is kept and Dirty
            // is raised so the trend counts as changed.
            if (!string.IsNullOrEmpty(legacyFontDefinition))
            {
               Dirty = true;
            }
            else
            {
               string trendFontName     = xmlTrendFont.StringAttribute("Name");
               // Size is read as a double and falls back to the default font's size. It is
               // narrowed to float for the Font constructor, which also takes the default font's
               // style and unit.
               double trendFontSize     = xmlTrendFont.DoubleAttribute("Size", Control.DefaultFont.Size);
               trendFont = new Font (trendFontName, (float)trendFontSize, Control.DefaultFont.Style, Control.DefaultFont.Unit);
            }
         }
         TrendFont = trendFont;
      }
      void SelectPrintingElement        (Util.aaXmlTools xml)
      {
         // "printing" element...
         Util.aaXmlTools xmlPrinting = xml.SelectChildTool("printing");
         if (xmlPrinting != null)
         {
            PrintTitle                   = xmlPrinting.StringAttribute("TITLE", PrintTitle);
            PrintTitleVisible            = xmlPrinting.BoolAttribute  ("TITLE_VISIBLE", PrintTitleVisible);
            PrintTrendItemsList          = xmlPrinting.BoolAttribute  ("PRINT_TAGLIST", PrintTrendItemsList);
         }
      }
      void SelectAnnotationsElement     (Util.aaXmlTools xml)
      {
         // "annotations" element...
         Util.aaXmlTools xmlAnnotations = xml.SelectChildTool("annotations");
         if (xmlAnnotations != null)
         {
            RetrieveAnnotations          = xmlAnnotations.BoolAttribute("RETRIEVE"          , RetrieveAnnotations);
            ShowAnnotationsForAllTags    = xmlAnnotations.BoolAttribute("SHOW_FOR_ALL_TAGS" , ShowAnnotationsForAllTags);
            PublicAnnotationsVisible     = xmlAnnotations.BoolAttribute("PUBLIC_VISIBLE"    , PublicAnnotationsVisible);
            ShowAnnotationsForAllUsers   = xmlAnnotations.BoolAttribute("SHOW_FOR_ALL_USERS", ShowAnnotationsForAllUsers);
         }
      }
      void SelectLimitsElement          (Util.aaXmlTools xml)
      {
         // "limits" element...
         Util.aaXmlTools xmlLimits = xml.SelectChildTool("limits");
         if (xmlLimits != null)
         {
            // VISIBLE uses the current LimitsVisible as its fallback. The four limit objects then
            // each read their own settings from this same element under the given key.
            LimitsVisible                = xmlLimits.BoolAttribute("VISIBLE", LimitsVisible);
            HiHiLimit.SetFromXml(xmlLimits,	"hihi");
            HiLimit  .SetFromXml(xmlLimits,	"hi");
            LoLimit  .SetFromXml(xmlLimits,	"lo");
            LoLoLimit.SetFromXml(xmlLimits,	"lolo");
            // Trace colouring depends on the limits, so it is recomputed only after all four
            // limits are loaded.
            UpdateTraceColoring();
         }
      }
      void SelectHighlightElement       (Util.aaXmlTools xml)
      {
         // "highlight" element...
         Util.aaXmlTools xmlHighlight = xml.SelectChildTool("highlight");
         if (xmlHighlight != null)
         {
            HighlightCurrentTag          = xmlHighlight.BoolAttribute("ENABLED", HighlightCurrentTag);
            HighlightColor               = xmlHighlight.ColorAttribute("COLOR"  , HighlightColor);
            // The pen width is taken from the attribute named "OFFSET".
            HighlightPenWidth            = xmlHighlight.IntAttribute  ("OFFSET" , HighlightPenWidth);
         }
      }
      void SelectPlotAreaElement        (Util.aaXmlTools xml)
      {
         // "plotArea" element...
         Util.aaXmlTools xmlPlotArea = xml.SelectChildTool("plotArea");
         if (xmlPlotArea != null)
         {
            PlotColor                               = xmlPlotArea.ColorAttribute ("COLOR", PlotColor);
            PlotGradientEndColor                    = xmlPlotArea.ColorAttribute ("GRADIENT_END_COLOR", PlotGradientEndColor);
            PlotImage                               = xmlPlotArea.StringAttribute("IMAGE", PlotImage);

            string plotGradientType = xmlPlotArea.StringAttribute("GRADIENT");
            // A missing GRADIENT attribute keeps PlotGradient unchanged. A name that doesn't parse
            // is logged at trace level and also leaves it unchanged.
            if (plotGradientType != null)
            {
               try
               {
                  PlotGradient = (aaTrendGradientType)Enum.Parse(typeof(aaTrendGradientType), plotGradientType);
               }
               catch (ArgumentException)
               {
                  ElleLix.Diagnostics.Logger.LogTrace(string.Format("{0} element is not found", xmlPlotArea));
               }
            }
         }
      }

      void SelectTagListEditorElement (Util.aaXmlTools xml)
      {
         // "tagListEditor" element...
         Util.aaXmlTools tagList = xml.SelectChildTool("tagListEditor");
         // The height is applied only when both the element and trendItemsList exist, with the
         // list's current height as the fallback.
         if (tagList != null && trendItemsList != null)
         {
            trendItemsList.Height = tagList.IntAttribute("Height", trendItemsList.Height);
         }
      }
      void SelectBackgroundElement      (Util.aaXmlTools xml)
      {
         // "background" element...
         Util.aaXmlTools xmlBackground = xml.SelectChildTool("background");
         if (xmlBackground != null)
         {
            BackgroundColor              = xmlBackground.ColorAttribute ("COLOR", BackgroundColor);
            BackGradientEndColor         = xmlBackground.ColorAttribute ("GRADIENT_END_COLOR", BackGradientEndColor);
            BackImage                    = xmlBackground.StringAttribute("IMAGE", BackImage);
            string backGradientType      = xmlBackground.StringAttribute("GRADIENT");
            if (backGradientType != null)
               try 
               {
                  BackGradient = (aaTrendGradientType) Enum.Parse(typeof(aaTrendGradientType), backGradientType);
               }
               catch (ArgumentException) {}
         }
      }
      void SelectAlarmsAndEventsElement (Util.aaXmlTools xml)
      {
         // When AlarmsAndEvents block is commented out in default trend file, then
         // Options.AlarmsEventsEnabled is not set and should be default as the
         // current value (inherited from last used trend or set in the trend object properties).

         // "AlarmsAndEvents" element...
         Util.aaXmlTools alarmsAndEvents = xml.SelectChildTool("AlarmsAndEvents");
         if (alarmsAndEvents != null)
         {
            Options.AlarmsEventsEnabled = alarmsAndEvents.BoolAttribute("ENABLE", Options.AlarmsEventsEnabled);
         }
      }


      void SelectEnableLiveAutoScale    (Util.aaXmlTools  xml)
      {
         Util.aaXmlTools live = xml.SelectChildTool("EnableAutoScaling");
         // Unlike the other readers, a missing EnableAutoScaling element turns auto-scaling off
         // instead of keeping the current option.
         if (live != null)
         {
            Options.EnableAutoScaling = live.BoolAttribute("ENABLE", Options.EnableAutoScaling);
         }
         else
         {
            Options.EnableAutoScaling = false;
         }
      }

      void SelectTraceGradientElement   (Util.aaXmlTools xml)
      {
         // "traceGradient" element...
         Util.aaXmlTools xmlTraceGradient = xml.SelectChildTool("traceGradient");
         if (xmlTraceGradient != null)
         {
            string gradientType      = xmlTraceGradient.StringAttribute("TYPE");
            // An unknown TYPE name is swallowed and keeps TraceGradientType. The two percentages
            // are read as plain integers with no range check here.
            if (gradientType != null)
               try 
               {
                  TraceGradientType  = (aaTraceGradientType) Enum.Parse(typeof(aaTraceGradientType), gradientType);
               }
               catch (ArgumentException) {}
            
            TraceGradientStartingPercentage = xmlTraceGradient.IntAttribute("STARTING_PERCENTAGE", TraceGradientStartingPercentage);
            TraceGradientEndingPercentage   = xmlTraceGradient.IntAttribute("ENDING_PERCENTAGE"  , TraceGradientEndingPercentage);
         }
      }
      void SelectDataPointLabelsElement (Util.aaXmlTools xml)
      {
         // "dataPointLabels" element...
         Util.aaXmlTools xmlDataPointLabels = xml.SelectChildTool("dataPointLabels");
         if (xmlDataPointLabels != null)
         {
            string labelsType             = xmlDataPointLabels.StringAttribute("TYPE");
            if (labelsType != null)
               try 
               {
                  DataPointLabelType     = (aaDataPointLabelingType) Enum.Parse(typeof(aaDataPointLabelingType), labelsType);
               }
               catch (ArgumentException) {}

            
            // NUMBER and MARKER_SIZES are read whether or not TYPE parsed.
            NumDataPointLabels            = xmlDataPointLabels.IntAttribute("NUMBER", NumDataPointLabels);
            NumMarkerSizes                = xmlDataPointLabels.IntAttribute("MARKER_SIZES", NumMarkerSizes);
         }
      }
      void SelectTimeAxisElement        (Util.aaXmlTools xml)
      {
         // "timeAxis" element...
         Util.aaXmlTools timeAxis = xml.SelectChildTool("timeAxis");
         if (timeAxis != null)
         {
            // Every time-axis attribute falls back to the property's current value, so a partial
            // element changes only what it names.
            NumTimeAxisValues             = timeAxis.IntAttribute("VALUES"                                        , NumTimeAxisValues);
            GridVertical                  = timeAxis.BoolAttribute("SHOW_GRID"                                    , GridVertical);
            NumTimeAxisGridPerValue       = timeAxis.IntAttribute("GRID_LINES"                                    , NumTimeAxisGridPerValue);
            PanPercentage                 = timeAxis.IntAttribute("PAN"                                           , PanPercentage);
            TimeAxisZoomOutPercentage     = timeAxis.IntAttribute("ZOOM"                                          , TimeAxisZoomOutPercentage);
            ShowTimeAxisCursors           = timeAxis.BoolAttribute("SHOW_CURSOR"                                  , ShowTimeAxisCursors);
            TimeAxisLabelColor            = timeAxis.ColorAttribute("LABEL_COLOR"                                 , TimeAxisLabelColor);
            DeltaCursorColor              = timeAxis.ColorAttribute("DELTA_COLOR"                                 , DeltaCursorColor);
            // Each cursor pen is built from its own nested child element, with the existing pen
            // passed as the fallback.
            TimeAxisCursor1Pen            = aaPenProperties.CreateFromXml(timeAxis.SelectChildTool("cursorPen")   , TimeAxisCursor1Pen);
            TimeAxisCursor2Pen            = aaPenProperties.CreateFromXml(timeAxis.SelectChildTool("cursorPen2")  , TimeAxisCursor2Pen);
         }
      }
      void SelectHierarchicalNameDisplayElement(Util.aaXmlTools xml)
      {
         Util.aaXmlTools xmlHierarchicalNameDisplay = xml.SelectChildTool("HierarchicalNameDisplay");
      }
      void SelectThreeDElement          (Util.aaXmlTools xml)
      {
         // "threeD" element...
         Util.aaXmlTools xmlThreeD = xml.SelectChildTool("threeD");
         if (xmlThreeD != null)
         {
            // The 3D settings are independent integer and flag properties, each kept when its
            // attribute is absent.
            Enable3D                  = xmlThreeD.BoolAttribute("ENABLE", Enable3D);
            PointDepth3D              = xmlThreeD.IntAttribute("POINT_DEPTH", PointDepth3D);
            PointGapDepth3D           = xmlThreeD.IntAttribute("POINT_GAP_DEPTH", PointGapDepth3D);
            Rotation3D                = xmlThreeD.IntAttribute("ROTATION", Rotation3D);
            Elevation3D               = xmlThreeD.IntAttribute("ELEVATION", Elevation3D);
            Perspective3D             = xmlThreeD.IntAttribute("PERSPECTIVE", Perspective3D);
            RightAngledAxes3D         = xmlThreeD.BoolAttribute("RIGHT_ANGLE_AXES", RightAngledAxes3D);
         }
      }
      /// <summary>
      /// Returns true when the version string converts to a number of at least 1. For example "1"
      /// and "2.5" pass, while "0.9" fails. A null string converts to 0 and fails, and a
      /// non-numeric string throws, which the catch turns into false.
      /// </summary>
      static bool IsSupportedVersion(string version)
      {
         try
         {
            if (Convert.ToDouble(version) >= Convert.ToDouble("1"))
               return true;
            else
               return false;
         }
         catch { return false; }
      }

      // Reading named XML elements into trend properties...
      void ReadTimeRangePickerFromXml (Util.aaXmlTools xml)
      {
         // When DATE_MODE is missing or names no member of the enum, the mode stays Normal.
         aaDateModeEnumeration dateMode = aaDateModeEnumeration.Normal;
         string dateModeString = xml.StringAttribute("DATE_MODE");
         if (dateModeString != null)
            try 
            {
               dateMode = (aaDateModeEnumeration) Enum.Parse(typeof(aaDateModeEnumeration), dateModeString);
            }
            catch (ArgumentException) {}
         bool normalMode = (dateMode == aaDateModeEnumeration.Normal);

         // When DURATION is missing or invalid, the duration is None. It is stored on the control
         // before the picker calls below, which receive this.Duration.
         aaTimeRangeEnumeration duration = aaTimeRangeEnumeration.None;
         string durationString = xml.StringAttribute("DURATION");
         if (durationString != null)
         {
            try 
            {
               duration = (aaTimeRangeEnumeration) Enum.Parse(typeof(aaTimeRangeEnumeration), durationString);
            }
            catch (ArgumentException) {}
         }
         this.Duration = duration;
         // The picker's update-to-current-time button mirrors the control's integer button state:
         // Visible when it equals Visible, Hidden for any other value.
         if (this.UpdateToCurrentTimeButtonState == (int)aaUpdateToCurrentTimeState.Visible)
         {
            TimeRangePicker.UpdateToCurrentTimeState = aaUpdateToCurrentTimeState.Visible;
         }
         else
         {
            TimeRangePicker.UpdateToCurrentTimeState = aaUpdateToCurrentTimeState.Hidden;
         }


         // END_TIME is stored as DateTime ticks and TIME_SPAN as a time span, each falling back to
         // the current value.
         this.EndTime  = new System.DateTime(xml.LongAttribute("END_TIME", EndTime.Ticks));
         this.TimeSpan = xml.TimeSpanAttribute("TIME_SPAN", TimeSpan);
         // The start is EndTime minus TimeSpan. For example, an end of 12:00 with a one-hour span
         // gives 11:00–12:00. A Custom duration with the button visible goes through the picker's
         // custom-duration setter, and every other case uses SetStartAndEndTimesUTC.
         if (duration == aaTimeRangeEnumeration.Custom && this.UpdateToCurrentTimeButtonState == (int)aaUpdateToCurrentTimeState.Visible)
         {
            TimeRangePicker.SetStartAndEndTimeUTCForCustomDuration(EndTime.Subtract(TimeSpan), EndTime, this.Duration);
         }
         else
         {
            TimeRangePicker.SetStartAndEndTimesUTC
               (  EndTime.Subtract(TimeSpan), 
                  EndTime, 
                  this.Duration
               );
         }

         // In a non-Normal date mode, the relative mode is applied only when
         // RELATIVE_DATE_MODE_REFERENCE_TIME yields a positive tick count. The local starts at 0,
         // so anything else skips it.
         if (!normalMode)
         {
            long referenceTimeTicks = 0;
            xml.LongAttribute("RELATIVE_DATE_MODE_REFERENCE_TIME", ref referenceTimeTicks);
            if (referenceTimeTicks > 0)
               TimeRangePicker.SetRelativeDateMode(new System.DateTime(referenceTimeTicks), duration, true);
         }
         // DateMode is assigned last, after the picker already holds the restored times.
         this.DateMode = dateMode;
      }      


      // ISupportsSaveAs methods...
      #region SaveAsSupport

      public bool FileSaveImage()
      {
         string fileName = null;
         // Filter index 1 preselects the first entry of the localized image filter. Saving happens
         // only when the dialog returns OK.
         DialogResult result = Util.aaSandBox.ChooseSaveFileName(s_localizer.GetString("aaTrend_saveImageFilter"), 1, null, ref fileName);
         return ((DialogResult.OK == result) && this.FileSaveImage(fileName));
      }
      public bool FileSaveImage(string fileName)
      {
         try
         {
            // A null name throws inside the try. Like any save failure, it is shown as an error
            // message and the method returns false.
            if (fileName == null) throw new ArgumentNullException("fileName");
            ChartImageFormat imageFormat = ChartImageFormat.Jpeg;

            // Keys are upper-case extensions including the dot, because the file's extension is
            // upper-cased before lookup.
            Hashtable extensions = new Hashtable
            {
               { ".JPG" , ChartImageFormat.Jpeg },
               { ".JPEG", ChartImageFormat.Jpeg },
               { ".SVG"   , ChartImageFormat.Svg  },
               { ".BMP" , ChartImageFormat.Bmp  },
               { ".GIF" , ChartImageFormat.Gif  },
               { ".PNG" , ChartImageFormat.Png  }
            };

            // Worked cases: "trend" has no dot and becomes "trend.JPG" as Jpeg. "trend.png" looks
            // up ".PNG" and saves as Png. "trend.tiff" isn't in the table and becomes
            // "trend.tiff.JPG" as Jpeg. A dot only in a folder name yields an extension containing
            // a path separator, which also misses the table and gets ".JPG" appended.
            int dotIndex = fileName.LastIndexOf('.');
            string defaultExtension = ".JPG", fileExtension = ".JPG";
            // if extension does not exists, append defaultExtension (.JPG)
            if (dotIndex == -1)
               fileName += defaultExtension;
            // retrieve the extension from the file name
            if (dotIndex >= 0)
               fileExtension = fileName.Substring(dotIndex).ToUpper();
            // if the extension doesn't relate to an handled file format, use defaultExtension
            if (!extensions.ContainsKey(fileExtension))
            {
               fileName += defaultExtension;
               fileExtension = defaultExtension;
            }
            // After the checks above, fileExtension is always a key in the table, so the cast
            // unboxes a valid format.
            imageFormat = (ChartImageFormat)extensions[fileExtension];

            chartImplementation.SaveAsImage(fileName, imageFormat);
            return true;
         }
         catch (Exception e)
         {
            this.ShowErrorMessage(e.Message);
         }
         return false;
      }
      public bool FileSaveData()
      {
         // Both overloads export the wide data view of this trend using the time zone from
         // Options. One lets the utility choose the destination, and the other writes to the given
         // file.
         return Util.aaUtilities.SaveDataView(aaTrendData.WideDataView(this), this.Options.TimeZone);
      }
      public bool FileSaveData(string fileName)
      {
         return Util.aaUtilities.SaveDataView(aaTrendData.WideDataView(this), this.Options.TimeZone, fileName);
      }

      #endregion

      /// <summary>
      /// The offset is nonzero only in live mode with the update-to-current-time button hidden.
      /// Math.Min caps it at zero: an EndTime in the future gives 0, and an EndTime 5 s behind the
      /// latest UTC now gives -5000 ms.
      /// </summary>
      void ComputeOffsetFromNow(bool bLiveMode)
      {
         // Default, no offset...
         m_offsetFromNowMS = 0.0;

         // This will be positive in replay mode...
         if (bLiveMode && (this.UpdateToCurrentTimeButtonState == (int) aaUpdateToCurrentTimeState.Hidden))
            m_offsetFromNowMS = Math.Min(0.0, this.EndTime.Subtract(LatestUTCNow()).TotalMilliseconds);
      }

      /// <summary>
      /// Trend is in Replay mode
      /// </summary>
      public bool InReplayMode
      {
         get
         {
            // Any nonzero offset, which ComputeOffsetFromNow leaves zero or negative, counts as
            // replay mode.
            return (0.0 != m_offsetFromNowMS);
         }
      }

      /// <summary>
      /// Should re-compute replay mode flag based on new time trend
      /// </summary>
      public void PlaybackSpeedChanged()
      {
         // New playback speed might require new interval...
         AnnunciateReplayMode();
      }

      public void RefreshAnnotations()
      {
         // The list is always cleared, but it is refilled for the current start and end only when
         // retrieval is enabled and at least one item exists. Any exception is logged as an error
         // and not rethrown.
         try
         {
            this.AnnotationsList.Reset();
            if (this.RetrieveAnnotations && (this.Items.Length > 0))
            {
               this.AnnotationsList.RetrieveAnnotations(this.StartTime, this.EndTime);
            }
            InvalidateDisplay = true;
         }
         catch (Exception e) { Logger.LogError("Trouble with RefreshAnnotations: " + e.ToString()); }
      }

      /// <summary>
      /// Kept out of designer serialization, so the mode is only set at run time.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public aaTrendRefreshMode AutoRefreshMode
      {
         get { return m_autoRefreshMode; }
         set { m_autoRefreshMode = value; }
      }
      public void TriggerRefresh()
      {
         // If there are any ItemMode.AutoLiveNowIfPast items, this is where they are changed
         // to only live or only historical...
         //
         foreach (aaTrendItem item in SortIndependentItems)
         {
            // Auto items re-evaluate their internal live/historical type. Only an actual change
            // re-applies the trend type and fires the display-changed event.
            if (item.TrendType == aaTrendType.Auto)
            {
               aaTrendType previousInternalTrendType = item.InternalTrendType;
               item.SetInternalTrendTypeForAuto();
               aaTrendType currentInternalTrendType = item.InternalTrendType;
               
               if (previousInternalTrendType != currentInternalTrendType)
               {
                  SetTrendType(item);
                  this.FireTrendItemDisplayChanged(item);
               }
            }
         }

         // With AutoRefreshMode None, only the Auto reconciliation above runs, with no data
         // refresh and no Dirty change.
         if (this.AutoRefreshMode != aaTrendRefreshMode.None)
         {
            if (LiveMode == true)
            {
               foreach (aaTrendItem item in this.ItemsForDataRetrieval)
               {
                  // In live mode, LimitedValue items are told not to refresh their live start and
                  // cycle, and every other retrieval mode is told to.
                  if (item.ItemRetrievalMode == ElleLix.HistClient.Database.aaRetrievalMode.LimitedValue)
                  {
                     item.ItemMustRefreshLiveStartAndCycle = false;
                  }
                  else
                  {
                     item.ItemMustRefreshLiveStartAndCycle = true;
                  }
               }
               if (m_RTTrendControlMode == false)
               {
                  // Outside real-time trend mode, the live-mode counter is loaded with
                  // LiveModeRefreshEntireChartIntervalCount.
                  m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
               }
            }
            this.RefreshData();
            // The trend is marked changed after the refresh request.
            this.Dirty = true;
         }
      }
      
      public bool RefreshData()
      {
         // The public overload always updates trend time and auto-connects, but doesn't ask for
         // the refresh event.
         return RefreshData(true,true,false);
      }

      private void AutoConnectToServers()
      {
         // Items without a tag or server are skipped. Only servers implementing IServerInterface
         // get a logon attempt, which follows their own auto-connect setting.
         foreach (aaTrendItem item in this.SortIndependentItems)
         {
            // NOTE: At some point we may want to find a more elegant way of dealing with the
            // possibility that either the Tag or its associated Server may be null...
            //
            if ((item.Tag != null) && (item.Tag.Server != null))
            {
               ElleLix.HistClient.Database.IServerInterface s = item.Tag.Server as ElleLix.HistClient.Database.IServerInterface;
               if (s != null)
               {
                  s.LogonObeyingAutoConnect();
               }
            }
         }
      }

      private bool RefreshData(bool bUpdateTrendTime, bool bAutoConnect, bool bFireEvent )
      {
         // This picks between the two refresh paths. Only the RTT path uses bFireEvent.
         if (! m_RTTrendControlMode)
         {
            return RefreshDataForAF( bUpdateTrendTime, bAutoConnect);
         }
         else
         {
            return RefreshDataForRTT( bUpdateTrendTime, bAutoConnect, bFireEvent);
         }
      }

      private bool RefreshDataForRTT(bool bUpdateTrendTime, bool bAutoConnect, bool bFireEvent)
      {
         // The previous cursor is saved so the finally block can restore it on every exit,
         // including the early return and exceptions.
         Cursor oldCursor = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;
         try
         {
            // With refresh disabled, this returns true at once, but the finally block still runs.
            if (this.AutoRefreshMode == aaTrendRefreshMode.None)
            {
               return true;
            }

             if (bAutoConnect)
             {
                 this.AutoConnectToServers();
             }

            if (m_RTTrendControlMode == false)
            {
               this.AnnunciateReplayMode();
               this.RefreshServerTimes();
            }
            // Data is cleared only when the event will be fired. The public RefreshData passes
            // false, so that path keeps existing data.
            if (bFireEvent)
            {
               this.ResetData();
            }
            if (bUpdateTrendTime)
            {
               this.UpdateTrendTime();
            }
            this.SetTimeAxisLabels();
            if (bFireEvent)
            {
               // The wait cursor is set again right before firing the refresh event.
               Cursor.Current = Cursors.WaitCursor;
               this.FireRefreshDataEvent();
            }

         }
         catch (Exception e)
         {
             // Failures are logged at info level and reported as false.
             ElleLix.Diagnostics.Logger.LogInfo(string.Format("Exception in RefreshData :  {0}", e.Message));
             return false;
         }
         finally
         {
            // With freeze mode on, the freeze timer is re-enabled after every refresh attempt,
            // whether it succeeded or not.
            if (FreezeModeOn == true)
            {
               m_FreezeModeTimer.Enabled = true;
            }
            Cursor.Current = oldCursor;
         }
         return true;
      }

      private bool RefreshDataForAF(bool bUpdateTrendTime, bool bAutoConnect)
      {
         if (this.AutoRefreshMode == aaTrendRefreshMode.None)
         {
            return true;
         }

         // While an update cycle is running, the request is folded into pending flags instead of
         // run now. The OR keeps any earlier true request, and the watchdog timer is started only
         // if it isn't already running. The method returns true without refreshing.
         if (this.InUpdateCycle)
         {
            this.UpdateTrendTimeOnRefresh |= bUpdateTrendTime;
            this.AutoConnectOnRefresh     |= bAutoConnect;
            if (!m_RefreshWatchDogTimer.Enabled)
            {
               m_RefreshWatchDogTimer.Start();
            }
            return true;
         }
         
         // The live timer is stopped for the duration of the refresh and re-enabled in finally
         // only when still in live mode.
         m_liveModeTimer.Enabled = false;
         // This flag is cleared here only on an exception. In the success path, UpdateTrend is
         // left to handle it.
         this.UpdatingTrendFromRefresh = true;

         Cursor oldCursor = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;
         if (bAutoConnect)
         {
            this.AutoConnectToServers();
         }
         try
         {
            // The order is: clear item data and annotations, refresh server clocks, then move the
            // trend time if asked, and finally run the update.
            this.ResetData();
            this.RefreshServerTimes();
            if (bUpdateTrendTime)
            {
               this.UpdateTrendTime();
            }
            return UpdateTrend(true);
         }
         catch (Exception e)
         {
            // Any failure is logged as a warning and reported as false.
            ElleLix.Diagnostics.Logger.LogWarning("Unable to perform update trend: " + e.ToString());
            this.UpdatingTrendFromRefresh = false;
            return false;
         }
         finally
         {
            m_liveModeTimer.Enabled = this.LiveMode;
            if (!this.LiveMode)
            {
               // Outside live mode the replay offset is cleared, so AnnunciateReplayMode sees
               // InReplayMode false.
               m_offsetFromNowMS = 0.0;
            }
            this.AnnunciateReplayMode();
            Cursor.Current = oldCursor;
         }
      }

      private static string GetDefaultTrendFilePath()
      {
         // The default trend file has a fixed name under the application data path for
         // TrendObjectName.
         return Util.aaXmlTools.ApplicationDataPath(TrendObjectName, "Default.aaTrend");
      }

      /// <summary>
      /// Provide a method to clear all saved data
      /// </summary>
      public void ResetData()
      {
         // In normal mode every item is cleared. In real-time trend mode only items with a
         // non-empty PenData.HistTag are cleared. Annotations are reset in both cases.
         if (! m_RTTrendControlMode)
         {
            foreach (aaTrendItem item in this.Items)
            {
               item.ResetData();
            }
         }
         else
         {
            foreach (aaTrendItem item in this.Items)
            {
               if (item.PenData.HistTag != string.Empty)
               {
                  item.ResetData();
               }
            }
         }
         this.AnnotationsList.Reset();
      }
      
      /// <summary>
      /// Provide a method to clear ONLY the saved point data (not the time info)
      /// </summary>
      public void ResetPoints()
      {
            // Only point data is cleared. Each item's time information is left for the item's own
            // ResetPoints to keep.
            foreach (aaTrendItem item in this.Items)
            {
               item.ResetPoints();
            }
      }

      public void ResetSSOLogin()
      {
          // The SSO state is re-read from Servers: entitlement and token presence. The trend is
          // then marked changed, returned to Normal display, cleared and redrawn.
          m_trendAction.SSOLicenseAcquired = Servers.GetEntitled();
          m_trendAction.EnableSSO = Servers.GetAuthenticationToken() != null;         
          m_trendAction.ResetSSOLicense();
          Logger.LogTrace(string.Format("ResetSSOLogin : m_trendAction.EnableSSO {0}", m_trendAction.EnableSSO));
          this.Dirty = true;  
          DisplayMode = DisplayModeEnum.Normal;
          ResetData();
          ResetChart();
          this.Invalidate();    
      }

      private void RefreshServerTimes()
      {
         // The simulation clock is sampled once, so every historian in this pass receives the same
         // simulated time.
         m_simServerTime = Simulation.aaClock.UtcNow;
         m_bSimulationTime = Simulation.aaSimulationAccess.IsSimTime;

         // Hashtable keys deduplicate servers. A server shared by many items has its time
         // refreshed once.
         Hashtable servers = new Hashtable();
         foreach (aaTrendItem item in this.Items)
         {
            if (item.Tag != null && item.Tag.Server != null)
            {
               servers[item.Tag.Server] = this.Items;
            }
         }
         
         // In simulation time, historians of type aaServer are pushed the captured simulated time.
         // Every other server, including non-aaServer ones in simulation time, refreshes its own
         // server time.
         foreach (Database.IServerBase s in servers.Keys)
         {
            Database.aaServer historian = s as Database.aaServer;
			   // If datasource is  simulated time, update the server time accessed from NTP 
			   // with aaClock servertime using IsSimTime flag and update Rt clients also
			   if (this.IsSimulationTime && historian != null)
			   {     
				   historian.UpdateSimServerTime(m_simServerTime);        
			   }
			   // else retrieve the live time from the NTPserver only when its not simulated time
			   else if (s != null)
			   {    
				   s.RefreshServerTime();            
			   }
         }         
      }

      public void EditProperties()
      {
         // The properties dialog is modal to this control and is disposed when it closes.
         using (aaPropertiesForm propertiesForm = new aaPropertiesForm())
         {
            propertiesForm.Trend = this;
            propertiesForm.ShowDialog(this);
         }
      }

      public void EditOptions()
      {
         // The current server is passed into the options only when one is set. Otherwise the
         // options keep whatever server they had.
         if (this.CurrentServer != null)
         {
            OptionsInternal.CurrentServer = this.CurrentServer;
         }
         OptionsInternal.Edit(this);
      }

      public void ShowLicenseStatus()
      {
          if(this.m_trendAction != null)
              this.m_trendAction.ShowLicenseDetails();
      }
      public string LicenseType
      {
          get
          {
              // The license properties read straight from m_trendAction. CanShowLicenseStatus
              // reports whether that object exists.
              return this.m_trendAction.LicenseType;
          }
      }

      public string LicenseExpiry
      {
          get
          {
              return this.m_trendAction.LicenseExpiry;
          }
      }

      public string LicenseAcquireMsg
      {
          get
          {
              return this.m_trendAction.LicenseAcquireMsg;
          }
      }

      public bool CanShowLicenseStatus()
      {
          // Returns true exactly when m_trendAction is set.
          bool isShowLicenseStatus = false;
          if (this.m_trendAction != null)
          {
              return true;
          }

          return isShowLicenseStatus;
      }
   

      public void OnOptionsEdited(object sender, EventArgs args)
      {
         // The picker's time zone is updated first, and Auto items are then reconciled as in
         // TriggerRefresh. RefreshData itself returns early when refresh is disabled.
         this.TimeRangePicker.TimeZone = this.Options.TimeZone;
         foreach (aaTrendItem item in this.Items)
         {
            if (item.TrendType == aaTrendType.Auto)
            {
               aaTrendType previousInternalTrendType = item.InternalTrendType;
               item.SetInternalTrendTypeForAuto();
               aaTrendType currentInternalTrendType = item.InternalTrendType;
               
               if (previousInternalTrendType != currentInternalTrendType)
               {
                  SetTrendType(item);
                  this.FireTrendItemDisplayChanged(item);
               }
            }
         }

         this.RefreshData();
      }


      internal static object[] GetGradientTypes()
      {
         // Array.Clone gives a shallow copy, so callers can't replace entries in the shared static
         // array.
         return (object []) s_trendGradients.Clone();
      }

      public bool FileNew()
      {
         // Initialize runs before the flags are set, and its result is what the caller gets.
         bool bInitSuccess = Initialize();
         m_bOpenFile       = true; // Time zone needed before trend items are parsed.
         m_filename        = "";   // Any previous filename is now otherwise is obsolete.
         return bInitSuccess;
      }
      /// <summary>
      /// Callers that omit duration get the enum's default value. Only Custom skips re-applying
      /// times, items and annotations after the restore.
      /// </summary>
      public bool FileOpen(string fileName, [Optional] aaTimeRangeEnumeration duration)
      {
         // This must be set before Restore so parsing can tell a file is being opened.
         m_bOpenFile = true;

         string errorText;
         bool   bSuccess = Restore(fileName, out errorText);

         if (bSuccess)
         {
            try
            {
               // new Uri throws on a path it can't parse, such as a relative one. That lands in
               // the catch, shows the message, and returns false even though Restore already
               // applied the file.
               Uri fileUri = new Uri(fileName);

               // Only a file URI records the name and clears Dirty. The SSO state and
               // m_bHasBeenSaved are updated either way.
               if (fileUri.IsFile)
               {
                  m_filename = fileName;
                  if (duration != aaTimeRangeEnumeration.Custom)
                  {
                     // Hack the timespan so opening does not ajust time or do a refresh...
                     //
                     TimeRangePicker.SetStartAndEndTimes(StartTime, EndTime, duration);
                     // Item and annotation refresh follow the time reset, so both use the restored
                     // start and end.
                     UpdateTrendItems();
                     RefreshAnnotations();
                  }
                  Dirty = false;
               }
               if( m_trendAction != null)
               {
                   m_trendAction.SSOLicenseAcquired = Servers.GetEntitled();
                   m_trendAction.EnableSSO = Servers.GetAuthenticationToken() != null;
                   Logger.LogTrace(string.Format("FileOpenDefault : m_trendAction.EnableSSO {0}", m_trendAction.EnableSSO));
               }
               m_bHasBeenSaved = true;
            }
            catch (Exception e)
            {
               this.ShowErrorMessage(e.Message);
               bSuccess = false;
            }
         }
         else
         {
            this.ShowErrorMessage(errorText);
         }
         return bSuccess;
      }
      public bool FileOpenDefault()
      {
         m_bOpenFile              = true;
         m_bOpenFileAutoScale     = true;
         // Both open flags are set even when design mode makes this return false.
         if (this.DesignMode) return false;
         string error;

         string defaultTrendFilePath =  GetDefaultTrendFilePath();
         m_trendAction.SSOLicenseAcquired = Servers.GetEntitled();
         m_trendAction.EnableSSO = Servers.GetAuthenticationToken() != null;
         Logger.LogTrace(string.Format("FileOpenDefault : m_trendAction.EnableSSO {0}", m_trendAction.EnableSSO));
         bool bSuccess;
         try
         {
             // m_defaultFileMode stays true only around the existence check and Restore. The
             // finally clears it even on the early return for a missing file.
             this.m_defaultFileMode = true;
             if (!File.Exists(defaultTrendFilePath))
             {
                 return false;
             }
           bSuccess = Restore(defaultTrendFilePath, out error);
            if (!bSuccess)
            {
                this.ShowErrorMessage(error);
            }
         }
         finally
         {
             this.m_defaultFileMode = false;
         }
         return bSuccess;
      }

      /// <summary>
      /// Migrate the default trend file to remove "Font" definition that was added by default in 3.1 SP1
      /// <param name="fileName"> Path to the default trend file </param>
      /// </summary>
      bool MigrateDefaultTrendFile(string fileName)
      {
         // Only paths containing "Default.aaTrend" are rewritten. XmlResolver is null, so no
         // external resources are resolved while loading.
         if (fileName.Contains("Default.aaTrend"))
         {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            XmlElement trendChartFontElement  = (XmlElement)document.DocumentElement.SelectSingleNode("tagList/TrendChartFont");
            if (trendChartFontElement != null)
            {
               string legacyFontDefinition = trendChartFontElement.GetAttribute("Font");
               // A legacy Font attribute is replaced by Name and Size taken from
               // Control.DefaultFont, with Size written through ToString in the current culture.
               // The document is saved whether or not anything changed.
               if (!string.IsNullOrEmpty(legacyFontDefinition))
               {
                  trendChartFontElement.RemoveAttribute("Font");
                  trendChartFontElement.SetAttribute("Name", Control.DefaultFont.Name);
                  trendChartFontElement.SetAttribute("Size", Control.DefaultFont.Size.ToString());
               }
            }
            document.Save(fileName);
         }
         // IsFontMigrated is set and true is returned whatever the path.
         this.IsFontMigrated = true;
         return true;
      }
      public bool FileSaveDefault()
      {
         string error;
      
         string defaultTrendFilePath =  GetDefaultTrendFilePath();
         // An existing default file is never overwritten. It gets at most one font migration per
         // control instance, and the method reports false. Only an absent file is written.
         if (File.Exists(defaultTrendFilePath))
         {
            if (!this.IsFontMigrated)
            {
               this.MigrateDefaultTrendFile(defaultTrendFilePath);
            }
            return false;
         }
    
         bool bSuccess = Save(defaultTrendFilePath, out error);
         if (!bSuccess)
         {
            this.ShowErrorMessage(error);
         }
         return bSuccess;
      }

      public bool FileOpen()
      {
         string fileName = null;
         string []fileList = null;
         // OK with a chosen name leads to the path-taking FileOpen with the default duration.
         DialogResult result = Util.aaSandBox.ChooseOpenFileName(FileFilter, 1, false, ref fileName, out fileList);
         return ((DialogResult.OK == result) && this.FileOpen(fileName));
      }

      public bool FileSave(string fileName)
      {
         return FileSave(fileName, /*modifyDirty=*/true);
      }

      /// <summary>
      /// With modifyDirty false the save still counts as saved, but m_filename and Dirty are left
      /// alone. The current document keeps its name and changed state.
      /// </summary>
      public bool FileSave(string fileName, bool modifyDirty)
      {    
         string error;
         bool   bSuccess = this.Save(fileName, out error);
         if (bSuccess)
         {
            m_bHasBeenSaved = true;
            if (modifyDirty)
            {
               m_filename = fileName;
               this.Dirty = false;
               return bSuccess;
            }
         }
         else
         {
            this.ShowErrorMessage(error);
         }
         return bSuccess;
      }
      public bool FileSave()
      {
         try
         {
            string fileName = this.FileName;
            // The dialog starts with the current FileName. A cancel returns false, and an
            // exception is shown as a message and also returns false.
            System.Windows.Forms.DialogResult result = Util.aaSandBox.ChooseSaveFileName(FileFilter, 1, null, ref fileName);
            if (DialogResult.OK == result)
            {
               return this.FileSave(fileName);
            }
         }
         catch (Exception e) { this.ShowErrorMessage(e.Message); }
         return false;
      }

      public bool PanLeft()
      {
         return Pan(-1);
      }

      public bool PanRight()
      {
         return Pan(1);
      }

      private bool Pan (int direction)
      {
         DateTime endTime = this.EndTime;
         // The shift is TimeSpan.Ticks / 100 * PanPercentage * direction, with integer division
         // done first. For example, a one-hour span is 36,000,000,000 ticks, and at 25 % the shift
         // is 9,000,000,000 ticks, or 15 minutes. Left is negative and right positive.
         DateTime newEndTime = endTime.AddTicks((this.TimeSpan.Ticks / 100) * this.PanPercentage * direction);

         // The picker call sits between UndoConsolidationStart and UndoConsolidationEnd, and the
         // flag from the start call is handed to the end call. The span is kept and the duration
         // becomes Custom.
         bool undoable = this.UndoConsolidationStart();
         bool result = TimeRangePicker.SetStartAndEndTimesUTC(newEndTime.Subtract(this.TimeSpan),
                                                      newEndTime,
                                                      aaTimeRangeEnumeration.Custom);
         this.UndoConsolidationEnd(undoable);

         return result;
      }

      public bool ZoomIn()
      {
        DateTime newStartTime, newEndTime;
        if (ShowTimeAxisCursors == true)
        {
           // With cursors shown, the new range is read from the two cursors. It is seeded with the
           // current start and end in case a cursor gives no time, then put in ascending order.
           newStartTime = this.StartTime;
           DateTimeAtCursor(TimeAxisCursor1, ref newStartTime);
           newEndTime = this.EndTime;
           DateTimeAtCursor(TimeAxisCursor2, ref newEndTime);
           OrderDateTimes(ref newStartTime, ref newEndTime);
        }
        else
        {
           // Each side is trimmed by half the zoom percentage of the span, floored to whole
           // milliseconds. A one-hour span (3,600,000 ms) at 50 % trims 900,000 ms from each end,
           // leaving 30 minutes. At 100 % the start reaches the end.
           double delta = Math.Floor((double)this.TimeSpan.TotalMilliseconds * (1.0/200.0 * (double)this.TimeAxisZoomOutPercentage));
           newStartTime = this.StartTime.AddMilliseconds(delta);
           newEndTime = this.EndTime.AddMilliseconds(-delta);
        }

        return TimeRangePicker.SetStartAndEndTimesUTC(newStartTime, newEndTime,
           aaTimeRangeEnumeration.Custom);
      }

      public bool ZoomOut()
      {
        // Each side is widened by half the zoom percentage, rounded up. One hour at 50 % adds 30
        // minutes on each side for two hours. The loop then steps the start back by about 3.33 ms
        // until it lies before the end, which covers zero or negative spans.
        double delta = Math.Ceiling((double)this.TimeSpan.TotalMilliseconds * (1.0/200.0 * (double)this.TimeAxisZoomOutPercentage));
        DateTime newEndTime = this.EndTime.AddMilliseconds(delta);
        DateTime newStartTime = this.StartTime.AddMilliseconds(-delta);
        for ( ; newStartTime >= newEndTime; newStartTime = newStartTime.AddMilliseconds(-3.33333333333333333333))
        { }
        return TimeRangePicker.SetStartAndEndTimesUTC(newStartTime, newEndTime,
           aaTimeRangeEnumeration.Custom);
      }
        public bool MoveNextTag()
        {
            bool result = false;
            // With no items or a single item, selection doesn't move and false is returned.
            // Otherwise the index wraps, so index 2 of 3 items goes to 0.
            if (this.Items.Length > 0)
            {
                if (this.Items.Length == 1)
                {
                    return result;
                }
                this.SelectedIndex = ((this.SelectedIndex + 1) % this.Items.Length);
                result = true;
            }
            return result;
        }
   }
}
