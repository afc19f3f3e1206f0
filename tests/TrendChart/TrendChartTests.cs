/*
 * Tests the chart control on its own, without the trend host. ShowChart docks a new aaChartControl
 * on a plain form, shows it and pumps messages once before any property is read. The tests then
 * check the defaults, add and remove pens through a server collection, and undo and redo a
 * property change. Disposing the form at the end of each using block also disposes the chart it
 * contains.
 */
using System;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    public class TrendChartTests
    {
        /// <summary>The chart placed on a form and shown, as a trend application hosts it.</summary>
        private static aaChartControl ShowChart(Form form)
        {
            aaChartControl chart = new aaChartControl();
            chart.Dock = DockStyle.Fill;
            form.Controls.Add(chart);
            form.Show();
            // One pass of the message loop lets the shown control process its pending messages
            // before the tests read its state.
            Application.DoEvents();
            return chart;
        }

        [Fact]
        public void ChartHostedOnAFormIsInitialised()
        {
            using (Form form = new Form())
            {
                aaChartControl chart = ShowChart(form);

                // Initialize ran (inside Trace.Assert): one-hour window, pan and zoom defaults,
                // cursors created, no pens.
                Assert.Equal(TimeSpan.FromHours(1), chart.TimeSpan);
                Assert.Equal(75, chart.PanPercentage);
                Assert.NotNull(chart.TimeAxisCursor1);
                Assert.Empty(chart.Items);
                Assert.False(chart.CanUndo);
            }
        }

        [Fact]
        public void PensAddedFromTagsAreListedAndTheSelectedOneCanBeRemoved()
        {
            using (Form form = new Form())
            {
                aaChartControl chart = ShowChart(form);
                IServersInterface servers = aaServersFactory.Create();
                // The collection is given to the chart before Hist1 is added, and the tags are
                // then created through that same collection.
                chart.Servers = servers;
                servers.Add("Hist1", false);

                chart.AddTags(new[] { servers.CreateTag("Hist1", "Tank1.Level", false), servers.CreateTag("Hist1", "Pump1.Speed", false) });
                Assert.Equal(2, chart.Items.Length);
                // The last tag added becomes the selection, so DeleteCurrentTag below removes
                // Pump1.Speed.
                Assert.Same(chart.Items[1], chart.SelectedItem);
                // Each added pen gets its own colour.
                Assert.NotEqual(((aaTrendItem)chart.Items[0]).PenColor, ((aaTrendItem)chart.Items[1]).PenColor);

                chart.DeleteCurrentTag();
                Assert.Single(chart.Items);
                // The remaining pen's name carries the server prefix, as server:tag.
                Assert.Equal("Hist1:Tank1.Level", chart.Items[0].Name);
            }
        }

        [Fact]
        public void AnEditCanBeUndoneAndRedone()
        {
            using (Form form = new Form())
            {
                aaChartControl chart = ShowChart(form);

                // This single property change on a new chart is enough to record an undo step.
                chart.HighlightCurrentTag = true;
                Assert.True(chart.CanUndo);

                chart.Undo();
                Assert.False(chart.HighlightCurrentTag);
                Assert.True(chart.CanRedo);

                chart.Redo();
                Assert.True(chart.HighlightCurrentTag);
            }
        }
    }
}
