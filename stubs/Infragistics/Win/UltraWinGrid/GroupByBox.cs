// Stand-in for the grid UI library's (Infragistics WinForms) GroupByBox: the settings of the area where columns are
// dropped to group rows. This grid does not draw that area, so the settings are only kept.
namespace Infragistics.Win.UltraWinGrid
{
    public class GroupByBox
    {
        internal GroupByBox()
        {
            Appearance = new Appearance();
            BandLabelAppearance = new Appearance();
            PromptAppearance = new Appearance();
        }

        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public string Prompt { get; set; }

        public Appearance PromptAppearance { get; set; }
    }
}
