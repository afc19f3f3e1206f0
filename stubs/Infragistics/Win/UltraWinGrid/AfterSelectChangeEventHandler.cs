// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes AfterSelectChangeEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
}
