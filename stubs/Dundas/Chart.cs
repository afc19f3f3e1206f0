// Stand-in for the chart library (renderer): the chart control. Each paint raises PrePaint for the chart,
// then for each chart area PrePaint (sender: the area, after its back colour is filled), its series, its
// border and PostPaint (sender: the area), then PostPaint and CustomPostPaint for the chart. Background
// images, gradients, palette, legends and axis labels are kept, not drawn.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class Chart : Control, ISupportInitialize
    {
        private readonly ChartGraphics m_chartGraphics;
        private int m_initializing;

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            m_chartGraphics = new ChartGraphics(this);
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection();
            Legends = new LegendCollection();
        }

        public event PaintEventHandler PrePaint;

        public event PaintEventHandler PostPaint;

        /// <summary>Raised last in each paint, after PostPaint.</summary>
        public event PaintEventHandler CustomPostPaint;

        public ChartAreaCollection ChartAreas { get; private set; }

        public SeriesCollection Series { get; private set; }

        public LegendCollection Legends { get; private set; }

        public ChartColorPalette Palette { get; set; }

        public GradientType BackGradientType { get; set; }

        public Color BackGradientEndColor { get; set; }

        public string BackImage { get; set; }

        public ChartImageWrapMode BackImageMode { get; set; }

        public Color BackImageTranspColor { get; set; }

        /// <summary>True: an exception while painting is traced and the paint ends, instead of the exception passing on.</summary>
        public bool SuppressExceptions { get; set; }

        /// <summary>Holds painting back until the matching EndInit.</summary>
        public void BeginInit()
        {
            m_initializing++;
        }

        public void EndInit()
        {
            if (m_initializing > 0 && --m_initializing == 0)
            {
                Invalidate();
            }
        }

        public void CustomInvalidate(Region region)
        {
            Invalidate(region);
        }

        /// <summary>Writes the chart as drawn at its present size; Svg holds the drawing as an embedded PNG.</summary>
        public void SaveAsImage(string fileName, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(BackColor);
                    Draw(graphics);
                }
                if (format != ChartImageFormat.Svg)
                {
                    bitmap.Save(fileName, format == ChartImageFormat.Png ? ImageFormat.Png
                        : format == ChartImageFormat.Bmp ? ImageFormat.Bmp
                        : format == ChartImageFormat.Gif ? ImageFormat.Gif
                        : ImageFormat.Jpeg);
                    return;
                }
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    File.WriteAllText(fileName, string.Format(
                        "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\">"
                        + "<image width=\"{0}\" height=\"{1}\" href=\"data:image/png;base64,{2}\"/></svg>",
                        bitmap.Width, bitmap.Height, Convert.ToBase64String(png.ToArray())));
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_initializing > 0)
            {
                return;
            }
            try
            {
                Draw(e.Graphics);
            }
            catch (Exception ex) when (SuppressExceptions)
            {
                Trace.WriteLine("Chart paint failed: " + ex);
            }
        }

        private void Draw(Graphics graphics)
        {
            m_chartGraphics.Graphics = graphics;
            ChartPaintEventArgs args = new ChartPaintEventArgs(m_chartGraphics);
            PrePaint?.Invoke(this, args);
            foreach (ChartArea area in ChartAreas)
            {
                area.DrawBackground(graphics);
                PrePaint?.Invoke(area, args);
                area.DrawSeries(graphics);
                area.DrawBorder(graphics);
                PostPaint?.Invoke(area, args);
            }
            PostPaint?.Invoke(this, args);
            CustomPostPaint?.Invoke(this, args);
        }
    }
}
