/*
 * A button that, on every paint, clips its window region to a rectangle inset from the client
 * area. For example, a 100x40 client gives (5,5,91,31), so 5 pixels are trimmed left and top and 4
 * right and bottom.
 */
namespace ElleLix.AlarmGrid.UI.Grid
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class RoundButton : System.Windows.Forms.Button
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath grPath = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Rectangle rect = new Rectangle(5, 5, this.ClientSize.Width - 9, this.ClientSize.Height - 9);

            grPath.AddRectangle(rect);

            this.Region = new Region(grPath);

            base.OnPaint(e);
        }
    }
}
