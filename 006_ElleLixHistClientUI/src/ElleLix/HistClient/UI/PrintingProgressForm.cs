using System.Drawing;
using System.Windows.Forms;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Modal notice shown while the trend waits for fresh data before printing; the print worker
    /// closes it when the update cycle has ended.
    /// </summary>
    internal class PrintingProgressForm : Form
    {
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

        public PrintingProgressForm()
        {
            Text = s_localizer.GetString("PrintingProgressForm_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 70);
            Controls.Add(new Label { Text = s_localizer.GetString("PrintingProgressForm_Message"), Location = new Point(12, 12), Size = new Size(276, 20) });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 38), Size = new Size(276, 18) });
        }
    }
}
