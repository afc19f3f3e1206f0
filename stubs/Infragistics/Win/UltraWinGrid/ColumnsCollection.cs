// Stand-in for the grid UI library's (Infragistics WinForms) ColumnsCollection: the band's columns, one for each
// field of the bound list, in the list's order. A column is found by position or by key (case ignored).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection()
        {
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = Find(key);
                if (column == null)
                {
                    throw new ArgumentException("No column with the key '" + key + "'.", nameof(key));
                }
                return column;
            }
        }

        /// <summary>Removes the columns that no field of the data source backs. This grid drops such columns whenever
        /// it re-reads the data source, so every column left is bound and nothing is removed here.</summary>
        public void ClearUnbound()
        {
        }

        internal UltraGridColumn Find(string key)
        {
            return columns.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Makes the columns match the data source's fields, given as new columns in field order: a column
        /// whose key is already here keeps its settings and visible position, new ones go after them, and columns
        /// of fields that are gone are dropped.</summary>
        internal void Rebuild(IList<UltraGridColumn> fresh)
        {
            List<UltraGridColumn> result = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in fresh)
            {
                UltraGridColumn old = Find(column.Key);
                result.Add(old != null ? old.Rebind(column) : column);
            }
            columns.Clear();
            columns.AddRange(result);
            int position = 0;
            foreach (UltraGridColumn column in result.OrderBy(c => c.Header.VisiblePosition < 0 ? int.MaxValue : c.Header.VisiblePosition))
            {
                column.Header.VisiblePosition = position++;
            }
        }

        internal void Clear()
        {
            columns.Clear();
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
