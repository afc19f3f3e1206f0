/*
 * Declares the fields, constants, static lookup tables and constructor of the chart control, which
 * hosts a Dundas chart and an item list. The constructor sets the thread's UI culture, builds the
 * designer parts, hooks mouse, click, resize and tooltip handlers on the inner chart, and creates
 * the undo manager and two watchdog timers. Those timers put off a data refresh or a trend update,
 * asking again every 100 ms until no update cycle is running, then run it once with the flags
 * stored beforehand. License and watermark state is copied in from TrendAction events, which exist
 * only when the control is not in RTT mode.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Database;


namespace ElleLix.HistClient.UI {
  /// <summary>
  /// Trend ActiveX Control
  /// </summary>
  [ProgId("ElleLix.HistClient.UI.aaChartControl"), ClassInterface(ClassInterfaceType.None)]
  public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
  {

    #region Classifications

    /// <summary>
    /// Container passed to the tooltips and the watchdog timers created in the constructor, so they
    /// are registered with it.
    /// </summary>
    private IContainer components;

    private ContextMenu contextMenu;

    private MenuItem cmiPaste;

    private MenuItem cmiDelete;

    private MenuItem cmiProperties;

    private MenuItem cmiOptions;

    private MenuItem cmiLicenseStatus;

    private MenuItem menuItem9;

    private MenuItem cmiRefresh;

    private MenuItem menuItem10;

    private MenuItem menuItem11;

    private MenuItem cmiAddAnnotation;

    private MenuItem cmiTagList;

    private MenuItem cmi3D;

    private MenuItem menuItem3;

    private MenuItem cmiStatistics;

    private MenuItem cmiDataLog;

    private MenuItem cmiNarrow;

    private MenuItem cmiWide;

    private System.Drawing.Printing.PrintDocument printDocument;

    private ImageList tlImageList;

    private MenuItem cmiAnnotateChart;

    private aaTrendItemEditor trendItemsList;

    /// <summary>
    /// Written as 10.0 / 3.0 so the division is done in double and gives 3.333..., not the integer
    /// 3.
    /// </summary>
    private const double SQLCLOCKRESOLUTION = 10.0 / 3.0;

    private const double VALUEAXISTWEAK = 0.001;

    private const double ScaleTagDownOffsetFactor = 6.0;
    private const double ScaleTagUpOffsetFactor = 8.0;

    private bool m_bHierarchicalNameSelected = false;

    /// <summary>
    /// Offset Factor for Tag Scaling
    /// </summary>
    private const double OFFSETFACTOR = 4.0;

    private ToolTip m_toolTip;

    private Point oldPosition;

    private ToolTip m_SetToolTip;

    private bool m_dirty;

    private IServersInterface m_servers;

    private IServerBase m_CurrentServer;

    private string m_tooltiptext = String.Empty;

    private aaTrendOptions m_trendOptions;

    private string m_printTitle = "";
    private bool m_bPrintShowActiveTag = true;
    private bool m_bPrintShowMarkers = true;

    private bool m_highlightCurrentTag=false;
    private Color m_HighlightColor;
    private int m_HighlightPenWidth;

    /// <summary>
    /// Name of the default ChartArea used by the Trend.
    /// </summary>
    internal const string DEFAULT_CHART_AREA = "Default";
    /// <summary>
    /// Starts at DateTime.MinValue, which is earlier than any real time.
    /// </summary>
    private System.DateTime m_soonestToggleChartType = System.DateTime.MinValue;
    private System.Windows.Forms.Timer m_liveModeTimer;
    private System.Windows.Forms.Timer m_UpdateTrendWatchDogTimer;
    private System.Windows.Forms.Timer m_RefreshWatchDogTimer;
    /// <summary>
    /// Auto refresh defaults to OnBoth, and both live-mode counters start at zero.
    /// </summary>
    private aaTrendRefreshMode m_autoRefreshMode = aaTrendRefreshMode.OnBoth;
    private int m_liveModeRefreshEntireChartIntervalCount = 0;
    private double m_liveModeIntervalCount = 0.0;

    private bool m_bShowPenSelector = false;
    private int m_numDataPointLabels = 6;
    private int m_numMarkerSizes = 1;

    private aaTraceGradientType m_traceGradientType = aaTraceGradientType.OpacityGradient;
    private int m_traceGradientStartingPercentage = 20;
    private int m_traceGradientEndingPercentage = 100;
    /// <summary>
    /// Defaults to true; the gradient defaults above run from 20 to 100 percent opacity.
    /// </summary>
    private bool m_alwaysUseFullForXYScatterPlots = true;

    private DateTime m_nextStartTimeForLiveMode;

    private int m_timeAxisGridLinesPerValue;
    private int m_timeAxisValues;
    private Color m_timeAxisLabelColor;

    private int m_valueAxisGridLinesPerValue;
    private int m_valueAxisValues;

    private string m_filename;

    private DateTime m_endTime;
    private TimeSpan m_timeSpan;
    private aaTimeRangeEnumeration m_duration;

    private aaTimeRangePicker m_timeRangePicker;

    private aaUndoRedoManager m_undoRedoManager;
    private XmlDocument m_lastState;
    private XmlDocument m_lastSaved;
    private bool m_bHasBeenSaved;

    private bool m_allowUndoAdditions;

    private bool m_bShowLimits;

    private aaTrendLimit m_hihiLimit;
    private aaTrendLimit m_hiLimit;
    private aaTrendLimit m_loLimit;
    private aaTrendLimit m_loloLimit;

    /// <summary>
    /// Delegate to be fired after the Trend Options has been changed.
    /// </summary>
    private readonly System.EventHandler m_trendOptionsEditedDelegate;

    private int m_panPercentage;

    private int m_timeAxisZoomOutPercentage;

    private bool m_bStackTraces;

    private bool m_bDisplaySingleTag;

    private bool m_bRetrieveAnnotations;

    private bool m_bShowAnnotationsForTagsOnTrendOnly;

    private bool m_bShowAnnotationsForAllUsers;

    private bool m_bShowPublicAnnotations;

    private bool m_bEnable3D;
    private int m_pointDepth3D;
    private int m_pointGapDepth3D;
    private int m_elevationAngle3D;
    private int m_rotationAngle3D;
    private int m_perspective3D;
    private bool m_bRightAngledAxes3D;

    private double m_offsetFromNowMS;

    private Font m_trendFont;
    private float m_trendFontSize;

    private bool m_bShowPrintTitle;

    private aaTrendCursor m_timeAxisCursor1;

    private aaTrendCursor m_timeAxisCursor2;

    private bool m_showTimeAxisCursorDifference;

    private aaTrendCursor m_valueAxisCursor1;

    private aaTrendCursor m_valueAxisCursor2;

    private aaTrendCursor m_selectedTrendCursor;

    /// <summary>
    /// Starts true, so cursor values may be written into the pen list until something clears the
    /// flag.
    /// </summary>
    private bool canUpdateCursorValuesInPenList = true;

    private aaValueAxisLabelEnumeration m_valueAxisLabel;

    private bool m_bPrintTrendItemsList;

    private bool m_bUseCyclicRows;
    private int m_cyclicRows;

    private bool m_bRubberBandScalingInDrag;
    private int m_rubberBandScalingMouseX;
    private int m_rubberBandScalingMouseY;

    // used for dyanmic generation on trend id
    private int m_trendItemID;

    private ChartArea m_defaultChartArea;

    private bool m_bSuppressErrors;
    private string m_lastErrorMessage;

    private aaDateModeEnumeration m_dateMode;
    private DateTime m_referenceTimeUTC;
    private aaTimeRangeEnumeration m_relativeDuration;

    /// <summary>
    /// Number of Milliseconds that must have been passed before you can toggle chart type again
    /// </summary>
    private const int TOGGLE_CHART_TYPE_MS = 1000;

    #endregion

    #region Operations

    #region Public

    /// <summary>
    /// The parameterless constructor passes false to the main constructor. That means the non-RTT
    /// path, which creates a TrendAction and subscribes to its license changes.
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "Execution")]
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, ControlThread = true)]
    public aaChartControl() : this(false)
    {
  
    }

    /// <summary>
    /// Main constructor. The order matters: designer components first, then handlers and tooltips,
    /// then FileNew, the undo manager and the timers. It ends with saving the plot width and
    /// calling FileSaveDefault.
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "Execution")]
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, ControlThread = true)]
    public aaChartControl(bool RTTMode)
    {

      // Stored first so that later steps in this constructor can read RTTrendControlMode.
      m_RTTrendControlMode = RTTMode;

      // Makes the calling thread's UI culture the same as its format culture. Localized resources
      // loaded afterwards follow that culture, and the change applies to the whole thread, not
      // only to this control.
      Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

      // Runs before every line below that uses designer fields such as trendItemsList,
      // contextMenu, chartImplementation and m_annotationTimer.
      InitializeComponent();

      if (RTTMode)
      {
        // In RTT mode the menu is adjusted here, before it is attached to the chart further down.
        SetContextMenuRTTrend();
      }

      // allow Undo/Redo operation to capture the final state
      //
      m_bHasBeenSaved = false;

      // Declare the trend support transparency
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      // Gives the item list a back reference to this control.
      trendItemsList.Trend = this;

      // Replaces any earlier value of tlImageList with the list built from the two embedded
      // resource names.
      this.tlImageList = ElleLix.HistClient.Util.aaUtilities.GetImageList(
        @"ElleLix.HistClient.UI.Images.tagPickerList.png",
        @"ElleLix.HistClient.UI.Images.tagPickerList.bmp");

      SetThemeColors();

      // The field is readonly, so only a constructor can set it. Every construction passes through
      // this constructor by way of this(false) or directly.
      m_trendOptionsEditedDelegate = new System.EventHandler(OnOptionsEdited);

      // for tool tip display
      this.m_toolTip = new ToolTip(this.components);
      // Tooltip position tracking starts at the origin.
      this.oldPosition = new Point(0, 0);
      this.m_toolTip.Popup += new PopupEventHandler(this.m_toolTip_Popup);
      //for tool tip over rubberband line
      this.chartImplementation.MouseMove += new MouseEventHandler(this.MouseMoveEvent);
      // Mouse handlers are hooked to the inner Dundas chart, not to this UserControl, because the
      // chart covers the surface that receives the clicks.
      this.chartImplementation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownEvent);
      this.chartImplementation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MouseUpEvent);

      m_SetToolTip = new ToolTip(this.components);
      // ShowAlways lets this tooltip appear even when the form that holds the control is not
      // active.
      m_SetToolTip.ShowAlways = true;

      // resize chart
      chartImplementation.Resize += new EventHandler(this.chartImplementation_Resize);

      // double click to pop up plot properties editor
      chartImplementation.DoubleClick += new EventHandler(this.chartImplementation_DoubleClick);
      chartImplementation.Click += new EventHandler(this.chartImplementation_Click);

      // At this point m_EnableContextMenu still has its initializer value of true, so the menu is
      // attached here. The EnableContextMenu setter only stores the flag, so changing it later
      // does not detach the menu from the chart.
      if (EnableContextMenu)
      {
        chartImplementation.ContextMenu = contextMenu;
      }

      // Only the Tick handler is added here; the annotation timer's interval and start are not set
      // in this constructor.
      m_annotationTimer.Tick += new System.EventHandler(this.m_annotationTimer_Tick);

      // Trend try to make sure all exceptions are eaten
      chartImplementation.SuppressExceptions = true;

      if (!DesignMode)
      {
        Trace.Assert(this.FileNew(), "Impossible!", "Check into aaChartControl.Initialize()");
      }
      
      // In RTT mode m_trendAction stays null, so the license handler below never runs and the
      // watermark fields keep their defaults.
      if (!RTTMode)
      {
        m_trendAction = TrendAction.CreateInstance(this);
        m_trendAction.LicenseChanged += new EventHandler<TrendAction.LicenseChangedEventArgs>(m_trendAction_LicenseChanged);
      }

      // The undo history holds at most UNDO_DEPTH (64) states.
      m_undoRedoManager = new aaUndoRedoManager(UNDO_DEPTH);

      this.UpdateToCurrentTimeButtonState = 1;

      // s_replayModeImage is static, so each new instance reloads it and overwrites the image
      // shared by all instances.
      m_iFreezeMode = (Bitmap)CommonResource.ResourceManager.GetObject("Freeze_Display_16x16");
      s_replayModeImage = (Bitmap)CommonResource.ResourceManager.GetObject("ReplayMode");

      // Both watchdog timers are created stopped. Code that wants a deferred update or refresh
      // sets the matching flags and starts a timer, which then ticks every 100 ms.
      m_UpdateTrendWatchDogTimer = new System.Windows.Forms.Timer(components);
      m_UpdateTrendWatchDogTimer.Interval = 100;
      m_UpdateTrendWatchDogTimer.Tick += new EventHandler(m_UpdateTrendWatchDogTimer_Tick);

      m_RefreshWatchDogTimer = new System.Windows.Forms.Timer(components);
      m_RefreshWatchDogTimer.Interval = 100;
      m_RefreshWatchDogTimer.Tick += new EventHandler(m_RefreshWatchDogTimer_Tick);

      // Runs after InitializeComponent and the chart setup, so the width saved is the plot width
      // the control has at the end of construction.
      this.SavedPlotAreaWidth = this.PlotAreaWidth;
      FileSaveDefault();

    }

    /// <summary>
    /// Copies grace, demo and display-mode state from the license event into this control's
    /// watermark properties. RefreshImage is copied only when the new DisplayMode is Disabled, and
    /// otherwise keeps its earlier value.
    /// </summary>
    private void m_trendAction_LicenseChanged(object sender, TrendAction.LicenseChangedEventArgs e)
    {
        GraceModeExpiration = e.WatermarkControl.GraceModeExpiration;
        DemoExpiration = e.WatermarkControl.DemoExpiration;
        DemoModeStartedAt = e.WatermarkControl.DemoModeStartedAt;
        DisplayMode = e.WatermarkControl.DisplayMode;
        Feature1DisplayMode = e.WatermarkControl.Feature1DisplayMode;
        if (DisplayMode == DisplayModeEnum.Disabled)
        {
            RefreshImage = e.WatermarkControl.RefreshImage;
        }
    }

    
    /// <summary>
    /// While an update cycle is running the tick does nothing and the timer keeps going, so the
    /// refresh is tried again 100 ms later. Once the cycle is free it runs RefreshDataForAF with
    /// the pending flags and clears both flags afterwards, so the call sees their values. It then
    /// stops the timer, so each start leads to at most one refresh.
    /// </summary>
    private void m_RefreshWatchDogTimer_Tick(object sender, EventArgs e)
    {
      if (!this.InUpdateCycle)
      {
        RefreshDataForAF(UpdateTrendTimeOnRefresh, AutoConnectOnRefresh);

        // Reset the trigger story board
        UpdateTrendTimeOnRefresh = false;
        AutoConnectOnRefresh = false;
        m_RefreshWatchDogTimer.Stop();
      }
    }

    /// <summary>
    /// Same deferral pattern as the refresh watchdog. UpdateTrend runs with RetrieveDataOnUpdate
    /// once InUpdateCycle is false, and the flag is cleared and the timer stopped right after.
    /// </summary>
    private void m_UpdateTrendWatchDogTimer_Tick(object sender, EventArgs e)
    {
      if (!this.InUpdateCycle)
      {
        UpdateTrend(RetrieveDataOnUpdate);
        RetrieveDataOnUpdate = false;
        m_UpdateTrendWatchDogTimer.Stop();
      }
    }

    public event EventHandler OnEventsCountChanged;

    /// <summary>
    /// The setter is private and raises OnEventsCountChanged on every assignment, even when the
    /// count is unchanged.
    /// </summary>
    public int TotalEvent
    {
      get { return m_TotalEvent; }
      private set
      {
        m_TotalEvent = value;

        if (OnEventsCountChanged != null)
        {
          OnEventsCountChanged(this, EventArgs.Empty);
        }
      }
    }

    #region Trend Watermark

    /// <summary>
    /// Built lazily on the first get with the 15-minute demo limit and four localized grace and
    /// demo strings. Every later get returns that same instance.
    /// </summary>
    public TrendWatermark TrendWatermarkObj
    {
        get
        {
            if (m_TrendWatermarkObj == null)
                m_TrendWatermarkObj = new TrendWatermark(m_nDemoModeMaxTimeInMinutes,
                                                               new string[] {s_localizer.GetString("aaTrend_GracePeriodInfoPlural"),
                                                                                s_localizer.GetString("aaTrend_GracePeriodInfoOne"),
                                                                                s_localizer.GetString("aaTrend_DemoPeriodInfoPlural"),
                                                                                s_localizer.GetString("aaTrend_DemoPeriodInfoOne")}); 

            return m_TrendWatermarkObj;
        }
    }

    /// <summary>
    /// Returns false, meaning scatter plots are allowed, when Feature1 is in DemoMode whatever the
    /// DisplayMode, or when Feature1 is Enabled and DisplayMode is not Disabled. For example,
    /// DisplayMode Disabled with Feature1 Enabled gives true.
    /// </summary>
    public bool IsXYScatterPlotRestricted
    {
        get
        {
            if ((DisplayMode != DisplayModeEnum.Disabled &&
                Feature1DisplayMode == Feature1DisplayModeEnum.Enabled) ||
                Feature1DisplayMode == Feature1DisplayModeEnum.DemoMode)
                return false;

            return true;
        }
    }

    #endregion

    public ITrendContainer TrendContainer
    {
      get
      {
        return m_TrendContainer;
      }
      // Every non-null assignment adds TrendContainer_OnDataSetForTrendFetched to that container's
      // OnDataSetForTrendFetched event. Assigning null only clears the field.
      set
      {
        m_TrendContainer = value;

        if (value != null)
        {
          m_TrendContainer.OnDataSetForTrendFetched += TrendContainer_OnDataSetForTrendFetched;
        }
      }
    }

    public string OwningObjectName
    {
      get { return m_owningObjectName; }
      set { m_owningObjectName = value; }
    }

    public int PenUQRelativeThickness
    {
        get { return m_PenUQRelativeThickness; }
        set { m_PenUQRelativeThickness = value; }
    }

    public int PenUQRelativeOpacity
    {
        get { return m_PenUQRelativeOpacity; }
        set { m_PenUQRelativeOpacity = value; }
    }

    public bool BDateTimeChanged
    {
        get { return m_bDateTimeChanged; }
        set { m_bDateTimeChanged = value; }
    }

    public bool BTimeChanged
    {
        get { return m_bTimeChanged; }
        set { m_bTimeChanged = value; }
    }

    public bool BOnlyRefresh
    {
      get
      {
        return m_bOnlyRefresh;
      }

      // Setting this to true greys out the RTT Refresh menu item; setting it to false enables the
      // item again.
      set
      {
        m_bOnlyRefresh = value;
        this.cmiRTTRefresh.Enabled = !(m_bOnlyRefresh);
      }
    }

    public bool RTTrendControlMode { get { return m_RTTrendControlMode; } set { m_RTTrendControlMode = value; } }

    public bool RTTrendControlDesignMode { get; set; }

    public bool FreezeModeOn
    {
      get { return m_IsfreezeModeOn; }
      set { m_IsfreezeModeOn = value; }
    }

    public aaRTTrendItem[] RTTItemsForRetrieval { get { return m_rtItemsForRetrieval; } set { m_rtItemsForRetrieval = value; } }

    public bool IsInRefreshMethod { get { return m_IsInRefreshMethod; } set { m_IsInRefreshMethod = value; } }

    public bool EnableContextMenu { get { return m_EnableContextMenu; } set { m_EnableContextMenu = value; } }

    public bool AllowHighlightPen { get { return m_allowHighlightPen; } set { m_allowHighlightPen = value; } }

    public int TrendLabelsDisplay
    {
      get
      {
        return m_trendLabelsDisplay;
      }
      // The drawing area is recalculated before SelectedItemChanged runs, so the selection update
      // works on the new layout.
      set
      {
        m_trendLabelsDisplay = value;
        CalculateChartDrawingArea();
        SelectedItemChanged();
      }
    }

    #endregion

    #region Private

    /// <summary>
    /// Win32 GetProfileInt reads an integer from the legacy profile file and returns nDefault when
    /// the key is absent. SuppressUnmanagedCodeSecurity skips the code-access security stack walk
    /// on each call.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetProfileInt")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    private static extern int GetProfileInt(string lpAppName, string lpKeyName, int nDefault);

    private ITrendContainer m_TrendContainer = null;
    private const string eventAnnotationSeriesNameSuffix = "EVENTANNOTATIONSLIST";
    private int m_TotalEvent = 0;

    private bool m_bLiveMode;

    TrendAction m_trendAction = null;

    static private readonly aaLocalizer s_localizer = new aaLocalizer(typeof(aaChartControl));

    /// <summary>
    /// Maps the CLR types int, double and string to their list images. A Hashtable lookup for any
    /// other type returns null.
    /// </summary>
    static private readonly Hashtable s_TagTypeToImage = new Hashtable()
        {
            {typeof(int),       CommonResource.ResourceManager.GetObject("Integer")},
            {typeof(double),    CommonResource.ResourceManager.GetObject("FloatingPoint")},
            {typeof(string),    CommonResource.ResourceManager.GetObject("String")},
        };

    static private Image s_replayModeImage = null;

    static private readonly aaStringObjectPair[] s_trendGradients;

    /// <summary>
    /// Maps between aaPenStyle and enums used by Dundas Charting.
    /// </summary>
    static private readonly Hashtable s_PenStyleToChartPenStyle = new Hashtable()
          {
                  { aaPenStyleEnumeration.Solid,     Dundas.Charting.WinControl.ChartDashStyle.Solid},
                  { aaPenStyleEnumeration.Dash,      Dundas.Charting.WinControl.ChartDashStyle.Dash},
                  { aaPenStyleEnumeration.Dot,       Dundas.Charting.WinControl.ChartDashStyle.Dot},
                  { aaPenStyleEnumeration.DashDot,   Dundas.Charting.WinControl.ChartDashStyle.DashDot},
          };
    /// <summary>
    /// Reverse table, created empty here.
    /// </summary>
    static private readonly Hashtable s_ChartPenStyleToPenStyle = new Hashtable();


    /// <summary>
    /// Maps between GradientType and Gradient enums used by Dundas Charting.
    /// </summary>
    static private readonly Hashtable s_ChartGradientTypeToGradientType;
    /// <summary>
    /// Reverse gradient table, also created empty here.
    /// </summary>
    static private readonly Hashtable s_GradientTypeToChartGradientType = new Hashtable();


    /// <summary>
    /// Maps between aaTrendTypeEnumerations and aaSeriesChartType
    /// </summary>
    static private readonly Hashtable s_trendTypeSeriesChartTypeMap = new Hashtable()
          {
                  { aaTrendTypeEnumeration.Bar, aaChartType.FastBar },
                  { aaTrendTypeEnumeration.Line, aaChartType.FastLine },
                  { aaTrendTypeEnumeration.Spline, aaChartType.FastLine },
                  { aaTrendTypeEnumeration.FastLine, aaChartType.FastLine },
                  { aaTrendTypeEnumeration.Area, aaChartType.FastLine},
          };


    /// <summary>
    /// aaTrendItemList's symbol font for displaying pen style symbols in the first colunm
    /// </summary>
    static private readonly System.Drawing.Font s_symbolFont = new System.Drawing.Font("SymbolFont", 10.0F);

    /// <summary>
    /// string used for setting the pen style to "left"/arrow
    /// </summary>
    static private readonly string s_leftArrowSymbol = System.Convert.ToString((char)(0x2b));

    /// <summary>
    /// string used for setting the pen style to "right"arrow
    /// </summary>
    static private readonly string s_rightArrowSymbol = System.Convert.ToString((char)(0x2d));

    /// <summary>
    /// string used for setting the pen style to "up"/arrow
    /// </summary>
    static private readonly string s_upArrowSymbol = System.Convert.ToString((char)(0x28));

    /// <summary>
    /// string used for setting the pen style to "down"/arrow
    /// </summary>
    static private readonly string s_downArrowSymbol = System.Convert.ToString((char)(0x29));

    /// <summary>
    /// Constant minimum rubberBandScaling
    /// </summary>
    static private readonly int s_minRubberBand = 20;

    /// <summary>
    /// Constant to Scale the chart by
    /// </summary>
    private const double m_scaleMoveByPercentage = 0.05;

    /// <summary>
    /// Constant to Scale the chart by
    /// </summary>
    private const double m_scaleByPercentage = 0.5;

    /// <summary>
    /// Constant Autoscaling factor
    /// </summary>
    private const double m_autoScaleFactor = 1.0;

    /// <summary>
    /// Constant AutoScaleAddendum
    /// </summary>
    private const double m_autoScaleAddendum = 0.95;

    /// <summary>
    /// Constant m_autoScaleMultiplier
    /// </summary>
    private const double m_autoScaleMultiplier = 0.03;


    /// <summary>
    /// Constant maximum # of Undoes.
    /// </summary>
    private const int UNDO_DEPTH = 64;

    /// <summary>
    /// Base Container for all annotation Objects
    /// </summary>
    private aaTrendAnnotationsList m_annotationsList;

    /// <summary>
    /// Container for annotation Objects of type 
    /// aaAnnotationObjectBase only
    /// </summary>
    private aaTrendAnnotationsList m_trendAnnotationsList;

    /// <summary>
    /// Container for annotation Objects of type 
    /// aaAnnotationObjectBase only that are not related to a tag.
    /// </summary>
    private aaXYAnnotationsList m_xyAnnotationsList;

    // Data for tag value marker in context menu

    private double m_contextMenuTime;

    private double m_contextMenuValue;

    private System.Windows.Forms.Timer m_annotationTimer;

    /// <summary>
    /// Should the display be vertical
    /// </summary>
    private bool m_bItemsListVertical;

    private MenuItem menuItem1;
    private MenuItem cmiAbsoluteTime;
    private MenuItem menuItem2;
    private MenuItem cmiRelativeTime;
    
    /// <summary>
    /// Values and times use the same normalized span, from 0 to 1000.
    /// </summary>
    private const double MINIMUM_NORMALIZED_VALUE = 0.0;

    /// <summary>
    /// const double MAXIMUM_NORMALIZED_VALUE = 1000.0;
    /// </summary>
    internal const double MAXIMUM_NORMALIZED_VALUE = 1000.0;

    private const double MINIMUM_NORMALIZED_TIME = 0.0;

    // needed for several internal scalings...

    /// <summary>
    /// const Object MAXIMUM_NORMALIZED_TIME = 1000.0
    /// </summary>
    internal const double MAXIMUM_NORMALIZED_TIME = 1000.0;

    /// <summary>
    /// Current ChartType 
    /// </summary>
    private aaChartType m_chartType;

    /// <summary>
    /// Current PointLabeling 
    /// </summary>
    private aaDataPointLabelingType m_dataPointLabelType;

    /// <summary>
    /// hold the dundas chart
    /// </summary>
    private Dundas.Charting.WinControl.Chart chartImplementation;

    /// <summary>
    /// Flag if XAxis is out of range low
    /// </summary>
    private bool m_bXAxisOutOfRangeLow;

    /// <summary>
    /// Flag if XAxis is out of range high
    /// </summary>
    private bool m_bXAxisOutOfRangeHigh;

    /// <summary>
    /// Color used for out of range indicator in trend
    /// </summary>
    private System.Drawing.Color m_xAxisOutOfRangeColor;
    /// <summary>
    /// used to paint shape in trend if out of range occurs -- to coincide with highest zindex
    /// </summary>
    private Series m_ornamentalSeries = null;
    /// <summary>
    /// Version text stored with the persisted column state.
    /// </summary>
    private const string s_columnStateVersion = "10SP1";
    private int m_penSelectorHeight;

    //never change the value, it is persisted
    private const string s_trendFileVersion = "1";

    //Mulithead flag
    private bool m_inHistoryDataUpdateThread = false;

    /// <summary>
    /// By default six labels, with three grid lines for each label.
    /// </summary>
    private int m_numXValueAxisLabels = 6;
    private int m_numXValueAxisGridLinesPerLabel = 3;

    /// <summary>
    /// By default, excursions outside the target region are drawn in red, and the region itself at
    /// 20 percent opacity.
    /// </summary>
    private aaTargetRegionExcursionType m_targetRegionExcursionType = aaTargetRegionExcursionType.ShowWithSpecialColor;
    private int m_targetRegionOpacity = 20;
    private System.Drawing.Color m_targetRegionExcursionColor = System.Drawing.Color.Red;

    //thresh hold for MS sampling
    internal static readonly int MSRESOLUTIONTHRESHOLD = 10000;

    private bool m_bAsyncConnecting;

    private bool disposed = false;

    /// <summary>
    /// Cleanup thread tips this switch if AsynWork is cancelled
    /// </summary>
    private bool m_bKillThreadWeAreQuitting = false;
    private aaTrendItem[] trendItemtags = null;

    private bool avoidTrendItemUiUpdate;

    /// <summary>
    /// Starts at -1.
    /// </summary>
    private long m_lastReset = -1;

    private bool floatingPointAnalogTagDetected = false;

    private int oldDecimalValue;

    /// <summary>
    /// for simulation mode
    /// </summary>
    private bool m_bSimulationTime;
    private DateTime m_simServerTime;

    #endregion

    #endregion

    private TrendWatermark m_TrendWatermarkObj;

    #region Trend Watermark stuff

    private string m_imageBeforeGracePeriod = String.Empty;

    private Dundas.Charting.WinControl.ChartPaintEventArgs m_chartPaintEventArgs;

    private const int m_nDemoModeMaxTimeInMinutes = 15;

    #endregion

    /// <summary>
    /// SortedList keeps its entries ordered by key. Keys must be comparable with each other, and
    /// Add throws on a duplicate key.
    /// </summary>
    private System.Collections.SortedList m_requests = new System.Collections.SortedList();

    private bool m_defaultFileMode = false;

    private aaTrendModeEnumeration m_TrendMode;

    private int m_UpdateToCurrentTimeButtonState;

    private bool m_bFocusInTimeRangePicker;

    /// <summary>
    /// For freeze mode
    /// </summary>
    private bool m_IsfreezeModeOn;
    private MenuItem cmiHighlightPen;
    private MenuItem cmiFreeze;
    private MenuItem cmiRun;
    private MenuItem cmiRTTRefresh;
    private int m_PenUQRelativeThickness;
    private int m_PenUQRelativeOpacity;
    private bool m_allowFreeze = false;
    private int m_FreezeDuration = 0;
    private System.Windows.Forms.Timer m_FreezeModeTimer;
    public int m_FreezeIntervalCount = 0;
    private Bitmap m_iFreezeMode;

    private bool m_RTTrendControlMode;

    private bool m_bDateTimeChanged;

    /// <summary>
    ///A utility flag to enable/disable the highlight pen
    /// </summary>
    private bool m_allowHighlightPen;

    /// <summary>
    /// The array of tag storage keys for the a RT trend.
    /// </summary>
    private aaRTTrendItem[] m_rtItemsForRetrieval = null;

    /// <summary>
    /// Starts false.
    /// </summary>
    private bool IsUndoOrRedoing = false;
    /// <summary>
    /// A flag to indicate if we are retrieving good or bad quality.
    /// </summary>
    private bool m_IsBadQuality;

    #region End events and datamembers for Refresh support

    private bool m_bTimeChanged;

    private bool m_bOnlyRefresh;

    private string m_owningObjectName;

    #endregion

    private System.Windows.Forms.Splitter splitterList;

    private bool m_IsInRefreshMethod;

    private int m_trendLabelsDisplay;

    /// <summary>
    /// Pending arguments for the refresh watchdog: read by its tick and reset to false after
    /// RefreshDataForAF runs.
    /// </summary>
    private bool UpdateTrendTimeOnRefresh;
    private bool AutoConnectOnRefresh;
    /// <summary>
    /// Starts false.
    /// </summary>
    private bool UpdatingTrendFromRefresh;

    private System.ComponentModel.BackgroundWorker workerUpdateTrendThread;

    private PrintingProgressForm printingProgressForm;

    /// <summary>
    /// Both watchdog ticks check this flag and do nothing while it is true.
    /// </summary>
    private bool InUpdateCycle = false;
    /// <summary>
    /// Pending argument for the update watchdog, cleared after UpdateTrend runs.
    /// </summary>
    private bool RetrieveDataOnUpdate = false;

    private DisplayModeEnum m_DisplayMode;
    private Feature1DisplayModeEnum m_trendXYPlotMode;
    private System.DateTime m_demoExpiration;
    private System.DateTime m_graceModeExpiration;
    private System.Drawing.Image waterMarkImage;
    private const string TrendObjectName = "Trend";

    /// <summary>
    /// Set once at the end of the constructor from PlotAreaWidth.
    /// </summary>
    private double SavedPlotAreaWidth;

    /// <summary>
    /// Read once in the constructor to decide whether the chart gets the context menu.
    /// </summary>
    private bool m_EnableContextMenu = true;

    private string oldWrongUserQuery = string.Empty;

  }
}
