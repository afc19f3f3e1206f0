/*
 * Configures the columns of an alarm grid. A DataGridView lists each column with a visibility
 * checkbox, an editable display name and width, a read-only original name and a hidden internal
 * name, while an UltraGrid below previews the result and a sorting control holds up to four sort
 * keys. LoadData, the Reset button and the grid control's PropertyChanged event each reconcile the
 * grid control's columns with its default list, then run BindColumnsList, RemoveColumns4His into
 * the sorting control, BindPreviewColumns and ctlSorting_DoSortChangedEvent, in that order. Edits
 * flow both ways: list changes rebuild the preview, and dragging or sorting in the preview
 * rewrites the list or the sort keys. Boolean flags silence the event handlers while the code
 * itself writes to either grid, and preview rebuilds push the unsaved columns into the grid
 * control until SaveData or Cancel restores the snapshot taken when GridControl was first set.
 */
namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ElleLix.AlarmGrid.Common.Constants;
    using ElleLix.AlarmGrid.Common.Util;
    using ElleLix.AlarmGrid.Entity.Configuration;
    using ElleLix.AlarmGrid.UI.Shared.Util;
    using ElleLix.AlarmGrid.UI.Grid;
    using ElleLix.AlarmGrid.UI.UnredoEntity;
    using ArchestrA.Security;
    using Infragistics.Win;
    using ElleLix.AlarmGrid.UI.CommonControl;
    using ElleLix.AlarmGrid.UI.Grid.Properties;
    using System.ComponentModel;
    using ElleLix.Visualization.GraphicLibraryPublic;
    using SortOrder = ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder;
    using SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator;


    partial class ColumnsDetailControl : System.Windows.Forms.UserControl, IBaseControl, ICustomConfigurationControl
    {

        #region Fields

        /// <summary>
        /// Cell positions in dgColumns rows: the designer's checkbox column first, then the four
        /// columns of the table built in BindColumnsList, in the order they are added there
        /// (display name, width, original name, internal name).
        /// </summary>
        private const int CHECKBOX_CELL_INDEX = 0;

        private const int DISPLAY_NAME_CELL_INDEX = 1;

        private const int WIDTH_CELL_INDEX = 2;

        private const int ORIGINAL_NAME_CELL_INDEX = 3;

        private const int COLUMN_NAME_CELL_INDEX = 4;

        /// <summary>
        /// Names of the data-table columns behind dgColumns; GetColumnList reads the original name
        /// through its column name rather than through a cell index.
        /// </summary>
        private const string COLUMN_DISPLAY_NAME = "DisplayName";

        private const string COLUMN_WIDTH = "Width";

        private const string COLUMN_ORIGINAL_NAME = "OriginalName";

        /// <summary>
        /// Internal column key; its grid column is hidden, and its cell value identifies a row
        /// whatever its display name is.
        /// </summary>
        private const string COLUMN_NAME = "ColumnName";

        /// <summary>
        /// Only the first three sort keys of the preview grid are copied back into the sorting
        /// control by grdPreview_AfterSortChange, although ctlSorting_DoSortChangedEvent applies up
        /// to four.
        /// </summary>
        private const int SORT_COLUMNS_COUNT = 3;

        /// <summary>
        /// Strings stored in the checkbox cells; they match the TrueValue and FalseValue set on the
        /// checkbox column, and GetColumnList compares against TRUE_VALUE to decide visibility.
        /// </summary>
        private const string TRUE_VALUE = "true";

        private const string FALSE_VALUE = "false";

        /// <summary>
        /// True while a full reload runs, and starts true until the first load ends;
        /// dgColumns_CellValueChanged, dgColumns_CellValidating and both preview handlers do
        /// nothing while it is set.
        /// </summary>
        private bool isLoading = true;

        /// <summary>
        /// Set only inside ExchangeDataRow so the per-cell writes of a row swap do not each rebuild
        /// the preview; the caller rebuilds it once afterwards.
        /// </summary>
        private bool isMoving = false;

        /// <summary>
        /// Set while grdPreview_AfterColPosChanged rewrites dgColumns from the preview, so
        /// dgColumns_CellValueChanged does not rebuild the preview that is being read.
        /// </summary>
        private bool isPreviewedGridIsChanged = false;

        /// <summary>
        /// Set while this code rebinds or re-sorts grdPreview; grdPreview_AfterColPosChanged and
        /// grdPreview_AfterSortChange ignore the events this raises.
        /// </summary>
        private bool isPreviewDataBinding = false;

        /// <summary>
        /// Cell validation switch: off when the pointer enters Reset or leaves the control, on
        /// again when it enters dgColumns, the move buttons or the sorting control, so an invalid
        /// pending cell does not cancel leaving dgColumns while Reset is clicked.
        /// </summary>
        private bool isNeedValidate = true;

        /// <summary>
        /// Set by the grid control's modeChanged event; the next MyHandler passes it to the sorting
        /// control, skips reloading the sort keys from the grid control, and clears it.
        /// </summary>
        private bool isModeChanged = false;

        /// <summary>
        /// Set from outside this class; MyHandler hands it to the sorting control, writes the
        /// sorting control's keys back to the grid control when it is true, then clears it.
        /// </summary>
        internal bool isRuntimeModeChanged = false;

        /// <summary>
        /// Grid control being configured; assigned through GridControl, which also subscribes to
        /// its events.
        /// </summary>
        private AlarmGrid.UI.Grid.AlarmClient m_gridControl = null;

        /// <summary>
        /// Makes the GridControl setter subscribe and take its backup only once; Dispose
        /// unsubscribes only when it is true.
        /// </summary>
        private bool eventHandlerSet = false;

        /// <summary>
        /// Result of the last Validate run, exposed through HasErrors.
        /// </summary>
        private bool m_haserror = false;
        #endregion
        #region Code
        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnsDetailControl()
        {
            InitializeComponent();
            // Mono's check-box cell knows bool values only (see TextCheckBoxCell).
            if (Type.GetType("Mono.Runtime") != null)
                ColumnName.CellTemplate = new TextCheckBoxCell { TrueValue = ColumnName.TrueValue, FalseValue = ColumnName.FalseValue };

            // The sorting control raises this whenever its keys change, which reapplies them to
            // the preview grid; Dispose removes the same handler.
            this.ctlSorting.DoSortChangedEvent += new AlarmGrid.UI.CommonControl.SortingControl.DoSortChanged(this.ctlSorting_DoSortChangedEvent);           
        }


        /// <summary>
        /// Only records the mode change; MyHandler acts on it the next time the grid control raises
        /// PropertyChanged.
        /// </summary>
        public void ModeChangedHandler()
        {
           isModeChanged = true;
        }
        /// <summary>
        /// Runs on each PropertyChanged of the grid control. Current columns whose names are not in
        /// the sender's default list are dropped, defaults not yet present are appended at the end,
        /// and surviving columns keep their settings and order. Sort keys are reloaded from the
        /// grid control unless a mode change was flagged.
        /// </summary>
        public void MyHandler(object sender, PropertyChangedEventArgs e)
        {
            isLoading = true;

            // Hands the pending design-time mode change to the sorting control before it receives
            // the new columns and keys.
            ctlSorting.m_isDesignTimeModeChanged = isModeChanged;

            #region MyRegion
            List<Column> columnList = GridControl.ColumnsManager.GetColumnList();

            

            List<Column> newColumnList = (sender as AlarmClient).BuildDefaultColumnList();

            // Removal matches names exactly, while the append step below ignores case; a column
            // whose name differs from its default only in case is therefore dropped here and the
            // default version appended.
            List<Column> removedColumnList = columnList.FindAll(delegate (Column myColumn)
            {
                if (!IsColumnExists(newColumnList, myColumn.ColumnName)) { return true; }
                return false;
            });


            foreach (Column column in removedColumnList)
            {
                if (!columnList.Contains(column))
                {
                    column.Order = 0;
                }

                columnList.Remove(column);
            }



            List<Column> additionalColumnList;

            // Example: current columns A, B, X with defaults A, B, C: X was removed above, C is
            // missing and gets appended, giving A, B, C.
            additionalColumnList = newColumnList
                .Where(x => !columnList.Any(y => y.ColumnName.Equals(x.ColumnName, StringComparison.CurrentCultureIgnoreCase)))
                .ToList();


            foreach (Column column in additionalColumnList)
            {
                columnList.Add(column);
            }
            #endregion
            BindColumnsList(columnList);

            // The sorting control gets clones with AlarmID left out, so changes it makes to its
            // list do not touch the columns bound to the grid.
            ctlSorting.ColumnList = RemoveColumns4His(columnList);

                // Skipped after a mode change, so the keys already in the sorting control are kept
                // instead of being overwritten with the grid control's.
                if (!isModeChanged)
                {
                ctlSorting.m_isRunTimeModeChanged = isRuntimeModeChanged;
                //bind sorting

                ctlSorting.SortColumn = GridControl.SortColumn_Internal;
                if (isRuntimeModeChanged)
                {
                    // Writes back whatever the sorting control holds after taking the grid's keys
                    // with its run-time flag set.
                    GridControl.SortColumn_Internal = ctlSorting.SortColumn;
                }
                ctlSorting.SortOrder = GridControl.SortOrder;
                isRuntimeModeChanged = false;
            }

            isModeChanged = false;

            // The preview is rebuilt before its sort is reapplied, because the sort keys are added
            // by column key and need the columns bound just before.
            BindPreviewColumns();
            ctlSorting_DoSortChangedEvent();


            isLoading = false;
        }

        /// <summary>
        /// Is the column already exist
        /// </summary>
        /// <param name="columnList"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private bool IsColumnExists(List<Column> columnList, string columnName)
        {
            // Exact, case-sensitive name match; an empty list gives false.
            foreach (Column column in columnList)
            {
                if (column.ColumnName == columnName)
                {
                    return true;
                }
            }

            return false;
        }



		/// <summary>
        /// bing sorting fields to preview grid
        /// </summary>
        public void ctlSorting_DoSortChangedEvent()
        {
            // Clears the preview's sort and adds each non-empty key in priority order with its
            // direction from SortOrder. Any exception while adding is swallowed, and keys added
            // before it stay in effect.
            try
            {
                // Keeps grdPreview_AfterSortChange from copying these sort changes back into the
                // sorting control.
                isPreviewDataBinding = true;
                this.grdPreview.DisplayLayout.Bands[0].SortedColumns.Clear();
                if (!string.IsNullOrEmpty(ctlSorting.SortColumn.First))
                {
                    this.grdPreview.DisplayLayout.Bands[0].SortedColumns.Add(ctlSorting.SortColumn.First, ctlSorting.SortOrder.First);
                }

                if (!string.IsNullOrEmpty(ctlSorting.SortColumn.Second))
                {
                    this.grdPreview.DisplayLayout.Bands[0].SortedColumns.Add(ctlSorting.SortColumn.Second, ctlSorting.SortOrder.Second);
                }

                if (!string.IsNullOrEmpty(ctlSorting.SortColumn.Third))
                {
                    this.grdPreview.DisplayLayout.Bands[0].SortedColumns.Add(ctlSorting.SortColumn.Third, ctlSorting.SortOrder.Third);
                }

                if (!string.IsNullOrEmpty(ctlSorting.SortColumn.Fourth))
                {
                    this.grdPreview.DisplayLayout.Bands[0].SortedColumns.Add(ctlSorting.SortColumn.Fourth, ctlSorting.SortOrder.Fourth);
                }
                isPreviewDataBinding = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// reset the detail view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Rebuilds the list from the defaults only, dropping every edit made in this control;
            // the sort keys already in the sorting control are left as they are and reapplied to
            // the preview.
            isLoading = true;
            //get default columns, the columns are according to language
            List<Column> columnList = GridControl.BuildDefaultColumnList();


            // Whether REST columns are present is judged by the first one only: with REST
            // retrieval on and that column absent, all REST columns are appended; with it off and
            // that column present, all are removed.
            if (GridControl.RetrieveUsingREST && GridControl.RESTColumns!= null && !IsColumnExists(columnList, GridControl.RESTColumns[0].ColumnName))
            {
                foreach (Column restColumn in GridControl.RESTColumns)
                {
                    columnList.Add(restColumn);

                }
                
                
            }
            else if(!GridControl.RetrieveUsingREST && GridControl.RESTColumns != null && IsColumnExists(columnList, GridControl.RESTColumns[0].ColumnName))
            {
                foreach (Column restColumn in GridControl.RESTColumns)
                {

                    columnList.Remove(restColumn);
                }
            }

            BindColumnsList(columnList);

            ctlSorting.ColumnList = RemoveColumns4His(columnList);

            BindPreviewColumns();
            ctlSorting_DoSortChangedEvent();

            isLoading = false;
        }



        /// <summary>
        /// Remove unwanted columns in the historical or distirbute
        /// </summary>
        /// <param name="columnList"></param>
        private List<Column> RemoveColumns4His(List<Column> columnList)
        {
            // Returns clones, not the input objects, leaving out each AlarmID column (compared
            // ignoring case); the input list is not changed.
            List<Column> rtList = new List<Column>();
            if (!GridControl.IsDistributeAlarm())
            {
                foreach (Column column in columnList)
                {
                    if (string.Compare(column.ColumnName, "AlarmID", true) != 0)
                    {
                        rtList.Add(column.Clone() as Column);
                    }
                }
            }
            else
            {
                foreach (Column column in columnList)
                {
                    if (string.Compare(column.ColumnName, "AlarmID", true) != 0)
                    {
                        rtList.Add(column.Clone() as Column);
                    }
                }
            }

         
           
            return rtList;
        }
        #region

        /// <summary>
        /// move up more one column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // Row 0 cannot move up; otherwise the two rows swap cell values, the preview is
            // rebuilt once, and the current cell and selection follow the moved column to index -
            // 1.
            int index = dgColumns.CurrentRow.Index;
            if (index <= 0)
            {
                return;
            }

            ExchangeDataRow(index, index - 1);

            BindPreviewColumns();
            // Moving the current cell to the new position lets a second click keep moving the same
            // column.
            dgColumns.CurrentCell = dgColumns[0, index - 1];
        
            dgColumns.Rows[index].Selected = false;
            dgColumns.Rows[index - 1].Selected = true;
        }

        /// <summary>
        /// move down one row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            int index = dgColumns.CurrentRow.Index;
            if (index < 0)
            {
                return;
            }

            // BindColumnsList places the hidden rows (AlarmID, InAlarm, AckState) last, so the
            // last visible row has index visible count - 1 and nothing moves into the hidden
            // block. Example: 10 rows with 2 hidden give a count of 8, so row 7 stops.
            if (index == GetVisibleRowCount() - 1)
            {
                return;
            }

            ExchangeDataRow(index, index + 1);

            BindPreviewColumns();
            dgColumns.CurrentCell = dgColumns[0, index + 1];

            dgColumns.Rows[index].Selected = false;
            dgColumns.Rows[index + 1].Selected = true;
        }


        /// <summary>
        /// get the count of visible rows
        /// </summary>
        /// <returns></returns>
        private int GetVisibleRowCount()
        {
            // Counts the rows not hidden by BindColumnsList.
            int totalRowCount = 0;
            foreach (DataGridViewRow currRow in dgColumns.Rows)
            {
                if (currRow.Visible)
                {
                    totalRowCount += 1;
                }
            }

            return totalRowCount;
        }

        /// <summary>
        /// Load data
        /// </summary>
        public void LoadData()
        {
            // Reconciles the grid control's columns with its mode: historical mode drops InAlarm
            // and AckState; otherwise, when State is present but not all three are, InAlarm and
            // AckState are taken from the defaults. REST columns are then appended, or columns
            // missing from the defaults pruned, before the usual binding sequence.
            isLoading = true;

            List<Column> columnList = GridControl.ColumnsManager.GetColumnList();
            // Keyed by upper-cased name, so a second column whose name matches one of the three
            // ignoring case makes Add throw.
            Dictionary<string, Column> removedColumnList = new Dictionary<string, Column>();
            List<Column> newColumnList = GridControl.BuildDefaultColumnList();

            foreach (Column column in columnList)
            {
                if (column.ColumnName.Equals("InAlarm", StringComparison.CurrentCultureIgnoreCase)
                    || column.ColumnName.Equals("AckState", StringComparison.CurrentCultureIgnoreCase)
                    || column.ColumnName.Equals("State", StringComparison.CurrentCultureIgnoreCase))
                {
                    removedColumnList.Add(column.ColumnName.ToUpper(), column);
                }
            }

            if (GridControl.isHistoricalMode)
            {
                if (removedColumnList != null && removedColumnList.Count > 0)
                {



                    if (removedColumnList.ContainsKey("InAlarm".ToUpper()))
                    {
                        columnList.Remove(removedColumnList["InAlarm".ToUpper()]);
                    }

                    if (removedColumnList.ContainsKey("AckState".ToUpper()))
                    {
                        columnList.Remove(removedColumnList["AckState".ToUpper()]);
                    }
                }
            }
            else
            {
                //start editing runtime alarm object
                if (removedColumnList != null && removedColumnList.Count != 3)//State is not enabled at previous mode
                {
                    // Example: only State present (count 1, not 3), so InAlarm and AckState are
                    // appended from the default list.
                    if (removedColumnList.ContainsKey("State".ToUpper()))
                    {
                        foreach (Column column in newColumnList)
                        {
                            if (column.ColumnName.Equals("InAlarm", StringComparison.CurrentCultureIgnoreCase)
                                || column.ColumnName.Equals("AckState", StringComparison.CurrentCultureIgnoreCase))
                            {
                                columnList.Add(column);
                            }
                        }

                    }
                }
            }

            // The pruning branch runs whenever this condition fails, including REST retrieval on
            // with the first REST column already present; with REST on and that column missing,
            // only the REST columns are appended and nothing is pruned.
            if (GridControl.RetrieveUsingREST && !IsColumnExists(columnList, GridControl.RESTColumns[0].ColumnName))
            {
                foreach (Column restColumn in GridControl.RESTColumns)
                {
                    columnList.Add(restColumn);
                }
            }
            else
            {

                List<Column> removedColumnList1 = columnList.FindAll(delegate (Column myColumn)
                {
                    if (!IsColumnExists(newColumnList, myColumn.ColumnName)) { return true; }
                    return false;
                });


                foreach (Column column in removedColumnList1)
                {
                    if (!columnList.Contains(column))
                    {
                        column.Order = 0;
                    }

                    columnList.Remove(column);
                }
            }

            BindColumnsList(columnList);

            ctlSorting.ColumnList = RemoveColumns4His(columnList);

            // Unlike MyHandler, the sort keys are always reloaded from the grid control here.
            ctlSorting.SortColumn = GridControl.SortColumn_Internal;
            ctlSorting.SortOrder = GridControl.SortOrder;

            

            BindPreviewColumns();
            ctlSorting_DoSortChangedEvent();

            isLoading = false;
        }

        /// <summary>
        /// Bind the column list to design view's datagrid
        /// </summary>
        /// <param name="columnList"></param>
        private void BindColumnsList(List<Column> columnList)
        {
            //create table
            System.Data.DataTable tab = new System.Data.DataTable("tab");

      
            System.Data.DataColumn cn1 = new System.Data.DataColumn(COLUMN_DISPLAY_NAME);
            System.Data.DataColumn cn2 = new System.Data.DataColumn(COLUMN_WIDTH);
            System.Data.DataColumn cn3 = new System.Data.DataColumn(COLUMN_ORIGINAL_NAME);
            System.Data.DataColumn cn4 = new System.Data.DataColumn(COLUMN_NAME);

            tab.Columns.Add(cn1);
            tab.Columns.Add(cn2);
            tab.Columns.Add(cn3);
            tab.Columns.Add(cn4);

            // columnList2 follows the table's row order (normal columns, then hidden ones) so the
            // checkbox loop below can index it by row.
            List<Column> columnList2 = new List<Column>();
            List<Column> hiddenList = new List<Column>();
            //create rows and add them to the table
            foreach (Column column in columnList)
            {
                // These names match exactly and case-sensitively; their rows are collected to go
                // after all others.
                if (column.ColumnName.Equals("AlarmID") || column.ColumnName.Equals("InAlarm") || column.ColumnName.Equals("AckState"))
                {
                    hiddenList.Add(column);
                    continue;
                }
                    
                System.Data.DataRow newRow = tab.NewRow();
                newRow[COLUMN_DISPLAY_NAME] = column.DisplayName;
                newRow[COLUMN_WIDTH] = column.Width;
                newRow[COLUMN_ORIGINAL_NAME] = column.OriginalDisplayName;
                newRow[COLUMN_NAME] = column.ColumnName;

                tab.Rows.Add(newRow);
                columnList2.Add(column);
            }
            if (hiddenList != null)
            {
                foreach (Column column in hiddenList)
                {

                    System.Data.DataRow newRow = tab.NewRow();
                    newRow[COLUMN_DISPLAY_NAME] = column.DisplayName;
                    newRow[COLUMN_WIDTH] = column.Width;
                    newRow[COLUMN_ORIGINAL_NAME] = column.OriginalDisplayName;
                    newRow[COLUMN_NAME] = column.ColumnName;


                    // InsertAt with a position past the end appends the row, so hidden columns
                    // keep their relative order at the bottom.
                    tab.Rows.InsertAt(newRow, tab.Rows.Count + 1);
                    columnList2.Add(column);
                }

            }
            //set the datasource 
            dgColumns.DataSource = tab;

            //define the style
            dgColumns.Columns[CHECKBOX_CELL_INDEX].Width = 30;
            // These widths are the base values ColumnsDetailControl_Resize scales up from; sorting
            // is disabled on each column so row order always equals column order.
            dgColumns.Columns[CHECKBOX_CELL_INDEX].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgColumns.Columns[DISPLAY_NAME_CELL_INDEX].Width = 100;
            dgColumns.Columns[DISPLAY_NAME_CELL_INDEX].HeaderText = DisplayName.Text;
            dgColumns.Columns[DISPLAY_NAME_CELL_INDEX].SortMode = DataGridViewColumnSortMode.NotSortable;
            (dgColumns.Columns[DISPLAY_NAME_CELL_INDEX] as DataGridViewTextBoxColumn).MaxInputLength = 32;
            dgColumns.Columns[WIDTH_CELL_INDEX].Width = 40;
            dgColumns.Columns[WIDTH_CELL_INDEX].HeaderText = WidthName.Text;
            // Width values are parsed as int; MaxInputLength 3 and WidthColumn_KeyPress keep typed
            // input to at most three digits.
            dgColumns.Columns[WIDTH_CELL_INDEX].ValueType = typeof(int);
            dgColumns.Columns[WIDTH_CELL_INDEX].SortMode = DataGridViewColumnSortMode.NotSortable;
            (dgColumns.Columns[WIDTH_CELL_INDEX] as DataGridViewTextBoxColumn).MaxInputLength = 3;
            dgColumns.Columns[ORIGINAL_NAME_CELL_INDEX].Width = 100;
            dgColumns.Columns[ORIGINAL_NAME_CELL_INDEX].HeaderText = OriginalDisplayName.Text;
            // The original name is shown for reference only.
            dgColumns.Columns[ORIGINAL_NAME_CELL_INDEX].ReadOnly = true;
            dgColumns.Columns[ORIGINAL_NAME_CELL_INDEX].SortMode = DataGridViewColumnSortMode.NotSortable;
            // Guarded so repeated binds do not add the checkbox column twice.
            if (!dgColumns.Columns.Contains(ColumnName))
            {
                this.dgColumns.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnName});
            }
            // The internal-name cells stay readable by GetColumnList, validation and the hiding
            // below even though the column is hidden.
            dgColumns.Columns[COLUMN_NAME_CELL_INDEX].Visible = false;
            //define content of checkbox
            int totalNumb = dgColumns.Rows.Count;
            // Loops over grid rows but fills only those with a matching entry in columnList2.
            for (int i = 0; i <= totalNumb - 1; i++)
            {

                if (i < columnList2.Count)
                {
                    WTSUtil.WriteLog(columnList2[i].ColumnName + ":" + columnList2[i].IsVisible.ToString());
                    if (columnList2[i].IsVisible)
                    {
                        dgColumns.Rows[i].Cells[CHECKBOX_CELL_INDEX].Value = TRUE_VALUE;
                    }
                    else
                    {
                        dgColumns.Rows[i].Cells[CHECKBOX_CELL_INDEX].Value = FALSE_VALUE;
                    }
                    // Same exact-case names as above, so the rows moved to the bottom are also
                    // hidden from the user.
                    if (dgColumns.Rows[i].Cells[COLUMN_NAME_CELL_INDEX].Value.Equals("AlarmID"))
                    {
                        dgColumns.Rows[i].Visible = false;
                    }
                    if (dgColumns.Rows[i].Cells[COLUMN_NAME_CELL_INDEX].Value.Equals("InAlarm"))
                    {
                        dgColumns.Rows[i].Visible = false;
                    }
                    if (dgColumns.Rows[i].Cells[COLUMN_NAME_CELL_INDEX].Value.Equals("AckState"))
                    {
                        dgColumns.Rows[i].Visible = false;
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// save column detail
        /// </summary>
        public void SaveData()
        {
            //save sorting order
            try
            {
                // A UserException from the sorting control is shown and rethrown, so nothing below
                // runs.
                ctlSorting.SaveSortOrder();
            }
            catch (Common.Exception.UserException ex)
            {
                MessageUtil.DisplayErrorMessage(ex.Message);
                throw ex;
            }

            //get changed column list
            List<Column> columnList = GetColumnList();
            //set column entity
            ColumnsDetailEntity columnsDetailEntity = new ColumnsDetailEntity();
            // The sort keys come from the sorting control after SaveSortOrder, not from the
            // preview grid.
            columnsDetailEntity.ColumnList = columnList;
            columnsDetailEntity.SortColumn = ctlSorting.SortColumn;
            columnsDetailEntity.SortOrder = ctlSorting.SortOrder;
            //set the column entity to save; the preview put the unsaved columns into the grid, so the
            //columns as they were before the edit go back first and the undo entry holds them
            GridControl.ColumnsManager.AddColumnListToContext(GridControl.LastSavedValues);
            GridControl.ColumnsDetailEntity = columnsDetailEntity;

            //bind the column list to related classes
            GridControl.ColumnsManager.BindColumns();
        }


        #region datagrid

        /// <summary>
        /// get the column list which had been customized
        /// </summary>
        /// <returns></returns>
        private List<Column> GetColumnList()
        {
            // Builds new Column objects from every row, hidden ones included, in row order; Order
            // is not set. A missing checkbox value counts as unchecked, a width that is not a
            // positive integer keeps Column's default, and the type comes from the grid control's
            // current list.
            List<Column> columnList = new List<Column>();
            foreach (DataGridViewRow dr in dgColumns.Rows)
            {
                Column column = new Column();
                if (dr.Cells[CHECKBOX_CELL_INDEX].Value != null)
                {
                    column.IsVisible = dr.Cells[CHECKBOX_CELL_INDEX].Value.ToString().Equals(TRUE_VALUE);
                }
                else
                {
                    column.IsVisible = false;
                }
               
                column.DisplayName = dr.Cells[DISPLAY_NAME_CELL_INDEX].Value.ToString();
                if (StringUtil.IsPositiveInteger(dr.Cells[WIDTH_CELL_INDEX].Value.ToString()))
                {
                    column.Width = int.Parse(dr.Cells[WIDTH_CELL_INDEX].Value.ToString());
                }

                column.ColumnName = dr.Cells[COLUMN_NAME_CELL_INDEX].Value.ToString();
                column.Type = GetColumnType(column.ColumnName);
                // Read through the column name rather than an index.
                column.OriginalDisplayName = dr.Cells[COLUMN_ORIGINAL_NAME].Value.ToString();
                
                // The three internal columns are always returned as not visible, whatever their
                // checkbox holds.
                if (column.ColumnName.Equals("AlarmID") || column.ColumnName.Equals("InAlarm") || column.ColumnName.Equals("AckState"))
                {
                    column.IsVisible = false;
                }

                columnList.Add(column);
            }
            return columnList;
        }

        /// <summary>
        /// bind the column list get from datagrid to prview datagrid
        /// </summary>
        private void BindPreviewColumns()
        {
            // Builds an empty string table with one column per distinct name, so the preview shows
            // headers only, then applies visibility, width and caption from the list.
            isPreviewDataBinding = true;

            List<Column> columnList = GetColumnList();
            if (columnList.Count == 0)//when the dataTable loaded,columns is empty
            {
                return;
            }
            //create table
            System.Data.DataTable tab = new System.Data.DataTable("Table");

            //add columns to column collection
            foreach (Column column in columnList)
            {
                // A repeated name adds only one column.
                if (!tab.Columns.Contains(column.ColumnName))
                {
                    System.Data.DataColumn dc = new System.Data.DataColumn(column.ColumnName, typeof(string));
                    tab.Columns.Add(dc);                                        
                }
            }

            //first clear columns of preview datagrid cause it may load datasource success before
            this.grdPreview.DisplayLayout.Bands[0].Columns.ClearUnbound();
            //reset itemsource
            this.grdPreview.DataSource = null;
            this.grdPreview.DataSource = tab;

            //define the style
            int totalNumb = this.grdPreview.DisplayLayout.Bands[0].Columns.Count;
            // Band column i is paired with list entry i, which relies on the band's columns
            // following the table's column order.
            for (int i = 0; i <= totalNumb - 1; i++)
            {
                {
                    if (!columnList[i].IsVisible)
                    {
                        this.grdPreview.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                    }
                }
                //set width
                this.grdPreview.DisplayLayout.Bands[0].Columns[i].Width = columnList[i].Width;
                //set the header
                this.grdPreview.DisplayLayout.Bands[0].Columns[i].Header.Caption = columnList[i].DisplayName;
            }
            // Hidden again by key ignoring case, on top of the checkbox result above.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn column in this.grdPreview.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key.ToLower().Equals("alarmid") || column.Key.ToLower().Equals("ackstate") || column.Key.ToLower().Equals("inalarm"))
                {
                    column.Hidden = true;
                }
            }
            // The edited list goes into the grid control's context on each rebuild that reaches
            // this point; SaveData and Cancel restore the backup taken in the GridControl setter.
            GridControl.ColumnsManager.AddColumnListToContext(columnList);
            isPreviewDataBinding = false;
        }

        /// <summary>
        /// move data to upper row
        /// </summary>
        /// <param name="fisrtRowIndex"></param>
        /// <param name="secondRowIndex"></param>
        private void ExchangeDataRow(int fisrtRowIndex, int secondRowIndex)
        {
            // Swaps every cell of the two rows, including the checkbox and the hidden internal
            // name, so the whole column definition moves; values are stored back as strings.
            isMoving = true;
            string[] strFirstRow = new string[dgColumns.ColumnCount];
            for (int i = 0; i < dgColumns.ColumnCount; i++)
            {
                strFirstRow[i] = dgColumns[i, fisrtRowIndex].Value.ToString();
                dgColumns[i, fisrtRowIndex].Value = dgColumns[i, secondRowIndex].Value;
                dgColumns[i, secondRowIndex].Value = strFirstRow[i];
            }
            isMoving = false;
        }

        /// <summary>
        /// bind Grid when the dgColumn changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Acts only on user edits; reloads, row swaps and rewrites from the preview are
            // excluded by the flags. Each change rebuilds the preview, refreshes the sorting
            // control's column choices from the edited list and revalidates.
            if (!isLoading && !isPreviewedGridIsChanged && !isMoving)
            {
                BindPreviewColumns();
                //refresh sorting list                
                ctlSorting.ColumnList = RemoveColumns4His(GetColumnList());
                // Resolves to this class's Validate, which hides the inherited one and recomputes
                // HasErrors.
                Validate();
            }
        }  

        /// <summary>
        /// validate cell data, display and width
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgColumns_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Either guard lets the cell be left with no checks.
            if (!isNeedValidate)
            {
                return;
            }
            if (isLoading)
            {
                return;
            }

            // Width must parse as an int from 1 to 1000. Example: 0 or "abc" shows the
            // positive-integer error, 1001 the upper-limit error, 1000 passes. Cancelling keeps
            // focus in the cell.
            if (e.ColumnIndex == WIDTH_CELL_INDEX)
            {
                int intWidth = 0;
                if (!int.TryParse(e.FormattedValue.ToString(), out intWidth)
                    || intWidth <= 0)
                {
                    e.Cancel = true;
                    MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_PositiveInteger", dgColumns.Columns[WIDTH_CELL_INDEX].HeaderText));
                }
                else
                    if (int.Parse(e.FormattedValue.ToString()) > 1000)
                    {
                        e.Cancel = true;
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_Less", dgColumns.Columns[WIDTH_CELL_INDEX].HeaderText, 1000));
                    }

            }
            else
                if (e.ColumnIndex == DISPLAY_NAME_CELL_INDEX)
                {
                    //if empty
                    if (string.IsNullOrEmpty(e.FormattedValue.ToString().Trim()))
                    {
                        // An empty or whitespace-only name is rejected; otherwise the duplicate
                        // check below compares the new text with the other rows' names ignoring
                        // case.
                        e.Cancel = true;
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_EmptyString", dgColumns.Columns[DISPLAY_NAME_CELL_INDEX].HeaderText));
                    }
                    else  //if duplicated
                        if (IsDisplayNameExists(dgColumns.Rows[e.RowIndex].Cells[COLUMN_NAME_CELL_INDEX].Value.ToString(), e.FormattedValue.ToString()))
                        {
                            e.Cancel = true;
                            MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_ColumnNameExists"));
                        }
                }
        }

        /// <summary>
        /// change the focus if the checkbox clicked,to update the detail tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgColumns_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A checkbox click alone does not end the cell edit; moving focus to the preview and
            // back ends it, so CellValueChanged fires and the preview and validation update.
            if (e.ColumnIndex == CHECKBOX_CELL_INDEX)
            {
                //change focus,force to refresh
                grdPreview.Focus();
                dgColumns.Focus();
            }
        }

        /// <summary>
        /// get the column list, width is get from the preview grid
        /// order is also get from the preview grid
        /// </summary>
        /// <returns></returns>
        private List<Column> GetPreviewColumns()
        {
           
            // Starts from the list rows and takes Order from the matching preview column's visible
            // position, matched by key ignoring case; width is taken only for visible columns, so
            // hidden ones keep their list width.
            List<Column> columnList = GetColumnList();            
            foreach (Column column in columnList)
            {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn ug in this.grdPreview.DisplayLayout.Bands[0].Columns)
                {
                    if (ug.Key.ToLower().Equals(column.ColumnName.ToLower()))
                    {
                        if (column.IsVisible)
                        {
                            column.Width = ug.Width;
                        }                        
                        column.Order = ug.Header.VisiblePosition;
                        break;
                    }
                }
            }
            // Sorted with Column's own comparison once Order is filled in; the caller rebinds the
            // list in this order.
            columnList.Sort();
            return columnList;
        }
        #endregion

        #region datagridView

        /// <summary>
        /// if the order of columns had been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdPreview_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e)
        {
            // A user drag in the preview rewrites the whole list in the preview's column order;
            // the flag stops the resulting cell changes from rebuilding the preview being read.
            if (!isLoading && !isPreviewDataBinding)
            {
                isPreviewedGridIsChanged = true;
                List<Column> columnList = GetPreviewColumns();

                BindColumnsList(columnList);
                isPreviewedGridIsChanged = false;
            }
        }


        /// <summary>
        /// Get column type
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private ColumnType GetColumnType(string columnName)
        {
            // Looks the name up ignoring case in the grid control's current list; String is
            // returned when that list is null or has no match.
            List<Column> gridColumnList = GridControl.ColumnsManager.GetColumnList();
            if (gridColumnList == null)
            {
                return ColumnType.String;
            }

            foreach (Column column in gridColumnList)
            {
                if (column.ColumnName.ToLower().Equals(columnName.ToLower()))
                {
                    return column.Type;
                }
            }

            return ColumnType.String;
        }

        /// <summary>
        /// Update sorting combo boxes after sort column changed in preview grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
         private void grdPreview_AfterSortChange(object sender, Infragistics.Win.UltraWinGrid.BandEventArgs e)
        {
            // Ignores sorts applied by ctlSorting_DoSortChangedEvent. A user header sort is copied
            // into a new SortColumn and SortOrder: at most the first three sorted columns, true
            // meaning ascending, with unused slots left at their defaults. Example: A descending
            // then B ascending give First = A with false and Second = B with true.
            if (isLoading || isPreviewDataBinding)
            {
                return;
            }
            int totalColumnNum = e.Band.SortedColumns.Count;
            SortColumn newSortColumn = new SortColumn(GridControl);
            SortOrder newSortColumnOrder = new SortOrder();

            for (int i = 0; i < totalColumnNum; ++i)
            {
                if (i >= SORT_COLUMNS_COUNT)
                {
                    break;
                }

                Infragistics.Win.UltraWinGrid.UltraGridColumn column = e.Band.SortedColumns[i];
                if (column != null)
                {
                    switch (i)
                    {
                        case 0:
                            newSortColumn.First = column.Key;
                            newSortColumnOrder.First = column.SortIndicator.Equals(SortIndicator.Ascending);
                            break;
                        case 1:
                            newSortColumn.Second = column.Key;
                            newSortColumnOrder.Second = column.SortIndicator.Equals(SortIndicator.Ascending);
                            break;
                        case 2:
                            newSortColumn.Third = column.Key;
                            newSortColumnOrder.Third = column.SortIndicator.Equals(SortIndicator.Ascending);
                            break;
                    }
                }
            }

            ctlSorting.SortColumn = newSortColumn;
            ctlSorting.SortOrder = newSortColumnOrder;
        }

        /// <summary>
        /// check if there is selected column
        /// </summary>
        /// <returns></returns>
        private bool IsAtLeastOneColumnChecked()
        {
            // Hidden rows are skipped, so the internal columns never satisfy the check even if
            // their checkbox holds true.
            foreach (DataGridViewRow dr in dgColumns.Rows)
            {
                if (!dr.Visible)
                { continue; }
                if (dr.Cells[CHECKBOX_CELL_INDEX].Value.ToString().Equals(TRUE_VALUE))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// check if display name is duplicated
        /// </summary>
        /// <param name="displayName"></param>
        /// <returns></returns>
        private bool IsDisplayNameExists(string currentColumnName, string displayName)
        {
            // Reads names from the rows as they stand, so during cell validation the edited cell
            // still holds its old text while the new text is passed in; the row itself is excluded
            // by exact internal name, and display names are compared ignoring case.
            List<Column> columnList = GetColumnList();
            foreach (Column column in columnList)
            {
                if (!column.ColumnName.Equals(currentColumnName))
                {
                    if (column.DisplayName.ToLower().Equals(displayName.ToLower()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Attaches the digit filter to whichever editing control is shown; WidthColumn_KeyPress
        /// checks that the current cell is in the width column, so other columns are not filtered.
        /// </summary>
        private void dgColumns_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            Control edit = e.Control;
            edit.KeyPress += new KeyPressEventHandler(this.WidthColumn_KeyPress);
        }

        private void WidthColumn_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (dgColumns.CurrentRow.Index >= 0 && dgColumns.CurrentCell.ColumnIndex == WIDTH_CELL_INDEX)
            {

                // Only digits and backspace (character code 8) are accepted; any other key press
                // is swallowed.
                if (!char.IsNumber(e.KeyChar) && e.KeyChar != 8)
                {

                    e.Handled = true;
   
                }
            }
        }

        #region Properties
        /// <summary>
        /// Setting a non-null control the first time subscribes to PropertyChanged and modeChanged
        /// and snapshots its REST flag and column list into LastSavedRetrieveUsingREST and
        /// LastSavedValues, which SaveData and Cancel restore. Later assignments only replace the
        /// reference.
        /// </summary>
        public AlarmGrid.UI.Grid.AlarmClient GridControl
        {
            get { return m_gridControl; }
            set 
            { 
                m_gridControl = value;
                if (value != null && !eventHandlerSet)  
                {
                    
                   
                    m_gridControl.PropertyChanged += new PropertyChangedEventHandler(this.MyHandler);
                 
                    eventHandlerSet = true;
                    //Backup the retrieve using REST attribute
                    GridControl.LastSavedRetrieveUsingREST = GridControl.RetrieveUsingREST;
                    //Backup the column list
                    GridControl.LastSavedValues = GridControl.ColumnsManager.GetColumnList();
                    m_gridControl.modeChanged += new AlarmClient.OnAlarmModeChanged(this.ModeChangedHandler);
                }
            
            
            }
        }
        #endregion

        #region IBaseControl Members

        /// <summary>
        /// Restores the snapshot from the GridControl setter into the grid control, undoing what
        /// BindPreviewColumns pushed; without a snapshot nothing changes.
        /// </summary>
        public void Cancel()
        {
            //If cancel is clicked, revert the last saved configutations in the AlarmClient
            if (GridControl.LastSavedValues != null)
            {

                //Set isHistorical mode last saved value
                int clientMode = GridControl.ClientMode;
                // Client modes 3 and above count as historical, any lower value as not historical.
                if (clientMode >= 3)
                    GridControl.isHistoricalMode = true;
                else
                    GridControl.isHistoricalMode = false;

                GridControl.RetrieveUsingREST = GridControl.LastSavedRetrieveUsingREST;
                GridControl.ColumnsManager.AddColumnListToContext(GridControl.LastSavedValues);

            }
        }

        /// <summary>
        /// Reloads from the grid control, dropping unsaved edits in the list.
        /// </summary>
        public void Clear()
        {

            LoadData();
        }

        /// <summary>
        /// Saves through SaveData; a UserException from the sort order reaches the caller.
        /// </summary>
        public void Commit()
        {
            SaveData();
        }

        /// <summary>
        /// Reflects the last Validate run; it starts false and is not recomputed when read.
        /// </summary>
        public bool HasErrors
        {
            get { return m_haserror; }
        }

        /// <summary>
        /// Loads the same way as Clear; the site argument is not used.
        /// </summary>
        public void Initialize(ICustomConfigurationSite editorSite)
        {
            LoadData();

        }

        #endregion
        public void UpdateThemeColors()
        {
            
        }
        /// <summary>
        /// Recomputes HasErrors in three stages, each run only while no error is found: at least
        /// one visible checked column, a valid sort order, then non-empty unique display names and
        /// positive widths. Colours are reset first so only the current failure stays highlighted.
        /// </summary>
        public void Validate()
        {
            ctlSorting.InitControlColor();


            // initialize the error status of color setting
            foreach (DataGridViewRow dr in dgColumns.Rows)
            {
                dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.SelectionBackColor = Color.Blue;
                dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.BackColor = Color.White;
                dr.Cells[WIDTH_CELL_INDEX].Style.SelectionBackColor = Color.Blue;
                dr.Cells[WIDTH_CELL_INDEX].Style.BackColor = Color.White;

            }

            m_haserror = !IsAtLeastOneColumnChecked();

            if (m_haserror)
            {
               
                // Red grid lines are the only marker for the no-checked-column case; the grey
                // value restores the normal look.
                dgColumns.GridColor = Color.Red;

            }
            else
            {
                dgColumns.GridColor = Color.FromArgb(192, 192, 192);
            }

            if(!m_haserror)
            {
                string ret = ctlSorting.ValidateSortOrder();
                if (string.IsNullOrEmpty(ret))
                {
                     m_haserror = false;
                }
                else
                {
                    m_haserror = true;
                }

            }

            // validate column details.
            if (!m_haserror)    // it's always before summary validation
            {
                m_haserror = !this.ValidateColumnDetails();
            }
           


        }

        #region Window Control Event

        /// <summary>
        /// Loads and then lays out once, because the resize logic needs the bound columns.
        /// </summary>
        private void ColumnsDetailControl_Load(object sender, EventArgs e)
        {
            LoadData();
            ColumnsDetailControl_Resize(sender, e);
        }

        private void btnReset_MouseEnter(object sender, EventArgs e)
        {
            isNeedValidate = false;
        }

        private void ColumnsDetailControl_MouseLeave(object sender, EventArgs e)
        {
            isNeedValidate = false;
        }

        private void dgColumns_MouseEnter(object sender, EventArgs e)
        {
            isNeedValidate = true;
        }

        /// <summary>
        /// Validate column details before summary validation.
        /// </summary>
        /// <returns></returns>
        private bool ValidateColumnDetails()
        {
            // Stops at the first faulty row, painting that cell red and returning false; hidden
            // rows are checked too. For a duplicate name, the first other row sharing it ignoring
            // case is painted as well. The colours stay until Validate resets them.
            string strDisplayName = "";
            string strWidth = "";
            foreach (DataGridViewRow dr in dgColumns.Rows)
            {
                strDisplayName = dr.Cells[DISPLAY_NAME_CELL_INDEX].Value.ToString();
                //empty
                if (string.IsNullOrEmpty(strDisplayName.Trim()))
                {
                    dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.SelectionBackColor = Color.Red;
                    dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.BackColor = Color.Red;
                    return false;
                }

                else if (IsDisplayNameExists(dr.Cells[COLUMN_NAME_CELL_INDEX].Value.ToString(), strDisplayName))
                {
                    dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.SelectionBackColor = Color.Red;
                    dr.Cells[DISPLAY_NAME_CELL_INDEX].Style.BackColor = Color.Red;

                    foreach (DataGridViewRow dr1 in dgColumns.Rows)
                    {
                        if (dr1.Cells[COLUMN_NAME_CELL_INDEX].Value.ToString().ToLower() != dr.Cells[COLUMN_NAME_CELL_INDEX].Value.ToString().ToLower()
                            && dr1.Cells[DISPLAY_NAME_CELL_INDEX].Value.ToString().ToLower() == strDisplayName.ToLower())
                        {
                            dr1.Cells[DISPLAY_NAME_CELL_INDEX].Style.SelectionBackColor = Color.Red;
                            dr1.Cells[DISPLAY_NAME_CELL_INDEX].Style.BackColor = Color.Red;
                            break;
                        }
                    }
                   

                    return false;
                }

                strWidth = dr.Cells[WIDTH_CELL_INDEX].Value.ToString();

                // Uses the same positive-integer test as GetColumnList; the 1000 limit of cell
                // validation is not checked here.
                if (string.IsNullOrEmpty(strWidth.Trim()) || (!StringUtil.IsPositiveInteger(strWidth)))
                {
                    dr.Cells[WIDTH_CELL_INDEX].Style.SelectionBackColor = Color.Red;
                    dr.Cells[WIDTH_CELL_INDEX].Style.BackColor = Color.Red;
                    return false;
                }


            }
            return true;
        }

        private void ColumnsDetailControl_Resize(object sender, EventArgs e)
        {
            // Needs the bound columns; before the first bind nothing is laid out.
            if (this.dgColumns.Columns.Count > 3)
            {
                int iGridWidth = 238;
                int iCheckBoxWidth = 30;
                int iDisplayWidth = 100;
                int iWidth = 40;
                int iOGWidth = 100;
                // Lays out from the preview width leftwards: sorting control at the right edge,
                // buttons 66 pixels left of it, the list filling the rest, and the preview 4
                // pixels above the bottom.
                this.grdPreview.Width = this.Width - 6;
                this.ctlSorting.Left = this.grdPreview.Width - ctlSorting.Width;
                this.btnReset.Left = this.ctlSorting.Left - 66;
                this.btnMoveDown.Left = this.btnReset.Left;
                this.btnMoveUp.Left = this.btnMoveDown.Left;
                this.dgColumns.Width = this.btnReset.Left - 6;
                this.grdPreview.Top = this.Height - this.grdPreview.Height - 4;
                this.dgColumns.Height = this.grdPreview.Top - dgColumns.Top - 4;
                
                // Width beyond 238 pixels is shared 1/10, 3/10, 2/10 and 4/10 among checkbox,
                // display name, width and original name, with integer division. Example: a list
                // width of 338 gives 100 extra and columns of 40, 130, 60 and 140.
                if (dgColumns.Width > iGridWidth)
                {
                    this.dgColumns.Columns[0].Width = iCheckBoxWidth + (dgColumns.Width - iGridWidth) / 10;
                    this.dgColumns.Columns[1].Width = iDisplayWidth + (dgColumns.Width - iGridWidth) * 3 / 10;
                    this.dgColumns.Columns[2].Width = iWidth + (dgColumns.Width - iGridWidth) * 2 / 10;
                    this.dgColumns.Columns[3].Width = iOGWidth + (dgColumns.Width - iGridWidth) * 4 / 10;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaches from the sorting control and the grid control before disposing, so neither
            // keeps calling into this control; the grid-control handlers are removed only if the
            // setter added them.
            if (disposing)
            {
                if (this.ctlSorting != null)
                {
                    this.ctlSorting.DoSortChangedEvent -= new AlarmGrid.UI.CommonControl.SortingControl.DoSortChanged(this.ctlSorting_DoSortChangedEvent);
                    ctlSorting.Dispose();
                    this.ctlSorting = null;
                } 
                if (this.m_gridControl != null && eventHandlerSet)
                {
                    this.m_gridControl.PropertyChanged -= new PropertyChangedEventHandler(this.MyHandler);
                    this.m_gridControl.modeChanged -= new AlarmClient.OnAlarmModeChanged(this.ModeChangedHandler);
                    this.m_gridControl = null;
                }
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
                if (this.ultraGrid1 != null)
                {
                    ultraGrid1.Dispose();
                    ultraGrid1 = null;
                }

                if (this.grdPreview != null)
                {
                    grdPreview.Dispose();
                    grdPreview = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion
    }



}
