using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Draws the plot-area watermark of the licence states: the demo text with the minutes left,
    /// or the grace text over the user's own plot image. The texts come in the order grace plural,
    /// grace singular, demo plural, demo singular, each with a {0} for the minutes.
    /// </summary>
    public class TrendWatermark
    {
        private const int ImageWidth = 400;
        private const int ImageHeight = 200;
        private readonly int m_demoMaxMinutes;
        private readonly string[] m_texts;

        public TrendWatermark(int demoModeMaxTimeInMinutes, string[] texts)
        {
            m_demoMaxMinutes = demoModeMaxTimeInMinutes;
            m_texts = texts;
        }

        /// <summary>Set when the licence state asks the chart to redraw its watermark.</summary>
        public bool RefreshImage { get; set; }

        /// <summary>The demo watermark; the minutes are clamped to 0 … the demo length.</summary>
        public Image ShowDemoImage(int minutesRemaining)
        {
            int minutes = Math.Max(0, Math.Min(m_demoMaxMinutes, minutesRemaining));
            return Draw(null, string.Format(m_texts[minutes == 1 ? 3 : 2], minutes));
        }

        /// <summary>The grace watermark drawn over the plot image (a file path; none or unreadable gives a blank image).</summary>
        public Image ShowGraceImage(string plotImage, int minutesRemaining)
        {
            int minutes = Math.Max(0, minutesRemaining);
            Image background = null;
            try
            {
                if (!string.IsNullOrEmpty(plotImage)) background = Image.FromFile(plotImage);
            }
            catch (Exception)
            {
                background = null;
            }
            using (background)
            {
                return Draw(background, string.Format(m_texts[minutes == 1 ? 1 : 0], minutes));
            }
        }

        private static Image Draw(Image background, string text)
        {
            Bitmap bitmap = new Bitmap(ImageWidth, ImageHeight);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold))
            using (Brush brush = new SolidBrush(Color.FromArgb(96, Color.Gray)))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.White);
                if (background != null) g.DrawImage(background, 0, 0, ImageWidth, ImageHeight);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawString(text, font, brush, new RectangleF(0, 0, ImageWidth, ImageHeight), format);
            }
            return bitmap;
        }
    }
}
