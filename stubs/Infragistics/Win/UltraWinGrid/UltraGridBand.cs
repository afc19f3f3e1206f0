// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridBand: the columns of the bound list, their
// sort order, filters, group-by columns and header. Filters and group-by columns belong to the column keys, so they
// stay when the grid is bound to another list with the same fields.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBand
    {
        private bool colHeadersVisible = true;
        private readonly Dictionary<string, ColumnFilter> filters = new Dictionary<string, ColumnFilter>(StringComparer.OrdinalIgnoreCase);

        internal UltraGridBand(UltraGridBase grid)
        {
            Grid = grid;
            Columns = new ColumnsCollection();
            ColumnFilters = new ColumnFiltersCollection(this);
            Header = new BandHeader(grid);
            SortedColumns = new SortedColumnsCollection(this);
        }

        internal UltraGridBase Grid { get; }

        public ColumnsCollection Columns { get; }

        public ColumnFiltersCollection ColumnFilters { get; }

        public BandHeader Header { get; }

        /// <summary>Whether the column header row is shown.</summary>
        public bool ColHeadersVisible
        {
            get { return colHeadersVisible; }
            set { colHeadersVisible = value; Grid.OnLayoutChanged(); }
        }

        public SortedColumnsCollection SortedColumns { get; }

        /// <summary>Keys of the columns the rows are grouped by, outermost group first.</summary>
        internal List<string> GroupByKeys { get; } = new List<string>();

        internal ColumnFilter GetFilter(string key)
        {
            ColumnFilter filter;
            if (!filters.TryGetValue(key, out filter))
            {
                filter = new ColumnFilter();
                filters.Add(key, filter);
            }
            return filter;
        }
    }
}
