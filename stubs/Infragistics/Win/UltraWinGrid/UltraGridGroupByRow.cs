// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridGroupByRow: a row that heads a group of rows
// sharing one value of a group-by column. This grid shows no group-by box to drag columns into and never groups,
// so it makes no such rows; the type is here for code that checks for them.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridGroupByRow : UltraGridRow
    {
        private UltraGridGroupByRow(UltraGridBase grid)
            : base(grid, null)
        {
            Rows = new RowsCollection();
        }

        public RowsCollection Rows { get; }

        public override bool IsDataRow
        {
            get { return false; }
        }
    }
}
