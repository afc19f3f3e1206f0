// Stand-in for the grid UI library's (Infragistics WinForms) AfterSelectChangeEventArgs: raised after the user changed the selected rows.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class AfterSelectChangeEventArgs : EventArgs
    {
    }
}
