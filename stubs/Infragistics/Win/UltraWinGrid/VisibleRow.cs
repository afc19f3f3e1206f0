// Stand-in for the grid UI library's (Infragistics WinForms) VisibleRow: one row in view in a row scroll region.
namespace Infragistics.Win.UltraWinGrid
{
    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; }
    }
}
