// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridBase: the grid control. It reads the rows and
// fields of its data source (a DataTable, a BindingSource, any list, or a virtual UltraDataSource), keeps them as
// bands, columns and rows with their selection, active row, sort order, column filters and groups, follows the
// source's change notifications (re-reading the rows when they are next asked for), and shows them in a WinForms
// DataGridView that fills the control (see GridView), under a group-by box while rows may be grouped (GroupByBoxView). Changes made between BeginUpdate and EndUpdate (or BeginInit and EndInit) are
// shown at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBase : Control, ISupportInitialize
    {
        private readonly GridView view;
        private object dataSource;
        private IBindingList boundList;
        private UltraDataSource virtualSource;
        private UltraGridRow activeRow;
        private int updateCount;
        private bool viewDirty;
        private int rowSyncSuspended;
        private bool rowsChangedWhileSuspended;
        private bool constructed;
        private bool rowsStale;
        private bool refreshPosted;
        private readonly RowsCollection rows;
        private readonly List<UltraGridRow> shownRows = new List<UltraGridRow>();
        private readonly HashSet<string> expandedGroups = new HashSet<string>();
        private readonly GroupByBoxView groupByBox;
        private readonly Selected selected;
        private HashSet<UltraGridCell> selectedCells = new HashSet<UltraGridCell>();

        internal UltraGridBase()
        {
            rows = new RowsCollection(this);
            view = new GridView(this);
            DisplayLayout = new UltraGridLayout(this);
            selected = new Selected(this);
            ActiveColScrollRegion = new ColScrollRegion(this);
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
            groupByBox = new GroupByBoxView(this) { Dock = DockStyle.Top };
            Controls.Add(groupByBox);
            view.Click += (s, e) => OnClick(e as MouseEventArgs ?? new MouseEventArgs(MouseButtons, 1, PointToClient(MousePosition).X, PointToClient(MousePosition).Y, 0));
            // The real grid draws its scroll bars itself, so a click on them is a click on the grid too.
            view.VerticalBar.MouseUp += (s, e) =>
            {
                System.Drawing.Point at = PointToClient(view.VerticalBar.PointToScreen(e.Location));
                OnClick(new MouseEventArgs(e.Button, e.Clicks, at.X, at.Y, 0));
            };
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.MouseClick += (s, e) => OnMouseClick(e);
            view.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseEnter += (s, e) => OnMouseEnter(e);
            view.MouseLeave += (s, e) => OnMouseLeave(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.KeyPress += (s, e) => OnKeyPress(e);
            view.LostFocus += (s, e) => OnLostFocus(e);
            constructed = true;
            RefreshView();
        }

        public event AfterColPosChangedEventHandler AfterColPosChanged;

        public event EventHandler AfterRowActivate;

        /// <summary>Raised after the user changed a column's condition in the filter row.</summary>
        public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;

        public event RowScrollRegionEventHandler AfterRowRegionScroll;

        public event AfterSelectChangeEventHandler AfterSelectChange;

        public event BandEventHandler AfterSortChange;

        public event BeforeRowRegionScrollEventHandler BeforeRowRegionScroll;

        /// <summary>The list shown: a DataTable, a BindingSource or other list, or an UltraDataSource. Setting a new
        /// source builds the band's columns afresh; null empties the grid.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (value == dataSource)
                {
                    DataBind();
                    return;
                }
                Unbind();
                DisplayLayout.Bands[0].SortedColumns.Reset();
                DisplayLayout.Bands[0].Columns.Clear();
                selected.Rows.Clear();
                activeRow = null;
                dataSource = value;
                virtualSource = value as UltraDataSource;
                if (virtualSource != null)
                {
                    virtualSource.ColumnsChanged += OnSourceColumnsChanged;
                    virtualSource.RowsReset += OnSourceRowsReset;
                    virtualSource.OnInitializeRowsCollection();
                }
                else if (value != null)
                {
                    boundList = ListBindingHelper.GetList(value) as IBindingList;
                    if (boundList != null)
                    {
                        boundList.ListChanged += OnSourceListChanged;
                    }
                }
                DataBind();
            }
        }

        public UltraGridLayout DisplayLayout { get; }

        public RowsCollection Rows
        {
            get
            {
                LoadRows();
                return rows;
            }
        }

        public Selected Selected
        {
            get
            {
                LoadRows();
                return selected;
            }
        }

        public UltraGridRow ActiveRow
        {
            get
            {
                LoadRows();
                return activeRow;
            }
            set
            {
                if (value == activeRow)
                {
                    return;
                }
                activeRow = value;
                RefreshView();
                if (value != null)
                {
                    AfterRowActivate?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public RowScrollRegion ActiveRowScrollRegion
        {
            get { return DisplayLayout.RowScrollRegions[0]; }
        }

        public ColScrollRegion ActiveColScrollRegion { get; }

        /// <summary>Whether touch gestures scroll the grid; kept as set.</summary>
        public DefaultableBoolean GesturesEnabled { get; set; }

        /// <summary>The rows as drawn: the grid's rows, each group-by row followed by its rows while it is expanded.</summary>
        internal IList<UltraGridRow> ShownRows
        {
            get
            {
                LoadRows();
                return shownRows;
            }
        }

        /// <summary>1 while the filter row is drawn above the rows, else 0.</summary>
        internal int FilterRowCount
        {
            get { return DisplayLayout.Override.AllowRowFiltering == DefaultableBoolean.True ? 1 : 0; }
        }

        /// <summary>Height of the drawn column header row, 0 when headers are not shown.</summary>
        internal int HeaderHeight
        {
            get { return view.ColumnHeadersVisible ? view.ColumnHeadersHeight : 0; }
        }

        /// <summary>Reads the columns and rows of the data source again.</summary>
        public void DataBind()
        {
            ReadColumns();
            MarkRowsStale();
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && viewDirty)
            {
                RefreshView();
            }
        }

        /// <summary>Stops following the data source's row changes until ResumeRowSynchronization.</summary>
        public void SuspendRowSynchronization()
        {
            rowSyncSuspended++;
        }

        /// <summary>Follows the data source's row changes again, reading the rows if any changed meanwhile.</summary>
        public void ResumeRowSynchronization()
        {
            if (rowSyncSuspended > 0 && --rowSyncSuspended == 0 && rowsChangedWhileSuspended)
            {
                rowsChangedWhileSuspended = false;
                MarkRowsStale();
            }
        }

        /// <summary>ActivateCell brings the active row into view; AboveCell and BelowCell make the row above or below
        /// the active row active and bring it into view.</summary>
        public void PerformAction(UltraGridAction action)
        {
            if (ActiveRow == null || activeRow.ViewIndex < 0)
            {
                return;
            }
            int step = action == UltraGridAction.AboveCell ? -1 : action == UltraGridAction.BelowCell ? 1 : 0;
            int index = activeRow.ViewIndex + step;
            while (step != 0 && index >= 0 && index < shownRows.Count && !shownRows[index].IsDataRow)
            {
                index += step;
            }
            if (index >= 0 && index < shownRows.Count)
            {
                ActiveRow = shownRows[index];
                ScrollRowIntoView(index);
            }
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            view.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unbind();
            }
            base.Dispose(disposing);
        }

        /// <summary>Moves the change subscription from <paramref name="old"/> to <paramref name="value"/> and repaints;
        /// returns <paramref name="value"/>.</summary>
        internal Appearance HookAppearance(Appearance old, Appearance value)
        {
            if (old != null)
            {
                old.Changed -= OnAppearanceChanged;
            }
            if (value != null)
            {
                value.Changed += OnAppearanceChanged;
            }
            RefreshView();
            return value;
        }

        internal void OnLayoutChanged()
        {
            RefreshView();
        }

        internal void OnSelectionChanged()
        {
            RefreshView();
        }

        internal void OnSortChanged()
        {
            MarkRowsStale();
        }

        internal void SetRowSelected(UltraGridRow row, bool selected)
        {
            if (this.selected.Rows.Set(row, selected))
            {
                OnSelectionChanged();
            }
        }

        internal IEnumerable<UltraGridRow> GetVisibleRows()
        {
            SyncPostedRefresh();
            int first = view.FirstShownRow - FilterRowCount;
            return Enumerable.Range(first, view.ShownRowCount(true)).Where(i => i >= 0 && i < ShownRows.Count).Select(i => shownRows[i]);
        }

        /// <summary>Brings the row at <paramref name="index"/> of the rows as drawn into view.</summary>
        internal void ScrollRowIntoView(int index)
        {
            SyncPostedRefresh();
            if (index >= 0)
            {
                view.ShowRow(index + FilterRowCount);
            }
        }

        /// <summary>The user made the row at <paramref name="index"/> of the rows as drawn current (-1: none).</summary>
        internal void OnViewActiveRowChanged(int index)
        {
            ActiveRow = index >= 0 && index < ShownRows.Count ? shownRows[index] : null;
        }

        /// <summary>The user typed <paramref name="text"/> as the condition of <paramref name="column"/> in the filter row.</summary>
        internal void OnViewFilterChanged(UltraGridColumn column, string text)
        {
            column.Filter.FilterConditions.Text = text;
            MarkRowsStale();
            AfterRowFilterChanged?.Invoke(this, new AfterRowFilterChangedEventArgs());
        }

        /// <summary>The user picked <paramref name="column"/> in the group-by box: groups the rows by it too, or
        /// no longer when they are grouped by it already.</summary>
        internal void ToggleGroupBy(UltraGridColumn column)
        {
            List<string> keys = DisplayLayout.Bands[0].GroupByKeys;
            if (!keys.Remove(column.Key))
            {
                keys.Add(column.Key);
            }
            MarkRowsStale();
        }

        /// <summary>A group-by row was expanded or collapsed: the rows as drawn follow.</summary>
        internal void OnExpansionChanged()
        {
            expandedGroups.Clear();
            AddExpanded(rows);
            FlattenRows();
            RefreshView();
        }

        /// <summary>The user selected these rows (in row-select mode) or these cells (in cell mode).</summary>
        internal void OnViewSelectionChanged(ICollection<int> rowIndexes, ICollection<UltraGridCell> cells)
        {
            bool changed = false;
            if (rowIndexes != null)
            {
                HashSet<UltraGridRow> chosen = new HashSet<UltraGridRow>(rowIndexes.Where(i => i >= 0 && i < ShownRows.Count && shownRows[i].IsDataRow).Select(i => shownRows[i]));
                foreach (UltraGridRow row in Selected.Rows.ToList())
                {
                    changed |= !chosen.Contains(row) && Selected.Rows.Set(row, false);
                }
                foreach (UltraGridRow row in chosen.OrderBy(r => r.ViewIndex))
                {
                    changed |= Selected.Rows.Set(row, true);
                }
            }
            else
            {
                HashSet<UltraGridCell> now = new HashSet<UltraGridCell>(cells);
                changed = !now.SetEquals(selectedCells);
                foreach (UltraGridCell cell in selectedCells)
                {
                    cell.Selected = false;
                }
                foreach (UltraGridCell cell in now)
                {
                    cell.Selected = true;
                }
                selectedCells = now;
            }
            if (changed)
            {
                AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs());
            }
        }

        /// <summary>The user clicked a column header: sorts by that column (with Shift, adds it as a further sort
        /// level), turning the direction around when it is sorted already.</summary>
        internal void OnViewHeaderClicked(UltraGridColumn column, bool addLevel)
        {
            if (DisplayLayout.Override.HeaderClickAction == HeaderClickAction.Default && addLevel)
            {
                addLevel = false;
            }
            SortedColumnsCollection sorted = DisplayLayout.Bands[0].SortedColumns;
            SortIndicator direction = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (!addLevel)
            {
                sorted.Reset();
            }
            sorted.Put(column, direction);
            MarkRowsStale();
            AfterSortChange?.Invoke(this, new BandEventArgs(DisplayLayout.Bands[0]));
        }

        /// <summary>The user dragged a column to another place or changed its width.</summary>
        internal void OnViewColumnsChanged()
        {
            AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs());
        }

        internal void OnViewScrolled()
        {
            BeforeRowRegionScroll?.Invoke(this, new BeforeRowRegionScrollEventArgs());
            AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs());
        }

        private void ReadColumns()
        {
            UltraGridBand band = DisplayLayout.Bands[0];
            List<UltraGridColumn> fresh = new List<UltraGridColumn>();
            if (virtualSource != null)
            {
                fresh.AddRange(virtualSource.Band.Columns.Select(c => new UltraGridColumn(band, c)));
            }
            else if (dataSource != null)
            {
                fresh.AddRange(ListBindingHelper.GetListItemProperties(dataSource).Cast<PropertyDescriptor>().Select(p => new UltraGridColumn(band, p)));
            }
            band.Columns.Rebuild(fresh);
            band.SortedColumns.Prune();
            RefreshView();
        }

        /// <summary>The source's rows changed: they are read again when next asked for.</summary>
        private void MarkRowsStale()
        {
            rowsStale = true;
            RefreshView();
        }

        /// <summary>Reads the rows in the source's order if they changed, keeping the row objects (with their
        /// appearance and selection) of items still there, sorts them unless sorting is left to the data source, leaves
        /// out those the filter row's conditions do not meet, and groups them by the group-by columns.</summary>
        private void LoadRows()
        {
            if (!rowsStale)
            {
                return;
            }
            rowsStale = false;
            IEnumerable items = virtualSource != null ? (IEnumerable)virtualSource.Rows
                : dataSource != null ? ListBindingHelper.GetList(dataSource) as IEnumerable : null;
            Dictionary<object, UltraGridRow> old = new Dictionary<object, UltraGridRow>();
            foreach (UltraGridRow row in rows.GetFilteredInNonGroupByRows())
            {
                old[row.ListObject] = row;
            }
            List<UltraGridRow> fresh = new List<UltraGridRow>();
            foreach (object item in items ?? Enumerable.Empty<object>())
            {
                UltraGridRow row;
                fresh.Add(old.TryGetValue(item, out row) ? row : new UltraGridRow(this, item));
            }
            List<UltraGridColumn> levels = DisplayLayout.Bands[0].SortedColumns.ToList();
            if (levels.Count > 0 && DisplayLayout.Override.HeaderClickAction != HeaderClickAction.ExternalSortMulti)
            {
                fresh = fresh.OrderBy(r => r, Comparer<UltraGridRow>.Create((x, y) => CompareRows(x, y, levels))).ToList();
            }
            UltraGridBand band = DisplayLayout.Bands[0];
            if (FilterRowCount > 0)
            {
                List<UltraGridColumn> filtered = band.Columns.Where(c => c.Filter.FilterConditions.Count > 0).ToList();
                fresh = fresh.Where(r => filtered.All(c => c.Filter.FilterConditions.Matches(c, c.GetValue(r.ListObject)))).ToList();
            }
            HashSet<UltraGridRow> shown = new HashSet<UltraGridRow>(fresh);
            List<UltraGridColumn> groupBy = DisplayLayout.ViewStyleBand != ViewStyleBand.OutlookGroupBy ? new List<UltraGridColumn>()
                : band.GroupByKeys.Select(k => band.Columns.Find(k)).Where(c => c != null).ToList();
            rows.Set(Group(fresh, groupBy, 0, string.Empty));
            selected.Rows.Retain(shown);
            if (activeRow != null && !shown.Contains(activeRow))
            {
                activeRow = null;
            }
            FlattenRows();
        }

        /// <summary>The rows under group-by rows for each value of the column at <paramref name="level"/>, in the
        /// column's order, or the rows themselves below the last group-by column.</summary>
        private List<UltraGridRow> Group(List<UltraGridRow> items, List<UltraGridColumn> groupBy, int level, string path)
        {
            if (level >= groupBy.Count)
            {
                return items;
            }
            UltraGridColumn column = groupBy[level];
            List<UltraGridRow> groups = new List<UltraGridRow>();
            foreach (IGrouping<string, UltraGridRow> same in items.GroupBy(r => column.GetText(column.GetValue(r.ListObject))))
            {
                string groupPath = path + "\u0001" + column.Key + "=" + same.Key;
                UltraGridGroupByRow group = new UltraGridGroupByRow(this, column, column.GetValue(same.First().ListObject), groupPath);
                group.Rows.Set(Group(same.ToList(), groupBy, level + 1, groupPath));
                group.Expanded = expandedGroups.Contains(groupPath);
                groups.Add(group);
            }
            int sign = column.SortIndicator == SortIndicator.Descending ? -1 : 1;
            return groups.OrderBy(g => g, Comparer<UltraGridRow>.Create((x, y) =>
                sign * CompareValues(((UltraGridGroupByRow)x).Value, ((UltraGridGroupByRow)y).Value))).ToList();
        }

        private void AddExpanded(IEnumerable<UltraGridRow> list)
        {
            foreach (UltraGridGroupByRow group in list.OfType<UltraGridGroupByRow>())
            {
                if (group.Expanded)
                {
                    expandedGroups.Add(group.Path);
                }
                AddExpanded(group.Rows);
            }
        }

        private void FlattenRows()
        {
            shownRows.Clear();
            Flatten(rows, true);
        }

        private void Flatten(IEnumerable<UltraGridRow> list, bool shown)
        {
            foreach (UltraGridRow row in list)
            {
                row.ViewIndex = shown ? shownRows.Count : -1;
                if (shown)
                {
                    shownRows.Add(row);
                }
                UltraGridGroupByRow group = row as UltraGridGroupByRow;
                if (group != null)
                {
                    Flatten(group.Rows, shown && group.Expanded);
                }
            }
        }

        private static int CompareRows(UltraGridRow x, UltraGridRow y, List<UltraGridColumn> levels)
        {
            foreach (UltraGridColumn column in levels)
            {
                int result = CompareValues(column.GetValue(x.ListObject), column.GetValue(y.ListObject));
                if (result != 0)
                {
                    return column.SortIndicator == SortIndicator.Descending ? -result : result;
                }
            }
            return 0;
        }

        /// <summary>Empty values first; values of one comparable type by their own order; others by their text.</summary>
        internal static int CompareValues(object a, object b)
        {
            bool aEmpty = a == null || a is DBNull;
            bool bEmpty = b == null || b is DBNull;
            if (aEmpty || bEmpty)
            {
                return aEmpty == bEmpty ? 0 : aEmpty ? -1 : 1;
            }
            if (a is IComparable && a.GetType() == b.GetType())
            {
                return ((IComparable)a).CompareTo(b);
            }
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }

        private void RefreshView()
        {
            if (!constructed || updateCount > 0)
            {
                viewDirty = true;
                return;
            }
            viewDirty = false;
            groupByBox.Sync();
            view.Sync();
        }

        /// <summary>For the data source's own change notifications, which may come one row at a time: the rows are
        /// read when asked for, and the view is brought up to date once the current batch of changes is done.</summary>
        private void RefreshViewSoon()
        {
            if (!view.IsHandleCreated)
            {
                RefreshView();
            }
            else if (!refreshPosted)
            {
                refreshPosted = true;
                view.BeginInvoke((Action)(() =>
                {
                    refreshPosted = false;
                    if (!IsDisposed)
                    {
                        RefreshView();
                    }
                }));
            }
        }

        /// <summary>Scrolling works on the view, so a refresh still waiting is done first.</summary>
        private void SyncPostedRefresh()
        {
            if (refreshPosted)
            {
                RefreshView();
            }
        }

        private void Unbind()
        {
            if (boundList != null)
            {
                boundList.ListChanged -= OnSourceListChanged;
                boundList = null;
            }
            if (virtualSource != null)
            {
                virtualSource.ColumnsChanged -= OnSourceColumnsChanged;
                virtualSource.RowsReset -= OnSourceRowsReset;
                virtualSource = null;
            }
        }

        private void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.PropertyDescriptorAdded
                || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                ReadColumns();
            }
            OnSourceRowsReset(sender, e);
        }

        private void OnSourceColumnsChanged(object sender, EventArgs e)
        {
            ReadColumns();
        }

        private void OnSourceRowsReset(object sender, EventArgs e)
        {
            if (rowSyncSuspended > 0)
            {
                rowsChangedWhileSuspended = true;
            }
            else
            {
                rowsStale = true;
                RefreshViewSoon();
            }
        }

        private void OnAppearanceChanged(object sender, EventArgs e)
        {
            RefreshView();
        }
    }
}
