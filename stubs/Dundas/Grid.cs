// Stand-in for the chart library (renderer): an axis' grid lines (kept, not drawn).
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class Grid
    {
        internal Grid()
        {
            Enabled = true;
            LineColor = Color.Black;
            LineStyle = ChartDashStyle.Solid;
            LineWidth = 1;
        }

        public bool Enabled { get; set; }

        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public Color LineColor { get; set; }

        public ChartDashStyle LineStyle { get; set; }

        public int LineWidth { get; set; }
    }
}
