// Stand-in for the grid UI library's (Infragistics WinForms) RowScrollRegionsCollection: the grid's row scroll
// regions. This grid is never split, so it has exactly one.
namespace Infragistics.Win.UltraWinGrid
{
    public class RowScrollRegionsCollection
    {
        private readonly RowScrollRegion region;

        internal RowScrollRegionsCollection(RowScrollRegion region)
        {
            this.region = region;
        }

        public RowScrollRegion this[int index]
        {
            get
            {
                if (index != 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(index));
                }
                return region;
            }
        }
    }
}
