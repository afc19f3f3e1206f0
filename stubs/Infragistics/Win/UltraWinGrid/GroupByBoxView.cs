// Part of the stand-in for the grid UI library (Infragistics WinForms): the group-by box drawn above the grid while
// its band's view style is OutlookGroupBy and the box is not hidden. It shows the prompt, or the captions of the
// group-by columns; a click on it opens its menu of the columns, and picking one groups the rows by it (or stops doing so).
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    internal class GroupByBoxView : Label
    {
        private readonly UltraGridBase grid;

        internal GroupByBoxView(UltraGridBase grid)
        {
            this.grid = grid;
            Height = 26;
            Padding = new Padding(4, 0, 0, 0);
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            BorderStyle = BorderStyle.FixedSingle;
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Opening += (s, e) => ListColumns();
        }

        internal void Sync()
        {
            UltraGridLayout layout = grid.DisplayLayout;
            Visible = layout.ViewStyleBand == ViewStyleBand.OutlookGroupBy && !layout.GroupByBox.Hidden;
            UltraGridBand band = layout.Bands[0];
            Text = band.GroupByKeys.Count == 0 ? layout.GroupByBox.Prompt
                : string.Join("  >  ", band.GroupByKeys.Select(k => band.Columns.Find(k)).Where(c => c != null).Select(c => "[" + c.Header.Caption + "]"));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                ContextMenuStrip.Show(this, e.Location);
            }
        }

        private void ListColumns()
        {
            ContextMenuStrip.Items.Clear();
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden))
            {
                ToolStripMenuItem item = new ToolStripMenuItem(column.Header.Caption) { Checked = column.IsGroupByColumn, Tag = column };
                item.Click += (s, a) => grid.ToggleGroupBy((UltraGridColumn)((ToolStripItem)s).Tag);
                ContextMenuStrip.Items.Add(item);
            }
        }
    }
}
