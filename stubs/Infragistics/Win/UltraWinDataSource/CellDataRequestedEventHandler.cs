// Stand-in for the grid UI library's (Infragistics WinForms) handler of UltraDataSource.CellDataRequested.
namespace Infragistics.Win.UltraWinDataSource
{
    public delegate void CellDataRequestedEventHandler(object sender, CellDataRequestedEventArgs e);
}
