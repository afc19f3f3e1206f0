using System.Windows.Forms;
using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Shared.Util
{
    /// <summary>
    /// Define the UI Utility functions
    /// </summary>
    public class UIUtil
    {
        /// <summary>
        /// Set the color of control depending on the error flag
        /// </summary>
        /// <param name="control"></param>
        /// <param name="hasError"></param>
        public static void SetControlColor(Control control, bool hasError)
        {
            // Without an error, the color goes back to the system Window color rather than the
            // control's earlier BackColor, so any custom background is lost.
            if (hasError)
                control.BackColor = Color.Red;
            else
                control.BackColor = Color.FromKnownColor(KnownColor.Window);
        }
    }
}
