#pragma warning disable 1591

#region Using directives
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using System.Security.Permissions;
#endregion

namespace ElleLix.HistClient.UI
{   
    #region aaTrendOptionForm Class
    [SecurityPermissionAttribute(SecurityAction.Assert,ControlThread=true)]
    internal partial class aaTrendOptionsForm : Form
    {
        #region Default Constructor

        /// <summary>
        /// aaTrendOptionsForm Default Constructor.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        public aaTrendOptionsForm(aaTrendOptions trendOptions)
        {
            // Set the current UI culture to the current culture
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The UI culture is set first so that the resource lookups in InitializeComponent load
            // text for the current culture.
            InitializeComponent();

            // Must be assigned before anything below reads TrendOptions.
            this.TrendOptions = trendOptions;

            // curretn trend is auto formatted, then disable the manual selection
            if (this.TrendOptions.AutoPrecision == true)
            {
                cboDecimalPlaces.Enabled = false;
            }
            else
            {
                cboDecimalPlaces.Enabled = true;
            }

            // DisplayMember and ValueMember are set before DataSource here, so SelectedValue
            // yields the format value from the first binding on.
            cboFormat.DisplayMember = "String";
            cboFormat.ValueMember = "Object";
            cboFormat.DataSource = aaTrendItem.GetTrendItemValueFormats();

            cboDecimalPlaces.Items.AddRange(aaTrendItem.GetTrendItemDecimalPlaces());

            aaUtilities.HookNumericUpDown(this);

            // Add 'Custom' style to the end of the Retrieval Tab Styles combobox
            cboRetrievalStyle.SelectedIndexChanged -= new System.EventHandler(this.cboRetrievalStyle_SelectedIndexChanged);
            int NoOfRowsToRetrieve = 9; // Magic number, take top 9 which will be specified styles except UserDefined
            // This language choice must stay in step with the StyleLanguage choice in Apply, so
            // the saved language names the list the styles were taken from.
            if (TrendOptions.UsesFallbackLanguage)
            {
                cboRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(TrendOptions.FallbackLanguage, NoOfRowsToRetrieve, false);
            }
            else if (!TrendOptions.UsesNeutralStyleLanguage)
            {
                cboRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(System.Globalization.CultureInfo.CurrentCulture.Name, NoOfRowsToRetrieve, false);
            }
            else
            {
                cboRetrievalStyle.DataSource =
                    aaRetrievalStyles.ServeStyleList(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, NoOfRowsToRetrieve, false);
            }
            cboRetrievalStyle.DisplayMember = "DisplayString";
            cboRetrievalStyle.ValueMember = "Object";
            // DataSource was bound with the handler detached and DisplayMember/ValueMember still
            // unset, when SelectedValue is not yet an aaRetrievalStyle; the handler is reattached
            // only now, so the casts in EnableRetrievalTabControl find enum values.
            cboRetrievalStyle.SelectedIndexChanged += new System.EventHandler(this.cboRetrievalStyle_SelectedIndexChanged);

            //For Trend UI ,the filter is enable and the phantomCycle filter is disabled
            this.aaRetrievalTabControlApp.ShowAnalogFilter = this.aaRetrievalTabControlApp.ShowPhantomFilter = true;

            // Saved Historian server
            if (TrendOptions.CurrentServer != null)
            {
                // The designer's null server is replaced only when a server was saved.
                this.aaRetrievalTabControlApp.Server = TrendOptions.CurrentServer;
            }

            // refresh auto cycle and resolution 
            this.aaRetrievalTabControlApp.PopulateControls(false);
            //Default for RetrievalStyleDefault,All future changes are mad to apply to this new shared UI Control
            this.aaRetrievalTabControlApp.TrendItemLevelSelected = false;

            // SetDefaults follows PopulateControls; the phantom flags are forced off after it, so
            // ShowPhantomFilter, set to true above, ends false.
            this.aaRetrievalTabControlApp.SetDefaults();

            // Default for RetrievalStyleDefault
            this.aaRetrievalTabControlApp.EnablePhantomCycle = false;

            //Since Phantom Cycle is turned off, we don't need to display the PhantomCycle option in the UI           
            this.aaRetrievalTabControlApp.ShowPhantomFilter = false;

            // Placeholder until SetControls records the real selection during Load.
            m_LastSelectedRetrievalStyle = aaRetrievalStyle.AppSetting;
        }
        #endregion

        #region Disposal Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)                
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Trend Options
        /// </summary>
        public aaTrendOptions TrendOptions
        {
            [PermissionSet(SecurityAction.Demand, Name = "Execution")]
            get
            {
                return m_trendOptions;
            }
            [PermissionSet(SecurityAction.Demand, Name = "Execution")]
            set
            {
                m_trendOptions = value;
            }
        }

        /// <summary>
        /// Returns the value of the user define query entered
        /// in the 'User Defined' tab of the Styles combo box.
        /// </summary>
        public string UserDefinedQuery
        {
            get
            {
               return m_UserDefinedQuery;
            }
        }
        #endregion

        #region Data Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControlOptions;
        private System.Windows.Forms.TabPage tabPageTimeZone;
        private System.Windows.Forms.TabPage tabPageMiscellaneous;
        private System.Windows.Forms.TabPage tabPageColors;
        private System.Windows.Forms.ListBox lbColors;
        private System.Windows.Forms.CheckBox cbStandardDefaultColors;
        private System.ComponentModel.Container components = null;
        private aaTrendOptions m_trendOptions;

        // Widest color index string drawn in the color listbox
        private const string s_maxColorString = "255";

        // Localize
        private static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        private System.Windows.Forms.GroupBox groupBoxTagDefaults;
        private System.Windows.Forms.ComboBox cboFormat;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Label lblDecimalPlaces;
        private System.Windows.Forms.ComboBox cboDecimalPlaces;
        private System.Windows.Forms.CheckBox chkAlwaysOnTop;
        private System.Windows.Forms.GroupBox groupBoxDiscreteLogFormat;
        private System.Windows.Forms.RadioButton rbDisplayAssociatedMessages;
        private System.Windows.Forms.RadioButton rbDisplayActualNumericValues;
        private System.Windows.Forms.CheckBox chkDisplayAllTagTimeStampsInAllDataLogs;
        private aaTabControlExtender tabControlExtender;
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
        private aaRetrievalTabControl aaRetrievalTabControlApp;
        private System.Windows.Forms.CheckBox chkOpenDocsOnStartup;
        private CheckBox chkConfirmOnAppStyleImport;
        /// <summary>
        /// Previous style, used to call EnableControls only when the style actually changes.
        /// </summary>
        private aaRetrievalStyle m_LastSelectedRetrievalStyle;
        private CheckBox chkAlarmAndEventsEnable;
        private string m_UserDefinedQuery = string.Empty;
        private CheckBox ChkAutoPrecision;
        #endregion

        #region Private Methods

        /// <summary>
        /// Apply the settings.  Save the settings off to the
        /// Windows regitry for later retrieval.
        /// </summary>
        private void Apply()
        {
            // The user-defined query is copied before the limit check, so it reaches TrendOptions
            // even when the check below keeps the dialog open.
            if ((aaRetrievalStyle)cboRetrievalStyle.SelectedValue == aaRetrievalStyle.UserDefined)
            {
                aaRetrievalStyles.AlertIfMultipleUDQPresent();
                this.TrendOptions.UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
            }
            
            // Check to see whether the values entered on this  page are within the numeric limits.
            // If not then set the focus on the control having the erroneous value and set the DialogResult to DialogResult.None.
            if (aaUtilities.CheckNumericLimits(this))
            {
                // we don't want the dialog to close if the verification fails ...
                this.DialogResult = DialogResult.None;
                // Returning here leaves every other option as it was and skips Save; DialogResult
                // None keeps the dialog open even though btnOk carries DialogResult.OK.
                return;
            }
            
            // If none of the three buttons is checked, HistorySource keeps its previous value.
            if (rbManualHistory.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.Manual;
            if (rbExtension.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.Extension;
            if (rbBoth.Checked)
                TrendOptions.HistorySource = aaRetrievalSource.Both;

            TrendOptions.EnableDeltaRetrieval = cbDelta.Checked;
            // The decimal values are cast to int; with no decimal places and a maximum of 250000
            // the value fits.
            TrendOptions.MaxMinutesForDeltaAnalog = (int)nudIntervalForAnalogs.Value;
            TrendOptions.MaxMinutesForDeltaDiscrete = (int)nudIntervalForDiscretes.Value;
            // Sample limit lies in 0..1000000, with a designer default of 10.
            TrendOptions.MaxSamplesPerTag = (int)nudMaxSamples.Value;
                
            TrendOptions.SelectedTimeZone = timeZonePicker.TimeZone;

            TrendOptions.UseStandardDefaultPens = cbStandardDefaultColors.Checked;
            // The list items are the aaPenProperties objects the pen handlers edit in place, so
            // their edits reach SetDefaultPens.
            TrendOptions.SetDefaultPens(lbColors.Items);

            // Tag defaults
            TrendOptions.AlwaysOnTop = chkAlwaysOnTop.Checked;
            TrendOptions.AlarmsEventsEnabled = chkAlarmAndEventsEnable.Checked;
            TrendOptions.DisplayAllTagTimeStamps = chkDisplayAllTagTimeStampsInAllDataLogs.Checked;

            // If neither button is checked, ActualNumericValues is stored.
            if (rbDisplayAssociatedMessages.Checked)
                TrendOptions.DiscreteLogDisplay = aaDiscreteLogEnum.AssociatedMessages;
            else
                TrendOptions.DiscreteLogDisplay = aaDiscreteLogEnum.ActualNumericValues;

            // set the auto precision
            if (ChkAutoPrecision.Checked == true)
            {
                cboDecimalPlaces.Enabled = false;
            }
            else
            {
                cboDecimalPlaces.Enabled = true;
                // DecimalPlaces is written only when auto precision is off; otherwise the saved
                // value is kept.
                TrendOptions.DecimalPlaces = (int)cboDecimalPlaces.SelectedItem;
            }

            // set the AutoPrecision in trend open
            TrendOptions.AutoPrecision = ChkAutoPrecision.Checked;

            TrendOptions.TrendValueFormat = (aaTrendValueFormat)cboFormat.SelectedValue;
            TrendOptions.OpenDocumentsOnStartup = chkOpenDocsOnStartup.Checked;
            TrendOptions.AskConfirmationToImportAppStyleInDoc = this.chkConfirmOnAppStyleImport.Checked;
            // The display string depends on the language picked just below; SetControls finds it
            // again with FindString.
            TrendOptions.StyleSelection = cboRetrievalStyle.SelectedItem.ToString(); // save display name in the registry
            if (TrendOptions.UsesFallbackLanguage)
            {
                TrendOptions.StyleLanguage = TrendOptions.FallbackLanguage;
            }
            else if (!TrendOptions.UsesNeutralStyleLanguage)
            {
                TrendOptions.StyleLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;
            }
            else
            {
                TrendOptions.StyleLanguage =
                    System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
            TrendOptions.RetrievalMode = this.aaRetrievalTabControlApp.RetrievalMode;
            TrendOptions.RowLimit = this.aaRetrievalTabControlApp.RowLimit;

            TrendOptions.UseAutoCycles = this.aaRetrievalTabControlApp.UseAutoCycles;
            TrendOptions.UseResolution = this.aaRetrievalTabControlApp.UseResolution;
            TrendOptions.CycleCount = this.aaRetrievalTabControlApp.CycleCount;
            TrendOptions.Resolution = this.aaRetrievalTabControlApp.Resolution;

            TrendOptions.InterpolationType = this.aaRetrievalTabControlApp.InterpolationType;
            TrendOptions.TimeDeadband = this.aaRetrievalTabControlApp.TimeDeadband;
            TrendOptions.ValueDeadband = this.aaRetrievalTabControlApp.ValueDeadband;
            TrendOptions.HistoryVersion = this.aaRetrievalTabControlApp.HistoryVersion;
            TrendOptions.TimeStampRule = this.aaRetrievalTabControlApp.TimeStampRule;
            TrendOptions.QualityRule = this.aaRetrievalTabControlApp.QualityRule;
            TrendOptions.StateCalculation = this.aaRetrievalTabControlApp.StateCalculation;
            TrendOptions.State = this.aaRetrievalTabControlApp.State;
            TrendOptions.AnalogFilter = this.aaRetrievalTabControlApp.AnalogFilter;

            // PhantomCycle is handled separately because it's not part of the retrieval tab
            TrendOptions.PhantomFilter = this.aaRetrievalTabControlApp.PhantomCycleSelected;

            // Predictive Opacity is handled separately because it's not part of the retrieval tab
            TrendOptions.PredictiveOpacity = this.aaRetrievalTabControlApp.PredictiveOpacity;

            // Save comes last, so every field above is written before saving.
            TrendOptions.Save();
        }

      
        /// <summary>
        /// Set the controls on the page.
        /// </summary>
        private void SetControls()
        {            
            // Each radio is set from the same value, so at most one ends checked.
            rbManualHistory.Checked = (TrendOptions.HistorySource == aaRetrievalSource.Manual);
            rbExtension.Checked = TrendOptions.HistorySource == aaRetrievalSource.Extension;
            rbBoth.Checked = (TrendOptions.HistorySource == aaRetrievalSource.Both);
            
            cbDelta.Checked = TrendOptions.EnableDeltaRetrieval;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so
            // the stored limits must lie in 0..250000 for analogs, 0..10000 for discretes and
            // 0..1000000 for samples.
            nudIntervalForAnalogs.Value = TrendOptions.MaxMinutesForDeltaAnalog;
            nudIntervalForDiscretes.Value = TrendOptions.MaxMinutesForDeltaDiscrete;
            nudMaxSamples.Value = TrendOptions.MaxSamplesPerTag;
            // Setting Checked to the value it already has raises no CheckedChanged, so the enabled
            // state is set here directly.
            EnableDisableDeltas();

            timeZonePicker.Servers = TrendOptions.Servers;
            timeZonePicker.TimeZone = TrendOptions.SelectedTimeZone;

            cbStandardDefaultColors.Checked = TrendOptions.UseStandardDefaultPens;
            lbColors.Items.AddRange(TrendOptions.DefaultPens);
            // Raises SelectedIndexChanged, which loads the first pen into penPicker; DefaultPens
            // must hold at least one pen, or index 0 is out of range.
            lbColors.SelectedIndex = 0;
            // Called directly for the same reason as EnableDisableDeltas above.
            EnableDisableColorSelection();

            chkAlwaysOnTop.Checked = TrendOptions.AlwaysOnTop;
            chkAlarmAndEventsEnable.Checked = TrendOptions.AlarmsEventsEnabled;
            chkDisplayAllTagTimeStampsInAllDataLogs.Checked = TrendOptions.DisplayAllTagTimeStamps;
            rbDisplayAssociatedMessages.Checked = (TrendOptions.DiscreteLogDisplay == aaDiscreteLogEnum.AssociatedMessages);
            rbDisplayActualNumericValues.Checked = (TrendOptions.DiscreteLogDisplay == aaDiscreteLogEnum.ActualNumericValues);

            // Matched by equality against the int entries from GetTrendItemDecimalPlaces.
            cboDecimalPlaces.SelectedItem = TrendOptions.DecimalPlaces;
            cboFormat.SelectedValue = TrendOptions.TrendValueFormat;
            chkOpenDocsOnStartup.Checked = TrendOptions.OpenDocumentsOnStartup;
            this.chkConfirmOnAppStyleImport.Checked = TrendOptions.AskConfirmationToImportAppStyleInDoc;

            // We are saving off string in the registry, because mutliple cultures will save off the same string but not the same enum.
            // Now we're retrieving the disply string and find the index for it, this will work for multiple cultures as they will have
            // the same display string if they are the same type (i.e. same style, etc.).
            this.ChkAutoPrecision.Checked = TrendOptions.AutoPrecision;

            // FindString matches case-insensitively on the start of each item and returns the
            // first hit, so a saved name that begins another style's name selects the earlier
            // item.
            int index = cboRetrievalStyle.FindString(TrendOptions.StyleSelection);
            if (index > -1)
            {
                cboRetrievalStyle.SelectedIndex = index;
            }
            else
            {
                // When the saved name is not found, the localized custom style is tried; if that
                // fails too, the selection stays where data binding left it.
                index = cboRetrievalStyle.FindString(s_localizer.GetString("aaTrend_CustomRetrievalStyle"));
                if (index > -1)
                {
                    cboRetrievalStyle.SelectedIndex = index;
                }
            }

            // Records the style restored from settings, so the EnableRetrievalTabControl calls
            // below see no change and skip EnableControls.
            m_LastSelectedRetrievalStyle = (aaRetrievalStyle)this.cboRetrievalStyle.SelectedValue;
            this.aaRetrievalTabControlApp.UserCanToggleStateUsage = false;
            
            this.aaRetrievalTabControlApp.RetrievalMode = TrendOptions.RetrievalMode;
            // Runs once after RetrievalMode and again at the end of this method; the last call
            // also turns the phantom flags off after PhantomCycleSelected is restored.
            EnableRetrievalTabControl();
            
            this.aaRetrievalTabControlApp.RowLimit = TrendOptions.RowLimit;

            this.aaRetrievalTabControlApp.UseAutoCycles = TrendOptions.UseAutoCycles;
            this.aaRetrievalTabControlApp.UseResolution = TrendOptions.UseResolution;
            this.aaRetrievalTabControlApp.CycleCount = TrendOptions.CycleCount;
            this.aaRetrievalTabControlApp.Resolution = TrendOptions.Resolution;

            this.aaRetrievalTabControlApp.InterpolationType = TrendOptions.InterpolationType;
            this.aaRetrievalTabControlApp.TimeDeadband = TrendOptions.TimeDeadband;
            this.aaRetrievalTabControlApp.ValueDeadband = TrendOptions.ValueDeadband;
            this.aaRetrievalTabControlApp.HistoryVersion = TrendOptions.HistoryVersion;
            this.aaRetrievalTabControlApp.TimeStampRule = TrendOptions.TimeStampRule;
            this.aaRetrievalTabControlApp.QualityRule = TrendOptions.QualityRule;
            this.aaRetrievalTabControlApp.StateCalculation = TrendOptions.StateCalculation;
            this.aaRetrievalTabControlApp.State = TrendOptions.State;
            this.aaRetrievalTabControlApp.AnalogFilter = TrendOptions.AnalogFilter;
            this.aaRetrievalTabControlApp.PredictiveOpacity = TrendOptions.PredictiveOpacity;

            // Phantom cycle flag is handled separately because it's not part of the retrieval tab
            this.aaRetrievalTabControlApp.PhantomCycleSelected = TrendOptions.PhantomFilter;

            EnableRetrievalTabControl();
        }

        private void EnableDisableDeltas()
        {
            nudIntervalForAnalogs.Enabled = cbDelta.Checked;
            nudIntervalForDiscretes.Enabled = cbDelta.Checked;
        }

        /// <summary>
        ///  Decides whether to allow modification of the retrieval tab control
        ///  for a selected retrieval tab style
        /// </summary>
        private void EnableRetrievalTabControl()
        {
            // Unboxes SelectedValue, so ValueMember must already be "Object" whenever this runs.
            aaRetrievalStyle selectedStyle = (aaRetrievalStyle)cboRetrievalStyle.SelectedValue;

            switch (selectedStyle)
            {
                case aaRetrievalStyle.AppSetting:
                    this.aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    this.aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    this.aaRetrievalTabControlApp.Visible = false;
                    this.aaRetrievalTabControlApp.LoadTransformationData(false, false);                    
                    break;
                case aaRetrievalStyle.Custom:
                    this.aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    this.aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    this.aaRetrievalTabControlApp.Visible = true;
                    // The branch depends on the display text containing the literal "Custom
                    // style", compared case-sensitively.
                    if (cboRetrievalStyle.SelectedItem.ToString().Contains("Custom style"))
                    {
                        this.aaRetrievalTabControlApp.LoadTransformationDataforCustomStyle(true, true);
                    }
                    else
                    {
                        this.aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    }
                    break;
                case aaRetrievalStyle.XMLDefined:
                    this.aaRetrievalTabControlApp.SpecialStyleConfigMode = true;
                    this.aaRetrievalTabControlApp.UserDefinedConfigMode = false;
                    this.aaRetrievalTabControlApp.Visible = true;
                    // The branch depends on the display text containing the literal "BestFit",
                    // compared case-sensitively.
                    if (cboRetrievalStyle.SelectedItem.ToString().Contains("BestFit"))
                    {
                        this.aaRetrievalTabControlApp.LoadTransformationData(true, true);
                    }
                    else
                    {
                        this.aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    }
                    break;
                case aaRetrievalStyle.UserDefined:
                    // Choosing the user-defined style copies the query into TrendOptions at once,
                    // before OK is pressed.
                    TrendOptions.UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
                    //get rid of special transformation settings
                    this.aaRetrievalTabControlApp.SpecialStyleConfigMode = false;
                    this.aaRetrievalTabControlApp.Visible = true;
                    this.aaRetrievalTabControlApp.UserDefinedConfigMode = true;
                    this.aaRetrievalTabControlApp.LoadTransformationData(false, false);
                    break;
                // Any other style hides the retrieval control and leaves its modes as they were.
                default:
                    this.aaRetrievalTabControlApp.Visible = false;
                    break;
            }
           //Need to update the state usage and analog filter usage only if the user just chose a different retrieval style
            if (selectedStyle != m_LastSelectedRetrievalStyle)
            {
                this.aaRetrievalTabControlApp.EnableControls();
            }
            // Updated on every call, so the next call compares against this style.
            m_LastSelectedRetrievalStyle = selectedStyle;
            
            // Default for Phantom Cycle
            this.aaRetrievalTabControlApp.EnablePhantomCycle = false;
            //Since Phantom Cycle is turned off, we don't need to display the PhantomCycle option in the UI
            this.aaRetrievalTabControlApp.ShowPhantomFilter = false;

        }

        /// <summary>
        /// Builds a list row for a time zone; a null zone gives the name plus one "unavailable"
        /// column instead of the zone name, start and end.
        /// </summary>
        private ListViewItem CreateTimeZoneEntity(string name, aaTimeZone zone, int year)
        {
            ListViewItem item = new ListViewItem(name);
            item.Tag = zone;

            if (zone != null)
            {
                item.SubItems.Add(zone.Name);
                // Start and end are taken for the given year.
                item.SubItems.Add(zone.StartForYear(year));
                item.SubItems.Add(zone.EndForYear(year));
            }
            else
            {
                item.SubItems.Add(s_localizer.GetString("aaTrendOptionsForm_TimeZoneUnavailable"));
            }
            return item;
        }
        #endregion

        #region Colors Tab Methods

        /// <summary>
        /// get the selected pen from the listbox
        /// </summary>
        private aaPenProperties SelectedPen
        {
            get
            {
                return (aaPenProperties)(lbColors.SelectedItem);
            }
        }

        /// <summary>
        ///  Helper for determining whether the currently selected retreival style is Custom
        /// </summary>
        /// <returns></returns>
        private bool CustomIsSelected()
        {
            // Ordinal, case-insensitive comparison with the localized custom style name.
            if (String.Compare(cboRetrievalStyle.SelectedItem.ToString(), s_localizer.GetString("aaTrend_CustomRetrievalStyle"), StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// toggles the enabled status for the color selection area based
        /// upon the Use Standard Default Colors checkbox
        /// </summary>
        private void EnableDisableColorSelection()
        {
            // Individual pens can be edited only while standard default pens are off.
            lbColors.Enabled = !cbStandardDefaultColors.Checked;
            penPicker.Enabled = !cbStandardDefaultColors.Checked;
        }

        /// <summary>
        /// if it is checked use standard default pens, otherwise allow editing of individual colors
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStandardDefaultColors_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableDisableColorSelection();
            OptionsChanged(sender, e);
        }

        /// <summary>
        /// paint routine for color listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void lbColors_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // if nothing just draw the background and focus rectangle
            e.DrawBackground();


            // Index is -1 when the list is empty; then only the background and the focus rectangle
            // are drawn.
            if (e.Index >= 0)
            {
                // get the for the item
                aaPenProperties penProperties = (aaPenProperties)(lbColors.Items[e.Index]);

                // get the bounding rectangle
                Rectangle boundingRectangle = e.Bounds;

                // Font.Size is cast to int before the multiply; an 8.25 pt font gives 8 * 3 = 24
                // pixels for the number column.
                int numberWith = (int)this.Font.Size * s_maxColorString.Length;

                // calculate the size/shape of the text rectangle to use the max possible string size for the color index plus a pad
                Rectangle textRectangle = new Rectangle(
                    boundingRectangle.Left,
                    boundingRectangle.Top,
                    numberWith,
                    boundingRectangle.Height);

                using (StringFormat stringFormat = new StringFormat())
                {
                    // setup of the format of the text and color index string to draw
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                    // get a brush for the item color and draw the item color index string
                    using (Brush colorIndexBrush = new SolidBrush(penProperties.Color))
                    {
                        // Numbers are 1-based, so the item at index 0 shows "1", drawn in that
                        // pen's own colour.
                        e.Graphics.DrawString((Convert.ToString(e.Index + 1)), e.Font, colorIndexBrush, textRectangle, stringFormat);
                    }  
                }

                // setup the pen
                using (Pen analogPen = new Pen(penProperties.Color, penProperties.Width))
                {
                    // The sample line starts after the number column and runs at mid-height; for
                    // Top 16 and Bottom 32 it is drawn at y = 24.
                    analogPen.DashStyle = penProperties.DashStyle;
                    // draw horizontal line to represent the resulting pen in the item list
                    e.Graphics.DrawLine(analogPen,
                        boundingRectangle.Left + numberWith,
                        (boundingRectangle.Top + boundingRectangle.Bottom) / 2,
                        boundingRectangle.Right,
                        (boundingRectangle.Top + boundingRectangle.Bottom) / 2);
                }  
            }        
            // draw the focus rectangle    
            e.DrawFocusRectangle();
        }
        #endregion

        #region Private Ctrl Event Handlers

        /// <summary>
        /// Update the UI based on the checkbox.
        /// </summary>
        private void cbDelta_CheckChanged(object sender, EventArgs e)
        {
            EnableDisableDeltas();
            OptionsChanged(sender, e);
        }

        /// <summary>
        /// updates the pen preview control with the new selected pen
        /// </summary>        
        private void lbColors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Assumes a pen is selected; SetControls selects index 0 before the user can change
            // anything.
            aaPenProperties penProperties = SelectedPen;
            // update the current settings for the pen
            penPicker.PenColor = penProperties.Color;
            penPicker.PenWidth = penProperties.Width;
            penPicker.PenStyle = penProperties.DashStyle;
        }

        /// <summary>
        /// updates the selected pen color in the listbox with the new color and updates the listbox, indicates a color change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void penPicker_PenColorChanged(object sender, System.EventArgs args)
        {
            // set the selected pen color
            SelectedPen.Color = penPicker.PenColor;

            // indicate the change
            OptionsChanged(sender, args);
        }

        /// <summary>
        /// updates the selected pen style in the listbox with the new style and updates the listbox, indicates a color change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void penPicker_PenStyleChanged(object sender, System.EventArgs args)
        {
            // set the selected pen color
            SelectedPen.DashStyle = penPicker.PenStyle;

            // indicate the change
            OptionsChanged(sender, args);
        }

        /// <summary>
        /// updates the selected pen width in the listbox with the new width and updates the listbox, indicates a color change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void penPicker_PenWidthChanged(object sender, System.EventArgs args)
        {
            // set the selected pen color
            SelectedPen.Width = penPicker.PenWidth;

            // indicate the change
            OptionsChanged(sender, args);
        }

        /// <summary>
        /// Update the page when it loads.
        /// </summary>
        private void aaTrendOptionsForm_Load(object sender, System.EventArgs e)
        {
            int X, Y;
            // Only when GetFormStartPosition returns 1 is the form placed at X, Y; Load runs
            // before the form is shown, so the position applies on first display.
            if (WindowsFunction.GetFormStartPosition(out X, out Y) == 1) // 1 means disabled by user            
            {
                StartPosition = FormStartPosition.Manual;
                this.Location = new Point(X, Y);
            }

            // Runs in Load, after the constructor has bound both combo boxes.
            SetControls();
        }

        /// <summary>
        /// Save that data when the user presses the OK button.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Apply may set DialogResult to None, which keeps the dialog open.
            Apply();          
        }

        /// <summary>
        /// Set the flag that indicates the data has changed.
        /// </summary>
        private void OptionsChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Apply the changes to the registry.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            Apply();
        }

        /// <summary>
        /// Called when the retrieval style in the combo dropdown 
        /// box is changed.
        /// </summary>
        private void cboRetrievalStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            EnableRetrievalTabControl();
        }

        /// <summary>
        ///  Turn off the PhantomCycle when a new datetime range is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void aaRetrievalTabControlApp_SelectionChanged(object sender, EventArgs args)
        {
            //Phantom cycle does not apply to Tail Mode                   
            // Default for Phantom Cycle
            this.aaRetrievalTabControlApp.EnablePhantomCycle = false;
            //Since Phantom Cycle is turned off, we don't need to display the PhantomCycle option in the UI           
            this.aaRetrievalTabControlApp.ShowPhantomFilter = false;
        }
        #endregion

        /// <summary>
        /// Same enable rule as in the constructor and Apply; the decimal places list is usable only
        /// without auto precision.
        /// </summary>
        private void ChkAutoPrecision_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkAutoPrecision.Checked == true)
            {
                cboDecimalPlaces.Enabled = false;
            }
            else
            {
                cboDecimalPlaces.Enabled = true;
            }
        }       
    }

    #endregion

}

#pragma warning restore 1591
