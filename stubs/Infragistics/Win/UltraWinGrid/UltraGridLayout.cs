// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridLayout: the grid's layout settings, its band
// and its scroll region. Appearance gives the grid background and ViewStyleBand the grouping; the other settings
// are kept as set (the drawn grid always has a border and shows scroll bars when rows or columns overflow).
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private readonly UltraGridBase grid;
        private Appearance appearance;
        private ViewStyleBand viewStyleBand;

        internal UltraGridLayout(UltraGridBase grid)
        {
            this.grid = grid;
            appearance = grid.HookAppearance(null, new Appearance());
            Bands = new BandsCollection(new UltraGridBand(grid));
            Override = new UltraGridOverride(grid);
            GroupByBox = new GroupByBox(grid);
            EmptyRowSettings = new EmptyRowSettings();
            RowScrollRegions = new RowScrollRegionsCollection(new RowScrollRegion(grid));
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = grid.HookAppearance(appearance, value); }
        }

        public BandsCollection Bands { get; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public EmptyRowSettings EmptyRowSettings { get; }

        public GroupByBox GroupByBox { get; }

        public LoadStyle LoadStyle { get; set; }

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public UltraGridOverride Override { get; }

        public RowScrollRegionsCollection RowScrollRegions { get; }

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public Scrollbars Scrollbars { get; set; }

        /// <summary>OutlookGroupBy shows the group-by box and groups the rows by the columns picked in it.</summary>
        public ViewStyleBand ViewStyleBand
        {
            get { return viewStyleBand; }
            set { viewStyleBand = value; grid.OnSortChanged(); }
        }
    }
}
