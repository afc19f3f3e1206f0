// Stand-in for the grid UI library's (Infragistics WinForms) CellDataRequestedEventArgs: the cell a virtual data
// source asks for; the handler puts the value in Data (left null, the cell stays empty and is asked for again).
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class CellDataRequestedEventArgs : EventArgs
    {
        internal CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraDataRow Row { get; }

        public UltraDataColumn Column { get; }

        public object Data { get; set; }
    }
}
