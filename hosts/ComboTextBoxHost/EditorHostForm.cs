// The object editor's part for 001: an editor form filled from a data file, with one
// aaComboTextBox on it, an OK button that applies the edits, and a view of what the form holds.
using System;
using System.IO;
using System.Windows.Forms;
using ArchestraEditorFramework;
using DeviceIntegration;

namespace ComboTextBoxHost
{
    /// <summary>
    /// Shows an object editor whose data comes from a text file and whose single aaComboTextBox is
    /// bound to it. The file's lines feed the editor's PutData, the editor strip with the combo box
    /// and OK button is docked at the top, and a read-only text box below shows the bound attribute
    /// and the editor's Dump. Event handlers are hooked before the control is initialized and
    /// loaded, and the control is closed when the form closes.
    /// </summary>
    public class EditorHostForm : Form
    {
        public readonly aaBaseEditorForm Editor = new aaBaseEditorForm();
        public readonly aaComboTextBox ComboTextBox = new aaComboTextBox();
        public readonly TextBox Holdings = new TextBox();
        public readonly Button OkButton = new Button();

        public EditorHostForm(string dataFile)
        {
            Text = "aaComboTextBox in an object editor";
            Width = 520;
            Height = 420;
            // Blank lines and lines starting with "#" are skipped; every other line needs at least
            // two '|' bars or parts[2] is out of range.
            foreach (string line in File.ReadAllLines(dataFile))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                // With at most three parts, any further bars stay in the value, so "a|b|c|d" gives
                // the value "c|d".
                string[] parts = line.Split(new[] { '|' }, 3);
                string value = parts[2];
                // A bracketed value becomes a string array, so "[x;y]" gives {"x","y"} and "[]"
                // gives {""}; any other value is passed as the plain string.
                Editor.PutData(parts[0], parts[1], value.StartsWith("[") && value.EndsWith("]")
                    ? (object)value.Substring(1, value.Length - 2).Split(';') : value);
            }

            Editor.Dock = DockStyle.Top;
            Editor.Height = 40;
            ComboTextBox.SetBounds(10, 8, 300, 24);
            Editor.Controls.Add(ComboTextBox);
            OkButton.Text = "OK";
            OkButton.SetBounds(320, 8, 80, 24);
            OkButton.Click += delegate { Editor.ApplyEditor(new IaaControl[] { ComboTextBox }); };
            Editor.Controls.Add(OkButton);
            Holdings.Multiline = true;
            Holdings.ReadOnly = true;
            Holdings.TabStop = false;
            Holdings.ScrollBars = ScrollBars.Vertical;
            Holdings.Dock = DockStyle.Fill;
            Controls.Add(Holdings);
            // WinForms docks the last-added control first, so the Top editor takes its strip
            // before the Fill box takes what is left.
            Controls.Add(Editor);

            // Both handlers are hooked before Initialize and LoadEditor, so a change raised while
            // loading also refreshes the view.
            Editor.ValuesChanged += delegate { ShowHoldings(); };
            ComboTextBox.DataChanged += delegate { ShowHoldings(); };
            ((IaaControl)ComboTextBox).Initialize(Editor);
            ComboTextBox.Enabled = true;
            Editor.LoadEditor(new IaaControl[] { ComboTextBox });
            ShowHoldings();
        }

        private void ShowHoldings()
        {
            Holdings.Text = "bound: " + ComboTextBox.Attribute + Environment.NewLine + Editor.Dump();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ((IaaControl)ComboTextBox).Close();
            base.OnFormClosed(e);
        }
    }
}
