using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.Grid;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // The alarm manager keeps the operator's changes while the grid reconnects; the grid keeps its selection on a
    // right click and its rows in view when the list gets shorter.
    public class ReconnectSelectionTests
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        private static UltraGrid Rows(AlarmGridFixture host) => host.Grid.Controls.OfType<UltraGrid>().First();

        private static DataGridView View(AlarmGridFixture host) => Rows(host).Controls.OfType<DataGridView>().First();

        private static AlarmRecord Alarm(AlarmGridFixture host, int id) =>
            Enumerable.Range(0, host.Grid.RowCount).Select(i => host.Grid.AlarmProvider.GetAlarm(i)).FirstOrDefault(a => a.ar_AlarmID == id);

        private static string Shown(AlarmGridFixture host) =>
            ((StatusStrip)host.Grid.Controls.Find("statusStrip1", true).Single()).Items["LblDisplayStatus"].Text;

        // The user's click with a mouse button on the Name cell of a row: pressed, released, clicked.
        private static void Click(AlarmGridFixture host, int row, MouseButtons button)
        {
            DataGridView view = View(host);
            System.Drawing.Rectangle cell = view.GetCellDisplayRectangle(view.Columns["Name"].Index, row, false);
            MouseEventArgs e = new MouseEventArgs(button, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(step, Hidden).Invoke(view, new object[] { e });
        }

        // Item 1: an acknowledged alarm is still acknowledged after Disconnect and Connect (a new alarm manager client).
        [Fact]
        public void Acknowledged_StaysAcknowledged_AfterDisconnectAndConnect()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Grid.AckSignature.Required = false;
                host.Grid.AckComment.UseDefault = true;
                int id = Enumerable.Range(0, host.Grid.RowCount).Select(i => host.Grid.AlarmProvider.GetAlarm(i)).First(a => a.ar_State == "UNACK_ALM").ar_AlarmID;
                new RuntimeAction(host.Grid).AckAll(true);
                Assert.True(host.WaitFor(() => Alarm(host, id)?.ar_State == "ACK_ALM"));

                host.Grid.Disconnect();
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 0));
                host.Grid.Connect();
                Assert.True(host.WaitFor(() => host.Grid.RowCount > 0));
                Assert.Equal("ACK_ALM", Alarm(host, id)?.ar_State);
            }
        }

        // Item 2: a right click opens the menu and leaves the left-clicked row selected and highlighted.
        [Fact]
        public void RightClick_LeavesTheSelection()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                Click(host, 1, MouseButtons.Left);
                Assert.True(host.WaitFor(() => host.Grid.SelectedCount == 1));
                Click(host, 3, MouseButtons.Right);
                host.Pump(200);
                ((ContextMenuStrip)typeof(AlarmClient).GetField("contextMenu", Hidden).GetValue(host.Grid)).Close();
                Assert.Equal(1, host.Grid.SelectedCount);
                Assert.Equal(new[] { 1 }, Rows(host).Selected.Rows.Cast<UltraGridRow>().Select(r => r.Index));
                Assert.Equal(new[] { 1 }, View(host).SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
            }
        }

        // A turn of the mouse wheel over the rows scrolls them, and the status bar names the rows then shown (before
        // the next alarm update refreshes it).
        [Fact]
        public void WheelScroll_UpdatesTheStatusBar()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 300;
                ScrollBar bar = (ScrollBar)typeof(DataGridView).GetProperty("VerticalScrollBar", Hidden).GetValue(View(host));
                Assert.True(host.WaitFor(() => bar.LargeChange > View(host).RowTemplate.Height && bar.Maximum - bar.LargeChange > 3 * View(host).RowTemplate.Height && Shown(host).StartsWith("Display: 1 - ")), Shown(host));
                typeof(Control).GetMethod("OnMouseWheel", Hidden).Invoke(View(host), new object[] { new MouseEventArgs(MouseButtons.None, 0, 50, 50, -360) });
                int top = View(host).VerticalScrollingOffset / View(host).RowTemplate.Height;
                Assert.True(top > 0);
                Assert.StartsWith("Display: " + (top + 1) + " - ", Shown(host));
            }
        }

        // Item 3: after scrolling to the end of the current alarms, the "Shelved" query's two rows are both in view.
        [Fact]
        public void ShorterList_IsShownFromItsFirstRow()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 300;
                host.EditAlarms(root => { foreach (var a in root.Elements().Take(2)) a.SetAttributeValue("ShelveEnd", DateTime.Now.AddHours(1).ToString("s")); });
                Assert.True(host.WaitFor(() => host.Grid.RowCount > 0 && Alarm(host, 1) == null));
                Rows(host).ActiveRow = Rows(host).Rows[host.Grid.RowCount - 1];
                Rows(host).PerformAction(UltraGridAction.ActivateCell);
                Assert.True(host.WaitFor(() => View(host).VerticalScrollingOffset > 0));

                host.Grid.RunQuery("Shelved", false);
                Assert.True(host.WaitFor(() => Shown(host) == "Display: 1 - 2 of 2"), Shown(host));
            }
        }
    }
}
