using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.HistClient.TagPicker
{
    /// <summary>
    /// A details list view whose cells are edited in place: StartEditing lays an edit control
    /// over a cell, EndEditing(true) validates the text and writes it into the cell, and
    /// EndEditing(false) drops it. Enter ends an edit with the text, Escape without; so does
    /// leaving the control. Rows can be dragged to another place; the column headed SeqName
    /// is then numbered again from 1.
    /// </summary>
    public class aaEditableListView : ListView
    {
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>The item and sub-item found by CaptureItemAt; null and 0 where there is none.</summary>
        public ListViewItem m_curItem;
        public int m_curSubInx;

        private Control m_editControl;
        private ListViewItem m_editItem;
        private int m_editSubItem;
        private bool m_allowRowDragAndDrop;

        /// <summary>Checks (and may correct) the text of an edit before it is written; false rejects it.</summary>
        public delegate bool ValidateControlValueEvent(ref string value);

        public event HScrollEvent OnHScroll;

        public event VScrollEvent OnVScroll;

        public event SubItemChangedEventHandler SubItemchanged;

        public event ValidateControlValueEvent ValidateControlValue;

        public aaEditableListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        public bool AllowRowDragAndDrop
        {
            set
            {
                m_allowRowDragAndDrop = value;
                AllowDrop = value;
            }
        }

        /// <summary>When a rejected edit removes its row.</summary>
        public bool DeleteRowOnValidationFailure { get; set; }

        /// <summary>The header of the column holding the rows' sequence numbers; null for none.</summary>
        public string SeqName { get; set; }

        /// <summary>Finds the item and sub-item at the point (client co-ordinates).</summary>
        public void CaptureItemAt(int x, int y)
        {
            ListViewHitTestInfo hit = HitTest(x, y);
            m_curItem = hit.Item;
            m_curSubInx = (hit.Item != null && hit.SubItem != null) ? hit.Item.SubItems.IndexOf(hit.SubItem) : 0;
        }

        /// <summary>
        /// Shows the edit control over the sub-item, holding its text with the caret at
        /// caretPosition. The control may belong to the list view's parent.
        /// </summary>
        public void StartEditing(Control editControl, ListViewItem item, int subItem, int caretPosition)
        {
            EndEditing(true);
            if (editControl == null || item == null || subItem < 0 || subItem >= item.SubItems.Count)
            {
                return;
            }
            EnsureVisible(item.Index);
            Rectangle cell = item.SubItems[subItem].Bounds;
            if (subItem == 0 && item.SubItems.Count > 1)
            {
                cell.Width = item.SubItems[1].Bounds.Left - cell.Left;
            }
            cell.Intersect(ClientRectangle);
            Control parent = editControl.Parent ?? this;
            editControl.Bounds = parent.RectangleToClient(RectangleToScreen(cell));
            editControl.Text = item.SubItems[subItem].Text;
            TextBox textBox = editControl as TextBox;
            if (textBox != null)
            {
                textBox.SelectionStart = Math.Min(Math.Max(caretPosition, 0), textBox.TextLength);
            }
            m_editControl = editControl;
            m_editItem = item;
            m_editSubItem = subItem;
            editControl.KeyPress += EditControl_KeyPress;
            editControl.Leave += EditControl_Leave;
            editControl.Visible = true;
            editControl.BringToFront();
            editControl.Focus();
        }

        /// <summary>Ends an edit in progress, writing its text into the cell when acceptChange is set and the text is valid.</summary>
        public void EndEditing(bool acceptChange)
        {
            Control editControl = m_editControl;
            if (editControl == null)
            {
                return;
            }
            m_editControl = null;
            editControl.KeyPress -= EditControl_KeyPress;
            editControl.Leave -= EditControl_Leave;
            editControl.Visible = false;
            ListViewItem item = m_editItem;
            m_editItem = null;
            if (!acceptChange || item.ListView != this)
            {
                return;
            }
            string text = editControl.Text;
            ValidateControlValueEvent validate = ValidateControlValue;
            if (validate != null && !validate(ref text))
            {
                if (DeleteRowOnValidationFailure)
                {
                    Items.Remove(item);
                }
                return;
            }
            item.SubItems[m_editSubItem].Text = text;
            SubItemChangedEventHandler changed = SubItemchanged;
            if (changed != null)
            {
                changed(this, new SubItemChangedEventArgs(item.Index, m_editSubItem));
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_HSCROLL && OnHScroll != null)
            {
                OnHScroll();
            }
            else if ((m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL) && OnVScroll != null)
            {
                OnVScroll();
            }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (m_allowRowDragAndDrop)
            {
                EndEditing(true);
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (m_allowRowDragAndDrop && drgevent.Data.GetDataPresent(typeof(ListViewItem)))
            {
                drgevent.Effect = DragDropEffects.Move;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            ListViewItem item = drgevent.Data.GetData(typeof(ListViewItem)) as ListViewItem;
            if (!m_allowRowDragAndDrop || item == null || item.ListView != this)
            {
                return;
            }
            Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
            ListViewItem target = GetItemAt(point.X, point.Y);
            int index = (target != null) ? target.Index : Items.Count - 1;
            if (index == item.Index)
            {
                return;
            }
            Items.Remove(item);
            Items.Insert(index, item);
            Renumber();
        }

        private void Renumber()
        {
            if (string.IsNullOrEmpty(SeqName))
            {
                return;
            }
            foreach (ColumnHeader column in Columns)
            {
                if (column.Text == SeqName)
                {
                    foreach (ListViewItem item in Items)
                    {
                        while (item.SubItems.Count <= column.Index)
                        {
                            item.SubItems.Add(string.Empty);
                        }
                        item.SubItems[column.Index].Text = (item.Index + 1).ToString();
                    }
                    return;
                }
            }
        }

        private void EditControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Escape)
            {
                e.Handled = true;
                EndEditing(e.KeyChar == (char)Keys.Return);
            }
        }

        private void EditControl_Leave(object sender, EventArgs e)
        {
            EndEditing(true);
        }
    }
}
