// Stand-in for the grid UI library's (Infragistics WinForms) RowsCollection: the grid's rows in the order shown
// (the data source's order, or sorted by the band's sorted columns). This grid has no row filters and never groups
// rows, so every row is a data row and is filtered in.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();

        internal RowsCollection()
        {
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public int FilteredInRowCount
        {
            get { return rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return rows[index]; }
        }

        public void CopyTo(UltraGridRow[] array, int index)
        {
            rows.CopyTo(array, index);
        }

        /// <summary>Expands every row that has child rows; flat rows have none, so nothing changes.</summary>
        public void ExpandAll(bool recursive)
        {
        }

        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            return rows.ToArray();
        }

        /// <summary>Replaces the rows and numbers them in their new order.</summary>
        internal void Set(IEnumerable<UltraGridRow> newRows)
        {
            rows.Clear();
            rows.AddRange(newRows);
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Index = i;
            }
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
