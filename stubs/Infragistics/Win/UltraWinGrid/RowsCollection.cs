// Stand-in for the grid UI library's (Infragistics WinForms) RowsCollection: the grid's rows in the order shown
// (the data source's order, or sorted by the band's sorted columns), or the rows of one group. Rows that the column
// filters leave out are not in it, so every row in it is filtered in. While the rows are grouped, the grid's
// collection holds the group-by rows of the outermost group.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();

        internal RowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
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

        /// <summary>Expands the group-by rows of this collection (<paramref name="recursive"/>: and of their groups).</summary>
        public void ExpandAll(bool recursive)
        {
            foreach (UltraGridGroupByRow group in rows.OfType<UltraGridGroupByRow>())
            {
                group.Expanded = true;
                if (recursive)
                {
                    group.Rows.ExpandAll(true);
                }
            }
            grid.OnExpansionChanged();
        }

        /// <summary>The data rows, with those inside groups.</summary>
        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            return rows.SelectMany(r => r is UltraGridGroupByRow ? ((UltraGridGroupByRow)r).Rows.GetFilteredInNonGroupByRows() : new[] { r }).ToArray();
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
