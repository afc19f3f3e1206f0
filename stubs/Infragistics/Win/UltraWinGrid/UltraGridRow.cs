// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridRow: one row of the grid, showing one item of
// the bound list (ListObject: a DataRowView for a DataTable or BindingSource over one, an UltraDataRow for an
// UltraDataSource), with its own appearance and selected state.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridRow
    {
        private Appearance appearance;
        private CellsCollection cells;

        internal UltraGridRow(UltraGridBase grid, object listObject)
        {
            Grid = grid;
            ListObject = listObject;
        }

        internal UltraGridBase Grid { get; }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null)
                {
                    appearance = Grid.HookAppearance(null, new Appearance());
                }
                return appearance;
            }
        }

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        public CellsCollection Cells
        {
            get { return cells ?? (cells = new CellsCollection(this)); }
        }

        /// <summary>The cell of this column if one was made already, else null.</summary>
        internal UltraGridCell FindCell(UltraGridColumn column)
        {
            return cells?.Find(column);
        }

        /// <summary>Position of the row in its collection (the grid's rows, or its group's).</summary>
        public int Index { get; internal set; }

        /// <summary>Position of the row among the rows drawn (group-by rows and the rows of expanded groups); -1 when
        /// its group is collapsed.</summary>
        internal int ViewIndex { get; set; }

        public virtual bool IsDataRow
        {
            get { return true; }
        }

        public object ListObject { get; }

        public bool Selected
        {
            get { return Grid.Selected.Rows.Contains(this); }
            set { Grid.SetRowSelected(this, value); }
        }
    }
}
