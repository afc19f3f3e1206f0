#pragma warning disable 1591

namespace ElleLix.HistClient.UI
{
    partial class aaTrendOptionsForm
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required methods for initialize form GUI
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "Execution")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(aaTrendOptionsForm));
            ElleLix.HistClient.UI.aaPenProperties aaPenProperties1 = new ElleLix.HistClient.UI.aaPenProperties();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControlOptions = new System.Windows.Forms.TabControl();
            this.tabPageRetrieval = new System.Windows.Forms.TabPage();
            this.aaRetrievalTabControlApp = new ElleLix.HistClient.UI.aaRetrievalTabControl();
            this.cboRetrievalStyle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPageColors = new System.Windows.Forms.TabPage();
            this.cbStandardDefaultColors = new System.Windows.Forms.CheckBox();
            this.penPicker = new ElleLix.HistClient.UI.aaPenEditor();
            this.lbColors = new System.Windows.Forms.ListBox();
            this.tabPageTimeZone = new System.Windows.Forms.TabPage();
            this.timeZonePicker = new ElleLix.HistClient.UI.TimeZonePicker.aaTimeZonePicker();
            this.tabPageMiscellaneous = new System.Windows.Forms.TabPage();
            this.chkAlarmAndEventsEnable = new System.Windows.Forms.CheckBox();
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
            this.aaRetrievalTabControlApp.HistoryVersion = Database.aaRetrievalVersion.GalleTo10;
            this.aaRetrievalTabControlApp.InterpolationType = Database.aaInterpolationType.NotSet;
            resources.ApplyResources(this.aaRetrievalTabControlApp, "aaRetrievalTabControlApp");
            this.aaRetrievalTabControlApp.Name = "aaRetrievalTabControlApp";
            this.aaRetrievalTabControlApp.PhantomCycleSelected = false;
            this.aaRetrievalTabControlApp.PredictiveOpacity = 70;
            this.aaRetrievalTabControlApp.QualityRule = Database.aaQualityRules.GoodCast;
            this.aaRetrievalTabControlApp.Resolution = 0;
            this.aaRetrievalTabControlApp.RetrievalMode = Database.aaRetrievalMode.BestFit;
            this.aaRetrievalTabControlApp.RowLimit = 0;
            this.aaRetrievalTabControlApp.Server = null;
            this.aaRetrievalTabControlApp.ShowAnalogFilter = false;
            this.aaRetrievalTabControlApp.ShowPhantomFilter = false;
            this.aaRetrievalTabControlApp.State = "";
            this.aaRetrievalTabControlApp.StateCalculation = Database.aaStateCalculation.Percentage;
            this.aaRetrievalTabControlApp.TimeDeadband = 0;
            this.aaRetrievalTabControlApp.TimeStampRule = Database.aaTimeStampRules.Middle;
            this.aaRetrievalTabControlApp.TrendItemLevelSelected = false;
            this.aaRetrievalTabControlApp.UIForAddIn = Database.ExpectedUI.AddIn;
            this.aaRetrievalTabControlApp.UseAutoCycles = true;
            this.aaRetrievalTabControlApp.UserCanToggleAutoCycles = true;
            this.aaRetrievalTabControlApp.UserCanToggleStateUsage = true;
            this.aaRetrievalTabControlApp.UserDefinedConfigMode = false;
            this.aaRetrievalTabControlApp.UseResolution = false;
            this.aaRetrievalTabControlApp.UseState = false;
            this.aaRetrievalTabControlApp.UseStringHistory = false;
            this.aaRetrievalTabControlApp.ValueDeadband = 0D;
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
            this.tabPageColors.Controls.Add(this.cbStandardDefaultColors);
            this.tabPageColors.Controls.Add(this.penPicker);
            this.tabPageColors.Controls.Add(this.lbColors);
            resources.ApplyResources(this.tabPageColors, "tabPageColors");
            this.tabPageColors.Name = "tabPageColors";
            this.tabControlExtender.SetUserPainted(this.tabPageColors, true);
            // 
            // cbStandardDefaultColors
            // 
            this.cbStandardDefaultColors.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbStandardDefaultColors, "cbStandardDefaultColors");
            this.cbStandardDefaultColors.Name = "cbStandardDefaultColors";
            this.cbStandardDefaultColors.UseVisualStyleBackColor = false;
            this.cbStandardDefaultColors.CheckedChanged += new System.EventHandler(this.cbStandardDefaultColors_CheckedChanged);
            // 
            // penPicker
            // 
            this.penPicker.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.penPicker, "penPicker");
            this.penPicker.Name = "penPicker";
            this.penPicker.PenColor = System.Drawing.Color.Transparent;
            aaPenProperties1.Color = System.Drawing.Color.Transparent;
            aaPenProperties1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            aaPenProperties1.Style = ElleLix.HistClient.Util.aaDashStyle.Solid;
            aaPenProperties1.Width = 1;
            this.penPicker.PenProperties = aaPenProperties1;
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
    }
}
#pragma warning restore 1591
