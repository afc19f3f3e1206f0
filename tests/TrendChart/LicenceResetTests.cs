using System;
using System.Reflection;
using ElleLix.HistClient.UI;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>The refused licence through "Reset sign-on", with the licence timer driven by hand.</summary>
    public class LicenceResetTests
    {
        private static void Tick(TrendAction licence)
        {
            typeof(TrendAction).GetMethod("licenseTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(licence, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Counts the chart's paints; past 50 the chart is set to Normal, which ends an endless repaint, so the test fails instead of hanging.</summary>
        private static int[] CountPaints(aaChartControl chart)
        {
            int[] paints = { 0 };
            chart.ChartImplementation.Paint += delegate
            {
                if (++paints[0] > 50)
                {
                    chart.DisplayMode = DisplayModeEnum.Normal;
                }
            };
            return paints;
        }

        [Fact]
        public void ASignOnResetKeepsTheRefusedLicencesDemoOrDisabledState()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                // The first refused tick is skipped, the second starts demo mode.
                aaChartControl chart = trend.Chart;
                CountPaints(chart);
                TrendAction licence = TrendAction.Instance;
                Tick(licence);
                Tick(licence);
                Assert.Equal(DisplayModeEnum.DemoMode, chart.DisplayMode);
                DateTime started = chart.DemoModeStartedAt;

                chart.ResetSSOLogin();
                Assert.True(trend.PumpUntil(() => chart.DisplayMode == DisplayModeEnum.DemoMode, 2000));
                Assert.Equal(started, chart.DemoModeStartedAt);

                // The demo time is up at the next tick, which disables the chart.
                typeof(TrendAction).GetField("demoExpiration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(licence, DateTime.Now);
                Tick(licence);
                Assert.Equal(DisplayModeEnum.Disabled, chart.DisplayMode);

                chart.ResetSSOLogin();
                Assert.True(trend.PumpUntil(() => chart.DisplayMode == DisplayModeEnum.Disabled, 2000));
            }
        }

        [Fact]
        public void ADisabledChartRepaintsOnlyWhenAsked()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                // Each paint sets the watermark image again; only a changed image asks for another paint.
                int[] paints = CountPaints(trend.Chart);
                trend.Chart.DisplayMode = DisplayModeEnum.Disabled;
                trend.PumpUntil(() => false, 1000);
                Assert.InRange(paints[0], 1, 2);
            }
        }
    }
}
