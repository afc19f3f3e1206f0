// Stand-in for the grid UI library's (Infragistics WinForms) CellsCollection: the cells of one row, one for each
// column of the band, by column position.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        public UltraGridCell this[int index]
        {
            get { return Get(row.Grid.DisplayLayout.Bands[0].Columns[index]); }
        }

        internal UltraGridCell Get(UltraGridColumn column)
        {
            UltraGridCell cell;
            if (!cells.TryGetValue(column, out cell))
            {
                cell = new UltraGridCell(row, column);
                cells.Add(column, cell);
            }
            return cell;
        }

        /// <summary>The cell of this column if one was made already, else null.</summary>
        internal UltraGridCell Find(UltraGridColumn column)
        {
            UltraGridCell cell;
            cells.TryGetValue(column, out cell);
            return cell;
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (UltraGridColumn column in row.Grid.DisplayLayout.Bands[0].Columns)
            {
                yield return Get(column);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
