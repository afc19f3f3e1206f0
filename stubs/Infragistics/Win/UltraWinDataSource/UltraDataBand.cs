// Stand-in for the grid UI library's (Infragistics WinForms) UltraDataBand: the column set of an UltraDataSource.
// The sources here are flat, so the one band is the root band and has no parent.
namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataBand
    {
        internal UltraDataBand(UltraDataSource source)
        {
            Columns = new UltraDataColumnsCollection(source);
        }

        public UltraDataColumnsCollection Columns { get; }

        /// <summary>The band this one is a child of; null for the root band.</summary>
        public UltraDataBand ParentBand
        {
            get { return null; }
        }
    }
}
