// Stand-in for the grid UI library's (Infragistics WinForms) ColumnFiltersCollection: the row filter of each column
// of a band, by column position.
namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand band;

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public ColumnFilter this[int index]
        {
            get { return band.Columns[index].Filter; }
        }
    }
}
