/*
 * Builds a small dialog in code with a localized caption, a comment box and OK and Cancel buttons;
 * Comment gives and takes the text in the box.
 */
using System.Drawing;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   /// <summary>
   /// Asks the operator for the comment of an acknowledge.
   /// </summary>
   public class AckCommentFrom : Form
   {
      private readonly TextBox m_Comment = new TextBox();

      public AckCommentFrom()
      {
         Text = StringUtil.GetLocalizationString("AckCommentForm_Title");
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MinimizeBox = MaximizeBox = ShowInTaskbar = false;
         ClientSize = new Size(360, 96);
         Label label = new Label { Text = StringUtil.GetLocalizationString("AckCommentForm_Comment"), Location = new Point(12, 12), AutoSize = true };
         // Caps what the operator can type at ConstValues.MAX_LENGTH_COMMENT characters.
         m_Comment.MaxLength = ConstValues.MAX_LENGTH_COMMENT;
         m_Comment.SetBounds(12, 32, 336, 20);
         Button ok = new Button { Text = StringUtil.GetLocalizationString("OK"), DialogResult = DialogResult.OK, Location = new Point(192, 62) };
         Button cancel = new Button { Text = StringUtil.GetLocalizationString("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(273, 62) };
         Controls.AddRange(new Control[] { label, m_Comment, ok, cancel });
         // Enter closes the dialog with OK and Esc with Cancel, through the buttons' DialogResult
         // values.
         AcceptButton = ok;
         CancelButton = cancel;
      }

      public string Comment
      {
         // Reads the text box directly, so the value is whatever the box holds at the moment of
         // the call.
         get { return m_Comment.Text; }
         set { m_Comment.Text = value; }
      }
   }
}
