/*
 * Edits a list of servers one at a time. Servers loads the list and selects the first entry.
 * Selecting an entry copies that server into the editor and the auto-connect box. Apply writes the
 * editor back, creating a server under the new name when the name has changed, and, with
 * connectOnApply, logs it on. The parallel lists below keep each row tied to its original name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Lists the servers and edits the selected one. Giving a server another name moves its
    /// users to the server of that name; ServerNamesChanged maps each listed name to the name
    /// now in use.
    /// </summary>
    public class aaServerListConfigurator : UserControl
    {
        private readonly ListBox lstServers = new ListBox();
        private readonly aaServerConnectionControl m_editor = new aaServerConnectionControl(true);
        private readonly GroupBox grpBoxLGH = new GroupBox();
        private readonly CheckBox chkAutoConnect = new CheckBox();
        private readonly Label lblStatus = new Label();
        private readonly bool m_connectOnApply;
        /// <summary>
        /// m_originalNames, m_currentServers and the list box items share one order and length, so
        /// an index from lstServers reads the same entry in all three.
        /// </summary>
        private readonly List<string> m_originalNames = new List<string>();
        private readonly List<IServerInterface> m_currentServers = new List<IServerInterface>();
        /// <summary>
        /// Keyed by the name a server had when Servers was set, so renaming A to B and then B to C
        /// records A as C.
        /// </summary>
        private readonly Hashtable m_namesChanged = new Hashtable();
        private IServersInterface m_servers;

        internal aaServerListConfigurator(bool connectOnApply)
        {
            m_connectOnApply = connectOnApply;
            lstServers.Width = 160;
            lstServers.Height = 140;
            lstServers.SelectedIndexChanged += lstServers_SelectedIndexChanged;

            chkAutoConnect.Text = "Log on when a trend needs the server";
            chkAutoConnect.AutoSize = true;
            chkAutoConnect.Dock = DockStyle.Fill;
            grpBoxLGH.Text = "Logon";
            grpBoxLGH.AutoSize = true;
            grpBoxLGH.Dock = DockStyle.Fill;
            grpBoxLGH.Controls.Add(chkAutoConnect);

            Button apply = new Button();
            apply.Text = "Apply";
            apply.Click += apply_Click;
            lblStatus.AutoSize = true;

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.ColumnCount = 2;
            layout.AutoSize = true;
            layout.Controls.Add(lstServers, 0, 0);
            layout.SetRowSpan(lstServers, 3);
            layout.Controls.Add(m_editor, 1, 0);
            layout.Controls.Add(grpBoxLGH, 1, 1);
            layout.Controls.Add(apply, 1, 2);
            layout.Controls.Add(lblStatus, 0, 3);
            layout.SetColumnSpan(lblStatus, 2);
            Controls.Add(layout);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public IServerInterface SelectedServer
        {
            set
            {
                // A server not in the list leaves the selection unchanged; a new index raises
                // SelectedIndexChanged, which loads the editor.
                int index = m_currentServers.IndexOf(value);
                if (index >= 0)
                {
                    lstServers.SelectedIndex = index;
                }
            }
        }

        /// <summary>Each listed server name mapped to the name now in use for it.</summary>
        public Hashtable ServerNamesChanged
        {
            get { return m_namesChanged; }
        }

        public void HideGroupBoxLGHServer()
        {
            grpBoxLGH.Visible = false;
        }

        internal IServersInterface Servers
        {
            set
            {
                // Apply adds renamed servers to this list, so it must be set before Apply is used.
                m_servers = value;
                m_originalNames.Clear();
                m_currentServers.Clear();
                m_namesChanged.Clear();
                lstServers.Items.Clear();
                foreach (IServerInterface server in value.Items)
                {
                    m_originalNames.Add(server.Name);
                    m_currentServers.Add(server);
                    m_namesChanged[server.Name] = server.Name;
                    lstServers.Items.Add(server.Name);
                }
                // Selecting row 0 fills the editor; with no servers, the editor keeps whatever it
                // showed before.
                if (lstServers.Items.Count > 0)
                {
                    lstServers.SelectedIndex = 0;
                }
            }
        }

        private void lstServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lstServers.SelectedIndex;
            if (index >= 0)
            {
                IServerInterface server = m_currentServers[index];
                m_editor.CopyFrom(server);
                aaServer historian = server as aaServer;
                // Only aaServer objects have AutoConnect; any other server shows the box
                // unchecked.
                chkAutoConnect.Checked = historian != null && historian.AutoConnect;
                lblStatus.Text = server.LoggedOn ? "Logged on." : "Not logged on.";
            }
        }

        private void apply_Click(object sender, EventArgs e)
        {
            int index = lstServers.SelectedIndex;
            string newName = m_editor.ServerName;
            if (index < 0 || newName.Length == 0)
            {
                lblStatus.Text = "Select a server and give its name.";
                return;
            }
            IServerInterface server = m_currentServers[index];
            // The name comparison ignores case: changing hist1 to HIST1 edits the same server
            // object, and its name and row stay hist1.
            if (!string.Equals(newName, server.Name, StringComparison.OrdinalIgnoreCase))
            {
                server = m_servers.Add(newName, m_editor.UseHTTP);
            }
            m_editor.CopyTo(server);
            aaServer historian = server as aaServer;
            if (historian != null)
            {
                historian.AutoConnect = chkAutoConnect.Checked;
            }
            // For an aaServer this clears the logged-on flag, so the edited settings take effect
            // at the next logon.
            server.Update();
            if (m_connectOnApply)
            {
                string errorMessage;
                // On failure the method returns before the lists and name map are updated, so the
                // row still names the old server, although the editor's values were already copied
                // to the server being applied.
                if (!server.LogOn(out errorMessage))
                {
                    lblStatus.Text = string.Format("Unable to connect to {0}: {1}", server.Name, errorMessage);
                    return;
                }
                server.TriggerStateNotification();
            }
            m_currentServers[index] = server;
            m_namesChanged[m_originalNames[index]] = server.Name;
            lstServers.Items[index] = server.Name;
            // Without connectOnApply, an aaServer reads as not logged on after Update, so the
            // status shows Applied.
            lblStatus.Text = server.LoggedOn ? "Logged on." : "Applied.";
        }
    }
}
