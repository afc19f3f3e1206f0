// Stand-in for the grid UI library's (Infragistics WinForms) RowScrollRegion: the grid's vertically scrolling area
// of rows: which rows are in view, and scrolling to the first, last or a given row.
namespace Infragistics.Win.UltraWinGrid
{
    public class RowScrollRegion
    {
        private readonly UltraGridBase grid;

        internal RowScrollRegion(UltraGridBase grid)
        {
            this.grid = grid;
        }

        /// <summary>Scroll bar setting of this region; kept as set (the drawn grid shows a scroll bar when rows
        /// overflow).</summary>
        public Scrollbar Scrollbar { get; set; }

        /// <summary>The rows in view now, top first.</summary>
        public VisibleRowsCollection VisibleRows
        {
            get { return new VisibleRowsCollection(grid.GetVisibleRows()); }
        }

        public void Scroll(RowScrollAction action)
        {
            if (grid.ShownRows.Count > 0)
            {
                grid.ScrollRowIntoView(action == RowScrollAction.FirstRow ? 0 : grid.ShownRows.Count - 1);
            }
        }

        public void ScrollRowIntoView(UltraGridRow row)
        {
            grid.ScrollRowIntoView(row.ViewIndex);
        }
    }
}
