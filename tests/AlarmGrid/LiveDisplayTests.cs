/*
 * Tests of the alarm grid in live mode, each built on an AlarmGridFixture host that owns the grid,
 * its form and the alarm and tag files it reads. A test changes those files or calls the grid's
 * scripting methods, then polls with host.WaitFor until the grid shows the result, because the
 * grid takes changes in asynchronously. Row numbers given to host.Grid.GetItem start at 1, while
 * the UltraGrid's Rows collection starts at 0, hence the "- 1" and "row - 1" conversions. Static
 * settings such as InTouchAppPath and StringUtil.StateMapping are shared process-wide, so the
 * tests that change them put them back in finally blocks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    public class LiveDisplayTests
    {
        /// <summary>
        /// Returns the first UltraGrid child of the grid control, for checks on row appearance,
        /// scroll regions and layout that the grid's own API does not expose; First throws if there
        /// is none.
        /// </summary>
        private static UltraGrid Rows(AlarmGridFixture host) => host.Grid.Controls.OfType<UltraGrid>().First();

        /// <summary>
        /// Builds one alarm element for the alarm file, always named Tank9.Level.Hi with priority
        /// 300, so RowOf can find it; the time defaults to now in the sortable "s" format, the same
        /// shape as the fixed "2030-01-01T00:00:00" one test passes.
        /// </summary>
        private static XElement NewAlarm(int id, string state, string time = null) =>
            new XElement("Alarm", new XAttribute("Id", id), new XAttribute("Provider", "Galaxy"), new XAttribute("Group", "Area1"),
                new XAttribute("Name", "Tank9.Level.Hi"), new XAttribute("Type", "Hi"), new XAttribute("Priority", 300),
                new XAttribute("State", state), new XAttribute("Time", time ?? DateTime.Now.ToString("s")));

        /// <summary>
        /// Scans rows 1 to RowCount and returns the first whose Name column matches; 0 means no row
        /// has the name, and 0 is not a valid 1-based row number.
        /// </summary>
        private static int RowOf(AlarmGridFixture host, string name)
        {
            for (int row = 1; row <= host.Grid.RowCount; row++)
                if (host.Grid.GetItem(row, "Name") == name)
                    return row;
            return 0;
        }

        // In current-alarm mode the grid shows the alarms of the query that are not acknowledged-and-returned
        // (no events), pulled row by row through the data source, and follows the alarm manager's changes.
        [Fact]
        public void CurrentAlarms_AreShownLive()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                XElement[] records = XDocument.Load(host.AlarmFile).Root.Elements().ToArray();
                // Missing Class or State attributes cast to null and so count as current; only
                // EVENT records and ACK_RTN alarms are excluded.
                int current = records.Count(e => (string)e.Attribute("Class") != "EVENT" && (string)e.Attribute("State") != "ACK_RTN");
                // Checked without WaitFor, so this relies on the fixture returning only after the
                // first query has filled the grid.
                Assert.Equal(current, host.Grid.RowCount);
                Assert.Equal("UNACK_RTN", host.Grid.GetItem(RowOf(host, "Tank1.Level.Dev.Major"), "State"));

                // EditAlarms rewrites the alarm file; the grid sees the change later, which is why
                // the count is polled rather than asserted at once.
                host.EditAlarms(root => root.Add(NewAlarm(100, "UNACK_ALM")));
                Assert.True(host.WaitFor(() => host.Grid.RowCount == current + 1));
                Assert.Equal("UNACK_ALM", host.Grid.GetItem(RowOf(host, "Tank9.Level.Hi"), "State"));

                // Moving the added alarm to ACK_RTN must take it out of the current list, so the
                // count falls back to the starting figure.
                host.EditAlarms(root => root.Elements().First(e => (string)e.Attribute("Id") == "100").SetAttributeValue("State", "ACK_RTN"));
                Assert.True(host.WaitFor(() => host.Grid.RowCount == current));
            }
        }

        // In recent-alarms-and-events mode the events are shown too, and the grid still follows the changes.
        [Fact]
        public void RecentAlarmsAndEvents_AreShownLive()
        {
            using (AlarmGridFixture host = new AlarmGridFixture("config-recent.xml"))
            {
                // In this mode every record is expected as a row, events and ACK_RTN alarms
                // included, unlike the current-mode count above.
                int records = XDocument.Load(host.AlarmFile).Root.Elements().Count();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == records));
                // The 1-based range matches GetItem's row numbers; at least one row must be an
                // operator event.
                Assert.Contains(Enumerable.Range(1, records), row => host.Grid.GetItem(row, "Type") == "OPR");

                // An ACK_RTN alarm, which current mode would drop, still adds a row here.
                host.EditAlarms(root => root.Add(NewAlarm(100, "ACK_RTN")));
                Assert.True(host.WaitFor(() => host.Grid.RowCount == records + 1));
            }
        }

        // Rows take the colours of their state and priority band, events the event colours; unacknowledged
        // rows flash between their own and the flash colours.
        [Fact]
        public void Rows_AreColouredByStateAndPriority_AndUnackedRowsFlash()
        {
            using (AlarmGridFixture host = new AlarmGridFixture("config-recent.xml"))
            {
                UltraGrid grid = Rows(host);
                AlarmColor colors = host.Grid.AlarmColor;
                // Converts a row name to the 0-based UltraGrid row and reads the foreground colour
                // the grid gave it.
                Func<string, Color> fore = name => grid.Rows[RowOf(host, name) - 1].Appearance.ForeColor;
                // Picks a band's colour from the row's priority: the first upper bound in
                // Ack.ToPri that is positive and at least the priority. If ToPri held 250, 500,
                // 750 and 999, priority 300 would pick index 1; the bounds come from Ack even when
                // p is Flash.
                Func<AlarmColorProperty, string, Color> band = (p, name) =>
                {
                    int priority = int.Parse(host.Grid.GetItem(RowOf(host, name), "Priority"));
                    return p.ForeGround[Array.FindIndex(colors.Ack.ToPri, to => to > 0 && priority <= to)];
                };
                // The colour objects are changed in place; rows pick the new colours up on a later
                // refresh, so each check waits.
                colors.Unack.ForeGround[2] = Color.Blue;
                colors.Ack.RTN.ForeGround = Color.Green;
                // The acknowledged-returned alarm must take the RTN colour rather than a band
                // colour.
                Assert.True(host.WaitFor(() => fore("Tank2.Level.Lo") == Color.Green));
                Assert.True(host.WaitFor(() => fore("Tank1.Level.LoLo") == band(colors.Ack, "Tank1.Level.LoLo")));
                host.Grid.EventColor.ForeGround = Color.Purple;
                Assert.True(host.WaitFor(() => fore("Line1.Speed") == Color.Purple));
                // Two successive waits catch both halves of the flash: the flash band colour, then
                // the row's own unacknowledged colour, which the last check expects to be the blue
                // set on band index 2.
                Assert.True(host.WaitFor(() => fore("Valve3.Pos.HiHi") == band(colors.Flash, "Valve3.Pos.HiHi")));
                Assert.True(host.WaitFor(() => fore("Valve3.Pos.HiHi") == Color.Blue));
            }
        }

        // The CurrentValue and Quality columns come from the host's expressions for the alarm's tag, and follow
        // the tag's changes.
        [Fact]
        public void CurrentValueAndQuality_ComeFromHostExpressions()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                int row = RowOf(host, "Valve3.Pos.HiHi");
                // The value reaches the row asynchronously from the fixture's tag file; once it is
                // there, the quality is read without waiting.
                Assert.True(host.WaitFor(() => host.Grid.GetItem(row, "CurrentValue") == "35"));
                Assert.Equal("Uncertain", host.Grid.GetItem(row, "Quality"));

                // Overwrites the tag file with the new value only; the grid must follow it to 40
                // and Good quality.
                System.IO.File.WriteAllText(host.TagFile, "Valve3.Pos=40");
                Assert.True(host.WaitFor(() => host.Grid.GetItem(row, "CurrentValue") == "40"));
                Assert.Equal("Good", host.Grid.GetItem(row, "Quality"));
            }
        }

        // A new alarm raises NewAlarm and, with auto-scroll, comes into view; with no rows the grid shows
        // its "no records" message.
        [Fact]
        public void NewAlarm_IsAnnouncedAndScrolledTo_AndNoRecordsMessageShows()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                int announced = 0;
                // Counts NewAlarm raises so the test can wait for at least one.
                host.Grid.NewAlarm += () => announced++;
                host.Grid.AutoScroll = true;
                host.EditAlarms(root => root.Add(NewAlarm(100, "UNACK_ALM", "2030-01-01T00:00:00")));
                Assert.True(host.WaitFor(() => announced > 0));
                int row = RowOf(host, "Tank9.Level.Hi");
                // VisibleRow.Row is null for scroll-region entries that are not data rows; the new
                // row must be among the rows in view, at its 0-based index.
                Assert.Contains(Rows(host).ActiveRowScrollRegion.VisibleRows.Cast<VisibleRow>(), v => v.Row != null && v.Row.Index == row - 1);

                // WinForms labels treat a single ampersand as a mnemonic prefix, so the label text
                // is expected with it doubled, which displays as one ampersand.
                host.Grid.NoRecordsMessage = new ElleLix.AlarmGrid.UI.Grid.Properties.NoRecordsMessage { Enabled = true, Message = "Nothing & nobody" };
                // Emptying the alarm file leaves no rows, the case in which the message label must
                // appear.
                host.EditAlarms(root => root.RemoveNodes());
                // The message is taken to be the grid's first direct Label child.
                Label message = host.Grid.Controls.OfType<Label>().First();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 0 && message.Visible));
                Assert.Equal("Nothing && nobody", message.Text);
            }
        }

        // The status bar shows the live mode's counts, the rows shown and the query.
        [Fact]
        public void StatusBar_ShowsCountsAndShownRows()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                // Searches all descendants for the status strip; Single throws unless there is
                // exactly one.
                ToolStripItemCollection items = ((StatusStrip)host.Grid.Controls.Find("statusStrip1", true).Single()).Items;
                // Counted once from the rows as they stand, before the status bar is awaited.
                int unacked = Enumerable.Range(1, host.Grid.RowCount).Count(row => host.Grid.GetItem(row, "State").StartsWith("UNACK"));
                // The status text has the form "Display: 1 - N of total"; the failure message
                // shows the text actually found.
                Assert.True(host.WaitFor(() => items["LblDisplayStatus"].Text.EndsWith(" of " + host.Grid.RowCount)), items["LblDisplayStatus"].Text);
                Assert.StartsWith("Display: 1 - ", items["LblDisplayStatus"].Text);
                Assert.Equal(unacked + " unacknowledged alarms", items["LblUnAckAlarm"].ToolTipText);
                Assert.Equal("Query: Default", items["LblQueryName"].Text);
            }
        }

        // When the viewer's ini file changes its language, the grid drops its translated states and reads its rows
        // again from the alarm manager.
        [Fact]
        public void IniLanguageChange_RelocalizesTheRows()
        {
            // A unique folder per run, the GUID in "N" format without hyphens, so parallel or
            // repeated runs do not share an ini file.
            string app = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "alarmgrid-app-" + Guid.NewGuid().ToString("N"));
            string ini = System.IO.Path.Combine(app, "InTouch.ini");
            System.IO.Directory.CreateDirectory(app);
            System.IO.File.WriteAllText(ini, "[InTouch]\nLanguageID=1033\n");
            // Set before the fixture is built so that the grid reads this ini file; cleared in
            // finally because the property is static.
            ElleLix.AlarmGrid.Common.Localization.AlmCmtLocalization.InTouchAppPath = app;
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    int rows = host.Grid.RowCount;
                    // Plants an entry the grid never adds itself: its disappearance proves the
                    // mapping was dropped, and UNACK_ALM reappearing proves it was rebuilt.
                    ElleLix.AlarmGrid.Common.Util.StringUtil.StateMapping["Unquittiert"] = "UNACK_ALM";
                    System.IO.File.WriteAllText(ini, "[InTouch]\nLanguageID=1031\n");
                    Assert.True(host.WaitFor(() => !ElleLix.AlarmGrid.Common.Util.StringUtil.StateMapping.ContainsKey("Unquittiert")));
                    Assert.True(host.WaitFor(() => ElleLix.AlarmGrid.Common.Util.StringUtil.StateMapping.ContainsKey("UNACK_ALM")));
                    // Re-reading the rows after the language change must not change their number.
                    Assert.Equal(rows, host.Grid.RowCount);
                }
            }
            finally
            {
                ElleLix.AlarmGrid.Common.Localization.AlmCmtLocalization.InTouchAppPath = null;
                System.IO.Directory.Delete(app, true);
            }
        }

        // The live rows show the alarm manager's (local) times in the configured format and zone; the status bar
        // names the configured time zone.
        [Fact]
        public void Times_AreShownInConfiguredFormat_AndZoneIsNamed()
        {
            // GetTempFileName creates an empty file, which xml.Save then overwrites with the
            // edited configuration.
            string config = System.IO.Path.GetTempFileName();
            ElleLix.HistClient.Util.aaTimeZone tokyo = new ElleLix.HistClient.Util.aaServers().TimeZones.GetTimeZoneByRegistryName("Asia/Tokyo");
            XDocument xml = XDocument.Load(System.IO.Path.Combine(AlarmGridFixture.HostDir, "config.xml"));
            XElement settings = xml.Descendants("TimeSettings").Single();
            settings.SetAttributeValue("TimeZone", tokyo.DisplayName);
            settings.SetAttributeValue("TimeFormat", "yyyy-MM-dd HH:mm");
            settings.SetAttributeValue("UseNETFormat", "False");
            xml.Save(config);
            using (AlarmGridFixture host = new AlarmGridFixture(config))
            {
                // The expected text is a local wall-clock time converted to UTC, then to Tokyo
                // time, formatted as configured; it assumes the fixture's alarm file holds that
                // local time for Tank1.Level.LoLo.
                Assert.Equal(tokyo.FromUtc(new DateTime(2026, 12, 14, 8, 7, 0, DateTimeKind.Local).ToUniversalTime()).ToString("yyyy-MM-dd HH:mm"),
                    host.Grid.GetItem(RowOf(host, "Tank1.Level.LoLo"), "TimeLCT"));
                Assert.Equal(tokyo.DisplayName, ((StatusStrip)host.Grid.Controls.Find("statusStrip1", true).Single()).Items["LblTimeZone"].ToolTipText);
            }
            System.IO.File.Delete(config);
        }

        // A frozen display keeps its rows while alarms come in, and resumes by itself after the auto-resume time.
        [Fact]
        public void FrozenDisplay_ResumesAutomatically()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                int rows = host.Grid.RowCount;
                host.Grid.AutoResumeDuration = 2;
                // While frozen, the new alarm must not add a row during the pump; only after the
                // display resumes does WaitFor see the extra row.
                host.Grid.FreezeDisplay(1);
                host.EditAlarms(root => root.Add(NewAlarm(100, "UNACK_ALM")));
                host.Pump(1000);
                Assert.Equal(rows, host.Grid.RowCount);
                Assert.True(host.WaitFor(() => host.Grid.RowCount == rows + 1));
            }
        }

        // SelectAll and UnSelectAll, and Home and End (which select the first or the last row only).
        [Fact]
        public void Rows_AreSelectedByScriptAndKeys()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Grid.SelectAll();
                Assert.True(host.WaitFor(() => host.Grid.SelectedCount == host.Grid.RowCount));
                host.Grid.UnSelectAll();
                Assert.True(host.WaitFor(() => host.Grid.SelectedCount == 0));

                UltraGrid grid = Rows(host);
                // OnKeyUp is protected, so it is invoked through reflection; the call dispatches
                // virtually, so the grid's key handling runs as if End were released.
                typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.End) });
                Assert.True(host.WaitFor(() => host.Grid.SelectedCount == 1));
                // End must select exactly the last row, compared by its Name.
                Assert.Equal(host.Grid.GetItem(host.Grid.RowCount, "Name"), host.Grid.GetSelectedItem("Name"));
            }
        }

        // Disconnect empties the grid and reports it; Connect and Requery query again.
        [Fact]
        public void DisconnectConnectAndRequery()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                // Kept so the reconnected and requeried grid can be checked against the original
                // row count.
                int rows = host.Grid.RowCount;
                host.Grid.Disconnect();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 0), "disconnect " + host.Grid.RowCount);
                Assert.Equal("NotConnected", host.Grid.ConnectStatus);
                host.Grid.Connect();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == rows), "connect " + host.Grid.RowCount);
                host.Grid.Requery();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == rows));
            }
        }

        // A column the user drags elsewhere or widens changes the grid's column list; Reset widths brings back
        // the configured layout.
        [Fact]
        public void ColumnMovedAndResized_IsKept_AndResetRestoresConfiguredLayout()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                // Lists the visible columns of the grid's column list in display order as
                // "Name:Width" pairs joined by spaces, so a move or a resize shows up as a
                // different string.
                Func<string> layout = () => string.Join(" ", host.Grid.ColumnsDetailEntity.ColumnList.Where(c => c.IsVisible)
                    .OrderBy(c => c.Order).Select(c => c.ColumnName + ":" + c.Width));
                string configured = layout();
                DataGridView view = Rows(host).Controls.OfType<DataGridView>().First();
                DataGridViewColumn state = view.Columns["State"];
                // Giving State the highest display index moves it to the end, so the layout must
                // end with State and its widened width.
                state.DisplayIndex = view.Columns.Cast<DataGridViewColumn>().Max(c => c.DisplayIndex);
                state.Width += 40;
                Assert.True(host.WaitFor(() => layout().EndsWith(" State:" + state.Width)), layout());

                new ElleLix.AlarmGrid.UI.Action.RuntimeAction(host.Grid).ResetWidths();
                Assert.True(host.WaitFor(() => layout() == configured), layout());
                // The UltraGrid's own band layout, unhidden columns by visible position, must give
                // the same string as the column list.
                Assert.Equal(configured, string.Join(" ", Rows(host).DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Where(c => !c.Hidden)
                    .OrderBy(c => c.Header.VisiblePosition).Select(c => c.Key + ":" + c.Width)));
            }
        }

        // The host's start and end: Startup after the operator expressions are subscribed, the expressions
        // the grid hands the host, OnChange when alarms are hidden, ShutDown when the window closes.
        [Fact]
        public void HostLifecycle_RaisesTheEvents()
        {
            string events = "";
            // The starting callback subscribes before the grid starts up, so the Startup event is
            // not missed.
            using (AlarmGridFixture host = new AlarmGridFixture(starting: grid =>
            {
                grid.Startup += () => events += "Startup ";
                grid.ShutDown += () => events += "ShutDown";
                grid.OnChange += () => events += "OnChange ";
            }))
            {
                ((IWellKnownClientControl)host.Grid).GetExpressions(out var expressions);
                Assert.Contains(expressions, e => e.ExpressionString.EndsWith(":$Operator") && e.Value.String == "op1");
                host.Grid.SelectAll();
                host.WaitFor(() => host.Grid.SelectedCount > 0);
                // Hiding the selected alarms is what raises OnChange in the expected sequence.
                new ElleLix.AlarmGrid.UI.Action.RuntimeAction(host.Grid).HideSelected();
                // Hidden and shown again, the grid runs its periodic timer (zone and reference checks) again.
                ((IRuntimeEvents)host.Grid).OnHide();
                ((IRuntimeEvents)host.Grid).OnShow();
                // timer3 is private, so it is read through reflection; after OnShow it must be
                // running.
                Assert.True(((Timer)typeof(AlarmClient).GetField("timer3", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Grid)).Enabled);
                host.Form.Close();
                // The exact string requires each event to be raised once, in this order, with
                // ShutDown raised by closing the form.
                Assert.Equal("Startup OnChange ShutDown", events);
            }
        }

        // Switching the client mode on the mode page between live and historical tells the host (modeChanged)
        // and the data bindings (PropertyChanged of RetrieveUsingREST), as the editor's dialog shows the page.
        [Fact]
        public void ModeSwitch_RaisesModeChangedAndPropertyChanged()
        {
            // Built without the fixture; the design site alone initializes the grid for the pages
            // form.
            AlarmClient grid = new AlarmClient();
            string events = "";
            grid.modeChanged += () => events += "modeChanged ";
            grid.PropertyChanged += (s, e) => events += e.PropertyName + " ";
            AlarmGridHost.DesignSite site = new AlarmGridHost.DesignSite();
            ((IWellKnownClientControl)grid).Initialize(site);
            using (AlarmGridHost.PagesForm pages = new AlarmGridHost.PagesForm(grid, site))
            {
                pages.Show();
                Control page = (Control)pages.Page(0);
                ((ComboBox)page.Controls.Find("cmbClientMode", true).Single()).SelectedIndex = 2;
                // The exact string requires modeChanged first and a single property change, for
                // RetrieveUsingREST.
                Assert.Equal("modeChanged RetrieveUsingREST ", events);
            }
            grid.Dispose();
        }

        // The editor's toolbox entry of the grid.
        [Fact]
        public void ToolboxItem_NamesTheGrid()
        {
            // A new toolbox item must carry the grid's display name and 24 by 24 enabled and
            // disabled images.
            EACToolboxItem item = new EACToolboxItem();
            Assert.Equal("Alarm Grid", item.DisplayName);
            Assert.Equal(new Size(24, 24), item.EnabledImage.Size);
            Assert.Equal(new Size(24, 24), item.DisabledImage.Size);
        }
    }
}
