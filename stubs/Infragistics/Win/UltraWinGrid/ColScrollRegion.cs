// Stand-in for the grid UI library's (Infragistics WinForms) ColScrollRegion: the grid's horizontally scrolling
// area of columns. This grid is never split, so the region covers the whole grid.
using System.Drawing;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColScrollRegion
    {
        private readonly UltraGridBase grid;

        internal ColScrollRegion(UltraGridBase grid)
        {
            this.grid = grid;
        }

        /// <summary>The region's bounds in the grid's client coordinates.</summary>
        public Rectangle Rect
        {
            get { return grid.ClientRectangle; }
        }
    }
}
