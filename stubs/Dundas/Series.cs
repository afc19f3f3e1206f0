// Stand-in for the chart library (renderer): a named series of points drawn in one chart area.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class Series : DataPointAttributes
    {
        internal Series(string name)
        {
            Name = name;
            Enabled = true;
            Type = SeriesChartType.FastLine;
            Points = new DataPointCollection(this);
            EmptyPointStyle = new DataPointAttributes();
        }

        public string Name { get; private set; }

        /// <summary>The name of the chart area the series is drawn in; empty means the first area.</summary>
        public string ChartArea { get; set; }

        public bool Enabled { get; set; }

        public SeriesChartType Type { get; set; }

        public DataPointCollection Points { get; private set; }

        /// <summary>The look of empty points (kept; the stand-in draws no empty point).</summary>
        public DataPointAttributes EmptyPointStyle { get; private set; }

        public Color BorderColor { get; set; }

        public Color ShadowColor { get; set; }

        public Font Font { get; set; }

        public void SetAttribute(string name, string value)
        {
            this[name] = value;
        }
    }
}
