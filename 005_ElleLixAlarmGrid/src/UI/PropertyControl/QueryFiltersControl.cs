/*
 * Edits the alarm grid's queries and filters on a property page that has two grids, one for
 * queries and one for filters, each bound through a BindingSource to a FilterList taken from the
 * grid control's FilterProperty. Setting GridControl calls LoadData, which assigns
 * QueryFiltersProperty and rebinds both grids. Add, edit, delete, import and export then work on
 * those two local lists. SaveData, run by Commit, builds a new FilterProperty from the lists and
 * hands it to the grid control. A temporary default query kept in the grid control's UIContext
 * under TempDefaultFilter carries unsaved default criteria between visits: Clear and import store
 * it, and Cancel and Commit delete it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.UnredoEntity;
using ElleLix.AlarmGrid.Entity.Configuration;
using Filter = ElleLix.AlarmGrid.Entity.Configuration.Filter;
using static ElleLix.AlarmGrid.UI.PropertyControl.ImageButtonCell;
using System.Drawing;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    internal class QueryFiltersControl : UserControl, IBaseControl, ICustomConfigurationControl
    {
        #region "Constants"
        /// <summary>
        /// Worked layout from these values: collapsing queries while filters are open puts panel1
        /// at y 32 with height 53, so dgQueries is 53 - 35 = 18 high. It moves panel4 to y 85 with
        /// height 342 - 85 = 257, so dgFilters is 257 - 35 = 222 high.
        /// </summary>
        private const int XPOSITION = 0;
        private const int headerheight = 32; // The height up to the table
        private const int panelheight = 155; // The height of the panel
        private const int panelheaderheight = 35; // The height of the panel header
        private const int datagridcolumnheaderheight = 18; // The height of the column of data grid including header
        private const int fullheight = 342; // The height of the full property page for queries/filters
        private const int panel4pos = 184; // the Y-coordinate to start the filters table
        private const int dgheightwithmax = 120; // The height of 5 rows of data.
        #endregion
        #region "Local Objects"
        /// <summary>
        /// Local query list shown in dgQueries through queryListBindingSource; add, delete and
        /// import change it before SaveData copies it into a new FilterProperty.
        /// </summary>
        private FilterList m_Queries;
        /// <summary>
        /// Local filter list shown in dgFilters through filterListBindingSource; it is kept apart
        /// from the queries and joined to them only on export and save.
        /// </summary>
        private FilterList m_Filters;
        private FilterProperty m_QueryFiltersProperty;
        /// <summary>
        /// Filter just accepted in the edit dialog. The AddingNew handlers of both binding sources
        /// hand it back as the new row, and it stays set after the add.
        /// </summary>
        private Filter m_newfilter;
        private Image m_CollapseImage;
        private Image m_ExpandImage;
        /// <summary>
        /// Non-empty while the grid control's favorite query has not yet been matched during row
        /// painting at runtime; the first matching row clears it.
        /// </summary>
        private string m_currentquery = string.Empty;
        /// <summary>
        /// Same role as m_currentquery for the filters grid, matched against the grid control's
        /// favorite filter name.
        /// </summary>
        private string m_currentfilter = string.Empty;
        /// <summary>
        /// Used only for the import dialog titles; InitializeComponent uses its own local resource
        /// manager.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(QueryFiltersControl));
        /// <summary>
        /// Tracks the filters panel layout so that each collapse handler can pick sizes that fit
        /// the other panel's state.
        /// </summary>
        private bool m_filterscollapsed = false;
        private bool m_queriescollapsed = false;
        private AlarmClient m_gridControl = null;
        /// <summary>
        /// Set only by Validate from the query list's own validation, and returned by HasErrors.
        /// </summary>
        private bool m_haserror = false;
        #endregion
        #region "Properties"
        /// <summary>
        /// Reading gives back the stored FilterProperty. Setting it reloads both local lists from
        /// it and rebinds the grids.
        /// </summary>
        public FilterProperty QueryFiltersProperty
        {
            get
            {
                return m_QueryFiltersProperty;
            }
            set
            {
                m_QueryFiltersProperty = value;
                // A null value falls back to the grid control's own QueryFilters. With no grid
                // control, the setter only logs, the property stays null and the lists are left as
                // they were.
                if (value == null)
                {
                    WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " QueryFiltersControl.Set_QueryFiltersProperty Set null value");
                    if (GridControl != null)
                    {
                        WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " QueryFiltersControl.Set_QueryFiltersProperty GridControl is not null");
                        m_QueryFiltersProperty = GridControl.QueryFilters;
                        m_Queries = m_QueryFiltersProperty.GetAllQueries();
                        m_Filters = m_QueryFiltersProperty.GetAllFilters();
                        WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " Total Filter count:" + m_Queries.Count.ToString());
                        BindData();
                    }
                    else
                    {
                        WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " QueryFiltersControl.Set_QueryFiltersProperty GridControl is null");
                    }
                }
                else
                {
                    m_Queries = m_QueryFiltersProperty.GetAllQueries();
                    IEnumerable<Filter> sel = m_Queries.Where(filter => filter.IsSelected == true);

                    // In distribute-alarm mode a query must be checked, so the first query is
                    // chosen when none is; this indexes item 0 and so needs at least one query.
                    if (sel.Count() == 0 && GridControl.IsDistributeAlarm())
                    {
                        m_Queries[0].IsSelected = true;
                    }

                    m_Filters = m_QueryFiltersProperty.GetAllFilters();
                    WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " Total Filter count:" + m_Queries.Count.ToString());
                    BindData();
                }

            }
        }
        #endregion
        #region "Constructor"
        /// <summary>
        /// Loads the expand and collapse images that the two collapse buttons swap between. It also
        /// wires the Escape handlers for both grids, which InitializeComponent does not attach.
        /// </summary>
        public QueryFiltersControl()
        {
            InitializeComponent();
            m_ExpandImage = Properties.Resources.Query_Filters_Expand20;
            m_CollapseImage = Properties.Resources.Query_Filters_Collapse20;
            dgQueries.KeyDown += new KeyEventHandler(dgQueries_KeyDown);
            dgFilters.KeyDown += new KeyEventHandler(dgFilters_KeyDown);
            DataGridViewImageButtonDetailColumn tmpQtbutton = new DataGridViewImageButtonDetailColumn();
            DataGridViewImageButtonDetailColumn tmpFLbutton = new DataGridViewImageButtonDetailColumn();
        }
        #endregion
        #region "Private Methods"

        /// <summary>
        /// Points both binding sources at the current lists, repaints the grids and resets the two
        /// Delete buttons from whether each grid now has a current row. The row paint and
        /// data-binding-complete handlers then run against the new data.
        /// </summary>
        private void BindData()
        {
            queryListBindingSource.DataSource = m_Queries;
            filterListBindingSource.DataSource = m_Filters;
            dgQueries.Refresh();
            dgFilters.Refresh();
            if (m_Queries != null)
                WTSUtil.WriteLog(DateUtil.GetLocalCurrentTime().ToString() + " Bind Query Filter Count=" + m_Queries.Count.ToString());

            if (dgQueries.SelectedCells.Count > 0)
            {
                DataGridViewCell cell = dgQueries.SelectedCells[0];
            }
            enableQueryDelete();
            enableFilterDelete();
        }

        /// <summary>
        /// Delete follows the grid's current row: with no current row, for example on an empty
        /// list, there is nothing to delete.
        /// </summary>
        private void enableQueryDelete()
        {
            if (dgQueries.CurrentRow == null)
            {
                btnDelete.Enabled = false;
            }
            else
            {
                btnDelete.Enabled = true;
            }
        }

        private void enableFilterDelete()
        {
            if (dgFilters.CurrentRow == null)
            {
                btnDeleteFilter.Enabled = false;
            }
            else
            {
                btnDeleteFilter.Enabled = true;
            }
        }
        //  This method is to be used after AddUpdateFilter is performed to retain the current selected.

        private void SetFocus()
        {
            // Reads cell 1 (DisplayName) and casts cell 3 (the detail button column) of the
            // current row, so CurrentRow must be set whenever rows exist. At runtime the Default
            // query's detail button stays disabled so it cannot be edited.
            if (dgQueries.RowCount > 0)
            {
                if (dgQueries.CurrentRow.Cells[1].Value.ToString() == "Default" && !GridControl.DesignTimeMode)
                {
                    ((DataGridViewImageButtonDetailCell)dgQueries.CurrentRow.Cells[3]).Enabled = false;
                }
                else
                {
                    ((DataGridViewImageButtonDetailCell)dgQueries.CurrentRow.Cells[3]).Enabled = true;
                    ((DataGridViewImageButtonDetailCell)dgQueries.CurrentRow.Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    ((DataGridViewImageButtonDetailCell)dgQueries.CurrentRow.Cells[3]).Style.BackColor = SystemColors.Highlight;
                }
                dgQueries.Refresh();
            }

            // Filters have no protected entry, so the current filter row's detail button is always
            // enabled and highlighted.
            if (dgFilters.RowCount > 0)
            {
                ((DataGridViewImageButtonDetailCell)dgFilters.CurrentRow.Cells[3]).Enabled = true;
                ((DataGridViewImageButtonDetailCell)dgFilters.CurrentRow.Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                ((DataGridViewImageButtonDetailCell)dgFilters.CurrentRow.Cells[3]).Style.BackColor = SystemColors.Highlight;
                dgFilters.Refresh();
            }
        }

        /// <summary>
        /// A disabled Delete button is taken as the sign that the query panel is collapsed, because
        /// collapsing disables it. The panel is expanded before the editor opens.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            /// If the delete button is disabled, the panel is collapsed so toggle it back
            if (!btnDelete.Enabled) { QueryCollapseButton_Click(sender, e); }   

            // Blank name and criteria over the grid's current column list. The fourth argument is
            // false here and true in btnAddFilter_Click, whose result goes to the filter list.
            Filter filter = new Filter("", "", GridControl.ColumnsManager.GetColumnList(), false, false);
            // The row is added only if the editor returned OK. AddNew then raises
            // queryListBindingSource_AddingNew, which supplies this same object as the new row.
            if (AddUpdateFilter(m_Queries, m_Filters, filter))
            {
                m_newfilter = filter;
                queryListBindingSource.AddNew();
            }
        }

        /// <summary>
        /// Deletes the query in the current row after a Yes/No confirmation. The query named
        /// Default, compared without case, cannot be deleted; only a warning is shown.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgQueries.CurrentCell != null)
            {
                Filter filter;

                DataGridViewRow row = dgQueries.Rows[dgQueries.CurrentCell.RowIndex];
                filter = (Filter)row.DataBoundItem;

                //Prevent the default query from being deleted.
                if (filter.FilterName.ToLower() == "Default".ToLower())
                {
                    MessageUtil.DisplaySimpleMessage(StringUtil.GetErrorMessage("Warning_DefaultQueryCantDelete"), StringUtil.GetErrorMessage("Message_ConfirmDeleteQueryCaption"));
                }
                else
                {
                    if (MessageUtil.DisplayYesNoMessage(StringUtil.GetErrorMessage("Message_ConfirmDeleteQuery", filter.FilterName), StringUtil.GetErrorMessage("Message_ConfirmDeleteQueryCaption")) == DialogResult.Yes)
                        queryListBindingSource.Remove(filter);

                    // When the removed query was the checked one, the label showing the checked
                    // query is cleared.
                    if (filter.IsSelected)
                    {
                        selectedQuery.Text = string.Empty;
                        if (GridControl.m_LastRunningFilterName.Equals(selectedQuery.Text))
                            GridControl.m_LastRunningFilterName = string.Empty;
                    }

                    // refreshing the binding sometimes cause the cell current to change so
                    // need to re select the current row.
                    dgQueries.Rows[dgQueries.CurrentCell.RowIndex].Selected = true;
                    BindData();
                }
            }
        }

        /// <summary>
        /// Imports queries and filters from a file picked in a custom open dialog. The dialog's
        /// import option picks between Append, which merges by name with prompts, and Overwrite,
        /// which replaces both local lists. Any exception is shown through the grid control's error
        /// display and the import stops.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                CustomOpenFileDialog dlg = new CustomOpenFileDialog();
                dlg.OpenDialog.DefaultExt = "Xml";
                dlg.OpenDialog.Filter = StringUtil.GetLocalizationString("QueryFilter_SaveType");
                dlg.OpenDialog.InitialDirectory = "C:\\";

                DialogResult result = dlg.ShowDialog(this);

                // The option and path are read before the dialog is disposed, so the rest of the
                // method uses only these saved values.
                FilterImportType filterImportOption = dlg.ImportOption;

                string importFilePath = string.Empty;
                if (result == DialogResult.OK)
                    importFilePath = dlg.OpenDialog.FileName;

                dlg.Dispose();

                if (result == DialogResult.OK)
                {
                    // The file is parsed by the FavoriteFilters list of the grid control's current
                    // FilterProperty, which produces one list that mixes queries and filters.
                    FilterList listForImport = GridControl.QueryFilters.FavoriteFilters.Import(importFilePath);

                    if (filterImportOption == FilterImportType.Append)
                    {
                        foreach (Filter row in listForImport)
                        {
                            // For Append, a name clash is first checked against the grid control's
                            // saved favorites, not against the local lists being edited.
                            Filter filterInTree = GridControl.QueryFilters.FavoriteFilters.GetFilterByName(row.FilterName);
                            if (filterInTree == null)
                            {
                                if (!row.IsFilter)
                                {
                                    // When AddFilter refuses the query, the user is asked whether
                                    // to replace the local query of that name. Only Yes acts here:
                                    // Yes swaps the old entry for the imported one.
                                    if (!m_Queries.AddFilter(row))
                                    {
                                        result = MessageUtil.DisplayYesNoCancelMessage(this, StringUtil.GetErrorMessage("Message_ImportQueryYesNo", row.FilterName), StringUtil.GetLocalizationString("ImportQueryFilterTitle"));
                                       
                                        if (result == DialogResult.Yes)
                                        {
                                            filterInTree = m_Queries.GetFilterByName(row.FilterName);
                                            // Replacing any query whose name contains Default
                                            // marks the design-time query as changed, so the
                                            // imported criteria are kept.
                                            if (filterInTree.FilterName.Contains("Default"))
                                                GridControl.AlaramQueryChangeAtDesignTime = true;
                                            m_Queries.Remove(filterInTree);
                                            m_Queries.AddFilter(row);
                                        }
                                    }
                                }
                                else
                                {
                                    m_Filters.AddFilter(row);
                                }
                            }
                            else
                            {
                                // For a name already saved on the grid control the user is asked
                                // for each row. Yes replaces the local entry of that name in the
                                // list that matches the row's IsFilter flag. No skips the row.
                                if (!row.IsFilter)
                                    result = MessageUtil.DisplayYesNoCancelMessage(this, StringUtil.GetErrorMessage("Message_ImportQueryYesNo", row.FilterName), resources.GetString("ImportQueryFilterTitle"));
                                else
                                    result = MessageUtil.DisplayYesNoCancelMessage(this, StringUtil.GetErrorMessage("Message_ImportFilterYesNo", row.FilterName), resources.GetString("ImportQueryFilterTitle"));
                                if (result == DialogResult.Yes)
                                {
                                    if (!row.IsFilter)
                                    {
                                        filterInTree = m_Queries.GetFilterByName(row.FilterName);
                                        if (filterInTree.FilterName.Contains("Default"))
                                            GridControl.AlaramQueryChangeAtDesignTime = true;
                                        m_Queries.Remove(filterInTree);
                                        m_Queries.AddFilter(row);
                                    }
                                    else
                                    {
                                        filterInTree = m_Filters.GetFilterByName(row.FilterName);
                                        m_Filters.Remove(filterInTree);
                                        m_Filters.AddFilter(row);
                                    }
                                }
                                else if (result == DialogResult.Cancel)
                                {
                                    // Cancel leaves at once. Rows already merged stay in the
                                    // lists, but the grids are not rebound and the temporary
                                    // default is not updated.
                                    return;
                                }
                            }
                        }
                        // The data sources are cleared first so that BindData assigns them again
                        // and the grids pick up the merged lists.
                        queryListBindingSource.DataSource = null;
                        filterListBindingSource.DataSource = null;
                        BindData();
                        MessageBox.Show(this, StringUtil.GetErrorMessage("Message_SuccessImport"), resources.GetString("ImportQueriesFiltersTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else if (filterImportOption == FilterImportType.Overwrite)
                    {
                        // The grids are detached before the lists are cleared and refilled, so
                        // they are not bound to a list while it is changing. Every imported row
                        // then goes to queries or filters by its IsFilter flag, without name
                        // checks.
                        queryListBindingSource.DataSource = null;
                        filterListBindingSource.DataSource = null;
                        m_Queries.Clear();
                        m_Filters.Clear();
                        GridControl.AlaramQueryChangeAtDesignTime = true;
                        foreach (Filter row in listForImport)
                        {
                            if (!row.IsFilter)
                            {
                                m_Queries.Add(row);
                            }
                            else
                            {
                                m_Filters.Add(row);
                            }
                        }
                        BindData();
                        MessageBox.Show(this, StringUtil.GetErrorMessage("Message_SuccessImport"), resources.GetString("ImportQueriesFiltersTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    /// If the QueryFilter Temp Record is not removed the tempdefaultquery is not updated.
                    GridControl.UIContext.AddParameter(ContextKey.TempDefaultFilter.ToString(), m_Queries.GetDefaultFilter());
                }
            }

            catch (Exception ex)
            {
                GridControl.RuntimeBehaviorManager.DisplayErrorMessage(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Writes all queries followed by all filters to one file chosen in a SaveFileDialog. The
        /// result message depends on the value Export returns. Any exception is reported as an
        /// export error naming the chosen file.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
           
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.DefaultExt = "xml";
                saveFile.Filter = StringUtil.GetLocalizationString("QueryFilter_SaveType");
                saveFile.InitialDirectory = "c:\\";
                saveFile.AutoUpgradeEnabled = false;
                FilterList list = null;
                try
                {
                    if (saveFile.ShowDialog() == DialogResult.OK)
                    {
                        list = GetListToExport();

                        if (list.Export(saveFile.FileName))
                            MessageBox.Show(StringUtil.GetErrorMessage("Message_SuccessExport"), StringUtil.GetLocalizationString("ExportQueriesFiltersTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        else
                            MessageBox.Show(StringUtil.GetErrorMessage("Message_FailExport"), StringUtil.GetLocalizationString("ExportQueriesFiltersTitle"));
                    }
                }
                catch (Exception)
                {
                    GridControl.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ExportToFile", saveFile.FileName));
                }
                finally
                {
                    // The combined export list is disposed only when it was built and is not
                    // empty.
                    if (list != null && list.Count > 0)
                    {
                        list.Dispose();
                    }
                }
            
        }

        /// <summary>
        /// Clones both lists and appends the filter clone to the query clone, so export gets
        /// queries first and then filters as one list.
        /// </summary>
        private FilterList GetListToExport()
        {
            FilterList list = (FilterList)m_Queries.Clone();
            list.AddRange((FilterList)m_Filters.Clone());
            return list;
        }

        /// <summary>
        /// Shows the first checked query (IsSelected) in the label, whichever row holds the focus.
        /// If no query is checked the label keeps its old text.
        /// </summary>
        private void dgQueries_SelectionChanged(object sender, EventArgs e)
        {
            enableQueryDelete();
            Filter currentFilterForDefaultCheck = GetSelectedQuery();
            if (currentFilterForDefaultCheck != null)
            {
                selectedQuery.Text = currentFilterForDefaultCheck.DisplayName;
            }

        }

        /// <summary>
        /// At runtime Escape is swallowed so it does not reach the host. In design mode it closes
        /// the parent form.
        /// </summary>
        private void dgQueries_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (!GridControl.DesignTimeMode)
                    e.SuppressKeyPress = true;
                else
                    ParentForm.Close();

            }
        }

        /// <summary>
        /// Opens the filter editor when the clicked cell is an enabled detail button. At runtime
        /// the Default query is not editable here. The grids are rebound only when the edit was
        /// accepted.
        /// </summary>
        private void dgQueries_CellClick(object sender, DataGridViewCellEventArgs e)
        {
           
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // wait for message about attribute value selected
                enableQueryDelete();
                DataGridViewCell cell = dgQueries.Rows[e.RowIndex].Cells[e.ColumnIndex];
                Filter filter = (Filter)dgQueries.Rows[e.RowIndex].DataBoundItem;

                if (cell.GetType() == typeof(DataGridViewImageButtonDetailCell))
                {

                    if (!((DataGridViewImageButtonDetailCell)cell).Enabled)
                        return;


                    filter = (Filter)dgQueries.Rows[e.RowIndex].DataBoundItem;
                    if (!GridControl.DesignTimeMode && filter.FilterName.ToLower() == "Default".ToLower())
                        return;

                    if (AddUpdateFilter(m_Queries, m_Filters, filter))
                        BindData();
                }

            }
        }

        /// <summary>
        /// Makes the check box column act like a radio button. Checking a row unchecks every other
        /// checked row in both the cell and the bound Filter.
        /// </summary>
        private void dgQueries_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // wait for message about attribute value selected
                enableQueryDelete();
                DataGridViewCell cell = dgQueries.Rows[e.RowIndex].Cells[e.ColumnIndex];
                Filter filter = (Filter)dgQueries.Rows[e.RowIndex].DataBoundItem;

                if (cell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    if ((sender as DataGridView).CurrentCell is DataGridViewCheckBoxCell)
                    {
                        // Uncheck All the other check box in the col.
                        foreach (DataGridViewRow dr in (sender as DataGridView).Rows)
                        {
                            // Other rows are tested on their committed cell value. The clicked row
                            // is tested on EditedFormattedValue because its new state has not been
                            // committed to the cell yet when this event fires.
                            if (dr.Index != (sender as DataGridView).CurrentCell.RowIndex &&
                                Convert.ToBoolean(dr.Cells[e.ColumnIndex].Value) == true)
                            {
                                Filter selectedfilter = (Filter)dgQueries.Rows[dr.Index].DataBoundItem;
                                selectedfilter.IsSelected = false;


                                dr.Cells[e.ColumnIndex].Value = false;
                                dgQueries.InvalidateRow(dr.Index);
                            }
                            else if (dr.Index == (sender as DataGridView).CurrentCell.RowIndex)
                            {
                                if (Convert.ToBoolean(((DataGridViewCheckBoxCell)cell).EditedFormattedValue) == false)
                                {
                                    selectedQuery.Text = string.Empty;
                                }
                                else
                                {
                                    Filter selectedfilter = (Filter)dgQueries.Rows[dr.Index].DataBoundItem; ;
                                    selectedfilter.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the modal filter editor for one Filter. The first list is the one the filter
        /// belongs to and the second is the other list, which the filters grid passes in swapped
        /// order. The criteria are rebuilt into a tree over the current columns, and on OK the
        /// saved script and the root node's name are written back. It returns true only on OK with
        /// no exception; otherwise the filter is left unchanged.
        /// </summary>
        private bool AddUpdateFilter(FilterList filters, FilterList queriesfilters, Filter filter)
        {
            if (filter != null)
            {
                ElleLix.AlarmGrid.Entity.Filter.FilterRootNode root = filter.GetFilterTree(GridControl.ColumnsManager.GetColumnList());
                // show edit filter dialog
                EditFilterForm form = new EditFilterForm();
                form.GridControl = m_gridControl;
                form.Filter = filter;
                form.Filters = filters;
                form.QueriesFilters = queriesfilters;
                form.Root = root;
                form.StartPosition = FormStartPosition.CenterParent;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    try
                    {
                        // Criteria are written before the name. If building the script throws, the
                        // error is shown, false is returned, and neither criteria nor name has
                        // changed unless the throw came after the assignment.
                        filter.FilterCriteria = form.Root.GetScriptForSave();
                        // A Default query that ends up with criteria marks the design-time query
                        // as changed. VisibleChanged then keeps those criteria instead of
                        // resetting them.
                        if (filter.FilterName.Equals("Default", StringComparison.CurrentCultureIgnoreCase) && filter.FilterCriteria != string.Empty)
                        {
                            // if the criteria are not null and this is query for Design Time reset the state because we changed it.
                            GridControl.AlaramQueryChangeAtDesignTime = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        GridControl.RuntimeBehaviorManager.DisplayErrorMessage(ex.Message);
                        return false;
                    }

                    filter.FilterName = form.Root.NodeName;

                    /// Handle the caret for filter up or down
                    SetFocus();
                    return true;

                }
                else if (result == DialogResult.Cancel)
                {
                    // Cancel and every other dialog result reset the current row's button state in
                    // the same way as OK, but report no change.
                    SetFocus();
                    return false;
                }
                else
                {

                    SetFocus();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs after each query row is painted. It keeps the detail button in column 3 highlighted
        /// when the row is selected and disabled for Default at runtime. It also locks the check
        /// box cell, applies the favorite query on first paint, and copies the checked row's name
        /// to the label.
        /// </summary>
        private void dgQueries_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewCell cell0 = dgQueries.Rows[e.RowIndex].Cells[0];
            DataGridViewCell cell = dgQueries.Rows[e.RowIndex].Cells[3];
            Filter filter = (Filter)dgQueries.Rows[e.RowIndex].DataBoundItem;
            if (cell.GetType() == typeof(DataGridViewImageButtonDetailCell))
            {
                if (dgQueries.Rows[e.RowIndex].Cells[2].Selected)
                {
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Enabled = true;
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Style.BackColor = SystemColors.Highlight;
                }
            }

            if (!GridControl.DesignTimeMode)
            {
                // The name is trimmed and lower-cased here, so a Default query with surrounding
                // spaces is also locked at runtime.
                if (filter.FilterName.ToLower().Trim() == "Default".ToLower())
                {
                    if (cell.GetType() == typeof(DataGridViewImageButtonDetailCell))
                    {
                        DataGridViewImageButtonDetailCell ibtn = (DataGridViewImageButtonDetailCell)cell;
                        ibtn.Enabled = false;
                    }
                }
            }

            // The check box cell 0 is a DataGridViewCheckBoxCell in the designer layout, so this
            // type test is normally false and the cell stays editable.
            foreach (DataGridViewCell c in dgQueries.Rows[e.RowIndex].Cells)
            {
                if (cell0.GetType() == typeof(DataGridViewTextBoxCell)) cell0.ReadOnly = true;
            }
            if (!GridControl.DesignTimeMode)
            {
                if (GridControl != null)
                {
                    // At runtime, until the favorite query is found, the favorite row becomes the
                    // current cell and is checked. Rows painted before it are unchecked. Once it
                    // is found the field is cleared and later paints leave selection alone.
                    if (m_currentquery != string.Empty)
                    {
                        DataGridViewRow row = dgQueries.Rows[e.RowIndex];
                        if (row.DataBoundItem.GetType() == typeof(Filter))
                        {
                            Filter favquery = m_Queries.GetFilterByName(GridControl.FavoritesName);
                            if (favquery != null)
                            {
                                if (filter.FilterName.ToLower() == GridControl.FavoritesName.ToLower())
                                {
                                    dgQueries.CurrentCell = row.Cells[0];
                                    m_currentquery = string.Empty;
                                    filter.IsSelected = true;
                                }
                                else
                                {
                                    filter.IsSelected = false;
                                }
                            }
                        }
                    }
                }
            }

            // EditedFormattedValue includes a check not yet committed, so the label follows the
            // box as soon as it is painted.
            if (Convert.ToBoolean(cell0.EditedFormattedValue))
            {
                selectedQuery.Text = filter.DisplayName;
            }

        }

        /// <summary>
        /// AddNew normally creates a fresh item; supplying m_newfilter makes the new row the Filter
        /// that was just edited.
        /// </summary>
        private void queryListBindingSource_AddingNew(object sender, AddingNewEventArgs e)
        {
            if (m_newfilter != null)
                e.NewObject = m_newfilter;
        }

        private void filterListBindingSource_AddingNew(object sender, AddingNewEventArgs e)
        {
            if (m_newfilter != null)
                e.NewObject = m_newfilter;
        }
        #endregion
        #region "IBaseControl Implementaations"

        /// <summary>
        /// Needs a grid control and throws a user exception without one. It rebinds through the
        /// QueryFiltersProperty setter, saves the favorite names that the row paint handlers look
        /// for, and then sets the import and export buttons.
        /// </summary>
        public void LoadData()
        {
            if (m_gridControl == null)
                throw new UserException(StringUtil.GetErrorMessage("Error_NullGrid"));
            QueryFiltersProperty = m_gridControl.QueryFilters;
            if (m_gridControl != null)
            {
                m_currentquery = m_gridControl.FavoritesName;
                m_currentfilter = m_gridControl.FavoritesFilterName;
            }

            EnableDisableImportExportButtons();
        }

        /// <summary>
        /// Does nothing when the query list fails validation. Otherwise it builds a fresh
        /// FilterProperty from the grid's columns. The default comes from the design-time temporary
        /// filter when one differs, else from the local list. All local queries and then all
        /// filters go in as favorites, and the grid control receives it with the default check
        /// state.
        /// </summary>
        public void SaveData()
        {
            if (m_gridControl == null)
                throw new UserException(StringUtil.GetErrorMessage("Error_NullGrid"));

            if (m_Queries.Validate())
            {
                string defaultquerycurr = GridControl.QueryFilters.DefaultFilter.FilterCriteria;

                FilterProperty qf = new FilterProperty(m_gridControl.ColumnsManager.GetColumnList());

                // Outside design mode, or when the temporary default matches the local default,
                // GetTempFilter returns null and the local Default query is used.
                Filter settemp = GetTempFilter();
                if (settemp != null)
                    qf.DefaultFilter = settemp;
                else
                {
                    qf.DefaultFilter = m_Queries.GetDefaultFilter();
                    // need to reset the IsFilter 
                    qf.DefaultFilter.IsFilter = false;
                }

                // Add all the favorite filters including default.
                qf.FavoriteFilters.AddRange(m_Queries);
                qf.FavoriteFilters.AddRange(m_Filters);

                // If the default taken from the temporary record differs in criteria, those
                // criteria are copied onto the local Default query too, so both lists agree after
                // saving.
                if (qf.DefaultFilter != null)
                {
                    // If the query is updated from AlarmClient.cs File, in flow "changeColumns === reset default query", 
                    // Update Queries here
                    if (qf.DefaultFilter != null && m_Queries.GetDefaultFilter() != null && qf.DefaultFilter.FilterCriteria != m_Queries.GetDefaultFilter().FilterCriteria)
                    {
                        m_Queries.GetDefaultFilter().FilterCriteria = qf.DefaultFilter.FilterCriteria;
                    }
                }

                m_gridControl.UpdateQueryFiltersEntity(qf, GetDefaultCheckState());
            }
        }

        /// <summary>
        /// True means no query is checked: the label that shows the checked query is empty.
        /// </summary>
        public bool GetDefaultCheckState()
        {
            if (!string.IsNullOrEmpty(selectedQuery.Text))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns the first query whose IsSelected is true, or null when none is checked; list
        /// order decides between several checked queries.
        /// </summary>
        public Filter GetSelectedQuery()
        {
            Filter selectedFilter = null;
            foreach (Filter filter in m_Queries)
            {
                if (filter.IsSelected)
                {
                    selectedFilter = filter;
                    break;
                }
            }
            return selectedFilter;
        }

        public Filter GetSelectedFilter()
        {
            Filter selectedFilter = null;
            foreach (Filter filter in m_Filters)
            {
                if (filter.IsSelected)
                {
                    selectedFilter = filter;
                    break;
                }
            }
            return selectedFilter;
        }

        /// <summary>
        /// Assigning a non-null grid control loads and binds data immediately, so its QueryFilters
        /// must be ready before assignment. Assigning null only stores it.
        /// </summary>
        public AlarmClient GridControl
        {
            get
            {
                return m_gridControl;
            }
            set
            {
                m_gridControl = value;
                if (value != null)
                {
                    LoadData();
                }
            }
        }

        /// <summary>
        /// Drops the temporary default so the next visit reads from the saved definition again.
        /// </summary>
        public void Cancel()
        {
            GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
        }

        /// <summary>
        /// Reloads from the grid control and then stores the reloaded Default query as the new
        /// temporary default. The order matters: the parameter is deleted first so the reload is
        /// not affected by the old temporary value.
        /// </summary>
        public void Clear()
        {
            GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
            LoadData();

            /// Reload the initial queries/filters definition on initial set of client mode.
            Filter tmpfilter = m_Queries.GetDefaultFilter();
            GridControl.UIContext.AddParameter(ContextKey.TempDefaultFilter.ToString(), tmpfilter);
        }

        /// <summary>
        /// The temporary default is removed only after SaveData, because SaveData reads it through
        /// GetTempFilter to choose the default query.
        /// </summary>
        public void Commit()
        {
            SaveData();
            GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
        }

        public bool HasErrors
        {
            get
            {
                return m_haserror;
            }
        }

        #endregion
        #region "ICustomControl Implementaations"
        /// <summary>
        /// When the UIContext holds no temporary client-mode entity, this is the first entry to the
        /// page, so any stale temporary default is dropped. The data is then loaded and the
        /// visible-state default adjustment is run at once.
        /// </summary>
        public void Initialize(ICustomConfigurationSite editorSite)
        {
            object entity = GridControl.UIContext.GetParameter(ContextKey.TempClientModeEntity.ToString());
            if (entity == null)
            {
                /// To inform that this is the first time we enter the property config apge and to read from the native repository
                GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
            }

            LoadData();

            /// Ensure the current Query Filter is ready to display the current mode queries.
            QueryFiltersControl_VisibleChanged(null, null);
        }
        public void UpdateThemeColors()
        {
        }
        public void Validate()
        {
            m_haserror = !m_Queries.Validate();
        }
        #endregion
        #region "UI Events"
        /// <summary>
        /// When the control becomes visible, it adjusts the Default query's criteria for the
        /// current mode. A differing temporary default wins and is rebound. Otherwise, historical
        /// mode or a client mode of 2 or more takes the updated runtime query's criteria or clears
        /// the fixed system-group criteria. Lower modes fill an empty Default with that fixed
        /// criteria.
        /// </summary>
        private void QueryFiltersControl_VisibleChanged(object sender, EventArgs e)
        {
            // Load this part when the control becomes visible, so we can get the active default query.
            if (Visible)
            {
                ///Load the new queries/filter definition.
                Filter selectedDefaultFilter = m_Queries.GetDefaultFilter();

                /// Update the filter criteria if the temp record is present.
                Filter tempDefault = GetTempFilter();
                if (tempDefault != null)
                {

                    selectedDefaultFilter.FilterCriteria = tempDefault.FilterCriteria;
                    BindData();
                }
                else
                {
                    // Worked example: a ClientMode of 3 gives 2, which takes the historical-style
                    // branch; a ClientMode of 2 gives 1, which takes the fixed-criteria branch. An
                    // entity from the UIContext replaces this value as it is, with no subtraction.
                    int clientmode = GridControl.ClientMode - 1;

                    if (GridControl.DesignTimeMode & GridControl.UIContext.GetParameter(ContextKey.TempClientModeEntity.ToString()) != null)
                    {
                        AlarmModeEntity entity = (AlarmModeEntity)GridControl.UIContext.GetParameter(ContextKey.TempClientModeEntity.ToString());
                        if (entity != null)
                        {
                            clientmode = entity.ClientMode;
                        }
                    }

                    if (GridControl.isHistoricalMode || !(clientmode < 2))
                    {
                        /// Get the other query data from the Property page if exist.  
                        /// At runtime, the refresh of the alarm data (i.e past date click or refresh click) re-call the setQueryFilter thus requering to prend the UpdatedQuery 
                        /// version.
                        if (m_gridControl.UpdatedAlarmQuery != null && m_gridControl.UpdatedAlarmQuery.FilterCriteria != string.Empty)
                            selectedDefaultFilter.FilterCriteria = m_gridControl.UpdatedAlarmQuery.FilterCriteria;
                        else
                        {
                            // The fixed criteria are removed only if the design-time query was not
                            // changed by the user, so criteria the user wrote that equal the fixed
                            // string are kept.
                            if (!GridControl.AlaramQueryChangeAtDesignTime && selectedDefaultFilter.FilterCriteria.Equals("(Provider = 'InTouch' AND Group = '$System')"))
                                selectedDefaultFilter.FilterCriteria = string.Empty;
                        }
                    }
                    else if (selectedDefaultFilter.FilterName.Equals("Default")
                                && string.IsNullOrEmpty(selectedDefaultFilter.FilterCriteria))
                    {
                        //Only InTouch and $System alarms are allowed to be displayed in ACE 
                        selectedDefaultFilter.FilterCriteria = "(Provider = 'InTouch' AND Group = '$System')";
                    }
                }
            }
        }


        /// <summary>
        /// Returns the design-time temporary default only when a local Default query exists and the
        /// two criteria differ. Otherwise it returns null, and at runtime it always returns null.
        /// </summary>
        private Filter GetTempFilter()
        {
            if (GridControl.DesignTimeMode)
            {
                if (GridControl.UIContext.GetParameter(ContextKey.TempDefaultFilter.ToString()) != null)
                {
                    Filter tempDefault = (Filter)GridControl.UIContext.GetParameter(ContextKey.TempDefaultFilter.ToString());
                    Filter dQuery = m_Queries.GetDefaultFilter();

                    if (dQuery != null && tempDefault != null && dQuery.FilterCriteria != tempDefault.FilterCriteria)
                    {
                        return tempDefault;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Import and export are disabled only at runtime when the grid control forbids file
        /// browsing; design mode always allows them.
        /// </summary>
        private void EnableDisableImportExportButtons()
        {
            if (GridControl.DisableFileBrowsing && !GridControl.DesignTimeMode)
            {
                btnImport.Enabled = false;
                btnExport.Enabled = false;
            }
            else
            {
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
        }

        /// <summary>
        /// Filter counterpart of dgQueries_CellClick without the Default check. The filter list is
        /// passed first, so the editor treats it as the list the filter belongs to.
        /// </summary>
        private void dgFilters_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // wait for message about attribute value selected
                enableFilterDelete();
                DataGridViewCell cell = dgFilters.Rows[e.RowIndex].Cells[e.ColumnIndex];
                Filter filter = (Filter)dgFilters.Rows[e.RowIndex].DataBoundItem;
                if (cell.GetType() == typeof(DataGridViewImageButtonDetailCell))
                {
                    if (!((DataGridViewImageButtonDetailCell)cell).Enabled)
                        return;
                    if (AddUpdateFilter(m_Filters, m_Queries, filter))
                        BindData();
                }
            }
        }

        /// <summary>
        /// Same single-check logic as the query grid, applied to filters and the selectedFilter
        /// label.
        /// </summary>
        private void dgFilters_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // wait for message about attribute value selected
                enableFilterDelete();
                DataGridViewCell cell = dgFilters.Rows[e.RowIndex].Cells[e.ColumnIndex];
                Filter filter = (Filter)dgFilters.Rows[e.RowIndex].DataBoundItem;

                if (cell.GetType() == typeof(DataGridViewCheckBoxCell))
                {
                    if ((sender as DataGridView).CurrentCell is DataGridViewCheckBoxCell)
                    {
                        // Uncheck All the other check box in the col.
                        foreach (DataGridViewRow dr in (sender as DataGridView).Rows)
                        {
                            if (dr.Index != (sender as DataGridView).CurrentCell.RowIndex &&
                                Convert.ToBoolean(dr.Cells[e.ColumnIndex].Value) == true)
                            {
                                Filter selectedfilter = (Filter)dgFilters.Rows[dr.Index].DataBoundItem;
                                selectedfilter.IsSelected = false;


                                dr.Cells[e.ColumnIndex].Value = false;
                                dgFilters.InvalidateRow(dr.Index);
                            }
                            else if (dr.Index == (sender as DataGridView).CurrentCell.RowIndex)
                            {
                                if (Convert.ToBoolean(((DataGridViewCheckBoxCell)cell).EditedFormattedValue) == false)
                                {
                                    selectedFilter.Text = string.Empty;
                                }
                                else
                                {
                                    Filter selectedfilter = (Filter)dgFilters.Rows[dr.Index].DataBoundItem; ;
                                    selectedfilter.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filter counterpart of dgQueries_RowPostPaint. At runtime the favorite filter is matched
        /// by name only, without first checking that it exists in the list.
        /// </summary>
        private void dgFilters_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewCell cell0 = dgFilters.Rows[e.RowIndex].Cells[0];
            DataGridViewCell cell = dgFilters.Rows[e.RowIndex].Cells[3];
            Filter filter = (Filter)dgFilters.Rows[e.RowIndex].DataBoundItem;
            if (cell.GetType() == typeof(DataGridViewImageButtonDetailCell))
            {
                if (dgFilters.Rows[e.RowIndex].Cells[2].Selected)
                {
                    ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Enabled = true;
                    ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Style.BackColor = SystemColors.Highlight;
                }
            }

            foreach (DataGridViewCell c in dgFilters.Rows[e.RowIndex].Cells)
            {
                if (cell0.GetType() == typeof(DataGridViewTextBoxCell)) cell0.ReadOnly = true;
            }

            if (!GridControl.DesignTimeMode)
            {
                if (GridControl != null)
                {
                    if (m_currentfilter != string.Empty)
                    {
                        DataGridViewRow row = dgFilters.Rows[e.RowIndex];
                        if (row.DataBoundItem.GetType() == typeof(Filter))
                        {
                            if (filter.FilterName.ToLower() == GridControl.FavoritesFilterName.ToLower())
                            {
                                dgFilters.CurrentCell = row.Cells[0];
                                m_currentfilter = string.Empty;
                                filter.IsSelected = true;
                            }
                            else
                            {
                                filter.IsSelected = false;
                            }
                        }
                    }
                }
            }

            if (Convert.ToBoolean(cell0.EditedFormattedValue))
            {
                selectedFilter.Text = filter.DisplayName;
            }
        }

        /// <summary>
        /// Shows the first checked filter in the label. With none checked, the old text stays.
        /// </summary>
        private void dgFilters_SelectionChanged(object sender, EventArgs e)
        {
            enableFilterDelete();
            Filter currentFilterForDefaultCheck = GetSelectedFilter();
            if (currentFilterForDefaultCheck != null)
            {
                selectedFilter.Text = currentFilterForDefaultCheck.DisplayName;
            }
        }

        private void dgFilters_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (!GridControl.DesignTimeMode)
                    e.SuppressKeyPress = true;
                else
                    ParentForm.Close();

            }
        }

        /// <summary>
        /// Expands the filter panel first if it is collapsed, so the new row is visible. The filter
        /// is added through the binding source only when the editor returned OK.
        /// </summary>
        private void btnAddFilter_Click(object sender, EventArgs e)
        {
            if (m_filterscollapsed) FilterCollapseButton_Click(sender, e);
            Filter filter = new Filter("", "", GridControl.ColumnsManager.GetColumnList(), true, false);

            if (AddUpdateFilter(m_Filters, m_Queries, filter))
            {
                m_newfilter = filter;
                filterListBindingSource.AddNew();
            }
        }

        /// <summary>
        /// Removes the current filter after confirmation. Unlike queries, no filter is protected
        /// from deletion.
        /// </summary>
        private void btnDeleteFilter_Click(object sender, EventArgs e)
        {
            if (dgFilters.CurrentCell != null)
            {
                Filter filter;

                DataGridViewRow row = dgFilters.Rows[dgFilters.CurrentCell.RowIndex];
                filter = (Filter)row.DataBoundItem;

                if (MessageUtil.DisplayYesNoMessage(StringUtil.GetErrorMessage("Message_ConfirmDeleteFilter", filter.FilterName), StringUtil.GetErrorMessage("Message_ConfirmDeleteFilterCaption")) == DialogResult.Yes)
                    filterListBindingSource.Remove(filter);


                if (filter.IsSelected)
                {
                    selectedFilter.Text = string.Empty;
                }

                // The current row is selected again only while rows remain, since CurrentCell has
                // no row once the list is empty.
                if (filterListBindingSource.Count > 0)
                {
                    dgFilters.Rows[dgFilters.CurrentCell.RowIndex].Selected = true;
                }

                BindData();
            }
        }

        /// <summary>
        /// Toggles the query panel. When collapsing, panel4 moves up to y 85; with filters open it
        /// also grows to fill down to fullheight. When expanding, panel1 returns to 155 high and
        /// panel4 returns to y 184. Delete is turned off while collapsed and on again when
        /// expanded.
        /// </summary>
        private void QueryCollapseButton_Click(object sender, EventArgs e)
        {
            if (!m_queriescollapsed)
            {
                if (!m_filterscollapsed) /// The filter is not collapsed 
                {
                    /// We move the filters at the top
                    /// And collapse the Query setting.
                    panel1.Location = new Point(XPOSITION, headerheight);
                    panel1.Height = 53; /// The adequat space to display 1 row of buttons and column header.
                    dgQueries.Height = panel1.Height - panelheaderheight;
                    panel4.Location = new Point(XPOSITION, 85);
                    // Worked example: with panel4 at y 85, this gives 342 - 85 = 257, and
                    // dgFilters gets 257 - 35 = 222.
                    panel4.Height = fullheight - panel4.Location.Y; /// The remains to the bottom.
                    dgFilters.Height = panel4.Height - panelheaderheight;
                }
                else /// The filters is collapsed
                {

                    panel4.Location = new Point(XPOSITION, 85);
                    dgQueries.Height = datagridcolumnheaderheight;
                }
                /// We collasped the Query List
                m_queriescollapsed = true;
                // Disable Delete
                btnDelete.Enabled = false;
                QueryCollapseButton.Image = m_ExpandImage;
                m_querytoolTip.SetToolTip(QueryCollapseButton, "Expand Query Grid");
            }
            else /// The Query Setting are collapsed bring back to stage.
            {
                if (!m_filterscollapsed) /// The filter is not collapsed 
                {
                    /// Bring back the query setting row at the top.
                    panel1.Location = new Point(XPOSITION, headerheight);
                    panel1.Height = panelheight;
                    dgQueries.Height = dgheightwithmax;

                    /// Bring The Filter at the initial postion.
                    panel4.Location = new Point(XPOSITION, panel4pos);
                    panel4.Height = panelheight;
                    dgFilters.Height = dgheightwithmax;
                }
                else /// the filter is collapsed
                {
                    panel1.Height = panelheight;
                    dgQueries.Height = dgheightwithmax;

                    /// Bring The Filter at the initial postion.
                    panel4.Location = new Point(XPOSITION, panel4pos);
                }

                m_queriescollapsed = false;

                // Enable Delete
                btnDelete.Enabled = true;
                QueryCollapseButton.Image = m_CollapseImage;
                m_querytoolTip.SetToolTip(QueryCollapseButton, "Collapse Query Grid");
            }
        }

        /// <summary>
        /// Toggles the filter panel between 53 high, with an 18-high grid showing just its header,
        /// and its open size. The open size is 155/120 when queries are open, or the rest of the
        /// page to fullheight when queries are collapsed.
        /// </summary>
        private void FilterCollapseButton_Click(object sender, EventArgs e)
        {
            if (!m_filterscollapsed)
            {
                if (!m_queriescollapsed) /// The Query List is not collapsed
                {
                    /// We collasped the Filter List
                    panel4.Height = 53;
                    dgFilters.Height = datagridcolumnheaderheight;
                }
                else /// The Query list is collapsed
                {
                    /// We collasped the Filter List
                    panel4.Height = 53;
                    dgFilters.Height = datagridcolumnheaderheight;
                }
                m_filterscollapsed = true;
                btnDeleteFilter.Enabled = false;
                FilterCollapseButton.Image = m_ExpandImage;
                m_filtertoolTip.SetToolTip(FilterCollapseButton, "Expand Filter Grid");
            }
            else /// The Query Filter list are collapsed bring back to stage.
            {
                if (!m_queriescollapsed) /// The Query list is not collapsed
                {
                    panel4.Height = panelheight;
                    dgFilters.Height = dgheightwithmax;
                }
                else
                {
                    panel4.Height = fullheight - panel4.Location.Y;
                    dgFilters.Height = panel4.Height - panelheaderheight;
                }
                m_filterscollapsed = false;
                // Delete comes back only when there is a row to delete.
                if (dgFilters.RowCount > 0)
                {
                    btnDeleteFilter.Enabled = true;
                }
                FilterCollapseButton.Image = m_CollapseImage;
                m_filtertoolTip.SetToolTip(FilterCollapseButton, "Collapse Filter Grid");
            }

        }

        /// <summary>
        /// Sets the push state of an enabled image button cell under the mouse. The column check
        /// looks at the same index in both grids, which share a column layout with the detail
        /// button fourth. Disabled buttons, such as Default's at runtime, keep their state.
        /// </summary>
        private void SetGridButtonState(DataGridView dgv, int rowIndex, int columnIndex, System.Windows.Forms.VisualStyles.PushButtonState pushButtonState)
        {
            if (rowIndex > -1 && columnIndex > -1)
            {
                if (dgQueries.Columns[columnIndex].GetType().Equals(typeof(DataGridViewImageButtonDetailColumn)) || dgFilters.Columns[columnIndex].GetType().Equals(typeof(DataGridViewImageButtonDetailColumn)))
                {
                    DataGridViewImageButtonCell cell = (DataGridViewImageButtonCell)dgv.Rows[rowIndex].Cells[columnIndex];
                    if (cell.Enabled)
                    {
                        cell.ButtonState = pushButtonState;
                    }
                }
            }
        }

        private void dgQueries_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetGridButtonState(dgQueries, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);
        }

        private void dgQueries_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            SetGridButtonState(dgQueries, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
        }

        private void dgQueries_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            SetGridButtonState(dgQueries, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        private void dgQueries_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetGridButtonState(dgQueries, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        private void dgFilters_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetGridButtonState(dgFilters, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);
        }

        private void dgFilters_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            SetGridButtonState(dgFilters, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
        }

        private void dgFilters_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            SetGridButtonState(dgFilters, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        private void dgFilters_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetGridButtonState(dgFilters, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        /// <summary>
        /// With full-row selection, entering a row selects cell 3 as well, so this runs for the row
        /// being entered. It enables and highlights that row's detail button, except for Default at
        /// runtime.
        /// </summary>
        private void dgQueries_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            /// Prendre le control s'il selectionne par souris.
            if (dgQueries.Rows[e.RowIndex].Cells[3].Selected)
            {
                if (!GridControl.DesignTimeMode)
                {
                    if (dgQueries.Rows[e.RowIndex].Cells[1].Value.ToString() == "Default")
                        ((DataGridViewImageButtonDetailCell)dgQueries.CurrentRow.Cells[3]).Enabled = false;
                    else
                    {
                        ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Enabled = true;
                        ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                        ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Style.BackColor = SystemColors.Highlight;
                    }
                }
                else
                {
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Enabled = true;
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Style.BackColor = SystemColors.Highlight;
                }
            }
        }

        /// <summary>
        /// Every row that is left gets a white, disabled, normal-state detail button, so only the
        /// current row offers editing. Row 0 is also invalidated so its button repaints at once.
        /// </summary>
        private void dgQueries_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            /// Remettre le caret, uniquement l'ancien selection est repasse.
            ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Style.BackColor = Color.White;
            if (e.RowIndex == 0)
            {
                ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Enabled = false;
                ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                dgQueries.InvalidateCell(3, e.RowIndex);
            }
            else
            {
                ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).Enabled = false;
                ((DataGridViewImageButtonDetailCell)dgQueries.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            }
        }

        private void dgFilters_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            /// Prendre le control s'il selectionne par souris.
            if (dgFilters.Rows[e.RowIndex].Cells[3].Selected)
            {
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Enabled = true;
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Style.BackColor = SystemColors.Highlight;
            }
        }

        private void dgFilters_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Style.BackColor = Color.White;

            if (e.RowIndex == 0)
            {
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Enabled = false;
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                dgFilters.InvalidateCell(3, e.RowIndex);
            }
            else
            {
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).Enabled = false;
                ((DataGridViewImageButtonDetailCell)dgFilters.Rows[e.RowIndex].Cells[3]).ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            }
        }

        /// <summary>
        /// After a rebind, moves the current cell to the first cell of the checked query's row, so
        /// the checked query stays current. This happens only if the grid already had a current
        /// cell.
        /// </summary>
        private void dgQueries_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // rebind current cell selected 
            Filter selectedRow = GetSelectedQuery();
            if (selectedRow != null)
            {
                int index = -1;
                index = m_Queries.IndexOf(selectedRow);

                if (index != -1 && index <= dgQueries.Rows.Count)
                {
                    if (dgQueries.CurrentCell != null)
                    {
                        dgQueries.CurrentCell = dgQueries.Rows[index].Cells.OfType<DataGridViewCell>().First();
                    }
                }
            }
        }

        /// <summary>
        /// Filter counterpart of dgQueries_DataBindingComplete, using the first checked filter.
        /// </summary>
        private void dgFilters_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // rebind current cell selected 
            Filter selectedRow = GetSelectedFilter();
            if (selectedRow != null)
            {
                int index = -1;
                index = m_Filters.IndexOf(selectedRow);

                if (index != -1 && index <= dgFilters.Rows.Count)
                {
                    if (dgFilters.CurrentCell != null)
                    {
                        dgFilters.CurrentCell = dgFilters.Rows[index].Cells.OfType<DataGridViewCell>().First();
                    }
                }
            }
        }
        #endregion
        #region "Component Designer generated code"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblQueryFilters;
        private System.Windows.Forms.DataGridView dgQueries;
        private System.Windows.Forms.BindingSource queryListBindingSource;
        private System.Windows.Forms.BindingSource filterListBindingSource;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lblPageName;
        private ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnDeleteFilter;
        private System.Windows.Forms.DataGridView dgFilters;
        private System.Windows.Forms.Button btnAddFilter;
        /// <summary>
        /// Shows the display name of the checked query. Its emptiness is what GetDefaultCheckState
        /// reports to SaveData.
        /// </summary>
        private System.Windows.Forms.Label selectedQuery;
        private ElleLix.AlarmGrid.UI.Grid.RoundButton QueryCollapseButton;
        private ElleLix.AlarmGrid.UI.Grid.RoundButton FilterCollapseButton;
        private System.Windows.Forms.ToolTip m_querytoolTip;
        private System.Windows.Forms.ToolTip m_filtertoolTip;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn filterNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filterCriteriaDataGridViewTextBoxColumn;
        private DataGridViewImageButtonDetailColumn filterdetailcolumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewImageButtonDetailColumn dataGridViewDisableButtonColumn2;
        /// <summary>
        /// Shows the display name of the checked filter.
        /// </summary>
        private System.Windows.Forms.Label selectedFilter;
        private System.Windows.Forms.Label label3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Each grid uses virtual mode, full-row single selection and four
        /// columns: IsSelected, DisplayName, FilterCriteria and a detail button, whose fixed order
        /// the handlers depend on by index. Both binding sources allow new items and route
        /// AddingNew to handlers that supply m_newfilter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryFiltersControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnDelete = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblQueryFilters = new System.Windows.Forms.Label();
            this.dgQueries = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.filterNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filterCriteriaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filterdetailcolumn = new DataGridViewImageButtonDetailColumn();
            this.queryListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.filterListBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnDeleteFilter = new System.Windows.Forms.Button();
            this.btnAddFilter = new System.Windows.Forms.Button();
            this.QueryCollapseButton = new ElleLix.AlarmGrid.UI.Grid.RoundButton();
            this.FilterCollapseButton = new ElleLix.AlarmGrid.UI.Grid.RoundButton();
            this.dgFilters = new System.Windows.Forms.DataGridView();
            this.IsSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewDisableButtonColumn2 = new DataGridViewImageButtonDetailColumn();
            this.m_querytoolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_filtertoolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblPageName = new System.Windows.Forms.Label();
            this.dataGridViewDisableButtonColumn1 = new ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.selectedQuery = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.selectedFilter = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgQueries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.queryListBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterListBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgFilters)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackColor = System.Drawing.SystemColors.Control;
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.Image = global::ElleLix.AlarmGrid.Properties.Resources.Delete_2_16x16;
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "add.gif");
            this.imageList1.Images.SetKeyName(1, "delete.gif");
            this.imageList1.Images.SetKeyName(2, "import.gif");
            this.imageList1.Images.SetKeyName(3, "export.gif");
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.BackColor = System.Drawing.SystemColors.Control;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.Image = global::ElleLix.AlarmGrid.Properties.Resources.Import_16x16;
            this.btnImport.Name = "btnImport";
            this.toolTip1.SetToolTip(this.btnImport, resources.GetString("btnImport.ToolTip"));
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.BackColor = System.Drawing.SystemColors.Control;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.Image = global::ElleLix.AlarmGrid.Properties.Resources.Export_16x16;
            this.btnExport.Name = "btnExport";
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.Image = global::ElleLix.AlarmGrid.Properties.Resources.Add_2_16x16;
            this.btnAdd.Name = "btnAdd";
            this.toolTip1.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblQueryFilters
            // 
            resources.ApplyResources(this.lblQueryFilters, "lblQueryFilters");
            this.lblQueryFilters.Name = "lblQueryFilters";
            // 
            // dgQueries
            // 
            this.dgQueries.AllowUserToAddRows = false;
            this.dgQueries.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgQueries, "dgQueries");
            this.dgQueries.AutoGenerateColumns = false;
            this.dgQueries.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgQueries.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgQueries.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgQueries.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn1,
            this.filterNameDataGridViewTextBoxColumn,
            this.filterCriteriaDataGridViewTextBoxColumn,
            this.filterdetailcolumn});
            this.dgQueries.DataSource = this.queryListBindingSource;
            this.dgQueries.MultiSelect = false;
            this.dgQueries.Name = "dgQueries";
            this.dgQueries.RowHeadersVisible = false;
            this.dgQueries.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgQueries.StandardTab = true;
            this.dgQueries.VirtualMode = true;
            this.dgQueries.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_CellClick);
            this.dgQueries.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_CellContentClick);
            this.dgQueries.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgQueries_CellMouseDown);
            this.dgQueries.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_CellMouseEnter);
            this.dgQueries.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_CellMouseLeave);
            this.dgQueries.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgQueries_CellMouseUp);
            this.dgQueries.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgQueries_DataBindingComplete);
            this.dgQueries.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_RowEnter);
            this.dgQueries.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQueries_RowLeave);
            this.dgQueries.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgQueries_RowPostPaint);
            this.dgQueries.SelectionChanged += new System.EventHandler(this.dgQueries_SelectionChanged);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "IsSelected";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.NullValue = false;
            this.dataGridViewCheckBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewCheckBoxColumn1.FillWeight = 14.467F;
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // filterNameDataGridViewTextBoxColumn
            // 
            this.filterNameDataGridViewTextBoxColumn.DataPropertyName = "DisplayName";
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterNameDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.filterNameDataGridViewTextBoxColumn.FillWeight = 73.11703F;
            resources.ApplyResources(this.filterNameDataGridViewTextBoxColumn, "filterNameDataGridViewTextBoxColumn");
            this.filterNameDataGridViewTextBoxColumn.Name = "filterNameDataGridViewTextBoxColumn";
            this.filterNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // filterCriteriaDataGridViewTextBoxColumn
            // 
            this.filterCriteriaDataGridViewTextBoxColumn.DataPropertyName = "FilterCriteria";
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterCriteriaDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.filterCriteriaDataGridViewTextBoxColumn.FillWeight = 175.4809F;
            resources.ApplyResources(this.filterCriteriaDataGridViewTextBoxColumn, "filterCriteriaDataGridViewTextBoxColumn");
            this.filterCriteriaDataGridViewTextBoxColumn.Name = "filterCriteriaDataGridViewTextBoxColumn";
            this.filterCriteriaDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // filterdetailcolumn
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.NullValue = "...";
            this.filterdetailcolumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.filterdetailcolumn.FillWeight = 21.93511F;
            resources.ApplyResources(this.filterdetailcolumn, "filterdetailcolumn");
            this.filterdetailcolumn.Name = "filterdetailcolumn";
            this.filterdetailcolumn.ReadOnly = true;
            this.filterdetailcolumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.filterdetailcolumn.Text = "detail";
            // 
            // queryListBindingSource
            // 
            this.queryListBindingSource.AllowNew = true;
            this.queryListBindingSource.DataSource = typeof(ElleLix.AlarmGrid.Entity.Configuration.FilterList);
            this.queryListBindingSource.AddingNew += new System.ComponentModel.AddingNewEventHandler(this.queryListBindingSource_AddingNew);
            // 
            // filterListBindingSource
            // 
            this.filterListBindingSource.AllowNew = true;
            this.filterListBindingSource.DataSource = typeof(ElleLix.AlarmGrid.Entity.Configuration.FilterList);
            this.filterListBindingSource.AddingNew += new System.ComponentModel.AddingNewEventHandler(this.filterListBindingSource_AddingNew);
            // 
            // btnDeleteFilter
            // 
            resources.ApplyResources(this.btnDeleteFilter, "btnDeleteFilter");
            this.btnDeleteFilter.BackColor = System.Drawing.SystemColors.Control;
            this.btnDeleteFilter.FlatAppearance.BorderSize = 0;
            this.btnDeleteFilter.Image = global::ElleLix.AlarmGrid.Properties.Resources.Delete_2_16x16;
            this.btnDeleteFilter.Name = "btnDeleteFilter";
            this.toolTip1.SetToolTip(this.btnDeleteFilter, resources.GetString("btnDeleteFilter.ToolTip"));
            this.btnDeleteFilter.UseVisualStyleBackColor = false;
            this.btnDeleteFilter.Click += new System.EventHandler(this.btnDeleteFilter_Click);
            // 
            // btnAddFilter
            // 
            resources.ApplyResources(this.btnAddFilter, "btnAddFilter");
            this.btnAddFilter.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddFilter.FlatAppearance.BorderSize = 0;
            this.btnAddFilter.Image = global::ElleLix.AlarmGrid.Properties.Resources.Add_2_16x16;
            this.btnAddFilter.Name = "btnAddFilter";
            this.toolTip1.SetToolTip(this.btnAddFilter, resources.GetString("btnAddFilter.ToolTip"));
            this.btnAddFilter.UseVisualStyleBackColor = false;
            this.btnAddFilter.Click += new System.EventHandler(this.btnAddFilter_Click);
            // 
            // QueryCollapseButton
            // 
            resources.ApplyResources(this.QueryCollapseButton, "QueryCollapseButton");
            this.QueryCollapseButton.Image = global::ElleLix.AlarmGrid.Properties.Resources.Query_Filters_Collapse20;
            this.QueryCollapseButton.Name = "QueryCollapseButton";
            this.toolTip1.SetToolTip(this.QueryCollapseButton, resources.GetString("QueryCollapseButton.ToolTip"));
            this.QueryCollapseButton.UseVisualStyleBackColor = true;
            this.QueryCollapseButton.Click += new System.EventHandler(this.QueryCollapseButton_Click);
            // 
            // FilterCollapseButton
            // 
            resources.ApplyResources(this.FilterCollapseButton, "FilterCollapseButton");
            this.FilterCollapseButton.Image = global::ElleLix.AlarmGrid.Properties.Resources.Query_Filters_Collapse20;
            this.FilterCollapseButton.Name = "FilterCollapseButton";
            this.toolTip1.SetToolTip(this.FilterCollapseButton, resources.GetString("FilterCollapseButton.ToolTip"));
            this.FilterCollapseButton.UseVisualStyleBackColor = true;
            this.FilterCollapseButton.Click += new System.EventHandler(this.FilterCollapseButton_Click);
            // 
            // dgFilters
            // 
            this.dgFilters.AllowUserToAddRows = false;
            this.dgFilters.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgFilters, "dgFilters");
            this.dgFilters.AutoGenerateColumns = false;
            this.dgFilters.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgFilters.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgFilters.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgFilters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFilters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsSelected,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewDisableButtonColumn2});
            this.dgFilters.DataSource = this.filterListBindingSource;
            this.dgFilters.MultiSelect = false;
            this.dgFilters.Name = "dgFilters";
            this.dgFilters.RowHeadersVisible = false;
            this.dgFilters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgFilters.StandardTab = true;
            this.dgFilters.VirtualMode = true;
            this.dgFilters.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_CellClick);
            this.dgFilters.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_CellContentClick);
            this.dgFilters.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgFilters_CellMouseDown);
            this.dgFilters.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_CellMouseEnter);
            this.dgFilters.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_CellMouseLeave);
            this.dgFilters.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgFilters_CellMouseUp);
            this.dgFilters.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgFilters_DataBindingComplete);
            this.dgFilters.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_RowEnter);
            this.dgFilters.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFilters_RowLeave);
            this.dgFilters.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgFilters_RowPostPaint);
            this.dgFilters.SelectionChanged += new System.EventHandler(this.dgFilters_SelectionChanged);
            // 
            // IsSelected
            // 
            this.IsSelected.DataPropertyName = "IsSelected";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.NullValue = false;
            this.IsSelected.DefaultCellStyle = dataGridViewCellStyle6;
            this.IsSelected.FillWeight = 14.467F;
            resources.ApplyResources(this.IsSelected, "IsSelected");
            this.IsSelected.Name = "IsSelected";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "DisplayName";
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn1.FillWeight = 73.11703F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FilterCriteria";
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn2.FillWeight = 175.4809F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewDisableButtonColumn2
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.NullValue = "...";
            this.dataGridViewDisableButtonColumn2.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewDisableButtonColumn2.FillWeight = 21.93511F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn2, "dataGridViewDisableButtonColumn2");
            this.dataGridViewDisableButtonColumn2.Name = "dataGridViewDisableButtonColumn2";
            this.dataGridViewDisableButtonColumn2.ReadOnly = true;
            this.dataGridViewDisableButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDisableButtonColumn2.Text = "detail";
            // 
            // lblPageName
            // 
            resources.ApplyResources(this.lblPageName, "lblPageName");
            this.lblPageName.Name = "lblPageName";
            // 
            // dataGridViewDisableButtonColumn1
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.NullValue = "...";
            this.dataGridViewDisableButtonColumn1.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewDisableButtonColumn1.FillWeight = 15F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn1, "dataGridViewDisableButtonColumn1");
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            this.dataGridViewDisableButtonColumn1.ReadOnly = true;
            this.dataGridViewDisableButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDisableButtonColumn1.Text = "detail";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.QueryCollapseButton);
            this.panel1.Controls.Add(this.selectedQuery);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.dgQueries);
            this.panel1.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // selectedQuery
            // 
            this.selectedQuery.AutoEllipsis = true;
            resources.ApplyResources(this.selectedQuery, "selectedQuery");
            this.selectedQuery.Name = "selectedQuery";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblQueryFilters);
            this.panel2.Controls.Add(this.lblPageName);
            this.panel2.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.btnImport);
            this.panel3.Controls.Add(this.btnExport);
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.selectedFilter);
            this.panel4.Controls.Add(this.FilterCollapseButton);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.btnDeleteFilter);
            this.panel4.Controls.Add(this.dgFilters);
            this.panel4.Controls.Add(this.btnAddFilter);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // selectedFilter
            // 
            this.selectedFilter.AutoEllipsis = true;
            resources.ApplyResources(this.selectedFilter, "selectedFilter");
            this.selectedFilter.Name = "selectedFilter";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // QueryFiltersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "QueryFiltersControl";
            this.VisibleChanged += new System.EventHandler(this.QueryFiltersControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dgQueries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.queryListBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterListBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgFilters)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
