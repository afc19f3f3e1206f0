// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataSource: a virtual data source whose rows hold
// no data of their own. Its band defines the columns, Rows.SetCount sets how many rows there are, and each cell value
// is asked for through CellDataRequested the first time it is read, then kept until ResetCachedValues.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, ISupportInitialize
    {
        public UltraDataSource(IContainer container)
        {
            container?.Add(this);
            Band = new UltraDataBand(this);
            Rows = new UltraDataRowsCollection(this);
        }

        public event CellDataRequestedEventHandler CellDataRequested;

        public event InitializeRowsCollectionEventHandler InitializeRowsCollection;

        /// <summary>Raised when the columns change or the rows are reset; a bound grid re-reads them.</summary>
        internal event EventHandler ColumnsChanged;

        internal event EventHandler RowsReset;

        public UltraDataBand Band { get; }

        public UltraDataRowsCollection Rows { get; }

        /// <summary>Drops every cell value fetched so far, so that the next read asks CellDataRequested again.</summary>
        public void ResetCachedValues()
        {
            foreach (UltraDataRow row in Rows)
            {
                row.ClearValues();
            }
            OnRowsReset();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        /// <summary>Called by a grid that binds to this source, before it reads the rows.</summary>
        internal void OnInitializeRowsCollection()
        {
            InitializeRowsCollection?.Invoke(this, new InitializeRowsCollectionEventArgs());
        }

        /// <summary>Asks the handler of CellDataRequested for one cell; returns whether it gave a value.</summary>
        internal bool RequestCellData(UltraDataRow row, UltraDataColumn column, out object data)
        {
            CellDataRequestedEventArgs e = new CellDataRequestedEventArgs(row, column);
            CellDataRequested?.Invoke(this, e);
            data = e.Data;
            return e.Data != null;
        }

        internal void OnColumnsChanged()
        {
            ColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnRowsReset()
        {
            RowsReset?.Invoke(this, EventArgs.Empty);
        }
    }
}
