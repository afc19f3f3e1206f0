// Stand-in for the chart library (renderer): the drawing surface handed to the paint events. The chart keeps
// one ChartGraphics and points it at each paint's Graphics, so paint arguments kept from an earlier paint
// draw on the current one.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class ChartGraphics
    {
        private readonly Chart m_chart;

        internal ChartGraphics(Chart chart)
        {
            m_chart = chart;
        }

        internal Graphics Graphics { get; set; }

        public Region Clip
        {
            get { return Graphics.Clip; }
            set { Graphics.Clip = value; }
        }

        /// <summary>Converts a rectangle in percent of the chart into pixels.</summary>
        public RectangleF GetAbsoluteRectangle(RectangleF relative)
        {
            Size size = m_chart.ClientSize;
            return new RectangleF(
                relative.X * size.Width / 100f,
                relative.Y * size.Height / 100f,
                relative.Width * size.Width / 100f,
                relative.Height * size.Height / 100f);
        }

        public SizeF MeasureString(string text, Font font)
        {
            return Graphics.MeasureString(text, font);
        }

        public void SetClip(RectangleF rectangle)
        {
            Graphics.SetClip(rectangle);
        }

        public void DrawImage(Image image, RectangleF rectangle)
        {
            Graphics.DrawImage(image, rectangle);
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            Graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        public void DrawRectangle(Pen pen, int x, int y, int width, int height)
        {
            Graphics.DrawRectangle(pen, x, y, width, height);
        }

        public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat format)
        {
            Graphics.DrawString(text, font, brush, point, format);
        }

        public void FillPolygon(Brush brush, PointF[] points)
        {
            Graphics.FillPolygon(brush, points);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            Graphics.FillRectangle(brush, x, y, width, height);
        }
    }
}
