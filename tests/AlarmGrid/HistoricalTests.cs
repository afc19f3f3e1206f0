using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.HistClient.Database;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // The historical modes, started by the host with its historical configurations: the alarm database and the
    // historian's Runtime database are stubs/alarmdb (start.sh has run), the historian's REST service is
    // stubs/HistorianRest, started here (20 events a page).
    public class HistoricalTests
    {
        private const int Seconds = 20000;
        private static readonly string Root = Path.GetFullPath(Path.Combine(AlarmGridFixture.HostDir, "../../../.."));

        // Alarms, events, and alarms and events from the alarm database's view.
        [Theory]
        [InlineData("HistoricalAlarms", 57)]
        [InlineData("HistoricalEvents", 10)]
        [InlineData("HistoricalAlarmsAndEvents", 67)]
        public void AlarmDatabase_ShowsTheModesRows(string mode, int rows)
        {
            using (Config config = new Config("config-history.xml", "\"HistoricalAlarms\"", "\"" + mode + "\""))
            using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
                Assert.True(host.WaitFor(() => host.Grid.RowCount == rows, Seconds), "rows: " + host.Grid.RowCount);
        }

        // A page holds the maximum records; a click on the down square (on the scroll bar) once the last row
        // shows brings the next page, and the status bar's shown rows, counted from the query's first, lie in it.
        [Fact]
        public void AlarmDatabase_PagesThroughTheRows()
        {
            using (Config config = new Config("config-history.xml", "<MaximumRecords>100<", "<MaximumRecords>20<"))
            using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
            {
                host.Form.ClientSize = new Size(800, 300);
                UltraGrid grid = host.Grid.Controls.OfType<UltraGrid>().Single();
                DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                ScrollBar bar = (ScrollBar)typeof(DataGridView).GetProperty("VerticalScrollBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                // The user clicks the down square, the scroll bar's down arrow, until the next page comes.
                Func<bool> clickDown = () =>
                {
                    Point at = bar.PointToClient(grid.PointToScreen(new Point(grid.ClientRectangle.Right - 8, grid.ClientRectangle.Bottom - 25)));
                    Assert.True(bar.Visible && bar.ClientRectangle.Contains(at), "bar " + bar.Bounds + ", click " + at);
                    MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
                    foreach (string step in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(Control).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { press });
                    return false;
                };
                int first = 1;
                foreach (int rows in new[] { 20, 20, 17 })
                {
                    int last = first + rows - 1;
                    Func<bool> shown = () => host.Grid.RowCount == rows && Texts(host.Grid).Select(t => Regex.Match(t, @"^Display: (\d+) - (\d+) of 57$"))
                        .Any(m => m.Success && int.Parse(m.Groups[1].Value) >= first && int.Parse(m.Groups[2].Value) <= last);
                    Assert.True(host.WaitFor(first == 1 ? shown : () => shown() || clickDown(), Seconds), "rows: " + host.Grid.RowCount);
                    first += rows;
                }
            }
        }

        // The view form creates the alarm view with a login that may; a refused login, and one that may not
        // create views, are told so and leave it missing.
        [Fact]
        public void ViewForm_CreatesTheAlarmView_OrTellsTheRefusal()
        {
            Query("DROP VIEW IF EXISTS v_NewAlarmEventHistoryInternal");
            using (AlarmClient grid = new AlarmClient())
            {
                Assert.Equal("Sql connection: alarmuser", CreateView(grid, "alarmuser", "wrong"));
                Assert.Equal("No add view sufficient priviledge", CreateView(grid, "alarmreader", "alarmpass"));
                Assert.Equal(0, ViewCount());
                Assert.Null(CreateView(grid, "alarmuser", "alarmpass"));
                Assert.Equal(1, ViewCount());
            }
        }

        // A login that may not create the alarm view is taken to the view form (cancelled here) and the connection
        // check fails; no built-in account is tried on the way, as no setting gives their passwords here.
        [Fact]
        public void LoginWithoutViewRights_TriesNoBuiltInAccount()
        {
            Query("DROP VIEW IF EXISTS v_NewAlarmEventHistoryInternal");
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            bool viewFormShown = false;
            using (AlarmClient grid = new AlarmClient { HideErrors = true })
            using (Timer closer = new Timer { Interval = 100 })
            {
                closer.Tick += (s, e) => Application.OpenForms.OfType<CreateAlarmDBViewForm>().ToList().ForEach(f => { viewFormShown = true; f.Close(); });
                closer.Start();
                Trace.Listeners.Add(listener);
                object[] args = { "", "127.0.0.1,3306", "WWAlmDb", "alarmreader", "alarmpass", SQLServerAuthenticationMode.SqlServerMode, null, null, null, null, null };
                bool connected = (bool)typeof(AlarmClient).GetMethod("CheckSQLConnectionAndView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, args);
                Trace.Listeners.Remove(listener);
                Assert.False(connected);
                Assert.True(viewFormShown);
            }
            Assert.DoesNotMatch("wwAdmin|wwuser", log.ToString());
        }

        // A filter with LIKE, which OData has not, reads the historian's Runtime database by SQL; the grid's Name
        // is the event's Source_ProcessVariable there.
        [Fact]
        public void HistorianFilterWithLike_ReadsTheRuntimeDatabase()
        {
            using (Config config = new Config("config-like.xml"))
            using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
            {
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 19, Seconds), "rows: " + host.Grid.RowCount);
                for (int row = 1; row <= 19; row++)
                    Assert.StartsWith("Tank", host.Grid.GetItem(row, "Name"));
            }
        }

        // The events alone, with a time column in the filter, are read from the Runtime database's events too.
        [Fact]
        public void HistorianEventsWithTimeFilter_ReadTheRuntimeDatabase()
        {
            using (Config config = new Config("config-like.xml", "\"HistoricalAlarms\"", "\"HistoricalEvents\"",
                "Name LIKE 'Tank%'", "Name LIKE 'Tank%' AND TimeLCT &gt; '2025-06-01 00:00:00'"))
            using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
            {
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 5, Seconds), "rows: " + host.Grid.RowCount);
                for (int row = 1; row <= 5; row++)
                    Assert.StartsWith("Tank1.SP", host.Grid.GetItem(row, "Name"));
            }
        }

        // Over REST the events come in pages of 20 and the historian's event properties become columns
        // (Alarm_IsShelved is one the grid does not know itself).
        // The modes of alarms alone and events alone ask for IsAlarm true and false.
        [Theory]
        [InlineData("HistoricalAlarmsAndEvents", 67)]
        [InlineData("HistoricalAlarms", 57)]
        [InlineData("HistoricalEvents", 10)]
        public void Rest_ShowsAllPages_WithTheHistoriansColumns(string mode, int rows)
        {
            int port = FreePort();
            using (Rest rest = new Rest("127.0.0.1", port))
            using (Config config = new Config("config-rest.xml", ":32569\"", ":" + port + "\"", "\"HistoricalAlarmsAndEvents\"", "\"" + mode + "\""))
            using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
            {
                Assert.True(host.WaitFor(() => host.Grid.RowCount == rows, Seconds), "rows: " + host.Grid.RowCount);
                UltraGrid grid = host.Grid.Controls.OfType<UltraGrid>().Single();
                Assert.Equal("Shelved", grid.DisplayLayout.Bands[0].Columns["Alarm_IsShelved"].Header.Caption);
            }
        }

        // The REST service names its partner, which is kept in EACServer.xml; when the service is down, the grid
        // connects to the partner. Over SQL, the partner of an unreachable server comes from the same list.
        [Fact]
        public void Partner_TakesOver_WhenTheServerIsDown()
        {
            string folder = Path.Combine(Path.GetTempPath(), "alarmgrid-partner-" + Guid.NewGuid().ToString("N"));
            string previous = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;  // Mono has no common documents folder: the list is kept below it
            try
            {
                string list = Path.Combine(folder, "ElleLix", "HistClient", "EACServer.xml");
                using (Rest partner = new Rest("127.0.0.2", 32569))
                using (Config config = new Config("config-rest.xml", ":32569", ""))
                {
                    using (Rest primary = new Rest("127.0.0.1", 32569, "--partner", "http://127.0.0.2:32569/"))
                    using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
                        Assert.True(host.WaitFor(() => host.Grid.RowCount == 67, Seconds), "rows: " + host.Grid.RowCount);
                    Assert.Contains("<partner>127.0.0.2</partner>", File.ReadAllText(list));
                    using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
                    {
                        Assert.True(host.WaitFor(() => host.Grid.RowCount == 67, Seconds), "rows: " + host.Grid.RowCount);
                        Assert.Equal("127.0.0.2", host.Grid.ConnectedServer);
                    }
                }
                File.WriteAllText(list, "<root><serverLists><server NAME=\"127.0.0.1,1\"><partner>127.0.0.1,3306</partner></server></serverLists></root>");
                using (Config config = new Config("config-history.xml", "127.0.0.1,3306", "127.0.0.1,1"))
                using (AlarmGridFixture host = new AlarmGridFixture(config.File, waitForRows: false))
                {
                    Assert.True(host.WaitFor(() => host.Grid.RowCount == 57, Seconds), "rows: " + host.Grid.RowCount);
                    Assert.Equal("127.0.0.1,3306", host.Grid.ConnectedServer);
                }
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        // Presses OK on the view form with the login; returns the error shown (its box closed at once), or null.
        private static string CreateView(AlarmClient grid, string user, string password)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            using (CreateAlarmDBViewForm form = new CreateAlarmDBViewForm(grid))
            using (Timer closer = new Timer { Interval = 100 })
            {
                form.SetData("SQL Server", string.Empty, "127.0.0.1,3306", "WWAlmDb", user, password, SQLMode.Detailed);
                form.Show();
                closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList().ForEach(f => f.Close());
                closer.Start();
                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                Trace.Listeners.Remove(listener);
                string error = log.ToString().Split('\n').Where(l => l.Contains("Error: ")).Select(l => l.Substring(l.IndexOf("Error: ") + 7).Trim()).LastOrDefault();
                Assert.Equal(error == null, form.IsSuccess);
                return error;
            }
        }

        // The texts of the controls within, and of the items of their tool strips (the status bar).
        private static IEnumerable<string> Texts(Control control) => control.Controls.Cast<Control>().SelectMany(c => Texts(c)
            .Concat((c as ToolStrip)?.Items.Cast<ToolStripItem>().Select(i => i.Text) ?? Enumerable.Empty<string>()));

        private static int ViewCount() => Convert.ToInt32(Query("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'v_NewAlarmEventHistoryInternal'").Tables[0].Rows[0][0]);

        private static System.Data.DataSet Query(string sql)
        {
            using (aaSQLDataProvider db = new aaSQLDataProvider { ServerName = "127.0.0.1,3306", DBName = "WWAlmDb", UserName = "alarmuser", Password = "alarmpass" })
                return db.GetSQLDataSet(sql);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // A host configuration with texts replaced, written to a file of its own.
        private sealed class Config : IDisposable
        {
            public string File { get; } = Path.Combine(Path.GetTempPath(), "alarmgrid-" + Guid.NewGuid().ToString("N") + ".xml");

            // replace: pairs of a text and its replacement.
            public Config(string name, params string[] replace)
            {
                string text = System.IO.File.ReadAllText(Path.Combine(AlarmGridFixture.HostDir, name));
                for (int i = 0; i + 1 < replace.Length; i += 2)
                    text = text.Replace(replace[i], replace[i + 1]);
                System.IO.File.WriteAllText(File, text);
            }

            public void Dispose() => System.IO.File.Delete(File);
        }

        // The historian's REST service (stubs/HistorianRest) on an address and port, until disposed.
        private sealed class Rest : IDisposable
        {
            private readonly Process process;

            public Rest(string host, int port, params string[] more)
            {
                string exe = Path.Combine(Root, "stubs/HistorianRest/bin/Debug/net48/HistorianRest.exe");
                string args = string.Join(" ", new List<string> { exe, "--host", host, "--port", port.ToString() }.Concat(more));
                process = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.StartsWith("HistorianRest listening", process.StandardOutput.ReadLine());
            }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
        }
    }
}
