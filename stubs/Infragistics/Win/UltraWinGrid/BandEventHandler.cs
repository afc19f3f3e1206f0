// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes BandEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void BandEventHandler(object sender, BandEventArgs e);
}
