// Stand-in for the grid UI library's (Infragistics WinForms) GroupByBox: the settings of the area above the grid
// where the user picks the columns to group rows by (shown while the band's view style is OutlookGroupBy and the box
// is not hidden; see GroupByBoxView). The prompt is shown while no column is picked; the appearances are kept as set.
namespace Infragistics.Win.UltraWinGrid
{
    public class GroupByBox
    {
        private readonly UltraGridBase grid;
        private bool hidden;
        private string prompt;

        internal GroupByBox(UltraGridBase grid)
        {
            this.grid = grid;
            Appearance = new Appearance();
            BandLabelAppearance = new Appearance();
            PromptAppearance = new Appearance();
        }

        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; grid.OnLayoutChanged(); }
        }

        public string Prompt
        {
            get { return prompt; }
            set { prompt = value; grid.OnLayoutChanged(); }
        }

        public Appearance PromptAppearance { get; set; }
    }
}
