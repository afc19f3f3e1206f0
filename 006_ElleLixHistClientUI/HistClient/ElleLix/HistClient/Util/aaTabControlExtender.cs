/*
 * Switches tab controls between system-drawn and owner-drawn headers, and tab pages between
 * visual-style and window-coloured backgrounds. In owner-drawn mode the shared DrawTab handler
 * paints each header, filling the selected one with the window colour and drawing its text in
 * bold.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Paints tab controls and pages of the client's forms: tab headers drawn by the control
    /// itself (with the selected tab in bold) and pages in the window colour.
    /// </summary>
    public class aaTabControlExtender : Component
    {
        public void SetUserDrawnTabs(TabControl tabControl, bool userDrawn)
        {
            // Unsubscribing first keeps repeated calls with true from attaching the handler twice,
            // which would paint every header twice.
            tabControl.DrawItem -= DrawTab;
            tabControl.DrawMode = userDrawn ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
            if (userDrawn)
            {
                tabControl.DrawItem += DrawTab;
            }
        }

        public void SetUserPainted(TabPage page, bool userPainted)
        {
            // A page using its visual-style background ignores BackColor, so that is switched off
            // before the window colour is applied.
            page.UseVisualStyleBackColor = !userPainted;
            if (userPainted)
            {
                page.BackColor = SystemColors.Window;
            }
        }

        private static void DrawTab(object sender, DrawItemEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            TabPage page = tabControl.TabPages[e.Index];
            bool selected = e.Index == tabControl.SelectedIndex;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, e.Bounds);
            // A derived font is created for each header and disposed once its text is drawn.
            using (Font font = new Font(e.Font, selected ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(e.Graphics, page.Text, font, e.Bounds, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }
    }
}
