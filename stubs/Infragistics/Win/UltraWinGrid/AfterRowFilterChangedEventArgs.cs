// Stand-in for the grid UI library's (Infragistics WinForms) AfterRowFilterChangedEventArgs: raised after a column's row filter changed.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class AfterRowFilterChangedEventArgs : EventArgs
    {
    }
}
