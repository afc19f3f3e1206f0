// Stand-in for the grid UI library's (Infragistics WinForms) EmptyRowSettings: whether blank rows fill the space
// below the last row. Kept as set; this grid leaves that space empty.
namespace Infragistics.Win.UltraWinGrid
{
    public class EmptyRowSettings
    {
        internal EmptyRowSettings()
        {
        }

        public bool ShowEmptyRows { get; set; }
    }
}
