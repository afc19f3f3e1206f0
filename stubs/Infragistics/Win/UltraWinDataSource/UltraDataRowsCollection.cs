// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataRowsCollection: the rows of a virtual data
// source. SetCount grows or shrinks it (rows that stay keep their Tag and values); NotifyListReset makes a bound
// grid re-read the rows.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
    {
        private readonly UltraDataSource source;
        private readonly List<UltraDataRow> rows = new List<UltraDataRow>();

        internal UltraDataRowsCollection(UltraDataSource source)
        {
            this.source = source;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public UltraDataRow this[int index]
        {
            get { return rows[index]; }
        }

        public void SetCount(int count)
        {
            if (count < rows.Count)
            {
                rows.RemoveRange(count, rows.Count - count);
            }
            while (rows.Count < count)
            {
                rows.Add(new UltraDataRow(source, rows.Count));
            }
            source.OnRowsReset();
        }

        public void NotifyListReset()
        {
            source.OnRowsReset();
        }

        public IEnumerator<UltraDataRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
