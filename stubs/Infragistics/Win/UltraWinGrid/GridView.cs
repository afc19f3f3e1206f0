// Part of the stand-in for the grid UI library (Infragistics WinForms): the DataGridView that draws an UltraGrid.
// It runs in virtual mode: it holds no data, asks the grid's rows for each cell value, paints with the grid's
// appearances, and reports what the user does (selecting, making a row current, clicking headers, moving or
// sizing columns, scrolling) back to the grid. Sync makes it show the grid's current state.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    internal class GridView : DataGridView
    {
        private readonly UltraGridBase grid;
        private readonly Color defaultBackground;
        private bool pushing;
        private bool fromView;
        private bool resyncPending;
        private bool columnsChangePending;

        internal GridView(UltraGridBase grid)
        {
            this.grid = grid;
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            AllowUserToResizeRows = false;
            EnableHeadersVisualStyles = false;
            defaultBackground = BackgroundColor;
        }

        /// <summary>Shows the grid's settings, columns, rows, active row and selected rows.</summary>
        internal void Sync()
        {
            bool wasPushing = pushing;
            pushing = true;
            try
            {
                UltraGridLayout layout = grid.DisplayLayout;
                UltraGridOverride over = layout.Override;
                ReadOnly = over.AllowUpdate == DefaultableBoolean.False;
                DataGridViewSelectionMode mode = over.CellClickAction == CellClickAction.RowSelect
                    ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                if (SelectionMode != mode)
                {
                    SelectionMode = mode;
                }
                RowHeadersVisible = over.RowSelectors != DefaultableBoolean.False;
                BackgroundColor = Pick(c => c.BackColor, layout.Appearance) ?? defaultBackground;
                SyncColumns(layout.Bands[0].Columns, over.HeaderAppearance);
                int rowCount = ColumnCount > 0 ? grid.Rows.Count : 0;
                if (RowCount != rowCount)
                {
                    RowCount = rowCount;
                }
                if (fromView)
                {
                    resyncPending = true;
                }
                else
                {
                    SyncCurrentRow();
                    SyncSelection();
                }
                Invalidate();
            }
            finally
            {
                pushing = wasPushing;
            }
        }

        /// <summary>Index of the top row in view (-1 without rows). Read from the scroll offset, because Mono's
        /// FirstDisplayedScrollingRowIndex does not follow scrolling; all rows have the template's height.</summary>
        internal int FirstShownRow
        {
            get { return RowCount == 0 ? -1 : Math.Min(RowCount - 1, VerticalScrollingOffset / RowTemplate.Height); }
        }

        /// <summary>Number of rows in view from the top row, counting a row cut off at the bottom when
        /// <paramref name="partial"/> is set.</summary>
        internal int ShownRowCount(bool partial)
        {
            int first = FirstShownRow;
            if (first < 0)
            {
                return 0;
            }
            int area = ClientSize.Height - (ColumnHeadersVisible ? ColumnHeadersHeight : 0)
                - (HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0);
            int count = Math.Max(0, area) / RowTemplate.Height + (partial && area % RowTemplate.Height > 0 ? 1 : 0);
            return Math.Min(count, RowCount - first);
        }

        /// <summary>Scrolls as little as needed to bring the row at <paramref name="index"/> into view.</summary>
        internal void ShowRow(int index)
        {
            if (index < 0 || index >= RowCount || FirstVisibleColumn() == null)
            {
                return;
            }
            int first = FirstShownRow;
            int shown = Math.Max(1, ShownRowCount(false));
            int target = index < first ? index : index >= first + shown ? index - shown + 1 : first;
            if (target == first)
            {
                return;
            }
            bool wasPushing = pushing;
            pushing = true;
            try
            {
                int offset = VerticalScrollingOffset;
                FirstDisplayedScrollingRowIndex = target;
                if (VerticalScrollingOffset == offset)
                {
                    // Mono's setter only stores the index, and its scroll bar learns the row count when the view is
                    // painted: paint, then move the scroll bar as the user would.
                    Update();
                    ScrollBar bar = VerticalScrollBar;
                    int value = Math.Max(bar.Minimum, Math.Min(target * RowTemplate.Height, bar.Maximum - bar.LargeChange + 1));
                    bar.Value = value;
                    typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, value, ScrollOrientation.VerticalScroll) });
                }
            }
            finally
            {
                pushing = wasPushing;
            }
        }

        /// <summary>The DataGridView makes a cell current by itself when its handle is made, its binding context
        /// changes or it gets the focus; the grid's active row and selection stay as they are and are shown again.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            WithoutReports(() => base.OnHandleCreated(e));
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            WithoutReports(() => base.OnBindingContextChanged(e));
        }

        protected override void OnEnter(EventArgs e)
        {
            WithoutReports(() => base.OnEnter(e));
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (e.RowIndex < grid.Rows.Count)
            {
                e.Value = ColumnAt(e.ColumnIndex).GetValue(grid.Rows[e.RowIndex].ListObject);
            }
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            if (e.RowIndex < grid.Rows.Count)
            {
                ColumnAt(e.ColumnIndex).SetValue(grid.Rows[e.RowIndex].ListObject, e.Value);
            }
        }

        /// <summary>Colours a cell from the first appearance that sets a colour: the active row's appearance (for the
        /// active row), the cell's, the row's, then the grid's default cell and row appearances.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.RowIndex >= grid.Rows.Count || e.ColumnIndex < 0)
            {
                return;
            }
            UltraGridRow row = grid.Rows[e.RowIndex];
            UltraGridCell cell = row.FindCell(ColumnAt(e.ColumnIndex));
            UltraGridOverride over = grid.DisplayLayout.Override;
            Appearance[] chain =
            {
                row == grid.ActiveRow ? over.ActiveRowAppearance : null,
                cell != null && cell.HasAppearance ? cell.Appearance : null,
                row.HasAppearance ? row.Appearance : null,
                over.CellAppearance,
                over.RowAppearance,
            };
            e.CellStyle.BackColor = Pick(a => a.BackColor, chain) ?? e.CellStyle.BackColor;
            e.CellStyle.ForeColor = Pick(a => a.ForeColor, chain) ?? e.CellStyle.ForeColor;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (pushing)
            {
                return;
            }
            if (SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                List<int> rows = SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
                Report(() => grid.OnViewSelectionChanged(rows, null));
            }
            else
            {
                List<UltraGridCell> cells = SelectedCells.Cast<DataGridViewCell>()
                    .Where(c => c.RowIndex >= 0 && c.RowIndex < grid.Rows.Count)
                    .Select(c => grid.Rows[c.RowIndex].Cells.Get(ColumnAt(c.ColumnIndex))).ToList();
                Report(() => grid.OnViewSelectionChanged(null, cells));
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (pushing)
            {
                return;
            }
            int row = CurrentCell != null ? CurrentCell.RowIndex : -1;
            Report(() => grid.OnViewActiveRowChanged(row));
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0)
            {
                grid.OnViewHeaderClicked(ColumnAt(e.ColumnIndex), (ModifierKeys & Keys.Shift) == Keys.Shift);
            }
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            if (!pushing)
            {
                ReportColumnsChanged();
            }
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (!pushing)
            {
                ReportColumnsChanged();
            }
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (!pushing && e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                grid.OnViewScrolled();
            }
        }

        /// <summary>Passes a user change to the grid. Its handlers may change the active row or selection again (say,
        /// clear it); the view shows that once it has finished handling the user's click or key.</summary>
        private void Report(Action report)
        {
            fromView = true;
            try
            {
                report();
            }
            finally
            {
                fromView = false;
            }
            if (resyncPending)
            {
                resyncPending = false;
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)Sync);
                }
                else
                {
                    Sync();
                }
            }
        }

        private void WithoutReports(Action action)
        {
            bool wasPushing = pushing;
            pushing = true;
            try
            {
                action();
            }
            finally
            {
                pushing = wasPushing;
            }
            if (!pushing)
            {
                Sync();
            }
        }

        private UltraGridColumn ColumnAt(int index)
        {
            return (UltraGridColumn)Columns[index].Tag;
        }

        /// <summary>A drag moves several columns one after another: the new positions and widths are taken into the
        /// grid's columns and reported once, after the view has finished.</summary>
        private void ReportColumnsChanged()
        {
            if (columnsChangePending)
            {
                return;
            }
            columnsChangePending = true;
            Action report = () =>
            {
                columnsChangePending = false;
                List<DataGridViewColumn> shown = Columns.Cast<DataGridViewColumn>().ToList();
                List<int> widths = shown.Select(c => c.Width).ToList();
                foreach (DataGridViewColumn column in shown)
                {
                    ((UltraGridColumn)column.Tag).Header.VisiblePosition = column.DisplayIndex;
                }
                for (int i = 0; i < shown.Count; i++)
                {
                    ((UltraGridColumn)shown[i].Tag).Width = widths[i];
                }
                grid.OnViewColumnsChanged();
            };
            if (IsHandleCreated)
            {
                BeginInvoke(report);
            }
            else
            {
                report();
            }
        }

        private void SyncColumns(ColumnsCollection columns, Appearance headerAppearance)
        {
            if (Columns.Count != columns.Count || columns.Where((c, i) => Columns[i].Tag != c).Any())
            {
                Columns.Clear();
                foreach (UltraGridColumn column in columns)
                {
                    Columns.Add(new DataGridViewTextBoxColumn { Name = column.Key, Tag = column, SortMode = DataGridViewColumnSortMode.Programmatic });
                }
            }
            for (int i = 0; i < columns.Count; i++)
            {
                UltraGridColumn column = columns[i];
                DataGridViewColumn shown = Columns[i];
                shown.HeaderText = column.Header.Caption;
                shown.Visible = !column.Hidden;
                shown.ReadOnly = column.ReadOnly;
                shown.DefaultCellStyle.Format = column.Format ?? string.Empty;
                if (shown.Width != column.Width)
                {
                    shown.Width = Math.Max(shown.MinimumWidth, column.Width);
                }
                shown.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                    : column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
                Appearance own = column.Header.HasAppearance ? column.Header.Appearance : null;
                shown.HeaderCell.Style.BackColor = Pick(a => a.BackColor, own, headerAppearance) ?? Color.Empty;
                shown.HeaderCell.Style.ForeColor = Pick(a => a.ForeColor, own, headerAppearance) ?? Color.Empty;
            }
            foreach (int i in Enumerable.Range(0, columns.Count).OrderBy(i => columns[i].Header.VisiblePosition))
            {
                DataGridViewColumn shown = Columns[i];
                int position = Math.Min(columns[i].Header.VisiblePosition, Columns.Count - 1);
                if (shown.DisplayIndex != position)
                {
                    shown.DisplayIndex = position;
                }
            }
        }

        private void SyncCurrentRow()
        {
            UltraGridRow active = grid.ActiveRow;
            if (active == null || active.Index >= RowCount)
            {
                if (CurrentCell != null)
                {
                    CurrentCell = null;
                }
                return;
            }
            if (CurrentCell != null && CurrentCell.RowIndex == active.Index)
            {
                return;
            }
            DataGridViewColumn column = CurrentCell != null && Columns[CurrentCell.ColumnIndex].Visible
                ? Columns[CurrentCell.ColumnIndex] : FirstVisibleColumn();
            if (column != null)
            {
                CurrentCell = this[column.Index, active.Index];
            }
        }

        private void SyncSelection()
        {
            if (SelectionMode != DataGridViewSelectionMode.FullRowSelect)
            {
                return;
            }
            HashSet<int> wanted = new HashSet<int>(grid.Selected.Rows.Select(r => r.Index).Where(i => i < RowCount));
            if (wanted.SetEquals(SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)))
            {
                return;
            }
            ClearSelection();
            foreach (int index in wanted)
            {
                Rows[index].Selected = true;
            }
        }

        /// <summary>The shown column that comes first (Mono keeps no Visible state for GetFirstColumn).</summary>
        private DataGridViewColumn FirstVisibleColumn()
        {
            return Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
        }

        private static Color? Pick(Func<Appearance, Color> colour, params Appearance[] chain)
        {
            foreach (Appearance appearance in chain)
            {
                if (appearance != null && !colour(appearance).IsEmpty)
                {
                    return colour(appearance);
                }
            }
            return null;
        }
    }
}
