// Stand-in for the chart library (renderer): the scale of an axis, from Minimum to Maximum across the plot of
// its chart area. X axes run left to right, Y axes bottom to top. A Minimum or Maximum that was never set is
// taken from the points of the area's series.
using System;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class AxisScale
    {
        private readonly ChartArea m_area;
        private readonly bool m_horizontal;
        private double m_minimum = double.NaN;
        private double m_maximum = double.NaN;

        internal AxisScale(ChartArea area, bool horizontal)
        {
            m_area = area;
            m_horizontal = horizontal;
        }

        public double Minimum
        {
            get { return double.IsNaN(m_minimum) ? m_area.GetDataRange(m_horizontal)[0] : m_minimum; }
            set { m_minimum = value; }
        }

        public double Maximum
        {
            get { return double.IsNaN(m_maximum) ? m_area.GetDataRange(m_horizontal)[1] : m_maximum; }
            set { m_maximum = value; }
        }

        /// <summary>The pixel of the chart at which the axis value lies (outside the plot for values beyond the scale).</summary>
        public double ValueToPixelPosition(double value)
        {
            return ToPixel(value, Minimum, Maximum, m_area.GetPlotRectangle());
        }

        /// <summary>The axis value at a pixel of the chart; ArgumentException while the plot has no size.</summary>
        public double PixelPositionToValue(double position)
        {
            RectangleF plot = m_area.GetPlotRectangle();
            double length = m_horizontal ? plot.Width : plot.Height;
            if (length <= 0)
            {
                throw new ArgumentException("The chart area has no size yet.", "position");
            }
            double fraction = m_horizontal ? (position - plot.Left) / length : (plot.Bottom - position) / length;
            double minimum = Minimum;
            return minimum + fraction * (Maximum - minimum);
        }

        internal double ToPixel(double value, double minimum, double maximum, RectangleF plot)
        {
            double fraction = maximum == minimum ? 0 : (value - minimum) / (maximum - minimum);
            return m_horizontal ? plot.Left + fraction * plot.Width : plot.Bottom - fraction * plot.Height;
        }
    }
}
