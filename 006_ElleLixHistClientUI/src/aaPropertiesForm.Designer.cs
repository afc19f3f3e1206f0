#pragma warning disable 1591

namespace ElleLix.HistClient.UI
{
   partial class aaPropertiesForm
   {
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(aaPropertiesForm));
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnOk = new System.Windows.Forms.Button();
         this.tabGeneral = new System.Windows.Forms.TabPage();
         this.grpBoxLive = new System.Windows.Forms.GroupBox();
         this.lblIntervals = new System.Windows.Forms.Label();
         this.chkRefreshEntireChart = new System.Windows.Forms.CheckBox();
         this.nudRefreshIntervalCount = new System.Windows.Forms.NumericUpDown();
         this.lblLiveModeRefreshRate = new System.Windows.Forms.Label();
         this.nudLiveModeIntervalMS = new System.Windows.Forms.NumericUpDown();
         this.lblLiveModeUnits = new System.Windows.Forms.Label();
         this.groupBox3D = new System.Windows.Forms.GroupBox();
         this.nudPerspective = new System.Windows.Forms.NumericUpDown();
         this.lblPerspective = new System.Windows.Forms.Label();
         this.nudElevation = new System.Windows.Forms.NumericUpDown();
         this.lblElevation = new System.Windows.Forms.Label();
         this.nudRotation = new System.Windows.Forms.NumericUpDown();
         this.lblRotation = new System.Windows.Forms.Label();
         this.nudPointGapDepth = new System.Windows.Forms.NumericUpDown();
         this.nudPointDepth = new System.Windows.Forms.NumericUpDown();
         this.lblPointGapDepth = new System.Windows.Forms.Label();
         this.lblPointDepth = new System.Windows.Forms.Label();
         this.chkRightAngledAxes = new System.Windows.Forms.CheckBox();
         this.groupBoxPrinting = new System.Windows.Forms.GroupBox();
         this.groupBoxFont = new System.Windows.Forms.GroupBox();
         this.chkSuppressTagListInPrint = new System.Windows.Forms.CheckBox();
         this.txtPrintTitle = new System.Windows.Forms.TextBox();
         this.txtFont = new System.Windows.Forms.TextBox();
         this.lblPrintTitle = new System.Windows.Forms.Label();
         this.lblFont = new System.Windows.Forms.Label();
         this.chkPrintTitleVisible = new System.Windows.Forms.CheckBox();
         this.tabAnnotations = new System.Windows.Forms.TabPage();
         this.groupAnnotations = new System.Windows.Forms.GroupBox();
         this.chkShowAnnotationsForAllUsers = new System.Windows.Forms.CheckBox();
         this.chkShowPublicAnnotations = new System.Windows.Forms.CheckBox();
         this.rbShowAnnotationsForTagsOnTrend = new System.Windows.Forms.RadioButton();
         this.rbShowAnnotationsForAllTags = new System.Windows.Forms.RadioButton();
         this.chkRetrieveAnnotations = new System.Windows.Forms.CheckBox();
         this.tabAxes = new System.Windows.Forms.TabPage();
         this.groupBox8 = new System.Windows.Forms.GroupBox();
         this.lblValueAxisCursor1 = new System.Windows.Forms.Label();
         this.lblValueAxisCursor2 = new System.Windows.Forms.Label();
         this.penValueAxisCursor2 = new ElleLix.HistClient.UI.aaPenEditor();
         this.lblValuesValueAxis = new System.Windows.Forms.Label();
         this.nudValueAxisGridLinesPerValue = new System.Windows.Forms.NumericUpDown();
         this.nudValueAxisValues = new System.Windows.Forms.NumericUpDown();
         this.penValueAxisCursor1 = new ElleLix.HistClient.UI.aaPenEditor();
         this.lblValueAxisGridLinesperValue = new System.Windows.Forms.Label();
         this.groupBox7 = new System.Windows.Forms.GroupBox();
         this.grpXTimeAxis = new System.Windows.Forms.GroupBox();
         this.lblValuesTimeAxis = new System.Windows.Forms.Label();
         this.lblTimeAxisGridLinesperValue = new System.Windows.Forms.Label();
         this.nudTimeAxisValues = new System.Windows.Forms.NumericUpDown();
         this.nudTimeAxisGridLinesPerValue = new System.Windows.Forms.NumericUpDown();
         this.lblTimeAxisCursor1 = new System.Windows.Forms.Label();
         this.lblTimeAxisCursor2 = new System.Windows.Forms.Label();
         this.penTimeAxisCursor2 = new ElleLix.HistClient.UI.aaPenEditor();
         this.nudTimeAxisZoomOutPercentage = new System.Windows.Forms.NumericUpDown();
         this.lblTimeAxisZoomOutPercentage = new System.Windows.Forms.Label();
         this.nudTimeAxisPanPercentage = new System.Windows.Forms.NumericUpDown();
         this.lblTimeAxisPanPercentage = new System.Windows.Forms.Label();
         this.grpXValueAxis = new System.Windows.Forms.GroupBox();
         this.lblXAxisValues = new System.Windows.Forms.Label();
         this.nudXAxisGridLinesPerValue = new System.Windows.Forms.NumericUpDown();
         this.nudXAxisValues = new System.Windows.Forms.NumericUpDown();
         this.lblXAxisGridLinesPerValue = new System.Windows.Forms.Label();
         this.penTimeAxisCursor1 = new ElleLix.HistClient.UI.aaPenEditor();
         this.tabColors = new System.Windows.Forms.TabPage();
         this.groupBoxPlot = new System.Windows.Forms.GroupBox();
         this.btnTrendPlotGradientEndColor = new ElleLix.HistClient.Util.aaColorButton();
         this.btnTrendPlotColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblTrendPlotGradient = new System.Windows.Forms.Label();
         this.lstTrendPlotGradient = new System.Windows.Forms.ComboBox();
         this.lblPlotGradientEndColor = new System.Windows.Forms.Label();
         this.lblTrendPlotColor = new System.Windows.Forms.Label();
         this.txtTrendPlotImage = new System.Windows.Forms.TextBox();
         this.btnBrowseTrendPlotImage = new System.Windows.Forms.Button();
         this.lblTrendPlotImage = new System.Windows.Forms.Label();
         this.groupBox9 = new System.Windows.Forms.GroupBox();
         this.btnHighlightShadowColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblDeltaCursorColor = new System.Windows.Forms.Label();
         this.btnDeltaCursorColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblHighlightShadowOffset = new System.Windows.Forms.Label();
         this.lblHighlightShadowColor = new System.Windows.Forms.Label();
         this.nudHighlightShadowOffset = new System.Windows.Forms.NumericUpDown();
         this.btnLabelColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblTextColor = new System.Windows.Forms.Label();
         this.grpGrid = new System.Windows.Forms.GroupBox();
         this.grpBorder = new System.Windows.Forms.GroupBox();
         this.grpBackground = new System.Windows.Forms.GroupBox();
         this.btnTrendBackGradientEndColor = new ElleLix.HistClient.Util.aaColorButton();
         this.btnTrendBackColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblGradientType = new System.Windows.Forms.Label();
         this.lstTrendBackGradient = new System.Windows.Forms.ComboBox();
         this.lblGradientEndColor = new System.Windows.Forms.Label();
         this.lblBackgroundColor = new System.Windows.Forms.Label();
         this.txtTrendBackImage = new System.Windows.Forms.TextBox();
         this.btnBrowseImage = new System.Windows.Forms.Button();
         this.btnFont = new System.Windows.Forms.Button();
         this.lblBackgroundImage = new System.Windows.Forms.Label();
         this.gridPen = new ElleLix.HistClient.UI.aaPenEditor();
         this.borderPen = new ElleLix.HistClient.UI.aaPenEditor();
         this.tabLimits = new System.Windows.Forms.TabPage();
         this.groupLoLoLimit = new System.Windows.Forms.GroupBox();
         this.loloLimit = new ElleLix.HistClient.UI.aaTrendLimitEditor();
         this.groupLoLimit = new System.Windows.Forms.GroupBox();
         this.loLimit = new ElleLix.HistClient.UI.aaTrendLimitEditor();
         this.groupHiLimit = new System.Windows.Forms.GroupBox();
         this.hiLimit = new ElleLix.HistClient.UI.aaTrendLimitEditor();
         this.groupHiHiLimit = new System.Windows.Forms.GroupBox();
         this.hihiLimit = new ElleLix.HistClient.UI.aaTrendLimitEditor();
         this.chkShowLimits = new System.Windows.Forms.CheckBox();
         this.tabControlProperties = new System.Windows.Forms.TabControl();
         this.tabXYScatterPlot = new System.Windows.Forms.TabPage();
         this.chkAlwaysUseFull = new System.Windows.Forms.CheckBox();
         this.grpTraceGradient = new System.Windows.Forms.GroupBox();
         this.nudTraceGradientEndingPercent = new System.Windows.Forms.NumericUpDown();
         this.lblTraceGradientEndingPercent = new System.Windows.Forms.Label();
         this.cboTraceGradientType = new System.Windows.Forms.ComboBox();
         this.lblTraceGradientType = new System.Windows.Forms.Label();
         this.nudTraceGradientStartingPercent = new System.Windows.Forms.NumericUpDown();
         this.lblTraceGradientStartingPercent = new System.Windows.Forms.Label();
         this.grpDataPointLabeling = new System.Windows.Forms.GroupBox();
         this.cboDataPointLabelType = new System.Windows.Forms.ComboBox();
         this.lblDataPointLabelType = new System.Windows.Forms.Label();
         this.nudDataPointLabels = new System.Windows.Forms.NumericUpDown();
         this.lblDataPointLabels = new System.Windows.Forms.Label();
         this.tabTargetRegions = new System.Windows.Forms.TabPage();
         this.btnTargetRegionXYScatterPlotExcursionColor = new ElleLix.HistClient.Util.aaColorButton();
         this.lblTargetRegionXYScatterPlotExcursionColor = new System.Windows.Forms.Label();
         this.nudTargetRegionOpacity = new System.Windows.Forms.NumericUpDown();
         this.lblTargetRegionOpacity = new System.Windows.Forms.Label();
         this.cboTargetRegionExcursionAnnunciationType = new System.Windows.Forms.ComboBox();
         this.lblTargetRegionExcursionAnnunciationType = new System.Windows.Forms.Label();
         this.tabControlExtender = new ElleLix.HistClient.Util.aaTabControlExtender();
         this.numMarkerSize = new System.Windows.Forms.NumericUpDown();
         this.lblMarkerSize = new System.Windows.Forms.Label();
         this.tabGeneral.SuspendLayout();
         this.grpBoxLive.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudRefreshIntervalCount))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudLiveModeIntervalMS))
            .BeginInit();
         this.groupBox3D.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudPerspective)).BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudElevation)).BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudRotation)).BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudPointGapDepth))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudPointDepth)).BeginInit();
         this.groupBoxPrinting.SuspendLayout();
         this.groupBoxFont.SuspendLayout();
         this.tabAnnotations.SuspendLayout();
         this.groupAnnotations.SuspendLayout();
         this.tabAxes.SuspendLayout();
         this.groupBox8.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudValueAxisGridLinesPerValue))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudValueAxisValues))
            .BeginInit();
         this.groupBox7.SuspendLayout();
         this.grpXTimeAxis.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisValues))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisGridLinesPerValue))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisZoomOutPercentage))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisPanPercentage))
            .BeginInit();
         this.grpXValueAxis.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudXAxisGridLinesPerValue))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudXAxisValues)).BeginInit();
         this.tabColors.SuspendLayout();
         this.groupBoxPlot.SuspendLayout();
         this.groupBox9.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudHighlightShadowOffset))
            .BeginInit();
         this.grpBackground.SuspendLayout();
         this.tabLimits.SuspendLayout();
         this.groupLoLoLimit.SuspendLayout();
         this.groupLoLimit.SuspendLayout();
         this.groupHiLimit.SuspendLayout();
         this.groupHiHiLimit.SuspendLayout();
         this.tabControlProperties.SuspendLayout();
         this.tabXYScatterPlot.SuspendLayout();
         this.grpTraceGradient.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTraceGradientEndingPercent))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTraceGradientStartingPercent))
            .BeginInit();
         this.grpDataPointLabeling.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudDataPointLabels))
            .BeginInit();
         ((System.ComponentModel.ISupportInitialize) (this.numMarkerSize))
            .BeginInit();
         this.tabTargetRegions.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTargetRegionOpacity))
            .BeginInit();
         this.SuspendLayout();
         // 
         // btnCancel
         // 
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btnCancel.Name = "btnCancel";
         // 
         // btnOk
         // 
         resources.ApplyResources(this.btnOk, "btnOk");
         this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnOk.Name = "btnOk";
         this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
         // 
         // tabGeneral
         // 
         resources.ApplyResources(this.tabGeneral, "tabGeneral");
         this.tabGeneral.Controls.Add(this.grpBoxLive);
         this.tabGeneral.Controls.Add(this.groupBox3D);
         this.tabGeneral.Controls.Add(this.groupBoxPrinting);
         this.tabGeneral.Controls.Add(this.groupBoxFont);
         this.tabGeneral.Name = "tabGeneral";
         this.tabControlExtender.SetUserPainted(this.tabGeneral, true);
         // 
         // grpBoxLive
         // 
         resources.ApplyResources(this.grpBoxLive, "grpBoxLive");
         this.grpBoxLive.BackColor = System.Drawing.Color.Transparent;
         this.grpBoxLive.Controls.Add(this.lblIntervals);
         this.grpBoxLive.Controls.Add(this.chkRefreshEntireChart);
         this.grpBoxLive.Controls.Add(this.nudRefreshIntervalCount);
         this.grpBoxLive.Controls.Add(this.lblLiveModeRefreshRate);
         this.grpBoxLive.Controls.Add(this.nudLiveModeIntervalMS);
         this.grpBoxLive.Controls.Add(this.lblLiveModeUnits);
         this.grpBoxLive.Name = "grpBoxLive";
         this.grpBoxLive.TabStop = false;
         // 
         // lblIntervals
         // 
         resources.ApplyResources(this.lblIntervals, "lblIntervals");
         this.lblIntervals.BackColor = System.Drawing.Color.Transparent;
         this.lblIntervals.Name = "lblIntervals";
         // 
         // chkRefreshEntireChart
         // 
         resources.ApplyResources(this.chkRefreshEntireChart, "chkRefreshEntireChart");
         this.chkRefreshEntireChart.BackColor = System.Drawing.Color.Transparent;
         this.chkRefreshEntireChart.Name = "chkRefreshEntireChart";
         this.chkRefreshEntireChart.CheckedChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // nudRefreshIntervalCount
         // 
         resources.ApplyResources(this.nudRefreshIntervalCount, "nudRefreshIntervalCount");
         this.nudRefreshIntervalCount.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudRefreshIntervalCount.Maximum = new decimal(new int[]
         {
            100000,
            0,
            0,
            0
         });
         this.nudRefreshIntervalCount.Minimum = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.nudRefreshIntervalCount.Name = "nudRefreshIntervalCount";
         this.nudRefreshIntervalCount.Value = new decimal(new int[]
         {
            100,
            0,
            0,
            0
         });
         // 
         // lblLiveModeRefreshRate
         // 
         resources.ApplyResources(this.lblLiveModeRefreshRate, "lblLiveModeRefreshRate");
         this.lblLiveModeRefreshRate.BackColor = System.Drawing.Color.Transparent;
         this.lblLiveModeRefreshRate.Name = "lblLiveModeRefreshRate";
         // 
         // nudLiveModeIntervalMS
         // 
         resources.ApplyResources(this.nudLiveModeIntervalMS, "nudLiveModeIntervalMS");
         this.nudLiveModeIntervalMS.DecimalPlaces = 3;
         this.nudLiveModeIntervalMS.Increment = new decimal(new int[]
         {
            250,
            0,
            0,
            196608
         });
         this.nudLiveModeIntervalMS.Maximum = new decimal(new int[]
         {
            300000,
            0,
            0,
            196608
         });
         this.nudLiveModeIntervalMS.Minimum = new decimal(new int[]
         {
            250,
            0,
            0,
            196608
         });
         this.nudLiveModeIntervalMS.Name = "nudLiveModeIntervalMS";
         this.nudLiveModeIntervalMS.Value = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.nudLiveModeIntervalMS.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblLiveModeUnits
         // 
         resources.ApplyResources(this.lblLiveModeUnits, "lblLiveModeUnits");
         this.lblLiveModeUnits.BackColor = System.Drawing.Color.Transparent;
         this.lblLiveModeUnits.Name = "lblLiveModeUnits";
         // 
         // groupBox3D
         // 
         resources.ApplyResources(this.groupBox3D, "groupBox3D");
         this.groupBox3D.BackColor = System.Drawing.Color.Transparent;
         this.groupBox3D.Controls.Add(this.nudPerspective);
         this.groupBox3D.Controls.Add(this.lblPerspective);
         this.groupBox3D.Controls.Add(this.nudElevation);
         this.groupBox3D.Controls.Add(this.lblElevation);
         this.groupBox3D.Controls.Add(this.nudRotation);
         this.groupBox3D.Controls.Add(this.lblRotation);
         this.groupBox3D.Controls.Add(this.nudPointGapDepth);
         this.groupBox3D.Controls.Add(this.nudPointDepth);
         this.groupBox3D.Controls.Add(this.lblPointGapDepth);
         this.groupBox3D.Controls.Add(this.lblPointDepth);
         this.groupBox3D.Controls.Add(this.chkRightAngledAxes);
         this.groupBox3D.Name = "groupBox3D";
         this.groupBox3D.TabStop = false;
         // 
         // nudPerspective
         // 
         resources.ApplyResources(this.nudPerspective, "nudPerspective");
         this.nudPerspective.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudPerspective.Name = "nudPerspective";
         this.nudPerspective.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblPerspective
         // 
         resources.ApplyResources(this.lblPerspective, "lblPerspective");
         this.lblPerspective.BackColor = System.Drawing.Color.Transparent;
         this.lblPerspective.Name = "lblPerspective";
         // 
         // nudElevation
         // 
         resources.ApplyResources(this.nudElevation, "nudElevation");
         this.nudElevation.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudElevation.Maximum = new decimal(new int[]
         {
            90,
            0,
            0,
            0
         });
         this.nudElevation.Minimum = new decimal(new int[]
         {
            90,
            0,
            0,
            -2147483648
         });
         this.nudElevation.Name = "nudElevation";
         this.nudElevation.Value = new decimal(new int[]
         {
            35,
            0,
            0,
            0
         });
         this.nudElevation.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblElevation
         // 
         resources.ApplyResources(this.lblElevation, "lblElevation");
         this.lblElevation.BackColor = System.Drawing.Color.Transparent;
         this.lblElevation.Name = "lblElevation";
         // 
         // nudRotation
         // 
         resources.ApplyResources(this.nudRotation, "nudRotation");
         this.nudRotation.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudRotation.Maximum = new decimal(new int[]
         {
            180,
            0,
            0,
            0
         });
         this.nudRotation.Minimum = new decimal(new int[]
         {
            180,
            0,
            0,
            -2147483648
         });
         this.nudRotation.Name = "nudRotation";
         this.nudRotation.Value = new decimal(new int[]
         {
            30,
            0,
            0,
            0
         });
         this.nudRotation.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblRotation
         // 
         resources.ApplyResources(this.lblRotation, "lblRotation");
         this.lblRotation.BackColor = System.Drawing.Color.Transparent;
         this.lblRotation.Name = "lblRotation";
         // 
         // nudPointGapDepth
         // 
         resources.ApplyResources(this.nudPointGapDepth, "nudPointGapDepth");
         this.nudPointGapDepth.Maximum = new decimal(new int[]
         {
            500,
            0,
            0,
            0
         });
         this.nudPointGapDepth.Minimum = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.nudPointGapDepth.Name = "nudPointGapDepth";
         this.nudPointGapDepth.Value = new decimal(new int[]
         {
            20,
            0,
            0,
            0
         });
         this.nudPointGapDepth.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // nudPointDepth
         // 
         resources.ApplyResources(this.nudPointDepth, "nudPointDepth");
         this.nudPointDepth.Maximum = new decimal(new int[]
         {
            500,
            0,
            0,
            0
         });
         this.nudPointDepth.Minimum = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.nudPointDepth.Name = "nudPointDepth";
         this.nudPointDepth.Value = new decimal(new int[]
         {
            50,
            0,
            0,
            0
         });
         this.nudPointDepth.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblPointGapDepth
         // 
         resources.ApplyResources(this.lblPointGapDepth, "lblPointGapDepth");
         this.lblPointGapDepth.BackColor = System.Drawing.Color.Transparent;
         this.lblPointGapDepth.Name = "lblPointGapDepth";
         // 
         // lblPointDepth
         // 
         resources.ApplyResources(this.lblPointDepth, "lblPointDepth");
         this.lblPointDepth.BackColor = System.Drawing.Color.Transparent;
         this.lblPointDepth.Name = "lblPointDepth";
         // 
         // chkRightAngledAxes
         // 
         resources.ApplyResources(this.chkRightAngledAxes, "chkRightAngledAxes");
         this.chkRightAngledAxes.BackColor = System.Drawing.Color.Transparent;
         this.chkRightAngledAxes.Name = "chkRightAngledAxes";
         this.chkRightAngledAxes.CheckedChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // groupBoxPrinting
         // 
         resources.ApplyResources(this.groupBoxPrinting, "groupBoxPrinting");
         this.groupBoxPrinting.BackColor = System.Drawing.Color.Transparent;
         this.groupBoxPrinting.Controls.Add(this.chkSuppressTagListInPrint);
         this.groupBoxPrinting.Controls.Add(this.txtPrintTitle);
         this.groupBoxPrinting.Controls.Add(this.lblPrintTitle);
         this.groupBoxPrinting.Controls.Add(this.chkPrintTitleVisible);
         this.groupBoxPrinting.Name = "groupBoxPrinting";
         this.groupBoxPrinting.TabStop = false;
         // 
         // groupBoxFont
         // 
         resources.ApplyResources(this.groupBoxFont, "groupBoxFont");
         this.groupBoxFont.BackColor = System.Drawing.Color.Transparent;
         this.groupBoxFont.Controls.Add(this.lblFont);
         this.groupBoxFont.Controls.Add(this.txtFont);
         this.groupBoxFont.Controls.Add(this.btnFont);
         this.groupBoxFont.Name = "groupBoxFont";
         this.groupBoxFont.TabStop = false;
         // 
         // chkSuppressTagListInPrint
         // 
         resources.ApplyResources(this.chkSuppressTagListInPrint, "chkSuppressTagListInPrint");
         this.chkSuppressTagListInPrint.BackColor = System.Drawing.Color.Transparent;
         this.chkSuppressTagListInPrint.Name = "chkSuppressTagListInPrint";
         // 
         // txtPrintTitle
         // 
         resources.ApplyResources(this.txtPrintTitle, "txtPrintTitle");
         this.txtPrintTitle.Name = "txtPrintTitle";
         this.txtPrintTitle.TextChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // txtFont
         // 
         resources.ApplyResources(this.txtFont, "txtFont");
         this.txtFont.Name = "txtFont";
         this.txtFont.ReadOnly = true;
         this.txtFont.TabStop = false;
         // 
         // lblPrintTitle
         // 
         resources.ApplyResources(this.lblPrintTitle, "lblPrintTitle");
         this.lblPrintTitle.Name = "lblPrintTitle";
         // 
         // lblFont
         // 
         resources.ApplyResources(this.lblFont, "lblFont");
         this.lblFont.Name = "lblFont";
         // 
         // chkPrintTitleVisible
         // 
         resources.ApplyResources(this.chkPrintTitleVisible, "chkPrintTitleVisible");
         this.chkPrintTitleVisible.BackColor = System.Drawing.Color.Transparent;
         this.chkPrintTitleVisible.Name = "chkPrintTitleVisible";
         // 
         // tabAnnotations
         // 
         resources.ApplyResources(this.tabAnnotations, "tabAnnotations");
         this.tabAnnotations.Controls.Add(this.groupAnnotations);
         this.tabAnnotations.Name = "tabAnnotations";
         this.tabControlExtender.SetUserPainted(this.tabAnnotations, true);
         // 
         // groupAnnotations
         // 
         resources.ApplyResources(this.groupAnnotations, "groupAnnotations");
         this.groupAnnotations.BackColor = System.Drawing.Color.Transparent;
         this.groupAnnotations.Controls.Add(this.chkShowAnnotationsForAllUsers);
         this.groupAnnotations.Controls.Add(this.chkShowPublicAnnotations);
         this.groupAnnotations.Controls.Add(this.rbShowAnnotationsForTagsOnTrend);
         this.groupAnnotations.Controls.Add(this.rbShowAnnotationsForAllTags);
         this.groupAnnotations.Controls.Add(this.chkRetrieveAnnotations);
         this.groupAnnotations.Name = "groupAnnotations";
         this.groupAnnotations.TabStop = false;
         // 
         // chkShowAnnotationsForAllUsers
         // 
         resources.ApplyResources(this.chkShowAnnotationsForAllUsers, "chkShowAnnotationsForAllUsers");
         this.chkShowAnnotationsForAllUsers.BackColor = System.Drawing.Color.Transparent;
         this.chkShowAnnotationsForAllUsers.Name = "chkShowAnnotationsForAllUsers";
         this.chkShowAnnotationsForAllUsers.UseVisualStyleBackColor = false;
         this.chkShowAnnotationsForAllUsers.CheckedChanged += new System.EventHandler(this.chkShowAnnotationsForAllUsers_CheckedChanged);
         // 
         // chkShowPublicAnnotations
         // 
         resources.ApplyResources(this.chkShowPublicAnnotations, "chkShowPublicAnnotations");
         this.chkShowPublicAnnotations.BackColor = System.Drawing.Color.Transparent;
         this.chkShowPublicAnnotations.Name = "chkShowPublicAnnotations";
         this.chkShowPublicAnnotations.UseVisualStyleBackColor = false;
         // 
         // rbShowAnnotationsForTagsOnTrend
         // 
         resources.ApplyResources(this.rbShowAnnotationsForTagsOnTrend, "rbShowAnnotationsForTagsOnTrend");
         this.rbShowAnnotationsForTagsOnTrend.ForeColor = System.Drawing.SystemColors.ControlText;
         this.rbShowAnnotationsForTagsOnTrend.Name = "rbShowAnnotationsForTagsOnTrend";
         this.rbShowAnnotationsForTagsOnTrend.UseVisualStyleBackColor = false;
         this.rbShowAnnotationsForTagsOnTrend.CheckedChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // rbShowAnnotationsForAllTags
         // 
         resources.ApplyResources(this.rbShowAnnotationsForAllTags, "rbShowAnnotationsForAllTags");
         this.rbShowAnnotationsForAllTags.ForeColor = System.Drawing.SystemColors.ControlText;
         this.rbShowAnnotationsForAllTags.Name = "rbShowAnnotationsForAllTags";
         this.rbShowAnnotationsForAllTags.UseVisualStyleBackColor = false;
         this.rbShowAnnotationsForAllTags.CheckedChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // chkRetrieveAnnotations
         // 
         resources.ApplyResources(this.chkRetrieveAnnotations, "chkRetrieveAnnotations");
         this.chkRetrieveAnnotations.BackColor = System.Drawing.Color.Transparent;
         this.chkRetrieveAnnotations.Name = "chkRetrieveAnnotations";
         this.chkRetrieveAnnotations.CheckedChanged += new System.EventHandler(this.chkRetrieveAnnotations_CheckedChanged);
         // 
         // tabAxes
         // 
         resources.ApplyResources(this.tabAxes, "tabAxes");
         this.tabAxes.BackColor = System.Drawing.Color.Transparent;
         this.tabAxes.Controls.Add(this.groupBox8);
         this.tabAxes.Controls.Add(this.groupBox7);
         this.tabAxes.Controls.Add(this.grpXValueAxis);
         this.tabAxes.Name = "tabAxes";
         this.tabControlExtender.SetUserPainted(this.tabAxes, true);
         // 
         // groupBox8
         // 
         resources.ApplyResources(this.groupBox8, "groupBox8");
         this.groupBox8.BackColor = System.Drawing.Color.Transparent;
         this.groupBox8.Controls.Add(this.lblValueAxisCursor1);
         this.groupBox8.Controls.Add(this.lblValueAxisCursor2);
         this.groupBox8.Controls.Add(this.penValueAxisCursor2);
         this.groupBox8.Controls.Add(this.lblValuesValueAxis);
         this.groupBox8.Controls.Add(this.nudValueAxisGridLinesPerValue);
         this.groupBox8.Controls.Add(this.nudValueAxisValues);
         this.groupBox8.Controls.Add(this.penValueAxisCursor1);
         this.groupBox8.Controls.Add(this.lblValueAxisGridLinesperValue);
         this.groupBox8.Name = "groupBox8";
         this.groupBox8.TabStop = false;
         // 
         // lblValueAxisCursor1
         // 
         resources.ApplyResources(this.lblValueAxisCursor1, "lblValueAxisCursor1");
         this.lblValueAxisCursor1.BackColor = System.Drawing.Color.Transparent;
         this.lblValueAxisCursor1.Name = "lblValueAxisCursor1";
         // 
         // lblValueAxisCursor2
         // 
         resources.ApplyResources(this.lblValueAxisCursor2, "lblValueAxisCursor2");
         this.lblValueAxisCursor2.BackColor = System.Drawing.Color.Transparent;
         this.lblValueAxisCursor2.Name = "lblValueAxisCursor2";
         // 
         // penValueAxisCursor2
         // 
         resources.ApplyResources(this.penValueAxisCursor2, "penValueAxisCursor2");
         this.penValueAxisCursor2.Expandable = false;
         this.penValueAxisCursor2.Name = "penValueAxisCursor2";
         this.penValueAxisCursor2.ShowCaption = false;
         this.penValueAxisCursor2.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.penValueAxisCursor2.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // lblValuesValueAxis
         // 
         resources.ApplyResources(this.lblValuesValueAxis, "lblValuesValueAxis");
         this.lblValuesValueAxis.BackColor = System.Drawing.Color.Transparent;
         this.lblValuesValueAxis.Name = "lblValuesValueAxis";
         // 
         // nudValueAxisGridLinesPerValue
         // 
         resources.ApplyResources(this.nudValueAxisGridLinesPerValue, "nudValueAxisGridLinesPerValue");
         this.nudValueAxisGridLinesPerValue.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudValueAxisGridLinesPerValue.Maximum = new decimal(new int[]
         {
            25,
            0,
            0,
            0
         });
         this.nudValueAxisGridLinesPerValue.Name = "nudValueAxisGridLinesPerValue";
         this.nudValueAxisGridLinesPerValue.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // nudValueAxisValues
         // 
         resources.ApplyResources(this.nudValueAxisValues, "nudValueAxisValues");
         this.nudValueAxisValues.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudValueAxisValues.Maximum = new decimal(new int[]
         {
            21,
            0,
            0,
            0
         });
         this.nudValueAxisValues.Name = "nudValueAxisValues";
         this.nudValueAxisValues.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // penValueAxisCursor1
         // 
         resources.ApplyResources(this.penValueAxisCursor1, "penValueAxisCursor1");
         this.penValueAxisCursor1.Expandable = false;
         this.penValueAxisCursor1.Name = "penValueAxisCursor1";
         this.penValueAxisCursor1.ShowCaption = false;
         this.penValueAxisCursor1.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.penValueAxisCursor1.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // lblValueAxisGridLinesperValue
         // 
         resources.ApplyResources(this.lblValueAxisGridLinesperValue, "lblValueAxisGridLinesperValue");
         this.lblValueAxisGridLinesperValue.BackColor = System.Drawing.Color.Transparent;
         this.lblValueAxisGridLinesperValue.Name = "lblValueAxisGridLinesperValue";
         // 
         // groupBox7
         // 
         resources.ApplyResources(this.groupBox7, "groupBox7");
         this.groupBox7.BackColor = System.Drawing.Color.Transparent;
         this.groupBox7.Controls.Add(this.grpXTimeAxis);
         this.groupBox7.Name = "groupBox7";
         this.groupBox7.TabStop = false;
         // 
         // grpXTimeAxis
         // 
         resources.ApplyResources(this.grpXTimeAxis, "grpXTimeAxis");
         this.grpXTimeAxis.BackColor = System.Drawing.Color.Transparent;
         this.grpXTimeAxis.Controls.Add(this.lblValuesTimeAxis);
         this.grpXTimeAxis.Controls.Add(this.lblTimeAxisGridLinesperValue);
         this.grpXTimeAxis.Controls.Add(this.nudTimeAxisValues);
         this.grpXTimeAxis.Controls.Add(this.nudTimeAxisGridLinesPerValue);
         this.grpXTimeAxis.Controls.Add(this.lblTimeAxisCursor1);
         this.grpXTimeAxis.Controls.Add(this.lblTimeAxisCursor2);
         this.grpXTimeAxis.Controls.Add(this.penTimeAxisCursor2);
         this.grpXTimeAxis.Controls.Add(this.nudTimeAxisZoomOutPercentage);
         this.grpXTimeAxis.Controls.Add(this.lblTimeAxisZoomOutPercentage);
         this.grpXTimeAxis.Controls.Add(this.nudTimeAxisPanPercentage);
         this.grpXTimeAxis.Controls.Add(this.lblTimeAxisPanPercentage);
         this.grpXTimeAxis.Controls.Add(this.penTimeAxisCursor1);
         this.grpXTimeAxis.Controls.Add(this.lblDeltaCursorColor);
         this.grpXTimeAxis.Controls.Add(this.btnDeltaCursorColor);
         this.grpXTimeAxis.Name = "grpXTimeAxis";
         // 
         // lblDeltaCursorColor
         // 
         resources.ApplyResources(this.lblDeltaCursorColor, "lblDeltaCursorColor");
         this.lblDeltaCursorColor.BackColor = System.Drawing.Color.Transparent;
         this.lblDeltaCursorColor.Name = "lblDeltaCursorColor";
         // 
         // btnDeltaCursorColor
         // 
         resources.ApplyResources(this.btnDeltaCursorColor, "btnDeltaCursorColor");
         this.btnDeltaCursorColor.Name = "btnDeltaCursorColor";
         this.btnDeltaCursorColor.UseVisualStyleBackColor = true;
         this.btnDeltaCursorColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblValuesTimeAxis
         // 
         resources.ApplyResources(this.lblValuesTimeAxis, "lblValuesTimeAxis");
         this.lblValuesTimeAxis.BackColor = System.Drawing.Color.Transparent;
         this.lblValuesTimeAxis.Name = "lblValuesTimeAxis";
         // 
         // lblTimeAxisGridLinesperValue
         // 
         resources.ApplyResources(this.lblTimeAxisGridLinesperValue, "lblTimeAxisGridLinesperValue");
         this.lblTimeAxisGridLinesperValue.BackColor = System.Drawing.Color.Transparent;
         this.lblTimeAxisGridLinesperValue.Name = "lblTimeAxisGridLinesperValue";
         // 
         // nudTimeAxisValues
         // 
         resources.ApplyResources(this.nudTimeAxisValues, "nudTimeAxisValues");
         this.nudTimeAxisValues.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudTimeAxisValues.Maximum = new decimal(new int[]
         {
            21,
            0,
            0,
            0
         });
         this.nudTimeAxisValues.Name = "nudTimeAxisValues";
         this.nudTimeAxisValues.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // nudTimeAxisGridLinesPerValue
         // 
         resources.ApplyResources(this.nudTimeAxisGridLinesPerValue, "nudTimeAxisGridLinesPerValue");
         this.nudTimeAxisGridLinesPerValue.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudTimeAxisGridLinesPerValue.Maximum = new decimal(new int[]
         {
            25,
            0,
            0,
            0
         });
         this.nudTimeAxisGridLinesPerValue.Name = "nudTimeAxisGridLinesPerValue";
         this.nudTimeAxisGridLinesPerValue.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTimeAxisCursor1
         // 
         resources.ApplyResources(this.lblTimeAxisCursor1, "lblTimeAxisCursor1");
         this.lblTimeAxisCursor1.BackColor = System.Drawing.Color.Transparent;
         this.lblTimeAxisCursor1.Name = "lblTimeAxisCursor1";
         // 
         // lblTimeAxisCursor2
         // 
         resources.ApplyResources(this.lblTimeAxisCursor2, "lblTimeAxisCursor2");
         this.lblTimeAxisCursor2.BackColor = System.Drawing.Color.Transparent;
         this.lblTimeAxisCursor2.Name = "lblTimeAxisCursor2";
         // 
         // penTimeAxisCursor2
         // 
         resources.ApplyResources(this.penTimeAxisCursor2, "penTimeAxisCursor2");
         this.penTimeAxisCursor2.Expandable = false;
         this.penTimeAxisCursor2.Name = "penTimeAxisCursor2";
         this.penTimeAxisCursor2.ShowCaption = false;
         this.penTimeAxisCursor2.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.penTimeAxisCursor2.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // nudTimeAxisZoomOutPercentage
         // 
         resources.ApplyResources(this.nudTimeAxisZoomOutPercentage, "nudTimeAxisZoomOutPercentage");
         this.nudTimeAxisZoomOutPercentage.Increment = new decimal(new int[]
         {
            25,
            0,
            0,
            0
         });
         this.nudTimeAxisZoomOutPercentage.Maximum = new decimal(new int[]
         {
            200,
            0,
            0,
            0
         });
         this.nudTimeAxisZoomOutPercentage.Name = "nudTimeAxisZoomOutPercentage";
         this.nudTimeAxisZoomOutPercentage.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTimeAxisZoomOutPercentage
         // 
         resources.ApplyResources(this.lblTimeAxisZoomOutPercentage, "lblTimeAxisZoomOutPercentage");
         this.lblTimeAxisZoomOutPercentage.BackColor = System.Drawing.Color.Transparent;
         this.lblTimeAxisZoomOutPercentage.Name = "lblTimeAxisZoomOutPercentage";
         // 
         // nudTimeAxisPanPercentage
         // 
         resources.ApplyResources(this.nudTimeAxisPanPercentage, "nudTimeAxisPanPercentage");
         this.nudTimeAxisPanPercentage.Increment = new decimal(new int[]
         {
            25,
            0,
            0,
            0
         });
         this.nudTimeAxisPanPercentage.Maximum = new decimal(new int[]
         {
            100,
            0,
            0,
            0
         });
         this.nudTimeAxisPanPercentage.Name = "nudTimeAxisPanPercentage";
         this.nudTimeAxisPanPercentage.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTimeAxisPanPercentage
         // 
         resources.ApplyResources(this.lblTimeAxisPanPercentage, "lblTimeAxisPanPercentage");
         this.lblTimeAxisPanPercentage.BackColor = System.Drawing.Color.Transparent;
         this.lblTimeAxisPanPercentage.Name = "lblTimeAxisPanPercentage";
         // 
         // grpXValueAxis
         // 
         resources.ApplyResources(this.grpXValueAxis, "grpXValueAxis");
         this.grpXValueAxis.BackColor = System.Drawing.Color.Transparent;
         this.grpXValueAxis.Controls.Add(this.lblXAxisValues);
         this.grpXValueAxis.Controls.Add(this.nudXAxisGridLinesPerValue);
         this.grpXValueAxis.Controls.Add(this.nudXAxisValues);
         this.grpXValueAxis.Controls.Add(this.lblXAxisGridLinesPerValue);
         this.grpXValueAxis.Name = "grpXValueAxis";
         this.grpXValueAxis.TabStop = false;
         // 
         // lblXAxisValues
         // 
         resources.ApplyResources(this.lblXAxisValues, "lblXAxisValues");
         this.lblXAxisValues.BackColor = System.Drawing.Color.Transparent;
         this.lblXAxisValues.Name = "lblXAxisValues";
         // 
         // nudXAxisGridLinesPerValue
         // 
         resources.ApplyResources(this.nudXAxisGridLinesPerValue, "nudXAxisGridLinesPerValue");
         this.nudXAxisGridLinesPerValue.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudXAxisGridLinesPerValue.Maximum = new decimal(new int[]
         {
            25,
            0,
            0,
            0
         });
         this.nudXAxisGridLinesPerValue.Name = "nudXAxisGridLinesPerValue";
         this.nudXAxisGridLinesPerValue.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // nudXAxisValues
         // 
         resources.ApplyResources(this.nudXAxisValues, "nudXAxisValues");
         this.nudXAxisValues.Increment = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.nudXAxisValues.Maximum = new decimal(new int[]
         {
            21,
            0,
            0,
            0
         });
         this.nudXAxisValues.Name = "nudXAxisValues";
         this.nudXAxisValues.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblXAxisGridLinesPerValue
         // 
         resources.ApplyResources(this.lblXAxisGridLinesPerValue, "lblXAxisGridLinesPerValue");
         this.lblXAxisGridLinesPerValue.BackColor = System.Drawing.Color.Transparent;
         this.lblXAxisGridLinesPerValue.Name = "lblXAxisGridLinesPerValue";
         // 
         // penTimeAxisCursor1
         // 
         resources.ApplyResources(this.penTimeAxisCursor1, "penTimeAxisCursor1");
         this.penTimeAxisCursor1.Expandable = false;
         this.penTimeAxisCursor1.Name = "penTimeAxisCursor1";
         this.penTimeAxisCursor1.ShowCaption = false;
         this.penTimeAxisCursor1.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.penTimeAxisCursor1.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // tabColors
         // 
         resources.ApplyResources(this.tabColors, "tabColors");
         this.tabColors.Controls.Add(this.groupBoxPlot);
         this.tabColors.Controls.Add(this.grpGrid);
         this.tabColors.Controls.Add(this.grpBorder);
         this.tabColors.Controls.Add(this.grpBackground);
         this.tabColors.Name = "tabColors";
         this.tabControlExtender.SetUserPainted(this.tabColors, true);
         // 
         // groupBoxPlot
         // 
         resources.ApplyResources(this.groupBoxPlot, "groupBoxPlot");
         this.groupBoxPlot.BackColor = System.Drawing.Color.Transparent;
         this.groupBoxPlot.Controls.Add(this.btnTrendPlotGradientEndColor);
         this.groupBoxPlot.Controls.Add(this.btnTrendPlotColor);
         this.groupBoxPlot.Controls.Add(this.lblTrendPlotGradient);
         this.groupBoxPlot.Controls.Add(this.lstTrendPlotGradient);
         this.groupBoxPlot.Controls.Add(this.lblPlotGradientEndColor);
         this.groupBoxPlot.Controls.Add(this.lblTrendPlotColor);
         this.groupBoxPlot.Controls.Add(this.txtTrendPlotImage);
         this.groupBoxPlot.Controls.Add(this.btnBrowseTrendPlotImage);
         this.groupBoxPlot.Controls.Add(this.lblTrendPlotImage);
         this.groupBoxPlot.Controls.Add(this.groupBox9);
         this.groupBoxPlot.Controls.Add(this.btnLabelColor);
         this.groupBoxPlot.Controls.Add(this.lblTextColor);
         this.groupBoxPlot.Name = "groupBoxPlot";
         this.groupBoxPlot.TabStop = false;
         // 
         // btnTrendPlotGradientEndColor
         // 
         this.btnTrendPlotGradientEndColor.BackColor = System.Drawing.Color.Transparent;
         resources.ApplyResources(this.btnTrendPlotGradientEndColor, "btnTrendPlotGradientEndColor");
         this.btnTrendPlotGradientEndColor.Name = "btnTrendPlotGradientEndColor";
         this.btnTrendPlotGradientEndColor.UseVisualStyleBackColor = false;
         this.btnTrendPlotGradientEndColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // btnTrendPlotColor
         // 
         this.btnTrendPlotColor.BackColor = System.Drawing.Color.White;
         resources.ApplyResources(this.btnTrendPlotColor, "btnTrendPlotColor");
         this.btnTrendPlotColor.Name = "btnTrendPlotColor";
         this.btnTrendPlotColor.UseVisualStyleBackColor = true;
         this.btnTrendPlotColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTrendPlotGradient
         // 
         resources.ApplyResources(this.lblTrendPlotGradient, "lblTrendPlotGradient");
         this.lblTrendPlotGradient.BackColor = System.Drawing.Color.Transparent;
         this.lblTrendPlotGradient.Name = "lblTrendPlotGradient";
         // 
         // lstTrendPlotGradient
         // 
         resources.ApplyResources(this.lstTrendPlotGradient, "lstTrendPlotGradient");
         this.lstTrendPlotGradient.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.lstTrendPlotGradient.Items.AddRange(new object[]
         {
            resources.GetString("lstTrendPlotGradient.Items"),
            resources.GetString("lstTrendPlotGradient.Items1"),
            resources.GetString("lstTrendPlotGradient.Items2")
         });
         this.lstTrendPlotGradient.Name = "lstTrendPlotGradient";
         this.lstTrendPlotGradient.TextChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblPlotGradientEndColor
         // 
         resources.ApplyResources(this.lblPlotGradientEndColor, "lblPlotGradientEndColor");
         this.lblPlotGradientEndColor.BackColor = System.Drawing.Color.Transparent;
         this.lblPlotGradientEndColor.Name = "lblPlotGradientEndColor";
         // 
         // lblTrendPlotColor
         // 
         resources.ApplyResources(this.lblTrendPlotColor, "lblTrendPlotColor");
         this.lblTrendPlotColor.BackColor = System.Drawing.Color.Transparent;
         this.lblTrendPlotColor.Name = "lblTrendPlotColor";
         // 
         // txtTrendPlotImage
         // 
         resources.ApplyResources(this.txtTrendPlotImage, "txtTrendPlotImage");
         this.txtTrendPlotImage.Name = "txtTrendPlotImage";
         this.txtTrendPlotImage.TextChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // btnBrowseTrendPlotImage
         // 
         resources.ApplyResources(this.btnBrowseTrendPlotImage, "btnBrowseTrendPlotImage");
         this.btnBrowseTrendPlotImage.Name = "btnBrowseTrendPlotImage";
         this.btnBrowseTrendPlotImage.Click += new System.EventHandler(this.btnBrowseTrendPlotImage_Click);
         // 
         // lblTrendPlotImage
         // 
         resources.ApplyResources(this.lblTrendPlotImage, "lblTrendPlotImage");
         this.lblTrendPlotImage.BackColor = System.Drawing.Color.Transparent;
         this.lblTrendPlotImage.Name = "lblTrendPlotImage";
         // 
         // groupBox9
         // 
         resources.ApplyResources(this.groupBox9, "groupBox9");
         this.groupBox9.Controls.Add(this.btnHighlightShadowColor);
         this.groupBox9.Controls.Add(this.lblHighlightShadowOffset);
         this.groupBox9.Controls.Add(this.lblHighlightShadowColor);
         this.groupBox9.Controls.Add(this.nudHighlightShadowOffset);
         this.groupBox9.Name = "groupBox9";
         this.groupBox9.TabStop = false;
         // 
         // btnHighlightShadowColor
         // 
         this.btnHighlightShadowColor.BackColor = System.Drawing.Color.Gray;
         resources.ApplyResources(this.btnHighlightShadowColor, "btnHighlightShadowColor");
         this.btnHighlightShadowColor.Name = "btnHighlightShadowColor";
         this.btnHighlightShadowColor.UseVisualStyleBackColor = true;
         this.btnHighlightShadowColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblHighlightShadowOffset
         // 
         resources.ApplyResources(this.lblHighlightShadowOffset, "lblHighlightShadowOffset");
         this.lblHighlightShadowOffset.Name = "lblHighlightShadowOffset";
         // 
         // lblHighlightShadowColor
         // 
         resources.ApplyResources(this.lblHighlightShadowColor, "lblHighlightShadowColor");
         this.lblHighlightShadowColor.Name = "lblHighlightShadowColor";
         // 
         // nudHighlightShadowOffset
         // 
         resources.ApplyResources(this.nudHighlightShadowOffset, "nudHighlightShadowOffset");
         this.nudHighlightShadowOffset.Maximum = new decimal(new int[]
         {
            15,
            0,
            0,
            0
         });
         this.nudHighlightShadowOffset.Name = "nudHighlightShadowOffset";
         this.nudHighlightShadowOffset.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // btnLabelColor
         // 
         resources.ApplyResources(this.btnLabelColor, "btnLabelColor");
         this.btnLabelColor.BackColor = System.Drawing.Color.Transparent;
         this.btnLabelColor.Name = "btnLabelColor";
         this.btnLabelColor.UseVisualStyleBackColor = false;
         this.btnLabelColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTextColor
         // 
         resources.ApplyResources(this.lblTextColor, "lblTextColor");
         this.lblTextColor.BackColor = System.Drawing.Color.Transparent;
         this.lblTextColor.Name = "lblTextColor";
         // 
         // grpGrid
         // 
         resources.ApplyResources(this.grpGrid, "grpGrid");
         this.grpGrid.BackColor = System.Drawing.Color.Transparent;
         this.grpGrid.Controls.Add(this.gridPen);
         this.grpGrid.Name = "grpGrid";
         this.grpGrid.TabStop = false;
         // 
         // grpBorder
         // 
         resources.ApplyResources(this.grpBorder, "grpBorder");
         this.grpBorder.BackColor = System.Drawing.Color.Transparent;
         this.grpBorder.Controls.Add(this.borderPen);
         this.grpBorder.Name = "grpBorder";
         this.grpBorder.TabStop = false;
         // 
         // grpBackground
         // 
         resources.ApplyResources(this.grpBackground, "grpBackground");
         this.grpBackground.BackColor = System.Drawing.Color.Transparent;
         this.grpBackground.Controls.Add(this.btnTrendBackGradientEndColor);
         this.grpBackground.Controls.Add(this.btnTrendBackColor);
         this.grpBackground.Controls.Add(this.lblGradientType);
         this.grpBackground.Controls.Add(this.lstTrendBackGradient);
         this.grpBackground.Controls.Add(this.lblGradientEndColor);
         this.grpBackground.Controls.Add(this.lblBackgroundColor);
         this.grpBackground.Controls.Add(this.txtTrendBackImage);
         this.grpBackground.Controls.Add(this.btnBrowseImage);
         this.grpBackground.Controls.Add(this.lblBackgroundImage);
         this.grpBackground.ForeColor = System.Drawing.SystemColors.ControlText;
         this.grpBackground.Name = "grpBackground";
         this.grpBackground.TabStop = false;
         // 
         // btnTrendBackGradientEndColor
         // 
         this.btnTrendBackGradientEndColor.BackColor = System.Drawing.Color.White;
         resources.ApplyResources(this.btnTrendBackGradientEndColor, "btnTrendBackGradientEndColor");
         this.btnTrendBackGradientEndColor.Name = "btnTrendBackGradientEndColor";
         this.btnTrendBackGradientEndColor.UseVisualStyleBackColor = false;
         this.btnTrendBackGradientEndColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // btnTrendBackColor
         // 
         this.btnTrendBackColor.BackColor = System.Drawing.Color.White;
         resources.ApplyResources(this.btnTrendBackColor, "btnTrendBackColor");
         this.btnTrendBackColor.Name = "btnTrendBackColor";
         this.btnTrendBackColor.UseCompatibleTextRendering = true;
         this.btnTrendBackColor.UseVisualStyleBackColor = true;
         this.btnTrendBackColor.Click += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblGradientType
         // 
         resources.ApplyResources(this.lblGradientType, "lblGradientType");
         this.lblGradientType.BackColor = System.Drawing.Color.Transparent;
         this.lblGradientType.Name = "lblGradientType";
         // 
         // lstTrendBackGradient
         // 
         resources.ApplyResources(this.lstTrendBackGradient, "lstTrendBackGradient");
         this.lstTrendBackGradient.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.lstTrendBackGradient.Items.AddRange(new object[]
         {
            resources.GetString("lstTrendBackGradient.Items"),
            resources.GetString("lstTrendBackGradient.Items1"),
            resources.GetString("lstTrendBackGradient.Items2")
         });
         this.lstTrendBackGradient.Name = "lstTrendBackGradient";
         this.lstTrendBackGradient.TextChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblGradientEndColor
         // 
         resources.ApplyResources(this.lblGradientEndColor, "lblGradientEndColor");
         this.lblGradientEndColor.BackColor = System.Drawing.Color.Transparent;
         this.lblGradientEndColor.Name = "lblGradientEndColor";
         // 
         // lblBackgroundColor
         // 
         resources.ApplyResources(this.lblBackgroundColor, "lblBackgroundColor");
         this.lblBackgroundColor.BackColor = System.Drawing.Color.Transparent;
         this.lblBackgroundColor.Name = "lblBackgroundColor";
         // 
         // txtTrendBackImage
         // 
         resources.ApplyResources(this.txtTrendBackImage, "txtTrendBackImage");
         this.txtTrendBackImage.Name = "txtTrendBackImage";
         this.txtTrendBackImage.TextChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // btnBrowseImage
         // 
         resources.ApplyResources(this.btnBrowseImage, "btnBrowseImage");
         this.btnBrowseImage.Name = "btnBrowseImage";
         this.btnBrowseImage.Click += new System.EventHandler(this.btnBrowseTrendBackImage_Click);
         // 
         // btnFont
         // 
         resources.ApplyResources(this.btnFont, "btnFont");
         this.btnFont.Name = "btnFont";
         this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
         // 
         // lblBackgroundImage
         // 
         resources.ApplyResources(this.lblBackgroundImage, "lblBackgroundImage");
         this.lblBackgroundImage.BackColor = System.Drawing.Color.Transparent;
         this.lblBackgroundImage.Name = "lblBackgroundImage";
         // 
         // gridPen
         // 
         resources.ApplyResources(this.gridPen, "gridPen");
         this.gridPen.BackColor = System.Drawing.Color.Transparent;
         this.gridPen.DashPattern = null;
         this.gridPen.Name = "gridPen";
         this.gridPen.PenColor = System.Drawing.Color.Black;
         this.gridPen.PenWidth = 1;
         this.gridPen.ShowCaption = true;
         this.gridPen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
         this.gridPen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
         this.gridPen.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.gridPen.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // borderPen
         // 
         resources.ApplyResources(this.borderPen, "borderPen");
         this.borderPen.BackColor = System.Drawing.Color.Transparent;
         this.borderPen.DashPattern = null;
         this.borderPen.Name = "borderPen";
         this.borderPen.PenColor = System.Drawing.Color.Black;
         this.borderPen.PenWidth = 1;
         this.borderPen.ShowCaption = true;
         this.borderPen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
         this.borderPen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
         this.borderPen.TransparentColor = System.Drawing.Color.FromArgb(
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))),
            ((int) (((byte) (255)))));
         this.borderPen.PenChanged += new ElleLix.HistClient.UI.PenChangedEventHandler(this.PropertiesChanged);
         // 
         // tabLimits
         // 
         resources.ApplyResources(this.tabLimits, "tabLimits");
         this.tabLimits.Controls.Add(this.groupLoLoLimit);
         this.tabLimits.Controls.Add(this.groupLoLimit);
         this.tabLimits.Controls.Add(this.groupHiLimit);
         this.tabLimits.Controls.Add(this.groupHiHiLimit);
         this.tabLimits.Controls.Add(this.chkShowLimits);
         this.tabLimits.Name = "tabLimits";
         this.tabControlExtender.SetUserPainted(this.tabLimits, true);
         // 
         // groupLoLoLimit
         // 
         resources.ApplyResources(this.groupLoLoLimit, "groupLoLoLimit");
         this.groupLoLoLimit.BackColor = System.Drawing.Color.Transparent;
         this.groupLoLoLimit.Controls.Add(this.loloLimit);
         this.groupLoLoLimit.Name = "groupLoLoLimit";
         this.groupLoLoLimit.TabStop = false;
         // 
         // loloLimit
         // 
         resources.ApplyResources(this.loloLimit, "loloLimit");
         this.loloLimit.BackColor = System.Drawing.Color.Transparent;
         this.loloLimit.LimitBand =
            ((ElleLix.HistClient.UI.TrendLimitBandEnum) (resources.GetObject(
               "loloLimit.LimitBand")));
         this.loloLimit.Name = "loloLimit";
         this.loloLimit.LimitChanged += new ElleLix.HistClient.UI.LimitChangedEventHandler(this.PropertiesChanged);
         // 
         // groupLoLimit
         // 
         resources.ApplyResources(this.groupLoLimit, "groupLoLimit");
         this.groupLoLimit.BackColor = System.Drawing.Color.Transparent;
         this.groupLoLimit.Controls.Add(this.loLimit);
         this.groupLoLimit.Name = "groupLoLimit";
         this.groupLoLimit.TabStop = false;
         // 
         // loLimit
         // 
         resources.ApplyResources(this.loLimit, "loLimit");
         this.loLimit.BackColor = System.Drawing.Color.Transparent;
         this.loLimit.LimitBand =
            ((ElleLix.HistClient.UI.TrendLimitBandEnum) (resources.GetObject("loLimit.LimitBand")));
         this.loLimit.Name = "loLimit";
         this.loLimit.LimitChanged += new ElleLix.HistClient.UI.LimitChangedEventHandler(this.PropertiesChanged);
         // 
         // groupHiLimit
         // 
         resources.ApplyResources(this.groupHiLimit, "groupHiLimit");
         this.groupHiLimit.BackColor = System.Drawing.Color.Transparent;
         this.groupHiLimit.Controls.Add(this.hiLimit);
         this.groupHiLimit.Name = "groupHiLimit";
         this.groupHiLimit.TabStop = false;
         // 
         // hiLimit
         // 
         resources.ApplyResources(this.hiLimit, "hiLimit");
         this.hiLimit.BackColor = System.Drawing.Color.Transparent;
         this.hiLimit.LimitBand =
            ((ElleLix.HistClient.UI.TrendLimitBandEnum) (resources.GetObject("hiLimit.LimitBand")));
         this.hiLimit.Name = "hiLimit";
         this.hiLimit.LimitChanged += new ElleLix.HistClient.UI.LimitChangedEventHandler(this.PropertiesChanged);
         // 
         // groupHiHiLimit
         // 
         resources.ApplyResources(this.groupHiHiLimit, "groupHiHiLimit");
         this.groupHiHiLimit.BackColor = System.Drawing.Color.Transparent;
         this.groupHiHiLimit.Controls.Add(this.hihiLimit);
         this.groupHiHiLimit.Name = "groupHiHiLimit";
         this.groupHiHiLimit.TabStop = false;
         // 
         // hihiLimit
         // 
         resources.ApplyResources(this.hihiLimit, "hihiLimit");
         this.hihiLimit.BackColor = System.Drawing.Color.Transparent;
         this.hihiLimit.LimitBand =
            ((ElleLix.HistClient.UI.TrendLimitBandEnum) (resources.GetObject(
               "hihiLimit.LimitBand")));
         this.hihiLimit.Name = "hihiLimit";
         this.hihiLimit.LimitChanged += new ElleLix.HistClient.UI.LimitChangedEventHandler(this.PropertiesChanged);
         // 
         // chkShowLimits
         // 
         resources.ApplyResources(this.chkShowLimits, "chkShowLimits");
         this.chkShowLimits.BackColor = System.Drawing.Color.Transparent;
         this.chkShowLimits.ForeColor = System.Drawing.SystemColors.ControlText;
         this.chkShowLimits.Name = "chkShowLimits";
         this.chkShowLimits.CheckedChanged += new System.EventHandler(this.chkShowLimits_CheckedChanged);
         // 
         // tabControlProperties
         // 
         resources.ApplyResources(this.tabControlProperties, "tabControlProperties");
         this.tabControlProperties.Controls.Add(this.tabGeneral);
         this.tabControlProperties.Controls.Add(this.tabAnnotations);
         this.tabControlProperties.Controls.Add(this.tabAxes);
         this.tabControlProperties.Controls.Add(this.tabColors);
         this.tabControlProperties.Controls.Add(this.tabLimits);
         this.tabControlProperties.Controls.Add(this.tabXYScatterPlot);
         this.tabControlProperties.Controls.Add(this.tabTargetRegions);
         this.tabControlProperties.Name = "tabControlProperties";
         this.tabControlProperties.SelectedIndex = 0;
         // 
         // tabXYScatterPlot
         // 
         resources.ApplyResources(this.tabXYScatterPlot, "tabXYScatterPlot");
         this.tabXYScatterPlot.BackColor = System.Drawing.SystemColors.Control;
         this.tabXYScatterPlot.Controls.Add(this.chkAlwaysUseFull);
         this.tabXYScatterPlot.Controls.Add(this.grpTraceGradient);
         this.tabXYScatterPlot.Controls.Add(this.grpDataPointLabeling);
         this.tabXYScatterPlot.Name = "tabXYScatterPlot";
         // 
         // chkAlwaysUseFull
         // 
         resources.ApplyResources(this.chkAlwaysUseFull, "chkAlwaysUseFull");
         this.chkAlwaysUseFull.Name = "chkAlwaysUseFull";
         this.chkAlwaysUseFull.UseVisualStyleBackColor = true;
         this.chkAlwaysUseFull.CheckedChanged += new System.EventHandler(this.chkAlwaysUseFull_CheckedChanged);
         // 
         // grpTraceGradient
         // 
         resources.ApplyResources(this.grpTraceGradient, "grpTraceGradient");
         this.grpTraceGradient.Controls.Add(this.nudTraceGradientEndingPercent);
         this.grpTraceGradient.Controls.Add(this.lblTraceGradientEndingPercent);
         this.grpTraceGradient.Controls.Add(this.cboTraceGradientType);
         this.grpTraceGradient.Controls.Add(this.lblTraceGradientType);
         this.grpTraceGradient.Controls.Add(this.nudTraceGradientStartingPercent);
         this.grpTraceGradient.Controls.Add(this.lblTraceGradientStartingPercent);
         this.grpTraceGradient.Name = "grpTraceGradient";
         this.grpTraceGradient.TabStop = false;
         // 
         // nudTraceGradientEndingPercent
         // 
         resources.ApplyResources(this.nudTraceGradientEndingPercent, "nudTraceGradientEndingPercent");
         this.nudTraceGradientEndingPercent.Increment = new decimal(new int[]
         {
            10,
            0,
            0,
            0
         });
         this.nudTraceGradientEndingPercent.Maximum = new decimal(new int[]
         {
            100,
            0,
            0,
            0
         });
         this.nudTraceGradientEndingPercent.Minimum = new decimal(new int[]
         {
            0,
            0,
            0,
            0
         });
         this.nudTraceGradientEndingPercent.Name = "nudTraceGradientEndingPercent";
         this.nudTraceGradientEndingPercent.Value = new decimal(new int[]
         {
            90,
            0,
            0,
            0
         });
         this.nudTraceGradientEndingPercent.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTraceGradientEndingPercent
         // 
         resources.ApplyResources(this.lblTraceGradientEndingPercent, "lblTraceGradientEndingPercent");
         this.lblTraceGradientEndingPercent.Name = "lblTraceGradientEndingPercent";
         // 
         // cboTraceGradientType
         // 
         resources.ApplyResources(this.cboTraceGradientType, "cboTraceGradientType");
         this.cboTraceGradientType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboTraceGradientType.Items.AddRange(new object[]
         {
            resources.GetString("cboTraceGradientType.Items"),
            resources.GetString("cboTraceGradientType.Items1"),
            resources.GetString("cboTraceGradientType.Items2"),
            resources.GetString("cboTraceGradientType.Items3")
         });
         this.cboTraceGradientType.Name = "cboTraceGradientType";
         this.cboTraceGradientType.SelectedIndexChanged += new System.EventHandler(this.cboTraceGradientType_SelectedIndexChanged);
         // 
         // lblTraceGradientType
         // 
         resources.ApplyResources(this.lblTraceGradientType, "lblTraceGradientType");
         this.lblTraceGradientType.Name = "lblTraceGradientType";
         // 
         // nudTraceGradientStartingPercent
         // 
         resources.ApplyResources(this.nudTraceGradientStartingPercent, "nudTraceGradientStartingPercent");
         this.nudTraceGradientStartingPercent.Increment = new decimal(new int[]
         {
            10,
            0,
            0,
            0
         });
         this.nudTraceGradientStartingPercent.Maximum = new decimal(new int[]
         {
            100,
            0,
            0,
            0
         });
         this.nudTraceGradientStartingPercent.Minimum = new decimal(new int[]
         {
            0,
            0,
            0,
            0
         });
         this.nudTraceGradientStartingPercent.Name = "nudTraceGradientStartingPercent";
         this.nudTraceGradientStartingPercent.Value = new decimal(new int[]
         {
            90,
            0,
            0,
            0
         });
         this.nudTraceGradientStartingPercent.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTraceGradientStartingPercent
         // 
         resources.ApplyResources(this.lblTraceGradientStartingPercent, "lblTraceGradientStartingPercent");
         this.lblTraceGradientStartingPercent.Name = "lblTraceGradientStartingPercent";
         // 
         // grpDataPointLabeling
         // 
         resources.ApplyResources(this.grpDataPointLabeling, "grpDataPointLabeling");
         this.grpDataPointLabeling.Controls.Add(this.cboDataPointLabelType);
         this.grpDataPointLabeling.Controls.Add(this.lblDataPointLabelType);
         this.grpDataPointLabeling.Controls.Add(this.nudDataPointLabels);
         this.grpDataPointLabeling.Controls.Add(this.lblDataPointLabels);
         this.grpDataPointLabeling.Controls.Add(this.lblMarkerSize);
         this.grpDataPointLabeling.Controls.Add(this.numMarkerSize);
         this.grpDataPointLabeling.Name = "grpDataPointLabeling";
         this.grpDataPointLabeling.TabStop = false;
         // 
         // cboDataPointLabelType
         // 
         resources.ApplyResources(this.cboDataPointLabelType, "cboDataPointLabelType");
         this.cboDataPointLabelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboDataPointLabelType.Items.AddRange(new object[]
         {
            resources.GetString("cboDataPointLabelType.Items"),
            resources.GetString("cboDataPointLabelType.Items1")
         });
         this.cboDataPointLabelType.Name = "cboDataPointLabelType";
         // 
         // lblDataPointLabelType
         // 
         resources.ApplyResources(this.lblDataPointLabelType, "lblDataPointLabelType");
         this.lblDataPointLabelType.Name = "lblDataPointLabelType";
         // 
         // nudDataPointLabels
         // 
         resources.ApplyResources(this.nudDataPointLabels, "nudDataPointLabels");
         this.nudDataPointLabels.Maximum = new decimal(new int[]
         {
            1000,
            0,
            0,
            0
         });
         this.nudDataPointLabels.Name = "nudDataPointLabels";
         this.nudDataPointLabels.Value = new decimal(new int[]
         {
            20,
            0,
            0,
            0
         });
         this.nudDataPointLabels.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblDataPointLabels
         // 
         resources.ApplyResources(this.lblDataPointLabels, "lblDataPointLabels");
         this.lblDataPointLabels.Name = "lblDataPointLabels";
         // 
         // tabTargetRegions
         // 
         resources.ApplyResources(this.tabTargetRegions, "tabTargetRegions");
         this.tabTargetRegions.BackColor = System.Drawing.SystemColors.Control;
         this.tabTargetRegions.Controls.Add(this.btnTargetRegionXYScatterPlotExcursionColor);
         this.tabTargetRegions.Controls.Add(this.lblTargetRegionXYScatterPlotExcursionColor);
         this.tabTargetRegions.Controls.Add(this.nudTargetRegionOpacity);
         this.tabTargetRegions.Controls.Add(this.lblTargetRegionOpacity);
         this.tabTargetRegions.Controls.Add(this.cboTargetRegionExcursionAnnunciationType);
         this.tabTargetRegions.Controls.Add(this.lblTargetRegionExcursionAnnunciationType);
         this.tabTargetRegions.Name = "tabTargetRegions";
         // 
         // btnTargetRegionXYScatterPlotExcursionColor
         // 
         resources.ApplyResources(this.btnTargetRegionXYScatterPlotExcursionColor, "btnTargetRegionXYScatterPlotExcursionColor");
         this.btnTargetRegionXYScatterPlotExcursionColor.Name = "btnTargetRegionXYScatterPlotExcursionColor";
         this.btnTargetRegionXYScatterPlotExcursionColor.NoColorText = "";
         this.btnTargetRegionXYScatterPlotExcursionColor.UseVisualStyleBackColor = true;
         this.btnTargetRegionXYScatterPlotExcursionColor.Click += new System.EventHandler(this.ExcursionColor_Click);
         // 
         // lblTargetRegionXYScatterPlotExcursionColor
         // 
         resources.ApplyResources(this.lblTargetRegionXYScatterPlotExcursionColor, "lblTargetRegionXYScatterPlotExcursionColor");
         this.lblTargetRegionXYScatterPlotExcursionColor.Name = "lblTargetRegionXYScatterPlotExcursionColor";
         // 
         // nudTargetRegionOpacity
         // 
         resources.ApplyResources(this.nudTargetRegionOpacity, "nudTargetRegionOpacity");
         this.nudTargetRegionOpacity.Increment = new decimal(new int[]
         {
            10,
            0,
            0,
            0
         });
         this.nudTargetRegionOpacity.Maximum = new decimal(new int[]
         {
            100,
            0,
            0,
            0
         });
         this.nudTargetRegionOpacity.Minimum = new decimal(new int[]
         {
            0,
            0,
            0,
            0
         });
         this.nudTargetRegionOpacity.Name = "nudTargetRegionOpacity";
         this.nudTargetRegionOpacity.Value = new decimal(new int[]
         {
            40,
            0,
            0,
            0
         });
         this.nudTargetRegionOpacity.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblTargetRegionOpacity
         // 
         resources.ApplyResources(this.lblTargetRegionOpacity, "lblTargetRegionOpacity");
         this.lblTargetRegionOpacity.Name = "lblTargetRegionOpacity";
         // 
         // cboTargetRegionExcursionAnnunciationType
         // 
         resources.ApplyResources(this.cboTargetRegionExcursionAnnunciationType, "cboTargetRegionExcursionAnnunciationType");
         this.cboTargetRegionExcursionAnnunciationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cboTargetRegionExcursionAnnunciationType.FormattingEnabled = true;
         this.cboTargetRegionExcursionAnnunciationType.Items.AddRange(new object[]
         {
            resources.GetString("cboTargetRegionExcursionAnnunciationType.Items"),
            resources.GetString("cboTargetRegionExcursionAnnunciationType.Items1"),
            resources.GetString("cboTargetRegionExcursionAnnunciationType.Items2"),
            resources.GetString("cboTargetRegionExcursionAnnunciationType.Items3")
         });
         this.cboTargetRegionExcursionAnnunciationType.Name = "cboTargetRegionExcursionAnnunciationType";
         this.cboTargetRegionExcursionAnnunciationType.SelectedIndexChanged += new System.EventHandler(this.TargetRegionExcursionAnnunciationType_SelectedIndexChanged);
         // 
         // lblTargetRegionExcursionAnnunciationType
         // 
         resources.ApplyResources(this.lblTargetRegionExcursionAnnunciationType, "lblTargetRegionExcursionAnnunciationType");
         this.lblTargetRegionExcursionAnnunciationType.Name = "lblTargetRegionExcursionAnnunciationType";
         // 
         // numMarkerSize
         // 
         resources.ApplyResources(this.numMarkerSize, "numMarkerSize");
         this.numMarkerSize.Maximum = new decimal(new int[]
         {
            5,
            0,
            0,
            0
         });
         this.numMarkerSize.Minimum = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.numMarkerSize.Name = "numMarkerSize";
         this.numMarkerSize.Value = new decimal(new int[]
         {
            1,
            0,
            0,
            0
         });
         this.numMarkerSize.ValueChanged += new System.EventHandler(this.PropertiesChanged);
         // 
         // lblMarkerSize
         // 
         resources.ApplyResources(this.lblMarkerSize, "lblMarkerSize");
         this.lblMarkerSize.Name = "lblMarkerSize";
         // 
         // aaPropertiesForm
         // 
         resources.ApplyResources(this, "$this");
         this.CancelButton = this.btnCancel;
         this.Controls.Add(this.tabControlProperties);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOk);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "aaPropertiesForm";
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler(this.aaPropertiesForm_Load);
         this.tabGeneral.ResumeLayout(false);
         this.grpBoxLive.ResumeLayout(false);
         this.grpBoxLive.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudRefreshIntervalCount))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudLiveModeIntervalMS))
            .EndInit();
         this.groupBox3D.ResumeLayout(false);
         this.groupBox3D.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudPerspective))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudElevation)).EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudRotation)).EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudPointGapDepth))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudPointDepth)).EndInit();
         this.groupBoxPrinting.ResumeLayout(false);
         this.groupBoxPrinting.PerformLayout();
         this.groupBoxFont.ResumeLayout(false);
         this.groupBoxFont.PerformLayout();
         this.tabAnnotations.ResumeLayout(false);
         this.groupAnnotations.ResumeLayout(false);
         this.groupAnnotations.PerformLayout();
         this.tabAxes.ResumeLayout(false);
         this.groupBox8.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize) (this.nudValueAxisGridLinesPerValue))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudValueAxisValues))
            .EndInit();
         this.groupBox7.ResumeLayout(false);
         this.grpXTimeAxis.ResumeLayout(false);
         this.grpXTimeAxis.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisValues))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisGridLinesPerValue))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisZoomOutPercentage))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTimeAxisPanPercentage))
            .EndInit();
         this.grpXValueAxis.ResumeLayout(false);
         this.grpXValueAxis.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudXAxisGridLinesPerValue))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudXAxisValues))
            .EndInit();
         this.tabColors.ResumeLayout(false);
         this.groupBoxPlot.ResumeLayout(false);
         this.groupBoxPlot.PerformLayout();
         this.groupBox9.ResumeLayout(false);
         this.groupBox9.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudHighlightShadowOffset))
            .EndInit();
         this.grpBackground.ResumeLayout(false);
         this.grpBackground.PerformLayout();
         this.tabLimits.ResumeLayout(false);
         this.tabLimits.PerformLayout();
         this.groupLoLoLimit.ResumeLayout(false);
         this.groupLoLimit.ResumeLayout(false);
         this.groupHiLimit.ResumeLayout(false);
         this.groupHiHiLimit.ResumeLayout(false);
         this.tabControlProperties.ResumeLayout(false);
         this.tabXYScatterPlot.ResumeLayout(false);
         this.tabXYScatterPlot.PerformLayout();
         this.grpTraceGradient.ResumeLayout(false);
         this.grpTraceGradient.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTraceGradientEndingPercent))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.nudTraceGradientStartingPercent))
            .EndInit();
         this.grpDataPointLabeling.ResumeLayout(false);
         this.grpDataPointLabeling.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudDataPointLabels))
            .EndInit();
         ((System.ComponentModel.ISupportInitialize) (this.numMarkerSize))
            .EndInit();
         this.tabTargetRegions.ResumeLayout(false);
         this.tabTargetRegions.PerformLayout();
         ((System.ComponentModel.ISupportInitialize) (this.nudTargetRegionOpacity))
            .EndInit();
         this.PerformLayout();
      }
   }
}

#pragma warning restore 1591
