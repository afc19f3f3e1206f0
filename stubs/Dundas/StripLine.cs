// Stand-in for the chart library (renderer): a band or line across the plot at set axis values (the chart area draws the lines, not the bands).
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class StripLine
    {
        public Color BorderColor { get; set; }

        public ChartDashStyle BorderStyle { get; set; }

        public int BorderWidth { get; set; }

        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public double StripWidth { get; set; }
    }
}
