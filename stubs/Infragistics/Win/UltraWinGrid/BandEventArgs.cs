// Stand-in for the grid UI library's (Infragistics WinForms) BandEventArgs: names the band an event is about
// (AfterSortChange: the band whose sorted columns the user changed).
using System;

namespace Infragistics.Win.UltraWinGrid
{
    public class BandEventArgs : EventArgs
    {
        internal BandEventArgs(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; }
    }
}
