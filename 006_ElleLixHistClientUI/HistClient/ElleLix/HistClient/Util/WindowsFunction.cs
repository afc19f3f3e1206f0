using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Windows functions the client calls: INI file reads, and where dialogs open.
    /// </summary>
    public static class WindowsFunction
    {
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string defaultValue,
            StringBuilder returnedString, int size, string fileName);

        /// <summary>
        /// Where a dialog should open so that it appears on the screen the user works on (the
        /// one under the mouse): a point a quarter into that screen's working area. Returns 1
        /// when that screen is not the primary one (the caller then places the dialog there), and
        /// 0 on the primary screen.
        /// </summary>
        public static int GetFormStartPosition(out int x, out int y)
        {
            Screen screen = Screen.FromPoint(Cursor.Position);
            Rectangle area = screen.WorkingArea;
            x = area.Left + area.Width / 4;
            y = area.Top + area.Height / 4;
            return screen.Primary ? 0 : 1;
        }
    }
}
