using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>The chart's display mode at each of its paints. Past 50 paints the chart is set to Normal, which ends
        /// an endless repaint, so a test fails instead of hanging.</summary>
        private static List<DisplayModeEnum> Paints(aaChartControl chart)
        {
            List<DisplayModeEnum> paints = new List<DisplayModeEnum>();
            chart.ChartImplementation.Paint += delegate
            {
                paints.Add(chart.DisplayMode);
                if (paints.Count > 50)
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
                List<DisplayModeEnum> paints = Paints(chart);
                TrendAction licence = TrendAction.Instance;
                Tick(licence);
                Tick(licence);
                Assert.Equal(DisplayModeEnum.DemoMode, chart.DisplayMode);
                DateTime started = chart.DemoModeStartedAt;

                paints.Clear();
                chart.ResetSSOLogin();
                Assert.True(trend.PumpUntil(() => chart.DisplayMode == DisplayModeEnum.DemoMode && paints.LastOrDefault() == DisplayModeEnum.DemoMode, 2000));
                Assert.Equal(started, chart.DemoModeStartedAt);

                // The demo time is up at the next tick, which disables the chart.
                typeof(TrendAction).GetField("demoExpiration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(licence, DateTime.Now);
                Tick(licence);
                Assert.Equal(DisplayModeEnum.Disabled, chart.DisplayMode);

                paints.Clear();
                chart.ResetSSOLogin();
                Assert.True(trend.PumpUntil(() => chart.DisplayMode == DisplayModeEnum.Disabled && paints.LastOrDefault() == DisplayModeEnum.Disabled, 2000));
            }
        }

        [Fact]
        public void ADisabledChartRepaintsOnlyWhenAsked()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                // Each paint sets the watermark image again; only a changed image asks for another paint.
                List<DisplayModeEnum> paints = Paints(trend.Chart);
                trend.Chart.DisplayMode = DisplayModeEnum.Disabled;
                trend.PumpUntil(() => false, 1000);
                Assert.InRange(paints.Count, 1, 2);
            }
        }
    }
}
