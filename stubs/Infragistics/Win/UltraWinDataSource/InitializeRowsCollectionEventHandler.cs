// Stand-in for the grid UI library's (Infragistics WinForms) handler of UltraDataSource.InitializeRowsCollection.
namespace Infragistics.Win.UltraWinDataSource
{
    public delegate void InitializeRowsCollectionEventHandler(object sender, InitializeRowsCollectionEventArgs e);
}
