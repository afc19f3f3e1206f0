// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes AfterRowFilterChangedEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void AfterRowFilterChangedEventHandler(object sender, AfterRowFilterChangedEventArgs e);
}
