/*
 * Hosts an aaServerListConfigurator and a Close button. The list control does the editing and
 * applying; this dialog only passes the server list to it and lets callers reach it.
 */
using System.Windows.Forms;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The dialog that shows the server list; with connectOnApply each applied server is
    /// logged on at once.
    /// </summary>
    public class aaServersConfigurator : Form
    {
        private readonly aaServerListConfigurator m_serverListConfigurator;

        public aaServersConfigurator(bool connectOnApply)
        {
            Text = "Servers";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            m_serverListConfigurator = new aaServerListConfigurator(connectOnApply);
            Button close = new Button();
            close.Text = "Close";
            // Close, and Escape through CancelButton, end the dialog with OK; closing writes
            // nothing.
            close.DialogResult = DialogResult.OK;
            CancelButton = close;

            FlowLayoutPanel layout = new FlowLayoutPanel();
            layout.FlowDirection = FlowDirection.TopDown;
            layout.AutoSize = true;
            layout.Padding = new Padding(8);
            layout.Controls.Add(m_serverListConfigurator);
            layout.Controls.Add(close);
            Controls.Add(layout);
        }

        public IServersInterface Servers
        {
            set { m_serverListConfigurator.Servers = value; }
        }

        /// <summary>
        /// Callers use this to pick the selected server, read ServerNamesChanged or hide the logon
        /// group.
        /// </summary>
        public aaServerListConfigurator ServerListConfigurator
        {
            get { return m_serverListConfigurator; }
        }
    }
}
