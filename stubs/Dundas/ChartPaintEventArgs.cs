// Stand-in for the chart library (renderer): the arguments of the chart's paint events.
using System;

namespace Dundas.Charting.WinControl
{
    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs(ChartGraphics chartGraphics)
        {
            ChartGraphics = chartGraphics;
        }

        public ChartGraphics ChartGraphics { get; private set; }
    }
}
