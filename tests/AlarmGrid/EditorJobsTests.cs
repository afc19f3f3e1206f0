using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlarmGridHost;
using ElleLix.Visualization.GraphicLibraryPublic;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // Editor jobs as hosts/AlarmGridHost --design does them: the design form (grid on the design site, toolbox,
    // Translate, Save) and its property dialog.
    public class EditorJobsTests
    {
        private sealed class Editor : IDisposable
        {
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "editorjobs-" + Guid.NewGuid().ToString("N"));
            public readonly DesignForm Form;
            public readonly PagesForm Pages;

            public Editor()
            {
                Directory.CreateDirectory(Dir);
                Form = new DesignForm(Path.Combine(Dir, "config.xml"));
                Pages = new PagesForm(Form.Grid, Form.EditorSite);
                Pages.Show();
            }

            public Control Page(int index)
            {
                Pages.Controls.OfType<ListBox>().Single().SelectedIndex = index;
                Application.DoEvents();
                return (Control)Pages.Page(index);
            }

            public static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

            public void Dispose()
            {
                Pages.Dispose();
                Form.Dispose();
                Directory.Delete(Dir, true);
            }
        }

        // J42: a column renamed and hidden on the columns page is committed; undo brings the columns back as they
        // were before the edit, and redo the edited ones.
        [Fact]
        public void ColumnsPage_UndoRestoresColumns()
        {
            using (Editor e = new Editor())
            {
                Control page = e.Page(2);
                DataGridView columns = Editor.Find<DataGridView>(page, "dgColumns");
                string name = (string)columns.Rows[1].Cells[3].Value, hidden = (string)columns.Rows[2].Cells[3].Value;
                columns.Rows[1].Cells[1].Value = "Alarm state";
                columns.Rows[2].Cells[0].Value = false;
                ICustomConfigurationControl c = (ICustomConfigurationControl)page;
                c.Validate();
                Assert.False(c.HasErrors);
                c.Commit();
                Func<string, ElleLix.AlarmGrid.Entity.Configuration.Column> column = n => e.Form.Grid.ColumnsDetailEntity.ColumnList.Single(col => col.OriginalDisplayName == n);
                Assert.Equal("Alarm state", column(name).DisplayName);

                e.Form.EditorSite.Undo();
                Assert.Equal(name, column(name).DisplayName);
                Assert.True(column(hidden).IsVisible);
                e.Form.EditorSite.Redo();
                Assert.Equal("Alarm state", column(name).DisplayName);
                Assert.False(column(hidden).IsVisible);
            }
        }

        // J36: Test connection to the alarm database (MariaDB, stubs/alarmdb) with a SQL Server login reports the
        // connection and the database's mode.
        [Fact]
        public void DatabasePage_TestConnection_ReportsOk()
        {
            using (Editor e = new Editor())
            {
                Control page = e.Page(0);
                Editor.Find<ComboBox>(page, "cmbClientMode").SelectedIndex = 2;
                Editor.Find<ComboBox>(page, "cmbAuthenticationMode").SelectedIndex = 2;
                Editor.Find<ComboBox>(page, "cmbServerName").Text = "127.0.0.1,3306";
                Editor.Find<ComboBox>(page, "cmbTableName").Text = "WWAlmDb";
                Editor.Find<TextBox>(page, "txtUserName").Text = "alarmuser";
                Editor.Find<TextBox>(page, "txtPassword").Text = "alarmpass";
                StringWriter log = new StringWriter();
                TextWriterTraceListener listener = new TextWriterTraceListener(log);
                Trace.Listeners.Add(listener);
                Timer closer = new Timer { Interval = 200 };
                closer.Tick += (s, a) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.DialogResult = DialogResult.OK; };
                closer.Start();
                try
                {
                    Editor.Find<Button>(page, "btnTestConnection").PerformClick();
                }
                finally
                {
                    closer.Dispose();
                    Trace.Listeners.Remove(listener);
                    listener.Flush();
                }
                Assert.Matches("OK Sql Connection: 127.0.0.1,3306, (Detailed|Consolidated)", log.ToString());
            }
        }

        // J43, J51: the editor's toolbox shows the grid's entry; Translate gives the grid the headers of a language from
        // the translations file, and Save keeps them: the saved configuration opens with them.
        [Fact]
        public void Translate_KeptBySave()
        {
            using (Editor e = new Editor())
            {
                ToolStripLabel entry = e.Form.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripLabel>()).Single();
                Assert.Equal("Alarm Grid", entry.Text);
                Assert.NotNull(entry.Image);

                e.Form.Translate("de");
                e.Form.Save();
                using (DesignForm copy = new DesignForm(Path.Combine(e.Dir, "config.xml")))
                {
                    ((IWellKnownClientControl)copy.Grid).GetLocalizedContent(out Dictionary<int, string> content);
                    Assert.Contains("Zustand", content.Values);
                    Assert.DoesNotContain("State", content.Values);
                }
            }
        }
    }
}
