/*
 * Lets a user choose up to four sort keys for a grid of alarm columns, each a column combo paired
 * with a direction combo, and keeps two holder objects, SortColumn and SortOrder, in step with
 * those combos. Setting ColumnList runs BindColumns, which fills the first combo from a
 * de-duplicated name map and the lower three from visible columns behind a None entry, then
 * restores the previous selections. Setting SortColumn or SortOrder pushes saved values into the
 * combos; column names are matched against the bound items, so the column list needs to be in
 * place before a saved SortColumn is applied. Every combo change runs a handler that writes back
 * into the holders, clears lower keys when one is set to None, re-marks duplicate keys through
 * ValidateSortOrder and raises DoSortChangedEvent, while SaveSortOrder copies all eight combos in
 * one pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.Diagnostics;
using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Configuration;
using ElleLix.AlarmGrid.Common.Constants;
using SortOrder = ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder;
using Constants = ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
    /// <summary>
    /// This is the sorting control class.
    /// It contains a series of combined boxes for 
    /// selecting the columns to sort in the grid.
    /// </summary>
    internal class SortingControl : UserControl
    {
        #region Delegate

        /// <summary>
        /// This is the delegate of selecting the sorting setting.
        /// </summary>
        public delegate void DoSortChanged();

        #endregion Delegate

        #region class variables

        /// <summary>
        /// Sort directions for the four keys. The order-combo handlers write into this object, and
        /// the SortOrder setter replaces it with the object returned by value.Clone() once the
        /// combos are set.
        /// </summary>
        private SortOrder m_SortOrder;
        /// <summary>
        /// Column names of the four sort keys, where an empty string means None; filled by the
        /// column handlers, the SortColumn setter and SaveSortOrder.
        /// </summary>
        private SortColumn m_SortColumn;
        /// <summary>
        /// Columns supplied by the caller. BindColumns reads it and may set IsVisible on its
        /// InAlarm and AckState entries, so that change lands on the caller's own Column objects.
        /// </summary>
        private List<Column> m_ColumnList;

        /// <summary>
        /// Raw integer last given to ControlType, stored whether or not it matched a
        /// SortingControlType value.
        /// </summary>
        private int m_ControlType;

        /// <summary>
        /// Property names on Column that data binding resolves by name at run time: the combos show
        /// DisplayName and report ColumnName as SelectedValue, so renaming those Column properties
        /// breaks the binding without a compile error.
        /// </summary>
        private const string DISPLAY_ITEM_NAME = "DisplayName";
        private const string VALUE_ITEM_NAME = "ColumnName";

        #endregion class variables

        #region properties

        /// <summary>
        /// This is the sort order.
        /// </summary>
        public SortOrder SortOrder
        {
            get
            {
                return m_SortOrder;
            }
            set
            {
                // A null value is ignored, so the held object is never replaced by null. Each flag
                // maps false to index 0 and true to index 1 of its order combo, the same mapping
                // SaveSortOrder and the order handlers read back.
                if (value == null)
                {
                    // Do nothing.
                }
                else
                {
                    // First sort.
                    if (!value.First)
                    {
                        // Changing SelectedIndex runs the matching order handler, which writes
                        // into the current m_SortOrder and raises DoSortChangedEvent, so listeners
                        // hear once for each key whose index actually changes.
                        this.cmbFirstOrder.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbFirstOrder.SelectedIndex = 1;
                    }

                    // Second sort.
                    if (!value.Second)
                    {
                        this.cmbSecondOrder.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbSecondOrder.SelectedIndex = 1;
                    }

                    // Third sort.
                    if (!value.Third)
                    {
                        this.cmbThirdOrder.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbThirdOrder.SelectedIndex = 1;
                    }

                    // Fourth sort.
                    if (!value.Fourth)
                    {
                        this.cmbFourthOrder.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbFourthOrder.SelectedIndex = 1;
                    }
                    // Assigned after the combos are set, so the handler writes above land on the
                    // previous object and the clone becomes what the getter returns from now on.
                    this.m_SortOrder = value.Clone() as SortOrder;
                }
            }
        }

        /// <summary>
        /// This is the sort column.
        /// </summary>
        public SortColumn SortColumn
        {
            get
            {
                return this.m_SortColumn;
            }
            set
            {
                // Null is ignored. A null key leaves its combo as it was, while an empty string
                // selects the None entry in combos two to four, whose ColumnName is empty.
                if (value == null)
                {
                    // Do nothing.
                }
                else
                {
                    // First sort.
                    if (value.First != null)
                    {
                        // Each change of index runs the combo's handler, which writes into the
                        // current m_SortColumn, may cascade None to lower keys and raises
                        // DoSortChangedEvent.
                        this.cmbFirstColumn.SelectedValue = value.First;
                    }

                    // Second sort.
                    if (value.Second != null)
                    {
                        this.cmbSecondColumn.SelectedValue = value.Second;
                    }

                    // Third sort.
                    if (value.Third != null)
                    {
                        this.cmbThirdColumn.SelectedValue = value.Third;
                    }

                    // Fourth sort.
                    if (value.Fourth != null)
                    {
                        this.cmbFourthColumn.SelectedValue = value.Fourth;
                    }

                    // The clone replaces the object the handlers just wrote into.
                    this.m_SortColumn = value.Clone() as SortColumn;

                    // With the run-time flag set, the stored names are re-read from the combos,
                    // because a handler may have pushed a key that duplicated the first back to
                    // None; the held object then reflects what is shown rather than what was
                    // passed in.
                    if (m_isRunTimeModeChanged)
                    {
                        this.m_SortColumn.First = this.cmbFirstColumn.SelectedValue.ToString();
                        m_SortColumn.Second = this.cmbSecondColumn.SelectedValue.ToString();
                        m_SortColumn.Third = this.cmbThirdColumn.SelectedValue.ToString();
                        m_SortColumn.Fourth = this.cmbFourthColumn.SelectedValue.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// This is the column list.
        /// </summary>
        public List<Column> ColumnList
        {
            get
            {
                return this.m_ColumnList;
            }
            set
            {
                // Rebinding happens on every assignment, keeping prior selections where their
                // names are still bound.
                this.m_ColumnList = value;
                BindColumns();
            }
        }

        /// <summary>
        /// put the control in design time or run time
        /// </summary>
        public int ControlType
        {
            get
            {
                return this.m_ControlType;
            }
            set
            {
                // ToString("d") renders the enum as its decimal integer, so this compares the
                // given int with the numeric value of DesignTime, and below with RunTime.
                if (value == int.Parse(Constants.SortingControlType.DesignTime.ToString("d")))
                {
                    ResizeInDesignTime();
                }
                else if (value == int.Parse(Constants.SortingControlType.RunTime.ToString("d")))
                {
                    ResizeInRunTime();
                }
                this.m_ControlType = value;
            }
        }

        /// <summary>
        /// Indicate whether the sorting control is in historical mode
        /// </summary>
        public bool IsHistoricalMode
        {
            get
            {
                return m_isHistoricalMode;
            }
            set
            {
                m_isHistoricalMode = value;

            }
        }
        /// <summary>
        /// Read by BindColumns: in historical mode InAlarm and AckState are removed from the first
        /// combo's list even when State is present.
        /// </summary>
        private bool m_isHistoricalMode = false;

        #endregion properties

        #region Events

        /// <summary>
        /// Occurs when the sorting has been changed.
        /// </summary>
        public event DoSortChanged DoSortChangedEvent;

        #endregion Events

        #region Design time variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// When set, the lower column handlers push a key equal to the first (ignoring case) back
        /// to None, and the SortColumn setter re-reads its names from the combos.
        /// </summary>
        internal bool m_isRunTimeModeChanged = false;
        /// <summary>
        /// One-shot flag: the next BindColumns that gets past its empty-list check runs
        /// VerifySelelctedSortColumns and then clears it.
        /// </summary>
        internal bool m_isDesignTimeModeChanged = false;

        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.ComboBox cmbThirdOrder;
        protected System.Windows.Forms.ComboBox cmbSecondOrder;
        protected System.Windows.Forms.ComboBox cmbFirstOrder;
        protected System.Windows.Forms.ComboBox cmbFirstColumn;
        protected System.Windows.Forms.ComboBox cmbThirdColumn;
        protected System.Windows.Forms.Label lblFirstColumn;
        protected System.Windows.Forms.ComboBox cmbSecondColumn;
        protected System.Windows.Forms.Label lblSecondColumn;
        protected System.Windows.Forms.Label lblThirdColumn;
        private System.Windows.Forms.Label lblNone;
        protected System.Windows.Forms.ComboBox cmbFourthColumn;
        protected System.Windows.Forms.Label lblFourthColumn;
        protected System.Windows.Forms.ComboBox cmbFourthOrder;

        #endregion Design time variables

        /// <summary>
        /// Constructor.
        /// </summary>
        public SortingControl()
        {
            // The third and fourth rows start disabled; the second and third column handlers
            // enable them once the key above holds a real column.
            InitializeComponent();
            // Set default values.
            this.cmbThirdColumn.Enabled = false;
            this.cmbThirdOrder.Enabled = false;
            this.cmbFourthColumn.Enabled = false;
            this.cmbFourthOrder.Enabled = false;
            // The holders exist before any setter runs, and because the setters ignore null, the
            // handlers and SaveSortOrder can write to them without null checks.
            this.m_SortColumn = new SortColumn(null);
            this.m_SortOrder = new SortOrder(null);
        }

        #region class methods

        /// <summary>
        /// Binds the Columns to Sort Combo Boxes.
        /// </summary>
        private void BindColumns()
        {
            // A null or empty list leaves the combos bound to whatever they held before.
            if (this.ColumnList == null || this.ColumnList.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // Set default.
                string alarmIDName = Constants.GridColumnName.AlarmID.ToString();

                // Get the columns.
                // Column name is unique.
                Dictionary<string, Column> clmDic = new Dictionary<string, Column>();
                // A column enters the map when it is InAlarm or AckState (ignoring case, whatever
                // its visibility), or when it is visible and is not the AlarmID column.
                foreach (var clm in this.ColumnList)
                {
                    if (!(string.Compare(clm.ColumnName, "InAlarm", true) != 0
                        && string.Compare(clm.ColumnName, "AckState", true) != 0)
                        || (clm.IsVisible && string.Compare(clm.ColumnName, alarmIDName, true) != 0))
                    {
                        try
                        {
                            // Keys are upper-cased, so names differing only in case collide;
                            // Dictionary.Add throws on the duplicate, the catch logs it and the
                            // first column keeps the slot. E.g. "Priority" then "PRIORITY" yields
                            // one entry, the first.
                            clmDic.Add(clm.ColumnName.ToUpper(), clm);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogWarning(string.Format("Duplicate columns {0}. {1}",
                                    clm.ColumnName, ex.Message));
                        }
                    }
                }

                // When State is present outside historical mode, InAlarm and AckState stay and are
                // marked visible on the shared Column objects; because the loop further down
                // filters ColumnList by IsVisible, this also puts them in the second to fourth
                // lists.
                if (clmDic != null
                        && clmDic.Count > 0)
                {
                    // replace "InAlarm" and "AckState" column with "State" column
                    if (clmDic.ContainsKey("State".ToUpper()) && !IsHistoricalMode)
                    {
                        // show the "inAlarm" and "ackState" column first
                        if (clmDic.ContainsKey("InAlarm".ToUpper())) clmDic["InAlarm".ToUpper()].IsVisible = true;
                        if (clmDic.ContainsKey("AckState".ToUpper())) clmDic["AckState".ToUpper()].IsVisible = true;
                    }
                    else
                    {
                        // Removal touches only the first combo's map; the lower lists are built
                        // straight from ColumnList and still carry these columns if they were
                        // already visible.
                        clmDic.Remove("InAlarm".ToUpper());
                        clmDic.Remove("AckState".ToUpper());
                    }
                }

                // Get the previous value.
                string previouseValue = string.Empty;
                // Selections are captured before the data sources are swapped, since rebinding
                // loses the current SelectedValue. An empty string stands for no selection and is
                // also the None entry's value.
                if (this.cmbFirstColumn.SelectedValue != null)
                {
                    previouseValue = this.cmbFirstColumn.SelectedValue.ToString();
                }

                string previouseValueTwo = string.Empty;
                if (this.cmbSecondColumn.SelectedValue != null)
                {
                    previouseValueTwo = this.cmbSecondColumn.SelectedValue.ToString();
                }

                string previouseValueThree = string.Empty;
                if (this.cmbThirdColumn.SelectedValue != null)
                {
                    previouseValueThree = this.cmbThirdColumn.SelectedValue.ToString();
                }

                string previouseValueFour = string.Empty;
                if (this.cmbFourthColumn.SelectedValue != null)
                {
                    previouseValueFour = this.cmbFourthColumn.SelectedValue.ToString();
                }

                // Reset the source.
                this.cmbFirstColumn.DataSource = null;
                // DataSource is cleared first because a data-bound combo does not allow its Items
                // collection to be modified.
                this.cmbFirstColumn.Items.Clear();

                this.cmbFirstColumn.DisplayMember = DISPLAY_ITEM_NAME;
                this.cmbFirstColumn.ValueMember = VALUE_ITEM_NAME;
                // Assigning DataSource can run cmbFirstColumn_SelectedIndexChanged, which writes
                // the newly selected item into SortColumn.First before the previous value is
                // restored below.
                this.cmbFirstColumn.DataSource = new List<Column>(clmDic.Values); ;

                // Select None column.
                List<Column> clmList2 = new List<Column>();
                // Each lower combo gets its own list instance: combos bound to the same list share
                // one CurrencyManager through the BindingContext and would move their selections
                // together.
                List<Column> clmList3 = new List<Column>();
                List<Column> clmList4 = new List<Column>();
                // One None entry, shown with lblNone's text and carrying an empty ColumnName, sits
                // at index 0 of each lower list; that is why index 0 and an empty SelectedValue
                // both mean no key in the handlers and in ValidateSortOrder.
                Column nullClm = new Column();
                nullClm.DisplayName = this.lblNone.Text;
                nullClm.ColumnName = string.Empty;
                clmList2.Add(nullClm);
                clmList3.Add(nullClm);
                clmList4.Add(nullClm);

                // Bind to the sort control.
                foreach (Column clm in this.ColumnList)
                {
                    // The lower lists take visible columns except AlarmID, in ColumnList order,
                    // and skip the name map, so a duplicate name can appear here more than once.
                    if (clm.IsVisible
                        && string.Compare(clm.ColumnName, alarmIDName, true) != 0)
                    {
                        clmList2.Add(clm);
                        clmList3.Add(clm);
                        clmList4.Add(clm);
                    }
                }

                this.cmbSecondColumn.DisplayMember = DISPLAY_ITEM_NAME;
                this.cmbSecondColumn.ValueMember = VALUE_ITEM_NAME;
                this.cmbSecondColumn.DataSource = clmList2; ;

                this.cmbThirdColumn.DisplayMember = DISPLAY_ITEM_NAME;
                this.cmbThirdColumn.ValueMember = VALUE_ITEM_NAME;
                this.cmbThirdColumn.DataSource = clmList3; ;

                this.cmbFourthColumn.DisplayMember = DISPLAY_ITEM_NAME;
                this.cmbFourthColumn.ValueMember = VALUE_ITEM_NAME;
                this.cmbFourthColumn.DataSource = clmList4; ;

                // Set the previous value.
                if (!string.IsNullOrEmpty(previouseValueTwo))
                {
                    // Set the previous value.
                    try
                    {
                        // Keys are restored from the second downwards, each lower key only when
                        // the key above it is real, keeping the rule that a key needs the one
                        // above. If the restore leaves SelectedValue null, the finally falls back
                        // to None with the direction at index 0 and disabled.
                        this.cmbSecondColumn.SelectedValue = previouseValueTwo;
                    }
                    finally
                    {
                        if (this.cmbSecondColumn.SelectedValue == null)
                        {
                            if (this.cmbSecondColumn.Items.Count > 0)
                            {
                                this.cmbSecondColumn.SelectedIndex = 0;
                                this.cmbSecondOrder.Enabled = false;
                                this.cmbSecondOrder.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    // With no previous second key every lower key goes to None and the third and
                    // fourth rows are disabled.
                    this.cmbSecondColumn.SelectedIndex = 0;
                    this.cmbSecondOrder.SelectedIndex = 0;
                    this.cmbThirdColumn.SelectedIndex = 0;
                    this.cmbThirdOrder.SelectedIndex = 0;
                    this.cmbThirdColumn.Enabled = false;
                    this.cmbThirdOrder.Enabled = false;
                    this.cmbFourthColumn.SelectedIndex = 0;
                    this.cmbFourthOrder.SelectedIndex = 0;
                    this.cmbFourthColumn.Enabled = false;
                    this.cmbFourthOrder.Enabled = false;
                }
                // Set the previous value.
                if (!string.IsNullOrEmpty(previouseValueThree) && (this.cmbSecondColumn.SelectedIndex > 0))
                {
                    try
                    {
                        // Reached only when the second key is real, so a third key is never
                        // restored under a None second key.
                        this.cmbThirdColumn.SelectedValue = previouseValueThree;
                    }
                    finally
                    {
                        if (this.cmbThirdColumn.SelectedValue == null)
                        {
                            this.cmbThirdColumn.SelectedIndex = 0;
                            this.cmbThirdOrder.SelectedIndex = 0;
                            this.cmbThirdOrder.Enabled = false;
                        }
                    }
                }
                else
                {
                    // Taken when there was no previous third key or the second is None.
                    this.cmbThirdColumn.SelectedIndex = 0;
                    this.cmbThirdOrder.SelectedIndex = 0;
                }

                // Same rule one level down: the fourth key is restored only when the third holds a
                // real column.
                if (!string.IsNullOrEmpty(previouseValueFour) && (this.cmbThirdColumn.SelectedIndex > 0))
                {
                    try
                    {
                        this.cmbFourthColumn.SelectedValue = previouseValueFour;
                    }
                    finally
                    {
                        if (this.cmbFourthColumn.SelectedValue == null)
                        {
                            this.cmbFourthColumn.SelectedIndex = 0;
                            this.cmbFourthOrder.SelectedIndex = 0;
                            this.cmbFourthOrder.Enabled = false;
                        }
                    }
                }
                else
                {
                    this.cmbFourthColumn.SelectedIndex = 0;
                    this.cmbFourthOrder.SelectedIndex = 0;
                }

                if (!string.IsNullOrEmpty(previouseValue))
                {
                    // Set the previous value.
                    try
                    {
                        // The first key is restored last so that GetFirstColumnDefault, used when
                        // the old name is no longer bound, sees the restored lower keys and can
                        // avoid choosing one of them.
                        this.cmbFirstColumn.SelectedValue = previouseValue;
                    }
                    finally
                    {
                        if (this.cmbFirstColumn.SelectedValue == null)
                        {
                            if (this.cmbFirstColumn.Items.Count > 0)
                            {
                                // Get the default one.
                                this.cmbFirstColumn.SelectedValue = GetFirstColumnDefault();
                                // The fallback column gets its direction reset to index 0.
                                this.cmbFirstOrder.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    // With no previous first key the combo keeps the item the new binding selected
                    // and only its direction is reset.
                    this.cmbFirstOrder.SelectedIndex = 0;
                }
                if (m_isDesignTimeModeChanged)
                {
                    // Runs after all four keys are restored, so the duplicate check sees their
                    // final selections.
                    VerifySelelctedSortColumns();
                    m_isDesignTimeModeChanged = false;
                }
            }
        }

        /// <summary>
        /// Resets at most one lower key: the first of second, third and fourth, in that order,
        /// whose name equals the first key ignoring case. E.g. first "Time", second "Node", third
        /// "time" resets only the third. Resetting the second runs its handler, which also puts the
        /// third to None.
        /// </summary>
        private void VerifySelelctedSortColumns()
        {
            if (cmbFirstColumn.SelectedValue.ToString().Equals(cmbSecondColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                cmbSecondColumn.SelectedIndex = 0;
            }
            else if (cmbFirstColumn.SelectedValue.ToString().Equals(cmbThirdColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                cmbThirdColumn.SelectedIndex = 0;
            }
            else if (cmbFirstColumn.SelectedValue.ToString().Equals(cmbFourthColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                cmbFourthColumn.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Init the control color.
        /// </summary>
        public void InitControlColor()
        {
            // Clears the error highlight on all four column combos; the handlers call this before
            // ValidateSortOrder so only current duplicates stay marked.
            UIUtil.SetControlColor(this.cmbFirstColumn, false);
            UIUtil.SetControlColor(this.cmbSecondColumn, false);
            UIUtil.SetControlColor(this.cmbThirdColumn, false);
            UIUtil.SetControlColor(this.cmbFourthColumn, false);
        }

        /// <summary>
        /// Validates sort order.
        /// </summary>
        /// <returns>string</returns>
        public string ValidateSortOrder()
        {
            // With no first key there is nothing to compare, so no error is returned and nothing
            // is highlighted.
            if (cmbFirstColumn.SelectedValue == null)
            {
                return string.Empty;
            }

            // Get the selected one.
            string clm1 = cmbFirstColumn.SelectedValue.ToString().ToLower();
            string clm2 = string.Empty;
            // A SelectedValue equal to the empty string is the None entry and counts as no key.
            // Names are lower-cased so duplicates are found regardless of case.
            if (cmbSecondColumn.SelectedValue != null
                && (cmbSecondColumn.SelectedValue).Equals(string.Empty) == false)
            {
                clm2 = cmbSecondColumn.SelectedValue.ToString().ToLower();
            }

            string clm3 = string.Empty;
            if (cmbThirdColumn.SelectedValue != null
                && (cmbThirdColumn.SelectedValue).Equals(string.Empty) == false)
            {
                clm3 = cmbThirdColumn.SelectedValue.ToString().ToLower();
            }

            string clm4 = string.Empty;
            if (cmbFourthColumn.SelectedValue != null
                && (cmbFourthColumn.SelectedValue).Equals(string.Empty) == false)
            {
                clm4 = cmbFourthColumn.SelectedValue.ToString().ToLower();
            }
            bool invalidSortOrder = false;
            // If the selected are the same.             
            if (string.IsNullOrEmpty(clm2) & string.IsNullOrEmpty(clm3) & string.IsNullOrEmpty(clm4))
            {
                invalidSortOrder = false;
            }
            else // If the sort columns are not empty. 
            {
                // The pairs compared depend on where the first gap is: a None second compares only
                // first with third; a None third only first with second; a None fourth the three
                // pairs among the first three keys; all four set, all six pairs. E.g. first
                // "time", second "node", third "time", fourth None: first equals third, so the
                // third combo is marked.
                if (string.IsNullOrEmpty(clm2))
                {
                    if ((clm1 == clm3))
                    {
                        UIUtil.SetControlColor(this.cmbThirdColumn, true);
                        invalidSortOrder = true;
                    }
                }
                else if (string.IsNullOrEmpty(clm3))
                {
                    if ((clm1 == clm2))
                    {
                        UIUtil.SetControlColor(this.cmbSecondColumn, true);
                        invalidSortOrder = true;
                    }
                }
                else if (string.IsNullOrEmpty(clm4))
                {
                    if ((clm1 == clm3))
                    {
                        UIUtil.SetControlColor(this.cmbThirdColumn, true);
                        invalidSortOrder = true;
                    }
                    if ((clm2 == clm3))
                    {
                        UIUtil.SetControlColor(this.cmbThirdColumn, true);
                        invalidSortOrder = true;
                    }
                    if ((clm1 == clm2))
                    {
                        UIUtil.SetControlColor(this.cmbSecondColumn, true);
                        invalidSortOrder = true;
                    }
                }
                else
                {
                    if (clm1 == clm2)
                    {
                        UIUtil.SetControlColor(this.cmbSecondColumn, true);
                        invalidSortOrder = true;
                    }
                    if ((clm1 == clm3) || (clm2 == clm3))
                    {
                        UIUtil.SetControlColor(this.cmbThirdColumn, true);
                        invalidSortOrder = true;
                    }
                    if ((clm1 == clm4) || (clm2 == clm4) || (clm3 == clm4))
                    {
                        UIUtil.SetControlColor(this.cmbFourthColumn, true);
                        invalidSortOrder = true;
                    }
                }
            }

            // Marked combos stay marked until InitControlColor runs. The result is the message
            // StringUtil gives for the Error_SortColumnCannotEqual key, or empty; the handlers in
            // this control discard it and rely on the highlight.
            if (invalidSortOrder)
            {
                return StringUtil.GetErrorMessage("Error_SortColumnCannotEqual");
            }
            return string.Empty;
        }

        /// <summary>
        /// Resize:InDesignTme.
        /// </summary>
        private void ResizeInDesignTime()
        {

        }

        /// <summary>
        /// Resize:InRunTime.
        /// </summary>
        private void ResizeInRunTime()
        {

        }

        /// <summary>
        /// Saves the sort order.
        /// </summary>
        public void SaveSortOrder()
        {
            // Copies all eight combos into the held objects in one pass, whether or not the
            // handlers ran; a missing selection becomes an empty string, the same value the None
            // entry carries.
            if (this.cmbFirstColumn.SelectedValue == null)
            {
                this.SortColumn.First = "";
            }
            else
            {
                this.SortColumn.First = this.cmbFirstColumn.SelectedValue.ToString();
            }

            if (this.cmbSecondColumn.SelectedValue == null)
            {
                this.SortColumn.Second = "";
            }
            else
            {
                this.SortColumn.Second = this.cmbSecondColumn.SelectedValue.ToString();
            }

            if (this.cmbThirdColumn.SelectedValue == null)
            {
                this.SortColumn.Third = "";
            }
            else
            {
                this.SortColumn.Third = this.cmbThirdColumn.SelectedValue.ToString();
            }

            if (this.cmbFourthColumn.SelectedValue == null)
            {
                this.SortColumn.Fourth = "";
            }
            else
            {
                this.SortColumn.Fourth = this.cmbFourthColumn.SelectedValue.ToString();
            }

            // Index 1 of an order combo maps to true; anything else, including -1 for no
            // selection, maps to false.
            this.SortOrder.First = this.cmbFirstOrder.SelectedIndex == 1;
            this.SortOrder.Second = this.cmbSecondOrder.SelectedIndex == 1;
            this.SortOrder.Third = this.cmbThirdOrder.SelectedIndex == 1;
            this.SortOrder.Fourth = this.cmbFourthOrder.SelectedIndex == 1;

        }

        #endregion class methods

        #region Event methods

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbSecondColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A combo with no items is ignored: no holder update, no event and no validation.
            if (this.cmbSecondColumn.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // If no select
                if (this.cmbSecondColumn.SelectedIndex <= 0)
                {
                    // Index 0 is None. A -1 is forced to 0, which raises this handler again on the
                    // None path before this call carries on.
                    if (this.cmbSecondColumn.SelectedIndex < 0)
                    {
                        this.cmbSecondColumn.SelectedIndex = 0;
                    }
                    this.cmbSecondOrder.Enabled = false;
                    // Putting the third key to None runs cmbThirdColumn_SelectedIndexChanged when
                    // it was not already None, and that handler clears the fourth, so one None
                    // here empties every lower key.
                    if (this.cmbThirdColumn.Items.Count > 0)
                    {
                        this.cmbThirdColumn.SelectedIndex = 0;
                    }
                    // dont set order here because it resets the sortorders for some reason
                    this.cmbThirdColumn.Enabled = false;
                    this.cmbThirdOrder.Enabled = false;

                    // Save all values to the flags.
                    this.SortColumn.Second = string.Empty;

                }
                else
                {
                    //if the sort column is changed in run time, and if the selected item is the same as in first sort, then reset it to none
                    if (m_isRunTimeModeChanged && cmbFirstColumn.SelectedValue.ToString().Equals(cmbSecondColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Resetting to None re-enters this handler on the None path, which clears
                        // the lower keys, raises DoSortChangedEvent and revalidates; this call
                        // then raises and revalidates once more.
                        this.cmbSecondColumn.SelectedIndex = 0;
                        this.cmbSecondOrder.Enabled = false;
                    }
                    else
                    {
                        // Show the order.
                        if (this.cmbSecondColumn.Enabled == true)
                        {
                            // A real key on an enabled combo unlocks its direction and the next
                            // key; on a disabled combo the selection is pushed back to None.
                            this.cmbSecondOrder.Enabled = true;
                            this.cmbThirdColumn.Enabled = true;
                        }
                        else
                        {
                            this.cmbSecondColumn.SelectedIndex = 0;
                            this.cmbSecondOrder.Enabled = false;
                            this.cmbThirdColumn.Enabled = false;
                        }

                        // Save all values to the flags.
                        if (this.cmbSecondColumn.SelectedValue != null)
                        {
                            this.SortColumn.Second = this.cmbSecondColumn.SelectedValue.ToString();
                        }
                    }
                }

                // * This event will be triggered when this columns change.
                // This is because the Combo box of [order] depend on
                // the Combo box of [second column]
                // and The Order will be refreshed by this event automatic. 
                if (this.DoSortChangedEvent != null)
                {
                    // Listeners are notified before the colors are reset and duplicates re-marked
                    // below.
                    this.DoSortChangedEvent();
                }

                // The highlight is cleared and recomputed after every column change so it matches
                // the current selections.
                InitControlColor();
                ValidateSortOrder();
            }
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbThirdColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbThirdColumn.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // If no select
                if (this.cmbThirdColumn.SelectedIndex <= 0)
                {
                    // Index 0 is None; -1 is forced to 0, re-entering this handler on the None
                    // path.
                    if (this.cmbThirdColumn.SelectedIndex < 0)
                    {
                        this.cmbThirdColumn.SelectedIndex = 0;
                    }
                    // Hide the order.
                    this.cmbThirdOrder.Enabled = false;
                    if (this.cmbFourthColumn.Items.Count > 0)
                    {
                        // Clearing the fourth key runs cmbFourthColumn_SelectedIndexChanged when
                        // it was not already None, which stores an empty fourth name.
                        this.cmbFourthColumn.SelectedIndex = 0;
                    }
                    // Dont set order here because it resets the sortorders for some reason
                    this.cmbFourthColumn.Enabled = false;
                    this.cmbFourthOrder.Enabled = false;
                    // Save all values to the flags.
                    this.SortColumn.Third = string.Empty;

                }
                else
                {
                    //if the sort column is changed in run time, and if the selected item is the same as in first sort, then reset it to none
                    if (m_isRunTimeModeChanged && cmbFirstColumn.SelectedValue.ToString().Equals(cmbThirdColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Resetting to None re-enters this handler, which clears the fourth key
                        // and raises the event before this call finishes.
                        this.cmbThirdColumn.SelectedIndex = 0;
                        this.cmbThirdOrder.Enabled = false;
                    }
                    else
                    {
                        // Show the order.
                        if (this.cmbThirdColumn.Enabled == true)
                        {
                            // A real third key unlocks its direction and the fourth key; a
                            // disabled combo is pushed back to None instead.
                            this.cmbThirdOrder.Enabled = true;
                            this.cmbFourthColumn.Enabled = true;
                        }
                        else
                        {
                            this.cmbThirdColumn.SelectedIndex = 0;
                            this.cmbThirdOrder.Enabled = false;
                            this.cmbFourthColumn.Enabled = false;
                        }
                        // Save all values to the flags.
                        if (this.cmbThirdColumn.SelectedValue != null)
                        {
                            this.SortColumn.Third = this.cmbThirdColumn.SelectedValue.ToString();
                        }
                    }
                }

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }

                InitControlColor();
                ValidateSortOrder();
            }
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbFourthColumn_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The fourth key is last in the chain, so nothing below it needs clearing.
            if (this.cmbFourthColumn.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // If no select
                if (this.cmbFourthColumn.SelectedIndex <= 0)
                {
                    if (this.cmbFourthColumn.SelectedIndex < 0)
                    {
                        // Forcing -1 to 0 re-enters this handler on the None path.
                        this.cmbFourthColumn.SelectedIndex = 0;
                    }
                    this.cmbFourthOrder.Enabled = false;
                    this.SortColumn.Fourth = string.Empty;
                }
                else
                {
                    //if the sort column is changed in run time, and if the selected item is the same as in first sort, then reset it to none
                    if (m_isRunTimeModeChanged && cmbFirstColumn.SelectedValue.ToString().Equals(cmbFourthColumn.SelectedValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Resetting to None re-enters this handler, which stores an empty fourth
                        // name and raises the event.
                        this.cmbFourthColumn.SelectedIndex = 0;
                        this.cmbFourthOrder.Enabled = false;
                    }
                    else
                    {
                        // Show the order.
                        if (this.cmbFourthColumn.Enabled == true)
                        {
                            // A real fourth key on an enabled combo unlocks its direction; a
                            // disabled combo is pushed back to None.
                            this.cmbFourthOrder.Enabled = true;
                        }
                        else
                        {
                            this.cmbFourthColumn.SelectedIndex = 0;
                            this.cmbFourthOrder.Enabled = false;
                        }
                        // Save all values to the flags.
                        if (this.cmbFourthColumn.SelectedValue != null)
                        {
                            this.SortColumn.Fourth = this.cmbFourthColumn.SelectedValue.ToString();
                        }
                    }     
                }

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }

                InitControlColor();
                ValidateSortOrder();
            }
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbFirstColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbFirstColumn.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // The first combo has no None entry, so -1 is forced to index 0, which is a real
                // column, and that change re-enters this handler.
                if (this.cmbFirstColumn.SelectedIndex < 0)
                {
                    this.cmbFirstColumn.SelectedIndex = 0;
                }
                // only change the second combo box if the first is valid
                if (this.cmbFirstColumn.SelectedIndex >= 0)
                {
                    // Saved before the event fires, so listeners read the new first key from
                    // SortColumn.
                    if (this.cmbFirstColumn.SelectedValue != null)
                    {
                        // Save all values to the flags.
                        this.SortColumn.First = this.cmbFirstColumn.SelectedValue.ToString();
                    }

                    // Rebind the second sort.
                    this.RebindSecondSort();

                    // Init the color.
                    InitControlColor();

                    // Valdiate the sort order.
                    ValidateSortOrder();
                }

                // Raised on every change while items are present, after the holder and highlight
                // are updated.
                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }
            }
        }

        /// <summary>
        /// Rebinds the sorts.
        /// </summary>
        private void RebindSecondSort()
        {
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbFirstOrder_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 1 maps to true and anything else to false; the flag goes into the held
            // SortOrder, which the SortOrder setter swaps out after setting the indexes.
            if (this.cmbFirstOrder.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {

                // Save all values to the flags.
                this.SortOrder.First = this.cmbFirstOrder.SelectedIndex == 1;

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }
            }
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbSecondOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same mapping as the first direction, stored in SortOrder.Second.
            if (this.cmbSecondOrder.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // Save all values to the flags.
                this.SortOrder.Second = this.cmbSecondOrder.SelectedIndex == 1;

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }
            }
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbThirdOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same mapping, stored in SortOrder.Third.
            if (this.cmbThirdOrder.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // Save all values to the flags.
                this.SortOrder.Third = this.cmbThirdOrder.SelectedIndex == 1;

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets the first column default.
        /// </summary>
        /// <returns>string</returns>
        private string GetFirstColumnDefault()
        {
            // Used only when the saved first key is no longer bound. Returns
            // ConstValues.FIRST_SORT_COLUMN_DEFAULT when it is bound and not already a lower key,
            // otherwise the first bound column not used as a lower key, otherwise an empty string.
            if (this.cmbFirstColumn.Items.Count <= 0)
            {
                return string.Empty;
            }
            // The lower selections are compared with string Equals, so this check is
            // case-sensitive, while the presence check against the bound items ignores case.
            if (!ConstValues.FIRST_SORT_COLUMN_DEFAULT.Equals(cmbSecondColumn.SelectedValue)
                && !ConstValues.FIRST_SORT_COLUMN_DEFAULT.Equals(cmbThirdColumn.SelectedValue)
                && !ConstValues.FIRST_SORT_COLUMN_DEFAULT.Equals(cmbFourthColumn.SelectedValue))
            {
                // Check the seleted first sort.
                foreach (Column item in this.cmbFirstColumn.Items)
                {
                    if (item.ColumnName.ToLower().Equals(ConstValues.FIRST_SORT_COLUMN_DEFAULT.ToLower()))
                    {
                        return ConstValues.FIRST_SORT_COLUMN_DEFAULT;
                    }
                }
            }

            // Fallback scan in binding order. E.g. bound A, B, C with second A and third and
            // fourth None returns B, since None's empty name matches no bound column.
            foreach (Column item in this.cmbFirstColumn.Items)
            {
                if (!item.ColumnName.Equals(cmbSecondColumn.SelectedValue)
                    && !item.ColumnName.Equals(cmbThirdColumn.SelectedValue)
                    && !item.ColumnName.Equals(cmbFourthColumn.SelectedValue))
                {
                    return item.ColumnName;
                }
            }

            // Reached when every bound column is already used by a lower key, or the first combo
            // holds no items.
            return string.Empty;
        }

        /// <summary>
        /// Handle:SelectedIndexChanged.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void cmbFourthOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same mapping as the other directions, stored in SortOrder.Fourth.
            if (this.cmbFourthOrder.Items.Count <= 0)
            { // Do nothing.
            }
            else
            {
                // Save all values to the flags.
                this.SortOrder.Fourth = this.cmbFourthOrder.SelectedIndex == 1;

                if (this.DoSortChangedEvent != null)
                {
                    this.DoSortChangedEvent();
                }
            }
        }

        #endregion Event methods

        #region Designer methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">bool</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container when disposing; the child combos and
            // labels are released through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is initialize component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortingControl));
            this.label4 = new System.Windows.Forms.Label();
            this.cmbThirdOrder = new System.Windows.Forms.ComboBox();
            this.cmbSecondOrder = new System.Windows.Forms.ComboBox();
            this.cmbFirstOrder = new System.Windows.Forms.ComboBox();
            this.cmbFirstColumn = new System.Windows.Forms.ComboBox();
            this.cmbThirdColumn = new System.Windows.Forms.ComboBox();
            this.lblFirstColumn = new System.Windows.Forms.Label();
            this.cmbSecondColumn = new System.Windows.Forms.ComboBox();
            this.lblSecondColumn = new System.Windows.Forms.Label();
            this.lblThirdColumn = new System.Windows.Forms.Label();
            this.lblNone = new System.Windows.Forms.Label();
            this.cmbFourthColumn = new System.Windows.Forms.ComboBox();
            this.lblFourthColumn = new System.Windows.Forms.Label();
            this.cmbFourthOrder = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cmbThirdOrder
            // 
            this.cmbThirdOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbThirdOrder.FormattingEnabled = true;
            this.cmbThirdOrder.Items.AddRange(new object[] {
            resources.GetString("cmbThirdOrder.Items"),
            resources.GetString("cmbThirdOrder.Items1")});
            resources.ApplyResources(this.cmbThirdOrder, "cmbThirdOrder");
            this.cmbThirdOrder.Name = "cmbThirdOrder";
            this.cmbThirdOrder.SelectedIndexChanged += new System.EventHandler(this.cmbThirdOrder_SelectedIndexChanged);
            // 
            // cmbSecondOrder
            // 
            this.cmbSecondOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecondOrder.FormattingEnabled = true;
            this.cmbSecondOrder.Items.AddRange(new object[] {
            resources.GetString("cmbSecondOrder.Items"),
            resources.GetString("cmbSecondOrder.Items1")});
            resources.ApplyResources(this.cmbSecondOrder, "cmbSecondOrder");
            this.cmbSecondOrder.Name = "cmbSecondOrder";
            this.cmbSecondOrder.SelectedIndexChanged += new System.EventHandler(this.cmbSecondOrder_SelectedIndexChanged);
            // 
            // cmbFirstOrder
            // 
            this.cmbFirstOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFirstOrder.FormattingEnabled = true;
            this.cmbFirstOrder.Items.AddRange(new object[] {
            resources.GetString("cmbFirstOrder.Items"),
            resources.GetString("cmbFirstOrder.Items1")});
            resources.ApplyResources(this.cmbFirstOrder, "cmbFirstOrder");
            this.cmbFirstOrder.Name = "cmbFirstOrder";
            this.cmbFirstOrder.SelectedIndexChanged += new System.EventHandler(this.cmbFirstOrder_SelectedIndexChanged);
            // 
            // cmbFirstColumn
            // 
            this.cmbFirstColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFirstColumn.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFirstColumn, "cmbFirstColumn");
            this.cmbFirstColumn.Name = "cmbFirstColumn";
            this.cmbFirstColumn.SelectedIndexChanged += new System.EventHandler(this.cmbFirstColumn_SelectedIndexChanged);
            // 
            // cmbThirdColumn
            // 
            this.cmbThirdColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbThirdColumn, "cmbThirdColumn");
            this.cmbThirdColumn.FormattingEnabled = true;
            this.cmbThirdColumn.Name = "cmbThirdColumn";
            this.cmbThirdColumn.SelectedIndexChanged += new System.EventHandler(this.cmbThirdColumn_SelectedIndexChanged);
            // 
            // lblFirstColumn
            // 
            resources.ApplyResources(this.lblFirstColumn, "lblFirstColumn");
            this.lblFirstColumn.Name = "lblFirstColumn";
            // 
            // cmbSecondColumn
            // 
            this.cmbSecondColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecondColumn.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSecondColumn, "cmbSecondColumn");
            this.cmbSecondColumn.Name = "cmbSecondColumn";
            this.cmbSecondColumn.SelectedIndexChanged += new System.EventHandler(this.cmbSecondColumn_SelectedIndexChanged);
            // 
            // lblSecondColumn
            // 
            resources.ApplyResources(this.lblSecondColumn, "lblSecondColumn");
            this.lblSecondColumn.Name = "lblSecondColumn";
            // 
            // lblThirdColumn
            // 
            resources.ApplyResources(this.lblThirdColumn, "lblThirdColumn");
            this.lblThirdColumn.Name = "lblThirdColumn";
            // 
            // lblNone
            // 
            resources.ApplyResources(this.lblNone, "lblNone");
            this.lblNone.Name = "lblNone";
            // 
            // cmbFourthColumn
            // 
            this.cmbFourthColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbFourthColumn, "cmbFourthColumn");
            this.cmbFourthColumn.FormattingEnabled = true;
            this.cmbFourthColumn.Items.AddRange(new object[] {
            resources.GetString("cmbFourthColumn.Items"),
            resources.GetString("cmbFourthColumn.Items1"),
            resources.GetString("cmbFourthColumn.Items2")});
            this.cmbFourthColumn.Name = "cmbFourthColumn";
            this.cmbFourthColumn.SelectedIndexChanged += new System.EventHandler(this.cmbFourthColumn_SelectedIndexChanged);
            // 
            // lblFourthColumn
            // 
            resources.ApplyResources(this.lblFourthColumn, "lblFourthColumn");
            this.lblFourthColumn.Name = "lblFourthColumn";
            // 
            // cmbFourthOrder
            // 
            this.cmbFourthOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFourthOrder.FormattingEnabled = true;
            this.cmbFourthOrder.Items.AddRange(new object[] {
            resources.GetString("cmbFourthOrder.Items"),
            resources.GetString("cmbFourthOrder.Items1")});
            resources.ApplyResources(this.cmbFourthOrder, "cmbFourthOrder");
            this.cmbFourthOrder.Name = "cmbFourthOrder";
            this.cmbFourthOrder.SelectedIndexChanged += new System.EventHandler(this.cmbFourthOrder_SelectedIndexChanged);
            // 
            // SortingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cmbFourthColumn);
            this.Controls.Add(this.cmbFourthOrder);
            this.Controls.Add(this.lblFourthColumn);
            this.Controls.Add(this.lblNone);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbThirdOrder);
            this.Controls.Add(this.cmbSecondOrder);
            this.Controls.Add(this.cmbFirstOrder);
            this.Controls.Add(this.cmbFirstColumn);
            this.Controls.Add(this.cmbThirdColumn);
            this.Controls.Add(this.lblFirstColumn);
            this.Controls.Add(this.cmbSecondColumn);
            this.Controls.Add(this.lblSecondColumn);
            this.Controls.Add(this.lblThirdColumn);
            this.Name = "SortingControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Designer methods
    }
}
