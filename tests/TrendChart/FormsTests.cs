/*
 * Drives the trend chart's modal dialogs end to end through a TrendFixture host window. Each test
 * calls Dialogs.Drive with three things: the dialog's form type name, the chart call that opens
 * it, and a callback that fills in controls found by name and ends the dialog with a button or
 * menu. The assertions after Drive returns check what the chart, its pens, the per-user options
 * file or the historian server kept. Nested Drive calls handle dialogs opened from inside another
 * dialog, such as the file chooser or a confirmation box. The private View helper reads the
 * DataView behind a data form's grid for row and column checks.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    public class FormsTests
    {
        [Fact]
        public void PropertiesFormAppliesOnOkAndLeavesTheChartOnCancel()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                // Captured before editing so the checkbox can be set to the opposite state; the
                // NotEqual check then proves the change whatever the chart started with.
                bool limitsVisible = chart.LimitsVisible;
                Dialogs.Drive("aaPropertiesForm", chart.EditProperties, form =>
                {
                    Dialogs.Find<NumericUpDown>(form, "nudTimeAxisValues").Value = 7;
                    Dialogs.Find<TextBox>(form, "txtPrintTitle").Text = "Tank farm";
                    Dialogs.Find<Button>(form, "btnTrendPlotColor").BackColor = Color.Black;
                    Dialogs.Find<CheckBox>(form, "chkShowLimits").Checked = !limitsVisible;
                    Dialogs.Click(form, "btnOk");
                });
                Assert.Equal(7, chart.NumTimeAxisValues);
                Assert.Equal("Tank farm", chart.PrintTitle);
                // Compared as ARGB values because Color equality also compares names, so a named
                // Black and an unnamed colour with the same channels are not equal.
                Assert.Equal(Color.Black.ToArgb(), chart.PlotColor.ToArgb());
                Assert.NotEqual(limitsVisible, chart.LimitsVisible);

                // The second pass changes values and cancels. The asserts below expect the values
                // from the first OK, 7 and "Tank farm", to remain.
                Dialogs.Drive("aaPropertiesForm", chart.EditProperties, form =>
                {
                    Dialogs.Find<NumericUpDown>(form, "nudTimeAxisValues").Value = 3;
                    Dialogs.Find<TextBox>(form, "txtPrintTitle").Text = "Other";
                    Dialogs.Click(form, "btnCancel");
                });
                Assert.Equal(7, chart.NumTimeAxisValues);
                Assert.Equal("Tank farm", chart.PrintTitle);
            }
        }

        [Fact]
        public void OptionsFormSavesPerUserThenRefreshes()
        {
            // The options are expected in this per-user file. Its earlier text is kept so that
            // finally can restore it, or delete the file if none existed.
            string file = aaXmlTools.ApplicationDataPath("Trend", "trend.xml");
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                using (TrendFixture trend = new TrendFixture("Tank1.Level"))
                {
                    // Kept so the NotSame check can show that OK replaced the chart's request
                    // object, which is how the refresh after saving is observed.
                    object requests = trend.Chart.Requests;
                    Dialogs.Drive("aaTrendOptionsForm", trend.Chart.EditOptions, form =>
                    {
                        Dialogs.Find<NumericUpDown>(form, "nudMaxSamples").Value = 1234;
                        Dialogs.Click(form, "btnOk");
                    });
                    Assert.Equal(1234, trend.Chart.Options.MaxSamplesPerTag);
                    Assert.NotSame(requests, trend.Chart.Requests);
                }
                // A fresh fixture reads the options again, so 1234 surviving here shows the value
                // was stored beyond the first chart.
                using (TrendFixture next = new TrendFixture("Tank1.Level"))
                {
                    Assert.Equal(1234, next.Chart.Options.MaxSamplesPerTag);
                }
            }
            finally
            {
                if (saved == null)
                {
                    File.Delete(file);
                }
                else
                {
                    File.WriteAllText(file, saved);
                }
            }
        }

        [Fact]
        public void PenConfigurationOpensFromThePenList()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
// Pen index 1 is the second tag given to the fixture, Pump1.Speed.
Dialogs.Drive("aaTrendItemConfigurationForm", () => Dialogs.OpenPenConfiguration(trend.Chart, 1), form =>
                {
                    // A value that does not parse keeps the dialog open, with Apply still on.
                    Dialogs.Find<TextBox>(form, "txtTopY").Text = "abc";
                    Dialogs.Click(form, "btnOK");
                    // A DialogResult still at None after OK shows that the form stayed open on the
                    // bad value.
                    Assert.Equal(DialogResult.None, form.DialogResult);
                    Assert.True(Dialogs.Find<Button>(form, "btnApply").Enabled);
                    Dialogs.Find<TextBox>(form, "txtTopY").Text = "2000";
                    Dialogs.Click(form, "btnOK");
                });
                Assert.Equal(2000, trend.Pen(1).TopY);
                // The pen list row for pen 1 shows the new top value in its fourth column, subitem
                // 3.
                Assert.Equal("2000", Dialogs.FindOf<ListView>(trend.Chart).Items[1].SubItems[3].Text);
            }
        }

        [Fact]
        public void DataTableAndStatisticsShowThePlottedPointsAndSaveAsCsv()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level", "Pump1.Speed"))
            {
                aaChartControl chart = trend.Chart;
                // File.Delete does nothing when the file is absent, so clearing the fixed temp
                // path works on a first run too, and the line count reads only this Save As.
                string csv = Path.Combine(Path.GetTempPath(), "trend-narrow.csv");
                File.Delete(csv);
                int rows = 0;
                Dialogs.Drive("aaTrendDataForm", () => chart.ShowDataInNarrowFormat(), form =>
                {
                    // Counted inside the callback, while the form and its grid are still open.
                    rows = View(form).Count;
                    // File > Save As
                    Dialogs.Drive("DialogForm", () => form.Menu.MenuItems[0].MenuItems[0].PerformClick(), save => Dialogs.ChooseFile(save, csv, "Save"));
                    form.Close();
                });
                // Over the fixture's default 24 hours, more than 40 narrow rows are expected. The
                // saved file has one line more than the grid has rows.
                Assert.True(rows > 40);
                Assert.Equal(rows + 1, File.ReadAllLines(csv).Length);

                Dialogs.Drive("aaTrendDataForm", () => chart.ShowDataInWideFormat(), form =>
                {
                    // With two pens, the wide view is expected to have three columns.
                    Assert.Equal(3, View(form).Table.Columns.Count);
                    form.Close();
                });
                Dialogs.Drive("aaTrendDataForm", chart.ShowStatistics, form =>
                {
                    DataView statistics = View(form);
                    // One statistics row per pen, two here.
                    Assert.Equal(2, statistics.Count);
                    // The sample-count column is found as the first int-typed column rather than
                    // by its heading.
                    DataColumn samples = statistics.Table.Columns.Cast<DataColumn>().First(c => c.DataType == typeof(int));
                    Assert.True((int)statistics[0][samples.ColumnName] > 40);
                    form.Close();
                });
            }
        }

        [Fact]
        public void AnnotationsAreAddedListedEditedAndDeletedOnTheServer()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaChartControl chart = trend.Chart;
                // Reads straight from the server, passing null for the first two arguments and the
                // full DateTime range, so each check sees what was stored rather than what the
                // chart shows.
                Func<DataView> stored = () => trend.Form.Server.GetAnnotations(null, null, DateTime.MinValue, DateTime.MaxValue, true, true);
                // The annotation goes one hour before the chart's end time, on the first pen.
                Dialogs.Drive("aaTrendAnnotationForm", () => chart.AddAnnotation(chart.EndTime.AddHours(-1), trend.Pen(0).Name), form =>
                {
                    Dialogs.Find<TextBox>(form, "txtAnnotation").Text = "Pump check";
                    Dialogs.Click(form, "btnOk");
                });
                // Row 0 is read as this annotation, which needs the server to hold no other
                // annotations.
                Assert.Equal("Pump check", stored()[0]["Content"]);

                Dialogs.Drive("aaTrendDataForm", chart.ShowAnnotations, list =>
                {
                    Assert.Equal(1, View(list).Count);
                    // Menu index 1 holds the annotation actions: item 0 edits and item 1 deletes,
                    // as the checks after each click show.
                    MenuItem annotations = list.Menu.MenuItems[1];
                    Dialogs.Drive("aaTrendAnnotationForm", () => annotations.MenuItems[0].PerformClick(), form =>
                    {
                        Dialogs.Find<TextBox>(form, "txtAnnotation").Text = "Pump checked";
                        Dialogs.Click(form, "btnOk");
                    });
                    Assert.Equal("Pump checked", stored()[0]["Content"]);
                    // Deleting asks for confirmation in a message box, answered with its Yes
                    // button.
                    Dialogs.Drive("MessageBoxForm", () => annotations.MenuItems[1].PerformClick(), ask => Dialogs.ClickText(ask, "Yes"));
                    Assert.Equal(0, View(list).Count);
                    list.Close();
                });
                // After the list closes, no annotations are left on the server.
                Assert.Equal(0, stored().Count);
            }
        }

        /// <summary>
        /// Casts the DataSource of the DataGrid that Dialogs.FindOf locates; a source that is not a
        /// DataView throws InvalidCastException.
        /// </summary>
        private static DataView View(Form dataForm)
        {
            return (DataView)Dialogs.FindOf<DataGrid>(dataForm).DataSource;
        }
    }
}
