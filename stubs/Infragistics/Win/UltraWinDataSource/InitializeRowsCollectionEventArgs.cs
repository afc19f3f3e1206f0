// Stand-in for the grid UI library's (Infragistics WinForms) InitializeRowsCollectionEventArgs: raised when a grid
// binds to an UltraDataSource and is about to read its rows.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class InitializeRowsCollectionEventArgs : EventArgs
    {
    }
}
