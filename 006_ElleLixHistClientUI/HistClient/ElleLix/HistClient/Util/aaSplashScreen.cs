using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The start-up splash window. Code that has to report an error closes it first so that the
    /// message box is not hidden behind it.
    /// </summary>
    public class aaSplashScreen : Form
    {
        private static aaSplashScreen s_form;

        public aaSplashScreen()
        {
            // The last splash created is the one CloseForm closes.
            s_form = this;
        }

        public static void CloseForm()
        {
            aaSplashScreen form = s_form;
            s_form = null;
            if (form == null || form.IsDisposed)
            {
                return;
            }
            if (form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(form.Close));
            }
            else
            {
                form.Close();
            }
        }
    }
}
