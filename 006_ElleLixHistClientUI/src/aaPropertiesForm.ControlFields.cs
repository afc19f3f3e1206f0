/*
 * Declares the controls of a chart properties dialog, with tab pages for general settings, colors,
 * axes, limits, annotations, XY scatter plots and target regions, and the chart it is attached to.
 * The constructor makes the thread's UI culture match its formatting culture, builds the controls,
 * hooks the numeric spin boxes, and shows the 3D group only when the chart control class reports
 * 3D as enabled. Dispose releases designer components and detaches the dialog's chart-type handler
 * from the chart, so the chart's event no longer holds a reference to the dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;

using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Trend ULC Properties Dialog
    /// </summary>
    internal partial class aaPropertiesForm : Form
    {
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TabControl tabControlProperties;
        private System.Windows.Forms.TextBox txtTrendBackImage;
        private System.Windows.Forms.Button btnBrowseImage;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.TabPage tabColors;
        /// <summary>
        /// Container for designer-created components. It starts as null, which is why Dispose
        /// checks it before calling Dispose on it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ComboBox lstTrendBackGradient;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabAnnotations;
        private System.Windows.Forms.TabPage tabAxes;
        private System.Windows.Forms.TabPage tabLimits;

        /// <summary>
        /// Chart whose OnChartTypeChanged event this dialog listens to. Dispose uses it only to
        /// unsubscribe, and a null value simply skips that step.
        /// </summary>
        aaChartControl m_trend;
        private aaColorButton btnTrendBackColor;
        private aaColorButton btnTrendBackGradientEndColor;
        private System.Windows.Forms.Label lblTextColor;
        private System.Windows.Forms.GroupBox grpGrid;
        private System.Windows.Forms.GroupBox grpBorder;
        private System.Windows.Forms.GroupBox grpBackground;
        private System.Windows.Forms.Label lblGradientType;
        private System.Windows.Forms.Label lblGradientEndColor;
        private System.Windows.Forms.Label lblBackgroundColor;
        private System.Windows.Forms.Label lblBackgroundImage;
        private aaColorButton btnLabelColor;
        private System.Windows.Forms.NumericUpDown nudValueAxisGridLinesPerValue;
        private System.Windows.Forms.NumericUpDown nudValueAxisValues;
        private System.Windows.Forms.NumericUpDown nudTimeAxisGridLinesPerValue;
        private System.Windows.Forms.NumericUpDown nudTimeAxisValues;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label lblLiveModeRefreshRate;
        private System.Windows.Forms.NumericUpDown nudLiveModeIntervalMS;
        private System.Windows.Forms.Label lblHighlightShadowOffset;
        private System.Windows.Forms.Label lblHighlightShadowColor;
        private System.Windows.Forms.NumericUpDown nudHighlightShadowOffset;
        private aaColorButton btnHighlightShadowColor;
        private System.Windows.Forms.GroupBox groupHiHiLimit;
        private System.Windows.Forms.GroupBox groupHiLimit;
        private System.Windows.Forms.GroupBox groupLoLimit;
        private System.Windows.Forms.GroupBox groupLoLoLimit;
        private System.Windows.Forms.CheckBox chkShowLimits;
        private System.Windows.Forms.Label lblValueAxisGridLinesperValue;
        private System.Windows.Forms.Label lblTimeAxisGridLinesperValue;
        private System.Windows.Forms.Label lblTimeAxisPanPercentage;
        private System.Windows.Forms.NumericUpDown nudTimeAxisPanPercentage;
        private System.Windows.Forms.NumericUpDown nudTimeAxisZoomOutPercentage;
        private System.Windows.Forms.Label lblTimeAxisZoomOutPercentage;
        private System.Windows.Forms.GroupBox groupAnnotations;
        private System.Windows.Forms.CheckBox chkShowAnnotationsForAllUsers;
        private System.Windows.Forms.CheckBox chkShowPublicAnnotations;
        private System.Windows.Forms.RadioButton rbShowAnnotationsForTagsOnTrend;
        private System.Windows.Forms.RadioButton rbShowAnnotationsForAllTags;
        private System.Windows.Forms.CheckBox chkRetrieveAnnotations;
        private System.Windows.Forms.GroupBox groupBox3D;
        private System.Windows.Forms.NumericUpDown nudPerspective;
        private System.Windows.Forms.Label lblPerspective;
        private System.Windows.Forms.NumericUpDown nudElevation;
        private System.Windows.Forms.Label lblElevation;
        private System.Windows.Forms.NumericUpDown nudRotation;
        private System.Windows.Forms.Label lblRotation;
        private System.Windows.Forms.NumericUpDown nudPointGapDepth;
        private System.Windows.Forms.NumericUpDown nudPointDepth;
        private System.Windows.Forms.Label lblPointGapDepth;
        private System.Windows.Forms.Label lblPointDepth;
        private System.Windows.Forms.CheckBox chkRightAngledAxes;
        private System.Windows.Forms.GroupBox groupBoxPlot;
        private aaColorButton btnTrendPlotGradientEndColor;
        private aaColorButton btnTrendPlotColor;
        private System.Windows.Forms.Label lblTrendPlotGradient;
        private System.Windows.Forms.ComboBox lstTrendPlotGradient;
        private System.Windows.Forms.Label lblPlotGradientEndColor;
        private System.Windows.Forms.Label lblTrendPlotColor;
        private System.Windows.Forms.Button btnBrowseTrendPlotImage;
        private System.Windows.Forms.Label lblTrendPlotImage;
        private System.Windows.Forms.TextBox txtTrendPlotImage;
        private aaTabControlExtender tabControlExtender;
        private CheckBox chkPrintTitleVisible;
        private TextBox txtPrintTitle;
        private TextBox txtFont;
        private GroupBox groupBoxPrinting;
        private GroupBox groupBoxFont;
        private Label lblPrintTitle;
        private Label lblFont;
        private CheckBox chkSuppressTagListInPrint;

        private aaPenEditor gridPen;
        private aaPenEditor borderPen;
        private aaTrendLimitEditor loLimit;
        private aaTrendLimitEditor loloLimit;
        private aaTrendLimitEditor hihiLimit;
        private aaTrendLimitEditor hiLimit;
        private aaPenEditor penValueAxisCursor1;
        private aaPenEditor penTimeAxisCursor1;
        private aaPenEditor penTimeAxisCursor2;
        private Label lblTimeAxisCursor2;
        private Label lblTimeAxisCursor1;
        private aaPenEditor penValueAxisCursor2;
        private Label lblLiveModeUnits;
        private Label lblValuesValueAxis;
        private Label lblValuesTimeAxis;
        private GroupBox grpBoxLive;
        private CheckBox chkRefreshEntireChart;
        private Label lblIntervals;
        private NumericUpDown nudRefreshIntervalCount;
        private Label lblValueAxisCursor1;
        private Label lblValueAxisCursor2;
        private TabPage tabXYScatterPlot;
        private Label lblXAxisValues;
        private NumericUpDown nudXAxisGridLinesPerValue;
        private NumericUpDown nudXAxisValues;
        private Label lblXAxisGridLinesPerValue;
        private GroupBox grpDataPointLabeling;
        private Label lblDataPointLabelType;
        private Label lblDataPointLabels;
        private NumericUpDown nudDataPointLabels;
        private ComboBox cboDataPointLabelType;
        private CheckBox chkAlwaysUseFull;
        private GroupBox grpTraceGradient;
        private NumericUpDown nudTraceGradientEndingPercent;
        private Label lblTraceGradientEndingPercent;
        private ComboBox cboTraceGradientType;
        private Label lblTraceGradientType;
        private NumericUpDown nudTraceGradientStartingPercent;
        private Label lblTraceGradientStartingPercent;
        private TabPage tabTargetRegions;
        private Label lblTargetRegionOpacity;
        private NumericUpDown nudTargetRegionOpacity;
        private ComboBox cboTargetRegionExcursionAnnunciationType;
        private Label lblTargetRegionExcursionAnnunciationType;
        private ElleLix.HistClient.Util.aaColorButton btnTargetRegionXYScatterPlotExcursionColor;
        private Label lblTargetRegionXYScatterPlotExcursionColor;
        private GroupBox grpXTimeAxis;
        private GroupBox grpXValueAxis;
        private Label lblDeltaCursorColor;
        private ElleLix.HistClient.Util.aaColorButton btnDeltaCursorColor;
        private Font trendFont;
        private NumericUpDown numMarkerSize;
        private Label lblMarkerSize;

        /// <summary>
        /// Initializes the Properties Dialog
        /// </summary>
        [SecurityPermission(SecurityAction.Assert, ControlThread = true),
        PermissionSet(SecurityAction.Demand, Name = "Execution")]
        public aaPropertiesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The UI culture is set on the line above, before the controls are built, because
            // ResourceManager lookups use CurrentUICulture. Any localized resources read while the
            // controls are created then follow the user's regional culture. The change affects the
            // whole thread, not just this form. The class-level Assert of ControlThread permission
            // is what lets this code change thread culture under code access security.
            InitializeComponent();
            // Runs after InitializeComponent, so the form it receives already holds its controls.
            ElleLix.HistClient.Util.aaUtilities.HookNumericUpDown(this);

            // The decision depends only on a static flag of the chart control class, not on any
            // particular chart instance. groupBox3D must already exist after InitializeComponent,
            // or this line throws a NullReferenceException while the dialog is being constructed.
            groupBox3D.Visible = ElleLix.HistClient.UI.aaChartControl.Is3DEnabled;
        }

        /// <summary>
        /// Cleans up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing is true. On the finalizer path
            // disposing is false, and other managed objects may already have been finalized, so
            // they must not be touched.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // m_trend can be null if the dialog was never given a chart. In that case there is
                // no subscription to remove, and dereferencing it would throw during disposal.
                if (m_trend != null)
                {
                    // A new delegate instance is enough to remove the handler, because .NET
                    // compares delegates by target object and method. This therefore removes a
                    // subscription made earlier with this form and Trend_OnChartTypeChanged.
                    // Without this step, the chart's event would keep the disposed dialog
                    // reachable, and a later chart-type change would call into it.
                    m_trend.OnChartTypeChanged -= new ElleLix.HistClient.UI.aaChartControl.ChartTypeChangedDelegate(this.Trend_OnChartTypeChanged);
                }
            }
            // Runs on both the disposing and finalizer paths, so the Form base class always gets
            // to release its window handle and its own resources.
            base.Dispose(disposing);
        }
    }
}
