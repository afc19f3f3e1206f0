/*
 * A modal dialog that edits one value range as two text boxes, written and read in the current
 * culture. The caller sets TopValue and BottomValue, shows the dialog, and reads both back after
 * it returns OK. The OK button has no DialogResult of its own, so the dialog closes on OK only
 * when ok_Click accepts both entries.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>Asks for the top and bottom of the value scale that all pens take.</summary>
    internal class aaTrendItemScaleDialog : Form
    {
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        private readonly TextBox m_top = new TextBox();
        private readonly TextBox m_bottom = new TextBox();

        public aaTrendItemScaleDialog()
        {
            Text = s_localizer.GetString("aaTrendItemScaleDialog_Title");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(260, 110);
            AddRow(s_localizer.GetString("aaTrendItemScaleDialog_Top"), m_top, 12);
            AddRow(s_localizer.GetString("aaTrendItemScaleDialog_Bottom"), m_bottom, 42);
            Button ok = new Button { Text = s_localizer.GetString("aaTrendItemScaleDialog_OK"), Location = new Point(92, 76) };
            // Cancel carries DialogResult.Cancel, so a click closes the dialog without any
            // handler.
            Button cancel = new Button { Text = s_localizer.GetString("aaTrendItemScaleDialog_Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(174, 76) };
            ok.Click += new EventHandler(ok_Click);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            // Enter triggers the OK check and Escape cancels.
            CancelButton = cancel;
        }

        public double TopValue
        {
            // Throws FormatException when the text is not a number, so read it only after the
            // dialog returned OK, when ok_Click has already parsed it.
            get { return double.Parse(m_top.Text, CultureInfo.CurrentCulture); }
            set { m_top.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        public double BottomValue
        {
            get { return double.Parse(m_bottom.Text, CultureInfo.CurrentCulture); }
            set { m_bottom.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>Closes with OK only when both are numbers and the top is above the bottom.</summary>
        private void ok_Click(object sender, EventArgs e)
        {
            double top, bottom;
            // Equal values are rejected too: top 100 with bottom 100 fails, while top 100 with
            // bottom 0 passes.
            if (!double.TryParse(m_top.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out top) ||
                !double.TryParse(m_bottom.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out bottom) ||
                top <= bottom)
            {
                aaSandBox.MessageBox(this, s_localizer.GetString("aaTrendItemScaleDialog_Invalid"), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        private void AddRow(string caption, TextBox box, int top)
        {
            // The label sits 3 pixels lower than its box so their text lines up.
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            box.Location = new Point(100, top);
            box.Width = 148;
            Controls.Add(box);
        }
    }
}
