/*
 * Checks that the overlays on a trend reach the underlying chart control: alarm and event markers,
 * limit strip lines, a pen's target region, XY scatter pairing and appearance settings. Each test
 * starts a TrendFixture host and changes the chart, either directly or through a dialog driven by
 * Dialogs. It then inspects the pens, or the areas, axes and series of the chart control found
 * inside. Expected numbers come from the host's sample data for the named tags.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.UI;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    public class OverlayTests
    {
        [Fact]
        public void AlarmAndEventMarkersComeFromTheContainersAlarmData()
        {
            using (TrendFixture trend = new TrendFixture("Reactor1.Temp", "Pump1.Speed"))
            {
                // The host's events: one alarm on the reactor temperature (set, acknowledged, cleared) and an operator write.
                Assert.Equal(3, trend.Chart.TotalEvent);
                // Types are made distinct and sorted, so neither the order nor repeats of events
                // matter.
                Assert.Equal(new[] { "Alarm.Acknowledged", "Alarm.Set", "User.Write" }, trend.Pen(0).EventsList.Select(e => e.Type).Distinct().OrderBy(t => t));
                Assert.NotEmpty(trend.Pen(0).EventAndAlarmSeries);
                // Pen 1, Pump1.Speed, carries no events of its own.
                Assert.Empty(trend.Pen(1).EventsList);
            }
        }

        [Fact]
        public void LimitLinesShowTheTagsLimitsWhenSwitchedOn()
        {
            using (TrendFixture trend = new TrendFixture("Reactor1.Temp"))
            {
                Dialogs.Drive("aaPropertiesForm", trend.Chart.EditProperties, form =>
                {
                    Dialogs.Find<CheckBox>(form, "chkShowLimits").Checked = true;
                    foreach (string limit in new[] { "hihiLimit", "hiLimit", "loLimit", "loloLimit" })
                    {
                        // Each limit is a child control named for it with its own visibility
                        // checkbox, so the checkbox is looked up inside that parent for all four.
                        Dialogs.Find<CheckBox>(Dialogs.Find<Control>(form, limit), "chkLimitVisible").Checked = true;
                    }
                    Dialogs.Click(form, "btnOk");
                });
                // The host's limits of Reactor1.Temp: 74, 70, 50, 46, placed on the pen's normalised axis.
                aaTrendItem pen = trend.Pen(0);
                // Strip lines from every axis of every chart area are gathered in order. The
                // expected list needs exactly these four, in the order hihi, hi, lo, lolo.
                double[] offsets = Dialogs.FindOf<Chart>(trend.Chart).ChartAreas.Cast<ChartArea>()
                    .SelectMany(a => a.Axes).SelectMany(x => x.StripLines.Cast<StripLine>()).Select(s => s.IntervalOffset).ToArray();
                // Expected offsets go through pen.ToNormalized first, since the lines sit on the
                // pen's normalised axis rather than in engineering units.
                Assert.Equal(new[] { 74.0, 70, 50, 46 }.Select(pen.ToNormalized), offsets);
            }
        }

        [Fact]
        public void TargetRegionIsLoadedFromCsvAndPastedFromTheClipboard()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                string csv = Path.Combine(Path.GetTempPath(), "target-region.csv");
                // A header and three rows, each a time of day with a low and a high value.
                File.WriteAllLines(csv, new[] { "Time,Low,High", "00:00:00,40,60", "06:00:00,45,65", "12:00:00,40,60" });
                // A fourth row is put on the clipboard, to be pasted after the file has loaded.
                Clipboard.SetText("18:00:00,35,55");
                Dialogs.Drive("aaTrendItemConfigurationForm", () => Dialogs.OpenPenConfiguration(trend.Chart, 0), form =>
                {
                    Dialogs.FindOf<TabControl>(form).SelectedTab = Dialogs.Find<TabPage>(form, "tabTargetRegion");
                    Dialogs.Find<CheckBox>(form, "chkShowTargetRegion").Checked = true;
                    Dialogs.Drive("DialogForm", () => Dialogs.Click(form, "btnTargetRegionLoadFile"), open => Dialogs.ChooseFile(open, csv, "Open"));
                    // The region list's context menu: Paste
                    Dialogs.Find<ListView>(form, "lvTargetRegion").ContextMenu.MenuItems[2].PerformClick();
                    Dialogs.Click(form, "btnOK");
                });
                aaTrendItem pen = trend.Pen(0);
                Assert.True(pen.TargetRegionVisible);
                // The lows in order are 40, 45 and 40 from the file, then 35 from the clipboard,
                // so the paste appended after the loaded rows.
                Assert.Equal(new[] { 40.0, 45, 40, 35 }, pen.TargetRegion.Elements.Cast<aaTrendTargetRegionTriplet>().Select(t => t.Low));
            }
        }

        [Fact]
        public void XyScatterPlotsAPenAgainstItsXAxisPen()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
                // One toggle from the fixture's starting type is expected to land on
                // XYScatterPlot.
                trend.Chart.ToggleChartType();
                Assert.Equal(aaChartType.XYScatterPlot, trend.Chart.ChartType);
                Dialogs.Drive("aaTrendItemConfigurationForm", () => Dialogs.OpenPenConfiguration(trend.Chart, 1), form =>
                {
                    // Index 1 of the X-axis tag list is expected to be Tank1.Level, pen 0, as the
                    // Same check below confirms.
                    Dialogs.Find<ComboBox>(form, "cboXAxisTag").SelectedIndex = 1;
                    Dialogs.Click(form, "btnOK");
                });
                Assert.Same(trend.Pen(0), trend.Pen(1).XAxisTrendItem);
                // The pump's points now pair its values with the tank level's.
                Assert.NotEmpty(trend.Pen(1).Points);
                // Every point is an aaXYPoint rather than a plain time point.
                Assert.All(trend.Pen(1).Points.Cast<object>(), p => Assert.IsType<aaXYPoint>(p));
            }
        }

        [Fact]
        public void AppearanceColoursImagesFontsAndHighlightReachTheDrawing()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
                aaChartControl chart = trend.Chart;
                Chart drawing = Dialogs.FindOf<Chart>(chart);
                // A blank 4 by 4 PNG in the temp folder serves as the plot background image.
                string image = Path.Combine(Path.GetTempPath(), "plot.png");
                using (Bitmap bitmap = new Bitmap(4, 4))
                {
                    bitmap.Save(image, ImageFormat.Png);
                }
                Font font = new Font(FontFamily.GenericSansSerif, 11);
                chart.BackgroundColor = Color.Navy;
                chart.PlotImage = image;
                chart.TrendFont = font;
                chart.HighlightCurrentTag = true;
                // With highlighting on, selecting pen 0 is expected to move it in the series
                // order.
                chart.SelectedItem = trend.Pen(0);

                Assert.Equal(Color.Navy.ToArgb(), drawing.BackColor.ToArgb());
                Assert.Equal(image, drawing.ChartAreas.Cast<ChartArea>().First().BackImage);
                Assert.Same(font, drawing.ChartAreas.Cast<ChartArea>().First().AxisY.LabelStyle.Font);
                // The highlighted pen is drawn over the others.
                List<Series> order = drawing.Series.Cast<Series>().ToList();
                // Series later in the collection are drawn over earlier ones, so pen 0 must now
                // come after pen 1.
                Assert.True(order.IndexOf(trend.Pen(0).Series) > order.IndexOf(trend.Pen(1).Series));
            }
        }
    }
}
