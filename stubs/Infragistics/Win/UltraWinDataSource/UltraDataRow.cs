// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataRow: one row of a virtual data source. A cell
// read asks the source's CellDataRequested handler unless a value is already kept for that column; a cell write
// keeps the value. Tag is free for the caller.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataRow
    {
        private readonly UltraDataSource source;
        private readonly Dictionary<UltraDataColumn, object> values = new Dictionary<UltraDataColumn, object>();

        internal UltraDataRow(UltraDataSource source, int index)
        {
            this.source = source;
            Index = index;
        }

        public UltraDataBand Band
        {
            get { return source.Band; }
        }

        public int Index { get; }

        public object Tag { get; set; }

        public object this[string columnKey]
        {
            get
            {
                UltraDataColumn column = GetColumn(columnKey);
                object data;
                if (!values.TryGetValue(column, out data) && source.RequestCellData(this, column, out data))
                {
                    values[column] = data;
                }
                return data;
            }
            set
            {
                values[GetColumn(columnKey)] = value;
            }
        }

        internal void ClearValues()
        {
            values.Clear();
        }

        private UltraDataColumn GetColumn(string columnKey)
        {
            UltraDataColumn column = source.Band.Columns.Find(columnKey);
            if (column == null)
            {
                throw new ArgumentException("No column with the key '" + columnKey + "'.", nameof(columnKey));
            }
            return column;
        }
    }
}
