// Stand-in for the grid UI library's (Infragistics WinForms) RowScrollRegionEventArgs: raised after the user scrolled the rows.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowScrollRegionEventArgs : EventArgs
    {
    }
}
