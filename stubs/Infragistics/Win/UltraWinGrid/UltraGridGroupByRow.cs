// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridGroupByRow: a row that heads a group of rows
// sharing one value of a group-by column. Its rows are the group's data rows, or the groups of the next group-by
// column; they are shown below it while it is expanded (a click on it expands or collapses it).
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGridBase grid, UltraGridColumn column, object value, string path)
            : base(grid, null)
        {
            Column = column;
            Value = value;
            Path = path;
            Rows = new RowsCollection(grid);
        }

        public RowsCollection Rows { get; }

        public override bool IsDataRow
        {
            get { return false; }
        }

        internal UltraGridColumn Column { get; }

        internal object Value { get; }

        /// <summary>The group's values from the outermost group down, naming the group across re-reads of the rows.</summary>
        internal string Path { get; }

        internal bool Expanded { get; set; }

        /// <summary>The text shown on the row: column caption, value and number of data rows.</summary>
        internal string Description
        {
            get { return (Expanded ? "- " : "+ ") + Column.Header.Caption + ": " + Column.GetText(Value) + " (" + Rows.GetFilteredInNonGroupByRows().Length + ")"; }
        }
    }
}
