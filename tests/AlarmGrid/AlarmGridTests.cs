using ElleLix.AlarmGrid.UI.Grid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    public class AlarmGridTests
    {
        // A grid that no host has given a site is at design time: it queries nothing and shows
        // the four sample alarms of the live mode (one per state, priorities 100 to 400).
        [Fact]
        public void WithoutSite_IsAtDesignTime_AndShowsSampleAlarms()
        {
            using (AlarmClient grid = new AlarmClient())
            {
                Assert.Null(grid.AlarmProvider);
                Assert.Equal(4, grid.RowCount);
                string[] states = { "ACK", "ACK_RTN", "UNACK", "UNACK_RTN" };
                for (int row = 1; row <= 4; row++)
                {
                    Assert.Equal(states[row - 1], grid.GetItem(row, "State"));
                    Assert.Equal((100 * row).ToString(), grid.GetItem(row, "Priority"));
                }
            }
        }
    }
}
