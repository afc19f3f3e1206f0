// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridBand: the columns of the bound list, their
// sort order, filters and header.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBand
    {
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

        public SortedColumnsCollection SortedColumns { get; }
    }
}
