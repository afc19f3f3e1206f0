/*
 * Drives the trend chart of a hosted trend fixture through files, export, printing, annotation,
 * undo, host events, scripting, simulated time and licensing, checking results on disk, in chart
 * properties and in the forms it opens. Each test builds a fresh two-pen fixture through Trend and
 * disposes it at the end, while files go to one shared temp folder that is created on demand and
 * reused. Modal windows are answered by WinForms timers polling Application.OpenForms, so they are
 * handled on the UI thread while the chart's call is still showing them. Private menu items and
 * the menu's popup handling are reached by reflection. ServerData wraps the host's sample
 * container to delay fetched data and flag one tag's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;
using Microsoft.Win32;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>
    /// The trend's files, export, print, edit commands, host events and scripting surface, each
    /// through the chart as hosts/TrendHost starts it.
    /// </summary>
    public class FileCommandTests
    {
        /// <summary>
        /// One folder under the temp path for all tests' files; it is not emptied, so later runs
        /// overwrite the same names.
        /// </summary>
        private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "FileCommandTests");

        /// <summary>The host's trend for two tags, with errors recorded instead of shown and no import questions.</summary>
        private static TrendFixture Trend(bool realTime = false)
        {
            Directory.CreateDirectory(s_folder);
            // The first argument selects real-time mode; 24 and the two tag names are passed as
            // they stand, and the pens appear as in s_pens.
            TrendFixture trend = new TrendFixture(realTime, 24, "Tank1.Level", "Pump1.Speed");
            // With errors suppressed, failures land in LastErrorMessage, which several tests
            // assert on; without the import question no confirmation is asked on open.
            trend.Chart.SuppressErrors = true;
            trend.Chart.Options.AskConfirmationToImportAppStyleInDoc = false;
            return trend;
        }

        private static string[] PenNames(aaChartControl chart)
        {
            return chart.Items.Select(i => i.Name).ToArray();
        }

        /// <summary>
        /// Expected pen names in list order: server, colon, tag.
        /// </summary>
        private static readonly string[] s_pens = { "localhost:Tank1.Level", "localhost:Pump1.Speed" };

        /// <summary>Once a window of the type (Mono's name for it) is up, hands it to the action; dispose to stop watching.</summary>
        private static IDisposable WhenShown(string typeName, Action<Form> action)
        {
            // A WinForms timer ticks on the UI thread through whatever message loop runs, so it
            // still fires while a modal dialog's own loop is running.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
                if (form != null)
                {
                    // The timer is disposed before the action, so one window gets the action once;
                    // the returned timer lets a using block stop the watch if no window appears.
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void TrendIsSavedAndOpenedFromAFileAndOverHttp()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                string file = Path.Combine(s_folder, "Two.aaTrend");
                // Changing two settings marks the chart dirty, so the save can be seen to clear
                // it; 4 and 3 are checked again after reopening.
                chart.NumDataPointLabels = 4;
                chart.NumMarkerSizes = 3;
                Assert.True(chart.Dirty);
                Assert.True(chart.FileSave(file));
                Assert.False(chart.Dirty);
                Assert.Equal(file, chart.FileName);

                // FileNew empties the pen list, so the pens seen after FileOpen come from the
                // file.
                Assert.True(chart.FileNew());
                Assert.Empty(chart.Items);
                Assert.True(chart.FileOpen(file));
                Assert.Equal(s_pens, PenNames(chart));
                Assert.Equal(new[] { 4, 3 }, new[] { chart.NumDataPointLabels, chart.NumMarkerSizes });
                Assert.False(chart.Dirty);

                // From a web address the trend opens, without taking the address as its file name.
                using (HttpListener listener = new HttpListener())
                {
                    // The port is random in 18000 to 18999.
                    int port = 18000 + new Random().Next(1000);
                    listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    listener.Start();
                    // The listener serves one request on a pool thread with the saved file's
                    // bytes, then closes the response.
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = File.ReadAllBytes(file);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    });
                    chart.FileNew();
                    Assert.True(chart.FileOpen("http://127.0.0.1:" + port + "/Two.aaTrend"));
                }
                Assert.Equal(s_pens, PenNames(chart));
                // After an HTTP open FileName is empty, unlike the file open above where it held
                // the path.
                Assert.Equal("", chart.FileName);
            }
        }

        [Fact]
        public void MissingOrDamagedFilesAreReportedAndTheTrendIsKept()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                string damaged = Path.Combine(s_folder, "Damaged.aaTrend");
                // Truncated XML: the open fails with some parser message; then a well-formed root
                // without tagList gives the exact message.
                File.WriteAllText(damaged, "<root><tagList VERSION=\"2\">");

                Assert.False(chart.FileOpen(Path.Combine(s_folder, "Missing.aaTrend")));
                Assert.Contains("Missing.aaTrend", chart.LastErrorMessage);
                Assert.False(chart.FileOpen(damaged));
                Assert.NotEqual("", chart.LastErrorMessage);
                File.WriteAllText(damaged, "<root/>");
                Assert.False(chart.FileOpen(damaged));
                Assert.Equal("Missing 'tagList' element.", chart.LastErrorMessage);
                // Edits are still recorded after a failed load.
                chart.PanPercentage = 30;
                chart.Undo();
                // Undoing the pan change restores the value it had before the edit, so the failed
                // opens left the undo history working.
                Assert.Equal(75, chart.PanPercentage);
                // Saving into a folder that does not exist returns false with an error text, and
                // the pens from the start survive everything above.
                Assert.False(chart.Save(Path.Combine(s_folder, "NoSuchFolder", "X.aaTrend"), out string error));
                Assert.NotEqual("", error);
                Assert.Equal(s_pens, PenNames(chart));
            }
        }

        [Fact]
        public void DefaultTrendIsWrittenOnceAndLayeredOverTheOpenTrend()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                // The defaults file lives under the application data path; deleting it first means
                // FileSaveDefault has to write it.
                string path = aaXmlTools.ApplicationDataPath("Trend", "Default.aaTrend");
                File.Delete(path);
                chart.FileNew();
                chart.PanPercentage = 40;
                Assert.True(chart.FileSaveDefault());
                Assert.True(File.Exists(path));
                chart.AddTags(chart.GetTagsFromSource(trend.Form.Server, new[] { "Tank1.Level", "Pump1.Speed" }));
                chart.PanPercentage = 60;
                // With the defaults file present, a second save is refused, so the stored pan
                // stays 40 instead of 60.
                Assert.False(chart.FileSaveDefault());

                // Opening the defaults keeps the pens and restores the saved settings.
                Assert.True(chart.FileOpenDefault());
                Assert.Equal(40, chart.PanPercentage);
                Assert.Equal(s_pens, PenNames(chart));
                // Removing the file again keeps these defaults out of later tests.
                File.Delete(path);
            }
        }

        [Fact]
        public void LegacyCrvFileBecomesAnUnsavedTrend()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                string crv = Path.Combine(s_folder, "Old.crv");
                // An INI-style legacy file: a General section, one time axis section, and a Tags
                // section whose count gives how many TagN sections follow.
                File.WriteAllText(crv, "[General]\r\nShowGridHorizontal=1\r\nNumYAxisValues=4\r\n[Axis0]\r\nMode=1\r\nStartTime=2024-01-01 10:00:00\r\nEndTime=2024-01-01 12:00:00\r\nDuration=0.0833333333333333\r\n"
                    + "[Tags]\r\nTags=2\r\n"
                    + "[Tag0]\r\nServerName=localhost\r\nNodeName=Tank1.Level\r\nColor=255\r\nPenWidth=2\r\nPenStyle=1\r\nFormat=%.2f\r\nDisplayYMin=0\r\nDisplayYMax=100\r\nVisibility=1\r\nTimeOffset=0\r\n"
                    + "[Tag1]\r\nServerName=localhost\r\nNodeName=Pump1.Speed\r\nColor=16711680\r\nPenWidth=1\r\nPenStyle=0\r\nFormat=%.3e\r\nDisplayYMin=-5\r\nDisplayYMax=5\r\nVisibility=0\r\nTimeOffset=0.5\r\n");

                chart.FileNew();
                Assert.True(chart.FileOpenCRV(crv));
                Assert.Equal(s_pens, PenNames(chart));
                aaTrendItem tank = trend.Pen(0), pump = trend.Pen(1);
                // Color=255 comes back as pure red, so the low byte of the stored number is red;
                // Format %.2f becomes two decimal places and DisplayYMax the pen's top value.
                Assert.Equal(Color.FromArgb(255, 0, 0), tank.PenColor);
                Assert.Equal(2, tank.DecimalPlaces);
                Assert.Equal(100, tank.TopY);
                // %.3e maps to scientific format, Visibility=0 hides the pen, and TimeOffset 0.5
                // is half a day, 12 hours.
                Assert.Equal(aaTrendValueFormat.Scientific, pump.ValueFormat);
                Assert.False(pump.Visible);
                Assert.Equal(TimeSpan.FromHours(12), pump.TimeOffset);
                // Two hours: the 10:00 to 12:00 range and Duration 0.0833 days agree.
                Assert.Equal(TimeSpan.FromHours(2), chart.TimeSpan);
                Assert.Equal(4, chart.NumValueAxisValues);
                // The imported trend has not been saved as a trend file, so it is dirty.
                Assert.True(chart.Dirty);

                // A file without tags is refused.
                File.WriteAllText(crv, "[General]\r\nShowGridHorizontal=1\r\n");
                Assert.False(chart.FileOpenCRV(crv));
                Assert.Equal("No tags present", chart.LastErrorMessage);
            }
        }

        [Fact]
        public void PictureAndDataAreExported()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                // Each extension maps to the hex its file must begin with; the first four bytes
                // are compared as upper-case hex without dashes.
                var magic = new Dictionary<string, string> { { "jpg", "FFD8" }, { "png", "89504E47" }, { "bmp", "424D" }, { "gif", "47494638" }, { "svg", "3C737667" } };
                foreach (var format in magic)
                {
                    string file = Path.Combine(s_folder, "Chart." + format.Key);
                    Assert.True(chart.FileSaveImage(file));
                    Assert.StartsWith(format.Value, BitConverter.ToString(File.ReadAllBytes(file), 0, 4).Replace("-", ""));
                }
                // An unknown extension gets the JPEG one.
                File.Delete(Path.Combine(s_folder, "Chart.txt.JPG"));
                Assert.True(chart.FileSaveImage(Path.Combine(s_folder, "Chart.txt")));
                Assert.True(File.Exists(Path.Combine(s_folder, "Chart.txt.JPG")));

                string csv = Path.Combine(s_folder, "Data.csv");
                Assert.True(chart.FileSaveData(csv));
                string[] lines = File.ReadAllLines(csv);
                // The header row ends with the tag names in pen order, without the server; more
                // than 40 lines means sample rows were written, not only the header.
                Assert.EndsWith(",Tank1.Level,Pump1.Speed", lines[0]);
                Assert.True(lines.Length > 40);
            }
        }

        /// <summary>The PDFs the file printer (cups-pdf, see hosts/TrendHost/file-printer.sh) has written.</summary>
        private static string[] PrintedFiles()
        {
            // Looks in the user's PDF folder; before the first print job it may not exist, and
            // then the count is zero.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];
        }

        [Fact]
        public void TrendsArePrintedAfterTheirDataAndInBatches()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                string first = Path.Combine(s_folder, "PrintA.aaTrend"), second = Path.Combine(s_folder, "PrintB.aaTrend");
                Assert.True(chart.FileSave(first));
                // The second file holds only Pump1.Speed, which is what the chart shows once the
                // batch has loaded it last.
                chart.Remove(chart.Items[0]);
                Assert.True(chart.FileSave(second));
                // Counting first lets the check below look for three new files: one from the
                // dialog and one per batch trend.
                int printed = PrintedFiles().Length;
                // A 500 ms delay on each fetch keeps each progress form up long enough for the 20
                // ms watcher to catch it.
                chart.TrendContainer = new ServerData(trend, 500, null);

                // The print dialog's OK prints; in the batch the progress form waits for each
                // trend's data, then closes.
                List<string> progress = new List<string>();
                System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 20 };
                watch.Tick += delegate
                {
                    // Collects each new title of the progress form; titles ending in the two file
                    // names show the batch visited both trends.
                    progress.AddRange(Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "PrintingProgressForm").Select(f => f.Text).Except(progress));
                };
                watch.Start();
                // The dialog's accept button is clicked as soon as it appears, so ShowPrintDialog
                // returns after printing.
                using (WhenShown("DialogForm", d => ((Button)d.AcceptButton).PerformClick()))
                {
                    chart.ShowPrintDialog();
                }
                chart.PrintTrendBatch(new[] { first, second }, aaTimeRangeEnumeration.Hour1);
                watch.Dispose();

                // LastErrorMessage may be null; ?? compares it as empty.
                Assert.Equal("", chart.LastErrorMessage ?? "");
                // Print output appears later, so the UI is pumped for up to 20 seconds.
                Assert.True(trend.PumpUntil(() => PrintedFiles().Length >= printed + 3, 20000), "three print jobs");
                Assert.Contains(progress, t => t.EndsWith("PrintA.aaTrend"));
                Assert.Contains(progress, t => t.EndsWith("PrintB.aaTrend"));
                Assert.Equal(new[] { "localhost:Pump1.Speed" }, PenNames(chart));
                // The batch leaves the last trend loaded with the one-hour range it was given.
                Assert.Equal(TimeSpan.FromHours(1), chart.TimeSpan);
            }
        }

        [Fact]
        public void AnnotatingCapturesTheWindowForTheImageEditor()
        {
            using (TrendFixture trend = Trend())
            {
                // Taken a second early so a picture written within the same second still passes
                // the >= test.
                DateTime asked = DateTime.Now.AddSeconds(-1);
                Func<string[]> pictures = () => Directory.GetFiles(Path.GetTempPath(), "Annotation *.png").Where(f => File.GetLastWriteTime(f) >= asked).ToArray();
                // Without an image editor on this machine the error names the picture; it is closed.
                using (WhenShown("MessageBoxForm", box => box.Close()))
                {
                    trend.Chart.AnnotateChart();
                    // Two calls, yet a single picture is asserted below, so the second call must
                    // not add a file.
                    trend.Chart.AnnotateChart();
                    Assert.True(trend.PumpUntil(() => pictures().Length > 0, 5000));
                    // Half a second more of pumping gives any second picture or message box time
                    // to appear.
                    trend.PumpUntil(() => false, 500);
                }
                Assert.Single(pictures());
                using (Bitmap picture = new Bitmap(pictures()[0]))
                {
                    // The picture has the chart's size.
                    Assert.Equal(trend.Chart.Size, picture.Size);
                    // The pens' lines are in it.
                    int penColor = trend.Pen(0).PenColor.ToArgb();
                    // Scans every other row (y = i / width * 2) over half the pixel count,
                    // covering the full height, for the first pen's exact color.
                    Assert.Contains(Enumerable.Range(0, picture.Width * picture.Height / 2), i => picture.GetPixel(i % picture.Width, i / picture.Width * 2).ToArgb() == penColor);
                }
                File.Delete(pictures()[0]);
            }
        }

        [Fact]
        public void AddingPensIsOneUndoStepAndSavingClearsDirty()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                // Saving first makes the chart clean, so Dirty afterwards comes from the added pen
                // alone.
                Assert.True(chart.FileSave(Path.Combine(s_folder, "Undo.aaTrend")));
                chart.AddTags(chart.GetTagsFromSource(trend.Form.Server, new[] { "Reactor1.Temp" }));
                Assert.True(chart.Dirty);
                Assert.Equal(3, chart.Items.Length);

                // One undo removes the added pen and one redo restores it, so adding tags is a
                // single step.
                chart.Undo();
                Assert.Equal(s_pens, PenNames(chart));
                chart.Redo();
                Assert.Equal(3, chart.Items.Length);
                Assert.True(chart.FileSave(Path.Combine(s_folder, "Undo.aaTrend")));
                Assert.False(chart.Dirty);
            }
        }

        private static MenuItem MenuItem(aaChartControl chart, string name)
        {
            // Reads a private menu-item field of the chart by its exact name.
            return (MenuItem)typeof(aaChartControl).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(chart);
        }

        /// <summary>The right-click menu as it pops up (its items are set on Popup).</summary>
        private static void PopUp(ContextMenu menu)
        {
            // Invokes the protected OnPopup so the menu's handlers set each item's Enabled state
            // as before showing.
            typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void RightClickMenuPastesAndDeletesPensAndTheHostIsTold()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                List<string> told = new List<string>();
                // Host events are logged as text so the order for the pasted pen can be compared.
                chart.OnTrendItemAdded += (s, item) => told.Add("added " + item.Name);
                chart.OnTrendItemRemoved += (s, item) => told.Add("removed " + item.Name);
                chart.OnTrendItemSelected += (s, item) => told.Add("selected " + item.Name);
                chart.OnTrendDatesChanged += () => told.Add("dates");

                // With an empty clipboard Paste is disabled while the other items are enabled.
                Clipboard.Clear();
                PopUp(chart.ContextMenu);
                Assert.False(MenuItem(chart, "cmiPaste").Enabled);
                Assert.True(MenuItem(chart, "cmiDelete").Enabled);
                Assert.True(MenuItem(chart, "cmiStatistics").Enabled);
                Assert.True(MenuItem(chart, "cmiLicenseStatus").Enabled);

                // The tag picker's list on the clipboard: the server, then the tags.
                DataObject data = new DataObject();
                // Payload: server name, a line break, then the tag name.
                data.SetData(aaTagPicker.TagPickerTagListDragFormat, "localhost\r\nReactor1.Temp");
                Clipboard.SetDataObject(data);
                PopUp(chart.ContextMenu);
                Assert.True(MenuItem(chart, "cmiPaste").Enabled);
                MenuItem(chart, "cmiPaste").PerformClick();
                // The pasted pen becomes the selected item, which Delete then removes.
                Assert.Equal("localhost:Reactor1.Temp", chart.SelectedItem.Name);

                MenuItem(chart, "cmiDelete").PerformClick();
                Assert.Equal(s_pens, PenNames(chart));
                // Setting a custom two-hour range raises OnTrendDatesChanged.
                chart.SetTrendTimeSpan(DateTime.Now.AddHours(-2), DateTime.Now, aaTimeRangeEnumeration.Custom);

                // Distinct drops repeated notifications, so only first occurrences and their order
                // are compared.
                Assert.Equal(new[] { "added localhost:Reactor1.Temp", "selected localhost:Reactor1.Temp", "removed localhost:Reactor1.Temp" },
                             told.Where(t => t.Contains("Reactor1")).Distinct());
                Assert.Contains("dates", told);
            }
        }

        [Fact]
        public void ScriptingSetsPensThroughTheirComInterfaceAndFreezesTheRealTimeTrend()
        {
            using (TrendFixture trend = Trend())
            {
                // The pen is used through ITrendItemInterface rather than the class itself.
                ITrendItemInterface pen = trend.Pen(0);
                List<string> told = new List<string>();
                trend.Chart.OnTrendItemDisplayCharacteristicsChanged += (s, item) => told.Add(item.Name);
                pen.PenColor = Color.Magenta;
                pen.Visible = false;
                pen.TopY = 250;
                // Only the RGB bits are compared (& 0xFFFFFF), so the points' alpha may differ
                // from Magenta's.
                Assert.All(trend.Pen(0).Series.Points.Cast<Dundas.Charting.WinControl.DataPoint>(), p => Assert.Equal(Color.Magenta.ToArgb() & 0xFFFFFF, p.Color.ToArgb() & 0xFFFFFF));
                Assert.False(trend.Pen(0).Series.Enabled);
                Assert.Equal(250, trend.Pen(0).TopY);
                Assert.Contains("localhost:Tank1.Level", told);
            }
            // A second fixture in real-time mode for the freeze commands.
            using (TrendFixture trend = Trend(true))
            {
                aaChartControl chart = trend.Chart;
                chart.AllowFreeze = true;
                chart.FreezeDuration = 60000;
                chart.SetFreezeMode();
                Assert.True(chart.FreezeModeOn);
                // While frozen, Freeze is disabled and Run enabled; the reset enables Freeze
                // again.
                Assert.False(MenuItem(chart, "cmiFreeze").Enabled);
                Assert.True(MenuItem(chart, "cmiRun").Enabled);
                chart.ResetFreezeMode();
                Assert.True(MenuItem(chart, "cmiFreeze").Enabled);
                // The freeze badge goes with the next paint.
                Assert.True(trend.PumpUntil(() => !chart.FreezeModeOn, 3000));
            }
        }

        [Fact]
        public void SimulatedClockReplacesTheServersTime()
        {
            // Simulation settings live under this current-user key: a flag plus a simulated and a
            // real start time in round-trip ("o") format.
            const string key = @"Software\ElleLix\HistClient\Simulation";
            DateTime simulated = new DateTime(2020, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(key))
            {
                settings.SetValue("Enabled", 1);
                settings.SetValue("SimulatedStartUtc", simulated.ToString("o"));
                settings.SetValue("RealStartUtc", DateTime.UtcNow.ToString("o"));
            }
            try
            {
                Thread.Sleep(1100); // the settings are read at most once a second
                using (TrendFixture trend = Trend())
                {
                    trend.Chart.RefreshData();
                    Assert.True(trend.Chart.IsSimulationTime);
                    // The server's time lies within a minute after the simulated start, not near
                    // the real clock.
                    Assert.InRange(trend.Form.Server.ServerTime, simulated, simulated.AddMinutes(1));
                }
            }
            finally
            {
                // The key is removed and another second waited, so later tests read the real clock
                // again.
                Registry.CurrentUser.DeleteSubKeyTree(key);
                Thread.Sleep(1100);
            }
        }

        /// <summary>
        /// The host's samples served as by a slower server: the data arrives after the delay, with
        /// the rows of the tag given flagged as not licensed (quality detail 33).
        /// </summary>
        private sealed class ServerData : ITrendContainer
        {
            /// <summary>
            /// The host's sample container does the fetching; this class only edits and delays its
            /// notifications.
            /// </summary>
            private readonly ITrendContainer m_inner;

            public ServerData(TrendFixture trend, int delay, string notLicensedTag)
            {
                aaChartControl chart = trend.Chart;
                m_inner = new TrendHost.SampleTrendContainer(chart, trend.Form.Samples);
                // On each fetch, rows of every request's first table whose aaN equals the tag get
                // aaQD 33 before listeners hear of it.
                m_inner.OnDataSetForTrendFetched += (s, e) =>
                {
                    foreach (aaTrendDataRequest request in chart.Requests.Values.Cast<aaTrendDataRequest>().Where(r => r.DataSet != null))
                    {
                        foreach (DataRow row in request.DataSet.Tables[0].Select("aaN = '" + notLicensedTag + "'"))
                        {
                            row["aaQD"] = 33;
                        }
                    }
                    // A one-shot timer raises the event on the UI thread after the delay,
                    // disposing itself on its first tick.
                    System.Windows.Forms.Timer later = new System.Windows.Forms.Timer { Interval = delay };
                    later.Tick += delegate
                    {
                        later.Dispose();
                        OnDataSetForTrendFetched?.Invoke(this, e);
                    };
                    later.Start();
                };
            }

            public event DataSetForTrendFetchedEventHandler OnDataSetForTrendFetched;

            /// <summary>
            /// Data requests pass straight to the inner container.
            /// </summary>
            public System.Collections.SortedList GetDataSetForTrend()
            {
                return m_inner.GetDataSetForTrend();
            }
        }

        [Fact]
        public void NotLicensedDataIsFlaggedAndASignOnResetKeepsTheLicenceRefused()
        {
            using (TrendFixture trend = Trend())
            {
                aaChartControl chart = trend.Chart;
                // A 1 ms delay with Pump1.Speed flagged: only the second pen should report the
                // licence failure.
                chart.TrendContainer = new ServerData(trend, 1, "Pump1.Speed");
                chart.RefreshData();
                Assert.True(trend.PumpUntil(() => trend.Pen(1).HasUOMLicenseFailedValue, 5000));
                Assert.False(trend.Pen(0).HasUOMLicenseFailedValue);
                Assert.False(chart.UpdateUOMScaling);

                // After resetting the sign-on no licence type is held, and an acquire message is
                // set.
                chart.ResetSSOLogin();
                Assert.Equal("", chart.LicenseType ?? "");
                Assert.NotEqual("", chart.LicenseAcquireMsg ?? "");
            }
        }
    }
}
