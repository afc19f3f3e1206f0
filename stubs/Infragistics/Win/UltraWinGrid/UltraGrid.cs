// Stand-in for the grid UI library's (Infragistics WinForms) UltraGrid: the grid control placed on forms; all of
// its behaviour is in UltraGridBase.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : UltraGridBase
    {
        public UltraGrid()
        {
        }
    }
}
