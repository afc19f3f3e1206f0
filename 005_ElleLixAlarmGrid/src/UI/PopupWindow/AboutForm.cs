/*
 * Builds a fixed-size About dialog in code, showing a bold caption and the name and version read
 * from the assembly that contains this form.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   /// <summary>
   /// The grid's About box: the control's name and the name and version of its assembly.
   /// </summary>
   public class AboutForm : Form
   {
      public AboutForm()
      {
         AssemblyName assembly = typeof(AboutForm).Assembly.GetName();
         Text = "About";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new Size(320, 110);
         Label lblProduct = new Label { Text = "Alarm grid control", AutoSize = true, Location = new Point(12, 12), Font = new Font(Font, FontStyle.Bold) };
         Label lblVersion = new Label { Text = assembly.Name + ", version " + assembly.Version, AutoSize = true, Location = new Point(12, 40) };
         Button btnOK = new Button { Text = "OK", Location = new Point(233, 75), DialogResult = DialogResult.OK };
         Controls.AddRange(new Control[] { lblProduct, lblVersion, btnOK });
         // One button serves as both accept and cancel, so Enter and Esc alike close the dialog
         // with DialogResult.OK.
         AcceptButton = CancelButton = btnOK;
      }
   }
}
