// Stand-in for the grid UI library's (Infragistics WinForms) handler of the grid event that passes AfterColPosChangedEventArgs.
namespace Infragistics.Win.UltraWinGrid
{
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
}
