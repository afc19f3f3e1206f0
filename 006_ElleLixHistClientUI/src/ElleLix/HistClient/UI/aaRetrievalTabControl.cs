/*
 * Edits the retrieval settings in a two-column table of captions and editors built in the
 * constructor, and exposes each editor's value as a property. Every list, number box, check box,
 * radio button and text box reports to value_Changed. That handler runs EnableControls again for
 * the cycle and resolution toggles, and raises SelectionChanged only while FireApplyEvent is set.
 * The resolution box also reports focus changes through ResolutionControlEvent. Callers set the
 * mode flags and the server, call PopulateControls to fill the rule lists, and then call
 * SetDefaults or set the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The retrieval settings editor placed on the options form (application level) and on the
    /// pen configuration form (item level): retrieval mode, cycles or resolution, row limit,
    /// interpolation, deadbands, version, time-stamp, quality and state rules, filters.
    /// Changes raise SelectionChanged while FireApplyEvent is set.
    /// </summary>
    public class aaRetrievalTabControl : UserControl
    {
        public delegate void SelectionChangedDelegate(object sender, EventArgs args);
        /// <summary>
        /// Raised with true when the resolution box gains focus and with false when it loses it.
        /// </summary>
        public delegate void ResolutionPickerEventDelegate(object sender, ResolutionControlEventArgs args);

        public event SelectionChangedDelegate SelectionChanged;
        public event ResolutionPickerEventDelegate ResolutionControlEvent;

        /// <summary>Modes every style offers.</summary>
        private static readonly aaRetrievalMode[] s_transformations = {
            aaRetrievalMode.Cyclic, aaRetrievalMode.Interpolated, aaRetrievalMode.Average, aaRetrievalMode.Minimum,
            aaRetrievalMode.Maximum, aaRetrievalMode.Integral, aaRetrievalMode.Slope, aaRetrievalMode.Counter,
            aaRetrievalMode.ValueState, aaRetrievalMode.RoundTrip };

        /// <summary>The full-fidelity modes a custom style adds.</summary>
        private static readonly aaRetrievalMode[] s_customOnly = { aaRetrievalMode.Delta, aaRetrievalMode.Full, aaRetrievalMode.BestFit };

        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

        /// <summary>
        /// Column 0 holds captions and column 1 holds editors; AddRow keeps both columns filled in
        /// every row.
        /// </summary>
        private readonly TableLayoutPanel m_table = new TableLayoutPanel();
        private readonly ComboBox m_mode = NewList();
        private readonly RadioButton m_useCycles = new RadioButton();
        private readonly RadioButton m_useResolution = new RadioButton();
        private readonly CheckBox m_autoCycles = new CheckBox();
        /// <summary>
        /// At least one cycle; the resolution, row limit and deadband boxes start at 0, the value
        /// deadband stops at 100.
        /// </summary>
        private readonly NumericUpDown m_cycleCount = NewNumber(1, int.MaxValue);
        private readonly NumericUpDown m_resolution = NewNumber(0, int.MaxValue);
        private readonly NumericUpDown m_rowLimit = NewNumber(0, int.MaxValue);
        private readonly ComboBox m_interpolation = NewList();
        private readonly NumericUpDown m_timeDeadband = NewNumber(0, int.MaxValue);
        private readonly NumericUpDown m_valueDeadband = NewNumber(0, 100);
        private readonly ComboBox m_version = NewList();
        private readonly ComboBox m_timeStamp = NewList();
        private readonly ComboBox m_quality = NewList();
        private readonly ComboBox m_stateCalculation = NewList();
        private readonly TextBox m_state = new TextBox();
        private readonly TextBox m_analogFilter = new TextBox();
        private readonly CheckBox m_phantomCycle = new CheckBox();
        private readonly NumericUpDown m_predictiveOpacity = NewNumber(0, 100);

        /// <summary>
        /// Used only to learn the server version; while it is null, EnableControls treats the
        /// server as version 9 or later.
        /// </summary>
        private IServerBase m_server;
        /// <summary>
        /// The mode selected when no other mode is asked for or kept, and returned by RetrievalMode
        /// when the list has no selection.
        /// </summary>
        private aaRetrievalMode m_appRetrievalMode = aaRetrievalMode.Cyclic;
        private bool m_fireApplyEvent;
        /// <summary>
        /// Set for a style that fixes its settings; EnableControls then disables every editor.
        /// </summary>
        private bool m_specialStyleConfigMode;
        private bool m_userDefinedConfigMode;
        private bool m_trendItemLevelSelected;
        private bool m_userCanToggleAutoCycles = true;
        private bool m_userCanToggleStateUsage = true;
        private bool m_useState = true;
        private bool m_useStringHistory;
        private bool m_enablePhantomCycle = true;
        private bool m_enableAnalogFilter = true;
        /// <summary>
        /// When set together with m_fireApplyEvent, each typed change in the resolution box raises
        /// SelectionChanged before its value is committed.
        /// </summary>
        private bool m_fireResolutionEventOnTextChange;

        public aaRetrievalTabControl()
        {
            m_valueDeadband.DecimalPlaces = 2;
            m_useCycles.Text = s_localizer.GetString("aaRetrievalTabControl_CycleCount");
            m_useResolution.Text = s_localizer.GetString("aaRetrievalTabControl_Resolution");
            m_autoCycles.Text = s_localizer.GetString("aaRetrievalTabControl_AutoCycles");
            m_phantomCycle.Text = s_localizer.GetString("aaRetrievalTabControl_PhantomCycle");
            m_table.Dock = DockStyle.Fill;
            m_table.ColumnCount = 2;
            m_table.AutoScroll = true;
            AddRow("aaRetrievalTabControl_Mode", m_mode);
            AddRow(m_useCycles, m_cycleCount);
            AddRow(m_useResolution, m_resolution);
            // A null caption gives an empty label, so the check box lines up under the editors.
            AddRow((Control)null, m_autoCycles);
            AddRow("aaRetrievalTabControl_RowLimit", m_rowLimit);
            AddRow("aaRetrievalTabControl_Interpolation", m_interpolation);
            AddRow("aaRetrievalTabControl_TimeDeadband", m_timeDeadband);
            AddRow("aaRetrievalTabControl_ValueDeadband", m_valueDeadband);
            AddRow("aaRetrievalTabControl_Version", m_version);
            AddRow("aaRetrievalTabControl_TimeStampRule", m_timeStamp);
            AddRow("aaRetrievalTabControl_QualityRule", m_quality);
            AddRow("aaRetrievalTabControl_StateCalculation", m_stateCalculation);
            AddRow("aaRetrievalTabControl_State", m_state);
            AddRow("aaRetrievalTabControl_AnalogFilter", m_analogFilter);
            AddRow((Control)null, m_phantomCycle);
            AddRow("aaRetrievalTabControl_PredictiveOpacity", m_predictiveOpacity);
            Controls.Add(m_table);

            // Hooks each editor to value_Changed through the event that fits its type; caption
            // labels match none of these types and are skipped.
            foreach (Control c in m_table.Controls)
            {
                if (c is ComboBox) ((ComboBox)c).SelectedIndexChanged += new EventHandler(value_Changed);
                else if (c is NumericUpDown) ((NumericUpDown)c).ValueChanged += new EventHandler(value_Changed);
                else if (c is CheckBox) ((CheckBox)c).CheckedChanged += new EventHandler(value_Changed);
                else if (c is RadioButton) ((RadioButton)c).CheckedChanged += new EventHandler(value_Changed);
                else if (c is TextBox) c.TextChanged += new EventHandler(value_Changed);
            }
            // The resolution box is wired to value_Changed above, and also to focus and text
            // events for the resolution picker.
            m_resolution.Enter += new EventHandler(resolution_Enter);
            m_resolution.Leave += new EventHandler(resolution_Leave);
            m_resolution.TextChanged += new EventHandler(resolution_TextChanged);
            // Fills the mode list with the standard transformations and selects
            // m_appRetrievalMode, which is Cyclic at this point.
            LoadTransformationData(false, false);
        }

        public IServerBase Server { set { m_server = value; } }
        public ExpectedUI UIForAddIn { private get; set; }
        public aaRetrievalMode AppRetrievalMode { set { m_appRetrievalMode = value; } }

        public bool FireApplyEvent { set { m_fireApplyEvent = value; } }
        public bool FireResolutionEventOnTextChange { set { m_fireResolutionEventOnTextChange = value; } }
        public bool SpecialStyleConfigMode { set { m_specialStyleConfigMode = value; } }
        public bool UserDefinedConfigMode { set { m_userDefinedConfigMode = value; } }
        public bool TrendItemLevelSelected { set { m_trendItemLevelSelected = value; } }
        public bool UserCanToggleAutoCycles { set { m_userCanToggleAutoCycles = value; EnableControls(); } }
        public bool UserCanToggleStateUsage { set { m_userCanToggleStateUsage = value; EnableControls(); } }
        public bool UseState { set { m_useState = value; EnableControls(); } }
        public bool UseStringHistory { set { m_useStringHistory = value; EnableControls(); } }
        public bool EnablePhantomCycle { set { m_enablePhantomCycle = value; EnableControls(); } }
        public bool EnableAnalogFilter { set { m_enableAnalogFilter = value; EnableControls(); } }
        public bool ShowPhantomFilter { set { m_phantomCycle.Visible = value; } }
        /// <summary>
        /// Hides or shows the filter box together with its caption, found in column 0 of the same
        /// row.
        /// </summary>
        public bool ShowAnalogFilter { set { m_analogFilter.Visible = value; m_table.GetControlFromPosition(0, m_table.GetRow(m_analogFilter)).Visible = value; } }

        public aaRetrievalMode RetrievalMode
        {
            // An empty selection falls back to the application mode instead of unboxing null.
            get { return m_mode.SelectedItem == null ? m_appRetrievalMode : (aaRetrievalMode)m_mode.SelectedItem; }
            set
            {
                // A mode not offered by the current list is added so it can be selected; LoadModes
                // can drop it again later.
                if (!m_mode.Items.Contains(value)) m_mode.Items.Add(value);
                m_mode.SelectedItem = value;
            }
        }

        public bool UseAutoCycles { get { return m_autoCycles.Checked; } set { m_autoCycles.Checked = value; } }
        /// <summary>
        /// Sets both radio buttons, so exactly one of cycles or resolution stays checked.
        /// </summary>
        public bool UseResolution { get { return m_useResolution.Checked; } set { m_useResolution.Checked = value; m_useCycles.Checked = !value; } }
        /// <summary>
        /// The number setters clamp through SetNumber: CycleCount = 0 stores 1, and ValueDeadband =
        /// 150 stores 100.
        /// </summary>
        public int CycleCount { get { return (int)m_cycleCount.Value; } set { SetNumber(m_cycleCount, value); } }
        public int Resolution { get { return (int)m_resolution.Value; } set { SetNumber(m_resolution, value); } }
        public int RowLimit { get { return (int)m_rowLimit.Value; } set { SetNumber(m_rowLimit, value); } }
        public int TimeDeadband { get { return (int)m_timeDeadband.Value; } set { SetNumber(m_timeDeadband, value); } }
        /// <summary>
        /// The cast to decimal throws OverflowException for NaN, infinity or values outside
        /// decimal's range.
        /// </summary>
        public double ValueDeadband { get { return (double)m_valueDeadband.Value; } set { SetNumber(m_valueDeadband, (decimal)value); } }
        public int PredictiveOpacity { get { return (int)m_predictiveOpacity.Value; } set { SetNumber(m_predictiveOpacity, value); } }
        /// <summary>
        /// These getters unbox SelectedItem, so the lists must be filled by PopulateControls before
        /// they are read; an empty selection throws.
        /// </summary>
        public aaInterpolationType InterpolationType { get { return (aaInterpolationType)m_interpolation.SelectedItem; } set { m_interpolation.SelectedItem = value; } }
        public aaRetrievalVersion HistoryVersion { get { return (aaRetrievalVersion)m_version.SelectedItem; } set { m_version.SelectedItem = value; } }
        public aaTimeStampRules TimeStampRule { get { return (aaTimeStampRules)m_timeStamp.SelectedItem; } set { m_timeStamp.SelectedItem = value; } }
        public aaQualityRules QualityRule { get { return (aaQualityRules)m_quality.SelectedItem; } set { m_quality.SelectedItem = value; } }
        public aaStateCalculation StateCalculation { get { return (aaStateCalculation)m_stateCalculation.SelectedItem; } set { m_stateCalculation.SelectedItem = value; } }
        public string State { get { return m_state.Text; } set { m_state.Text = value; } }
        public string AnalogFilter { get { return m_analogFilter.Text; } set { m_analogFilter.Text = value; } }
        public bool PhantomCycleSelected { get { return m_phantomCycle.Checked; } set { m_phantomCycle.Checked = value; } }

        /// <summary>Fills the rule lists; the item level also offers "use the application setting" entries the enums hold.</summary>
        public void PopulateControls(bool itemLevel)
        {
            m_trendItemLevelSelected = itemLevel;
            // Fill keeps each list's earlier selection when it is still listed, so calling this
            // again does not reset the user's choices.
            Fill(m_interpolation, typeof(aaInterpolationType));
            Fill(m_version, typeof(aaRetrievalVersion));
            Fill(m_timeStamp, typeof(aaTimeStampRules));
            Fill(m_quality, typeof(aaQualityRules));
            Fill(m_stateCalculation, typeof(aaStateCalculation));
            // Enabling depends on the flags and server set beforehand, so those should be set
            // before this call.
            EnableControls();
        }

        /// <summary>Puts every setting to its default: the application's mode, auto cycles, no limits or deadbands, first rule of each list.</summary>
        public void SetDefaults()
        {
            // Each assignment below can run value_Changed, so SelectionChanged may be raised many
            // times here if FireApplyEvent is set.
            RetrievalMode = m_appRetrievalMode;
            UseResolution = false;
            UseAutoCycles = true;
            CycleCount = 100;
            Resolution = 0;
            RowLimit = 0;
            TimeDeadband = 0;
            ValueDeadband = 0;
            PredictiveOpacity = 70;
            State = string.Empty;
            AnalogFilter = string.Empty;
            PhantomCycleSelected = false;
            foreach (ComboBox list in new ComboBox[] { m_interpolation, m_version, m_timeStamp, m_quality, m_stateCalculation })
            {
                // Lists that PopulateControls has not filled yet are left without a selection.
                if (list.Items.Count > 0) list.SelectedIndex = 0;
            }
            // Enabling is refreshed at the end, so the cycle count box ends disabled because auto
            // cycles is on.
            EnableControls();
        }

        /// <summary>Lists the standard transformations, keeping the selected mode when asked and it is still offered.</summary>
        public void LoadTransformationData(bool keepSelection, bool keepModeNotListed)
        {
            LoadModes(s_transformations, keepSelection, keepModeNotListed);
        }

        /// <summary>Lists the standard transformations plus the full-fidelity modes a custom style allows.</summary>
        public void LoadTransformationDataforCustomStyle(bool keepSelection, bool keepModeNotListed)
        {
            // 10 standard modes followed by the 3 custom ones: 13 entries, with the custom modes
            // at the end.
            aaRetrievalMode[] modes = new aaRetrievalMode[s_transformations.Length + s_customOnly.Length];
            s_transformations.CopyTo(modes, 0);
            s_customOnly.CopyTo(modes, s_transformations.Length);
            LoadModes(modes, keepSelection, keepModeNotListed);
        }

        /// <summary>
        /// Enables what the current style lets the user change: an XML-defined style fixes the
        /// mode, a user-defined query fixes mode and row limit; state, string history, filters and
        /// cycle toggling follow their flags; newer rules need a version 9 server.
        /// </summary>
        public void EnableControls()
        {
            bool editable = !m_specialStyleConfigMode;
            // True also when no server is set, so the version-dependent rules stay editable
            // without one.
            bool newServer = m_server == null || m_server.IsVersion9OrHigher;
            m_mode.Enabled = editable && !m_userDefinedConfigMode;
            m_rowLimit.Enabled = editable && !m_userDefinedConfigMode;
            m_autoCycles.Enabled = editable && m_userCanToggleAutoCycles;
            m_useCycles.Enabled = m_useResolution.Enabled = editable;
            // The cycle count is typed in only when cycles are chosen and auto cycles is off;
            // otherwise it is disabled even in an editable style.
            m_cycleCount.Enabled = editable && m_useCycles.Checked && !m_autoCycles.Checked;
            m_resolution.Enabled = editable && m_useResolution.Checked;
            m_interpolation.Enabled = editable;
            m_timeDeadband.Enabled = m_valueDeadband.Enabled = editable;
            m_version.Enabled = m_timeStamp.Enabled = m_quality.Enabled = editable && newServer;
            // State rules need a newer server, state use switched on, and permission to change it;
            // if any one is missing, both are disabled.
            m_stateCalculation.Enabled = m_state.Enabled = editable && newServer && m_useState && m_userCanToggleStateUsage;
            // String history disables the analog filter even when m_enableAnalogFilter is set.
            m_analogFilter.Enabled = editable && m_enableAnalogFilter && !m_useStringHistory;
            m_phantomCycle.Enabled = editable && m_enablePhantomCycle;
        }

        private void LoadModes(aaRetrievalMode[] modes, bool keepSelection, bool keepModeNotListed)
        {
            // The selection is read before Clear, because clearing the items also clears the
            // selection.
            object selected = m_mode.SelectedItem;
            m_mode.BeginUpdate();
            m_mode.Items.Clear();
            foreach (aaRetrievalMode mode in modes)
            {
                m_mode.Items.Add(mode);
            }
            // Keeps a previously selected mode that the new list lacks by adding it at the end,
            // for example Delta when going from a custom style back to the standard list.
            if (keepModeNotListed && selected != null && !m_mode.Items.Contains(selected))
            {
                m_mode.Items.Add(selected);
            }
            m_mode.EndUpdate();
            // Keeps the earlier mode when asked and still listed, otherwise selects the
            // application mode; if that mode is not listed, the selection stays empty.
            m_mode.SelectedItem = keepSelection && selected != null && m_mode.Items.Contains(selected) ? selected : (object)m_appRetrievalMode;
            // An empty selection falls back to the first entry, Cyclic in both shown lists.
            if (m_mode.SelectedIndex < 0) m_mode.SelectedIndex = 0;
        }

        private void value_Changed(object sender, EventArgs e)
        {
            // These three toggles change which editors are enabled, so the enabling is
            // recalculated first.
            if (sender == m_useCycles || sender == m_useResolution || sender == m_autoCycles)
            {
                EnableControls();
            }
            // Clicking one radio button also unchecks the other, so that click can raise
            // SelectionChanged twice.
            if (m_fireApplyEvent && SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void resolution_Enter(object sender, EventArgs e)
        {
            if (ResolutionControlEvent != null) ResolutionControlEvent(this, new ResolutionControlEventArgs(true));
        }

        private void resolution_Leave(object sender, EventArgs e)
        {
            if (ResolutionControlEvent != null) ResolutionControlEvent(this, new ResolutionControlEventArgs(false));
        }

        private void resolution_TextChanged(object sender, EventArgs e)
        {
            // Needs both flags; the same edit may raise SelectionChanged again once the box's
            // value changes.
            if (m_fireResolutionEventOnTextChange && m_fireApplyEvent && SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        private static void Fill(ComboBox list, Type enumType)
        {
            // Boxed enum values compare by value, so the earlier choice is found again in the new
            // items.
            object selected = list.SelectedItem;
            list.Items.Clear();
            foreach (object value in Enum.GetValues(enumType))
            {
                list.Items.Add(value);
            }
            list.SelectedItem = selected;
            // An earlier choice that is no longer listed, or none at all, gives the first value of
            // the enum.
            if (list.SelectedIndex < 0 && list.Items.Count > 0) list.SelectedIndex = 0;
        }

        private static void SetNumber(NumericUpDown box, decimal value)
        {
            // Clamps into the box's range instead of letting Value throw on out-of-range input.
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private static ComboBox NewList()
        {
            // DropDownList allows only listed values, so the casts in the getters always receive
            // an enum value or null.
            return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        }

        private static NumericUpDown NewNumber(decimal minimum, decimal maximum)
        {
            return new NumericUpDown { Minimum = minimum, Maximum = maximum, Width = 100 };
        }

        private void AddRow(string captionKey, Control editor)
        {
            // A null key gives a null caption, which the overload below replaces with an empty
            // label.
            AddRow(captionKey == null ? null : new Label { Text = s_localizer.GetString(captionKey), AutoSize = true, Anchor = AnchorStyles.Left }, editor);
        }

        private void AddRow(Control caption, Control editor)
        {
            // RowCount++ returns the old count, so the first row is 0 and each call adds exactly
            // one row.
            int row = m_table.RowCount++;
            // An empty label stands in for a missing caption, so column 0 always has a control;
            // ShowAnalogFilter relies on this.
            m_table.Controls.Add(caption ?? new Label { AutoSize = true }, 0, row);
            m_table.Controls.Add(editor, 1, row);
        }
    }
}
