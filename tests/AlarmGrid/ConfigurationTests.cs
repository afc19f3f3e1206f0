using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AlarmGridHost;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // The design-time jobs as hosts/AlarmGridHost --design does the editor's part: the grid on a design site with the
    // undo/redo service, its property pages shown in the editor's dialog (Initialize(site), Validate/HasErrors, Commit),
    // undo and redo, translation, and saving and loading the configuration.
    public class ConfigurationTests
    {
        private sealed class Editor : IDisposable
        {
            public readonly AlarmClient Grid = new AlarmClient();
            public readonly DesignSite Site = new DesignSite();
            public readonly PagesForm Pages;

            public Editor()
            {
                IWellKnownClientControl control = Grid;
                control.Initialize(Site);
                Pages = new PagesForm(control, Site);
                Pages.Show();
            }

            // The page's control, shown in the dialog as the user opens it.
            public Control Page(int index)
            {
                Pages.Controls.OfType<ListBox>().Single().SelectedIndex = index;
                Application.DoEvents();
                return (Control)Pages.Page(index);
            }

            public static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

            public static void Commit(Control page)
            {
                ICustomConfigurationControl c = (ICustomConfigurationControl)page;
                c.Validate();
                Assert.False(c.HasErrors);
                c.Commit();
            }

            public void Dispose()
            {
                Pages.Dispose();
                Grid.Dispose();
            }
        }

        private static XmlDocument SaveXml(AlarmClient grid)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("AlarmGridHost"));
            ((IWellKnownClientControl)grid).Save(doc, doc.DocumentElement);
            return doc;
        }

        private static byte[] SaveBinary(AlarmClient grid)
        {
            GraphicStream stream = new GraphicStream();
            ((IWellKnownClientControl)grid).Save(stream);
            return stream.ToArray();
        }

        // Runs an action that may open message boxes: each is answered, and the errors logged with them are returned.
        private static string Dialogs(Action action, DialogResult answer = DialogResult.OK)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.DialogResult = answer; };
            closer.Start();
            try
            {
                action();
            }
            finally
            {
                closer.Dispose();
                Trace.Listeners.Remove(listener);
                listener.Flush();
            }
            return log.ToString();
        }

        // On the alarm-mode page the user picks a historical mode and a SQL Server database; Test Connection reports
        // the unreachable server, and Commit gives the grid the mode and the connection.
        [Fact]
        public void AlarmModePage_HistoricalDatabase_TestsConnectionAndCommits()
        {
            using (Editor e = new Editor())
            {
                Control page = e.Page(0);
                Editor.Find<ComboBox>(page, "cmbClientMode").SelectedIndex = 2;
                Editor.Find<ComboBox>(page, "cmbAuthenticationMode").SelectedIndex = 2;
                Editor.Find<ComboBox>(page, "cmbServerName").Text = "localhost,1";
                Editor.Find<TextBox>(page, "txtUserName").Text = "op1";
                Editor.Find<TextBox>(page, "txtPassword").Text = "pw1";
                string log = Dialogs(() => Editor.Find<Button>(page, "btnTestConnection").PerformClick());
                Assert.Contains("Database connection failed for localhost,1", log);
                Assert.Contains("Error: ", log);

                Editor.Commit(page);
                Assert.Equal(3, e.Grid.ClientMode);
                Assert.Equal("localhost,1", e.Grid.Database.ServerName);
                Assert.Equal("op1", e.Grid.Database.UserID);
                Assert.Equal("pw1", e.Grid.Database.Password);
            }
        }

        // Test connection to the alarm database (MariaDB, stubs/alarmdb) with a SQL Server login reports the
        // connection and the database's mode.
        [Fact]
        public void AlarmModePage_TestConnection_ReportsOk()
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
                string log = Dialogs(() => Editor.Find<Button>(page, "btnTestConnection").PerformClick());
                Assert.Matches("OK Sql Connection: 127.0.0.1,3306, (Detailed|Consolidated)", log);
            }
        }

        // A colour chosen on the colours page and a priority band changed are committed; undo brings the
        // earlier colours back and redo the new ones.
        [Fact]
        public void ColorsPage_Commits_AndUndoRedoRestore()
        {
            using (Editor e = new Editor())
            {
                Color window = e.Grid.WindowColor;
                Control page = e.Page(1);
                Editor.Find<Control>(Editor.Find<Control>(page, "btnAlarmControlGridWindowColor"), "pnlInnerBox").BackColor = Color.Navy;
                Editor.Find<DataGridView>(page, "lstAlarmProperties").Rows[1].Cells[1].Value = 300;
                Editor.Commit(page);
                Assert.Equal(Color.Navy.ToArgb(), e.Grid.WindowColor.ToArgb());
                Assert.Equal(300, e.Grid.AlarmColor.Ack.FromPri[2]);

                e.Site.Undo();
                Assert.Equal(window.ToArgb(), e.Grid.WindowColor.ToArgb());
                Assert.Equal(251, e.Grid.AlarmColor.Ack.FromPri[2]);
                e.Site.Redo();
                Assert.Equal(Color.Navy.ToArgb(), e.Grid.WindowColor.ToArgb());
                Assert.Equal(300, e.Grid.AlarmColor.Ack.FromPri[2]);
            }
        }

        // On the columns page a column is hidden and renamed and the first sort order changed; a blank display name
        // is an error.
        [Fact]
        public void ColumnsPage_HidesRenamesAndSorts()
        {
            using (Editor e = new Editor())
            {
                Control page = e.Page(2);
                DataGridView columns = Editor.Find<DataGridView>(page, "dgColumns");
                string name = (string)columns.Rows[1].Cells[3].Value, hidden = (string)columns.Rows[2].Cells[3].Value;
                bool descending = e.Grid.SortOrder.First;
                columns.Rows[1].Cells[1].Value = "";
                ICustomConfigurationControl c = (ICustomConfigurationControl)page;
                c.Validate();
                Assert.True(c.HasErrors);

                columns.Rows[1].Cells[1].Value = "Alarm state";
                columns.Rows[2].Cells[0].Value = false;
                Editor.Find<ComboBox>(page, "cmbFirstOrder").SelectedIndex = descending ? 0 : 1;
                Editor.Commit(page);
                var list = e.Grid.ColumnsDetailEntity.ColumnList;
                Assert.Equal("Alarm state", list.Single(col => col.OriginalDisplayName == name).DisplayName);
                Assert.False(list.Single(col => col.OriginalDisplayName == hidden).IsVisible);
                Assert.Equal(!descending, e.Grid.SortOrder.First);

                // Undo brings the columns back as they were before the edit, and redo the edited ones.
                Func<string, Column> column = n => e.Grid.ColumnsDetailEntity.ColumnList.Single(col => col.OriginalDisplayName == n);
                e.Site.Undo();
                Assert.Equal(name, column(name).DisplayName);
                Assert.True(column(hidden).IsVisible);
                e.Site.Redo();
                Assert.Equal("Alarm state", column(name).DisplayName);
                Assert.False(column(hidden).IsVisible);
            }
        }

        // On the query-filter page the Default query can't be deleted and another query can; Commit gives the
        // grid the favourites left, and undo brings the deleted query back.
        [Fact]
        public void QueryFiltersPage_DeletesQuery_AndUndoRestores()
        {
            using (Editor e = new Editor())
            {
                var columns = e.Grid.ColumnsDetailEntity.ColumnList;
                e.Grid.QueryFilters.FavoriteFilters.Add(new Filter("Tanks", "Name LIKE 'Tank%'", columns, false, false));
                e.Grid.QueryFilters.FavoriteFilters.Add(new Filter("High", "Priority >= 500", columns, true, false));
                Control page = e.Page(3);
                DataGridView queries = Editor.Find<DataGridView>(page, "dgQueries");
                Assert.Equal(new[] { "Default", "Tanks" }, queries.Rows.Cast<DataGridViewRow>().Select(r => ((Filter)r.DataBoundItem).FilterName));
                foreach (int row in new[] { 0, 1 })
                {
                    queries.CurrentCell = queries.Rows[row].Cells[1];
                    Dialogs(() => Editor.Find<Button>(page, "btnDelete").PerformClick(), DialogResult.Yes);
                }
                Assert.Equal(new[] { "Default" }, queries.Rows.Cast<DataGridViewRow>().Select(r => ((Filter)r.DataBoundItem).FilterName));

                Editor.Commit(page);
                Assert.Equal(new[] { "Default", "High" }, e.Grid.QueryFilters.FavoriteFilters.Select(f => f.FilterName));
                e.Site.Undo();
                Assert.Contains(e.Grid.QueryFilters.FavoriteFilters, f => f.FilterName == "Tanks");
            }
        }

        // The time page shows the client's zone, which the grid names by the system's standard name; it composes
        // a user format from a date and a time format (a format that formats no time is an error); undo goes back to the
        // .NET format and redo to the user format.
        [Fact]
        public void TimeFormatPage_CommitsUserFormat_AndUndoRedoRestore()
        {
            using (Editor e = new Editor())
            {
                string netFormat = e.Grid.Time.Format;
                e.Grid.TimeZone.m_TimeZone = TimeZoneInfo.Local.StandardName;
                Control page = e.Page(4);
                page.Controls.OfType<CheckBox>().Single().Checked = false;
                ComboBox[] parts = page.Controls.OfType<ComboBox>().ToArray();
                Assert.Equal(new ElleLix.HistClient.Util.aaServers().TimeZones.LocalTimeZone.DisplayName, parts[2].Text);
                parts[0].SelectedItem = "dd.MM.yyyy";
                parts[1].SelectedItem = "HH:mm:ss";
                TextBox format = page.Controls.OfType<TextBox>().Single();
                Assert.Equal("dd.MM.yyyy HH:mm:ss", format.Text);
                format.Text = "%";
                ICustomConfigurationControl c = (ICustomConfigurationControl)page;
                c.Validate();
                Assert.True(c.HasErrors);

                format.Text = "dd.MM.yyyy HH:mm:ss";
                Editor.Commit(page);
                Assert.False(e.Grid.Time.Type);
                Assert.Equal("dd.MM.yyyy HH:mm:ss", e.Grid.Time.Format);
                e.Site.Undo();
                Assert.True(e.Grid.Time.Type);
                Assert.Equal(netFormat, e.Grid.Time.Format);
                e.Site.Redo();
                Assert.False(e.Grid.Time.Type);
                Assert.Equal("dd.MM.yyyy HH:mm:ss", e.Grid.Time.Format);
            }
        }

        // The runtime-behaviour page sets the grid's flags, auto-resume and row selection, and the context-menu
        // setup (items off, and the acknowledge sub-list), which the saved configuration keeps; bad seconds are an error.
        [Fact]
        public void RuntimeBehaviorPage_SetsFlagsAndContextMenu()
        {
            using (Editor e = new Editor())
            {
                e.Grid.DisableFileBrowsing = false;
                Control page = e.Page(5);
                Editor.Find<CheckBox>(page, "chkShowStatusBar").Checked = false;
                Editor.Find<ComboBox>(page, "cmbRowSelection").SelectedIndex = 0;
                Editor.Find<CheckBox>(page, "chkAutoResumeAfter").Checked = true;
                Editor.Find<TextBox>(page, "txtSeconds").Text = "x";
                ICustomConfigurationControl c = (ICustomConfigurationControl)page;
                c.Cancel();
                Assert.False(e.Grid.DisableFileBrowsing);
                c.Validate();
                Assert.True(c.HasErrors);

                Editor.Find<TextBox>(page, "txtSeconds").Text = "45";
                Editor.Find<CheckBox>(page, "checkBox9").Checked = false;
                Editor.Find<ListView>(page, "lstAct").Items[0].Checked = false;
                Editor.Commit(page);
                Assert.False(e.Grid.ShowStatusBar);
                Assert.Equal("No", e.Grid.RowSelection);
                Assert.Equal(45, e.Grid.AutoResumeDuration);
                XmlElement menu = (XmlElement)SaveXml(e.Grid).SelectSingleNode("//RuntimeBehavior/ContextMenu");
                Assert.Equal("False", menu.GetAttribute("Statistics"));
                Assert.Equal("False", menu.GetAttribute("AckAll"));
                Assert.Equal("True", menu.GetAttribute("AckVisible"));

                // A second commit keeps the page's edits.
                Editor.Find<CheckBox>(page, "chkShowStatusBar").Checked = true;
                Editor.Commit(page);
                Assert.True(e.Grid.ShowStatusBar);
            }
        }

        // The Statistics dialog shows the alarm manager's counts for the live grid, and the About box names the
        // control's assembly and version.
        [Fact]
        public void StatisticsAndAboutForms()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                List<string> shown = new List<string>();
                Timer reader = new Timer { Interval = 200 };
                reader.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        shown.AddRange(f.Controls.OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text + "=" + i.SubItems[1].Text));
                        shown.AddRange(f.Controls.OfType<Label>().Select(l => l.Text));
                        f.Close();
                    }
                };
                reader.Start();
                host.Grid.AboutBox();
                new GridMgr(host.Grid).ShowStatistics();
                reader.Dispose();
                Assert.Contains("ElleLix.AlarmGrid, version " + typeof(AlarmClient).Assembly.GetName().Version, shown);
                Assert.Contains("Alarms shown=" + host.Grid.RowCount, shown);
            }
        }

        // The column headers are offered for translation (all but AlarmID for substitution) and take the
        // translated names.
        [Fact]
        public void Translation_RenamesColumnHeaders()
        {
            using (Editor e = new Editor())
            {
                IWellKnownClientControl control = e.Grid;
                control.GetLocalizedContent(out Dictionary<int, string> content);
                control.GetStringsForSubstitution(out List<int> substitution);
                var columns = e.Grid.ColumnsDetailEntity.ColumnList;
                Assert.Equal(columns.Select(c => c.DisplayName), content.Values);
                Assert.Equal(columns.Count(c => c.ColumnName != "AlarmID"), substitution.Count);

                control.SetLocalizedContent(content.ToDictionary(p => p.Key, p => "T:" + p.Value));
                control.GetLocalizedContent(out Dictionary<int, string> translated);
                Assert.All(translated.Values, v => Assert.StartsWith("T:", v));
            }
        }

        // A stream saved by the current version loads back the same configuration; a version-105 stream (without
        // the fields versions 106 and 107 added) loads through its own branch.
        [Fact]
        public void BinarySaveLoad_CurrentAndOlderVersion()
        {
            using (Editor e = new Editor())
            {
                e.Grid.AlarmQuery = @"\Galaxy!Area1";
                e.Grid.ShowStatusBar = false;
                e.Grid.DisableFileBrowsing = false;
                e.Grid.Database.ServerName = "hist1";
                byte[] saved = SaveBinary(e.Grid);
                using (AlarmClient copy = new AlarmClient())
                {
                    ((IWellKnownClientControl)copy).Load(new GraphicStream(saved));
                    Assert.Equal(SaveXml(e.Grid).OuterXml, SaveXml(copy).OuterXml);
                }

                // 105: header version 105, without DisableFileBrowsing … AlaramQueryChangeAtDesignTime at the end.
                int tail = 1 + 1 + 1 + e.Grid.UserQueryFilterFilePath.Length + 1 + 1;
                byte[] old = saved.Take(saved.Length - tail).ToArray();
                BitConverter.GetBytes(105u).CopyTo(old, 4);
                using (AlarmClient copy = new AlarmClient())
                {
                    ((IWellKnownClientControl)copy).Load(new GraphicStream(old));
                    Assert.False(copy.ShowStatusBar);
                    Assert.Equal("hist1", copy.Database.ServerName);
                    Assert.True(copy.DisableFileBrowsing);
                }
            }
        }

        // A fresh grid saves its XML and loads it back; the database user and the DES-encrypted password of a
        // saved connection are read, and saving writes no credentials. Column details without their columns give
        // the default columns.
        [Fact]
        public void XmlSaveLoad_WithEncryptedCredentials()
        {
            using (Editor e = new Editor())
            {
                XmlDocument doc = SaveXml(e.Grid);
                XmlElement db = (XmlElement)doc.SelectSingleNode("//DatabaseConnectivity");
                db.SetAttribute("ServerName", "hist1");
                db.SetAttribute("UserName", "op1");
                db.SetAttribute("Password", DesCryptogram.Encryption("secret", DesCryptogram.DesKeyValue, false));
                db.SetAttribute("Encrypted", "True");
                using (AlarmClient copy = new AlarmClient())
                {
                    ((IWellKnownClientControl)copy).Load(doc.DocumentElement);
                    Assert.Equal("hist1", copy.Database.ServerName);
                    Assert.Equal("op1", copy.Database.UserID);
                    Assert.Equal("secret", copy.Database.Password);
                    XmlElement saved = (XmlElement)SaveXml(copy).SelectSingleNode("//DatabaseConnectivity");
                    Assert.False(saved.HasAttribute("Password") || saved.HasAttribute("UserName"));
                }
                XmlNode columns = doc.SelectSingleNode("//ColumnDetails/Columns");
                columns.ParentNode.RemoveChild(columns);
                using (AlarmClient copy = new AlarmClient())
                {
                    ((IWellKnownClientControl)copy).Load(doc.DocumentElement);
                    Assert.Equal(e.Grid.ColumnsDetailEntity.ColumnList.Select(c => c.ColumnName).OrderBy(n => n),
                        copy.ColumnsDetailEntity.ColumnList.Select(c => c.ColumnName).OrderBy(n => n));
                }
            }
        }
    }
}
