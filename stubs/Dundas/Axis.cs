// Stand-in for the chart library (renderer): one of the four axes of a chart area. Its scale converts
// between values and pixels; its title, grid and tick marks are kept, not drawn; the chart area draws its strip lines.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class Axis : AxisLabels, IDisposable
    {
        internal Axis(ChartArea area, bool horizontal)
            : base(area, horizontal)
        {
            Enabled = AxisEnabled.True;
            View = new AxisScaleView();
            MajorGrid = new Grid();
            MajorTickMark = new TickMark();
            MinorTickMark = new TickMark();
            StripLines = new StripLinesCollection();
            TitleFont = Control.DefaultFont;
            LabelsAutoFit = true;
        }

        public AxisEnabled Enabled { get; set; }

        public AxisScaleView View { get; private set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public double Interval { get; set; }

        public Grid MajorGrid { get; private set; }

        public TickMark MajorTickMark { get; private set; }

        public TickMark MinorTickMark { get; private set; }

        public StripLinesCollection StripLines { get; private set; }

        public Color LineColor { get; set; }

        public string Title { get; set; }

        public Color TitleColor { get; set; }

        public Font TitleFont { get; set; }

        public bool LabelsAutoFit { get; set; }

        /// <summary>Lets go of the strip lines and custom labels the axis holds.</summary>
        public void Dispose()
        {
            StripLines.Clear();
            CustomLabels.Clear();
        }
    }
}
