using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// Text box that can be limited to whole numbers.
   /// </summary>
   public class TextBoxControl : TextBox
   {
      /// <summary>
      /// What the box accepts.
      /// </summary>
      public enum Input_Type
      {
         INT,
         TEXT
      }

      public Input_Type InputType { get; set; } = Input_Type.TEXT;

      /// <summary>
      /// An INT box takes only digits and control keys.
      /// </summary>
      protected override void OnKeyPress(KeyPressEventArgs e)
      {
         if (InputType == Input_Type.INT && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            e.Handled = true;
         base.OnKeyPress(e);
      }
   }
}
