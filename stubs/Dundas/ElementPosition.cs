// Stand-in for the chart library (renderer): a rectangle in percent. A chart area's Position is in percent
// of the chart; its InnerPlotPosition (the plot) is in percent of the area's Position, and ToRectangleF
// gives both in percent of the chart, ready for ChartGraphics.GetAbsoluteRectangle.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class ElementPosition
    {
        private readonly ElementPosition m_parent;

        internal ElementPosition(ElementPosition parent)
        {
            m_parent = parent;
            Auto = true;
            Width = Height = 100f;
        }

        /// <summary>True while the chart places the element; the stand-in keeps the coordinates as set.</summary>
        public bool Auto { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public RectangleF ToRectangleF()
        {
            if (m_parent == null)
            {
                return new RectangleF(X, Y, Width, Height);
            }
            RectangleF outer = m_parent.ToRectangleF();
            return new RectangleF(
                outer.X + X * outer.Width / 100f,
                outer.Y + Y * outer.Height / 100f,
                Width * outer.Width / 100f,
                Height * outer.Height / 100f);
        }
    }
}
