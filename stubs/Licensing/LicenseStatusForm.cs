// Stand-in for the licensing library's licence status dialog (LicenseStatusBox.LicenseStatusForm): a plain
// form with three labelled fields that the caller fills, possibly later, on the form's own thread.
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ElleLix.HistClient.UI.LicenseStatusBox
{
    public class LicenseStatusForm : Form
    {
        private readonly Label m_licenseType = new Label();
        private readonly Label m_expiryDate = new Label();
        private readonly Label m_acquiredStatus = new Label();
        private TaskScheduler m_scheduler;

        public LicenseStatusForm()
        {
            Text = "License Status";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 140);
            AddRow("License type:", m_licenseType, 12);
            AddRow("Expiry date:", m_expiryDate, 40);
            AddRow("Status:", m_acquiredStatus, 68);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 104) };
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>The scheduler of the thread that created the form, for continuations that fill it.</summary>
        public TaskScheduler CurrentSynchronization
        {
            get
            {
                if (m_scheduler == null)
                {
                    if (SynchronizationContext.Current == null)
                        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    m_scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                }
                return m_scheduler;
            }
        }

        public string UpdateLicenseTypeControl { set { m_licenseType.Text = value; } }
        public string UpdateExpiryDateControl { set { m_expiryDate.Text = value; } }
        public string UpdateAcquriedStatusText { set { m_acquiredStatus.Text = value; } }

        private void AddRow(string caption, Label value, int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top), AutoSize = true });
            value.Location = new Point(110, top);
            value.Size = new Size(240, 24);
            Controls.Add(value);
        }
    }
}
