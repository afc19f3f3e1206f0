using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// State and helpers of the chart that the rest of the control uses: file-open flags, the
    /// licence-related UOM flag, demo start time, delta cursor colour, precision and event images.
    /// </summary>
    public partial class aaChartControl
    {
        /// <summary>A file is being opened: its time zone and settings apply before its pens are read.</summary>
        private bool m_bOpenFile;

        /// <summary>The pens of a file just opened are auto-scaled once their first data arrives.</summary>
        private bool m_bOpenFileAutoScale;

        /// <summary>The next data draw redraws the whole chart (set by live mode every N ticks).</summary>
        private bool m_bRefreshNeeded;

        /// <summary>The server flagged the events' unit-of-measure conversion as not licensed.</summary>
        private bool EventsUOMLicenseFailed;

        private DateTime m_demoModeStartedAt;

        private Color m_deltaCursorColor = Color.Black;

        /// <summary>The default trend file's legacy font entry has been migrated (once per control).</summary>
        private bool IsFontMigrated { get; set; }

        /// <summary>The trend file version this control writes (WriteToFile's VERSION).</summary>
        internal string TrendFileVersion
        {
            get { return "2"; }
        }

        private bool IsDisposing
        {
            get { return Disposing || disposed; }
        }

        /// <summary>Refreshes from the data source without reconnecting or raising the refresh event.</summary>
        private bool RefreshData(bool bUpdateTrendTime)
        {
            return RefreshData(bUpdateTrendTime, false, false);
        }

        /// <summary>
        /// Decimal places for a value range, by the pen configuration form's formula, so the chart
        /// and the form pick the same.
        /// </summary>
        private double GetAutoPrecisionValue(double min, double max)
        {
            return aaTrendItemConfigurationForm.GetAutoPrecisionValue(min, max);
        }

        /// <summary>
        /// Writes a copy of an event image in the pen's colour: every visible pixel takes the
        /// colour, keeping its own transparency.
        /// </summary>
        internal void ApplyColorOnEventImages(string sourceImagePath, Color penColor, string targetImagePath)
        {
            using (Bitmap source = new Bitmap(sourceImagePath))
            using (Bitmap colored = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < source.Height; y++)
                {
                    for (int x = 0; x < source.Width; x++)
                    {
                        int alpha = source.GetPixel(x, y).A;
                        colored.SetPixel(x, y, Color.FromArgb(alpha, penColor.R, penColor.G, penColor.B));
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(targetImagePath));
                // The full path, as GDI+ on Mono takes the callers' "\" joins literally.
                colored.Save(Path.GetFullPath(targetImagePath), ImageFormat.Png);
            }
        }
    }
}
