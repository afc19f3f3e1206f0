// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes BeforeRowRegionScrollEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void BeforeRowRegionScrollEventHandler(object sender, BeforeRowRegionScrollEventArgs e);
}
