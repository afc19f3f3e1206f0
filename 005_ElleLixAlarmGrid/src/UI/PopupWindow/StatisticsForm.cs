/*
 * Shows alarm counts from the grid's alarm provider in a two-column list, filled once when the
 * form is built and again on each Refresh click. ReadStatistics asks the provider for two sets of
 * counts, puts each in a local that starts at zero, and lists twelve of them by name. With no
 * provider the zeros are shown.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   /// <summary>
   /// The grid's Statistics dialog: the counts the alarm manager keeps for the grid's live alarm
   /// list, read again on Refresh. Without a provider (design time, historical modes) all are 0.
   /// </summary>
   public class StatisticsForm : BaseForm
   {
      private readonly ListView lstStatistics = new ListView();

      public StatisticsForm(AlarmClient grid)
      {
         GridControl = grid;
         Text = "Statistics";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new Size(300, 290);
         lstStatistics.View = View.Details;
         lstStatistics.SetBounds(10, 10, 280, 235);
         lstStatistics.Columns.Add("Statistic", 170);
         lstStatistics.Columns.Add("Value", 90);
         Button btnRefresh = new Button { Text = "Refresh", Location = new Point(130, 255) };
         btnRefresh.Click += (s, e) => ReadStatistics();
         Button btnClose = new Button { Text = "Close", Location = new Point(215, 255), DialogResult = DialogResult.OK };
         Controls.AddRange(new Control[] { lstStatistics, btnRefresh, btnClose });
         AcceptButton = CancelButton = btnClose;
         // Filled here so the list is not empty when the dialog first appears.
         ReadStatistics();
      }

      private void ReadStatistics()
      {
         // The zero starts are what a missing provider shows; newest gets a value only from the
         // first provider call and is not listed.
         int unackRtn = 0, unack = 0, ack = 0, events = 0, shelved = 0, newest, percent = 0, total = 0, queried = 0, hidden = 0, rules = 0, added = 0, changed = 0;
         AlarmMgrDataProvider provider = GridControl.AlarmProvider;
         if (provider != null)
         {
            provider.SFGetStatistics(out unackRtn, out unack, out ack, out events, out shelved, out newest);
            provider.GetStatistics(out percent, out total, out queried, out hidden, out rules, out added, out changed);
         }
         // Clearing first makes a Refresh replace the rows instead of appending a second set.
         lstStatistics.Items.Clear();
         Add("Alarms queried", queried);
         Add("Alarms shown", total);
         Add("Unacknowledged", unack);
         Add("Unacknowledged, returned", unackRtn);
         Add("Acknowledged", ack);
         Add("Events", events);
         Add("Shelved", shelved);
         Add("Hidden", hidden);
         Add("Hide rules", rules);
         Add("New since last read", added);
         Add("Changed since last read", changed);
         Add("Loaded (%)", percent);
      }

      private void Add(string name, int value)
      {
         // Each call appends one row, so rows appear in the order ReadStatistics adds them.
         lstStatistics.Items.Add(new ListViewItem(new[] { name, value.ToString(CultureInfo.CurrentCulture) }));
      }
   }
}
