/*
 * A WinForms control for editing a server connection: the server name and the HTTP flag always,
 * and with fullConnection also a Windows-logon check box with user name and password boxes. The
 * constructor places label and input pairs in a two-column table through AddRow. CopyFrom fills
 * the inputs from a server, reading the logon fields only from an aaServer. CopyTo writes back
 * only to an aaServer.
 */
using System.Windows.Forms;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Edits how to reach one server: its name and whether it is reached over HTTP, and in the
    /// full form also the logon (Windows or a user name and password).
    /// </summary>
    public class aaServerConnectionControl : UserControl
    {
        private readonly TextBox txtServerName = new TextBox();
        private readonly CheckBox chkUseHttp = new CheckBox();
        private readonly CheckBox chkWindowsLogon = new CheckBox();
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox();

        /// <summary>
        /// In the short form the logon controls are never added and keep their defaults (unchecked,
        /// empty), and CopyTo still writes those values.
        /// </summary>
        public aaServerConnectionControl(bool fullConnection)
        {
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.ColumnCount = 2;
            layout.AutoSize = true;
            layout.Dock = DockStyle.Fill;
            AddRow(layout, "Server:", txtServerName);
            chkUseHttp.Text = "Connect over HTTP";
            AddRow(layout, string.Empty, chkUseHttp);
            if (fullConnection)
            {
                chkWindowsLogon.Text = "Use Windows logon";
                chkWindowsLogon.Checked = true;
                chkWindowsLogon.CheckedChanged += (s, e) => txtUserName.Enabled = txtPassword.Enabled = !chkWindowsLogon.Checked;
                // Checked was set to true before the handler was attached, so the handler did not
                // run; this line gives the boxes the matching disabled state by hand.
                txtUserName.Enabled = txtPassword.Enabled = false;
                txtPassword.UseSystemPasswordChar = true;
                AddRow(layout, string.Empty, chkWindowsLogon);
                AddRow(layout, "User name:", txtUserName);
                AddRow(layout, "Password:", txtPassword);
            }
            Controls.Add(layout);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public string ServerName
        {
            // Trimmed, so " Hist01 " reads as "Hist01"; CopyTo compares this trimmed text.
            get { return txtServerName.Text.Trim(); }
            set { txtServerName.Text = value; }
        }

        public bool UseHTTP
        {
            get { return chkUseHttp.Checked; }
        }

        /// <summary>Shows the settings of the server.</summary>
        internal void CopyFrom(IServerInterface server)
        {
            txtServerName.Text = server.Name;
            chkUseHttp.Checked = server.UseHttp;
            aaServer historian = server as aaServer;
            if (historian != null)
            {
                chkWindowsLogon.Checked = historian.IntegratedSecurity;
                txtUserName.Text = historian.UserName;
                txtPassword.Text = historian.Password;
            }
        }

        /// <summary>
        /// Gives the server the logon settings shown; the name is taken only where it differs
        /// from the server's in case alone (another name is another server).
        /// </summary>
        public void CopyTo(IServerInterface server)
        {
            aaServer historian = server as aaServer;
            if (historian == null)
            {
                return;
            }
            // A name such as "HIST01" against "hist01" only changes case here, while "hist02" is
            // left out and the logon fields are still copied.
            if (string.Equals(historian.Name, ServerName, System.StringComparison.OrdinalIgnoreCase))
            {
                historian.Name = ServerName;
            }
            historian.IntegratedSecurity = chkWindowsLogon.Checked;
            historian.UserName = txtUserName.Text;
            historian.Password = txtPassword.Text;
        }

        private static void AddRow(TableLayoutPanel layout, string label, Control control)
        {
            Label text = new Label();
            text.Text = label;
            text.AutoSize = true;
            text.Anchor = AnchorStyles.Left;
            control.Width = 220;
            // The label is added before its control so that each row of the two-column table holds
            // the label on the left and the input on the right.
            layout.Controls.Add(text);
            layout.Controls.Add(control);
        }
    }
}
