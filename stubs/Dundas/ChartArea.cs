// Stand-in for the chart library (renderer): a named plotting area of the chart with its four axes. It fills
// its plot with its back colour, draws the zero-width strip lines of its value axes as lines across the plot
// and its series as lines (Point series as markers) scaled to its axes, and draws its border; its memory image is drawn over the plot (repainting the chart when set to a different picture); other images,
// gradients and 3D are kept, not drawn.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Unlike the library, which can plot a series against the secondary axes, every series here is
    /// scaled to AxisX and AxisY. An unset axis Minimum or Maximum is also taken as the exact
    /// smallest and largest value of the shown points, where the library rounds its automatic scale
    /// to whole intervals and can start the Y axis from zero. Strip lines are drawn only for the
    /// two Y axes.
    /// </summary>
    public class ChartArea : ChartArea3D, IDisposable
    {
        private readonly Chart m_chart;
        private Image m_backImageMemory;

        internal ChartArea(Chart chart, string name)
        {
            m_chart = chart;
            Name = name;
            Position = new ElementPosition(null);
            InnerPlotPosition = new ElementPosition(Position);
            AxisX = new Axis(this, true);
            AxisY = new Axis(this, false);
            AxisX2 = new Axis(this, true);
            AxisY2 = new Axis(this, false);
            BorderColor = Color.Black;
            BorderWidth = 1;
        }

        internal string Name { get; private set; }

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }

        public Axis AxisX2 { get; private set; }

        public Axis AxisY2 { get; private set; }

        public Axis[] Axes
        {
            get { return new Axis[] { AxisX, AxisY, AxisX2, AxisY2 }; }
        }

        /// <summary>The area in percent of the chart.</summary>
        public ElementPosition Position { get; private set; }

        /// <summary>The plot in percent of the area.</summary>
        public ElementPosition InnerPlotPosition { get; private set; }

        public Color BackColor { get; set; }

        public GradientType BackGradientType { get; set; }

        public Color BackGradientEndColor { get; set; }

        public string BackImage { get; set; }

        public Image BackImageMemory
        {
            get { return m_backImageMemory; }
            set
            {
                bool changed = !SameImage(m_backImageMemory, value);
                m_backImageMemory = value;
                if (changed)
                {
                    m_chart.Invalidate();
                }
            }
        }

        public ChartImageWrapMode BackImageMode { get; set; }

        public Color BackImageTranspColor { get; set; }

        /// <summary>NotSet (the default) draws no border.</summary>
        public ChartDashStyle BorderStyle { get; set; }

        public Color BorderColor { get; set; }

        public int BorderWidth { get; set; }

        /// <summary>Which labels the trend shows around the plot (kept; the stand-in draws no labels).</summary>
        public int TrendLabelsDisplay { get; set; }

        /// <summary>Lays the area out again after its positions changed: here, repaints the chart.</summary>
        public void ReCalc()
        {
            m_chart.Invalidate();
        }

        public void Dispose()
        {
            foreach (Axis axis in Axes)
            {
                axis.Dispose();
            }
            BackImageMemory = null;
        }

        /// <summary>The plot in pixels of the chart.</summary>
        internal RectangleF GetPlotRectangle()
        {
            RectangleF plot = InnerPlotPosition.ToRectangleF();
            Size size = m_chart.ClientSize;
            return new RectangleF(plot.X * size.Width / 100f, plot.Y * size.Height / 100f,
                plot.Width * size.Width / 100f, plot.Height * size.Height / 100f);
        }

        /// <summary>The smallest and largest X (or Y) value of the area's points; 0 to 100 when it has none.</summary>
        internal double[] GetDataRange(bool xValues)
        {
            double minimum = double.MaxValue, maximum = double.MinValue;
            foreach (Series series in m_chart.Series)
            {
                if (!Shows(series))
                {
                    continue;
                }
                foreach (DataPoint point in series.Points)
                {
                    if (!point.Empty)
                    {
                        double value = xValues ? point.XValue : point.YValues[0];
                        minimum = Math.Min(minimum, value);
                        maximum = Math.Max(maximum, value);
                    }
                }
            }
            return minimum > maximum ? new double[] { 0, 100 } : new double[] { minimum, maximum };
        }

        internal void DrawBackground(Graphics graphics)
        {
            if (!BackColor.IsEmpty)
            {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, GetPlotRectangle());
                }
            }
            if (m_backImageMemory != null)
            {
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    if (!BackImageTranspColor.IsEmpty)
                    {
                        attributes.SetColorKey(BackImageTranspColor, BackImageTranspColor);
                    }
                    graphics.DrawImage(m_backImageMemory, Rectangle.Round(GetPlotRectangle()), 0, 0,
                        m_backImageMemory.Width, m_backImageMemory.Height, GraphicsUnit.Pixel, attributes);
                }
            }
        }

        internal void DrawSeries(Graphics graphics)
        {
            RectangleF plot = GetPlotRectangle();
            double xMinimum = AxisX.Minimum, xMaximum = AxisX.Maximum;
            double yMinimum = AxisY.Minimum, yMaximum = AxisY.Maximum;
            GraphicsState state = graphics.Save();
            graphics.IntersectClip(plot);
            foreach (Axis axis in new[] { AxisY, AxisY2 })
            {
                foreach (StripLine line in axis.StripLines)
                {
                    if (line.StripWidth == 0 && line.BorderWidth > 0)
                    {
                        // Draws one line at IntervalOffset only, whereas the library repeats a
                        // strip line every Interval when an interval is set.
                        float y = (float)axis.ToPixel(line.IntervalOffset, axis.Minimum, axis.Maximum, plot);
                        using (Pen pen = CreatePen(line.BorderColor, line.BorderWidth, line.BorderStyle))
                        {
                            graphics.DrawLine(pen, plot.Left, y, plot.Right, y);
                        }
                    }
                }
            }
            foreach (Series series in m_chart.Series)
            {
                if (!series.Enabled || !Shows(series))
                {
                    continue;
                }
                PointF? previous = null;
                foreach (DataPoint point in series.Points)
                {
                    if (point.Empty)
                    {
                        previous = null;
                        continue;
                    }
                    PointF current = new PointF(
                        (float)AxisX.ToPixel(point.XValue, xMinimum, xMaximum, plot),
                        (float)AxisY.ToPixel(point.YValues[0], yMinimum, yMaximum, plot));
                    if (previous.HasValue && series.Type != SeriesChartType.Point && point.BorderStyle != ChartDashStyle.NotSet)
                    {
                        using (Pen pen = CreatePen(OrForeColor(point.Color), point.BorderWidth, point.BorderStyle))
                        {
                            graphics.DrawLine(pen, previous.Value, current);
                        }
                    }
                    if (point.MarkerStyle != MarkerStyle.None)
                    {
                        using (Brush brush = new SolidBrush(OrForeColor(point.MarkerColor.IsEmpty ? point.Color : point.MarkerColor)))
                        {
                            float size = point.MarkerSize;
                            graphics.FillEllipse(brush, current.X - size / 2, current.Y - size / 2, size, size);
                        }
                    }
                    previous = current;
                }
            }
            graphics.Restore(state);
        }

        internal void DrawBorder(Graphics graphics)
        {
            if (BorderStyle != ChartDashStyle.NotSet && BorderWidth > 0)
            {
                RectangleF area = Position.ToRectangleF();
                Size size = m_chart.ClientSize;
                using (Pen pen = CreatePen(BorderColor, BorderWidth, BorderStyle))
                {
                    graphics.DrawRectangle(pen, area.X * size.Width / 100f, area.Y * size.Height / 100f,
                        area.Width * size.Width / 100f - 1, area.Height * size.Height / 100f - 1);
                }
            }
        }

        /// <summary>True if the series is drawn here: named for this area, or for none and this is the first area.</summary>
        private bool Shows(Series series)
        {
            return string.IsNullOrEmpty(series.ChartArea) ? m_chart.ChartAreas.IndexOf(this) == 0 : series.ChartArea == Name;
        }

        /// <summary>True if both are none, or both are the same size and their pixels are equal.</summary>
        private static bool SameImage(Image first, Image second)
        {
            if (first == second)
            {
                return true;
            }
            if (first == null || second == null || first.Size != second.Size)
            {
                return false;
            }
            return Pixels(first).SequenceEqual(Pixels(second));
        }

        private static int[] Pixels(Image image)
        {
            using (Bitmap bitmap = new Bitmap(image))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] pixels = new int[bitmap.Width * bitmap.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);
                return pixels;
            }
        }

        private Color OrForeColor(Color color)
        {
            return color.IsEmpty ? m_chart.ForeColor : color;
        }

        private static Pen CreatePen(Color color, int width, ChartDashStyle style)
        {
            Pen pen = new Pen(color, width);
            pen.DashStyle = style == ChartDashStyle.Dash ? DashStyle.Dash
                : style == ChartDashStyle.Dot ? DashStyle.Dot
                : style == ChartDashStyle.DashDot ? DashStyle.DashDot
                : DashStyle.Solid;
            return pen;
        }
    }
}
