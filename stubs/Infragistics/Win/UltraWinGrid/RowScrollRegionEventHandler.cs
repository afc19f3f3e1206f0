// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes RowScrollRegionEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);
}
