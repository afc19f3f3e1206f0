/*
 * Lists the alarm suppression rules held by the grid's data provider and lets the user remove the
 * selected ones. On load, BindHiddenAlarms builds a DistributeAlarmManager over
 * GridControl.GetDataProvider() and reads one record for each index below
 * GridControl.HiddenAlarmFilters. Each valid record becomes a ListView row whose Tag carries the
 * suppressed-alarm handle. btnUnhide_Click unsuppresses every selected handle, refreshes the grid
 * through UpdateAlarms and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Logic.AlarmManager;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.GridManager;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    public partial class HiddenAlarmsForm : BaseForm
    {
        #region constructor

        /// <summary>
        /// default constructor
        /// </summary>
        private HiddenAlarmsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// HiddenAlarms Form constructor
        /// </summary>
        /// <param name="controlGrid"></param>
        public HiddenAlarmsForm(AlarmClient controlGrid)
        {
            InitializeComponent();
            // Assigned after InitializeComponent; it is first read in the Load handler, which runs
            // after construction.
            GridControl = controlGrid;
        }
  
        #endregion

        #region private method
        
        /// <summary>
        /// HiddenAlarmsForm load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HiddenAlarmsForm_Load(object sender, EventArgs e)
        {
            BindHiddenAlarms();
        }

        /// <summary>
        /// bind hidden alarms
        /// </summary>
        private void BindHiddenAlarms()
        {
            // Clearing first lets the method be called again after an unhide without duplicating
            // rows.
            lvHiden.Items.Clear();
            IDistributeAlarmManager supressManager = new DistributeAlarmManager(GridControl.GetDataProvider());

            // Used as the count of record indexes, so a value of 3 reads indexes 0, 1 and 2; zero
            // or a negative value produces no rows.
            int filters = GridControl.HiddenAlarmFilters;
            HideRuleType ruleType;

            for (int i = 0; i < filters; i++)
            {
                // A new record for each index keeps a failed read from showing values left over
                // from the previous one.
                AlarmMgrDataProviderCOM.SupressAlarmRecord supressRecord = new AlarmMgrDataProviderCOM.SupressAlarmRecord();
                bool bValid = false;
                // An exception for one index is logged and only that index is skipped; the loop
                // goes on with the next one.
                try
                {
                    bValid = supressManager.GetSupressedAlarmRecord(ref supressRecord, i);
                }
                catch (Exception ex1)
                {
                    bValid = false;
                    Diagnostics.Logger.LogWarning("Failed to get Suppress Alarm record for Alarm " + i.ToString() + "Exception: " + ex1.Message);
                }
                if (bValid)
                {
                    // Group, tag and priority suppression types map to rule labels of the same
                    // name, and any other type is shown as Record.
                    switch (supressRecord.SupressAlarmType)
                    {
                        case AlarmMgrDataProviderCOM.SupressType.SUPRESS_TYPE_GROUP:
                            ruleType = HideRuleType.Group;
                            break;

                        case AlarmMgrDataProviderCOM.SupressType.SUPRESS_TYPE_TAG:
                            ruleType = HideRuleType.Tag;
                            break;

                        case AlarmMgrDataProviderCOM.SupressType.SUPRESS_TYPE_PRIORITY:
                            ruleType = HideRuleType.Priority;
                            break;

                        default:
                            ruleType = HideRuleType.Record;
                            break;
                    }
                    // The AlarmName passed here is replaced by the rule label two lines below, and
                    // image 0 supplies the row icon.
                    ListViewItem item = new ListViewItem(supressRecord.AlarmName, 0);
                    // Holds the handle that btnUnhide_Click casts back to int to unsuppress this
                    // rule.
                    item.Tag = supressRecord.SupressedAlarmHandle;
                    item.Text = ruleType.ToString();
                    // HideAlarmManager splits the full provider string into a node column and a
                    // provider column; the subitems follow the column order from node through
                    // type.
                    item.SubItems.Add(HideAlarmManager.GetNodeFromScriptProvider(supressRecord.AlarmProvider));
                    item.SubItems.Add(HideAlarmManager.GetProviderFromScriptProvider(supressRecord.AlarmProvider));
                    item.SubItems.Add(supressRecord.AlarmGroup);
                    item.SubItems.Add(supressRecord.FromPriority.ToString());
                    item.SubItems.Add(supressRecord.ToPriority.ToString());
                    item.SubItems.Add(supressRecord.AlarmName);
                    item.SubItems.Add(supressRecord.AlarmClass);
                    item.SubItems.Add(supressRecord.AlarmType);
                    lvHiden.Items.Add(item);

                }
            }
            // When rows exist, the list gets focus and its first row is selected, so Unhide can be
            // used at once.
            if (lvHiden.Items.Count == 0)
            {
                btnUnhide.Enabled = false;
            }
            else
            {
                btnUnhide.Enabled = true;
                lvHiden.Select();
                lvHiden.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// lv hidden alarms - item selected changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvHiden_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Unhide stays enabled exactly while at least one row is selected.
            if (lvHiden.SelectedItems.Count == 0)
            {
                btnUnhide.Enabled = false;
            }
            else
            {
                btnUnhide.Enabled = true;
            }
        }

        /// <summary>
        /// button close on clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// button unhide on clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUnhide_Click(object sender, EventArgs e)
        {
            // Every selected row is processed, so several rules can be removed with one click.
            ListView.SelectedListViewItemCollection listItems = lvHiden.SelectedItems;
            if (listItems.Count > 0)
            {
                IDistributeAlarmManager supressManager = new DistributeAlarmManager(GridControl.GetDataProvider());
                for (int i = 0; i < listItems.Count; i++)
                {
                    ListViewItem item = listItems[i];
                    if (item != null)
                    {
                        supressManager.UnSupressSupressedAlarm((int)item.Tag);
                    }
                }
                    // update grid display
                    GridControl.UpdateAlarms();
            }
            // Rebinds even when nothing was selected, so the list always reflects what the
            // provider currently reports.
            BindHiddenAlarms();
        }

        private string GetProviderNamefromFullProvider(string strFullProvider)
        {
            string strNode = string.Empty;
            if (strFullProvider.Contains(@"\\"))
            {
                strNode = strFullProvider.Remove(0, 2);
                int pos = strNode.IndexOf("\\");
                if(pos != -1)
                {
                    strNode = strNode.Remove(0, pos + 1);
                }
                return strNode;
            }
            else
            {
                return strFullProvider;
            }
        }

        #endregion

    }
}
