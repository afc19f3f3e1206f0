/*
 * Opens the pen configuration dialog from the chart's pen list for a single Tank1.Level pen. It
 * checks what that route leaves out and how it settles the pen's decimal places. The second test
 * compares the decimals the chart picks on rescaling with those the dialog picks, resetting the
 * pen in between so the dialog has to compute them again.
 */
using System.Windows.Forms;
using ElleLix.HistClient.UI;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    public class PenFormTests
    {
        [Fact]
        public void PenFormFromThePenListHasNoExpressionTab()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                Dialogs.Drive("aaTrendItemConfigurationForm", () => Dialogs.OpenPenConfiguration(trend.Chart, 0), form =>
                {
                    TabControl tabs = Dialogs.Find<TabControl>(form, "tabControlTrendItemConfiguration");
                    Assert.False(tabs.TabPages.ContainsKey("tabEditExpression"));
                    // Searching all child controls shows no alias box exists anywhere on this
                    // form.
                    Assert.Empty(form.Controls.Find("txtAlias", true));
                    Dialogs.Click(form, "btnOK");
                });
                Assert.Equal("Tank1.Level", trend.Pen(0).Tag.Name);
            }
        }

        [Fact]
        public void ChartAndPenFormPickTheSameAutoDecimals()
        {
            using (TrendFixture trend = new TrendFixture("Tank1.Level"))
            {
                aaTrendItem pen = trend.Pen(0);
                pen.AutoPrecision = true;
                // The chart picks from the pen's range 18..82, the form from its data 18.4..80.8.
                trend.Chart.SetOriginalScaleAll();
                int chartDecimals = pen.DecimalPlaces;
                // Set to 5 so that the value can only be back at 2 after OK if the form recomputed
                // it.
                pen.DecimalPlaces = 5;
                Dialogs.Drive("aaTrendItemConfigurationForm", () => Dialogs.OpenPenConfiguration(trend.Chart, 0), form =>
                {
                    Dialogs.Find<CheckBox>(form, "ChkAutoPrecision").Checked = true;
                    Dialogs.Click(form, "btnOK");
                });
                // Both ranges give 2 decimals, so the chart and the form agree.
                Assert.Equal(2, chartDecimals);
                Assert.Equal(chartDecimals, pen.DecimalPlaces);
            }
        }
    }
}
