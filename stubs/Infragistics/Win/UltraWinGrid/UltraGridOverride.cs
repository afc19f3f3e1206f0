// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridOverride: the default behaviour and
// appearances of rows, cells and headers. AllowUpdate, AllowRowFiltering (the filter row), AllowColSizing,
// CellClickAction, SelectTypeRow, RowSelectors, HeaderClickAction and the row, cell, active-row, header and group-by
// row appearances reach the drawn grid; the others are kept as set.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridOverride
    {
        private readonly UltraGridBase grid;
        private Appearance activeRowAppearance;
        private Appearance cellAppearance;
        private Appearance headerAppearance;
        private Appearance rowAppearance;
        private DefaultableBoolean allowUpdate;
        private DefaultableBoolean allowRowFiltering;
        private AllowColSizing allowColSizing;
        private SelectType selectTypeRow;
        private CellClickAction cellClickAction;
        private DefaultableBoolean rowSelectors;

        internal UltraGridOverride(UltraGridBase grid)
        {
            this.grid = grid;
            activeRowAppearance = grid.HookAppearance(null, new Appearance());
            cellAppearance = grid.HookAppearance(null, new Appearance());
            headerAppearance = grid.HookAppearance(null, new Appearance());
            rowAppearance = grid.HookAppearance(null, new Appearance());
            ActiveCellAppearance = new Appearance();
            CardAreaAppearance = new Appearance();
            GroupByRowAppearance = new Appearance();
            TemplateAddRowAppearance = new Appearance();
        }

        public Appearance ActiveCellAppearance { get; set; }

        public Appearance ActiveRowAppearance
        {
            get { return activeRowAppearance; }
            set { activeRowAppearance = grid.HookAppearance(activeRowAppearance, value); }
        }

        public Appearance CardAreaAppearance { get; set; }

        public Appearance CellAppearance
        {
            get { return cellAppearance; }
            set { cellAppearance = grid.HookAppearance(cellAppearance, value); }
        }

        public Appearance GroupByRowAppearance { get; set; }

        public Appearance HeaderAppearance
        {
            get { return headerAppearance; }
            set { headerAppearance = grid.HookAppearance(headerAppearance, value); }
        }

        public Appearance RowAppearance
        {
            get { return rowAppearance; }
            set { rowAppearance = grid.HookAppearance(rowAppearance, value); }
        }

        public Appearance TemplateAddRowAppearance { get; set; }

        public AllowAddNew AllowAddNew { get; set; }

        public DefaultableBoolean AllowDelete { get; set; }

        /// <summary>True shows a filter row under the column headers; the conditions typed in it filter the rows.</summary>
        public DefaultableBoolean AllowRowFiltering
        {
            get { return allowRowFiltering; }
            set { allowRowFiltering = value; grid.OnSortChanged(); }
        }

        /// <summary>None stops the user from changing column widths.</summary>
        public AllowColSizing AllowColSizing
        {
            get { return allowColSizing; }
            set { allowColSizing = value; grid.OnLayoutChanged(); }
        }

        public DefaultableBoolean AllowUpdate
        {
            get { return allowUpdate; }
            set { allowUpdate = value; grid.OnLayoutChanged(); }
        }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public CellClickAction CellClickAction
        {
            get { return cellClickAction; }
            set { cellClickAction = value; grid.OnLayoutChanged(); }
        }

        public int CellPadding { get; set; }

        public HeaderClickAction HeaderClickAction { get; set; }

        public HeaderStyle HeaderStyle { get; set; }

        /// <summary>How many rows the user may select: None, Single, or several (Extended, the default).</summary>
        public SelectType SelectTypeRow
        {
            get { return selectTypeRow; }
            set { selectTypeRow = value; grid.OnLayoutChanged(); }
        }

        public DefaultableBoolean RowSelectors
        {
            get { return rowSelectors; }
            set { rowSelectors = value; grid.OnLayoutChanged(); }
        }
    }
}
