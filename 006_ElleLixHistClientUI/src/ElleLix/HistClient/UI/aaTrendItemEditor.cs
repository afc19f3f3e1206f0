using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The pen list under the chart: one row per pen with its visibility check box, name,
    /// description, scale, units and the values at the two time cursors. It owns the pen order
    /// (display and add order) and the selection, and tells the chart when the selection changes.
    /// </summary>
    public class aaTrendItemEditor : UserControl
    {
        private const int ColumnCursor1 = 6;
        private const int ColumnCursor2 = 7;
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        private static readonly string[] s_columnKeys = {
            "aaTrendItemEditor_Name", "aaTrendItemEditor_Description", "aaTrendItemEditor_Min", "aaTrendItemEditor_Max",
            "aaTrendItemEditor_Units", "aaTrendItemEditor_Offset", "aaTrendItemEditor_Cursor1", "aaTrendItemEditor_Cursor2" };

        private readonly ListView m_list = new ListView();
        private readonly List<ITrendItemImpl> m_addOrder = new List<ITrendItemImpl>();
        private readonly Dictionary<ITrendItemImpl, aaRTTrendItem> m_realTimeItems = new Dictionary<ITrendItemImpl, aaRTTrendItem>();
        private aaChartControl m_trend;
        private ITrendItemImpl m_previousSelected;
        private ITrendItemImpl m_currentSelected;
        private int m_tagListRows = 4;
        private bool m_updating;

        public aaTrendItemEditor()
        {
            m_list.Dock = DockStyle.Fill;
            m_list.View = View.Details;
            m_list.CheckBoxes = true;
            m_list.FullRowSelect = true;
            m_list.HideSelection = false;
            m_list.AllowColumnReorder = true;
            foreach (string key in s_columnKeys)
            {
                m_list.Columns.Add(s_localizer.GetString(key), 90);
            }
            m_list.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
            m_list.ItemChecked += new ItemCheckedEventHandler(list_ItemChecked);
            m_list.DoubleClick += new EventHandler(list_DoubleClick);
            Controls.Add(m_list);
        }

        public aaChartControl Trend { set { m_trend = value; } }

        /// <summary>The servers the pens' tags come from (kept for the rows' server names).</summary>
        public IServersInterface Servers { private get; set; }

        /// <summary>When set, the rows' check boxes (pen visibility) cannot be changed.</summary>
        public bool DisableEditing { get; set; }

        /// <summary>The pens in display order.</summary>
        public ITrendItemImpl[] Items
        {
            get
            {
                ITrendItemImpl[] items = new ITrendItemImpl[m_list.Items.Count];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = (ITrendItemImpl)m_list.Items[i].Tag;
                }
                return items;
            }
        }

        /// <summary>The pens in the order they were added, whatever the display order.</summary>
        public ITrendItemImpl[] SortIndependentItems
        {
            get { return m_addOrder.ToArray(); }
        }

        public ITrendItemImpl SelectedItem
        {
            get { return m_list.SelectedItems.Count == 0 ? null : (ITrendItemImpl)m_list.SelectedItems[0].Tag; }
            set
            {
                ListViewItem row = RowOf(value);
                m_list.SelectedItems.Clear();
                if (row != null)
                {
                    row.Selected = true;
                    row.EnsureVisible();
                }
            }
        }

        public ITrendItemImpl[] SelectedItems
        {
            get
            {
                ITrendItemImpl[] items = new ITrendItemImpl[m_list.SelectedItems.Count];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = (ITrendItemImpl)m_list.SelectedItems[i].Tag;
                }
                return items;
            }
        }

        /// <summary>The pen that was selected before the current selection.</summary>
        public ITrendItemImpl PreviousSelectedItem
        {
            get { return m_previousSelected; }
        }

        public int SelectedIndex
        {
            get { return m_list.SelectedIndices.Count == 0 ? -1 : m_list.SelectedIndices[0]; }
            set
            {
                m_list.SelectedItems.Clear();
                if (value >= 0 && value < m_list.Items.Count) m_list.Items[value].Selected = true;
            }
        }

        /// <summary>The number of pen rows the list shows; the list's height follows it.</summary>
        public int TagListRows
        {
            get { return m_tagListRows; }
            set
            {
                m_tagListRows = Math.Max(1, value);
                Height = (m_tagListRows + 1) * (Font.Height + 6) + 4;
            }
        }

        /// <summary>The column order and widths as "displayIndex:width" pairs separated by commas.</summary>
        public string ColumnsState
        {
            get
            {
                string[] parts = new string[m_list.Columns.Count];
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i] = m_list.Columns[i].DisplayIndex.ToString(CultureInfo.InvariantCulture) + ":" + m_list.Columns[i].Width.ToString(CultureInfo.InvariantCulture);
                }
                return string.Join(",", parts);
            }
            set
            {
                string[] parts = (value ?? string.Empty).Split(',');
                if (parts.Length != m_list.Columns.Count) return;
                for (int i = 0; i < parts.Length; i++)
                {
                    string[] pair = parts[i].Split(':');
                    int displayIndex, width;
                    if (pair.Length == 2 && int.TryParse(pair[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out displayIndex) &&
                        int.TryParse(pair[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out width))
                    {
                        m_list.Columns[i].Width = width;
                        if (displayIndex >= 0 && displayIndex < parts.Length) m_list.Columns[i].DisplayIndex = displayIndex;
                    }
                }
            }
        }

        /// <summary>Adds rows for the pens; a real-time pen's row is linked to its real-time item.</summary>
        public void AddRTTrendItems(ITrendItemImpl[] items, aaRTTrendItem[] realTimeItems)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (RowOf(items[i]) != null) continue;
                m_addOrder.Add(items[i]);
                if (realTimeItems != null && i < realTimeItems.Length) m_realTimeItems[items[i]] = realTimeItems[i];
                ListViewItem row = new ListViewItem();
                row.Tag = items[i];
                for (int c = 1; c < s_columnKeys.Length; c++) row.SubItems.Add(string.Empty);
                Fill(row);
                m_list.Items.Add(row);
            }
            if (SelectedItem == null && m_list.Items.Count > 0) m_list.Items[m_list.Items.Count - 1].Selected = true;
        }

        /// <summary>Removes the pen's row; the next row (or the last) becomes selected.</summary>
        public void Remove(ITrendItemImpl item)
        {
            ListViewItem row = RowOf(item);
            if (row == null) return;
            int index = row.Index;
            m_addOrder.Remove(item);
            m_realTimeItems.Remove(item);
            if (m_previousSelected == item) m_previousSelected = null;
            m_list.Items.Remove(row);
            if (m_list.Items.Count > 0) m_list.Items[Math.Min(index, m_list.Items.Count - 1)].Selected = true;
        }

        public void Clear()
        {
            m_addOrder.Clear();
            m_realTimeItems.Clear();
            m_previousSelected = m_currentSelected = null;
            m_list.Items.Clear();
        }

        /// <summary>Refreshes every row from its pen.</summary>
        public void UpdateItems()
        {
            m_updating = true;
            try
            {
                foreach (ListViewItem row in m_list.Items) Fill(row);
            }
            finally
            {
                m_updating = false;
            }
        }

        /// <summary>Refreshes the rows after new data arrived (names and scales of real-time pens may change).</summary>
        public void UpdateRowData()
        {
            UpdateItems();
        }

        public void UpdateCursorColumns(aaTrendItem item, string cursor1Value, string cursor2Value)
        {
            ListViewItem row = RowOf(item);
            if (row == null) return;
            row.SubItems[ColumnCursor1].Text = cursor1Value;
            row.SubItems[ColumnCursor2].Text = cursor2Value;
        }

        /// <summary>Sets one column of the pen's row from outside (the runtime host edits a cell).</summary>
        public void UpdateItemEditor(aaTrendItem item, object value, int column)
        {
            ListViewItem row = RowOf(item);
            if (row != null && column >= 0 && column < row.SubItems.Count) row.SubItems[column].Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Sets one column of the selected real-time pen's row.</summary>
        public void UpdateRealTrendItem(object value, int column)
        {
            aaTrendItem item = SelectedItem as aaTrendItem;
            if (item != null) UpdateItemEditor(item, value, column);
        }

        /// <summary>The pen's owning object changed, so its runtime tag name (shown as name) is read again.</summary>
        public void UpdateOwningObject(aaTrendItem item)
        {
            ListViewItem row = RowOf(item);
            if (row != null) Fill(row);
        }

        /// <summary>Shows the new expression (or its alias when one was edited) for the pen with that number.</summary>
        public void UpdateListViewItemTagName(string tagName, bool aliasEdited, string alias, int number)
        {
            foreach (ListViewItem row in m_list.Items)
            {
                aaTrendItem item = row.Tag as aaTrendItem;
                if (item != null && item.Number == number)
                {
                    row.Text = aliasEdited && !string.IsNullOrEmpty(alias) ? alias : tagName;
                    row.SubItems[1].Text = tagName;
                }
            }
        }

        /// <summary>Names are shown hierarchically or not as the chart says; the row of the named tag is selected.</summary>
        public void HierarchicalNameDisplay(string tagName)
        {
            UpdateItems();
            foreach (ListViewItem row in m_list.Items)
            {
                if (string.Equals(row.Text, tagName, StringComparison.OrdinalIgnoreCase))
                {
                    SelectedItem = (ITrendItemImpl)row.Tag;
                    break;
                }
            }
        }

        /// <summary>Shows the pen's current visibility in its check box.</summary>
        public void ChangeItemState(aaTrendItem item)
        {
            ListViewItem row = RowOf(item);
            if (row == null) return;
            m_updating = true;
            row.Checked = item.Visible;
            m_updating = false;
        }

        public void MoveUp()
        {
            Move(-1);
        }

        public void MoveDown()
        {
            Move(1);
        }

        /// <summary>Orders the rows by name (ascending or descending); the selection is kept.</summary>
        public void Sort(bool ascending)
        {
            ITrendItemImpl selected = SelectedItem;
            List<ListViewItem> rows = new List<ListViewItem>();
            foreach (ListViewItem row in m_list.Items) rows.Add(row);
            rows.Sort((a, b) => (ascending ? 1 : -1) * string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase));
            m_list.BeginUpdate();
            m_list.Items.Clear();
            m_list.Items.AddRange(rows.ToArray());
            m_list.EndUpdate();
            SelectedItem = selected;
        }

        private void Move(int step)
        {
            ListViewItem row = m_list.SelectedItems.Count == 0 ? null : m_list.SelectedItems[0];
            if (row == null) return;
            int index = row.Index + step;
            if (index < 0 || index >= m_list.Items.Count) return;
            m_list.Items.Remove(row);
            m_list.Items.Insert(index, row);
            row.Selected = true;
        }

        private ListViewItem RowOf(ITrendItemImpl item)
        {
            foreach (ListViewItem row in m_list.Items)
            {
                if (row.Tag == item) return row;
            }
            return null;
        }

        private void Fill(ListViewItem row)
        {
            aaTrendItem item = row.Tag as aaTrendItem;
            if (item == null) return;
            aaRTTrendItem realTime;
            row.Text = m_realTimeItems.TryGetValue(item, out realTime) && realTime != null ? realTime.PenName : item.Name;
            row.Checked = item.Visible;
            row.ForeColor = item.PenColor;
            row.SubItems[1].Text = item.Tag != null ? item.Tag.Description : item.PenDescription;
            row.SubItems[2].Text = item.BottomY.ToString(CultureInfo.CurrentCulture);
            row.SubItems[3].Text = item.TopY.ToString(CultureInfo.CurrentCulture);
            row.SubItems[4].Text = item.Tag != null ? item.Tag.Units : item.PenUnits;
            row.SubItems[5].Text = aaTimeOffsetFormat.ToLongForm(item.TimeOffset);
        }

        private void list_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (m_updating) return;
            aaTrendItem item = e.Item.Tag as aaTrendItem;
            if (item == null) return;
            if (DisableEditing)
            {
                m_updating = true;
                e.Item.Checked = item.Visible;
                m_updating = false;
                return;
            }
            item.Visible = e.Item.Checked;
        }

        /// <summary>A double-click on a pen's row opens the pen's configuration form; the rows show what it applied.</summary>
        private void list_DoubleClick(object sender, EventArgs e)
        {
            aaTrendItem item = SelectedItem as aaTrendItem;
            if (item == null) return;
            using (aaTrendItemConfigurationForm form = new aaTrendItemConfigurationForm())
            {
                form.TrendItem = item;
                form.TrendItemEditor = this;
                form.EnableDisableTab();
                form.ShowDialog(this);
            }
            // The form may have applied a new scale, alias or offset.
            UpdateItems();
        }

        private void list_SelectedIndexChanged(object sender, EventArgs e)
        {
            ITrendItemImpl selected = SelectedItem;
            if (selected == null || selected == m_currentSelected) return;
            m_previousSelected = m_currentSelected;
            m_currentSelected = selected;
            if (m_trend != null) m_trend.SelectedItemChanged();
        }
    }
}
