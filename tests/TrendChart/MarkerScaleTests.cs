using System;
using System.Data;
using System.IO;
using System.Linq;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.UI;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>Auto-scale and the alarm and event markers, through the chart as hosts/TrendHost starts it.</summary>
    public class MarkerScaleTests
    {
        [Fact]
        public void AutoScaleFitsAnAnalogPenToTheDataInTheWindow()
        {
            using (TrendFixture trend = new TrendFixture(false, 3, "Reactor1.Temp"))
            {
                // The tag spans 44..76; its last three hours lie between 72.0 and 74.6.
                aaTrendItem pen = trend.Pen(0);
                Assert.True(trend.Chart.ScaleAutoTag(pen));
                Assert.InRange(pen.BottomY, 60, 72);
                Assert.InRange(pen.TopY, 74.6, 80);
            }
        }

        [Fact]
        public void AnAlarmGivesOneBandOverItsSpanAndItsAcknowledgementAMarkerImage()
        {
            // Coloured copies left by an earlier run go, so the chart makes them again from the brand images.
            string images = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ElleLix", "ActiveFactory", "EventImages");
            foreach (string copy in Directory.Exists(images) ? Directory.GetFiles(images, "Alarm.Acknowledged.png", SearchOption.AllDirectories) : new string[0])
            {
                File.Delete(copy);
            }
            using (TrendFixture trend = new TrendFixture("Reactor1.Temp"))
            {
                aaTrendItem pen = trend.Pen(0);
                // The host's alarm A1: set 20 hours ago, acknowledged, cleared 18 hours ago.
                DataRow[] events = trend.Form.Samples.SelectEvents(new[] { "Reactor1.Temp" }, DateTime.MinValue, DateTime.MaxValue).Select();
                DateTime set = (DateTime)events.Single(e => (string)e["Type"] == "Alarm.Set")["EventTimeUtc"];
                DateTime clear = (DateTime)events.Single(e => (string)e["Type"] == "Alarm.Clear")["EventTimeUtc"];
                double[] span = pen.Points.Cast<aaTrendPoint>().Where(p => p.When >= set.AddSeconds(-1) && p.When <= clear).Select(p => p.XValue).ToArray();
                Series band = Assert.Single(pen.EventAndAlarmSeries, s => s.Name.StartsWith(pen.Name + "AlarmSeries"));
                Assert.NotEmpty(span);
                Assert.Equal(span, band.Points.Cast<DataPoint>().Select(p => p.XValue));

                DataPoint[] markers = pen.EventAndAlarmSeries.SelectMany(s => s.Points.Cast<DataPoint>())
                    .Where(p => p.MarkerImage != null && p.MarkerImage.EndsWith("Alarm.Acknowledged.png")).ToArray();
                Assert.NotEmpty(markers);
                Assert.True(File.Exists(markers[0].MarkerImage));
            }
        }
    }
}
