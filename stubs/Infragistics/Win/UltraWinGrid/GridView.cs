// Part of the stand-in for the grid UI library (Infragistics WinForms): the DataGridView that draws an UltraGrid.
// It runs in virtual mode: it holds no data, asks the grid's rows for each cell value, paints with the grid's
// appearances, and reports what the user does (selecting, making a row current, clicking headers, moving or
// sizing columns, scrolling, typing a condition in the filter row, expanding a group) back to the grid. The filter
// row, while shown, is its first row; group-by rows show their text across the row. Sync makes it show the grid's
// current state.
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
        private Action userColumns;
        private DataGridViewColumn dragColumn;
        private Point dragStart;
        private bool dragged;
        private int scrolledOffset;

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
                ReadOnly = over.AllowUpdate == DefaultableBoolean.False && grid.FilterRowCount == 0;
                ColumnHeadersVisible = layout.Bands[0].ColHeadersVisible;
                AllowUserToResizeColumns = over.AllowColSizing != AllowColSizing.None;
                MultiSelect = over.SelectTypeRow != SelectType.Single;
                DataGridViewSelectionMode mode = over.CellClickAction == CellClickAction.RowSelect
                    ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                if (SelectionMode != mode)
                {
                    SelectionMode = mode;
                }
                RowHeadersVisible = over.RowSelectors != DefaultableBoolean.False;
                BackgroundColor = Pick(c => c.BackColor, layout.Appearance) ?? defaultBackground;
                SyncColumns(layout.Bands[0].Columns, over.HeaderAppearance);
                int rowCount = ColumnCount > 0 ? grid.ShownRows.Count + grid.FilterRowCount : 0;
                if (RowCount != rowCount)
                {
                    RowCount = rowCount;
                    // Mono keeps the scroll offset of the longer list: it is brought back so the last rows fill the view.
                    int last = Math.Max(0, RowCount - Math.Max(1, RowsFitting(false)));
                    if (VerticalScrollingOffset / RowTemplate.Height > last)
                    {
                        ShowRow(last);
                    }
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

        /// <summary>The vertical scroll bar, a child control whose clicks the view does not raise as its own.</summary>
        internal ScrollBar VerticalBar
        {
            get { return VerticalScrollBar; }
        }

        /// <summary>Index of the top row in view (-1 without rows). Read from the scroll offset, because Mono's
        /// FirstDisplayedScrollingRowIndex does not follow scrolling; all rows have the template's height. Mono's
        /// mouse wheel may take the offset past the last rows, which it still shows at the bottom.</summary>
        internal int FirstShownRow
        {
            get { return RowCount == 0 ? -1 : Math.Min(Math.Max(0, RowCount - RowsFitting(false)), VerticalScrollingOffset / RowTemplate.Height); }
        }

        /// <summary>Number of rows in view from the top row, counting a row cut off at the bottom when
        /// <paramref name="partial"/> is set.</summary>
        internal int ShownRowCount(bool partial)
        {
            int first = FirstShownRow;
            return first < 0 ? 0 : Math.Min(RowsFitting(partial), RowCount - first);
        }

        /// <summary>Number of rows the rows area holds, counting a row cut off at the bottom when
        /// <paramref name="partial"/> is set.</summary>
        private int RowsFitting(bool partial)
        {
            int area = ClientSize.Height - (ColumnHeadersVisible ? ColumnHeadersHeight : 0)
                - (HorizontalScrollBar.Visible ? HorizontalScrollBar.Height : 0);
            return Math.Max(0, area) / RowTemplate.Height + (partial && area % RowTemplate.Height > 0 ? 1 : 0);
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
            if (target == first && VerticalScrollingOffset / RowTemplate.Height == first)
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

        /// <summary>Only a left click selects a row or makes it current; after another button's click the grid's
        /// active row and selection are shown again.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A header pressed away from its sizing edges may be dragged to another place (Mono's view does
                // not move columns).
                HitTestInfo hit = HitTest(e.X, e.Y);
                Rectangle header = hit.Type == DataGridViewHitTestType.ColumnHeader ? GetColumnDisplayRectangle(hit.ColumnIndex, false) : Rectangle.Empty;
                dragColumn = AllowUserToOrderColumns && e.X > header.Left + 4 && e.X < header.Right - 4 ? Columns[hit.ColumnIndex] : null;
                dragStart = e.Location;
                dragged = false;
                base.OnMouseDown(e);
            }
            else
            {
                WithoutReports(() => base.OnMouseDown(e));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            dragged |= dragColumn != null && Math.Abs(e.X - dragStart.X) > SystemInformation.DragSize.Width;
        }

        /// <summary>A dragged header is dropped before the shown column under the mouse, or after it when dropped on
        /// that column's right half; the grid's columns take the new order and report it. A drag sorts nothing.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            DataGridViewColumn moved = dragged ? dragColumn : null;
            dragColumn = null;
            if (moved != null)
            {
                List<DataGridViewColumn> order = Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).ToList();
                DataGridViewColumn target = order.FirstOrDefault(c => c.Visible && c != moved && e.X < GetColumnDisplayRectangle(c.Index, false).Right);
                order.Remove(moved);
                int place = target == null ? order.Count : order.IndexOf(target);
                Rectangle bounds = target == null ? Rectangle.Empty : GetColumnDisplayRectangle(target.Index, false);
                order.Insert(place + (target != null && e.X > bounds.Left + bounds.Width / 2 ? 1 : 0), moved);
                for (int i = 0; i < order.Count; i++)
                {
                    ((UltraGridColumn)order[i].Tag).Header.VisiblePosition = i;
                }
                Sync();
                grid.OnViewColumnsChanged();
            }
            base.OnMouseUp(e);
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (IsFilterRow(e.RowIndex))
            {
                e.Value = ColumnAt(e.ColumnIndex).Filter.FilterConditions.Text;
            }
            else if (row != null && row.IsDataRow)
            {
                e.Value = ColumnAt(e.ColumnIndex).GetValue(row.ListObject);
            }
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (IsFilterRow(e.RowIndex))
            {
                // The grid's handlers may bind it anew (new columns), which must wait until the edit has ended.
                UltraGridColumn column = ColumnAt(e.ColumnIndex);
                string text = Convert.ToString(e.Value);
                BeginInvoke((Action)(() => grid.OnViewFilterChanged(column, text)));
            }
            else if (row != null && row.IsDataRow)
            {
                ColumnAt(e.ColumnIndex).SetValue(row.ListObject, e.Value);
            }
        }

        /// <summary>The filter row is always edited; a data row only where the grid and the column allow updates.</summary>
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (!IsFilterRow(e.RowIndex) && (row == null || !row.IsDataRow || ColumnAt(e.ColumnIndex).ReadOnly
                || grid.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False))
            {
                e.Cancel = true;
            }
        }

        /// <summary>A group-by row shows its text across the whole row.</summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            UltraGridGroupByRow group = RowAt(e.RowIndex) as UltraGridGroupByRow;
            if (group != null)
            {
                int left = RowHeadersVisible ? RowHeadersWidth : 0;
                Rectangle bounds = new Rectangle(e.RowBounds.X + left + 2, e.RowBounds.Y, e.RowBounds.Width - left - 2, e.RowBounds.Height);
                TextRenderer.DrawText(e.Graphics, group.Description, Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        /// <summary>A click on a group-by row expands or collapses it.</summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            UltraGridGroupByRow group = RowAt(e.RowIndex) as UltraGridGroupByRow;
            if (group != null && e.Button == MouseButtons.Left)
            {
                group.Expanded = !group.Expanded;
                grid.OnExpansionChanged();
            }
        }

        /// <summary>Colours a cell from the first appearance that sets a colour: the active row's appearance (for the
        /// active row), the cell's, the row's, then the grid's default cell and row appearances.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (e.ColumnIndex < 0 || IsFilterRow(e.RowIndex))
            {
                e.CellStyle.BackColor = e.ColumnIndex < 0 ? e.CellStyle.BackColor : SystemColors.Info;
                return;
            }
            if (row is UltraGridGroupByRow)
            {
                Appearance look = grid.DisplayLayout.Override.GroupByRowAppearance;
                e.CellStyle.BackColor = Pick(a => a.BackColor, look) ?? SystemColors.ControlLight;
                e.CellStyle.ForeColor = Pick(a => a.ForeColor, look) ?? e.CellStyle.ForeColor;
                return;
            }
            if (row == null)
            {
                return;
            }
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
                List<int> rows = grid.DisplayLayout.Override.SelectTypeRow == SelectType.None ? new List<int>()
                    : SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index - grid.FilterRowCount).ToList();
                Report(() => grid.OnViewSelectionChanged(rows, null));
            }
            else
            {
                List<UltraGridCell> cells = SelectedCells.Cast<DataGridViewCell>()
                    .Where(c => RowAt(c.RowIndex) != null && RowAt(c.RowIndex).IsDataRow)
                    .Select(c => RowAt(c.RowIndex).Cells.Get(ColumnAt(c.ColumnIndex))).ToList();
                Report(() => grid.OnViewSelectionChanged(null, cells));
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (pushing || (CurrentCell != null && IsFilterRow(CurrentCell.RowIndex)))
            {
                return;
            }
            int row = CurrentCell != null ? CurrentCell.RowIndex - grid.FilterRowCount : -1;
            Report(() => grid.OnViewActiveRowChanged(row));
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && !dragged)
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

        /// <summary>Mono's DataGridView may report a vertical scroll with the horizontal orientation: a change of
        /// the vertical offset is what tells the grid that its rows scrolled.</summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            bool scrolled = VerticalScrollingOffset != scrolledOffset;
            scrolledOffset = VerticalScrollingOffset;
            if (!pushing && scrolled)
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

        private bool IsFilterRow(int index)
        {
            return index == 0 && grid.FilterRowCount > 0;
        }

        /// <summary>The grid's row drawn at view row <paramref name="index"/>; null for the filter row.</summary>
        private UltraGridRow RowAt(int index)
        {
            int shown = index - grid.FilterRowCount;
            return shown >= 0 && shown < grid.ShownRows.Count ? grid.ShownRows[shown] : null;
        }

        private UltraGridColumn ColumnAt(int index)
        {
            return (UltraGridColumn)Columns[index].Tag;
        }

        /// <summary>A drag moves several columns one after another: the new positions and widths are taken into the
        /// grid's columns and reported once, after the view has finished.</summary>
        private void ReportColumnsChanged()
        {
            // The user's layout is taken now: a refresh of the view before the report would show the old one again.
            List<DataGridViewColumn> shown = Columns.Cast<DataGridViewColumn>().ToList();
            List<int> positions = shown.Select(c => c.DisplayIndex).ToList();
            List<int> widths = shown.Select(c => c.Width).ToList();
            userColumns = () =>
            {
                for (int i = 0; i < shown.Count; i++)
                {
                    ((UltraGridColumn)shown[i].Tag).Header.VisiblePosition = positions[i];
                }
                for (int i = 0; i < shown.Count; i++)
                {
                    ((UltraGridColumn)shown[i].Tag).Width = widths[i];
                }
            };
            if (columnsChangePending)
            {
                return;
            }
            columnsChangePending = true;
            Action report = () =>
            {
                columnsChangePending = false;
                userColumns();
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

        /// <summary>The view's columns are added in the grid's column order (Mono's DisplayIndex setter only sorts by the
        /// new number, so a column set to a taken place may land beside it).</summary>
        private void SyncColumns(ColumnsCollection columns, Appearance headerAppearance)
        {
            List<UltraGridColumn> order = columns.OrderBy(c => c.Header.VisiblePosition).ToList();
            if (Columns.Count != columns.Count || order.Where((c, i) => Columns[i].Tag != c || Columns[i].DisplayIndex != i).Any())
            {
                Columns.Clear();
                foreach (UltraGridColumn column in order)
                {
                    Columns.Add(new DataGridViewTextBoxColumn { Name = column.Key, Tag = column, SortMode = DataGridViewColumnSortMode.Programmatic });
                }
            }
            for (int i = 0; i < columns.Count; i++)
            {
                DataGridViewColumn shown = Columns[i];
                UltraGridColumn column = ColumnAt(i);
                shown.HeaderText = column.Header.Caption;
                shown.Visible = !column.Hidden;
                shown.ReadOnly = column.ReadOnly && grid.FilterRowCount == 0;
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
        }

        /// <summary>Makes the active row's cell current, unless the user is in the filter row.</summary>
        private void SyncCurrentRow()
        {
            if (CurrentCell != null && IsFilterRow(CurrentCell.RowIndex))
            {
                return;
            }
            UltraGridRow active = grid.ActiveRow;
            int index = active == null || active.ViewIndex < 0 ? -1 : active.ViewIndex + grid.FilterRowCount;
            if (index < 0 || index >= RowCount)
            {
                if (CurrentCell != null)
                {
                    CurrentCell = null;
                }
                return;
            }
            if (CurrentCell != null && CurrentCell.RowIndex == index)
            {
                return;
            }
            DataGridViewColumn column = CurrentCell != null && Columns[CurrentCell.ColumnIndex].Visible
                ? Columns[CurrentCell.ColumnIndex] : FirstVisibleColumn();
            if (column != null)
            {
                CurrentCell = this[column.Index, index];
            }
        }

        private void SyncSelection()
        {
            if (SelectionMode != DataGridViewSelectionMode.FullRowSelect)
            {
                return;
            }
            HashSet<int> wanted = new HashSet<int>(grid.Selected.Rows.Where(r => r.ViewIndex >= 0).Select(r => r.ViewIndex + grid.FilterRowCount).Where(i => i < RowCount));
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
