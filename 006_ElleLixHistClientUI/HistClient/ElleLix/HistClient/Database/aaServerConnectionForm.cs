/*
 * Shows one server's connection settings in an aaServerConnectionControl above OK and Cancel
 * buttons. A caller can pass a server through Server for the control to copy from, then read the
 * entered values back through ServerConnectionControl. OK closes the dialog only once a server
 * name has been entered.
 */
using System;
using System.Windows.Forms;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The dialog that asks how to connect to a server; OK needs a server name.
    /// </summary>
    public class aaServerConnectionForm : Form
    {
        private readonly aaServerConnectionControl m_connectionControl;

        public aaServerConnectionForm(bool fullConnection)
        {
            Text = "Server Connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            m_connectionControl = new aaServerConnectionControl(fullConnection);
            Button ok = new Button();
            ok.Text = "OK";
            // OK has no DialogResult of its own, so pressing it, or pressing Enter through
            // AcceptButton, runs ok_Click, which decides whether the dialog closes.
            ok.Click += ok_Click;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = ok;
            CancelButton = cancel;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Dock = DockStyle.Fill;
            // The buttons flow right to left, so Cancel, added first, sits at the right edge with
            // OK to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.AutoSize = true;
            layout.Padding = new Padding(8);
            layout.Controls.Add(m_connectionControl);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
        }

        public IServerInterface Server
        {
            set
            {
                // A null server is ignored, and the control keeps what it already shows.
                if (value != null)
                {
                    m_connectionControl.CopyFrom(value);
                }
            }
        }

        public aaServerConnectionControl ServerConnectionControl
        {
            get { return m_connectionControl; }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // With an empty name, DialogResult stays unset and the modal dialog stays open;
            // setting it to OK closes the dialog.
            if (m_connectionControl.ServerName.Length == 0)
            {
                MessageBox.Show(this, "Enter the name of the server.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
