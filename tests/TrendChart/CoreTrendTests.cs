/*
 * Starts a trend chart through TrendFixture with one or more tag names and checks history
 * fetching, server logon, pen handling, retrieval styles, time ranges, panning and zooming, value
 * axes, cursors, live and replay modes, real-time mode and the licence display. Requests narrows
 * the chart's data requests to those not for alarms and events. Rows turns a pen's data view into
 * DataRows, and Raise calls a protected Control handler by reflection, so mouse, drag and drop
 * input reach the chart as if from the UI. Every test disposes its fixture, and the timed tests
 * pump messages with PumpUntil until a condition holds or a timeout passes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElleLix.HistClient;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;
using TrendHost;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>The trend's core jobs, each through the chart as hosts/TrendHost starts it.</summary>
    public class CoreTrendTests
    {
        private static aaTrendDataRequest[] Requests(aaChartControl chart)
        {
            // Alarm and event requests are filtered out, so Single() on the result asserts that
            // exactly one history request exists.
            return chart.Requests.Values.Cast<aaTrendDataRequest>().Where(r => !r.IsAlarmEventEnabled).ToArray();
        }

        private static DataRow[] Rows(aaTrendItem pen)
        {
            // Each pen's Data enumerates DataRowViews; the rows carry the aaN, aaT and aaDV
            // columns the tests read.
            return pen.Data.Cast<DataRowView>().Select(v => v.Row).ToArray();
        }

        [Fact]
        public void HistoryOfTheGivenTagsIsFetchedForTheWindowAndPlotted()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
                aaChartControl chart = trend.Chart;
                Assert.Contains(chart.TimeRangePicker, trend.Form.Controls.Cast<Control>());
                Assert.True(trend.Form.Server.LoggedOn);
                // A new chart opens on a 24-hour window.
                Assert.Equal(TimeSpan.FromHours(24), chart.TimeSpan);

                // The pens' tags were read from the server (their definitions), one request
                // carried both, and each pen keeps only its own rows from the window on.
                Assert.Equal(new[] { "localhost:Tank1.Level", "localhost:Pump1.Speed" }, chart.Items.Select(i => i.Name));
                Assert.Equal(aaTagType.Analog, trend.Pen(0).Tag.TypeAsTagType);
                // One request carries both tags rather than one request per pen.
                aaTrendDataRequest request = Requests(chart).Single();
                Assert.True(request.RetrieveCompleted);
                Assert.Equal(2, request.Tags.Count);
                for (int i = 0; i < 2; i++)
                {
                    DataRow[] rows = Rows(trend.Pen(i));
                    // Each pen has 48 to 50 rows, all its own tag's, and none earlier than half an
                    // hour before StartTime, so rows slightly before the window are allowed.
                    Assert.InRange(rows.Length, 48, 50);
                    Assert.All(rows, r => Assert.Equal(trend.Pen(i).Tag.Name, r["aaN"]));
                    Assert.All(rows, r => Assert.True((DateTime)r["aaT"] >= chart.StartTime.AddMinutes(-30)));
                    // The plotted series may have one point fewer than the rows.
                    Assert.True(trend.Pen(i).Series.Points.Count >= rows.Length - 1);
                }
            }
        }

        [Fact]
        public void ServersLogOnForThePensAndAConnectionRefreshesTheData()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaServer server = trend.Form.Server;
                // Update alone leaves the server logged off, while RefreshData logs it on.
                server.Update();
                Assert.False(server.LoggedOn);

                trend.Chart.RefreshData();
                Assert.True(server.LoggedOn);

                aaTrendDataRequest before = Requests(trend.Chart).Single();
                // A state notification replaces the request with a new one that also completes.
                server.TriggerStateNotification();
                Assert.NotSame(before, Requests(trend.Chart).Single());
                Assert.True(Requests(trend.Chart).Single().RetrieveCompleted);
            }
        }

        [Fact]
        public void PensAreAddedByRangeAndByDropFromTheTagPicker()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                // The pen added through AddRange becomes the second item and keeps its green pen
                // colour.
                aaTag tag = chart.Servers.CreateTag(TrendHostForm.ServerName, "Pump1.Speed", false);
                chart.AddRange(new ITrendItemImpl[] { new aaTrendItem(chart, tag, new aaPenProperties(Color.Green, 2, System.Drawing.Drawing2D.DashStyle.Dash), 1, aaTrendValueFormat.Decimal) });
                Assert.Equal(2, chart.Items.Length);
                Assert.Equal(Color.Green, ((aaTrendItem)chart.Items[1]).PenColor);

                // The tag picker's drag format: the server, then one tag a line.
                DataObject data = new DataObject(aaTagPicker.TagPickerTagListDragFormat, TrendHostForm.ServerName + "\nReactor1.Temp");
                DragEventArgs drop = new DragEventArgs(data, 0, 10, 10, DragDropEffects.Copy | DragDropEffects.Link, DragDropEffects.None);
                // OnDragEnter picks Copy out of the allowed Copy|Link; OnDragDrop then adds the
                // dropped tag as the third pen, selects it and fetches its rows.
                Raise(chart, "OnDragEnter", drop);
                Assert.Equal(DragDropEffects.Copy, drop.Effect);
                Raise(chart, "OnDragDrop", drop);
                Assert.Equal(3, chart.Items.Length);
                Assert.Same(chart.Items[2], chart.SelectedItem);
                Assert.Equal("Reactor1.Temp", trend.Pen(2).Tag.Name);
                Assert.NotEmpty(Rows(trend.Pen(2)));
            }
        }

        private static void Raise(Control control, string method, EventArgs args)
        {
            // Invoking Control's MethodInfo still runs the chart's override of the virtual
            // handler, so the subclass sees the event as it would from real input.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }

        [Fact]
        public void PensAreSelectedHiddenReorderedRemovedAndShownAlone()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed", "Reactor1.Temp"))
            {
                aaChartControl chart = trend.Chart;
                chart.SelectedIndex = 0;
                // From index 0, MoveNextTag selects index 1, MovePreviousTag returns to 0, and a
                // second MovePreviousTag returns false at the start.
                Assert.True(chart.MoveNextTag());
                Assert.Same(chart.Items[1], chart.SelectedItem);
                Assert.True(chart.MovePreviousTag());
                Assert.False(chart.MovePreviousTag());

                // Hiding the current tag disables its series.
                chart.CurrentTagVisible = false;
                Assert.False(trend.Pen(0).Series.Enabled);
                chart.CurrentTagVisible = true;

                // Single-tag mode leaves only the selected pen enabled, here the first of three.
                chart.SingleTagMode = true;
                Assert.Equal(new[] { true, false, false }, chart.Items.Select(i => ((aaTrendItem)i).Series.Enabled));
                chart.SingleTagMode = false;

                aaTrendItem first = trend.Pen(0);
                // MoveDown puts the selected first pen below the second, and DeleteCurrentTag then
                // removes that pen, so the selection moved with it.
                Assert.True(chart.MoveDown());
                Assert.Same(first, chart.Items[1]);

                chart.DeleteCurrentTag();
                Assert.DoesNotContain(first, chart.Items);
                Assert.Equal(2, chart.Items.Length);
            }
        }

        [Fact]
        public void RetrievalStylesAndOptionsSetTheRequests()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                chart.Options.StyleSelection = "Best Fit";
                chart.RefreshData();
                // For the 24-hour window the Best Fit style yields a BestFit request.
                Assert.Equal(aaRetrievalMode.BestFit, Requests(chart).Single().RetrievalMode);

                // Under a day the style's second duration applies.
                DateTime end = DateTime.Now;
                // SetTrendTimeSpan issues its own new request, so no RefreshData is needed before
                // reading the mode.
                chart.SetTrendTimeSpan(end.AddHours(-2), end, aaTimeRangeEnumeration.Custom);
                Assert.Equal(aaRetrievalMode.Delta, Requests(chart).Single().RetrievalMode);
            }
        }

        [Fact]
        public void AUserDefinedQueryIsSentWithItsPlaceholdersReplaced()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                chart.Options.StyleSelection = "Custom Query";
                // The query names Cyclic and two placeholders; the request takes Cyclic as its
                // mode and has every @ placeholder replaced, @Resolution by the request's own
                // resolution.
                chart.Options.UserDefinedQuery = "SELECT * FROM History WHERE wwRetrievalMode = 'Cyclic' AND wwResolution = @Resolution AND wwVersion = @Version";
                chart.RefreshData();

                aaTrendDataRequest request = Requests(chart).Single();
                Assert.True(request.UseUserDefinedQuery);
                Assert.Equal(aaRetrievalMode.Cyclic, request.RetrievalMode);
                Assert.DoesNotContain("@", request.UserDefinedQuery);
                Assert.Contains("wwResolution = " + request.Resolution, request.UserDefinedQuery);
                Assert.NotEmpty(Rows(trend.Pen(0)));
            }
        }

        [Fact]
        public void TheTimeRangeIsSetAbsoluteOrRelative()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                // A 6-hour window ending 12 hours ago; OnTrendDatesChanged records when it fires
                // so the check can see that it did.
                DateTime end = DateTime.Now.AddHours(-12);
                DateTime dates = DateTime.MinValue;
                chart.OnTrendDatesChanged += () => dates = DateTime.Now;
                Assert.True(chart.SetTrendTimeSpan(end.AddHours(-6), end, aaTimeRangeEnumeration.Custom));

                DateTime start, endOut;
                chart.GetTrendTimeSpan(out start, out endOut);
                Assert.Equal(end, endOut, TimeSpan.FromSeconds(1));
                Assert.Equal(TimeSpan.FromHours(6), chart.TimeSpan);
                Assert.NotEqual(DateTime.MinValue, dates);
                Assert.Equal(chart.EndTime, Requests(chart).Single().EndTime);
                // Each DateMode switch flips IsAbsoluteDateMode or IsRelativeDateMode and reaches
                // the time range picker.
                chart.DateMode = aaDateModeEnumeration.Absolute;
                Assert.True(chart.IsAbsoluteDateMode);
                chart.DateMode = aaDateModeEnumeration.Relative;
                Assert.True(chart.IsRelativeDateMode);
                Assert.Equal(aaDateModeEnumeration.Relative, chart.TimeRangePicker.DateMode);
            }
        }

        [Fact]
        public void TheWindowPansZoomsAndFollowsARubberBand()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                DateTime end = chart.EndTime;
                // PanLeft moves the end back 18 h, three quarters of the 24 h span; ZoomIn cuts
                // the span to 18 h (24 × 0.75) and ZoomOut widens it to 22.5 h (18 × 1.25).
                Assert.True(chart.PanLeft());
                Assert.Equal(end.AddHours(-18), chart.EndTime, TimeSpan.FromSeconds(1));
                Assert.True(chart.ZoomIn());
                Assert.Equal(TimeSpan.FromHours(18), chart.TimeSpan);
                Assert.True(chart.ZoomOut());
                Assert.Equal(TimeSpan.FromHours(22.5), chart.TimeSpan);

                // A left-button drag over the plot area narrows the window to the dragged span.
                chart.Options.RubberBandScaling = true;
                Control plot = chart.ChartImplementation;
                Rectangle area = plot.ClientRectangle;
                // Drags from a third to two thirds of the plot width with 2 px of vertical
                // movement, starting with the mouse cursor placed at the drag start in screen
                // coordinates.
                Point from = new Point(area.Width / 3, area.Height / 2), to = new Point(area.Width * 2 / 3, area.Height / 2 + 2);
                Cursor.Position = plot.PointToScreen(from);
                TimeSpan before = chart.TimeSpan;
                Raise(plot, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Raise(plot, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                // After the drag the span must lie between a fifth and a half of its previous
                // length.
                Assert.InRange(chart.TimeSpan.Ticks, before.Ticks / 5, before.Ticks / 2);
            }
        }

        [Fact]
        public void ValueAxesScaleAutoScaleStackAndFormat()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
                aaChartControl chart = trend.Chart;
                aaTrendItem pen = trend.Pen(1);
                chart.SelectedItem = pen;
                // Explicit scaling sets BottomY to 0 and TopY to 2000.
                Assert.True(chart.ScaleTags(new ITrendItemImpl[] { pen }, 0, 2000));
                Assert.Equal(0, pen.BottomY);
                Assert.Equal(2000, pen.TopY);

                // Auto scaling fits the pen's values with at most 200 of margin on either side.
                Assert.True(chart.ScaleAutoTag(pen));
                double[] values = Rows(pen).Select(r => (double)r["aaDV"]).ToArray();
                Assert.InRange(pen.BottomY, values.Min() - 200, values.Min());
                Assert.InRange(pen.TopY, values.Max(), values.Max() + 200);

                // Stacked, each pen is drawn in its own band: the first above the second.
                chart.StackTraces = true;
                // Stacked, every point of the first pen lies above every point of the second.
                double[] upper = Ys(trend.Pen(0)), lower = Ys(pen);
                Assert.True(upper.Min() > lower.Max());

                DateTime at = DateTime.UtcNow.AddHours(-3);
                ITrendPoint point = null;
                string text = null, units = null;
                // Scientific format with 1 decimal place gives text such as 1.2E+003: a digit, a
                // point, a digit, then E+00 and one more digit.
                pen.ValueFormat = aaTrendValueFormat.Scientific;
                pen.DecimalPlaces = 1;
                pen.ValueAtCursor(at, ref point, ref text, ref units);
                Assert.Matches(@"^\d\.\dE\+00\d$", text);
            }
        }

        private static double[] Ys(aaTrendItem pen)
        {
            // The first Y value of each series point, in point order.
            return Enumerable.Range(0, pen.Series.Points.Count).Select(i => pen.Series.Points[i].YValues[0]).ToArray();
        }

        [Fact]
        public void CursorsShowThePensValuesAtTheirTimes()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                chart.ShowTimeAxisCursors = true;
                // The cursor goes one minute after the eleventh row's timestamp; it reads back
                // that time within 1 s, and ValueAtCursor returns that row's aaDV.
                DataRow sample = Rows(trend.Pen(0))[10];
                DateTime when = (DateTime)sample["aaT"];
                chart.SetXCursorPos(chart.TimeAxisCursor1, when.AddMinutes(1));

                DateTime at = DateTime.MinValue;
                chart.DateTimeAtCursor(chart.TimeAxisCursor1, ref at);
                Assert.Equal(when.AddMinutes(1), at, TimeSpan.FromSeconds(1));
                ITrendPoint point = null;
                string text = null, units = null;
                trend.Pen(0).ValueAtCursor(at, ref point, ref text, ref units);
                Assert.Equal((double)sample["aaDV"], point.Value);
            }
        }

        [Fact]
        public void LiveModeFollowsTheClockWithNewRequests()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                // With the update-to-current-time button visible, turning LiveMode on stays out of
                // replay and moves the window on every 250 ms tick.
                chart.UpdateToCurrentTimeButtonState = (int)aaUpdateToCurrentTimeState.Visible;
                chart.LiveModeIntervalMS = 250;
                DateTime end = chart.EndTime;
                aaTrendDataRequest before = Requests(chart).Single();
                chart.LiveMode = true;
                Assert.False(chart.InReplayMode);

                // Each move brings a new, completed request and keeps the 24 h span.
                Assert.True(trend.PumpUntil(() => chart.EndTime > end.AddMilliseconds(600), 5000));
                aaTrendDataRequest latest = Requests(chart).Single();
                Assert.NotSame(before, latest);
                Assert.True(latest.RetrieveCompleted);
                Assert.Equal(TimeSpan.FromHours(24), chart.TimeSpan);
                chart.LiveMode = false;
            }
        }

        [Fact]
        public void ReplayPlaysAPastWindowAtItsSpeedUntilItIsLive()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                aaTrendModeEnumeration mode = aaTrendModeEnumeration.Replay;
                chart.OnTrendModeChanged += m => mode = m;
                DateTime end = DateTime.Now.AddSeconds(-20);
                // A one-hour window ending 20 s ago, with the button hidden, makes LiveMode start
                // in replay.
                chart.SetTrendTimeSpan(end.AddHours(-1), end, aaTimeRangeEnumeration.Custom);
                chart.UpdateToCurrentTimeButtonState = (int)aaUpdateToCurrentTimeState.Hidden;
                chart.LiveModeIntervalMS = 250;
                // At speed 32 the 20 s lag is covered in about three ticks, well inside the 5 s
                // pump.
                chart.Options.PlaybackSpeed.Speed = 32;
                chart.LiveMode = true;
                Assert.True(chart.InReplayMode);

                // Each 250 ms tick plays 8 s: the window closes on now and turns live at speed 1.
                Assert.True(trend.PumpUntil(() => !chart.InReplayMode, 5000));
                // On reaching live, the playback speed is back to 1, OnTrendModeChanged has
                // reported Live, and EndTime is within 2 s of UtcNow.
                Assert.Equal(1, chart.Options.PlaybackSpeed.Speed);
                Assert.Equal(aaTrendModeEnumeration.Live, mode);
                Assert.Equal(DateTime.UtcNow, chart.EndTime, TimeSpan.FromSeconds(2));
                chart.LiveMode = false;
            }
        }

        [Fact]
        public void ARealTimeChartDrawsItsPensLiveAndFreezesAndRuns()
        {
            using (TrendFixture trend = new TrendFixture(true, 2, "Tank1.Level", "Pump1.Speed"))
            {
                aaChartControl chart = trend.Chart;
                Assert.True(chart.RTTrendControlMode);
                // The chart reports real-time mode and both tags for retrieval.
                Assert.Equal(2, chart.RTTItemsForRetrieval.Length);
                // Points reach the second pen within 4 s while the display mode stays Normal.
                Assert.True(trend.PumpUntil(() => trend.Pen(1).Series.Points.Count >= 3, 4000));
                Assert.Equal(DisplayModeEnum.Normal, chart.DisplayMode);

                // Frozen, EndTime does not move across 600 ms of pumping; PumpUntil with a false
                // condition just pumps for the whole time.
                Assert.True(chart.FreezeTheTrend());
                Assert.True(chart.FreezeModeOn);
                DateTime frozen = chart.EndTime;
                trend.PumpUntil(() => false, 600);
                Assert.Equal(frozen, chart.EndTime);

                // Running again takes the freeze badge off at the next paint and moves on.
                Assert.True(chart.RunTheTrend());
                Assert.True(trend.PumpUntil(() => !chart.FreezeModeOn && chart.EndTime > frozen, 3000));
            }
        }

        [Fact]
        public void ARefusedLicenceShowsTheDemoWatermarkAndThenCoversTheChart()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                // The licence object (no licence API here) takes every historical chart and hands
                // its state to the chart's display mode: demo mode first, disabled after it.
                aaChartControl chart = trend.Chart;
                Assert.NotNull(TrendAction.Instance);
                Assert.True(chart.CanShowLicenseStatus());
                // The first chart area of the underlying plot control, whose BackImageMemory is
                // set once demo mode is on.
                Dundas.Charting.WinControl.ChartArea area = ((Dundas.Charting.WinControl.Chart)chart.ChartImplementation).ChartAreas.Cast<Dundas.Charting.WinControl.ChartArea>().First();

                chart.DisplayMode = DisplayModeEnum.DemoMode;
                Assert.NotNull(area.BackImageMemory);
                // In demo mode the sampled pixel differs from CornflowerBlue; disabled, it is
                // CornflowerBlue, while the pen's data is still loaded.
                Assert.NotEqual(Color.CornflowerBlue.ToArgb(), Render(chart).ToArgb());

                chart.DisplayMode = DisplayModeEnum.Disabled;
                Assert.Equal(Color.CornflowerBlue.ToArgb(), Render(chart).ToArgb());
                Assert.NotEmpty(Rows(trend.Pen(0)));
            }
        }

        /// <summary>The pixel a third into the chart, as painted.</summary>
        private static Color Render(aaChartControl chart)
        {
            Control plot = chart.ChartImplementation;
            // The bitmap is disposed once the pixel is read; the Color returned is a value and
            // outlives it.
            using (Bitmap bitmap = new Bitmap(plot.Width, plot.Height))
            {
                plot.DrawToBitmap(bitmap, new Rectangle(0, 0, plot.Width, plot.Height));
                return bitmap.GetPixel(plot.Width / 3, plot.Height / 3);
            }
        }
    }
}
