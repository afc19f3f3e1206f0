// Stand-in for the grid UI library's (Infragistics WinForms) ColumnHeader: a column's header cell, with its
// caption (the column key until set), appearance and position among the shown columns.
namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private Appearance appearance;
        private string caption;

        internal ColumnHeader(UltraGridColumn column)
        {
            this.column = column;
            VisiblePosition = -1;
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null)
                {
                    appearance = column.Grid.HookAppearance(null, new Appearance());
                }
                return appearance;
            }
        }

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        public string Caption
        {
            get { return caption ?? column.Key; }
            set { caption = value; column.Grid.OnLayoutChanged(); }
        }

        /// <summary>Zero-based position among the band's columns as shown; the user changes it by dragging headers.</summary>
        public int VisiblePosition { get; internal set; }
    }
}
