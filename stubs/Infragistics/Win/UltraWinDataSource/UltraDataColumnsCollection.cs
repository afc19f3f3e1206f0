// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataColumnsCollection: the columns of a virtual
// data source's band. Adding or clearing tells a bound grid at once, so the new column is in the grid's band
// right after Add returns.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        private readonly UltraDataSource source;
        private readonly List<UltraDataColumn> columns = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(UltraDataSource source)
        {
            this.source = source;
        }

        public UltraDataColumn Add(string key, Type dataType)
        {
            if (columns.Exists(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("A column with the key '" + key + "' already exists.", nameof(key));
            }
            UltraDataColumn column = new UltraDataColumn(key, dataType);
            columns.Add(column);
            source.OnColumnsChanged();
            return column;
        }

        public void Clear()
        {
            columns.Clear();
            source.OnColumnsChanged();
        }

        internal UltraDataColumn Find(string key)
        {
            return columns.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<UltraDataColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
