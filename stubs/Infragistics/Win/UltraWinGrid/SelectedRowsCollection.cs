// Stand-in for the grid UI library's (Infragistics WinForms) SelectedRowsCollection: the selected rows, in the order
// they were selected. Clear unselects them all.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public void Clear()
        {
            if (rows.Count > 0)
            {
                rows.Clear();
                grid.OnSelectionChanged();
            }
        }

        internal bool Contains(UltraGridRow row)
        {
            return rows.Contains(row);
        }

        /// <summary>Adds or removes one row; returns whether that changed anything.</summary>
        internal bool Set(UltraGridRow row, bool selected)
        {
            if (selected == rows.Contains(row))
            {
                return false;
            }
            if (selected)
            {
                rows.Add(row);
            }
            else
            {
                rows.Remove(row);
            }
            return true;
        }

        /// <summary>Keeps only the rows that are still shown by the grid.</summary>
        internal void Retain(ICollection<UltraGridRow> shown)
        {
            rows.RemoveAll(r => !shown.Contains(r));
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
