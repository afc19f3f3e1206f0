using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// An open-file dialog with an add-on: the derived control holds extra options, which are
   /// shown, after a file is chosen, in a small window placed at StartLocation of the owner.
   /// </summary>
   public class OpenFileDialogEx : UserControl
   {
      protected OpenFileDialog dlgOpen = new OpenFileDialog();

      public OpenFileDialog OpenDialog
      {
         get { return dlgOpen; }
      }

      public AddonWindowLocation StartLocation { get; set; }

      public DialogResult ShowDialog(IWin32Window owner)
      {
         DialogResult result = dlgOpen.ShowDialog(owner);
         if (result != DialogResult.OK || StartLocation == AddonWindowLocation.None)
            return result;
         using (Form addon = new Form())
         {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            addon.Text = dlgOpen.Title;
            addon.FormBorderStyle = FormBorderStyle.FixedDialog;
            addon.StartPosition = FormStartPosition.CenterParent;
            addon.ClientSize = new System.Drawing.Size(Width, Height + ok.Height);
            Dock = DockStyle.Fill;
            addon.Controls.Add(this);
            addon.Controls.Add(ok);
            addon.AcceptButton = ok;
            result = addon.ShowDialog(owner);
            addon.Controls.Remove(this);
         }
         return result;
      }
   }
}
