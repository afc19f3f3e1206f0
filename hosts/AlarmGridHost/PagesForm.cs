// Start of 005, design mode: the editor's property dialog for the grid: one entry per configuration page the grid
// offers. A page is built and initialized with the editor site when first shown; OK validates every shown page and
// commits them all only when none has errors; Cancel (or closing the dialog) cancels them.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class PagesForm : Form
    {
        private readonly ICustomConfigurationData[] pages;
        private readonly ICustomConfigurationSite site;
        private readonly Dictionary<int, ICustomConfigurationControl> shown = new Dictionary<int, ICustomConfigurationControl>();
        private readonly ListBox list = new ListBox { Dock = DockStyle.Left, Width = 190, IntegralHeight = false };
        private readonly Panel page = new Panel { Dock = DockStyle.Fill, AutoScroll = true };

        public PagesForm(IWellKnownClientControl control, ICustomConfigurationSite site)
        {
            this.site = site;
            pages = control.CustomConfigurations;
            Text = "Alarm grid properties";
            Size = new Size(1000, 640);
            StartPosition = FormStartPosition.CenterScreen;
            foreach (ICustomConfigurationData data in pages)
                list.Items.Add(data.DisplayName);
            list.SelectedIndexChanged += (s, e) => Show(list.SelectedIndex);
            Button ok = new Button { Text = "OK" }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Ok();
            FormClosed += (s, e) => { if (DialogResult != DialogResult.OK) foreach (ICustomConfigurationControl c in shown.Values) c.Cancel(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { page, list, buttons });
            AcceptButton = ok;
            CancelButton = cancel;
            list.SelectedIndex = 0;
        }

        // The page control of the given entry, built and initialized on first use.
        public ICustomConfigurationControl Page(int index)
        {
            if (!shown.TryGetValue(index, out ICustomConfigurationControl c))
            {
                c = pages[index].Control;
                c.Initialize(site);
                shown[index] = c;
            }
            return c;
        }

        private void Show(int index)
        {
            Control c = (Control)Page(index);
            page.Controls.Clear();
            page.Controls.Add(c);
        }

        private void Ok()
        {
            foreach (KeyValuePair<int, ICustomConfigurationControl> entry in shown)
            {
                entry.Value.Validate();
                if (entry.Value.HasErrors)
                {
                    list.SelectedIndex = entry.Key;
                    MessageBox.Show(this, pages[entry.Key].DisplayName + ": the page has errors.", Text);
                    return;
                }
            }
            foreach (ICustomConfigurationControl c in shown.Values)
                c.Commit();
            DialogResult = DialogResult.OK;
        }
    }
}
