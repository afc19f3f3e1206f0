/*
 * Modal options dialog that loads a shared aaTrendOptions object into tabbed controls and writes
 * the edited values back when OK is pressed. The tabs cover retrieval style and parameters, pen
 * colors, time zone, display settings and delta retrieval. The constructor binds the format,
 * decimal-place and retrieval-style lists, and the Load handler then positions the window and
 * calls SetControls to copy stored values into the controls. Changing the retrieval style runs
 * EnableRetrievalTabControl, which reconfigures the embedded retrieval tab control and shows or
 * hides it. It uses m_LastSelectedRetrievalStyle so that EnableControls runs only when the style
 * actually changes. Apply runs on OK: it checks numeric limits and keeps the dialog open if the
 * check reports a problem, otherwise it copies every control into the options object and saves it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Threading;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Assert lets code in this form carry out thread-control operations, such as reassigning the
    /// thread's UI culture in the constructor, without that permission being demanded of every
    /// caller further up the stack.
    /// </summary>
    [SecurityPermission(SecurityAction.Assert, ControlThread = true)]
    internal class aaTrendOptionsForm : System.Windows.Forms.Form
    {
    #region Private Members
        private Button btnOk;
        private Button btnCancel;
        private TabControl tabControlOptions;
        private TabPage tabPageTimeZone;
        private TabPage tabPageMiscellaneous;
        private System.Windows.Forms.TabPage tabPageColors;
        private ListBox lbColors;
        private RadioButton rbStandardDefaultColors;
        private RadioButton rbDimensionDefaultColors;
        private RadioButton rbCustom;
        private Container components = null;
        /// <summary>
        /// Options object passed to the constructor; SetControls reads it when the form loads, and
        /// Apply writes back into it and then calls Save.
        /// </summary>
        private aaTrendOptions m_trendOptions = null;
        private GroupBox groupBoxTagDefaults;
        private ComboBox cboFormat;
        private Label lblFormat;
        private Label lblDecimalPlaces;
        private ComboBox cboDecimalPlaces;
        private CheckBox chkAlwaysOnTop;
        private GroupBox groupBoxDiscreteLogFormat;
        private RadioButton rbDisplayAssociatedMessages;
        private RadioButton rbDisplayActualNumericValues;
        private CheckBox chkDisplayAllTagTimeStampsInAllDataLogs;
        private aaTabControlExtender tabControlExtender;
        /// <summary>
        /// Shared by all instances; supplies the localized Custom retrieval style name that
        /// SetControls falls back to when the stored style name is not found in the list.
        /// </summary>
        private static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        /// <summary>
        /// Edits the pen selected in lbColors; its change events write straight into that
        /// aaPenProperties item.
        /// </summary>
        private aaPenEditor penPicker;
        private ElleLix.HistClient.UI.TimeZonePicker.aaTimeZonePicker timeZonePicker;
        private System.Windows.Forms.TabPage tabPageRetrieval;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboRetrievalStyle;
        private System.Windows.Forms.TabPage tabPageOther;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbBoth;
        private System.Windows.Forms.RadioButton rbExtension;
        private System.Windows.Forms.RadioButton rbManualHistory;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown nudIntervalForDiscretes;
        private System.Windows.Forms.NumericUpDown nudIntervalForAnalogs;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbDelta;
        private System.Windows.Forms.NumericUpDown nudMaxSamples;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Embedded editor for retrieval mode and parameters; EnableRetrievalTabControl decides its
        /// visibility and configuration mode from the selected retrieval style.
        /// </summary>
        private aaRetrievalTabControl aaRetrievalTabControlApp;
        private System.Windows.Forms.CheckBox chkOpenDocsOnStartup;
        private System.Windows.Forms.CheckBox chkConfirmOnAppStyleImport;
        /// <summary>
        /// Style that was selected the last time EnableRetrievalTabControl ran, so EnableControls
        /// on the retrieval tab control runs only when the style differs; the constructor starts it
        /// at AppSetting.
        /// </summary>
        private aaRetrievalStyle m_LastSelectedRetrievalStyle;
        private CheckBox chkAlarmAndEventsEnable;
        private CheckBox chkEnableLiveAutoScale;
        private CheckBox ChkAutoPrecision;
        private string m_UserDefinedQuery = String.Empty;
    #endregion

    #region Constructors
        /// <summary>
        /// Callers must hold the named Execution permission set to construct the dialog.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        public aaTrendOptionsForm(aaTrendOptions trendOptions)
        {
            // Aligning the UI culture with the formatting culture before InitializeComponent makes
            // the ApplyResources calls pick the resources for that culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            InitializeComponent();

            // Stored first because the steps below consult TrendOptions for precision, style
            // language and the current server.
            TrendOptions = trendOptions;

            // ChkAutoPrecision starts out checked in InitializeComponent, so when the stored
            // AutoPrecision is true the later assignment in SetControls raises no CheckedChanged;
            // this sets the decimal-place combo's enabled state directly for that case.
            if (TrendOptions.AutoPrecision)
                cboDecimalPlaces.Enabled = false;
            else
                cboDecimalPlaces.Enabled = true;

            // Format items are shown by their String member and yield their Object member as
            // SelectedValue, which Apply casts to aaTrendValueFormat.
            cboFormat.DisplayMember = "String";
            cboFormat.ValueMember = "Object";
            cboFormat.DataSource = aaTrendItem.GetTrendItemValueFormats();

            // Items are added as raw values, so SetControls selects by the stored DecimalPlaces
            // and Apply casts SelectedItem back to int.
            cboDecimalPlaces.Items.AddRange(aaTrendItem.GetTrendItemDecimalPlaces());

            aaUtilities.HookNumericUpDown(this);

            // The handler was attached in InitializeComponent; detaching it while DataSource is
            // bound keeps EnableRetrievalTabControl from running on the binding before
            // DisplayMember and ValueMember are set, and the += below restores exactly one
            // subscription.
            cboRetrievalStyle.SelectedIndexChanged -= new EventHandler(cboRetrievalStyle_SelectedIndexChanged);
            // Passed unchanged to each ServeStyleList call. The language argument follows three
            // cases that Apply repeats when it stores StyleLanguage, so the two places must stay
            // in step: the fallback language first, otherwise the full culture name such as de-DE,
            // otherwise the two-letter name such as de.
            int filterValue = 9;

            // In case Custom retrieval style is used and Neutral client language is used 
            // then default client language has to be used.
            if(TrendOptions.UsesFallbackLanguage)
                cboRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(TrendOptions.FallbackLanguage, filterValue, false);
            // If Neutral client language is used for Custom retrieval style from Special history provide the respective language.
            else if(!TrendOptions.UsesNeutralStyleLanguage)
                cboRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(CultureInfo.CurrentCulture.Name, filterValue, false);
            // If current client language is used for Custom retrieval style then provide Neutral style list.
            else
                cboRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, filterValue, false);
            cboRetrievalStyle.DisplayMember = "DisplayString";
            cboRetrievalStyle.ValueMember = "Object";
            cboRetrievalStyle.SelectedIndexChanged += new EventHandler(cboRetrievalStyle_SelectedIndexChanged);

            // If Analog and Phantom Cycle filters are not enabled then the filter controls are not shown on form. 
            aaRetrievalTabControlApp.ShowAnalogFilter = aaRetrievalTabControlApp.ShowPhantomFilter = true;

            // With no current server the retrieval control keeps the null Server assigned in
            // InitializeComponent.
            if (TrendOptions.CurrentServer != null)
                aaRetrievalTabControlApp.Server = TrendOptions.CurrentServer;

            // Order matters: populate while the phantom filter is shown, mark the control as
            // application-level rather than trend-item-level, apply defaults, and only then switch
            // the phantom filter off and hide it.
            aaRetrievalTabControlApp.PopulateControls(false);
            aaRetrievalTabControlApp.TrendItemLevelSelected = false;
            aaRetrievalTabControlApp.SetDefaults();
            // Unchecking the Phantomfilter and disabling it
            aaRetrievalTabControlApp.EnablePhantomCycle = false;
            aaRetrievalTabControlApp.ShowPhantomFilter = false;

            // This is the value EnableRetrievalTabControl compares against, so the first selection
            // of any other style calls EnableControls.
            m_LastSelectedRetrievalStyle = aaRetrievalStyle.AppSetting;
        }
        
        /// <summary>
        /// Disposes the components container only on an explicit dispose; the base call runs on
        /// both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    #endregion

    #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(aaTrendOptionsForm));
            aaPenProperties penProperties2 = new aaPenProperties();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControlOptions = new System.Windows.Forms.TabControl();
            this.tabPageRetrieval = new System.Windows.Forms.TabPage();
            this.aaRetrievalTabControlApp = new ElleLix.HistClient.UI.aaRetrievalTabControl();
            this.cboRetrievalStyle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPageColors = new System.Windows.Forms.TabPage();
            this.rbStandardDefaultColors = new System.Windows.Forms.RadioButton();
            this.rbDimensionDefaultColors = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.penPicker = new ElleLix.HistClient.UI.aaPenEditor();
            this.lbColors = new System.Windows.Forms.ListBox();
            this.tabPageTimeZone = new System.Windows.Forms.TabPage();
            this.timeZonePicker = new ElleLix.HistClient.UI.TimeZonePicker.aaTimeZonePicker();
            this.tabPageMiscellaneous = new System.Windows.Forms.TabPage();
            this.chkAlarmAndEventsEnable = new System.Windows.Forms.CheckBox();
            this.chkEnableLiveAutoScale = new System.Windows.Forms.CheckBox();
            this.chkConfirmOnAppStyleImport = new System.Windows.Forms.CheckBox();
            this.chkOpenDocsOnStartup = new System.Windows.Forms.CheckBox();
            this.groupBoxTagDefaults = new System.Windows.Forms.GroupBox();
            this.ChkAutoPrecision = new System.Windows.Forms.CheckBox();
            this.cboDecimalPlaces = new System.Windows.Forms.ComboBox();
            this.cboFormat = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.lblDecimalPlaces = new System.Windows.Forms.Label();
            this.groupBoxDiscreteLogFormat = new System.Windows.Forms.GroupBox();
            this.rbDisplayAssociatedMessages = new System.Windows.Forms.RadioButton();
            this.rbDisplayActualNumericValues = new System.Windows.Forms.RadioButton();
            this.chkDisplayAllTagTimeStampsInAllDataLogs = new System.Windows.Forms.CheckBox();
            this.chkAlwaysOnTop = new System.Windows.Forms.CheckBox();
            this.tabPageOther = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.nudMaxSamples = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudIntervalForDiscretes = new System.Windows.Forms.NumericUpDown();
            this.nudIntervalForAnalogs = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDelta = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbBoth = new System.Windows.Forms.RadioButton();
            this.rbExtension = new System.Windows.Forms.RadioButton();
            this.rbManualHistory = new System.Windows.Forms.RadioButton();
            this.tabControlExtender = new ElleLix.HistClient.Util.aaTabControlExtender();
            this.tabControlOptions.SuspendLayout();
            this.tabPageRetrieval.SuspendLayout();
            this.tabPageColors.SuspendLayout();
            this.tabPageTimeZone.SuspendLayout();
            this.tabPageMiscellaneous.SuspendLayout();
            this.groupBoxTagDefaults.SuspendLayout();
            this.groupBoxDiscreteLogFormat.SuspendLayout();
            this.tabPageOther.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxSamples)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalForDiscretes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalForAnalogs)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // tabControlOptions
            // 
            this.tabControlOptions.Controls.Add(this.tabPageRetrieval);
            this.tabControlOptions.Controls.Add(this.tabPageColors);
            this.tabControlOptions.Controls.Add(this.tabPageTimeZone);
            this.tabControlOptions.Controls.Add(this.tabPageMiscellaneous);
            this.tabControlOptions.Controls.Add(this.tabPageOther);
            this.tabControlOptions.HotTrack = true;
            resources.ApplyResources(this.tabControlOptions, "tabControlOptions");
            this.tabControlOptions.Name = "tabControlOptions";
            this.tabControlOptions.SelectedIndex = 0;
            this.tabControlExtender.SetUserDrawnTabs(this.tabControlOptions, false);
            // 
            // tabPageRetrieval
            // 
            this.tabPageRetrieval.Controls.Add(this.aaRetrievalTabControlApp);
            this.tabPageRetrieval.Controls.Add(this.cboRetrievalStyle);
            this.tabPageRetrieval.Controls.Add(this.label4);
            resources.ApplyResources(this.tabPageRetrieval, "tabPageRetrieval");
            this.tabPageRetrieval.Name = "tabPageRetrieval";
            this.tabControlExtender.SetUserPainted(this.tabPageRetrieval, true);
            // 
            // aaRetrievalTabControlApp
            // 
            this.aaRetrievalTabControlApp.AnalogFilter = "";
            this.aaRetrievalTabControlApp.CycleCount = 0;
            this.aaRetrievalTabControlApp.EnableAnalogFilter = false;
            this.aaRetrievalTabControlApp.EnablePhantomCycle = false;
            this.aaRetrievalTabControlApp.FireApplyEvent = false;
            this.aaRetrievalTabControlApp.FireResolutionEventOnTextChange = true;
            this.aaRetrievalTabControlApp.HistoryVersion = ElleLix.HistClient.Database.aaRetrievalVersion.Version0;
            this.aaRetrievalTabControlApp.InterpolationType = ElleLix.HistClient.Database.aaInterpolationType.AutoDetect;
            resources.ApplyResources(this.aaRetrievalTabControlApp, "aaRetrievalTabControlApp");
            this.aaRetrievalTabControlApp.Name = "aaRetrievalTabControlApp";
            this.aaRetrievalTabControlApp.PhantomCycleSelected = false;
            this.aaRetrievalTabControlApp.PredictiveOpacity = 70;
            this.aaRetrievalTabControlApp.QualityRule = ElleLix.HistClient.Database.aaQualityRules.UseCorrectedValues;
            this.aaRetrievalTabControlApp.Resolution = 0;
            this.aaRetrievalTabControlApp.RetrievalMode = ElleLix.HistClient.Database.aaRetrievalMode.Cyclic;
            this.aaRetrievalTabControlApp.RowLimit = 0;
            this.aaRetrievalTabControlApp.Server = null;
            this.aaRetrievalTabControlApp.ShowAnalogFilter = false;
            this.aaRetrievalTabControlApp.ShowPhantomFilter = false;
            this.aaRetrievalTabControlApp.State = "";
            this.aaRetrievalTabControlApp.StateCalculation = ElleLix.HistClient.Database.aaStateCalculation.TimeWeightedAverageState;
            this.aaRetrievalTabControlApp.TimeDeadband = 0;
            this.aaRetrievalTabControlApp.TimeStampRule = ElleLix.HistClient.Database.aaTimeStampRules.UseStartRetrieval;
            this.aaRetrievalTabControlApp.TrendItemLevelSelected = false;
            this.aaRetrievalTabControlApp.UIForAddIn = ElleLix.HistClient.Database.ExpectedUI.App;
            this.aaRetrievalTabControlApp.UseAutoCycles = true;
            this.aaRetrievalTabControlApp.UserCanToggleAutoCycles = true;
            this.aaRetrievalTabControlApp.UserCanToggleStateUsage = true;
            this.aaRetrievalTabControlApp.UserDefinedConfigMode = false;
            this.aaRetrievalTabControlApp.UseResolution = false;
            this.aaRetrievalTabControlApp.UseState = false;
            this.aaRetrievalTabControlApp.UseStringHistory = false;
            this.aaRetrievalTabControlApp.ValueDeadband = 0;
            this.aaRetrievalTabControlApp.SelectionChanged += new ElleLix.HistClient.UI.aaRetrievalTabControl.SelectionChangedDelegate(this.aaRetrievalTabControlApp_SelectionChanged);
            // 
            // cboRetrievalStyle
            // 
            this.cboRetrievalStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboRetrievalStyle, "cboRetrievalStyle");
            this.cboRetrievalStyle.Name = "cboRetrievalStyle";
            this.cboRetrievalStyle.SelectedIndexChanged += new System.EventHandler(this.cboRetrievalStyle_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tabPageColors
            // 
            this.tabPageColors.Controls.Add(this.rbStandardDefaultColors);
            this.tabPageColors.Controls.Add(this.rbDimensionDefaultColors);
            this.tabPageColors.Controls.Add(this.rbCustom);
            this.tabPageColors.Controls.Add(this.penPicker);
            this.tabPageColors.Controls.Add(this.lbColors);
            resources.ApplyResources(this.tabPageColors, "tabPageColors");
            this.tabPageColors.Name = "tabPageColors";
            this.tabControlExtender.SetUserPainted(this.tabPageColors, true);
            // 
            // rbStandardDefaultColors
            // 
            this.rbStandardDefaultColors.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbStandardDefaultColors, "rbStandardDefaultColors");
            this.rbStandardDefaultColors.Name = "rbStandardDefaultColors";
            this.rbStandardDefaultColors.UseVisualStyleBackColor = false;
            this.rbStandardDefaultColors.CheckedChanged += new System.EventHandler(this.rbStandardDefaultColors_CheckedChanged);
            // 
            // rbDimensionDefaultColors
            // 
            this.rbDimensionDefaultColors.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbDimensionDefaultColors, "rbDimensionDefaultColors");
            this.rbDimensionDefaultColors.Name = "rbDimensionDefaultColors";
            this.rbDimensionDefaultColors.UseVisualStyleBackColor = false;
            this.rbDimensionDefaultColors.CheckedChanged += new System.EventHandler(this.rbDimensionDefaultColors_CheckedChanged);
            // 
            // rbCustom
            // 
            this.rbCustom.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = false;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // penPicker
            // 
            this.penPicker.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.penPicker, "penPicker");
            this.penPicker.Name = "penPicker";
            this.penPicker.PenColor = System.Drawing.Color.Transparent;
            penProperties2.Color = System.Drawing.Color.Transparent;
            penProperties2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            penProperties2.Style = ElleLix.HistClient.Util.aaDashStyle.DashStyleSolid;
            penProperties2.Width = 1;
            this.penPicker.PenProperties = penProperties2;
            this.penPicker.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.penPicker.PenWidth = 1;
            this.penPicker.PenColorChanged += new ElleLix.HistClient.UI.aaPenEditor.PenColorChangedDelegate(this.penPicker_PenColorChanged);
            this.penPicker.PenWidthChanged += new ElleLix.HistClient.UI.aaPenEditor.PenWidthChangedDelegate(this.penPicker_PenWidthChanged);
            this.penPicker.PenStyleChanged += new ElleLix.HistClient.UI.aaPenEditor.PenStyleChangedDelegate(this.penPicker_PenStyleChanged);
            // 
            // lbColors
            // 
            this.lbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            resources.ApplyResources(this.lbColors, "lbColors");
            this.lbColors.Name = "lbColors";
            this.lbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
            this.lbColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
            // 
            // tabPageTimeZone
            // 
            this.tabPageTimeZone.Controls.Add(this.timeZonePicker);
            resources.ApplyResources(this.tabPageTimeZone, "tabPageTimeZone");
            this.tabPageTimeZone.Name = "tabPageTimeZone";
            this.tabControlExtender.SetUserPainted(this.tabPageTimeZone, true);
            // 
            // timeZonePicker
            // 
            this.timeZonePicker.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.timeZonePicker, "timeZonePicker");
            this.timeZonePicker.Name = "timeZonePicker";
            // 
            // tabPageMiscellaneous
            // 
            this.tabPageMiscellaneous.Controls.Add(this.chkAlarmAndEventsEnable);
            this.tabPageMiscellaneous.Controls.Add(this.chkEnableLiveAutoScale);
            this.tabPageMiscellaneous.Controls.Add(this.chkConfirmOnAppStyleImport);
            this.tabPageMiscellaneous.Controls.Add(this.chkOpenDocsOnStartup);
            this.tabPageMiscellaneous.Controls.Add(this.groupBoxTagDefaults);
            this.tabPageMiscellaneous.Controls.Add(this.groupBoxDiscreteLogFormat);
            this.tabPageMiscellaneous.Controls.Add(this.chkDisplayAllTagTimeStampsInAllDataLogs);
            this.tabPageMiscellaneous.Controls.Add(this.chkAlwaysOnTop);
            resources.ApplyResources(this.tabPageMiscellaneous, "tabPageMiscellaneous");
            this.tabPageMiscellaneous.Name = "tabPageMiscellaneous";
            this.tabControlExtender.SetUserPainted(this.tabPageMiscellaneous, true);
            // 
            // chkAlarmAndEventsEnable
            // 
            resources.ApplyResources(this.chkAlarmAndEventsEnable, "chkAlarmAndEventsEnable");
            this.chkAlarmAndEventsEnable.BackColor = System.Drawing.Color.Transparent;
            this.chkAlarmAndEventsEnable.Name = "chkAlarmAndEventsEnable";
            this.chkAlarmAndEventsEnable.UseVisualStyleBackColor = true;
            // 
            // chkEnableLiveAutoScale
            // 
            resources.ApplyResources(this.chkEnableLiveAutoScale, "chkEnableLiveAutoScale");
            this.chkEnableLiveAutoScale.BackColor = System.Drawing.Color.Transparent;
            this.chkEnableLiveAutoScale.Name = "chkEnableLiveAutoScale";
            this.chkEnableLiveAutoScale.UseVisualStyleBackColor = true;
            // 
            // chkConfirmOnAppStyleImport
            // 
            resources.ApplyResources(this.chkConfirmOnAppStyleImport, "chkConfirmOnAppStyleImport");
            this.chkConfirmOnAppStyleImport.Name = "chkConfirmOnAppStyleImport";
            this.chkConfirmOnAppStyleImport.UseVisualStyleBackColor = true;
            // 
            // chkOpenDocsOnStartup
            // 
            this.chkOpenDocsOnStartup.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.chkOpenDocsOnStartup, "chkOpenDocsOnStartup");
            this.chkOpenDocsOnStartup.Name = "chkOpenDocsOnStartup";
            this.chkOpenDocsOnStartup.UseVisualStyleBackColor = false;
            // 
            // groupBoxTagDefaults
            // 
            this.groupBoxTagDefaults.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxTagDefaults.Controls.Add(this.ChkAutoPrecision);
            this.groupBoxTagDefaults.Controls.Add(this.cboDecimalPlaces);
            this.groupBoxTagDefaults.Controls.Add(this.cboFormat);
            this.groupBoxTagDefaults.Controls.Add(this.lblFormat);
            this.groupBoxTagDefaults.Controls.Add(this.lblDecimalPlaces);
            resources.ApplyResources(this.groupBoxTagDefaults, "groupBoxTagDefaults");
            this.groupBoxTagDefaults.Name = "groupBoxTagDefaults";
            this.groupBoxTagDefaults.TabStop = false;
            // 
            // ChkAutoPrecision
            // 
            resources.ApplyResources(this.ChkAutoPrecision, "ChkAutoPrecision");
            this.ChkAutoPrecision.Checked = true;
            this.ChkAutoPrecision.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkAutoPrecision.Name = "ChkAutoPrecision";
            this.ChkAutoPrecision.UseVisualStyleBackColor = true;
            this.ChkAutoPrecision.CheckedChanged += new System.EventHandler(this.ChkAutoPrecision_CheckedChanged);
            // 
            // cboDecimalPlaces
            // 
            this.cboDecimalPlaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboDecimalPlaces, "cboDecimalPlaces");
            this.cboDecimalPlaces.Name = "cboDecimalPlaces";
            this.cboDecimalPlaces.SelectedIndexChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // cboFormat
            // 
            this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboFormat, "cboFormat");
            this.cboFormat.Name = "cboFormat";
            this.cboFormat.SelectedIndexChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // lblFormat
            // 
            resources.ApplyResources(this.lblFormat, "lblFormat");
            this.lblFormat.BackColor = System.Drawing.Color.Transparent;
            this.lblFormat.Name = "lblFormat";
            // 
            // lblDecimalPlaces
            // 
            resources.ApplyResources(this.lblDecimalPlaces, "lblDecimalPlaces");
            this.lblDecimalPlaces.BackColor = System.Drawing.Color.Transparent;
            this.lblDecimalPlaces.Name = "lblDecimalPlaces";
            // 
            // groupBoxDiscreteLogFormat
            // 
            this.groupBoxDiscreteLogFormat.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxDiscreteLogFormat.Controls.Add(this.rbDisplayAssociatedMessages);
            this.groupBoxDiscreteLogFormat.Controls.Add(this.rbDisplayActualNumericValues);
            resources.ApplyResources(this.groupBoxDiscreteLogFormat, "groupBoxDiscreteLogFormat");
            this.groupBoxDiscreteLogFormat.Name = "groupBoxDiscreteLogFormat";
            this.groupBoxDiscreteLogFormat.TabStop = false;
            // 
            // rbDisplayAssociatedMessages
            // 
            this.rbDisplayAssociatedMessages.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbDisplayAssociatedMessages, "rbDisplayAssociatedMessages");
            this.rbDisplayAssociatedMessages.Name = "rbDisplayAssociatedMessages";
            this.rbDisplayAssociatedMessages.UseVisualStyleBackColor = false;
            this.rbDisplayAssociatedMessages.CheckedChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // rbDisplayActualNumericValues
            // 
            this.rbDisplayActualNumericValues.BackColor = System.Drawing.Color.Transparent;
            this.rbDisplayActualNumericValues.Checked = true;
            resources.ApplyResources(this.rbDisplayActualNumericValues, "rbDisplayActualNumericValues");
            this.rbDisplayActualNumericValues.Name = "rbDisplayActualNumericValues";
            this.rbDisplayActualNumericValues.TabStop = true;
            this.rbDisplayActualNumericValues.UseVisualStyleBackColor = false;
            this.rbDisplayActualNumericValues.CheckedChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // chkDisplayAllTagTimeStampsInAllDataLogs
            // 
            this.chkDisplayAllTagTimeStampsInAllDataLogs.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.chkDisplayAllTagTimeStampsInAllDataLogs, "chkDisplayAllTagTimeStampsInAllDataLogs");
            this.chkDisplayAllTagTimeStampsInAllDataLogs.Name = "chkDisplayAllTagTimeStampsInAllDataLogs";
            this.chkDisplayAllTagTimeStampsInAllDataLogs.UseVisualStyleBackColor = false;
            this.chkDisplayAllTagTimeStampsInAllDataLogs.CheckedChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // chkAlwaysOnTop
            // 
            this.chkAlwaysOnTop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.chkAlwaysOnTop, "chkAlwaysOnTop");
            this.chkAlwaysOnTop.Name = "chkAlwaysOnTop";
            this.chkAlwaysOnTop.UseVisualStyleBackColor = false;
            this.chkAlwaysOnTop.CheckedChanged += new System.EventHandler(this.OptionsChanged);
            // 
            // tabPageOther
            // 
            this.tabPageOther.Controls.Add(this.groupBox3);
            this.tabPageOther.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabPageOther, "tabPageOther");
            this.tabPageOther.Name = "tabPageOther";
            this.tabControlExtender.SetUserPainted(this.tabPageOther, true);
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.nudMaxSamples);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.nudIntervalForDiscretes);
            this.groupBox3.Controls.Add(this.nudIntervalForAnalogs);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.cbDelta);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // nudMaxSamples
            // 
            resources.ApplyResources(this.nudMaxSamples, "nudMaxSamples");
            this.nudMaxSamples.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudMaxSamples.Name = "nudMaxSamples";
            this.nudMaxSamples.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // nudIntervalForDiscretes
            // 
            resources.ApplyResources(this.nudIntervalForDiscretes, "nudIntervalForDiscretes");
            this.nudIntervalForDiscretes.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudIntervalForDiscretes.Name = "nudIntervalForDiscretes";
            // 
            // nudIntervalForAnalogs
            // 
            resources.ApplyResources(this.nudIntervalForAnalogs, "nudIntervalForAnalogs");
            this.nudIntervalForAnalogs.Maximum = new decimal(new int[] {
            250000,
            0,
            0,
            0});
            this.nudIntervalForAnalogs.Name = "nudIntervalForAnalogs";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // cbDelta
            // 
            this.cbDelta.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbDelta, "cbDelta");
            this.cbDelta.Name = "cbDelta";
            this.cbDelta.UseVisualStyleBackColor = false;
            this.cbDelta.CheckedChanged += new System.EventHandler(this.cbDelta_CheckChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.rbBoth);
            this.groupBox2.Controls.Add(this.rbExtension);
            this.groupBox2.Controls.Add(this.rbManualHistory);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbBoth
            // 
            this.rbBoth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbBoth, "rbBoth");
            this.rbBoth.Name = "rbBoth";
            this.rbBoth.UseVisualStyleBackColor = false;
            // 
            // rbExtension
            // 
            this.rbExtension.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbExtension, "rbExtension");
            this.rbExtension.Name = "rbExtension";
            this.rbExtension.UseVisualStyleBackColor = false;
            // 
            // rbManualHistory
            // 
            this.rbManualHistory.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.rbManualHistory, "rbManualHistory");
            this.rbManualHistory.Name = "rbManualHistory";
            this.rbManualHistory.UseVisualStyleBackColor = false;
            // 
            // aaTrendOptionsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabControlOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "aaTrendOptionsForm";
            this.Load += new System.EventHandler(this.aaTrendOptionsForm_Load);
            this.tabControlOptions.ResumeLayout(false);
            this.tabPageRetrieval.ResumeLayout(false);
            this.tabPageColors.ResumeLayout(false);
            this.tabPageTimeZone.ResumeLayout(false);
            this.tabPageMiscellaneous.ResumeLayout(false);
            this.tabPageMiscellaneous.PerformLayout();
            this.groupBoxTagDefaults.ResumeLayout(false);
            this.groupBoxTagDefaults.PerformLayout();
            this.groupBoxDiscreteLogFormat.ResumeLayout(false);
            this.tabPageOther.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxSamples)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalForDiscretes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIntervalForAnalogs)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    #endregion

    #region Public Properties
        /// <summary>
        /// The form keeps a reference to this object rather than its own copy of the values: reads
        /// happen in the constructor and SetControls, writes in Apply and in the UserDefined branch
        /// of EnableRetrievalTabControl.
        /// </summary>
        public aaTrendOptions TrendOptions
        {
            [PermissionSet(SecurityAction.Demand, Name = "Execution")]
            get { return m_trendOptions; }
            [PermissionSet(SecurityAction.Demand, Name = "Execution")]
            set { m_trendOptions = value; }
        }

        public string UserDefinedQuery
        {
            get
            {
                return m_UserDefinedQuery;
            }
        }

    #endregion

    #region Private Methods
        /// <summary>
        /// Runs from the OK button, whose DialogResult is OK. Setting DialogResult to None when the
        /// limit check stops it keeps the dialog open so values can be corrected. Only after that
        /// check are controls copied into TrendOptions and Save called.
        /// </summary>
        private void Apply()
        {
            // To fetch the User Defined Query
            if ((aaRetrievalStyle)cboRetrievalStyle.SelectedValue == aaRetrievalStyle.UserDefined)
            {
                // This runs before the numeric check, so the user-defined query is written to
                // TrendOptions even when the check then keeps the dialog open.
                aaRetrievalStyles.AlertIfMultipleUDQPresent();
                TrendOptions.UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
            }

            // Check all numeric controls for approrpriate values.
            if (aaUtilities.CheckNumericLimits(this))
            {
                // A true result from the check stops Apply here, before any other option is
                // written.
                DialogResult = DialogResult.None;
                return;
            }

            // Each radio button is tested separately; if none is checked, which SetControls
            // produces when the stored source matches none of the three values, HistorySource
            // keeps its previous value.
            if (rbManualHistory.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.ManualStoreForward;
            if (rbExtension.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.Extension;
            if (rbBoth.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.ExtensionAndMSF;

            TrendOptions.EnableDeltaRetrieval = cbDelta.Checked;
            // The spinner values are cast to int; their maxima of 250000, 10000 and 1000000 keep
            // these casts within int range.
            TrendOptions.MaxMinutesForDeltaAnalog = (int)nudIntervalForAnalogs.Value;
            TrendOptions.MaxMinutesForDeltaDiscrete = (int)nudIntervalForDiscretes.Value;
            TrendOptions.MaxSamplesPerTag = (int)nudMaxSamples.Value;

            TrendOptions.SelectedTimeZone = timeZonePicker.TimeZone;

            // Standard and Custom both pass the list items, including any pens edited through
            // penPicker, to SetDefaultPens; Dimension colors records only the type and leaves the
            // default pens as they were.
            if (rbStandardDefaultColors.Checked)
            {
                TrendOptions.SelectedColorsType = aaColorsEnum.StandardDefultColors;
                TrendOptions.SetDefaultPens(lbColors.Items);
            }

            if (rbDimensionDefaultColors.Checked)
            {
                TrendOptions.SelectedColorsType = aaColorsEnum.DimensionColors;
            }

            if (rbCustom.Checked)
            {
                TrendOptions.SelectedColorsType = aaColorsEnum.CustomColors;
                TrendOptions.SetDefaultPens(lbColors.Items);
            }

            TrendOptions.AlwaysOnTop = chkAlwaysOnTop.Checked;
            TrendOptions.AlarmsEventsEnabled = chkAlarmAndEventsEnable.Checked;
            TrendOptions.EnableAutoScaling = chkEnableLiveAutoScale.Checked;
            TrendOptions.DisplayAllTagTimeStamps = chkDisplayAllTagTimeStampsInAllDataLogs.Checked;

            if (rbDisplayAssociatedMessages.Checked)
                TrendOptions.DiscreteLogDisplay = aaDiscreteLogEnum.AssociatedMessages;
            else
                TrendOptions.DiscreteLogDisplay = aaDiscreteLogEnum.ActualNumericValues;

            // DecimalPlaces is written only when auto precision is off, so the stored value
            // survives while auto precision is on.
            if (ChkAutoPrecision.Checked)
                cboDecimalPlaces.Enabled = false;
            else
            {
                cboDecimalPlaces.Enabled = true;
                TrendOptions.DecimalPlaces = (int)cboDecimalPlaces.SelectedItem;
            }

            TrendOptions.AutoPrecision = ChkAutoPrecision.Checked;
            TrendOptions.TrendValueFormat = (aaTrendValueFormat)cboFormat.SelectedValue;

            TrendOptions.OpenDocumentsOnStartup = chkOpenDocsOnStartup.Checked;
            TrendOptions.AskConfirmationToImportAppStyleInDoc = chkConfirmOnAppStyleImport.Checked;

            // Get the selected retrieval style
            TrendOptions.StyleSelection = cboRetrievalStyle.SelectedItem.ToString();
            // Get the selected retrieval style language
            // In case Custom retrieval style is used and Neutral client language is used 
            // then default client language has to be used.
            if(TrendOptions.UsesFallbackLanguage)
                TrendOptions.StyleLanguage = TrendOptions.FallbackLanguage;
            // If Neutral client language is used for Custom retrieval style from Special history provide the respective language.
            else if (!TrendOptions.UsesNeutralStyleLanguage)
                TrendOptions.StyleLanguage = CultureInfo.CurrentCulture.Name;
            // If current client language is used for Custom retrieval style then save the language to Neutral.
            else
                TrendOptions.StyleLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // Fetch the retrieval type details
            TrendOptions.RetrievalMode = aaRetrievalTabControlApp.RetrievalMode;
            // Values are copied back from the retrieval control even when the AppSetting style has
            // hidden it.
            TrendOptions.RowLimit = (int)aaRetrievalTabControlApp.RowLimit;
            TrendOptions.UseAutoCycles = aaRetrievalTabControlApp.UseAutoCycles;
            TrendOptions.UseResolution = aaRetrievalTabControlApp.UseResolution;
            TrendOptions.CycleCount = (int)aaRetrievalTabControlApp.CycleCount;
            TrendOptions.Resolution = (int)aaRetrievalTabControlApp.Resolution;
            TrendOptions.InterpolationType = aaRetrievalTabControlApp.InterpolationType;
            TrendOptions.TimeDeadband = aaRetrievalTabControlApp.TimeDeadband;
            TrendOptions.ValueDeadband = (double)aaRetrievalTabControlApp.ValueDeadband;
            TrendOptions.HistoryVersion = aaRetrievalTabControlApp.HistoryVersion;
            TrendOptions.TimeStampRule = aaRetrievalTabControlApp.TimeStampRule;
            TrendOptions.QualityRule = aaRetrievalTabControlApp.QualityRule;
            TrendOptions.StateCalculation = aaRetrievalTabControlApp.StateCalculation;
            TrendOptions.State = aaRetrievalTabControlApp.State;
            TrendOptions.AnalogFilter = aaRetrievalTabControlApp.AnalogFilter;
            TrendOptions.PhantomFilter = aaRetrievalTabControlApp.PhantomCycleSelected;
            TrendOptions.PredictiveOpacity = aaRetrievalTabControlApp.PredictiveOpacity;

            // Persists the options only after every field above has been assigned.
            TrendOptions.Save();
        }

        /// <summary>
        /// Called once from the Load handler, after the constructor has bound the lists. Several
        /// assignments here raise control events such as CheckedChanged and SelectedIndexChanged,
        /// which refresh enabled states as a side effect.
        /// </summary>
        private void SetControls()
        {
            // If the stored source is none of these three values, no radio button ends up checked.
            rbManualHistory.Checked = (aaRetrievalSource.ManualStoreForward == TrendOptions.HistorySource);
            rbExtension.Checked = (aaRetrievalSource.Extension == TrendOptions.HistorySource);
            rbBoth.Checked = (aaRetrievalSource.ExtensionAndMSF == TrendOptions.HistorySource);

            cbDelta.Checked = TrendOptions.EnableDeltaRetrieval;
            // Stored values must lie within each spinner's range, from 0 up to 250000, 10000 and
            // 1000000 respectively, because NumericUpDown.Value throws outside Minimum and
            // Maximum.
            nudIntervalForAnalogs.Value = TrendOptions.MaxMinutesForDeltaAnalog;
            nudIntervalForDiscretes.Value = TrendOptions.MaxMinutesForDeltaDiscrete;
            nudMaxSamples.Value = TrendOptions.MaxSamplesPerTag;
            // Called explicitly because setting cbDelta.Checked to the value it already has raises
            // no CheckedChanged.
            EnableDisableDeltas();

            timeZonePicker.Servers = TrendOptions.Servers;
            timeZonePicker.TimeZone = TrendOptions.SelectedTimeZone;

            int index;
            rbStandardDefaultColors.Checked = (TrendOptions.SelectedColorsType == aaColorsEnum.StandardDefultColors ? true : false);
            rbDimensionDefaultColors.Checked = (aaColorsEnum.DimensionColors == TrendOptions.SelectedColorsType ? true : false);
            rbCustom.Checked = (aaColorsEnum.CustomColors == TrendOptions.SelectedColorsType ? true : false);
            // AddRange appends, so this relies on SetControls running only once per form.
            // Selecting index 0 raises lbColors_SelectedIndexChanged, which loads the first pen
            // into penPicker.
            lbColors.Items.AddRange(TrendOptions.DefaultPens);
            lbColors.SelectedIndex = 0;
            // Called explicitly for the same reason as EnableDisableDeltas: an unchanged rbCustom
            // state raises no event.
            EnableDisableColorSelection();

            chkAlwaysOnTop.Checked = TrendOptions.AlwaysOnTop;
            chkAlarmAndEventsEnable.Checked = TrendOptions.AlarmsEventsEnabled;
            chkEnableLiveAutoScale.Checked = TrendOptions.EnableAutoScaling;
            chkDisplayAllTagTimeStampsInAllDataLogs.Checked = TrendOptions.DisplayAllTagTimeStamps;
            rbDisplayAssociatedMessages.Checked = (TrendOptions.DiscreteLogDisplay == aaDiscreteLogEnum.AssociatedMessages);
            rbDisplayActualNumericValues.Checked = (TrendOptions.DiscreteLogDisplay == aaDiscreteLogEnum.ActualNumericValues);

            cboDecimalPlaces.SelectedItem = TrendOptions.DecimalPlaces;
            cboFormat.SelectedValue = TrendOptions.TrendValueFormat;
            chkOpenDocsOnStartup.Checked = TrendOptions.OpenDocumentsOnStartup;
            chkConfirmOnAppStyleImport.Checked = TrendOptions.AskConfirmationToImportAppStyleInDoc;
            // Set after cboDecimalPlaces; if the value differs from the current checked state,
            // ChkAutoPrecision_CheckedChanged updates the combo's enabled state.
            ChkAutoPrecision.Checked = TrendOptions.AutoPrecision;
            // In case Retrieval Style stored in OptionsFileData is contained in this list, select the style
            index = cboRetrievalStyle.FindString(TrendOptions.StyleSelection);
            // FindString matches the start of an item's text without regard to case, so the first
            // item beginning with the stored name is chosen. When nothing matches, the localized
            // Custom name is tried, and if that also fails the current selection stays.
            if(index > -1)
                cboRetrievalStyle.SelectedIndex = index;
            else
            {
                // If the retrieval style of the currently opened document is Custom style then select Cusotm retrieval style
                index = cboRetrievalStyle.FindString(s_localizer.GetString("aaTrend_CustomRetrievalStyle"));
                if(index > -1)
                    cboRetrievalStyle.SelectedIndex = index;
            }

            // Set which retrieval style is currently selected to keep track of switching retrieval styles
            m_LastSelectedRetrievalStyle = (aaRetrievalStyle)cboRetrievalStyle.SelectedValue;

            // Display the Retrieval Tab control along with the required data and retrieval parameters
            aaRetrievalTabControlApp.UserCanToggleStateUsage = false;
            // The style configuration runs once right after RetrievalMode is assigned and again
            // after all the remaining parameters are assigned.
            aaRetrievalTabControlApp.RetrievalMode = TrendOptions.RetrievalMode;
            EnableRetrievalTabControl();
            aaRetrievalTabControlApp.RowLimit = TrendOptions.RowLimit;
            aaRetrievalTabControlApp.UseAutoCycles = TrendOptions.UseAutoCycles;
            aaRetrievalTabControlApp.UseResolution = TrendOptions.UseResolution;
            aaRetrievalTabControlApp.CycleCount = TrendOptions.CycleCount;
            aaRetrievalTabControlApp.Resolution = TrendOptions.Resolution;
            aaRetrievalTabControlApp.InterpolationType = TrendOptions.InterpolationType;
            aaRetrievalTabControlApp.TimeDeadband = TrendOptions.TimeDeadband;
            aaRetrievalTabControlApp.ValueDeadband = TrendOptions.ValueDeadband;
            aaRetrievalTabControlApp.HistoryVersion = TrendOptions.HistoryVersion;
            aaRetrievalTabControlApp.TimeStampRule = TrendOptions.TimeStampRule;
            aaRetrievalTabControlApp.QualityRule = TrendOptions.QualityRule;
            aaRetrievalTabControlApp.StateCalculation = TrendOptions.StateCalculation;
            aaRetrievalTabControlApp.State = TrendOptions.State;
            aaRetrievalTabControlApp.AnalogFilter = TrendOptions.AnalogFilter;
            aaRetrievalTabControlApp.PredictiveOpacity = TrendOptions.PredictiveOpacity;
            aaRetrievalTabControlApp.PhantomCycleSelected = TrendOptions.PhantomFilter;
            EnableRetrievalTabControl();
        }

        /// <summary>
        /// Delta intervals are editable only while delta retrieval is on.
        /// </summary>
        private void EnableDisableDeltas()
        {
            nudIntervalForAnalogs.Enabled = cbDelta.Checked;
            nudIntervalForDiscretes.Enabled = cbDelta.Checked;
        }

        /// <summary>
        /// Configures the retrieval tab control from the style in the combo. AppSetting hides it,
        /// Custom and XMLDefined show it, and XMLDefined also turns on special-style mode.
        /// UserDefined shows it in user-defined mode and copies the current query into
        /// TrendOptions, and any other style hides it. Custom and XMLDefined choose loader flags by
        /// list position, so those index tests depend on the order of the list bound in the
        /// constructor.
        /// </summary>
        private void EnableRetrievalTabControl()
        {
            aaRetrievalStyle selectedStyle = (aaRetrievalStyle)cboRetrievalStyle.SelectedValue;
            switch (selectedStyle)
            {
                case aaRetrievalStyle.AppSetting:
                    aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    aaRetrievalTabControlApp.Visible = false;
                    aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    break;

                case aaRetrievalStyle.Custom:
                    aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    aaRetrievalTabControlApp.Visible = true;
                    if (cboRetrievalStyle.SelectedIndex.Equals(15))
                        // To disable the calculation tab for Points at time retrievals with this style
                        aaRetrievalTabControlApp.LoadTransformationDataforCustomStyle(true, true);
                    else
                        aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    break;

                case aaRetrievalStyle.XMLDefined:
                    aaRetrievalTabControlApp.SpecialStyleConfigMode = true;
                    aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    aaRetrievalTabControlApp.Visible = true;
                    // Positions 0, 1 and 2 load transformation data with both flags true; every
                    // other XML-defined position loads with both false.
                    if (cboRetrievalStyle.SelectedIndex.Equals(0) || cboRetrievalStyle.SelectedIndex.Equals(1) ||
                        cboRetrievalStyle.SelectedIndex.Equals(2))
                        aaRetrievalTabControlApp.LoadTransformationData(true, true);
                    else
                        aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    break;

                case aaRetrievalStyle.UserDefined:
                    // This runs whenever this style becomes selected, including during
                    // SetControls, so TrendOptions receives the query before OK is pressed.
                    TrendOptions.UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
                    aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlApp.Visible = true;
                    aaRetrievalTabControlApp.UserDefinedConfigMode = true;
                    aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    break;

                default:
                    aaRetrievalTabControlApp.Visible = false;
                    break;
            }

            // Enable/Disable controls only when the retrieval style is changed
            if(selectedStyle != m_LastSelectedRetrievalStyle)
               aaRetrievalTabControlApp.EnableControls();

            m_LastSelectedRetrievalStyle = selectedStyle;

            // Do not show phantom filter/cycle for Special History
            aaRetrievalTabControlApp.EnablePhantomCycle = false;
            aaRetrievalTabControlApp.ShowPhantomFilter = false;
        }

        private ListViewItem CreateTimeZoneEntity(string name, ElleLix.HistClient.Util.aaTimeZone zone, int year)
        {
            ListViewItem item = new ListViewItem(name);
            item.Tag = zone;
            if (zone != null)
            {
                item.SubItems.Add(zone.Name);
                item.SubItems.Add(zone.StartForYear(year));
                item.SubItems.Add(zone.EndForYear(year));
            }
            else
            {
                item.SubItems.Add(s_localizer.GetString("aaTrendOptionsForm_TimeZoneUnavailable"));
            }

            return item;
        }

        /// <summary>
        /// Casts the selected list item; the pen handlers below modify that object in place, so
        /// edits appear in the list items that Apply later hands to SetDefaultPens.
        /// </summary>
        private aaPenProperties SelectedPen
        {
            get { return (aaPenProperties)lbColors.SelectedItem; }
        }

        private bool CustomIsSelected()
        {
            /* Checks if the selected retrieval style is Custom style.
            /*In case of multiple languages, retrieval style string is taken directly from resource file 
            /*in the same language in which Custom style is stored in the database.*/
            if (string.Compare(cboRetrievalStyle.SelectedItem.ToString(), s_localizer.GetString("aaTrend_CustomRetrievalStyle"), StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The pen list and editor can be used only while Custom colors is selected.
        /// </summary>
        private void EnableDisableColorSelection()
        {
            lbColors.Enabled = rbCustom.Checked;
            penPicker.Enabled = rbCustom.Checked;
        }
    #endregion

    #region Event Handlers
        private void rbStandardDefaultColors_CheckedChanged(object sender, System.EventArgs e)
        {
            OptionsChanged(sender, e);
        }

        private void rbDimensionDefaultColors_CheckedChanged(object sender, System.EventArgs e)
        {
            OptionsChanged(sender, e);
        }

        /// <summary>
        /// Only this radio button re-evaluates the color editors; leaving Custom for either other
        /// button also unchecks rbCustom and raises this event, so the other two need no such call.
        /// </summary>
        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableDisableColorSelection();
            OptionsChanged(sender, e);
        }

        /// <summary>
        /// Owner-drawn row: the 1-based position is drawn right-aligned in the pen's color inside a
        /// fixed-width box. A sample line in the pen's color, width and dash style then runs from
        /// the end of that box to the right edge at mid-height. When e.Index is -1 only the
        /// background and focus rectangle are painted.
        /// </summary>
        private void lbColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index >= 0)
            {
                aaPenProperties pen = (aaPenProperties)lbColors.Items[e.Index];
                Rectangle bounds = e.Bounds;

                // Room for three characters, the length of "255"; for example a font size of 8.25
                // truncates to 8, giving 8 * 3 = 24 pixels.
                int textWidth = (int)Font.Size * Convert.ToString(255).Length;
                Rectangle textBounds = new Rectangle(bounds.Left, bounds.Top, textWidth, bounds.Height);
                using (StringFormat stringFormat = new StringFormat())
                {
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    using (Brush brush = new SolidBrush(pen.Color))
                    {
                        e.Graphics.DrawString(Convert.ToString(e.Index + 1), e.Font, brush, textBounds, stringFormat);
                    }
                }

                using (Pen colorPen = new Pen(pen.Color, pen.Width))
                {
                    colorPen.DashStyle = pen.DashStyle;
                    e.Graphics.DrawLine(colorPen, bounds.Left + textWidth, (bounds.Top + bounds.Bottom) / 2, bounds.Right, (bounds.Top + bounds.Bottom) / 2);
                }
            }

            e.DrawFocusRectangle();
        }

        private void cbDelta_CheckChanged(object sender, System.EventArgs e)
        {
            EnableDisableDeltas();
            OptionsChanged(sender, e);
        }

        /// <summary>
        /// Loads the selected pen into penPicker; SetControls first triggers this by selecting
        /// index 0.
        /// </summary>
        private void lbColors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            aaPenProperties pen = SelectedPen;

            penPicker.PenColor = pen.Color;
            penPicker.PenWidth = pen.Width;
            penPicker.PenStyle = pen.DashStyle;
        }

        /// <summary>
        /// These three handlers each write one property into SelectedPen, the item currently
        /// highlighted in lbColors.
        /// </summary>
        private void penPicker_PenColorChanged(object sender, EventArgs args)
        {
            SelectedPen.Color = penPicker.PenColor;
            OptionsChanged(sender, args);
        }

        private void penPicker_PenStyleChanged(object sender, EventArgs args)
        {
            SelectedPen.DashStyle = penPicker.PenStyle;
            OptionsChanged(sender, args);
        }

        private void penPicker_PenWidthChanged(object sender, EventArgs args)
        {
            SelectedPen.Width = penPicker.PenWidth;
            OptionsChanged(sender, args);
        }
        
        /// <summary>
        /// GetFormStartPosition reports a position through x and y, and that location is applied
        /// only when it returns Manual. SetControls runs here, after the constructor has bound the
        /// combo lists.
        /// </summary>
        private void aaTrendOptionsForm_Load(object sender, System.EventArgs e)
        {
            int x, y;
            if (WindowsFunction.GetFormStartPosition(out x, out y) == (int)FormStartPosition.Manual)
            {
                StartPosition = FormStartPosition.Manual;
                this.Location = new Point(x, y);
            }
            SetControls();
        }

        /// <summary>
        /// The button's DialogResult closes the dialog afterwards unless Apply reset it to None.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            Apply();
        }

        private void OptionsChanged(object sender, System.EventArgs e)
        {
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            Apply();
        }

        /// <summary>
        /// Also raised when SetControls assigns SelectedIndex while loading stored options.
        /// </summary>
        private void cboRetrievalStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            EnableRetrievalTabControl();
        }

        /// <summary>
        /// Whatever is selected in the retrieval control, the phantom settings are forced off
        /// again.
        /// </summary>
        private void aaRetrievalTabControlApp_SelectionChanged(object sender, EventArgs args)
        {
            // Do not show phantom filter/cycle for Special History
            aaRetrievalTabControlApp.EnablePhantomCycle = false;
            aaRetrievalTabControlApp.ShowPhantomFilter = false;
        }

        /// <summary>
        /// Keeps the same rule as the constructor and Apply: decimal places can be chosen only
        /// while auto precision is off.
        /// </summary>
        private void ChkAutoPrecision_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkAutoPrecision.Checked)
            {
                cboDecimalPlaces.Enabled = false;
            }
            else
            {
                cboDecimalPlaces.Enabled = true;
            }
        }

        #endregion
    }
}
