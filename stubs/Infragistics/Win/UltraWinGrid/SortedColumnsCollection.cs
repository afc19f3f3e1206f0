// Stand-in for the grid UI library's (Infragistics WinForms) SortedColumnsCollection: the band's sort levels, first
// level first. Each sorted column shows its direction in SortIndicator; the grid orders its rows by these levels
// unless the header click action leaves sorting to the data source.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class SortedColumnsCollection
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>Adds the column with this key as the last sort level (or moves it there); throws when the band
        /// has no such column. <paramref name="descending"/> true sorts it descending.</summary>
        public void Add(string key, bool descending)
        {
            UltraGridColumn column = band.Columns[key];
            Put(column, descending ? SortIndicator.Descending : SortIndicator.Ascending);
            band.Grid.OnSortChanged();
        }

        public void Clear()
        {
            Reset();
            band.Grid.OnSortChanged();
        }

        internal void Put(UltraGridColumn column, SortIndicator direction)
        {
            columns.Remove(column);
            columns.Add(column);
            column.SortIndicator = direction;
        }

        internal void Reset()
        {
            foreach (UltraGridColumn column in columns)
            {
                column.SortIndicator = SortIndicator.None;
            }
            columns.Clear();
        }

        /// <summary>Drops the levels whose column is no longer in the band.</summary>
        internal void Prune()
        {
            columns.RemoveAll(c => band.Columns.Find(c.Key) != c);
        }

        internal List<UltraGridColumn> ToList()
        {
            return new List<UltraGridColumn>(columns);
        }
    }
}
