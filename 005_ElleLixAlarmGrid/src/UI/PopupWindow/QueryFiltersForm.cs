/*
 * Dialog where the user picks a saved query and a saved filter for an alarm grid, then validates,
 * saves and applies the choice on OK. Setting GridControl wires the grid into the embedded
 * control, loads its data and snapshots the grid's priority range. The OK handler saves the
 * control's edits, picks the active filter (the default filter or the selected query), and records
 * the query and filter names on the grid. In distributed-alarm runtime mode it also validates and
 * applies them through QueryFilterConverter. A close with an OK result makes the grid requery, so
 * GridControl must be set before the dialog is used.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.Grid;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    /// <summary>
    /// Class to show Favorites Configuration Form
    /// </summary>
    public partial class QueryFiltersForm : BaseForm
    {
        /// <summary>
        /// The current query
        /// </summary>
        private Filter m_currentQuery;
        /// <summary>
        /// The m_grid control
        /// </summary>
        AlarmClient m_gridControl = null;
        /// <summary>
        /// Priority range captured from the grid in LoadControl and passed to
        /// ApplyFavouriteQueryFilter; 1 and 999 are only defaults until GridControl is set.
        /// </summary>
        int lastfromPriority = 1;
        int lasttoPriority = 999;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryFiltersForm"/> class.
        /// </summary>
        public QueryFiltersForm()
        {
            // Only the designer controls are built here; GridControl has to be assigned afterwards
            // to load any data.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the grid control.
        /// </summary>
        /// <value>
        /// The grid control.
        /// </value>
        public AlarmClient GridControl
        {
            get
            {
                return m_gridControl;
            }

            // The field is stored before LoadControl runs because LoadControl reads GridControl
            // back, including its FromPriority and ToPriority, so the value must be a non-null
            // grid.
            set
            {
                m_gridControl = value;
                this.queryFiltersControl1.GridControl = value;
                this.LoadControl();
            }
        }

        /// <summary>
        /// Loads the control.
        /// </summary>
        private void LoadControl()
        {
            this.queryFiltersControl1.GridControl = this.GridControl;
            this.queryFiltersControl1.LoadData();
            lastfromPriority = GridControl.FromPriority;
            lasttoPriority = GridControl.ToPriority;
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Filter querySelected = queryFiltersControl1.GetSelectedQuery();

                // Third argument true marks a query converter; the filter converter further down
                // is built with false.
                QueryFilterConverter queryConverterValidation = new QueryFilterConverter(this.GridControl.ColumnsManager.GetColumnList(), this.GridControl, true);
                // A selected query with empty criteria is refused in distributed-alarm mode, and
                // the return leaves the dialog open with nothing saved.
                if (querySelected != null && querySelected.FilterCriteria == string.Empty && this.GridControl.IsDistributeAlarm())
                {
                    GridControl.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                    return;

                }
                // Only client modes ordered before Alarms_History are checked here; after the
                // error is shown the handler carries on to save.
                if (querySelected != null && GridControl.ClientMode < ClientMode.Alarms_History && !queryConverterValidation.ValidateFilter(querySelected))
                {
                    GridControl.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                }

                //Save updates from the control
                this.queryFiltersControl1.SaveData();

                //Save to the property
                if (!GridControl.DesignTimeMode)
                {
                    // Persistence goes through the grid only at runtime; in design-time mode just
                    // the control's own SaveData runs.
                    GridControl.QueryFilters.Save(GridControl);
                }
            }
            catch (Exception exc)
            {
                // Any failure while reading, validating or saving shows its message and returns
                // before DialogResult is set, so the dialog stays open.
                GridControl.RuntimeBehaviorManager.DisplayErrorMessage(exc.Message);
                return;
            }
            // OK is set first and later branches may switch it back to None to keep the dialog
            // open; the final check only closes the form while it is still OK.
            this.DialogResult = DialogResult.OK;
            bool setDefaultChecked = queryFiltersControl1.GetDefaultCheckState(); 
            m_currentQuery = this.queryFiltersControl1.GetSelectedQuery();
            Filter currentFilter = this.queryFiltersControl1.GetSelectedFilter();

            Filter activeFilter = null;

            bool queryDefaultApplied = false;

            // When neither a query nor a filter is selected, the user confirms; No keeps the
            // dialog open and unselects the default filter, Yes lets the default filter be used.
            if (m_currentQuery == null && currentFilter==null)
            {
                DialogResult dlgQueryDefaultConfirmation = MessageBox.Show(this.resources.GetString("NoQuerySelected"), StringUtil.GetLocalizationString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dlgQueryDefaultConfirmation == DialogResult.No)
                {
                    DialogResult = DialogResult.None;
                    GridControl.QueryFilters.DefaultFilter.IsSelected = false;
                    return;
                }
                else
                {
                    queryDefaultApplied = true;
                }
            }

            // The default filter wins only if its box is checked and either the grid is in
            // distributed-alarm mode or the user just confirmed; the non-short-circuit | still
            // calls IsDistributeAlarm when queryDefaultApplied is true. A query selected alongside
            // it is then unselected.
            if ((setDefaultChecked) && (GridControl.IsDistributeAlarm() | queryDefaultApplied))
            {
                activeFilter = GridControl.QueryFilters.DefaultFilter;
                 GridControl.m_FavoritesName = GridControl.QueryFilters.DefaultFilter.FilterName;
                if (m_currentQuery != null)
                { 
                    m_currentQuery.IsSelected = false;
                }
            }
            else
            {
                activeFilter = m_currentQuery;
            }

            if (activeFilter != null)
            {
                // Queries are validated and applied only in distributed-alarm runtime mode; other
                // modes just record names at the else branch.
                if (GridControl.IsDistributeAlarm() && !GridControl.DesignTimeMode)
                {
                    QueryFilterConverter queryConverter = new QueryFilterConverter(this.GridControl.ColumnsManager.GetColumnList(), this.GridControl, true);

                    // On a failed validation the active filter is unselected, and the favorites
                    // name falls back to the last running filter when one is recorded.
                    if(!queryConverter.ValidateFilter(activeFilter))
                    {
                        GridControl.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                        activeFilter.IsSelected = false;
                        if (!string.IsNullOrEmpty(GridControl.m_LastRunningFilterName))
                        {
                            GridControl.m_FavoritesName = GridControl.m_LastRunningFilterName;
                        }
                    }
                    else
                    {
                        // Choosing the default filter asks once more; No keeps the dialog open and
                        // restores the favorites name to the selected query, if there is one.
                        if (setDefaultChecked)
                        {
                            DialogResult dlgQueryNone = MessageBox.Show(this.resources.GetString("NoQuerySelected"),
                                                                        StringUtil.GetLocalizationString("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (dlgQueryNone == DialogResult.No)
                            {
                                DialogResult = DialogResult.None;
                                GridControl.QueryFilters.DefaultFilter.IsSelected = false;
                                if (m_currentQuery != null)
                                {
                                    GridControl.m_FavoritesName = m_currentQuery.FilterName;
                                }
                                return;
                            }
                        }

                        // A successful apply records the filter as both last running and favorite,
                        // clears the freeze flag, and reruns the query with the priority range
                        // saved when the grid was set.
                        GridControl.m_LastRunningFilterName = activeFilter.FilterName;
                        GridControl.m_FavoritesName = activeFilter.FilterName;
                        GridControl.QueryFilters.RunFilterName = activeFilter.DisplayName;
                        GridControl.UIContext.AddParameter(ContextKey.IsFreeze.ToString(), false);
                        GridControl.ApplyFavouriteQueryFilter(queryConverter, lastfromPriority, lasttoPriority);
                    }
                }
                else
                {
                    GridControl.m_FavoritesName = activeFilter.FilterName;
                    GridControl.QueryFilters.RunFilterName = activeFilter.DisplayName;
                }
            }
            else
            {
                // With no active filter, distributed mode asks only when the default box is
                // checked: Yes clears the favorites name, No keeps the dialog open. Unchecked
                // leaves the name as it was; other modes always clear it.
                if (GridControl.IsDistributeAlarm())
                {
                    if (setDefaultChecked)
                    {
                        DialogResult dlgNoQueryDefaultConfirmation = MessageBox.Show(this.resources.GetString("NoQuerySelected"),
                                                                                    StringUtil.GetLocalizationString("Warning"),
                                                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dlgNoQueryDefaultConfirmation == DialogResult.Yes)
                        {
                            GridControl.m_FavoritesName = string.Empty;
                        }
                        else
                        {
                            DialogResult = DialogResult.None;
                        }
                    }

                }
                else
                {
                    GridControl.m_FavoritesName = string.Empty;
                }
            }

            // The filter part still runs after a No at the earlier prompt that does not return,
            // because that branch only resets DialogResult. It uses a converter built with false
            // and its own error message.
            if (currentFilter != null)
            {
                if (GridControl.IsDistributeAlarm() && !GridControl.DesignTimeMode)
                {
                    QueryFilterConverter alarmQueryConverter = new QueryFilterConverter(this.GridControl.ColumnsManager.GetColumnList(), this.GridControl, false);
                    if (!alarmQueryConverter.ValidateFilter(currentFilter))
                    {
                        GridControl.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ConvertFilter_Default"));
                        currentFilter.IsSelected = false;
                    }
                    else
                    {
                        GridControl.m_FavoritesFilterName = currentFilter.FilterName;
                        GridControl.UIContext.AddParameter(ContextKey.IsFreeze.ToString(), false);
                    }
                }
                else
                {
                    GridControl.m_FavoritesFilterName = currentFilter.FilterName;
                }
            }
            else
            {
                GridControl.m_FavoritesFilterName = string.Empty;
            }

            // Close is called only when no branch reset the result to None; FormClosed then
            // triggers the requery.
            if (this.DialogResult == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // A Cancel result means the FormClosed handler skips the requery.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Handles the FormClosed event of the QueryFiltersForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
        private void QueryFiltersForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The grid requeries with an empty argument only after an OK close; any other result
            // leaves the grid's data as it was.
            if (this.DialogResult == DialogResult.OK)
                GridControl.StartRequery("");

        }
    }
}
