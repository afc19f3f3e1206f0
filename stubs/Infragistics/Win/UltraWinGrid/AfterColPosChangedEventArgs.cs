// Stand-in for the grid UI library's (Infragistics WinForms) AfterColPosChangedEventArgs: raised after the user moved or resized a column.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class AfterColPosChangedEventArgs : EventArgs
    {
    }
}
