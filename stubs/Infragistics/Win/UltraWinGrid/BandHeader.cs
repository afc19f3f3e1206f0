// Stand-in for the grid UI library's (Infragistics WinForms) BandHeader: the band's column header row.
namespace Infragistics.Win.UltraWinGrid
{
    public class BandHeader
    {
        private readonly UltraGridBase grid;

        internal BandHeader(UltraGridBase grid)
        {
            this.grid = grid;
        }

        /// <summary>Height in pixels of the column header row as drawn.</summary>
        public int Height
        {
            get { return grid.HeaderHeight; }
        }
    }
}
