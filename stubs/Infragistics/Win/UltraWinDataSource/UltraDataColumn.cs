// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataColumn: one column of a virtual data source.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumn
    {
        internal UltraDataColumn(string key, Type dataType)
        {
            Key = key;
            DataType = dataType;
        }

        public string Key { get; }

        internal Type DataType { get; }
    }
}
