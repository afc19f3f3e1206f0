// Stand-in for the grid UI library's (Infragistics WinForms) BeforeRowRegionScrollEventArgs: raised when the user scrolls the rows, before the scroll is reported as done.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class BeforeRowRegionScrollEventArgs : EventArgs
    {
    }
}
