// Stand-in for the grid UI library's (Infragistics WinForms) VisibleRowsCollection: the rows in view in a row scroll
// region when it was asked for, top first.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class VisibleRowsCollection : IEnumerable<VisibleRow>
    {
        private readonly List<VisibleRow> rows = new List<VisibleRow>();

        internal VisibleRowsCollection(IEnumerable<UltraGridRow> rows)
        {
            foreach (UltraGridRow row in rows)
            {
                this.rows.Add(new VisibleRow(row));
            }
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public IEnumerator<VisibleRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
