// Stand-in for the grid UI library's (Infragistics WinForms) BandsCollection: the grid's bands. The data sources
// here are flat lists, so there is always exactly one band.
namespace Infragistics.Win.UltraWinGrid
{
    public class BandsCollection
    {
        private readonly UltraGridBand band;

        internal BandsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public int Count
        {
            get { return 1; }
        }

        public UltraGridBand this[int index]
        {
            get
            {
                if (index != 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(index));
                }
                return band;
            }
        }
    }
}
