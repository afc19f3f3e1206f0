// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridCell: the value of one column in one row,
// its text as shown, its appearance and whether the user selected it (cells are selected one by one only when the
// cell click action is EditAndSelectText; in row-select mode whole rows are selected instead).
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridCell
    {
        private readonly UltraGridRow row;
        private readonly UltraGridColumn column;
        private Appearance appearance;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            this.row = row;
            this.column = column;
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null)
                {
                    appearance = row.Grid.HookAppearance(null, new Appearance());
                }
                return appearance;
            }
        }

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        public bool Selected { get; internal set; }

        public string Text
        {
            get { return column.GetText(column.GetValue(row.ListObject)); }
        }
    }
}
