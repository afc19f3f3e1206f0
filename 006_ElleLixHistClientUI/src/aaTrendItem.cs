/*
 * Holds one trend pen's data and display settings for an aaChartControl and turns stored query
 * rows into chart points. Rows arrive through one of the two AddData overloads, either a retrieved
 * DataSet or a list of RTDataRow, and go into a private DataTable with fixed columns plus a
 * first-record flag. That table is pruned to the start time and, for state retrieval, padded with
 * gap and closing rows. RebuildPoints then turns the rows into trend points through AddPoint,
 * which drops out-of-order and duplicate points, or into X/Y pairs matched against another item's
 * points. Display setters raise the chart's display-changed event, the scaling helpers map between
 * the pen's TopY/BottomY range and the chart's normalized value axis, and CreateXml/CreateFromXml
 * save and restore the settings. Some state is static and shared by every item: the localizer, the
 * hierarchical-name flag, the last tag name, a copy of the real-time mode flag, and the X/Y time
 * tolerance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;
using ElleLix.Diagnostics;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.Common.Util;

namespace ElleLix.HistClient.UI
{
  /// <summary>
  /// Registered for COM with a fixed ProgId and Guid and no generated class interface, so COM
  /// clients see it only through the interfaces it implements. Each instance belongs to one
  /// aaChartControl, draws into the chart series whose name is its UniqueID, and keeps its raw rows
  /// in m_data until RebuildPoints turns them into points.
  /// </summary>
  [
  ProgId("ElleLix.HistClient.UI.aaTrendItem"),
  ClassInterface(ClassInterfaceType.None),
  Guid("2CF117D8-A6BE-40d4-8D22-71039A09F840")
  ]
  public class aaTrendItem : ITrendItemImpl, ITrendItemInterface
  {
    #region aaTrendItem Members
    /// <summary>
    /// Builds an item for a historical tag. p, tag and trend are required and throw
    /// ArgumentNullException when null. The pen look comes from p, the value range from the tag's
    /// engineering limits, the trend type from the tag type, and every retrieval option from
    /// trend.Options, so a new item starts with the chart's defaults. CreateFromXml uses this
    /// constructor and then overwrites fields from the file.
    /// </summary>
    public aaTrendItem( aaChartControl trend, aaTag tag, aaPenProperties p, int decimalPlaces, aaTrendValueFormat format, bool autoPrecision = false )
    {
      if (null == p)
        throw new ArgumentNullException("p");
      if (null == tag)
        throw new ArgumentNullException("tag");
      if (null == trend)
        throw new ArgumentNullException("trend");

      // The data table is created before anything else so the members that read m_data find a
      // table with the expected columns.
      CreateEmptyData();

      // m_trend must be set before SetOriginalRange runs below, because the TopY and BottomY
      // setters call Trend.FireTrendItemDisplayChanged whenever the value changes.
      m_trend = trend;
      m_tag = tag;
      // Asks the tag's server for units in the same dimension as the tag's original units, logging
      // on first if needed. The result is null when the tag has no server; the UnitList getter
      // later replaces null with an empty list.
      m_unitList = GetSameDimensionUnitsAsOriginal(m_tag);
      m_visible = true;
      m_format = format;
      m_decimalPlaces = decimalPlaces;
      m_bAutoPrecision = autoPrecision;

      // The colour scheme is copied from the chart options at creation; later option changes do
      // not reach this item through this field.
      m_selectedColorsType = trend.Options.SelectedColorsType;

      m_color = p.Color;
      m_width = p.Width;
      m_dashStyle = p.DashStyle;
      // Takes TopY/BottomY from the tag's MaxEU/MinEU and widens the range if both are equal, so
      // the normalization division below never divides by zero.
      SetOriginalRange();
      //Solved bug in 61772
      m_chartArea = "Default";
      // Live data that arrives before history is held back. RebuildPoints clears this flag once
      // older rows appear or 60 seconds after m_liveDataStartTime.
      m_waitForHistory = true;
      m_liveDataStartTime = DateTime.UtcNow;
      // String and Event tags are drawn as points with width 7, which replaces p.Width. Discrete
      // tags use a step line. Analog tags use Auto, which SetInternalTrendTypeForAuto later
      // resolves to Line or StepLine.
      switch (tag.TypeAsTagType)
      {
        case aaTagType.String:
          m_trendType = aaTrendType.Point;
          m_width = 7;
          break;
        case aaTagType.Event:
          m_trendType = aaTrendType.Point;
          m_width = 7;
          break;
        case aaTagType.Discrete:
          m_trendType = aaTrendType.StepLine;
          break;
        case aaTagType.Analog:
          m_trendType = aaTrendType.Auto;
          break;
        // Any other tag type falls back on its storage type: discrete storage gives a step line,
        // anything else a plain line.
        default:
          if (tag.StorageType == aaStorageType.Discrete)
            m_trendType = aaTrendType.StepLine;
          else
            m_trendType = aaTrendType.Line;
          break;
      }
      // Starts with no per-item time shift, so TrendStartTime and TrendEndTime equal the chart's
      // own times until TimeOffset is set.
      m_timeOffset = new TimeSpan(0L);
      // The normalized range is the value axis range at construction. ToNormalized and
      // FromNormalized map between this range and TopY/BottomY.
      SetNormalizedMinMaxValues( trend.GetValueAxis().Minimum, trend.GetValueAxis().Maximum );
      //When a tag is added, set the Y axis position to the middle of its first trend
      FixedPosition = (m_topY + m_bottomY) / 2;

      // Series key made from Name and the chart's next ID, so two items for the same tag still get
      // different keys. With server "S", tag "T" and next ID 7 it reads "S:T$$$$$7$$$$$". The
      // Series getter looks the chart series up by this string.
      m_uniqueID = Name + "$$$$$" + m_trend.NextID() + "$$$$$";

      // The default style is the localized application retrieval style. Its language is the
      // fallback language, the two-letter culture name such as "de", or the full culture name such
      // as "de-DE", in that order of preference; CreateFromXml reconciles saved files against the
      // same three choices.
      ItemStyleSelection = s_localizer.GetString( "aaTrend_AppRetrievalStyle" );
      if (UsesFallbackLanguage)
      {
        ItemStyleLanguage = FallbackLanguage;
      }
      else if (UsesNeutralStyleLanguage)
      {
        ItemStyleLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
      }
      else
      {
        ItemStyleLanguage = CultureInfo.CurrentCulture.Name;
      }
      // Each retrieval setting is copied from the chart options; CreateFromXml overwrites any of
      // them that are present in a saved file.
      ItemRetrievalMode = trend.Options.RetrievalMode;
      ItemRowLimit = trend.Options.RowLimit;
      ItemUseAutoCycles = trend.Options.UseAutoCycles;
      ItemUseResolution = trend.Options.UseResolution;
      ItemCycleCount = trend.Options.CycleCount;
      ItemResolution = trend.Options.Resolution;
      ItemInterpolationType = trend.Options.InterpolationType;
      ItemTimeDeadband = trend.Options.TimeDeadband;
      ItemValueDeadband = trend.Options.ValueDeadband;
      ItemHistoryVersion = trend.Options.HistoryVersion;
      ItemTimeStampRule = trend.Options.TimeStampRule;
      ItemQualityRule = trend.Options.QualityRule;
      ItemStateCalculation = trend.Options.StateCalculation;
      ItemState = trend.Options.State;
      ItemAnalogFilter = trend.Options.AnalogFilter;
      ItemPredictiveOpacity = trend.Options.PredictiveOpacity;
      ItemPhantomFilter = trend.Options.PhantomFilter;
      // No retrieval has run yet, so the last mode is None and the counters are zero. Setting
      // LastResolution to 0 also sets LastResolutionString to "00 00:00:00.000" with the culture's
      // time separator.
      LastRetrievalMode = aaRetrievalMode.None;
      LastCycleCount = 0;
      LastResolution = 0;
      // Live-mode schedule. The refresh flag is raised so the first live cycle recomputes its
      // start and cycle; the next start, full-refresh start and cycle boundary all begin now, and
      // the live cycle is 10 seconds.
      ItemMustRefreshLiveStartAndCycle = true;
      ItemLastLiveRetrievalMode = aaRetrievalMode.CyclicPlotRaw;
      // In real-time control mode the clock comes from DateUtil.GetUTCCurrentTime; otherwise from
      // DateTime.UtcNow.
      if (trend.RTTrendControlMode)
        ItemNextStartTimeForLiveMode = DateUtil.GetUTCCurrentTime();
      else
        ItemNextStartTimeForLiveMode = DateTime.UtcNow;
      ItemNextFullRefreshStartTimeForLiveMode = ItemNextStartTimeForLiveMode;
      // The default live cycle is 10000 ms; it is only an initial value for the live scheduler.
      ItemLiveCycleTimeSpan = TimeSpan.FromMilliseconds( 10000 );
      ItemNextCycleBoundary = ItemNextStartTimeForLiveMode;
      ItemMoveToNewStartTime = false;
      IsSelected = false;
    }

    /// <summary>
    /// Builds an item for a real-time pen. pen and trend are required; tag is not checked and may
    /// be null, in which case SetOriginalRange falls back to 0..100. Visibility, format, decimals,
    /// colour, width and dash style come from pen.PenStyle rather than from the chart options.
    /// </summary>
    public aaTrendItem( aaChartControl trend, RTPenData pen, aaTag tag )
    {
      if (null == pen)
        throw new ArgumentNullException("pen");
      if (null == trend)
        throw new ArgumentNullException("trend");
      
      // The table is created before any other member is set, as in the other constructor.
      CreateEmptyData();

      m_penID = pen.PenID;
      m_trend = trend;
      m_PenName = pen.PenName;
      m_tag = tag;
      // Real-time pens get an empty unit list, not a server lookup.
      m_unitList = new List<string>();
      m_penData = pen;
      // m_visible is written directly, so no display-changed event fires while the item is still
      // being built.
      m_visible = pen.Show;
      m_format = pen.PenStyle.Format;

      m_decimalPlaces = pen.PenStyle.Decimal;
      m_color = pen.PenColor;
      m_width = pen.PenStyle.Width;
      m_dashStyle = pen.PenStyle.Style;
      // With a null tag this sets TopY 100 and BottomY 0; with a tag it uses the tag's engineering
      // range.
      SetOriginalRange();
      
      // Keeps TopY and BottomY apart before FixedPosition and the normalization helpers use them.
      EnsureSafeTopBottom();

      m_chartArea = "Default";
      expiredPoints = new List<aaTrendPoint>();

      // Pen retrieval mode code 0 means None; 2 and every other code map to CyclicInterpolated.
      // Unlike the tag constructor, this mode is not taken from trend.Options.
      switch (pen.PenStyle.RetrievalMode)
      {
        case 0:
          m_ItemRetrievalMode = aaRetrievalMode.None;
          break;
        case 2:
          m_ItemRetrievalMode = aaRetrievalMode.CyclicInterpolated;
          break;
        default:
          m_ItemRetrievalMode = aaRetrievalMode.CyclicInterpolated;
          break;
      }

      // Pen style type codes 0 to 3 map to Point, Line, StepLine and Auto; any other code falls
      // back to Line.
      switch (pen.PenStyle.Type)
      {
        case 0:
          m_trendType = aaTrendType.Point;
          break;
        case 1:
          m_trendType = aaTrendType.Line;
          break;
        case 2:
          m_trendType = aaTrendType.StepLine;
          break;
        case 3:
          m_trendType = aaTrendType.Auto;
          break;
        default:
          m_trendType = aaTrendType.Line;
          break;
      }

      m_timeOffset = new TimeSpan(0L);
      SetNormalizedMinMaxValues(trend.GetValueAxis().Minimum, trend.GetValueAxis().Maximum);

      FixedPosition = (m_topY + m_bottomY) / 2;

      // The PenID suffix keeps the series keys apart when two pens show the same real-time tag,
      // for example "T1$$$$$3$$$$$P2".
      m_uniqueID = PenData.RTTagName + "$$$$$" + m_trend.NextID() + "$$$$$" + PenData.PenID;

      ItemStyleSelection = s_localizer.GetString( "aaTrend_AppRetrievalStyle" );
      if (UsesFallbackLanguage)
      {
        ItemStyleLanguage = FallbackLanguage;
      }
      else if (UsesNeutralStyleLanguage)
      {
        ItemStyleLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
      }
      else
      {
        ItemStyleLanguage = CultureInfo.CurrentCulture.Name;
      }
      // The same options as in the tag constructor are copied, except the retrieval mode, which
      // keeps the value chosen from the pen style above.
      ItemRowLimit = trend.Options.RowLimit;
      ItemUseAutoCycles = trend.Options.UseAutoCycles;
      ItemUseResolution = trend.Options.UseResolution;
      ItemCycleCount = trend.Options.CycleCount;
      ItemResolution = trend.Options.Resolution;
      ItemInterpolationType = trend.Options.InterpolationType;
      ItemTimeDeadband = trend.Options.TimeDeadband;
      ItemValueDeadband = trend.Options.ValueDeadband;
      ItemHistoryVersion = trend.Options.HistoryVersion;
      ItemTimeStampRule = trend.Options.TimeStampRule;
      ItemQualityRule = trend.Options.QualityRule;
      ItemStateCalculation = trend.Options.StateCalculation;
      ItemState = trend.Options.State;
      ItemAnalogFilter = trend.Options.AnalogFilter;
      ItemPredictiveOpacity = trend.Options.PredictiveOpacity;
      ItemPhantomFilter = trend.Options.PhantomFilter;
      LastRetrievalMode = aaRetrievalMode.None;
      LastCycleCount = 0;
      LastResolution = 0;
      ItemMustRefreshLiveStartAndCycle = true;
      ItemLastLiveRetrievalMode = aaRetrievalMode.CyclicPlotRaw;
      // Real-time pens always take the live start time from DateUtil.GetUTCCurrentTime.
      ItemNextStartTimeForLiveMode = DateUtil.GetUTCCurrentTime();
      ItemNextFullRefreshStartTimeForLiveMode = ItemNextStartTimeForLiveMode;
      ItemLiveCycleTimeSpan = TimeSpan.FromMilliseconds( 10000 );
      ItemNextCycleBoundary = ItemNextStartTimeForLiveMode;
      ItemMoveToNewStartTime = false;
      IsSelected = false;


    }

    /// <summary>
    /// Runs once before any item is used. It sets up the shared localizer, the X/Y pairing
    /// tolerance and the option lists offered for value format and decimal places.
    /// </summary>
    static aaTrendItem()
    {
      s_localizer = aaLocalizer.GetLocalizer( "ElleLix.HistClient.UI.TrendObjectLocalization" );
      IsRTTrendControlMode = false;
      // Reads the tolerance from the HistClient section of the Windows profile; GetProfileInt
      // returns the default 0 when the key is absent. With 0, CloseEnough pairs X and Y points
      // only when their timestamps are exactly equal.
      TIME_TOLERANCE_MS = GetProfileInt( "HistClient", "XYScatterPlotTimeToleranceMS", 0 );
      // Each pair links a localized caption to its format value, for lists that present the
      // choices.
      s_trendValueFormats = new aaStringObjectPair[] {
        new aaStringObjectPair( s_localizer.GetString( "aaTrendItem_Format.Decimal" ), aaTrendValueFormat.Decimal ),
        new aaStringObjectPair( s_localizer.GetString( "aaTrendItem_Format.Scientific" ), aaTrendValueFormat.Scientific )
      };
      // The sixteen entries 0 to 15 are the same values the DecimalPlaces setter accepts.
      s_decimalPlaces = new object[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
    }
    #endregion aaTrendItem

    #region ITrendItem implementation

    /// <summary>
    /// Serial number that CreateXml writes as NUMBER and CreateFromXml reads back.
    /// </summary>
    public int Number
    {
      get {
        return m_serialNumber;
      }
      set {
        m_serialNumber = value;
      }
    }

    /// <summary>
    /// Hidden trend items should not be displayed in any of the viewing panes.
    /// </summary>
    public bool Visible
    {
      // A forced hide wins over the stored flag, so an item that cannot take part in an X/Y
      // scatter plot reads as hidden there, whatever m_visible holds.
      get {
        return !ForcedToHide && m_visible;
      }
      // Assignments are ignored while the item is forced hidden. Otherwise only a real change is
      // stored, enables or disables the chart series if it has already been looked up, and raises
      // the display-changed event.
      set {
        if (!ForcedToHide) {
          if (value != m_visible) {
            m_visible = value;
            if (null != m_series) {
              m_series.Enabled = value;
            }
            Trend.FireTrendItemDisplayChanged( this );
          }
        }
      }
    }

    /// <summary>
    /// Reference comparison with the chart's selected item; SetPointColors and
    /// AddToOrnamentalSeries use it to decide which pen gets highlights and labels.
    /// </summary>
    public bool IsSelectedItem
    {
      get {
        return this == Trend.SelectedItem;
      }
    }

    /// <summary>
    /// Hidden trend items should not be displayed in any of the viewing panes.
    /// </summary>
    public bool ForcedToHide
    {
      // True only when the chart is an X/Y scatter plot and this item is not numeric; see
      // CanParticipateInXYScatterPlot.
      get {
        return !CanParticipateInXYScatterPlot && Trend.IsXYScatterPlotChartType;
      }
    }

    public Color PenColor
    {
      get {
        return m_color;
      }
      set {
        // Like the other display setters, this one raises the event only when the value really
        // changes, so assigning the current colour costs nothing.
        if (value != m_color) {
          m_color = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    public bool LastKnownLoggedOnState { get; set; }

    public string PenName
    {
      get {
        return m_PenName;
      }
      set {
        m_PenName = value;
      }
    }

    public string PenDescription
    {
      get {
        return m_PenDescription;
      }
      set {
        m_PenDescription = value;
      }
    }

    public string PenUnits
    {
      get {
        return m_PenUnits;
      }
      set {
        m_PenUnits = value;
      }
    }

    /// <summary>
    /// Width 7 for string and event tags is written straight to m_width by the constructor; this
    /// setter only guards later changes.
    /// </summary>
    public int PenWidth
    {
      get {
        return m_width;
      }
      set {
        if (value != m_width) {
          // Only values 1 to 10 are accepted. The range is checked only when the value changes, so
          // assigning the current width, even one outside the range, never throws.
          if (value < 1 || value > 10) {
            throw new ArgumentException( s_localizer.GetString( "aaTrendItem_PenWidthRange" ) );
          }
          m_width = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    public string PenID
    {
      get {
        return m_penID;
      }
      set {
        m_penID = value;
      }
    }

    public DashStyle PenDashStyle
    {
      get {
        return m_dashStyle;
      }
      set {
        if (value != m_dashStyle) {
          m_dashStyle = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    /// <summary>
    /// Goes through PenDashStyle, so changing the style here still raises the display-changed
    /// event.
    /// </summary>
    public aaDashStyle Style
    {
      get {
        return PenDashStyle;
      }
      set {
        PenDashStyle = value;
      }
    }

    public RTPenData PenData
    {
      get {
        return m_penData;
      }
      set {
        m_penData = value;
      }
    }

    public aaTag Tag
    {
      get {
        return m_tag;
      }
      set {
        m_tag = value;
      }
    }

    public aaColorsEnum SelectedColorsType
    {
      get {
        return m_selectedColorsType;
      }
      set {
        m_selectedColorsType = value;
      }
    }

    /// <summary>
    /// Lazily replaces a null list, which GetSameDimensionUnitsAsOriginal returns for tags without
    /// a server, with an empty one, so callers can always enumerate it.
    /// </summary>
    public List<string> UnitList
    {
      get {
        if (null == m_unitList) {
          m_unitList = new List<string>();
        }
        return m_unitList;
      }
      set {
        m_unitList = value;
      }
    }

    /// <summary>
    /// Returns whether or not this tag's current data type is numeric.
    /// </summary>
    public bool IsNumeric
    {
      // In real-time control mode every item counts as numeric even without a tag. Otherwise
      // Analog, Discrete and Summary tags are numeric and all other types are not.
      get {
        if (m_trend.RTTrendControlMode) {
          return true;
        }
        switch (Tag.TypeAsTagType) {
          case aaTagType.Analog:
          case aaTagType.Discrete:
          case aaTagType.Summary:
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Returns whether or not this tag's current data type is a string.
    /// </summary>
    public bool IsString
    {
      get {
        return aaTagType.String == Tag.TypeAsTagType;
      }
    }

    public Dundas.Charting.WinControl.Series Series
    {
      get {
        // The chart series is looked up by UniqueID on first use and cached. Visible and Points
        // both depend on this lookup.
        if (null == m_series) {
          m_series = Trend.ChartImplementationInternal.Series[UniqueID];
        }
        return m_series as Dundas.Charting.WinControl.Series;
      }
    }

    public List<Dundas.Charting.WinControl.Series> EventAndAlarmSeries
    {
      get {
        return this.m_eventAndAlarmSeries;
      }
      set {
        this.m_eventAndAlarmSeries = value;
      }
    }

    public List<TagEvent> EventsList
    {
      get {
        return this.m_eventList;
      }
      set {
        this.m_eventList = value;
      }
    }

    public List<Alarm> alarmList { get; set; }

    public Dundas.Charting.WinControl.DataPointCollection Points
    {
      get {
        return Series.Points;
      }
    }

    /// <summary>
    /// A change of format raises the display-changed event; ValueFormattingString reads this value
    /// each time it is called.
    /// </summary>
    public aaTrendValueFormat ValueFormat
    {
      get {
        return m_format;
      }
      set {
        if (value != m_format) {
          m_format = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    /// <summary>
    /// Accepted values are 0 to 15, the same values listed by GetTrendItemDecimalPlaces.
    /// </summary>
    public int DecimalPlaces
    {
      get {
        return m_decimalPlaces;
      }
      set {
        if (value != m_decimalPlaces) {
          // As with PenWidth, the range check runs only when the value changes, and the
          // constructors write m_decimalPlaces without it.
          if (value < 0 || value > 15) {
            throw new ArgumentException( s_localizer.GetString( "aaTrendItem_DecimalPlacesRange" ) );
          }
          m_decimalPlaces = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    public bool AutoPrecision
    {
      get {
        return m_bAutoPrecision;
      }
      set {
        m_bAutoPrecision = value;
      }
    }

    /// <summary>
    /// Builds a .NET numeric format string from the format and decimals. Decimal with 3 places
    /// gives "F3", so 12.3456 shows as "12.346"; Scientific with 3 places gives "E3". Any other
    /// format is logged and falls back to "G".
    /// </summary>
    internal string ValueFormattingString
    {
      get {
        aaTrendValueFormat format = ValueFormat;
        switch (format) {
          case aaTrendValueFormat.Decimal:
            return "F" + DecimalPlaces.ToString();
          case aaTrendValueFormat.Scientific:
            return "E" + DecimalPlaces.ToString();
          default:
            Logger.LogError( "Unknown trend value format: " + ValueFormat.ToString() );
            return "G";
        }
      }
    }

    /// <summary>
    /// The lower end of the pen's value range in engineering units. It is not checked against TopY;
    /// EnsureSafeTopBottom only widens the range when the two are equal.
    /// </summary>
    public double BottomY
    {
      get {
        return m_bottomY;
      }
      set {
        if (value != m_bottomY) {
          m_bottomY = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    public double TopY
    {
      get {
        return m_topY;
      }
      set {
        if (value != m_topY) {
          m_topY = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    /// <summary>
    /// Clipped to the chart's normalized range; see ToNormalized.
    /// </summary>
    internal double NormalizedBottomY
    {
      get {
        return ToNormalized( BottomY );
      }
    }

    internal double NormalizedTopY
    {
      get {
        return ToNormalized( TopY );
      }
    }

    public string ChartArea
    {
      get {
        return m_chartArea;
      }
    }

    /// <summary>
    /// The chart is asked to re-apply the type before the display-changed event fires, so listeners
    /// see the updated series type.
    /// </summary>
    public aaTrendType TrendType
    {
      get {
        return m_trendType;
      }
      set {
        if (value != m_trendType) {
          m_trendType = value;
          // Trend.SetTrendType must run before the event so the series already has its new drawing
          // type when listeners react.
          Trend.SetTrendType( this );
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    /// <summary>
    /// If TrendType is set to Auto, InternalTrendType returns the type to which the TrendType actually corresponds.  (This value is cached from the latest query.)
    /// If TrendType is not set to Auto, InternalTrendType returns the same value as TrendType.
    /// </summary>
    public aaTrendType InternalTrendType
    {
      // For Auto this returns the type cached by SetInternalTrendTypeForAuto, which is Line until
      // that method first runs.
      get {
        aaTrendType actualType = TrendType;
        if (aaTrendType.Auto == actualType) {
          actualType = m_InternalTrendTypeForAuto;
        }
        return actualType;
      }
    }

    /// <summary>
    /// Expects that IsNumeric and TrendType == Auto
    /// </summary>
    internal void SetInternalTrendTypeForAuto()
    {
      // Prevent front end from trying to access item if RTTrendControl Mode is in use.
      if (this.Trend.RTTrendControlMode && this.Tag == null)
      {
        // Real-time mode without a tag resolves through GetAutoTrendTypeForRTT, which returns Line
        // when there is no tag.
        this.m_InternalTrendTypeForAuto = GetAutoTrendTypeForRTT();
        return;
      }

// Solved: 105926 Tank level set to Analog Tags (not RT) and not connected
      if (m_trend.RTTrendControlMode && this.Tag.ServerType == aaServerType.RT)
      {
        // Real-time server tags in real-time control mode are resolved without looking at any
        // retrieval settings; GetAutoTrendTypeForRTT gives StepLine for them.
        this.m_InternalTrendTypeForAuto = GetAutoTrendTypeForRTT();
        return;
      }
     

      // Only Analog and Discrete tags are resolved here; for any other tag type the cached type
      // stays as it was.
      aaTagType tagType = Tag.TypeAsTagType;
      if ((aaTagType.Analog != tagType) && (aaTagType.Discrete != tagType))
      {
        return;
      }
      // Items whose TrendType is not Auto keep their cached value, because InternalTrendType
      // ignores it for them anyway.
      if (aaTrendType.Auto != TrendType)
      {
        return;
      }
      // StepLine is used whenever none of the switch cases below replaces it.
      aaTrendType internalTrendType = aaTrendType.StepLine; // the default is StepLine
      string style = ItemStyleSelection;
      aaRetrievalStyle retrievalStyle = aaRetrievalStyle.Custom;
      // Resolves the saved style name into a retrieval style for the item's language; style and
      // retrievalStyle are updated in place.
      aaRetrievalStyles.GetStyle( ItemStyleLanguage, ItemStyleLanguage, ref style, ref retrievalStyle );
      aaInterpolationType interpolationType = ItemInterpolationType;

      // An item whose interpolation is FromRetrievalSettings is treated as if the application
      // setting style were chosen.
      if (aaInterpolationType.FromRetrievalSettings == interpolationType)
      {
        retrievalStyle = aaRetrievalStyle.AppSetting;
      }

      if (aaRetrievalStyle.AppSetting == retrievalStyle)
      {
        // For the application setting style, the chart option decides first. Stairstep gives
        // StepLine and Line gives Line; any other value goes on to the tag's interpolation and
        // then to the server.
        switch (Trend.Options.InterpolationType)
        {
          case aaInterpolationType.Stairstep:
            internalTrendType = aaTrendType.StepLine;
            break;
          case aaInterpolationType.Line:
            internalTrendType = aaTrendType.Line;
            break;
          default:
            // When the chart option is neither Stairstep nor Line, the tag's own interpolation
            // decides next.
            switch (Tag.InterpolationType)
            {
              case aaInterpolationType.Stairstep:
                internalTrendType = aaTrendType.StepLine;
                break;
              case aaInterpolationType.Line:
                internalTrendType = aaTrendType.Line;
                break;
              default:
                // When the tag has no explicit interpolation either, the server default for the
                // tag's raw type decides. For example, an integer tag on a server whose integer
                // interpolation is Stairstep gets StepLine; any other server value gives Line.
                aaInterpolationType serverType = aaInterpolationType.Unknown;
                if (Tag.RawType == (int)aaReturnType.Integer)
                {
                  serverType = Tag.Server.InterpolationTypeInteger;
                }
                else
                {
                  serverType = Tag.Server.InterpolationTypeReal;
                }
                if (serverType == aaInterpolationType.Stairstep)
                {
                  internalTrendType = aaTrendType.StepLine;
                }
                else
                {
                  internalTrendType = aaTrendType.Line;
                }
                break;
            }
            break;
        }
      }
      else
      {
        // Other styles use the item's own interpolation setting. Stairstep and Line map directly;
        // Unknown defers to the tag and then the server, as above; any other value keeps the
        // StepLine default.
        switch (interpolationType)
        {
          case aaInterpolationType.Stairstep:
            internalTrendType = aaTrendType.StepLine;
            break;
          case aaInterpolationType.Line:
            internalTrendType = aaTrendType.Line;
            break;
          // Same tag-then-server chain as in the application setting branch.
          case aaInterpolationType.Unknown:
            switch (Tag.InterpolationType)
            {
              case aaInterpolationType.Stairstep:
                internalTrendType = aaTrendType.StepLine;
                break;
              case aaInterpolationType.Line:
                internalTrendType = aaTrendType.Line;
                break;
              default:
                aaInterpolationType serverType = aaInterpolationType.Unknown;
                if (Tag.RawType == (int)aaReturnType.Integer)
                {
                  serverType = Tag.Server.InterpolationTypeInteger;
                }
                else
                {
                  serverType = Tag.Server.InterpolationTypeReal;
                }
                if (serverType == aaInterpolationType.Stairstep)
                {
                  internalTrendType = aaTrendType.StepLine;
                }
                else
                {
                  internalTrendType = aaTrendType.Line;
                }
                break;
            }
            break;
        }
      }
      // The result is cached; InternalTrendType returns it while TrendType is Auto.
      m_InternalTrendTypeForAuto = internalTrendType;
    }

    /// <summary>
    /// Real-time server tags draw as step lines; every other case, including a null Tag, draws as a
    /// plain line.
    /// </summary>
    private aaTrendType GetAutoTrendTypeForRTT()
    {
      if (null != Tag && aaServerType.RT == Tag.ServerType)
      {
        return aaTrendType.StepLine;
      }
      return aaTrendType.Line;
    }

    internal bool IsSelected
    {
      get
      {
        return m_bIsSelected;
      }
      set
      {
        m_bIsSelected = value;
      }
    }

    /// <summary>
    /// Only Line items are interpolated when DerivePoint builds a missing X or Y value; StepLine
    /// and Point items hold the previous value instead.
    /// </summary>
    public bool InterpolateXYPoints
    {
      get {
        return aaTrendType.Line == InternalTrendType;
      }
    }

    /// <summary>
    /// Applies to this Trend Item only.  To offset others, use aaChartControl.TimeOffset.
    /// </summary>
    public TimeSpan TimeOffset
    {
      get
      {
        return m_timeOffset;
      }
      set
      {
        // A change of offset raises the display-changed event. TrendStartTime, TrendEndTime and
        // Translate all depend on this value.
        if (value != m_timeOffset)
        {
          m_timeOffset = value;
          Trend.FireTrendItemDisplayChanged(this);
        }
      }
    }
    /// <summary>
    /// The chart's start shifted by this item's offset. For example, chart start 10:00 with an
    /// offset of +1 hour gives 11:00.
    /// </summary>
    public DateTime TrendStartTime
    {
      get {
        return Trend.StartTime + TimeOffset;
      }
    }

    public DateTime TrendEndTime
    {
      get {
        return Trend.EndTime + TimeOffset;
      }
    }
    //the start time with trend's time offset
    public DateTime StartDate
    {
      // The getter and setter convert through the chart, so assigning a start date really stores
      // the equivalent TimeOffset.
      get {
        return Trend.StartTimeFromOffset( TimeOffset );
      }
      set {
        TimeOffset = Trend.TimeOffsetFromStartTime( value );
      }
    }

    /// <summary>
    /// aaTag.Name
    /// </summary>
    public string Name
    {
      // Outside real-time mode this returns "server:tag", or the hierarchical name when the chart
      // selects hierarchical names. Reading it copies the chart's flag into the static
      // m_HierarchicalNameSelected, which all items share, so the last Name read decides how
      // TagToIdentifier and IdentifierToServerAndTag behave for every item.
      get {
        if (false == m_trend.RTTrendControlMode)
        {
    if(m_trend.HierarchicalNameSelected == true)
    { 
      m_HierarchicalNameSelected = true;
    }
     else
    {
      m_HierarchicalNameSelected = false;
    }

          return TagToIdentifier(m_tag);
        }
        else
        {
          // In real-time control mode the pen's runtime tag name is used and m_tag is not touched.
          return m_penData.RTTagName;
        }
      }
    }

    public string UniqueID
    {
      get {
        return m_uniqueID;
      }
    }

    /// <summary>
    /// The raw data of the trend item
    /// </summary>
    public DataView Data
    {
      // Returns the DefaultView of the current table. AddData and PruneData can replace m_data
      // with a sorted copy, and a view obtained before that still points at the old table.
      get {
        return m_data.DefaultView;
      }
    }

    /// <summary>
    /// Where we get most of our functionality
    /// </summary>
    internal aaChartControl Trend
    {
      get {
        return m_trend;
      }
    }

    /// <summary>
    /// Newest data time, which works for forward or backward data
    /// </summary>
    private DateTime NewestDataTime
    {
      // Takes the last row's aaT, so it gives the newest time only while rows are kept in
      // ascending time order. Returns DateTime.MinValue when there are no rows.
      get {
        int rows = m_data.Rows.Count;
        if (rows > 0) {
          return (DateTime)m_data.Rows[rows - 1]["aaT"];
        }
        return DateTime.MinValue;
      }
    }

    /// <summary>
    /// The retrieval mode last used. ScaleValue and the duplicate checks read it to decide how
    /// string points are treated.
    /// </summary>
    public aaRetrievalMode LastRetrievalMode
    {
      get {
        return m_lastRetrievalMode;
      }
      set {
        m_lastRetrievalMode = value;
      }
    }

    internal int LastCycleCount
    {
      get {
        return m_lastCycleCount;
      }
      set {
        m_lastCycleCount = value;
      }
    }

    /// <summary>
    /// Also rebuilds LastResolutionString as "dd hh:mm:ss.fff". For example, 90061001 ms splits
    /// into 1 day, 1 hour, 1 minute, 1 second and 1 ms, giving "01 01:01:01.001" with a ":"
    /// separator.
    /// </summary>
    internal int LastResolution
    {
      get {
        return m_lastResolution;
      }
      set {
        m_lastResolution = value;
        m_lastResolutionString = String.Empty;
        // Negative values leave the string empty. Days use the "00" format, so 100 days or more
        // print with three digits.
        if (value >= 0) {
          const int IN_A_DAY = 1000 * 60 * 60 * 24;
          const int IN_AN_HOUR = 1000 * 60 * 60;
          const int IN_A_MINUTE = 1000 * 60;
          const int IN_A_SECOND = 1000;

          int days;
          int hours;
          int minutes;
          int seconds;
          int ms = 0;
          int remaining = m_lastResolution;
          days = remaining / IN_A_DAY;
          remaining -= days * IN_A_DAY;
          hours = remaining / IN_AN_HOUR;
          remaining -= hours * IN_AN_HOUR;
          minutes = remaining / IN_A_MINUTE;
          remaining -= minutes * IN_A_MINUTE;
          seconds = remaining / IN_A_SECOND;
          ms = remaining - (seconds * IN_A_SECOND);

          // Only the separator follows the current culture; the digits are formatted with the
          // invariant culture.
          string sep = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
          m_lastResolutionString = days.ToString( "00", CultureInfo.InvariantCulture )
                                 + " "
                                 + hours.ToString( "00", CultureInfo.InvariantCulture )
                                 + sep
                                 + minutes.ToString( "00", CultureInfo.InvariantCulture )
                                 + sep
                                 + seconds.ToString( "00", CultureInfo.InvariantCulture )
                                 + "." + ms.ToString( "000", CultureInfo.InvariantCulture );

        }
      }
    }

    internal string LastResolutionString
    {
      get {
        return m_lastResolutionString;
      }
    }

    /// <summary>
    /// Returns the request retrieval mode with all automatic values resolved to concrete modes.
    /// </summary>
    public aaRetrievalMode EffectiveRetrievalMode
    {
      // Returns the last retrieval mode stored on the item rather than computing anything.
      get {
        return m_lastRetrievalMode;
      }
    }

    /// <summary>
    /// The X item is stored as an index into the chart's SortIndependentItems, and -1 means there
    /// is none. Reordering that list therefore changes which item is returned.
    /// </summary>
    public ITrendItemImpl XAxisTrendItem
    {
      get {
        return HasXAxisTrendItem ? Trend.SortIndependentItems[XAxisTrendItemIndex] : null;
      }
      set {
        XAxisTrendItemIndex = Trend.GetSortIndependentIndex( value );
      }
    }

    public int XAxisTrendItemIndex
    {
      get {
        return m_xAxisTrendItemIndex;
      }
      set {
        if (value != m_xAxisTrendItemIndex) {
          m_xAxisTrendItemIndex = value;
          Trend.FireTrendItemDisplayChanged( this );
        }
      }
    }

    public bool HasXAxisTrendItem
    {
      get {
        // An index at or beyond the item count is logged and treated as no X item rather than
        // throwing; -1 also means none.
        int numSortIndependentItems = Trend.SortIndependentItems.Length;
        if (XAxisTrendItemIndex < numSortIndependentItems) {
          return (-1 != m_xAxisTrendItemIndex);
        }
        Logger.LogTrace( this + " XAxisTrendItem index " + XAxisTrendItemIndex.ToString() + " out of range of " + numSortIndependentItems.ToString() );
        return false;
      }
    }

    /// <summary>
    /// Scans every item of the chart, so the cost grows with the number of pens.
    /// </summary>
    internal bool IsXAxisTrendItem
    {
      get {
        foreach (aaTrendItem trendItem in Trend.SortIndependentItems) {
          if (this == trendItem.XAxisTrendItem) {
            return true;
          }
        }
        return false;
      }
    }

    public bool CanParticipateInXYScatterPlot
    {
      get {
        // Only numeric items take part in an X/Y scatter plot; non-numeric ones are forced hidden
        // there.
        return IsNumeric;
      }
    }

    public bool TargetRegionVisible
    {
      get {
        return m_targetRegionVisible;
      }
      set {
        // Changing visibility also marks the chart dirty, so the setting is part of what gets
        // saved.
        if (value != m_targetRegionVisible) {
          m_targetRegionVisible = value;
          Trend.FireTrendItemDisplayChanged( this );
          Trend.Dirty = true;
        }
      }
    }

    /// <summary>
    /// The getter picks the region matching the chart type and returns null for other chart types.
    /// The setter stores the value by its runtime type and ignores any other type.
    /// </summary>
    public aaTargetRegion TargetRegion
    {
      get {
        switch (Trend.ChartType) {
          case aaChartType.Trend:
            return TrendTargetRegion;
          case aaChartType.XYScatterPlot:
            return XYTargetRegion;
          default:
            return null;
        }
      }
      set {
        if (value is aaTrendTargetRegion) {
          TrendTargetRegion = value as aaTrendTargetRegion;
        }
        else if (value is aaXYTargetRegion) {
          XYTargetRegion = value as aaXYTargetRegion;
        }
      }
    }
    /// <summary>
    /// Returns the target region appropriate for the chart type.  May return null and must check IsEmpty.
    /// </summary>
    public aaTargetRegion TargetRegionToDraw
    {
      // Returns null when the item is hidden, traces are stacked, the region is hidden, the item
      // is not numeric, a trend chart is in absolute date mode, or a scatter plot has no X item.
      // Otherwise it returns the stored region for the chart type if one exists and is not empty.
      get {
        if (!Visible
            || Trend.StackTraces
            || !TargetRegionVisible
            || !IsNumeric
            || (Trend.IsTrendChartType && Trend.IsAbsoluteDateMode)
            || (Trend.IsXYScatterPlotChartType && !HasXAxisTrendItem))
        {
          return null;
        }

        // Chart types other than Trend and XYScatterPlot leave this null, so nothing is drawn for
        // them.
        aaTargetRegion targetRegion = null;
        switch (Trend.ChartType) {
          case aaChartType.Trend:
            targetRegion = m_trendTargetRegion;
            break;
          case aaChartType.XYScatterPlot:
            targetRegion = m_xyTargetRegion;
            break;
        }
        if (null != targetRegion && !targetRegion.IsEmpty) {
          return targetRegion;
        }

        return null;
      }
    }

    public Color TargetRegionColor
    {
      get {
        // Alpha is 255 × opacity / 100 in integer arithmetic, so an opacity of 40 gives alpha 102
        // on the pen colour.
        return Color.FromArgb( 255 * Trend.TargetRegionOpacity / 100, PenColor );
      }
    }

    public aaTrendTargetRegion TrendTargetRegion
    {
      get {
        // A missing region is reported as a new empty region, which is not stored, so callers
        // never get null.
        if (null == m_trendTargetRegion) {
          return new aaTrendTargetRegion();
        }
        return m_trendTargetRegion;
      }
      set {
        // Empty regions are stored as null. A stored region is therefore always non-empty, which
        // TargetRegionToDraw and CreateXml rely on.
        aaTrendTargetRegion region = value;
        if (null != region && region.IsEmpty) {
          region = null;
        }
        m_trendTargetRegion = region;
      }
    }

    public aaXYTargetRegion XYTargetRegion
    {
      get {
        if (null == m_xyTargetRegion) {
          return new aaXYTargetRegion();
        }
        return m_xyTargetRegion;
      }
      set {
        aaXYTargetRegion region = value;
        if (null != region && region.IsEmpty) {
          region = null;
        }
        m_xyTargetRegion = region;
      }
    }

    //*
    //* Expose History Paramters through Chart Control
    //*
    public string ItemStyleSelection
    {
      get {
        return m_ItemStyleSelection;
      }
      set {
        m_ItemStyleSelection = value;
      }
    }

    public string ItemStyleLanguage
    {
      get {
        return m_ItemLastStyleLanguage;
      }
      set {
        m_ItemLastStyleLanguage = value;
      }
    }

    /// <summary>
    /// These three properties pass through to aaRetrievalStyles, so their values are shared by all
    /// items.
    /// </summary>
    public bool UsesNeutralStyleLanguage 
    {
      get {
        return aaRetrievalStyles.UsesNeutralStyleLanguage;
      }
    }

    public bool UsesFallbackLanguage
    {
      get {
        return aaRetrievalStyles.UsesFallbackLanguage;
      }
    }

    public string FallbackLanguage
    {
      get {
        return aaRetrievalStyles.FallbackLanguage;
      }
    }

    /// <summary>
    /// The Item* settings below are per-item copies of the chart's retrieval options. They start
    /// from trend.Options, are saved and restored through CreateXml and CreateFromXml, and are read
    /// when this item's data is requested.
    /// </summary>
    public aaRetrievalMode ItemRetrievalMode
    {
      get
      {
        return m_ItemRetrievalMode;
      }
      set
      {
        m_ItemRetrievalMode = value;
      }
    }


    public int ItemRowLimit
    {
      get
      {
        return m_iItemRowLimit;
      }
      set
      {
        m_iItemRowLimit = value;
      }
    }

    public bool ItemUseAutoCycles
    {
      get
      {
        return m_bItemUseAutoCycles;
      }
      set
      {
        m_bItemUseAutoCycles = value;
      }
    }

    public bool ItemUseResolution
    {
      get
      {
        return m_bItemUseResolution;
      }
      set
      {
        m_bItemUseResolution = value;
      }
    }

    public int ItemPredictiveOpacity
    {
      get
      {
        return m_iItemPredictiveOpacity;
      }
      set
      {
        m_iItemPredictiveOpacity = value;
      }
    }

    public int ItemCycleCount
    {
      get
      {
        return m_iItemCycleCount;
      }
      set
      {
        m_iItemCycleCount = value;
      }
    }

    public int ItemResolution
    {
      get
      {
        return m_iItemResolution;
      }
      set
      {
        m_iItemResolution = value;
      }
    }

    public aaInterpolationType ItemInterpolationType
    {
      get
      {
        return m_ItemInterpolationType;
      }
      set
      {
        m_ItemInterpolationType = value;
      }
    }

    public int ItemTimeDeadband
    {
      get
      {
        return m_iItemTimeDeadband;
      }
      set
      {
        m_iItemTimeDeadband = value;
      }
    }

    public double ItemValueDeadband
    {
      get
      {
        return m_dItemValueDeadband;
      }
      set
      {
        m_dItemValueDeadband = value;
      }
    }

    public aaRetrievalVersion ItemHistoryVersion
    {
      get
      {
        return m_ItemHistoryVersion;
      }
      set
      {
        m_ItemHistoryVersion = value;
      }
    }

    public aaTimeStampRules ItemTimeStampRule
    {
      get
      {
        return m_ItemTimeStampRule;
      }
      set
      {
        m_ItemTimeStampRule = value;
      }
    }

    public aaQualityRules ItemQualityRule
    {
      get
      {
        return m_ItemQualityRule;
      }
      set
      {
        m_ItemQualityRule = value;
      }
    }

    public aaStateCalculation ItemStateCalculation
    {
      get
      {
        return m_ItemStateCalculation;
      }
      set
      {
        m_ItemStateCalculation = value;
      }
    }

    public string ItemState
    {
      get
      {
        return m_ItemState;
      }
      set
      {
        m_ItemState = value;
      }
    }

    public bool ItemGetSummaryData
    {
      get
      {
        return m_bGetSummaryData;
      }
      set
      {
        m_bGetSummaryData = value;
      }
    }

    public int ItemSummaryFrequency
    {
      get
      {
        return m_iSummaryFrequency;
      }
      set
      {
        m_iSummaryFrequency = value;
      }
    }

    /// <summary>
    /// The live-mode fields that follow hold the item's live schedule: whether start and cycle must
    /// be recomputed, the next start times, the cycle boundary and the cycle length. The
    /// constructors give them their first values.
    /// </summary>
    public bool ItemMustRefreshLiveStartAndCycle
    {
      get
      {
        return m_bMustRefreshLiveStartAndCycle;
      }
      set
      {
        m_bMustRefreshLiveStartAndCycle = value;
      }
    }

    public TimeSpan ItemLiveCycleTimeSpan
    {
      get
      {
        return m_LiveCycleTimeSpan;
      }
      set
      {
        m_LiveCycleTimeSpan = value;
      }
    }

    public DateTime ItemNextStartTimeForLiveMode
    {
      get
      {
        return m_NextStartTimeForLiveMode;
      }
      set
      {
        m_NextStartTimeForLiveMode = value;
      }
    }

    public bool ItemMoveToNewStartTime
    {
      get
      {
        return m_bMoveToNewStartTime;
      }
      set
      {
        m_bMoveToNewStartTime = value;
      }
    }

    public DateTime ItemNextFullRefreshStartTimeForLiveMode
    {
      get
      {
        return m_NextFullRefreshStartTimeForLiveMode;
      }
      set
      {
        m_NextFullRefreshStartTimeForLiveMode = value;
      }
    }

    public DateTime ItemNextCycleBoundary
    {
      get
      {
        return m_NextCycleBoundary;
      }
      set
      {
        m_NextCycleBoundary = value;
      }
    }

    public aaRetrievalMode ItemLastLiveRetrievalMode
    {
      get
      {
        return m_ItemLastLiveRetrievalMode;
      }
      set
      {
        m_ItemLastLiveRetrievalMode = value;
      }
    }

    public bool IsValueAtCursorEmpty
    {
      get
      {
        return m_isValueAtCursorEmpty;
      }
      set
      {
        m_isValueAtCursorEmpty = value;
      }
    }

    public string ItemAnalogFilter
    {
      get
      {
        return m_ItemAnalogFilter;
      }
      set
      {
        m_ItemAnalogFilter = value;
      }
    }

    public bool ItemPhantomFilter
    {
      get
      {
        return m_ItemPhantomFilter;
      }
      set
      {
        m_ItemPhantomFilter = value;
      }
    }

    public string ItemUserDefinedQuery
    {
      get
      {
        return m_ItemUserDefinedQuery;
      }
      set
      {
        m_ItemUserDefinedQuery = value;
      }
    }

    public bool HasUOMLicenseFailedValue
    {
      get
      {
        // True when any stored row has an aaQD value of 33. A row whose aaQD is DBNull cannot be
        // cast to int here.
        if (m_data.Rows.Count > 0)
        {
          foreach (DataRow row in m_data.Rows)
          {
            if (33 == (int)row["aaQD"])
              return true;
          }
        }
        return false;
      }
    }
    #endregion ITrendItem implemention

    #region misc functionality

    /// <summary>
    /// Re-fetch the tag object to reflect any data definition changes
    /// </summary>
    /// <param name="servers"></param>
    public void RefreshTag( IServersInterface servers )
    {
      // Replaces m_tag with a freshly created tag of the same server and name. A null m_tag is
      // left null. The unit list and value range are not reloaded.
      if (null == servers) {
        throw new ArgumentNullException( "servers" );
      }

      if (null != m_tag) {
        string serverName = m_tag.Server.Name;
        string tagName = m_tag.Name;
        m_tag = servers.CreateTag( serverName, tagName, false );
      }
    }

    public override string ToString()
    {
      return Name;
    }
    #endregion overrides

    #region internal implementation
    public void SetPointColors()
    {
      // Target region colours run first with restore on, resetting every point; limit excursions
      // run second with restore off, so limit pens overwrite only the points that exceed a limit.
      AnnunciateTargetRegionExcursions( true );
      AnnunciateLimitExcursions( false );
      //*
      //* RT Trending
      //*
      if (m_trend.RTTrendControlMode)
      {
        //*
        //* Data Giving Excpetion
        //*
        if (Points.Count > 0)
        {
          // In real-time mode each point's uncertain-quality opacity is applied once colours are
          // settled.
          this.SetOpacity();
        }
      }
      else
      {
        // Outside real-time mode, an opacity gradient may be applied instead; see
        // ApplyTraceGradient.
        ApplyTraceGradient();
      }
    }

    public void SetOpacity()
    {
      // The points are assumed to be aaTrendPoint objects, since each is cast to that type.
      foreach (aaTrendPoint apoint in Points)
      {
        apoint.SetUncertainOpacity();
      }
    }

    public bool IsOutOfRange( double value )
    {
      // The comparisons are strict, so values equal to BottomY or TopY count as in range.
      return value < m_bottomY || m_topY < value;
    }

    //if data exists, before start time, start wherever data starts, otherwise start at start time exactly
    internal DateTime ComputeStartTime( DateTime startTime )
    {
      // Returns the newer of the newest stored row time and startTime. Rows ending at 10:05 with a
      // start of 10:00 give 10:05; an empty table gives MinValue, so startTime is returned.
      DateTime diTime = NewestDataTime;
      return diTime > startTime ? diTime : startTime;
    }

    public void SetOriginalRange()
    {
      // Both values go through their setters, so each change raises a display-changed event.
      if (null != m_tag)
      {
        TopY = m_tag.MaxEU;
        BottomY = m_tag.MinEU;
      }
      else
      {
        TopY = 100;
        BottomY = 0;
      }
      EnsureSafeTopBottom();
    }

    public bool LoadTargetRegionFromFile( String source )
    {
      // The region type is chosen by TargetRegion.CreateInstance, so it matches the current chart
      // type. Only a successful load replaces the region, recolours traces and marks the display
      // and the chart for update; the error text is not passed back to the caller.
      string errorMessage = "";
      aaTargetRegion targetRegion = TargetRegion.CreateInstance();
      bool bLoadOK = targetRegion.LoadFromSource( source, ref errorMessage );
      if (bLoadOK) {
        TargetRegion = targetRegion;
        Trend.UpdateTraceColoring();
        Trend.InvalidateDisplay = true;
        Trend.Dirty = true;
      }
      return bLoadOK;
    }

    public bool HasTargetRegionChanged( aaTargetRegion region )
    {
      // Compares with the stored region of the same type, or with a new empty one when none is
      // stored. Null and any other type count as changed.
      if (region is aaTrendTargetRegion) {
        return !TrendTargetRegion.Equals( region );
      }
      else if (region is aaXYTargetRegion) {
        return !XYTargetRegion.Equals( region );
      }
      return true;
    }

    internal void SetNormalizedMinMaxValues( double min, double max )
    {
      // No ordering check is made; min is expected to be below max, or the mapping direction
      // flips.
      m_normalizedMinimum = min;
      m_normalizedMaximum = max;
    }

    public double ToNormalized( double scaledValue )
    {
      // Linear map from BottomY..TopY onto the normalized range, clamped to it. With a range of
      // 0..200 and a normalized range of 0..100, a value of 50 maps to 25, and 300 maps to 150,
      // which is clamped to 100.
      return Math.Min( m_normalizedMaximum, Math.Max( m_normalizedMinimum, ToUnclippedNormalized( scaledValue ) ) );
    }

    private double ToUnclippedNormalized( double scaledValue )
    {
      // EnsureSafeTopBottom runs before the division; when TopY equals BottomY it widens the
      // range, which changes the item's range and raises display-changed events.
      EnsureSafeTopBottom();
      return (m_normalizedMaximum - m_normalizedMinimum) / (TopY - BottomY) * (scaledValue - BottomY) + m_normalizedMinimum;
    }

    internal double ToYPixelValue( double scaledValue )
    {
      // Uses the unclipped value, so values outside the range map to pixels beyond the axis ends
      // instead of sticking to them.
      return Trend.GetValueAxis().ValueToPixelPosition( ToUnclippedNormalized( scaledValue ) );
    }

    internal double ToXPixelValue( double scaledValue )
    {
      // Uses the X item's own range, so XAxisTrendItem must be set before this is called.
      return Trend.GetTimeAxis().ValueToPixelPosition( ((aaTrendItem)XAxisTrendItem).ToUnclippedNormalized( scaledValue ) );
    }

    public double FromNormalized( double normalizedValue )
    {
      EnsureSafeTopBottom();
      // Inverse of the unclipped mapping. With the same 0..200 and 0..100 ranges, normalized 25
      // maps back to 50. It is not clamped.
      return (TopY - BottomY) / (m_normalizedMaximum - m_normalizedMinimum) * (normalizedValue - m_normalizedMinimum) + BottomY;
    }

    internal void ScaleValues()
    {
      // The range is made safe once before every point recomputes its normalized value.
      EnsureSafeTopBottom();
      foreach (aaTrendPoint point in Points) {
        point.ScaleValue();
      }
    }

    internal double ScaleValue( double value )
    {
      // events and (non-state) string values are drawn at the fixed position
      if (!Trend.RTTrendControlMode || null != Tag) {
        // Event points always sit at FixedPosition, whatever their value.
        if (aaTagType.Event == Tag.TypeAsTagType) {
          return ToNormalized( FixedPosition );
        }
        // String points also sit at FixedPosition unless the last retrieval was ValueState or
        // RoundTrip.
        if (aaTagType.String == Tag.TypeAsTagType
            && aaRetrievalMode.ValueState != LastRetrievalMode
            && aaRetrievalMode.RoundTrip != LastRetrievalMode) {
          return ToNormalized( FixedPosition );
        }
      }
      return ToNormalized( value );
    }

    private void ScaleTimes()
    {
      // Each point recomputes its own normalized time.
      foreach (aaTrendPoint point in Points) {
        point.ScaleTime();
      }
    }

    #endregion internal implementation

    #region private

    private void AnnunciateTargetRegionExcursions( bool bRestoreColor )
    {
      // In special-colour excursion mode the selected item's drawable region does the colouring
      // itself and nothing else is done.
      if (aaTargetRegionExcursionType.ShowWithSpecialColor == Trend.TargetRegionExcursionType && IsSelectedItem) {
        aaTargetRegion targetRegion = TargetRegionToDraw;
        if (null != targetRegion) {
          targetRegion.AnnunciateExcursions( this, bRestoreColor );
          return;
        }
      }

      // Without restore, points keep whatever colours they already have.
      if (bRestoreColor) {
        //*
        //* 2nd location to set the RealTime Trend Trace config
        //*
        if (!m_trend.RTTrendControlMode)
        {
          // Outside real-time mode each non-empty point's own pen is cleared, so it falls back to
          // the series look.
          foreach (aaTrendPoint apoint in Points) {
            if (!apoint.Empty) {
              apoint.Pen = null;
            }
          }
        }
        else
        {
          Color c;
          ChartDashStyle pattern;
          int width;


          // In real-time mode colours are set point by point. The selected item with highlighting
          // on gets the chart's highlight colour, a solid line and the highlight width; any other
          // item gets its own pen settings.
          if (this.IsSelected && this.Trend.HighlightCurrentTag)
          {
            c = this.Trend.HighlightColor;
            pattern = aaChartControl.PenStyleToChartPenStyle(DashStyle.Solid);
            width = this.Trend.HighlightPenWidth;
          }
          else
          {
            c = this.PenColor;
            pattern = aaChartControl.PenStyleToChartPenStyle(this.PenDashStyle);
            width = this.PenWidth;
          }

          // Each property is assigned only when it differs. Markers follow the point colour, and
          // points whose m_quality equals 64 also get the uncertain-quality styling.
          foreach (aaTrendPoint apoint in Points)
          {
            if (!apoint.Empty)
            {
              if (apoint.Color != c) apoint.Color = c;
              if (apoint.BorderStyle != pattern) apoint.BorderStyle = pattern;
              if (apoint.BorderWidth != width) apoint.BorderWidth = width;
              if (apoint.MarkerColor != apoint.Color) apoint.MarkerColor = apoint.Color;
              apoint.ApplyRelativeThicknessandOpacity();
              // The real-time check repeats the branch condition, so every non-empty point with
              // m_quality 64 in this loop is updated.
              if (m_trend.RTTrendControlMode && apoint.m_quality == 64)
              {
                apoint.UpdateTrendPointUncertain();
              }
            }
          }
        }
      }
    }

    private void AnnunciateLimitExcursions( bool bRestoreColor )
    {
      // Retrieving limit values from the tag does not make sense for the XY Scatter plot, hence the null value for the Y trend item.
      // Retrieving limit values from the X Axis aaTrendItem instead of the tag is quite complex, so the documentation will suggest that they do not have limit annunciations.     
      aaTrendItem yItem;
      aaTrendItem xItem;
      // Outside real-time mode, Y limits apply only to tag types other than Complex, Discrete,
      // Event, String and None; X limits apply only in a scatter plot whose X item is an Analog
      // tag. In real-time mode only Y limits are checked.
      if(!m_trend.RTTrendControlMode)
      {
        // validTagType is false for Complex, Discrete, Event, String and None tags, so only the
        // remaining types get Y limit checks.
        bool validTagType = !(aaTagType.Complex == Tag.TypeAsTagType || aaTagType.Discrete == Tag.TypeAsTagType || aaTagType.Event == Tag.TypeAsTagType || aaTagType.String == Tag.TypeAsTagType || aaTagType.None == Tag.TypeAsTagType);

        yItem = validTagType ? this : null;
        // The X item needs an existing X index and an Analog tag; otherwise xItem is null and no X
        // limits are checked.
        xItem = Trend.IsXYScatterPlotChartType && HasXAxisTrendItem && aaTagType.Analog == XAxisTrendItem.Tag.TypeAsTagType ? XAxisTrendItem as aaTrendItem : null;       
      }
      else
      {
        yItem = this; //*RTT
        xItem = null;
      }
      

      // Each non-empty point's pen is chosen from the value of the point before it. The first
      // point uses its own value.
      double previousPointValue = 0;
      double previousXPointValue = 0;

      if (Points.Count > 0) {
        aaTrendPoint firstpoint = (aaTrendPoint)Points[0];
        previousPointValue = firstpoint.Value;
        previousXPointValue = firstpoint.XPointValue;

        foreach (object pointObject in Points) {
          aaTrendPoint point = (aaTrendPoint)pointObject;
          if (!point.Empty) {
            aaPenProperties appropriatePen = null;
            int severity = 0;

            //++ Corruption of chart when Live Mode and Progress Indicator are enabled.
            if(yItem != null)
              LimitExcursionPen(yItem, previousPointValue, ref appropriatePen, ref severity);

            if(xItem != null)
              LimitExcursionPen(xItem, previousXPointValue, ref appropriatePen, ref severity);

            // Without restore a point keeps its existing pen unless a limit was exceeded.
            if (null != appropriatePen || bRestoreColor) {
              point.Pen = appropriatePen;
            }
            // The previous values advance only on non-empty points, so empty points are skipped
            // when finding the value before a point.
            previousPointValue = point.Value;
            previousXPointValue = point.XPointValue;
          }
        }
      }
    }

    private static void LimitExcursionPen( aaTrendItem item, double pointValue, ref aaPenProperties pen, ref int severity )
    {
      // Severity goes 0, then 1 for Hi/Lo, then 2 for HiHi/LoLo. Calls already at severity 2 do
      // nothing, and Hi/Lo are checked only below severity 1, so a second call for the X item can
      // raise but never lower the first. Example: with Hi 80 and HiHi 90, a value of 95 gets the
      // HiHi pen and severity 2; a value of exactly 90 gets the Hi pen, since comparisons are
      // strict.
      if (null != item && item.Trend.LimitsVisible && severity < 2) {
        aaChartControl trend = item.Trend;
        double limitValue = 0;
        if (trend.HiHiLimit.LimitExcursionVisible) {
          if (item.GetLimitValue( "HiHi", ref limitValue )) {
            if (pointValue > limitValue) {
              severity = 2;
              pen = trend.HiHiLimit.LimitExcursionPen;
              return;
            }
          }
        }
        if (trend.LoLoLimit.LimitExcursionVisible) {
          if (item.GetLimitValue( "LoLo", ref limitValue )) {
            if (pointValue < limitValue) {
              severity = 2;
              pen = trend.LoLoLimit.LimitExcursionPen;
              return;
            }
          }
        }
        // Hi and Lo are checked only while no limit has matched yet.
        if (severity < 1) {
          if (trend.HiLimit.LimitExcursionVisible) {
            if (item.GetLimitValue( "Hi", ref limitValue )) {
              if (pointValue > limitValue) {
                severity = 1;
                pen = trend.HiLimit.LimitExcursionPen;
                return;
              }
            }
          }
          if (trend.LoLimit.LimitExcursionVisible) {
            if (item.GetLimitValue( "Lo", ref limitValue )) {
              if (pointValue < limitValue) {
                severity = 1;
                pen = trend.LoLimit.LimitExcursionPen;
                return;
              }
            }
          }
        }
      }
    }

    private void EnsureSafeTopBottom()// make sure TopY is not equal to BottomY
    {
      // Only the exact-equality case is handled. For example, 5 and 5 become TopY 7 and BottomY 4.
      // Both changes go through the setters and raise events.
      if (TopY == BottomY) {
        TopY += 2;
        BottomY -= 1;
      }
    }

    public static List<string> GetSameDimensionUnitsAsOriginal( aaTag tag )
    {
      // Returns null for a missing tag or a tag without a server; callers such as the constructor
      // store that null as it is.
      if (null == tag || null == tag.Server) {
        return null;
      }

      IServerInterface server = tag.Server as IServerInterface;
      // Logs on when needed; the logon error text is not used.
      if (!server.LoggedOn)
      {
        string error;
        server.LogOn(out error);
      }
      // The units returned share the dimension of the tag's original units.
      return server.GetSameDimensionEnggUnits( tag.OriginalUnits );
    }

    internal void CreateXml( XmlDocument doc, XmlElement element )
    {
      // The tools object is disposed when the block ends, whether or not writing succeeds.
      using (aaXmlTools t = new aaXmlTools( doc, element )) {
        // Real-time items save the pen's tag name, an empty server and the pen units. Tag items
        // save tag and server names, display and original units and the dimension-colour flag.
        // CreateFromXml reads these attribute names back.
        if (m_trend.RTTrendControlMode) {
          t.AddNewAttribute( "TAG_NAME", m_penData.RTTagName );
          t.AddNewAttribute( "SERVER_NAME", "" );
          t.AddNewAttribute( "ORIGINALUNIT", m_penData.Units );
        }
        else {
          t.AddNewAttribute( "TAG_NAME", m_tag.Name );
          t.AddNewAttribute( "SERVER_NAME", m_tag.Server.Name );
          t.AddNewAttribute( "DISPLAYUNIT", m_tag.Units );
          t.AddNewAttribute( "ORIGINALUNIT", m_tag.OriginalUnits );
          t.AddNewAttribute( "ISDCOLOR", m_tag.ApplyDimensionColor );
        }
        t.AddNewAttribute( "VISIBLE", m_visible );
        t.AddNewAttribute( "FORMAT", m_format );
        t.AddNewAttribute( "DECIMAL_PLACES", m_decimalPlaces );
        t.AddNewAttribute( "AUTO_PRECISION", m_bAutoPrecision );
        aaPenProperties.AddAttributes( t, m_color, m_width, m_dashStyle );
        t.AddNewAttribute( "BOTTOM_Y", m_bottomY );
        t.AddNewAttribute( "TOP_Y", m_topY );
        t.AddNewAttribute( "TREND_TYPE", m_trendType );
        t.AddNewAttribute( "TIME_OFFSET", m_timeOffset );
        // X_AXIS_TAG is written only when an X item is set; reading falls back to -1 when it is
        // absent.
        if (-1 != m_xAxisTrendItemIndex) {
          t.AddNewAttribute( "X_AXIS_TAG", m_xAxisTrendItemIndex );
        }
        // The target region goes into a child element that holds its visibility and both region
        // types; null regions are passed to ToXml as they are.
        aaXmlTools targetRegionTools = t.AddChildTool( "targetRegion" );
        targetRegionTools.AddNewAttribute( "VISIBLE", m_targetRegionVisible );
        aaTargetRegion.ToXml( m_trendTargetRegion, targetRegionTools );
        aaTargetRegion.ToXml( m_xyTargetRegion, targetRegionTools );
        t.AddNewAttribute( "PREDICTIVE_OPACITY", m_iItemPredictiveOpacity );


        t.AddNewAttribute( "SELECTED_TAG", m_bIsSelected );

        t.AddNewAttribute( "RETRIEVAL_STYLE_OPTION", m_ItemStyleSelection );

        t.AddNewAttribute( "RETRIEVAL_STYLE_LANGUAGE", m_ItemLastStyleLanguage );

          
        
        t.AddNewAttribute("RETRIEVAL_MODE", m_ItemRetrievalMode);
        t.AddNewAttribute("QUERY_ROW_LIMIT", m_iItemRowLimit); 
        t.AddNewAttribute("USE_AUTO_CYCLES", m_bItemUseAutoCycles); 
        t.AddNewAttribute("USE_RESOLUTION", m_bItemUseResolution);
        t.AddNewAttribute("CYCLE_COUNT", m_iItemCycleCount); 
        t.AddNewAttribute("RESOLUTION", m_iItemResolution); 
        t.AddNewAttribute("INTERPOLATION_TYPE", m_ItemInterpolationType);
        t.AddNewAttribute("TIME_DEADBAND", m_iItemTimeDeadband);
        t.AddNewAttribute("VALUE_DEADBAND", m_dItemValueDeadband);
        t.AddNewAttribute("HISTORY_VERSION", m_ItemHistoryVersion);
        t.AddNewAttribute("TIMESTAMP_RULE", m_ItemTimeStampRule);
        t.AddNewAttribute("QUALITY_RULE", m_ItemQualityRule);
        t.AddNewAttribute("STATE_CALCULATION", m_ItemStateCalculation);
        t.AddNewAttribute("STATE", m_ItemState);
        t.AddNewAttribute("ANALOG_FILTER", m_ItemAnalogFilter);
        t.AddNewAttribute("PHANTOM_FILTER", m_ItemPhantomFilter);
        t.AddNewAttribute("NUMBER", m_serialNumber);
        

        // Version strings are compared as numbers, so a trend file version of "2" is above "1".
        // Only then are the alias, description, expression and type attributes written, and only
        // for tag items outside real-time mode.
        if (Convert.ToDouble(Trend.TrendFileVersion) > Convert.ToDouble(s_trendFilePreviousVersion))
        {
          if ((null != m_tag) && !(m_trend.RTTrendControlMode))
            {
              t.AddNewAttribute("ISEXPRESSION", m_tag.IsExpression);  
              t.AddNewAttribute("ISALIASCHANGED", m_tag.IsAliasChanged);

              // An empty alias is saved as the tag name, and an empty description as an empty
              // string.
              if (string.IsNullOrEmpty(m_tag.Alias))
              {
                  t.AddNewAttribute("ALIAS", m_tag.Name);
              }
              else
              {
                  t.AddNewAttribute("ALIAS", m_tag.Alias);
              }

              if (string.IsNullOrEmpty(m_tag.Description))
              {
                  t.AddNewAttribute("DESCRIPTION", string.Empty);
              }
              else
              {
                  t.AddNewAttribute("DESCRIPTION", m_tag.Description);
              }

              t.AddNewAttribute("TYPEASTAGTYPE", m_tag.TypeAsTagType);             
            }
        }
      }
    }

    internal static aaTrendItem CreateFromXml( aaChartControl trend, XmlElement element, IServersInterface servers, string newServerName, string trendFileVersion )
    {
      // Creates the tag by name from the saved server, or from newServerName when given. It then
      // builds the item through the tag constructor, which loads chart defaults, and overwrites
      // fields from the attributes present. The tags are read with the same names CreateXml
      // writes.
      using (aaXmlTools t = new aaXmlTools( element )) {
        string tagName = t.StringAttribute( "TAG_NAME" );
        string serverName = t.StringAttribute( "SERVER_NAME" );
        // A non-empty newServerName replaces the saved server name.
        if (null != newServerName && newServerName.Length > 0) {
          //*
          //* Server Name changed; needed for localization
          //*
          serverName = newServerName;
        }
        // The tag is created before any attribute reading, and it is dereferenced without a null
        // check.
        aaTag tag = servers.CreateTag(serverName,tagName,false);
        aaTrendValueFormat format = aaTrendValueFormat.Decimal;
        //compatible with older trend files
        if (Convert.ToDouble(trendFileVersion) > Convert.ToDouble(s_trendFilePreviousVersion))
        {
          // These attributes are read only from files with a version above "1", matching what
          // CreateXml writes.
          tag.Alias = t.StringAttribute("ALIAS");
          tag.Description = t.StringAttribute("DESCRIPTION");

          // A missing or empty flag reads as false; otherwise it must parse as a boolean.
          if (string.IsNullOrEmpty(t.StringAttribute("ISALIASCHANGED")))
          {
            tag.IsAliasChanged = false;
          }
          else
          {
            tag.IsAliasChanged = Convert.ToBoolean(t.StringAttribute("ISALIASCHANGED"));               
          }

          if (string.IsNullOrEmpty(t.StringAttribute("ISEXPRESSION")))
          {
            tag.IsExpression = false;
          }
          else
          {
            tag.IsExpression = Convert.ToBoolean(t.StringAttribute("ISEXPRESSION"));
          }

          // Type names map onto aaTagType; any other text, or none, gives None.
          switch (t.StringAttribute("TYPEASTAGTYPE"))
          {
            case "Analog":
              tag.TypeAsTagType = aaTagType.Analog;
              break;
            case "Discrete":
              tag.TypeAsTagType = aaTagType.Discrete;
              break;
            case "String":
              tag.TypeAsTagType = aaTagType.String;
              break;
            case "Complex":
              tag.TypeAsTagType = aaTagType.Complex;
              break;
            case "Event":
              tag.TypeAsTagType = aaTagType.Event;
              break;
            case "Summary":
              tag.TypeAsTagType = aaTagType.Summary;
              break;
            default:
              tag.TypeAsTagType = aaTagType.None;
              break;
          }
        }

        // When both unit attributes exist they are used directly. Otherwise each falls back to the
        // tag's current Units. Original units are left alone in real-time mode.
        if (null != t.StringAttribute("ORIGINALUNIT") && null != t.StringAttribute("DISPLAYUNIT"))
        {
          if (!trend.RTTrendControlMode)
          {
            tag.OriginalUnits = t.StringAttribute("ORIGINALUNIT");
          }
          tag.Units = t.StringAttribute("DISPLAYUNIT");
        }
        else
        {
          // Here the tag's current Units serve as the default for whichever unit attribute is
          // missing.
          if (!trend.RTTrendControlMode)
          {
            tag.OriginalUnits = t.StringAttribute("ORIGINALUNIT", tag.Units);
          }
          tag.Units = t.StringAttribute("DISPLAYUNIT", tag.Units);
        }

        string formatattr = t.StringAttribute( "FORMAT" );
        // A format name that does not parse is ignored and Decimal is kept.
        if (null != formatattr) {
          try {
            format = (aaTrendValueFormat)Enum.Parse( typeof( aaTrendValueFormat ), formatattr );
          }
          catch (ArgumentException) {
          }
        }
        int decplaces = t.IntAttribute( "DECIMAL_PLACES", 0 );
        bool autoPrecision = t.BoolAttribute( "AUTO_PRECISION", false );

        // The dimension-colour flag is read only outside real-time mode and stays false otherwise.
        bool bApplyDimensionColor = false;
        if (!trend.RTTrendControlMode)
        {
          bApplyDimensionColor = t.BoolAttribute("ISDCOLOR", false);
          tag.ApplyDimensionColor = bApplyDimensionColor;
        }

        // Pen colour, width and dash style are read from the same element by aaPenProperties.
        aaTrendItem item = new aaTrendItem( trend, tag, aaPenProperties.CreateFromXml( element ), decplaces, format, autoPrecision );

        // The following fields are passed by reference so the XML reader can update them in place,
        // and they are written directly, so no display-changed events fire while loading.
        t.BoolAttribute( "VISIBLE", ref item.m_visible );
        //use the high fidelity double attribute read to parse these locale insensitive double values in order to deal with the case where we
        //have an argentina locale computer trying to open a file saved earlier on english locale computer, since that locale uses commas instead
        //of periods.
        t.DeprecatedDoubleAttribute("BOTTOM_Y", ref item.m_bottomY);
        t.DeprecatedDoubleAttribute("TOP_Y", ref item.m_topY);

        // The trend type is written to the field directly. For Auto, the internal type is resolved
        // again, and only if it changed is the chart told to re-apply the type and raise the
        // event. An unknown name keeps the constructor's type.
        string trendTypeAttr = t.StringAttribute( "TREND_TYPE" );
        if (trendTypeAttr != null) {
          try {
            item.m_trendType = (aaTrendType)Enum.Parse( typeof( aaTrendType ), trendTypeAttr );
            // The old and new internal types are compared so the chart is only updated when the
            // resolved type really changed.
            if (aaTrendType.Auto == item.TrendType) {
              aaTrendType oldInternalTrendTypeForAuto = item.InternalTrendType;
              item.SetInternalTrendTypeForAuto();
              aaTrendType newInternalTrendTypeForAuto = item.InternalTrendType;
              if (oldInternalTrendTypeForAuto != newInternalTrendTypeForAuto) {
                item.Trend.SetTrendType( item );
                item.Trend.FireTrendItemDisplayChanged( item );
              }
            }
          }
          catch (ArgumentException) {
          }
        }
        // A missing TIME_OFFSET keeps the zero offset; a missing X_AXIS_TAG gives -1, meaning no X
        // item.
        item.m_timeOffset = t.TimeSpanAttribute( "TIME_OFFSET", item.m_timeOffset );
        item.m_xAxisTrendItemIndex = t.IntAttribute( "X_AXIS_TAG", -1 );
        // The child element is optional. Both region types are read from it, each starting from a
        // fresh instance.
        aaXmlTools targetRegionTools = t.SelectChildTool( "targetRegion" );
        if (null != targetRegionTools) {
          targetRegionTools.BoolAttribute( "VISIBLE", ref item.m_targetRegionVisible );
          item.m_trendTargetRegion = (aaTrendTargetRegion)aaTargetRegion.FromXml( targetRegionTools.Element, new aaTrendTargetRegion() );
          item.m_xyTargetRegion = (aaXYTargetRegion)aaTargetRegion.FromXml( targetRegionTools.Element, new aaXYTargetRegion() );
        }


        // The selected flag is restored directly into m_bIsSelected.
        t.BoolAttribute("SELECTED_TAG", ref item.m_bIsSelected);

        // A saved style name belongs to the language it was saved in. When that language differs
        // from the current one, the name is translated with GetStyle; if no match is found, the
        // localized custom style name is used. Example: a style saved under "fr-FR" opened under
        // "en-US", with no fallback or neutral language, is looked up from "fr-FR" into "en-US".
        string retrievalStyleOption = t.StringAttribute("RETRIEVAL_STYLE_OPTION");
        if (retrievalStyleOption != null)
        {
          item.ItemStyleSelection = retrievalStyleOption;
        }
        string retrievalStyleLanguage = t.StringAttribute("RETRIEVAL_STYLE_LANGUAGE");
        if (retrievalStyleLanguage != null)
        {
          item.ItemStyleLanguage = retrievalStyleLanguage;
          string retrievalStyle = item.ItemStyleSelection;
          aaRetrievalStyle style = aaRetrievalStyle.Custom;
          // With a fallback language, the style is translated only when the saved language differs
          // from it.
          if (item.UsesFallbackLanguage)
          {
            string fallbackLanguage = item.FallbackLanguage;
            if (retrievalStyleLanguage.CompareTo(fallbackLanguage) != 0)
            {
              aaRetrievalStyles.GetStyle(retrievalStyleLanguage, fallbackLanguage, ref retrievalStyle, ref style);
              if (retrievalStyle.Length == 0)
              {
                item.ItemStyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
              }
              else
              {
                item.ItemStyleSelection = retrievalStyle;
              }
              item.ItemStyleLanguage = fallbackLanguage;
            }
          }
          else
          {
            string fallbackLanguage = "";
            // With neutral languages, the target language is the two-letter culture name, such as
            // "en".
            if (item.UsesNeutralStyleLanguage)
            {
              fallbackLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
              if (item.ItemStyleLanguage.CompareTo(fallbackLanguage) != 0)
              {
                aaRetrievalStyles.GetStyle(item.ItemStyleLanguage, fallbackLanguage, ref retrievalStyle, ref style);
                if (retrievalStyle.Length == 0)
                {
                  item.ItemStyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
                }
                else
                {
                  item.ItemStyleSelection = retrievalStyle;
                }
                item.ItemStyleLanguage = fallbackLanguage;
              }
            }
            else
            {
              // Otherwise the target language is the full culture name, such as "en-US".
              fallbackLanguage = CultureInfo.CurrentCulture.Name;
              if (item.ItemStyleLanguage.CompareTo(fallbackLanguage) != 0)
              {
                aaRetrievalStyles.GetStyle(item.ItemStyleLanguage, fallbackLanguage, ref retrievalStyle, ref style);
                if (retrievalStyle.Length == 0)
                {
                  item.ItemStyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
                }
                else
                {
                  item.ItemStyleSelection = retrievalStyle;
                }
                item.ItemStyleLanguage = fallbackLanguage;
              }
            }
          }
          // Loads the final style for the settled language; a user-defined style also brings in
          // its query text.
          aaRetrievalStyles.GetStyle(item.ItemStyleLanguage, item.ItemStyleLanguage, ref retrievalStyle, ref style); //load customized style from ini
          if (style.Equals(aaRetrievalStyle.UserDefined))
          {
            item.ItemUserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
          }
        }

        // Enum attributes that are missing or do not parse keep the values the constructor copied
        // from the chart options.
        string retrievalMode = t.StringAttribute("RETRIEVAL_MODE");
        if (retrievalMode != null)
        {
          try
          {
            item.ItemRetrievalMode = (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), retrievalMode);
          }
          catch (ArgumentException)
          {        
          }
        }
        // Numeric and boolean settings are read straight into the fields, keeping the constructor
        // values when the attribute is absent.
        t.IntAttribute("QUERY_ROW_LIMIT", ref item.m_iItemRowLimit);
        t.BoolAttribute("USE_AUTO_CYCLES", ref item.m_bItemUseAutoCycles);
        t.BoolAttribute("USE_RESOLUTION", ref item.m_bItemUseResolution);
        t.IntAttribute("CYCLE_COUNT", ref item.m_iItemCycleCount);
        t.IntAttribute("RESOLUTION", ref item.m_iItemResolution);
        t.IntAttribute("PREDICTIVE_OPACITY", ref item.m_iItemPredictiveOpacity);
        string interpolationType = t.StringAttribute("INTERPOLATION_TYPE");
        if (interpolationType != null)
        {
            try
            {
              item.ItemInterpolationType = (aaInterpolationType)Enum.Parse(typeof(aaInterpolationType), interpolationType);
            }
            catch (ArgumentException)
            {
            }
        }
        t.IntAttribute("TIME_DEADBAND", ref item.m_iItemTimeDeadband);
        t.DoubleAttribute("VALUE_DEADBAND", ref item.m_dItemValueDeadband);
        string historyVersion = t.StringAttribute("HISTORY_VERSION");
        if (historyVersion != null)
        {
            try
            {
                item.ItemHistoryVersion = (aaRetrievalVersion)Enum.Parse(typeof(aaRetrievalVersion), historyVersion);
            }
            catch (ArgumentException)
            {
            }
        }
        string timeStampRule = t.StringAttribute("TIMESTAMP_RULE");
        if (timeStampRule != null)
        {
            try
            {
                item.ItemTimeStampRule = (aaTimeStampRules)Enum.Parse(typeof(aaTimeStampRules), timeStampRule);
            }
            catch (ArgumentException)
            {
            }
        }
        string qualityRule = t.StringAttribute("QUALITY_RULE");
        if (qualityRule != null)
        {
            try
            {
                item.ItemQualityRule = (aaQualityRules)Enum.Parse(typeof(aaQualityRules), qualityRule);
            }
            catch (ArgumentException)
            {
            }
        }
        string stateCalculation = t.StringAttribute("STATE_CALCULATION");
        if (stateCalculation != null)
        {
            try
            {
                item.ItemStateCalculation = (aaStateCalculation)Enum.Parse(typeof(aaStateCalculation), stateCalculation);
            }
            catch (ArgumentException)
            {
            }
        }
        string state = t.StringAttribute("STATE");
        if (state != null)
        {
            item.ItemState = state;
        }
        string analogFilter = t.StringAttribute("ANALOG_FILTER");
        if (analogFilter != null)
        {
            item.ItemAnalogFilter = analogFilter;
        }
        t.BoolAttribute("PHANTOM_FILTER", ref item.m_ItemPhantomFilter);
        // A missing NUMBER keeps the current serial number.
        item.Number = t.IntAttribute("NUMBER", item.m_serialNumber);
        return item;
      }
    }

    /// <summary>
    /// Given a tag, return a string that uniquely identifies it
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    private static string TagToIdentifier( aaTag tag )
    {
      // Stores tag.Name in the static m_tagname, which IdentifierToServerAndTag returns while
      // hierarchical names are selected.
      m_tagname = tag.Name;
      // With hierarchical names selected, the hierarchical name is used when it is not empty;
      // otherwise the plain tag name is used.
      if (m_HierarchicalNameSelected)
      {
        if (string.IsNullOrEmpty(tag.HierarchicalName))
        {
          return TagToIdentifier(tag.Name, tag.Server.Name);
        }
        return TagToIdentifier(tag.HierarchicalName, tag.Server.Name);
      }

      return TagToIdentifier(tag.Name, tag.Server.Name);
    }

    /// <summary>
    /// Given tag name and server name, return a string that uniquely identifies the tag
    /// </summary>
    /// <param name="tagName"></param>
    /// <param name="serverName"></param>
    /// <returns></returns>
    internal static string TagToIdentifier( string tagName, string serverName )
    {
      // For example, server "Hist1" and tag "Reactor.Temp" give "Hist1:Reactor.Temp".
      return serverName + ":" + tagName;
    }

    /// <summary>
    /// Given a tag identifier, return its component server and tag names
    /// Will throw ElleLix exception aaTrendItem_InvalidTagFormat in case of an invalid operation
    /// </summary>
    /// <param name="identifier"></param>
    /// <param name="serverName"></param>
    /// <param name="tagName"></param>
    internal static void IdentifierToServerAndTag( string identifier, out string serverName, out string tagName )
    {
      try
      {
        // Splits only at the first colon, so "S:a:b" gives server "S" and tag "a:b".
        string[] splits = identifier.Split( ":".ToCharArray(), 2 );
        serverName = splits[0];
        // While hierarchical names are selected, the tag name is the static m_tagname, the last
        // name passed to TagToIdentifier, rather than the text after the colon.
        tagName = m_HierarchicalNameSelected ? m_tagname : splits[1];
      }
      catch
      {
        // Any failure, such as an identifier with no colon when hierarchical names are off, is
        // rethrown as a localized invalid-format exception.
        throw new Exception( s_localizer.GetString( "aaTrendItem_InvalidTagFormat" ) );
      }
    }

    internal static object[] GetTrendItemValueFormats()
    {
      // Returns the shared static array itself, so callers see and share the same instance.
      object[] arr = s_trendValueFormats;
      return arr;
    }

    internal static object[] GetTrendItemDecimalPlaces()
    {
      return s_decimalPlaces;
    }
    #region Magic Numbers
    /// <summary>
    /// A value in engineering units where events and non-state strings are drawn; ScaleValue
    /// normalizes it. Both constructors start it at the middle of the pen range.
    /// </summary>
    public double FixedPosition
    {
      get {return m_fixedPosition;}
      set { m_fixedPosition = value; }
    }
    #endregion
    #endregion

    #region static COM methods
    [ComRegisterFunction]
    private static void ComRegister( Type t )
    {
      // COM registration and unregistration pass through to aaCOMInterop when the assembly is
      // registered.
      aaCOMInterop.ComRegister( t, false );
    }

    [ComUnregisterFunction]
    private static void ComUnregister( Type t )
    {
      aaCOMInterop.ComUnregister( t );
    }
        #endregion

    #region members

    private const int MILLISECONDS_IN_A_DAY = 86400000;
    private const int MILLISECONDS_IN_AN_HOUR = 3600000;
    private const int MILLISECONDS_IN_A_MINUTE = 60000;
    private const int MILLISECONDS_IN_A_SECOND = 1000;

    /// <summary>
    /// Positional column indexes. TIME_IDX through QUALITY_DETAIL_IDX follow CreateEmptyData's
    /// column order, and SOURCE_IDX and PARAMETER_IDX are the positions the real-time branch of
    /// PopulateRawListOfPoints reads as source and parameters.
    /// </summary>
    private const int TIME_IDX = 0;
    private const int VALUE_IDX = 2;
    private const int TEXT_VALUE_IDX = 3;
    private const int QUALITY_IDX = 4;
    private const int IN_SQL_QUALITY_IDX = 5;
    private const int QUALITY_DETAIL_IDX = 6;
    private const int SOURCE_IDX = 7;
    private const int PARAMETER_IDX = 8;

    /// <summary>
    /// Static, so one value is shared by every item; Name sets it and TagToIdentifier reads it.
    /// </summary>
    private static bool m_HierarchicalNameSelected;
    /// <summary>
    /// Last tag name handled by TagToIdentifier, shared by all items.
    /// </summary>
    private static string m_tagname;

    private RTPenData m_penData;
    private aaTag m_tag;
    private aaColorsEnum m_selectedColorsType;
    private List<string> m_unitList;
    private aaChartControl m_trend;
    private double m_normalizedMinimum;
    private double m_normalizedMaximum;
    private bool m_visible;
    private aaTrendValueFormat m_format;
    private int m_decimalPlaces;
    private bool m_bAutoPrecision;
    private Color m_color;
    private string m_PenName;
    private string m_PenDescription;
    private string m_PenUnits;
    private int m_width;
    private string m_penID;
    private DashStyle m_dashStyle;
    private double m_bottomY;
    private double m_topY;
    private string m_chartArea;
    private aaTrendType m_trendType;
    private TimeSpan m_timeOffset;
    /// <summary>
    /// Limit cache. Outside real-time mode it is filled from the tag on first use; in real-time
    /// mode it is filled only by SetLimitValues.
    /// </summary>
    private Hashtable m_limitValues;
    private aaRetrievalMode m_lastRetrievalMode;
    private int m_lastCycleCount;
    private int m_lastResolution;
    private string m_lastResolutionString;
    private double m_fixedPosition;
    private string m_uniqueID;
    /// <summary>
    /// Cached chart series found through UniqueID; see Series.
    /// </summary>
    private Dundas.Charting.WinControl.Series m_series;
    /// <summary>
    /// Raw rows with CreateEmptyData's columns plus any extra columns AddData copies in. PruneData
    /// and AddData can replace it with a sorted copy.
    /// </summary>
    private DataTable m_data;
    private aaTrendTargetRegion m_trendTargetRegion;
    private aaXYTargetRegion m_xyTargetRegion;

    /// <summary>
    /// Bit 1 of this column marks the first row of each retrieved result; PopulateRawListOfPoints
    /// passes it to AddPoint.
    /// </summary>
    private const string s_flagColumn = "aaFLAGS";
    private const int s_flagColumnFirstRecord = 1;

    private static aaLocalizer s_localizer;
    private static readonly aaStringObjectPair[] s_trendValueFormats;
    private static readonly object[] s_decimalPlaces;
    /// <summary>
    /// Copy of the chart's real-time flag. RebuildPoints sets it before populating points, so the
    /// static ExtendData can read it.
    /// </summary>
    private static bool IsRTTrendControlMode;
    /// <summary>
    /// Millisecond tolerance used by CloseEnough, read once in the static constructor.
    /// </summary>
    public static int TIME_TOLERANCE_MS;

    private List<aaTrendPoint> expiredPoints;

    /// <summary>
    /// -1 means no X axis item.
    /// </summary>
    private int m_xAxisTrendItemIndex = -1;
    private bool m_targetRegionVisible = true;
    private string m_ItemUserDefinedQuery = string.Empty;
    private List<Dundas.Charting.WinControl.Series> m_eventAndAlarmSeries = new List<Dundas.Charting.WinControl.Series>();
    private List<TagEvent> m_eventList = new List<TagEvent>();

    //*
    //* Expose History Paramters through Chart Control
    //*
    private string m_ItemStyleSelection;

    private string m_ItemLastStyleLanguage;

    private aaRetrievalMode m_ItemRetrievalMode;

    private int m_iItemRowLimit;

    private bool m_bItemUseAutoCycles;

    private bool m_bItemUseResolution;

    private int m_iItemCycleCount;

    private int m_iItemPredictiveOpacity;

    private int m_iItemResolution;

    private aaInterpolationType m_ItemInterpolationType;

    private int m_iItemTimeDeadband;

    private double m_dItemValueDeadband;

    private aaRetrievalVersion m_ItemHistoryVersion;

    private aaTimeStampRules m_ItemTimeStampRule;

    private aaQualityRules m_ItemQualityRule;

    private aaStateCalculation m_ItemStateCalculation;

    private string m_ItemState;

    private bool m_bGetSummaryData;

    private int m_iSummaryFrequency;

    private bool m_bMustRefreshLiveStartAndCycle;


    private DateTime m_NextStartTimeForLiveMode;

    private bool m_bMoveToNewStartTime;

    private DateTime m_NextFullRefreshStartTimeForLiveMode;

    private DateTime m_NextCycleBoundary;

    private aaRetrievalMode m_ItemLastLiveRetrievalMode;

    private TimeSpan m_LiveCycleTimeSpan;

    private bool m_bIsSelected;

    //Used for RT/Calculated/Device tags. for counting the live data piled during retrieving historical data
    private bool m_waitForHistory = false;

    /// <summary>
    /// Start of the live data window. ResetData sets it to now; RebuildPoints compares history rows
    /// against it and stops waiting 60 seconds after it.
    /// </summary>
    private DateTime m_liveDataStartTime = DateTime.MinValue;

    private string m_ItemAnalogFilter;

    private bool m_ItemPhantomFilter;

    private int m_serialNumber;

    /// <summary>
    /// Gets and Sets the Boolean value indicating whether the value at cursor is empty or not.
    /// </summary>
    private bool m_isValueAtCursorEmpty;

    #endregion members

    #region private
    /// <summary>
    /// Trend file versions above this carry the extra tag attributes.
    /// </summary>
    private const string s_trendFilePreviousVersion = "1";

    /// <summary>
    /// Win32 call that reads an integer from the Windows profile and returns nDefault when the key
    /// is absent.
    /// </summary>
    [System.Runtime.InteropServices.DllImport( "kernel32.dll", EntryPoint = "GetProfileInt" )]
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static extern int GetProfileInt(string lpAppName, string lpKeyName, int nDefault);

    /// <summary>
    /// True, so duplicate suppression compares a point only with earlier points of the same source.
    /// </summary>
    private static readonly bool bConsiderSourceWhenSuppressingDuplicates = true;

    /// <summary>
    /// Cached resolved type for Auto items, Line until SetInternalTrendTypeForAuto runs.
    /// </summary>
    private aaTrendType m_InternalTrendTypeForAuto = aaTrendType.Line;   // the default is Line

    #endregion private
    #region helper functions: build a series of aaTrendPoints

    /// <summary>
    /// Pairs Y and X points by time for a scatter plot. It returns seven counters, indexed by
    /// AddPoint's result codes and summed over both lists. Without an X item it returns seven zeros
    /// and adds no points.
    /// </summary>
    public static int[] PopulateListOfXYPoints( aaTrendItem yItem, IList points, DateTime yStartTime, DateTime yEndTime, DateTime serverTime )
    {
      if (null == yItem) {
        throw new ArgumentNullException( "yItem" );
      }
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }
      if (!yItem.HasXAxisTrendItem) {
        return new int[7];
      }

      ArrayList yPoints = new ArrayList();
      // Both lists are built from each item's raw rows; X uses the Y start time shifted into its
      // own timeline.
      int[] results = PopulateRawListOfPoints( yItem, yPoints, yItem.Data, yStartTime );
      aaTrendItem xItem = yItem.XAxisTrendItem as aaTrendItem;
      ArrayList xPoints = new ArrayList();
      // Translate converts the Y start time into the X item's time by swapping the offsets.
      int[] xResults = PopulateRawListOfPoints( xItem, xPoints, xItem.Data, Translate( yStartTime, yItem, xItem ) );

      int yIndex = 0;
      int xIndex = 0;
      while (true) {
        bool xRemaining = xIndex < xPoints.Count;
        bool yRemaining = yIndex < yPoints.Count;
        if (!xRemaining && !yRemaining) {
          break;
        }

        aaTrendPoint yPoint = yRemaining ? (aaTrendPoint)yPoints[yIndex] : null;
        DateTime yWhen = yRemaining ? yPoint.When : DateTime.MaxValue;
        // Walks both lists in time order like a merge. An exhausted list reports MaxValue, so the
        // other list drains. Points before yStartTime are skipped; X times are first shifted into
        // Y's timeline.
        if (yWhen < yStartTime) {
          yIndex++;
          continue;
        }

        aaTrendPoint xPoint = xRemaining ? (aaTrendPoint)xPoints[xIndex] : null;
        // X times are compared in the Y timeline. Example with tolerance 0: Y at 10:00:00 and
        // 10:00:10, X at 10:00:05. Y at :00 is earlier, so an X value is derived at :00. X at :05
        // is earlier than Y at :10, so a Y value is derived at :05. Finally Y at :10 gets a
        // derived X value.
        DateTime xWhen = xRemaining ? Translate( xPoint.When, xItem, yItem ) : DateTime.MaxValue;
        if (xWhen < yStartTime) {
          xIndex++;
        }
        else if (CloseEnough( yWhen, xWhen )) {
          // Points within tolerance are paired directly and both lists advance.
          points.Add( new aaXYPoint( xPoint, yPoint ) );
          xIndex++;
          yIndex++;
        }
        else if (yWhen < xWhen) {
          // derive the X value at the Y point's time
          points.Add( new aaXYPoint( DerivePoint( yPoint, xItem, xPoints, xIndex, xItem.InterpolateXYPoints ), yPoint ) );
          yIndex++;
        }
        else {
          // derive the Y value at the X point's time
          points.Add( new aaXYPoint( xPoint, DerivePoint( xPoint, yItem, yPoints, yIndex, yItem.InterpolateXYPoints ) ) );
          xIndex++;
        }
      }

      // trim empty or fabricated points from both ends
      while (points.Count > 0 && ((aaXYPoint)points[0]).EmptyOrFabricated) {
        // Leading and trailing pairs that report EmptyOrFabricated are removed, so the plotted
        // path starts and ends on real data.
        points.RemoveAt( 0 );
      }
      while (points.Count > 0 && ((aaXYPoint)points[points.Count - 1]).EmptyOrFabricated) {
        points.RemoveAt( points.Count - 1 );
      }

      // The X counters are added element by element onto the Y counters.
      for (int i = 0; i < results.Length; i++) {
        results[i] += xResults[i];
      }
      return results;
    }

    public static aaTrendPoint DerivePoint( aaTrendPoint point, aaTrendItem item, IList points, int index, bool interpolate )
    {
      if (null == point) {
        throw new ArgumentNullException( "point" );
      }

      // The time is shifted from the source point's item timeline into item's timeline.
      DateTime when = Translate( point.When, point.TrendItem, item );

      aaTrendPoint beforeNotEmpty, beforeEmpty;
      bool previousEmpty;
      // The out arguments are bound by position: beforeNotEmpty receives the point just before
      // index, and beforeEmpty the nearest earlier point that is neither empty nor fabricated.
      // NextPoints fills the after pair the same way, starting at index itself.
      PreviousPoints( points, index, out beforeNotEmpty, out beforeEmpty, out previousEmpty );

      aaTrendPoint afterNotEmpty, afterEmpty;
      bool nextEmpty;
      NextPoints( points, index, out afterNotEmpty, out afterEmpty, out nextEmpty );

      // Without any neighbour at all, the derived point is empty.
      if (null == beforeNotEmpty && null == afterNotEmpty) {
        return new aaTrendPoint( item, when, null, System.DBNull.Value, 0, 0, 0, 0, aaSource.None );
      }

      // if one is null, set it to the other
      if (null == beforeEmpty && null == afterEmpty) {
        // When neither side has a real point, the adjacent points are used instead.
        beforeEmpty = beforeNotEmpty;
        afterEmpty = afterNotEmpty;
      }
      // A missing side copies the other, so both neighbours are set before the point is built.
      beforeEmpty = (null == beforeEmpty) ? afterEmpty : beforeEmpty;
      Trace.Assert( null != beforeEmpty );
      afterEmpty = (null == afterEmpty) ? beforeEmpty : afterEmpty;
      Trace.Assert( null != afterEmpty );

      // The interpolating constructor uses both neighbours; the other one holds the earlier value.
      if (interpolate) {
        return new aaTrendPoint( beforeEmpty, afterEmpty, when, previousEmpty );
      }
      return new aaTrendPoint( beforeEmpty, when, previousEmpty );
    }

    /// <summary>
    /// previous is the point just before index. previousNotEmpty is the nearest earlier point that
    /// is neither empty nor fabricated, or null if there is none. At index 0 both are null.
    /// </summary>
    public static void PreviousPoints( IList points, int index, out aaTrendPoint previous, out aaTrendPoint previousNotEmpty, out bool previousEmpty )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }

      previous = null;
      previousNotEmpty = null;
      previousEmpty = true; // so can append empty points to the beginning of the list

      // previousEmpty reflects only the point directly before index.
      if (0 < index) {
        previous = (aaTrendPoint)points[index - 1];
        previousEmpty = previous.EmptyOrFabricated;
        for (int i = index - 1; i >= 0; i--) {
          aaTrendPoint p = (aaTrendPoint)points[i];
          if (!p.EmptyOrFabricated) {
            previousNotEmpty = p;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Looks forward from index itself: next is points[index], and nextNotEmpty is the first point
    /// from index on that is neither empty nor fabricated. An index at or past the end gives nulls.
    /// </summary>
    public static void NextPoints( IList points, int index, out aaTrendPoint next, out aaTrendPoint nextNotEmpty, out bool nextEmpty )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }

      next = null;
      nextNotEmpty = null;
      nextEmpty = true;     // so can append empty points to the end of the list

      // nextEmpty reflects only points[index].
      if (index < points.Count) {
        next = (aaTrendPoint)points[index];
        nextEmpty = next.EmptyOrFabricated;
        for (int i = index; i < points.Count; i++) {
          aaTrendPoint p = (aaTrendPoint)points[i];
          if (!p.EmptyOrFabricated) {
            nextNotEmpty = p;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Times match when they are at most TIME_TOLERANCE_MS apart. With a tolerance of 500,
    /// 10:00:00.000 and 10:00:00.400 match, since 400 ≤ 500.
    /// </summary>
    public static bool CloseEnough( DateTime yWhen, DateTime xWhen )
    {
      double msDelta = Math.Abs( yWhen.Subtract( xWhen ).TotalMilliseconds );
      return msDelta <= TIME_TOLERANCE_MS;
    }

    /// <summary>
    /// Removes the source offset and adds the destination offset. A time of 11:00 on an item offset
    /// by +1 hour becomes 10:00 on an item with no offset.
    /// </summary>
    public static DateTime Translate( DateTime dateTime, aaTrendItem source, aaTrendItem destination )
    {
      if (null == source) {
        throw new ArgumentNullException( "source" );
      }
      if (null == destination) {
        throw new ArgumentNullException( "destination" );
      }

      return dateTime - source.TimeOffset + destination.TimeOffset;
    }
    #endregion

    #region indicating earliest, latest and auto-labeling various points

    /// <summary>
    /// Adds start and end markers and time labels to the chart's ornamental series. Points are cast
    /// to aaXYPoint, which holds for the scatter branch of RebuildPoints that calls this. Only
    /// visible items with points are marked, and in single-tag mode only the selected item.
    /// </summary>
    public void AddToOrnamentalSeries( DateTime startTime, DateTime endTime )
    {
      if (Visible) {
        if (0 < Points.Count) {
          if (!Trend.SingleTagMode || IsSelectedItem) {
            if (aaDataPointLabelingType.NoMarkerOrTimeLabels != Trend.DataPointLabelType) {
              // indicate the earliest point
              if (1 < Points.Count) {
                // The earliest marker needs at least two points, so a single point gets only the
                // latest marker.
                if (aaDataPointLabelingType.TimeLabelsOnCurrentTag == Trend.DataPointLabelType
                    || aaDataPointLabelingType.Automatic == Trend.DataPointLabelType
                    || aaDataPointLabelingType.StartMarkerOnly == Trend.DataPointLabelType) {
                  IndicateEarliestPoint( (aaXYPoint)Points[0] );
                }
              }
              // label or indicate the latest point
              if (aaDataPointLabelingType.TimeLabelsOnCurrentTag == Trend.DataPointLabelType
                  || aaDataPointLabelingType.Automatic == Trend.DataPointLabelType
                  || aaDataPointLabelingType.EndMarkerOnly == Trend.DataPointLabelType) {
                // The last point in the list gets the latest marker.
                IndicateLatestPoint( (aaXYPoint)Points[Points.Count - 1] );
              }
            }
          }
        }
        // Time labels go only on the selected item.
        if (aaDataPointLabelingType.TimeLabelsOnCurrentTag == Trend.DataPointLabelType && IsSelectedItem) {
          AddDataPointLabels( this, Points, startTime, endTime, Trend.NumDataPointLabels );
        }
      }
    }

    /// <summary>
    /// Out-of-range points get no marker.
    /// </summary>
    private void IndicateEarliestPoint( aaXYPoint earliest )
    {
      Debug.Assert( null != earliest );

      if (!earliest.IsOutOfRange) {
        DataPoint earliestPoint = earliest.CreateSimpleCopy();
        // With NumMarkerSizes 4 the marker is (4 + 1) × 3 = 15.
        earliestPoint.MarkerSize = (Trend.NumMarkerSizes + 1) * 3; // make the earliest point bigger "markersizes" 3*5 = 15 pix...
        earliestPoint.MarkerColor = Color.FromArgb( 255, earliest.MarkerColor );
        earliestPoint.MarkerStyle = MarkerStyle.Triangle;
        Trend.OrnamentalSeries.Points.Add( earliestPoint );
      }
    }

    /// <summary>
    /// Same as the earliest marker but with a star, and a larger size: with NumMarkerSizes 4 it is
    /// (4 + 1) × 5 = 25.
    /// </summary>
    public void IndicateLatestPoint( aaXYPoint latest )
    {
      if (null == latest) {
        throw new ArgumentNullException( "latest" );
      }

      if (!latest.IsOutOfRange) {
        DataPoint latestPoint = latest.CreateSimpleCopy();
        latestPoint.MarkerSize = (Trend.NumMarkerSizes + 1) * 5; // make the latest points bigger "markersizes" 5*5 = 25 pix...
        latestPoint.MarkerColor = Color.FromArgb( 255, latest.MarkerColor );
        latestPoint.MarkerStyle = MarkerStyle.Star4;
        Trend.OrnamentalSeries.Points.Add( latestPoint );
      }
    }

    /// <summary>
    /// Places up to numberOfLabels labels at ideal times spaced evenly back from the end time. For
    /// example, 10:00 to 10:40 with 5 labels gives ideal times 10:40, 10:30, 10:20, 10:10 and
    /// 10:00. Each ideal time takes the nearest usable point not yet passed, moved forward if its
    /// label would overlap one already chosen.
    /// </summary>
    public static void AddDataPointLabels( aaTrendItem yItem, IList points, DateTime yStartTime, DateTime yEndTime, int numberOfLabels )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }
      if (null == yItem) {
        throw new ArgumentNullException( "yItem" );
      }

      aaChartControl trend = yItem.Trend;
      ArrayList dataPointsToBeLabeled = new ArrayList();

      //* determine a set of ideal times for labels
      long labelTicks = yEndTime.Ticks;
      // The interval is split into numberOfLabels - 1 equal steps in ticks.
      long tickIncrement = (labelTicks - yStartTime.Ticks) / (numberOfLabels - 1);

      int lastIndex = points.Count;
      for (int labelIndex = 0; labelIndex < numberOfLabels; labelIndex++) {
        // By default, all the plural labels show up at the bottom of the chart.  Because
        // of this, matching data points to labels from right to left minimizes the chance
        // of overlap.
        int firstIndexExcluded = lastIndex;
        // Searches only below the previous best match, moving right to left; on equal distances
        // the higher index, found first, is kept.
        lastIndex--;
        int bestMatchingPointIndex = -1;
        for (; lastIndex >= 0; lastIndex--) {
          aaXYPoint pt = (aaXYPoint)points[lastIndex];
          if (!pt.EmptyOrFabricated && !pt.IsOutOfRange) {
            //* Choose the data point that is closest to this ideal time
            if (-1 != bestMatchingPointIndex && Math.Abs( pt.When.Ticks - labelTicks ) >= Math.Abs( ((aaXYPoint)points[bestMatchingPointIndex]).When.Ticks - labelTicks )) {
              // A point no closer than the best so far is skipped.
              continue;
            }
            bestMatchingPointIndex = lastIndex;
          }
        }

        //* All of the points are empty or out-of-range; don't bother adding them all.
        if (-1 == bestMatchingPointIndex) {
          // No usable point is left, so labelling stops early.
          break;
        }

        //* find the point amongst current point and the preceding ones with the lowest index whose
        //* label will not overlap another plural label.
        lastIndex = bestMatchingPointIndex;
        // From the best match forward, the first usable point whose label does not overlap an
        // already chosen label is accepted. If none fits, this ideal time gets no label.
        for (; bestMatchingPointIndex < firstIndexExcluded; bestMatchingPointIndex++) {
          aaXYPoint currentBestPoint = (aaXYPoint)points[bestMatchingPointIndex];
          if (!currentBestPoint.EmptyOrFabricated && !currentBestPoint.IsOutOfRange) {
            bool acceptablePoint = true;
            foreach (aaXYPoint labeledPoint in dataPointsToBeLabeled) {
              if (currentBestPoint.LabelsOverlap( labeledPoint )) {
                acceptablePoint = false;
                break;
              }
            }
            if (acceptablePoint) {
              dataPointsToBeLabeled.Add( currentBestPoint );
              break;
            }
          }
        }

        //* maintain the ideal time
        labelTicks -= tickIncrement;
      }
      // Labels read as offsets from the reference time in relative date mode, and as dates and
      // times otherwise.
      if (0 < dataPointsToBeLabeled.Count) {
        if (trend.IsRelativeDateMode) {
          AddRelativeDataPointLabels( trend, dataPointsToBeLabeled );
        }
        else {
          AddAbsoluteDataPointLabels( trend, dataPointsToBeLabeled );
        }
      }
    }

    /// <summary>
    /// Formats each point in the chart's time zone, with date and time on two lines.
    /// </summary>
    public static void AddAbsoluteDataPointLabels( aaChartControl trend, IList points )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }
      if (null == trend) {
        throw new ArgumentNullException( "trend" );
      }

      aaTimeZone activeZone = trend.Options.TimeZone;
      foreach (aaXYPoint point in points) {
        string label;
        DateTime dt = activeZone.FromUtc( point.When );
        string date = dt.ToShortDateString();
        string time = dt.ToLongTimeString();
        Debug.Assert( null != date && null != time );
        // Milliseconds are shown when the span is below MSRESOLUTIONTHRESHOLD, or in live mode
        // when the interval is under one second.
        if (trend.TimeSpan.TotalMilliseconds < aaChartControl.MSRESOLUTIONTHRESHOLD || (trend.LiveMode && trend.LiveModeIntervalMS < 1000)) {
          time = dt.ToString( aaFormatUtilities.LongTimeFormatMillisecondPrecision );
        }
        // Spans over two days put the date first; shorter spans put the time first.
        if (trend.TimeSpan.TotalDays > 2) {
          label = date + "\n" + time;
        }
        else {
          label = time + "\n" + date;
        }
        AddDataPointLabel( trend, point, label );
      }
    }

    /// <summary>
    /// Offsets from the reference time are formatted together by aaTimeOffsetFormat.ToShortForm,
    /// and each label goes to its point by index.
    /// </summary>
    public static void AddRelativeDataPointLabels( aaChartControl trend, IList points )
    {
      if (null == trend) {
        throw new ArgumentNullException( "trend" );
      }
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }

      TimeSpan[] offsets = new TimeSpan[points.Count];
      DateTime referenceTime = trend.TimeRangePicker.ReferenceTimeUTC;
      for (int i = 0; i < offsets.Length; i++) {
        offsets[i] = ((aaXYPoint)points[i]).When - referenceTime;
      }

      // One label per offset, in the same order as the points.
      string[] labels = aaTimeOffsetFormat.ToShortForm( offsets );
      for (int i = 0; i < offsets.Length; i++) {
        AddDataPointLabel( trend, (aaXYPoint)points[i], labels[i] );
      }
    }

    /// <summary>
    /// Adds a copy of the point carrying the label text in the pen colour, with a transparent
    /// marker so only the text shows.
    /// </summary>
    public static void AddDataPointLabel( aaChartControl trend, aaXYPoint xyPoint, string label )
    {
      if (null == trend) {
        throw new ArgumentNullException( "trend" );
      }
      if (null == xyPoint) {
        throw new ArgumentNullException( "xyPoint" );
      }

      DataPoint labeledPoint = xyPoint.CreateSimpleCopy();
      labeledPoint.Label = label;
      labeledPoint.FontColor = xyPoint.TrendItem.PenColor;
      labeledPoint.MarkerColor = Color.Transparent; // no markers on label points
      trend.OrnamentalSeries.Points.Add( labeledPoint );
    }
    #endregion

    #region value-dependent shading

    /// <summary>
    /// Sets the series' FAST_POLYLINES attribute to "1" or "0".
    /// </summary>
    private void SetFastPolyline( bool bUseFastPolyline )
    {
      Series.SetAttribute( FAST_POLYLINES, bUseFastPolyline ? "1" : "0" );
    }

    private const string FAST_POLYLINES = "FAST_POLYLINES"; // from Dundas.Charting.WinControl.Chart;

    /// <summary>
    ///	Apply the shading gradient attribute to the appropriate points
    /// </summary>
    private void ApplyTraceGradient()
    {
      // An opacity gradient is applied only to scatter plots using the OpacityGradient type; fast
      // polylines are turned off in that case and on in all others.
      bool bUseFastPolyline = true;
      if (Trend.IsXYScatterPlotChartType && Trend.TraceGradientType == aaTraceGradientType.OpacityGradient) {
        bUseFastPolyline = false;
        ApplyOpacityGradient();
      }
      SetFastPolyline( bUseFastPolyline );
    }

    /// <summary>
    /// The chart percentages become fractions between 0 and 1.
    /// </summary>
    private void ApplyOpacityGradient()
    {
      double startingOpacity = ((double)Trend.TraceGradientStartingPercentage) / 100.0;
      double endingOpacity = ((double)Trend.TraceGradientEndingPercentage) / 100.0;

      // Auto resolves through InternalTrendType. Point uses per-point shading, Line and StepLine
      // use per-segment shading, and any other type gets none.
      aaTrendType trendType = InternalTrendType;
      switch (trendType) {
        case aaTrendType.Point:
          ApplyPointOpacityGradient( startingOpacity, endingOpacity, Points );
          break;
        case aaTrendType.StepLine:
        case aaTrendType.Line:
          ApplyLineSegmentOpacityGradient( startingOpacity, endingOpacity, Points );
          break;
      }
    }

    /// <summary>
    /// Opacity rises linearly with time from the first to the last point. With a start of 0.2, an
    /// end of 1.0 and points at 0, 5 and 10 s, the opacities are 0.2, 0.6 and 1.0. When all points
    /// share one time, each gets the ending opacity.
    /// </summary>
    public static void ApplyPointOpacityGradient( double startingOpacity, double endingOpacity, IList points )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }
      if (0 < points.Count) {
        long startingTicks = ((aaTrendPoint)points[0]).When.Ticks;
        long endingTicks = ((aaTrendPoint)points[points.Count - 1]).When.Ticks;
        long timeInterval = endingTicks - startingTicks;
        double opacityInterval = endingOpacity - startingOpacity;
        // A zero time span would divide by zero, so that case takes the else branch.
        if (0 != timeInterval) {// go ahead and apply the opacity gradient
          foreach (aaTrendPoint point in points) {
            point.SetOpacity( startingOpacity + opacityInterval * (point.When.Ticks - startingTicks) / timeInterval );
          }
        }
        else {
          // no time difference; apply ending opacity to all the trend points...
          foreach (aaTrendPoint point in points) {
            point.SetOpacity( endingOpacity );
          }
        }
      }
    }

    /// <summary>
    /// Each point is shaded by the midpoint between its time and the previous point's time, so a
    /// segment is shaded by its middle.
    /// </summary>
    public static void ApplyLineSegmentOpacityGradient( double startingOpacity, double endingOpacity, IList points )
    {
      if (null == points) {
        throw new ArgumentNullException( "points" );
      }
      if (0 < points.Count) {
        long startingTicks = ((aaTrendPoint)points[0]).When.Ticks;
        long endingTicks = ((aaTrendPoint)points[points.Count - 1]).When.Ticks;
        long timeInterval = endingTicks - startingTicks;
        double opacityInterval = endingOpacity - startingOpacity;
        if (0 != timeInterval) {// go ahead and apply the opacity gradient
          long beforeTicks = 0;
          foreach (aaTrendPoint point in points) {
            long whenTicks = point.When.Ticks - startingTicks;
            // With a start of 0.2, an end of 1.0 and points at 0, 5 and 10 s, the midpoints 0, 2.5
            // and 7.5 s give 0.2, 0.4 and 0.8. The midpoint is halved in whole ticks.
            point.SetOpacity( startingOpacity + opacityInterval * ((beforeTicks + whenTicks) / 2) / timeInterval );
            beforeTicks = whenTicks;
          }
        }
        else {
          // no time difference; apply ending opacity to all the trend points...
          foreach (aaTrendPoint point in points) {
            point.SetOpacity( endingOpacity );
          }
        }
      }
    }
    #endregion

    #region adding data

    /// <summary>
    /// Copies this item's rows from the first table of ds into m_data. It then drops trailing nulls
    /// after serverTime and rows before startTime, and for ValueState and RoundTrip requests adds
    /// gap and closing rows. A null ds skips the copy but still prunes.
    /// </summary>
    public void AddData( DataSet ds, DateTime startTime, DateTime endTime, DateTime serverTime, aaRetrievalMode requestRetrievalMode, int requestResolution )
    {
      if (null != ds) {
        DataView view = ds.Tables[0].DefaultView;
        // Rows are copied only when table 0 has rows and an aaN column.
        if (view.Count > 0 && null != view.Table && view.Table.Columns.Contains( "aaN" )) {
          if (!Trend.RTTrendControlMode) {
            // Rows are matched on aaN: the tag alias, or the tag name when the alias is empty; in
            // real-time mode, Name.
            view.RowFilter = "aaN=" + aaQueryBuilder.PlainSingleQuote( string.IsNullOrEmpty( Tag.Alias ) ? Tag.Name : Tag.Alias );
          }
          else {
            view.RowFilter = "aaN=" + aaQueryBuilder.PlainSingleQuote( Name );
          }
          // In real-time mode old rows are discarded before the copy; otherwise new rows are
          // appended.
          if (Trend.RTTrendControlMode) {
            m_data.Rows.Clear();
          }

          // The first copied row gets flag 1 and every later row 0, marking where this result
          // begins.
          int firstRecordFlag = 1;
          foreach (DataRowView rowView in view) {
            DataRow row = m_data.NewRow();
            // Columns missing from m_data are added with the source type before the value is
            // copied.
            foreach (DataColumn column in rowView.Row.Table.Columns) {
              if (!m_data.Columns.Contains( column.ColumnName )) {
                m_data.Columns.Add( column.ColumnName, column.DataType );
              }
              row[column.ColumnName] = rowView[column.ColumnName];
            }
            row[s_flagColumn] = firstRecordFlag;
            m_data.Rows.Add( row );
            firstRecordFlag = 0;
          }
        }
        // The filter is cleared on the shared DefaultView of ds, so later readers of that view see
        // all rows again.
        view.RowFilter = string.Empty;
      }
      // Trailing nulls go first, then rows before startTime, keeping the last row before it.
      PruneTrailingNulls( serverTime );
      PruneData( startTime );

      // State retrieval: a padding row is added before each row that starts after the expected
      // time, and one after the last row when the range end allows. offsetSpan is 1/100 of the
      // resolution and cycleSpan the resolution plus that. Resolution 60000 ms gives 600 ms and
      // 60.6 s.
      if (aaRetrievalMode.ValueState == requestRetrievalMode || aaRetrievalMode.RoundTrip == requestRetrievalMode) {
        if (ItemState.Length > 0) {
          ArrayList addedRows = new ArrayList();
          // requestResolution is in milliseconds; integer division drops any remainder below 100
          // ms.
          TimeSpan offsetSpan = new TimeSpan( 0, 0, 0, 0, requestResolution / 100 );
          TimeSpan cycleSpan = new TimeSpan( 0, 0, 0, 0, requestResolution );
          cycleSpan += offsetSpan;

          DateTime expectedTime = startTime;
          int rowCount = m_data.Rows.Count;
          if (rowCount > 0) {
            for (int i = 0; i < rowCount; i++) {
              DataRow row = m_data.Rows[i];
              DateTime rowTime = (DateTime)row["aaT"];
              if (Convert.IsDBNull( row["aaSV"] )) {
                row["aaSV"] = aaUtilities.NullText;
              }
              if (rowTime > expectedTime) {
                // fill the gap before this row
                DataRow gapRow = m_data.NewRow();
                // The gap row copies the later row's columns, then gets value 0 with quality and
                // detail 192. When the gap is before the first row it starts at startTime and
                // takes over the first-record flag, which was copied before the row's flag is
                // cleared.
                foreach (DataColumn column in row.Table.Columns) {
                  gapRow[column.ColumnName] = row[column.ColumnName];
                }
                // Example with a 60 s resolution: a row at 10:03:00 following one at 10:00:00 is
                // past the expected 10:01:00.6, so a gap row is added at 10:01:00.
                if (0 == i) {
                  gapRow["aaT"] = startTime;
                  row[s_flagColumn] = 0;
                }
                else {
                  gapRow["aaT"] = expectedTime - offsetSpan;
                }
                gapRow["aaDV"] = 0;
                gapRow["aaQ"] = 192;
                gapRow["aaQD"] = 192;
                gapRow["aaIQ"] = 0;
                addedRows.Add( gapRow );
              }
              // The next row is expected one cycle after this row.
              expectedTime = rowTime + cycleSpan;
              if (i == rowCount - 1 && expectedTime <= endTime) {
                // close the last state
                DataRow endRow = m_data.NewRow();
                foreach (DataColumn column in row.Table.Columns) {
                  endRow[column.ColumnName] = row[column.ColumnName];
                }
                // The closing row sits one cycle after the last row, less the offset. For a last
                // row at 10:00:00 and a 60 s resolution it lands at 10:01:00, if that is not past
                // endTime.
                endRow["aaT"] = expectedTime - offsetSpan;
                endRow["aaDV"] = 0;
                endRow["aaQ"] = 192;
                endRow["aaQD"] = 192;
                endRow["aaIQ"] = 0;
                addedRows.Add( endRow );
              }
            }
          }
          else {
            // With no rows at all, a single row at startTime carries ItemState; "NULL" in any case
            // becomes aaUtilities.NullText. It is flagged as the first record.
            DataRow stateRow = m_data.NewRow();
            string state = ItemState;
            // The comparison is case-insensitive through ToUpper, so "null" and "Null" match too.
            if (0 == state.ToUpper().CompareTo( "NULL" )) {
              state = aaUtilities.NullText;
            }
            stateRow["aaT"] = startTime;
            if (!Trend.RTTrendControlMode) {
              stateRow["aaN"] = Tag.Name;
            }
            else {
              stateRow["aaN"] = PenData.RTTagName;
            }
            stateRow["aaDV"] = 0;
            stateRow["aaSV"] = state;
            stateRow["aaQ"] = 192;
            stateRow["aaQD"] = 192;
            stateRow["aaIQ"] = 0;
            stateRow["aaS"] = 0;
            stateRow[s_flagColumn] = 1;
            addedRows.Add( stateRow );
          }

          // Added rows are inserted before the first row with a later time, or appended; a row
          // with the same time as an existing one goes after it.
          foreach (DataRow newRow in addedRows) {
            DateTime newTime = (DateTime)newRow["aaT"];
            bool bInserted = false;
            rowCount = m_data.Rows.Count;
            // Each insertion rescans from the start, so earlier inserts are taken into account.
            for (int i = 0; i < rowCount && !bInserted; i++) {
              if (newTime < (DateTime)m_data.Rows[i]["aaT"]) {
                m_data.Rows.InsertAt( newRow, i );
                bInserted = true;
              }
            }
            if (!bInserted) {
              m_data.Rows.Add( newRow );
            }
          }
        }
      }
    }

    /// <summary>
    /// Loads real-time rows and empties drList when it has been used. With bNeedRefresh, the rows
    /// are thinned into per-pixel best-fit intervals; otherwise they are appended one for one.
    /// Pruning and state padding then follow as in the DataSet overload.
    /// </summary>
    public void AddData( List<RTDataRow> drList, DateTime startTime, DateTime endTime, DateTime serverTime, aaRetrievalMode requestRetrievalMode, int requestResolution, bool bNeedRefresh, int ChartWidth )
    {
      // A positive offset longer than the chart span drops all incoming rows and later skips state
      // padding.
      bool bOffsetBeyondSpan = false;
      if (TimeOffset > new TimeSpan( 0L ) && TimeOffset > Trend.TimeSpan) {
        bOffsetBeyondSpan = true;
      }

      // A null drList skips loading but still prunes.
      if (null != drList) {
        if (bOffsetBeyondSpan) {
          drList.Clear();
        }
        // In real-time control mode the table is emptied before loading.
        if (Trend.RTTrendControlMode) {
          m_data.Rows.Clear();
        }
        // Thinning applies only when a refresh is requested and there are rows to thin.
        if (bNeedRefresh && drList.Count > 0) {
          DateTime firstTime = drList[0].Time;
          DateTime lastTime = drList[drList.Count - 1].Time;
          double dataSpanMs = (lastTime - firstTime).TotalMilliseconds;
          double chartSpanMs = (endTime - startTime).TotalMilliseconds;

          int rowsToRemove;
          // If the new rows start at or after startTime, as many rows as there are new ones are
          // removed from the end of the table; otherwise every existing row is removed.
          if (firstTime >= startTime) {
            rowsToRemove = drList.Count;
          }
          else {
            rowsToRemove = m_data.Rows.Count;
          }

          // The table is sorted by time through a view and replaced by the sorted copy, so the
          // removals below take the newest rows.
          DataView sortedView = m_data.DefaultView;
          sortedView.Sort = "aaT ASC";
          m_data = sortedView.ToTable();
          // Removal stops quietly once the table is empty.
          for (int i = 0; i < rowsToRemove; i++) {
            if (0 != m_data.Rows.Count) {
              m_data.Rows.RemoveAt( m_data.Rows.Count - 1 );
            }
          }

          // The best-fit list covers only the span of the new rows.
          aaTrendDataBestFitList bestFitList = new aaTrendDataBestFitList();
          bestFitList.m_timeStart = firstTime;
          bestFitList.m_timeEnd = lastTime;
          ushort qualityFactor = aaTrendDataBestFitList.GetChartQualityFactor();
          // Intervals scale with the share of the chart span the data covers, times the width and
          // the quality factor, capped at the chart width. Example: 30 s of data on a 60 s chart,
          // width 800 and factor 4 gives 1600, capped to 800; 5 s of data gives about 266.
          int intervals = (int)(dataSpanMs / chartSpanMs * (ChartWidth * qualityFactor));
          if (intervals > ChartWidth) {
            bestFitList.m_numIntervalsDesired = ChartWidth;
          }
          else {
            bestFitList.m_numIntervalsDesired = intervals;
          }
          bestFitList.SetupList();
          // When no intervals can be built the method returns at once, without pruning or padding,
          // and drList keeps its rows.
          if (bestFitList.GetRecordCount() < 1) {
            return;
          }

          // Each row goes into the interval covering its time; rows outside every interval are
          // ignored.
          foreach (RTDataRow dataRow in drList) {
            aaTrendDataBestFit interval = bestFitList.GetIntervalData( dataRow.Time );
            if (null != interval) {
              interval.AssignValue( dataRow.Time, dataRow.DbValue, dataRow.Quality );
            }
          }

          int recordCount = bestFitList.GetRecordCount();
          for (int i = 0; i < recordCount; i++) {
            aaTrendDataBestFit interval = bestFitList.GetAt( i );
            // Each used interval yields its first value, then its minimum and maximum in time
            // order, then its last value, so each pixel keeps its extremes. An interval with a
            // single value yields one row.
            if (interval.m_numValuesSeen > 0) {
              m_data.Rows.Add( new object[] { interval.m_firstValueTime, bestFitList.m_tagName, interval.m_firstValue, interval.m_firstValue.ToString(), interval.m_firstValueQuality, 0, interval.m_firstValueQuality, 0, 0 } );
              if (interval.m_numValuesSeen > 1) {
                // add the minimum and maximum in time order
                if (interval.m_minValueTime < interval.m_maxValueTime) {
                  // Each row array follows CreateEmptyData's column order; the quality is also
                  // written as the detail, and the remaining columns are 0.
                  m_data.Rows.Add( new object[] { interval.m_minValueTime, bestFitList.m_tagName, interval.m_minValue, interval.m_minValue.ToString(), interval.m_minValueQuality, 0, interval.m_minValueQuality, 0, 0 } );
                  m_data.Rows.Add( new object[] { interval.m_maxValueTime, bestFitList.m_tagName, interval.m_maxValue, interval.m_maxValue.ToString(), interval.m_maxValueQuality, 0, interval.m_maxValueQuality, 0, 0 } );
                }
                else if (interval.m_minValueTime > interval.m_maxValueTime) {
                  m_data.Rows.Add( new object[] { interval.m_maxValueTime, bestFitList.m_tagName, interval.m_maxValue, interval.m_maxValue.ToString(), interval.m_maxValueQuality, 0, interval.m_maxValueQuality, 0, 0 } );
                  m_data.Rows.Add( new object[] { interval.m_minValueTime, bestFitList.m_tagName, interval.m_minValue, interval.m_minValue.ToString(), interval.m_minValueQuality, 0, interval.m_minValueQuality, 0, 0 } );
                }
                else if (interval.m_minIndex <= interval.m_maxIndex) {
                  m_data.Rows.Add( new object[] { interval.m_minValueTime, bestFitList.m_tagName, interval.m_minValue, interval.m_minValue.ToString(), interval.m_minValueQuality, 0, interval.m_minValueQuality, 0, 0 } );
                  m_data.Rows.Add( new object[] { interval.m_maxValueTime, bestFitList.m_tagName, interval.m_maxValue, interval.m_maxValue.ToString(), interval.m_maxValueQuality, 0, interval.m_maxValueQuality, 0, 0 } );
                }
                else {
                  m_data.Rows.Add( new object[] { interval.m_maxValueTime, bestFitList.m_tagName, interval.m_maxValue, interval.m_maxValue.ToString(), interval.m_maxValueQuality, 0, interval.m_maxValueQuality, 0, 0 } );
                  m_data.Rows.Add( new object[] { interval.m_minValueTime, bestFitList.m_tagName, interval.m_minValue, interval.m_minValue.ToString(), interval.m_minValueQuality, 0, interval.m_minValueQuality, 0, 0 } );
                }
                // The last value is added only for intervals that saw more than one value.
                m_data.Rows.Add( new object[] { interval.m_lastValueTime, bestFitList.m_tagName, interval.m_lastValue, interval.m_lastValue.ToString(), interval.m_lastValueQuality, 0, interval.m_lastValueQuality, 0, 0 } );
              }
            }
          }
          // The list is cleared after thinning, so the caller's rows are used only once.
          bestFitList.ClearList();
          drList.Clear();
        }
        else {
          // Without thinning, each RTDataRow is appended by column position in the same order as
          // above.
          foreach (RTDataRow dataRow in drList) {
            m_data.Rows.Add( new object[] { dataRow.Time, dataRow.RtTagname, dataRow.DbValue, dataRow.StrValue, dataRow.Quality, dataRow.InSQLQuality, dataRow.QualityDetail, dataRow.Source, dataRow.IsFirstRecord } );
          }
          drList.Clear();
        }
      }
      // Same trimming as the DataSet overload.
      PruneTrailingNulls( serverTime );
      PruneData( startTime );

      // Same state padding as the DataSet overload, but skipped when the offset is beyond the
      // chart span.
      if (aaRetrievalMode.ValueState == requestRetrievalMode || aaRetrievalMode.RoundTrip == requestRetrievalMode) {
        // Padding needs a non-empty ItemState.
        if (ItemState.Length > 0 && !bOffsetBeyondSpan) {
          ArrayList addedRows = new ArrayList();
          TimeSpan offsetSpan = new TimeSpan( 0, 0, 0, 0, requestResolution / 100 );
          TimeSpan cycleSpan = new TimeSpan( 0, 0, 0, 0, requestResolution );
          cycleSpan += offsetSpan;

          DateTime expectedTime = startTime;
          int rowCount = m_data.Rows.Count;
          if (rowCount > 0) {
            for (int i = 0; i < rowCount; i++) {
              DataRow row = m_data.Rows[i];
              DateTime rowTime = (DateTime)row["aaT"];
              if (Convert.IsDBNull( row["aaSV"] )) {
                row["aaSV"] = aaUtilities.NullText;
              }
              if (rowTime > expectedTime) {
                // fill the gap before this row
                DataRow gapRow = m_data.NewRow();
                foreach (DataColumn column in row.Table.Columns) {
                  gapRow[column.ColumnName] = row[column.ColumnName];
                }
                if (0 == i) {
                  gapRow["aaT"] = startTime;
                  row[s_flagColumn] = 0;
                }
                else {
                  gapRow["aaT"] = expectedTime - offsetSpan;
                }
                gapRow["aaDV"] = 0;
                gapRow["aaQ"] = 192;
                gapRow["aaQD"] = 192;
                gapRow["aaIQ"] = 0;
                addedRows.Add( gapRow );
              }
              expectedTime = rowTime + cycleSpan;
              if (i == rowCount - 1 && expectedTime <= endTime) {
                // close the last state
                DataRow endRow = m_data.NewRow();
                foreach (DataColumn column in row.Table.Columns) {
                  endRow[column.ColumnName] = row[column.ColumnName];
                }
                endRow["aaT"] = expectedTime - offsetSpan;
                endRow["aaDV"] = 0;
                endRow["aaQ"] = 192;
                endRow["aaQD"] = 192;
                endRow["aaIQ"] = 0;
                addedRows.Add( endRow );
              }
            }
          }
          else {
            DataRow stateRow = m_data.NewRow();
            string state = ItemState;
            if (0 == state.ToUpper().CompareTo( "NULL" )) {
              state = aaUtilities.NullText;
            }
            stateRow["aaT"] = startTime;
            if (!Trend.RTTrendControlMode) {
              stateRow["aaN"] = Tag.Name;
            }
            else {
              stateRow["aaN"] = PenData.RTTagName;
            }
            stateRow["aaDV"] = 0;
            stateRow["aaSV"] = state;
            stateRow["aaQ"] = 192;
            stateRow["aaQD"] = 192;
            stateRow["aaIQ"] = 0;
            stateRow["aaS"] = 0;
            stateRow[s_flagColumn] = 1;
            addedRows.Add( stateRow );
          }

          foreach (DataRow newRow in addedRows) {
            DateTime newTime = (DateTime)newRow["aaT"];
            bool bInserted = false;
            rowCount = m_data.Rows.Count;
            for (int i = 0; i < rowCount && !bInserted; i++) {
              if (newTime < (DateTime)m_data.Rows[i]["aaT"]) {
                m_data.Rows.InsertAt( newRow, i );
                bInserted = true;
              }
            }
            if (!bInserted) {
              m_data.Rows.Add( newRow );
            }
          }
        }
      }
    }

    /// <summary>
    /// Write-only; the constructors and RebuildPoints manage the flag otherwise.
    /// </summary>
    public bool WaitForHistory
    {
      set {
        m_waitForHistory = value;
      }
    }

    /// <summary>
    /// Clears the chart points and rebuilds them from the stored rows, returning AddPoint's result
    /// counters. Scatter plots build X/Y pairs and add ornaments; other charts build trend points.
    /// </summary>
    public int[] RebuildPoints( DateTime startTime, DateTime endTime, DateTime serverTime )
    {
      int[] results;
      if (Trend.IsXYScatterPlotChartType) {
        Points.Clear();
        results = PopulateListOfXYPoints( this, Points, startTime, endTime, serverTime );
        AddToOrnamentalSeries( startTime, endTime );
      }
      else {
        Points.Clear();
        // While waiting for history, finding a first row older than the live start sorts the view
        // by time and ends the wait. The wait also ends 60 seconds after the live start, whatever
        // has arrived.
        if (Trend.RTTrendControlMode && m_waitForHistory) {
          if (Data.Count > 0) {
            DateTime firstTime = (DateTime)Data[0].Row["aaT"];
            Logger.LogTrace( "In RebuildPoints: Data[0] date time: " + firstTime.ToString() );
            // A first row older than the live start means history has arrived ahead of the live
            // rows.
            if (firstTime.CompareTo( m_liveDataStartTime ) < 0) {
              Data.Sort = "aaT";
              Logger.LogTrace( "In RebuildPoints: Sorting Data" );
              m_waitForHistory = false;
            }
          }
          // The 60-second limit keeps an item from waiting forever when no history comes.
          if (m_liveDataStartTime.AddSeconds( 60 ).CompareTo( DateTime.UtcNow ) < 0) {
            m_waitForHistory = false;
          }
        }
        // The static copy must be set before populating, because ExtendData is static and reads
        // it.
        IsRTTrendControlMode = Trend.RTTrendControlMode;
        results = PopulateListOfTrendPoints( this, Points, Data, startTime, endTime, serverTime );
      }
      return results;
    }

    /// <summary>
    /// Removes rows from the end while their aaSV is DBNull and their time is after serverTime. It
    /// stops at the first row that fails either test.
    /// </summary>
    private void PruneTrailingNulls( DateTime serverTime )
    {
      // Walking backward lets each RemoveAt happen without shifting the rows still to be checked.
      for (int i = m_data.Rows.Count - 1;
           i >= 0 && m_data.Rows[i]["aaSV"] is DBNull && (DateTime)m_data.Rows[i]["aaT"] > serverTime;
           i--) {
        m_data.Rows.RemoveAt( i );
      }
    }

    /// <summary>
    /// Removes rows before startTime but keeps the last one before it, so the trace starts at the
    /// left edge. Rows at 9:58, 9:59 and 10:01 with a start of 10:00 become 9:59 and 10:01. Any
    /// exception is logged and the table stays as it was at that point.
    /// </summary>
    private void PruneData( DateTime startTime )
    {
      try {
        // In real-time mode the table is first replaced by a copy sorted by time.
        if (Trend.RTTrendControlMode) {
          DataView sortedView = m_data.DefaultView;
          sortedView.Sort = "aaT ASC";
          m_data = sortedView.ToTable();
        }
        // firstIndex ends at the first row at or after startTime, or at the row count when there
        // is none.
        int firstIndex = 0;
        for (; firstIndex < m_data.Rows.Count; firstIndex++) {
          if ((DateTime)m_data.Rows[firstIndex]["aaT"] >= startTime) {
            break;
          }
        }
        // keep the last row before the start time
        for (int i = 0; i < firstIndex - 1; i++) {
          // Deleting firstIndex - 1 rows from the front leaves exactly one row before startTime.
          m_data.Rows.RemoveAt( 0 );
        }
      }
      catch (Exception e) {
        // Errors are only traced; the caller goes on with whatever rows remain.
        Logger.LogTrace( e.Message + "Exception in pruning" );
      }
    }

    #endregion

    #region Populating the points given all the data

    /// <summary>
    /// Builds raw points, then for Line and StepLine adds a fabricated end point and moves a first
    /// point that lies before startTime to one tick before it. Times are then scaled onto the
    /// chart. Returns AddPoint's counters.
    /// </summary>
    public static int[] PopulateListOfTrendPoints( aaTrendItem item, IList points, DataView dataViewValue, DateTime startTime, DateTime endTime, DateTime serverTime )
    {
      if (item == null) {
        throw new ArgumentNullException( "item" );
      }
      if (points == null) {
        throw new ArgumentNullException( "points" );
      }

      int extraPointIndex = 0;

      // The counters come from the raw pass only.
      int[] results = PopulateRawListOfPoints( item, points, dataViewValue, startTime );
      if (0 < points.Count) {
        // Only line types get the end extension and the start adjustment; Point items stay
        // unchanged.
        if (aaTrendType.Line == item.InternalTrendType || aaTrendType.StepLine == item.InternalTrendType) { // add the virtual point to make it stop at now...
          extraPointIndex = points.Count;
          ExtendData( points, endTime, serverTime );
          aaTrendPoint anotherPoint = (aaTrendPoint)points[0];
          if (anotherPoint.When < startTime) {
            // Placing it one tick before the start keeps it just off the left edge, and
            // GetValidPoints still accepts it, since its filter starts one tick earlier.
            anotherPoint.When = startTime.AddTicks( -1 ); // move it slightly before
          }
        }
      }
      // In real-time mode only the last point is time-scaled, and only when the list grew past
      // extraPointIndex. Other modes scale every point.
      if (item.Trend.RTTrendControlMode)
      {
        // extraPointIndex is the count before ExtendData, so a moved fabricated point that did not
        // add to the list is not rescaled here.
        if (points.Count > extraPointIndex)
          (points[points.Count - 1] as aaTrendPoint).ScaleTime();
      }
      else
      {
        // Every point recomputes its time position.
        foreach (aaTrendPoint ourPoint in points)
          ourPoint.ScaleTime();
      }
      return results;
    }

    /// <summary>
    /// Turns each row of the view into an aaTrendPoint and passes it to AddPoint, which drops
    /// points it rejects. results[code] counts AddPoint's codes 0 to 6; for example results[3]
    /// counts out-of-order rows. An exception stops the pass, is logged as a warning, and the
    /// counts so far are returned.
    /// </summary>
    public static int[] PopulateRawListOfPoints( aaTrendItem item, IList points, DataView dataViewValue, DateTime startTime )
    {
      if (null == item) {
        throw new ArgumentNullException( "item" );
      }
      if (null == dataViewValue) {
        throw new ArgumentNullException( "dataViewValue" );
      }

      // Seven slots, one for each AddPoint return code.
      int[] results = new int[7];
      try {
        foreach (DataRowView dr in dataViewValue) {

          // The flag column is read only when its value is usable; otherwise it stays 0.
          int flag = 0;
          if (!Convert.IsDBNull(dr[s_flagColumn]) | !String.IsNullOrEmpty(dr[s_flagColumn].ToString()))
              flag = (int)dr[s_flagColumn];
          
          // True when bit 1 of the flag is set, meaning the row began a retrieved result.
          bool bFirstPointInDataView = (s_flagColumnFirstRecord == (s_flagColumnFirstRecord & flag));

          // Outside real-time mode, columns are read by name and a null aaP counts as 1.
          if (!item.Trend.RTTrendControlMode)
          {
            // parameters defaults to 1 and is replaced only when aaP holds a value.
            int parameters = 1;
            if (!Convert.IsDBNull(dr["aaP"]))
                parameters = (int)dr["aaP"];
            aaTrendPoint point = new aaTrendPoint(item, (DateTime)dr["aaT"],
                dr["aaDV"], 
                dr["aaSV"], (int)dr["aaQ"],
                Convert.ToInt32(dr["aaIQ"]), (int)dr["aaQD"], parameters,
                (aaSource)Convert.ToInt32(dr["aaS"]));
            ++results[AddPoint(points, point, startTime, bFirstPointInDataView)];
          }
          else {//the 8th Column is the predictive information column
            // In real-time mode columns are read by position, with index 7 as the source and index
            // 8 as the parameters value, the order in which AddData(List<RTDataRow>) fills the
            // first nine columns.
            aaTrendPoint point2 = new aaTrendPoint(item, (DateTime)dr[0], dr[2], dr[3], (int)dr[4], Convert.ToInt32(dr[5]), (int)dr[6], (int)dr[8],
                (aaSource)Convert.ToInt32(dr[7]));

            //*
            //* Bad or missing quality marks the point empty
            //*
            if (point2.Quality == -1 || point2.Quality == 0)
            {
              // The point is marked empty when its quality is -1 or 0.
              point2.Empty = true;
            }
                        
            ++results[AddPoint(points, point2, startTime, bFirstPointInDataView)];
          }
          
        }
      }
      catch (Exception e) {
        // The warning holds the exception message; the points added before the failure remain.
        Logger.LogWarning("Exception while Populating Raw list of points" + e.Message);
      }
      return results;
    }

    /// <summary>
    /// Extends the trace to the end of the range. Before extending, end is clamped to now in
    /// real-time mode (using the simulation clock when simulation time is active), or to serverTime
    /// otherwise. For example, a last real point at 10:04 with end 10:10 and server time 10:06 gets
    /// a fabricated point at 10:06.
    /// </summary>
    private static void ExtendData( IList points, DateTime endTime, DateTime serverTime )
    {
      // Reads the static mode copy that RebuildPoints set before populating.
      if (IsRTTrendControlMode) {
        DateTime now = DateUtil.GetUTCCurrentTime();
        if (aaSimulationAccess.IsSimTime) {
          now = aaClock.UtcNow;
        }
        if (DateTime.Compare( now, endTime ) < 0) {
          endTime = now;
        }
      }
      else if (serverTime < endTime) {
        // Outside real-time mode the trace never runs past the server's current time.
        endTime = serverTime;
      }

      // The caller guarantees the list is not empty.
      aaTrendPoint lastPoint = (aaTrendPoint)points[points.Count - 1];
      if (lastPoint.When < endTime) {
        // An existing fabricated end point is moved rather than duplicated; a real one gets a
        // fabricated copy at the end time.
        if (lastPoint.Fabricated) {
          lastPoint.When = endTime;
        }
        else {
          points.Add( lastPoint.Fabricate( endTime ) );
        }
      }
    }
    #endregion

    #region Methods not published

    /// <summary>
    /// In real-time mode, drops chart points and rows and restarts the live window at now.
    /// Otherwise only the rows are dropped, and the points stay until the next rebuild.
    /// </summary>
    public void ResetData()
    {
      //*
      //* RT Trending
      //*

      if (m_trend.RTTrendControlMode)
      {
        //safe to remove all the previous data
        Points.Clear();
        // Rows are dropped after the points, and the live start is reset to the current time.
        m_data.Clear();
        //set the start-time for live-data-count = now
        m_liveDataStartTime = DateTime.UtcNow;
      }
      else
      {
        m_data.Clear();
      }
    }

    /// <summary>
    /// Clears only the chart points; stored rows stay for the next rebuild.
    /// </summary>
    public void ResetPoints()
    {
      Points.Clear();
    }

    /// <summary>
    /// Fixed schema of the data table. Real-time rows are added as nine-value arrays and read back
    /// by position, so the column order must stay as it is; the flag column sits last.
    /// </summary>
    private void CreateEmptyData()
    {
      // A new table replaces any earlier one.
      m_data = new DataTable();
      m_data.Columns.Add( "aaT", typeof( DateTime ) );
      m_data.Columns.Add( "aaN", typeof( String ) );
      m_data.Columns.Add( "aaDV", typeof( Object ) );
      m_data.Columns.Add( "aaSV", typeof( Object ) );
      m_data.Columns.Add( "aaQ", typeof( int ) );
      m_data.Columns.Add( "aaIQ", typeof( byte ) );
      m_data.Columns.Add( "aaQD", typeof( int ) );
      m_data.Columns.Add( "aaP", typeof( int ) );
      m_data.Columns.Add( "aaS", typeof( int ) );
      m_data.Columns.Add( s_flagColumn, typeof( int ) );
    }

    // include the first point we find before startTime
    // typically returns the same exact startTime, but it's helpful when, for example, we were checking against coincident data points...
    private static int AddPoint( IList points, aaTrendPoint point, DateTime startTime, bool bFirstPointInResults )
    {
      // Return codes, which the callers count: 0 added; 1 initial-delta point skipped; 2 point
      // skipped after a runtime point with InSqlQuality 2; 3 earlier than the previous point; 4
      // empty after empty, or after the end time in real-time mode; 5 duplicate suppressed; 6
      // duplicate before startTime but still added.
      int iResult = 0;  // successfully added

      //*
      //* Process only if data is more that what we currently have
      //* Pre-requisite: Results must be sorted in ascending order of time.
      //*
      if (points.Count > 0)
      {
        // Points must arrive in ascending time; each new point is checked against the last one.
        aaTrendPoint before = (aaTrendPoint)points[points.Count - 1];
        DateTime prevtime = before.When;
        if (!point.Trend.RTTrendControlMode)
        {
          // With the phantom spike prevention filter ("PhantomSpikePrevention()", compared
          // case-insensitively): if the previous point's Parameters equal its Predictive value and
          // the new point's do not, the new point takes its Predictive value as Parameters.
          if (point.TrendItem.ItemAnalogFilter.Equals(aaAnalogFilter.PhantomSpikePrevention.ToString() + "()", StringComparison.CurrentCultureIgnoreCase) && before.Parameters == before.Predictive && point.Parameters != point.Predictive)
              point.Parameters = point.Predictive;

          // A non-runtime initial-delta point is dropped with code 1 when it starts its result or
          // shares the previous tick, provided the previous point is at or after startTime.
          if (aaTrendPoint.IsInitialDeltaValue(point.InSqlQuality) && (aaSource.Runtime != point.Source))
          {
            //special case, take initial delta values for now, otherwise ignore the point...
            if (bFirstPointInResults || prevtime.Ticks == point.When.Ticks)
            {
              if (prevtime >= startTime)
              {
                return 1;   // need better way to report this
              }
            }
          }

          // After a runtime point with InSqlQuality 2, the next point is dropped with code 2
          // unless it is also runtime with InSqlQuality 2 or 3.
          if ((aaSource.Runtime == before.Source) && (2 == before.InSqlQuality))
          {
            //special case, take last points, otherwise ignore the point...
            if ((aaSource.Runtime != point.Source) || ((2 != point.InSqlQuality) && (3 != point.InSqlQuality)))
            {
              return 2;   // need better way to report this
          }
          }

          // Points earlier than the last one are dropped with code 3.
          if (point.When < prevtime)
          {
            return 3;   // need better way to report this
          }
          // When a point is not the first of its result, earlier points on its exact tick are
          // pushed back so every timestamp stays distinct and increasing.
          if (!bFirstPointInResults && RetardLastPointIfCoincident(points, point.When))
          {
            prevtime = before.When;
          }
          
        }
        else
        {
          //do not skew the time of the first initial delta value
          if ( (prevtime >= startTime) && (aaTrendPoint.initialDeltaValue == point.InSqlQuality) && (aaSource.Runtime != point.Source))
          {
            //special case, take initial delta values for now, otherwise ignore the point...
            if (bFirstPointInResults || prevtime.Ticks == point.When.Ticks)
            {
              // In real-time mode the initial-delta rule checks the previous point's time first,
              // but is otherwise the same as above.
              return 1;
            }
          }
          // Out-of-order real-time points are dropped as well.
          if (point.When < prevtime)
          {
            return 3;   // need better way to report this
          }
        }
        
        
        // A fabricated tail point is removed, so the new real point replaces it.
        if (before.Fabricated)
        {
          points.RemoveAt(points.Count - 1);
        }
        // The removal may have emptied the list, so duplicate checks need at least one point left.
        if (points.Count > 0)
        {
          // Scatter plots use NewSuppressDuplicates, which may remove the previous point but
          // always lets the new one through; trends use OldSuppressDuplicates, which may reject
          // the new point.
          if (point.TrendItem.Trend.IsXYScatterPlotChartType)
          {
            NewSuppressDuplicates(points, point, ref iResult);
          }
          else
          {
            // When the check rejects the point, the phantom spike filter still adds it, and the
            // check's code is returned either way.
            if (OldSuppressDuplicates(points, point, startTime, ref iResult))
            {
              // ElleLix Phantom Spike Filter Changes
              if (point.TrendItem.ItemAnalogFilter.Equals(aaAnalogFilter.PhantomSpikePrevention.ToString() + "()", StringComparison.CurrentCultureIgnoreCase))
              {
                points.Add(point);
              }
              return iResult;
            }
          }
        }
      }
      // In real-time mode points after the chart end are not added.
      if (point.Trend.RTTrendControlMode && point.When > point.Trend.EndTime)
      {
        return 4;
      }
      points.Add(point);
      return iResult;
    }

    /// <summary>
    /// Moves points that sit on dt back by one tick each, cascading through neighbours. Points at
    /// ticks 100, 104 and 105 with a new point at 105 become 100, 103 and 104. Returns true when
    /// any point moved.
    /// </summary>
    private static bool RetardLastPointIfCoincident(IList points, DateTime dt)
    {
      bool bRetarded = false;
      long dtTicks = dt.Ticks;
      int index = points.Count - 1;
      // Each match lowers the target tick, so the scan also catches points that would collide
      // after the shift.
      while (index >= 0 && ((aaTrendPoint) points[index]).When.Ticks == dtTicks) { dtTicks--; index--; }
      // Rewrites the matched points in increasing order, ending one tick below dt.
      while ((++index) < points.Count)
      {
        bRetarded = true;
        ((aaTrendPoint)points[index]).When = new DateTime(dtTicks); // move it slightly before
        dtTicks++; // needed only in the most coincident cases
      }
      return bRetarded;
    }

    /// <summary>
    /// Scatter-plot duplicate handling. It may remove the previous point and sets the code; the
    /// caller still adds the new point.
    /// </summary>
    private static void NewSuppressDuplicates(IList points, aaTrendPoint point, ref int processingCode) 
    {
      aaTrendPoint before = (aaTrendPoint)points[points.Count - 1];
      aaTrendPoint beforeBefore = points.Count > 1 ? (aaTrendPoint)points[points.Count - 2] : null;

      // For an empty point, a trailing empty point is removed only when the one before it is empty
      // too, so at most two empties stay in a row.
      if (point.Empty) // remove only previous virtual points
      {
        if (before.Empty && null != beforeBefore && beforeBefore.Empty)
        {
          points.RemoveAt(points.Count - 1);
          processingCode = 4; // need better way to report this
        }
        return;
      }
      // Suppression applies only when not keeping all points, the tag is not Event, the mode is
      // not CyclicInterpolated, and for strings the mode is neither ValueState nor RoundTrip.
      aaTagType tagType = point.TagType;
      aaRetrievalMode mode = point.TrendItem.LastRetrievalMode;
      if (!aaTrendDataRequest.s_KeepAllTrendPoints &&
          (aaTagType.Event != tagType) &&
          (aaRetrievalMode.CyclicInterpolated != mode) &&
          ((aaTagType.String != tagType) ||
              (aaTagType.String == tagType &&
                  (aaRetrievalMode.ValueState != mode && aaRetrievalMode.RoundTrip != mode))))
      {
        // Source matching is on, so these are the newest same-source point and the same-source
        // point before the last list entry.
        aaTrendPoint beforeForSuppression = bConsiderSourceWhenSuppressingDuplicates ? PreviousPointOfSource(points, points.Count - 1, point.Source) : beforeBefore;
        aaTrendPoint beforeForSuppression2 = bConsiderSourceWhenSuppressingDuplicates ? NewestPointOfSource(points, point.Source) : before;
        // When those two duplicate each other and the new point duplicates the newest, the last
        // point in the list is removed with code 5.
        if (null != beforeForSuppression && null != beforeForSuppression2 && beforeForSuppression2.Duplicates(beforeForSuppression) && point.Duplicates(beforeForSuppression2))
        {
          points.RemoveAt(points.Count - 1);
          processingCode = 5; // need better way to report this
        }
      }
    }

    // return true if you want to kick out of the caller
    private static bool OldSuppressDuplicates(IList points, aaTrendPoint point, DateTime startTime, ref int processingCode)
    {
      // Trend duplicate handling; a true result tells AddPoint not to add the point.
      aaTrendPoint before = (aaTrendPoint)points[points.Count - 1];
      // Two empty points in a row are not kept; the new one is rejected with code 4.
      if (before.Empty && point.Empty)
      {
        processingCode = 4; // need better way to report this
        return true;
      }

      aaTagType tagType = point.TagType;
      aaRetrievalMode mode = point.TrendItem.LastRetrievalMode;
      // Same eligibility rule as NewSuppressDuplicates.
      if (!aaTrendDataRequest.s_KeepAllTrendPoints &&
          (aaTagType.Event != tagType) &&
          (aaRetrievalMode.CyclicInterpolated != mode) &&
          ((aaTagType.String != tagType) ||
              (aaTagType.String == tagType &&
                  (aaRetrievalMode.ValueState != mode && aaRetrievalMode.RoundTrip != mode))))
      {
        // Compares with the newest point of the same source.
        aaTrendPoint beforeForSuppression = bConsiderSourceWhenSuppressingDuplicates ? NewestPointOfSource(points, point.Source) : before;
        if (null != beforeForSuppression && point.Duplicates(beforeForSuppression))
        {
          // A duplicate of a point at or after startTime is rejected with code 5; a duplicate of
          // an earlier point gets code 6 but is still added.
          if (beforeForSuppression.When >= startTime)
          {
            processingCode = 5; // need better way to report this
            return true;
          }

          // Code 6 is only a report; the point goes on to be added.
          processingCode = 6; // need better way to report this
        }
      }
      // Before an empty point, a fabricated copy of the previous point is added one tick earlier,
      // so the previous value is carried right up to the empty point.
      if (point.Empty)
      {
        points.Add(before.Fabricate(point.When.AddTicks(-1)));
      }
      return false;
    }

    /// <summary>
    /// Searches from the end of the list for the newest point of the source.
    /// </summary>
    private static aaTrendPoint NewestPointOfSource( IList points, aaSource source )
    {
      return PreviousPointOfSource( points, points.Count, source );
    }

    /// <summary>
    /// Searches strictly below i; returns null when no point of the source is found.
    /// </summary>
    private static aaTrendPoint PreviousPointOfSource( IList points, int i, aaSource source )
    {
      while (0 <= (--i)) {
        aaTrendPoint point = (aaTrendPoint)points[i];
        if (point.Source == source) {
          return point;
        }
      }
      return null;
    }
    #endregion

    #region InfoTips / labeling the cursors

    /// <summary>
    /// Builds its own points from the rows rather than using the chart points, then keeps those in
    /// the window that are not fabricated and not empty unless bIncludeNulls. The first point is
    /// kept even outside the window unless the next point is also at or before the start. Example:
    /// 9:58, 9:59 and 10:02 with a start of 10:00 give 9:59 and 10:02.
    /// </summary>
    internal ArrayList GetPoints( bool bIncludeNulls, out DateTime startTime, out DateTime endTime )
    {
      startTime = TrendStartTime;
      endTime = TrendEndTime;
      ArrayList data = new ArrayList();
      // The counters are discarded; only the points are used.
      PopulateRawListOfPoints( this, data, Data, startTime );

      // With DataBetweenCursors, any set cursor (a position that is not NaN) narrows the window,
      // and the two ends are put in order.
      if (Trend.OptionsInternal.DataBetweenCursors) {
        double t1 = Trend.TimeAxisCursor1.Position;
        if (!Double.IsNaN( t1 )) {
          startTime = FromNormalizedTime( t1 );
        }
        double t2 = Trend.TimeAxisCursor2.Position;
        if (!Double.IsNaN( t2 )) {
          endTime = FromNormalizedTime( t2 );
        }
        aaChartControl.OrderDateTimes( ref startTime, ref endTime );
      }

      // The index advances only on kept points, since removals shift later points down.
      for (int i = 0; i < data.Count; ) {
        aaTrendPoint point = (aaTrendPoint)data[i];
        if (point.When >= startTime && point.When <= endTime && !point.Fabricated && (bIncludeNulls || !point.Empty)) {
          ++i;
          continue;
        }

        // remove the virtual points
        if (0 == i) {
          // unless it's the only thing we know about the tag...
          if (1 < data.Count) {
            // A leading point is dropped when the next one also lies at or before the start and
            // can stand in for it.
            if (((aaTrendPoint)data[1]).When <= startTime) {
              // delete the first one if another one is as good...
              data.RemoveAt( i );
              continue;
            }
          }
          ++i;
          continue;
        }
        // Points other than the first that fail the filter are removed.
        data.RemoveAt( i );
      }
      return data;
    }

    /// <summary>
    /// Returns chart points from one tick before the trend start on that are neither empty nor
    /// fabricated. The one-tick margin keeps the first point that PopulateListOfTrendPoints moved
    /// just before the start.
    /// </summary>
    internal ArrayList GetValidPoints()
    {
      ArrayList result = new ArrayList();
      DateTime startTime = TrendStartTime;

      IList list = Points;

      // special case; need to populate this by hand
      if (Trend.IsXYScatterPlotChartType && !HasXAxisTrendItem) {
        // A scatter plot without an X item has no chart points, so points are built from the rows
        // instead.
        list = new ArrayList();
        PopulateRawListOfPoints( this, list, Data, startTime );
      }

      foreach (aaTrendPoint point in list) {
        // The same one-tick margin as above.
        if (point.When.CompareTo( startTime.AddTicks( -1 ) ) >= 0 && !point.EmptyOrFabricated) {
          result.Add( point );
        }
      }

      return result;
    }

    /// <summary>
    /// Same filter as GetValidPoints, on chart points only.
    /// </summary>
    internal ArrayList GetValidYAxisPoints()
    {
      ArrayList result = new ArrayList();
      DateTime startTime = TrendStartTime;
      foreach (aaTrendPoint point in Points) {
        if (point.When.CompareTo( startTime.AddTicks( -1 ) ) >= 0 && !point.EmptyOrFabricated) {
          result.Add( point );
        }
      }
      return result;
    }

    /// <summary>
    /// Collects the X side of each pair from the X item's own start time; outside scatter plots, or
    /// without an X item, it is empty.
    /// </summary>
    internal ArrayList GetValidXAxisPoints()
    {
      ArrayList result = new ArrayList();
      if (Trend.IsXYScatterPlotChartType) {
        aaTrendItem xItem = XAxisTrendItem as aaTrendItem;
        if (null != xItem) {
          DateTime startTime = xItem.TrendStartTime;
          foreach (aaXYPoint xyPoint in Points) {
            aaTrendPoint xPoint = xyPoint.XPoint;
            // This start has no one-tick margin, unlike the Y filters.
            if (xPoint.When.CompareTo( startTime ) >= 0 && !xPoint.EmptyOrFabricated) {
              result.Add( xPoint );
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Converts through the chart and adds this item's offset; ToNormalizedTime subtracts it again.
    /// </summary>
    internal DateTime FromNormalizedTime( double time )
    {
      return m_trend.FromNormalizedTime( time ) + TimeOffset;
    }

    /// <summary>
    /// Outside real-time mode the chart converts the shifted time; in real-time mode the fast path
    /// uses the current time axis bounds.
    /// </summary>
    internal double ToNormalizedTime( DateTime time )
    {
      if (!Trend.RTTrendControlMode)
      {
        return m_trend.ToNormalizedTime(time - TimeOffset);
      }
      // The axis bounds are read just before the conversion.
      double highTime, lowTime;
      lowTime = Trend.GetTimeAxis().Minimum;
      highTime = Trend.GetTimeAxis().Maximum;
      return m_trend.ToNormalizedTimeFast(time - TimeOffset, highTime, lowTime);
    }

    /// <summary>
    /// Relative times are added to the chart's reference time; this item's TimeOffset is not
    /// applied.
    /// </summary>
    internal double ToXPixelValue( TimeSpan relativeTime )
    {
      DateTime referenceTime = Trend.TimeRangePicker.ReferenceTimeUTC;
      DateTime actualTime = referenceTime + relativeTime;
      double normalizedActualTime = Trend.ToNormalizedTime(actualTime);
      return Trend.GetTimeAxis().ValueToPixelPosition(normalizedActualTime);
    }

    //Returns the normalized value of the non-empty TrendPoint at the time, or 1000 if there is none
    internal double NormalizedValueAtTime( DateTime time )
    {
      // GetValueY(0) is the point's first Y value.
      aaTrendPoint point = PointAtTime( time, false );
      if( null != point ) 
      {
        return point.GetValueY( 0);
      }
      return 1000;
    }

    //Returns whether there's a TrendPoint (including any empty placed) whose timestamp is on the time
    internal bool NormalizedValueAtTimeForTrendItem( DateTime time )
    {
      // Empty points count here too, so this reports whether any point lies at or before the time.
      aaTrendPoint point = PointAtTime( time, true );//No matter there is data or not
      if( null != point ) 
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the latest point strictly before time. If there is none, it returns the first point
    /// when that lies at or after time. Points at 10:00 and 10:05 give 10:00 for a time of 10:05,
    /// and also 10:00 for 9:50.
    /// </summary>
    private aaTrendPoint PointAtTime( DateTime time, bool bIncludeEmpties )
    {
      DateTime diffTime = DateTime.MinValue;
      aaTrendPoint result = null;
      foreach( aaTrendPoint point in Points ) 
      {
        if (bIncludeEmpties || !point.Empty) 
        {
          // Strict comparisons mean a point exactly at the given time is not chosen while an
          // earlier one exists.
          if ( point.When < time && point.When > diffTime ) 
          {//Largest timestamp which is smaller than cursor time
            diffTime = point.When;
            result = point;
          }
        }
      }
      // The fallback looks only at the first point in the list.
      if (null == result && null != Points && Points.Count > 0)
      {
        aaTrendPoint point1 = (aaTrendPoint)Points[0];
        if (bIncludeEmpties || !point1.Empty)
        {
          if (point1.When >= time)
          {
            result = point1; //Or the smallest timestamp which is larger than cursor time
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Skips empty points. before is the latest point at or before time, and after the earliest
    /// point strictly after it; either is null when no such point exists.
    /// </summary>
    internal void PointsAroundTime( DateTime time, out aaTrendPoint before, out aaTrendPoint after )
    {
      DateTime beforeTime = DateTime.MinValue;
      before = null;
      DateTime afterTime = DateTime.MaxValue;
      after = null;
      foreach (aaTrendPoint point in Points) {
        if (point.Empty) {
          continue;
        }
        // With >= on equal times the later point in the list wins for before.
        if (point.When <= time && point.When >= beforeTime) {
          beforeTime = point.When;
          before = point;
        }
        // With < on equal times the earlier point in the list wins for after.
        if (point.When > time && point.When < afterTime) {
          afterTime = point.When;
          after = point;
        }
      }
    }

    /// <summary>
    /// Fills the cursor label. Numeric items label the point found by PointAtTime, empties
    /// included, but a cursor past the last point's second clears the text unless the second cursor
    /// is at its first or last position. String items simply label the found point.
    /// </summary>
    public void ValueAtCursor( DateTime cursorTime, ref ITrendPoint point, ref string stringValue, ref string units )
    {
      if (IsNumeric) {
        // Empty points are included, so a gap still yields a point to label.
        point = PointAtTime( cursorTime, true );        
        if (null != point)
        {
          aaTrendPoint lastPoint = (aaTrendPoint)Points[Points.Count - 1];

          // Remove milliseconds so that lastPoint.When and cursorTime match for the comparison.
          cursorTime = cursorTime.AddTicks(-(cursorTime.Ticks % TimeSpan.TicksPerSecond));
          // Both times drop their sub-second part. A last point at 10:04:59.700 and a cursor at
          // 10:04:59.900 both become 10:04:59, so the cursor does not count as past the end.
          DateTime lastPointTime = lastPoint.When.AddTicks(-(lastPoint.When.Ticks % TimeSpan.TicksPerSecond));

          // Only a cursor in a later second than the last point is past the end.
          if (cursorTime > lastPointTime)
          {
            //clear the value
            if (!((aaTrendCursor)Trend.TimeAxisCursor2).IsCursorAtFirstLastPosition)
            {
              // The text and units are cleared, and the empty flag is raised if it was not
              // already.
              stringValue = string.Empty;
              units = string.Empty;
              if(this.IsValueAtCursorEmpty == false)
                this.IsValueAtCursorEmpty = true;
            }
            else
            {
              // A cursor at its first or last position shows the last point's value.
              lastPoint.GetLabeling(ref stringValue, ref units);
            }
          }
          else
          {
            ((aaTrendPoint)point).GetLabeling(ref stringValue, ref units);
          }
        }
      }
      else if( IsString ) 
      {
        // String items have no past-the-end rule.
        point = PointAtTime( cursorTime, true );
        if (null != point)
        {
          ((aaTrendPoint)point).GetLabeling( ref stringValue, ref units );
        }
      }
    }

    #endregion

    #region limits

    /// <summary>
    /// Looks up a limit by name, such as "HiHi", in the cached table. Outside real-time mode the
    /// table is loaded from the tag on first use, and a missing entry returns false. In real-time
    /// mode only a table given to SetLimitValues is used, and any name returns true.
    /// </summary>
    internal bool GetLimitValue( string limitName, ref double limitValue )
    {
      // Outside real-time mode the cache is filled lazily; in real-time mode an empty cache simply
      // means no limits.
      if (null == m_limitValues) {
        if (!Trend.RTTrendControlMode)
        {
          m_limitValues = m_tag.GetLimits();
          if (null == m_limitValues)
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      if (!Trend.RTTrendControlMode)
      {
        // Tag limits are aaTrendLimitValue objects keyed by name.
        aaTrendLimitValue actualLimitValue = (aaTrendLimitValue)m_limitValues[limitName];
        if (null != actualLimitValue)
        {
          limitValue = actualLimitValue.Value;
          return true;
        }
      }
      else
      {
        limitValue = Convert.ToDouble(m_limitValues[limitName]);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Replaces the cache. Passing null makes the next lookup outside real-time mode reload the
    /// limits from the tag.
    /// </summary>
    public void SetLimitValues( Hashtable limitValues )
    {
      m_limitValues = limitValues;
    }
    #endregion

  }
}
