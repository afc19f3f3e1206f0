using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// User control for displaying a small color box for providing a color palette
   /// </summary>
   internal partial class ColorBox : UserControl
   {
      #region Constructor
      /// <summary>
      /// Default constructor
      /// </summary>
      public ColorBox()
      {
         InitializeComponent();
      }
      #endregion

      #region public property
      /// <summary>
      /// Hides the base property to simplify getting/setting the background color of the box
      /// </summary>
      new public System.Drawing.Color BackColor
      {
         // Hides rather than overrides: code holding this control as a Control or UserControl
         // reads the base background, not the swatch colour.
         get
         {
            return this.pnlInnerBox.BackColor;
         }
         set
         {
            this.pnlInnerBox.BackColor = value;
         }
      }
      #endregion // public property

      #region Event Handling

      /// <summary>
      /// Handle the MouseEnter event of the inner color panel. Change the border color
      /// of the outer panel to improve the visual cue given to the user
      /// that this is a live control
      /// </summary>
      /// <param name="sender">Event Sender</param>
      /// <param name="e">Event Arguments</param>
      private void pnlInnerBox_MouseEnter(object sender, EventArgs e)
      {
         // All three parts share these handlers, so moving from the outer panel onto the inner
         // panel or picture box keeps the border highlighted.
         Color borderColor = Color.FromArgb(173, 173, 209);

         // Adjust the border color of the outer panel so that the user knows they are near
         // an important spot for the control
         this.pnlOuterBox.BackColor = borderColor;
      }

      /// <summary>
      /// Handle the MouseLeave event of the inner color panel. Change the border color
      /// of the outer panel back to the default
      /// </summary>
      /// <param name="sender">Event Sender</param>
      /// <param name="e">Event Arguments</param>
      private void pnlInnerBox_MouseLeave(object sender, EventArgs e)
      {
         // Adjust the border color of the outer panel back to the default
         this.pnlOuterBox.BackColor = Color.White;
      }

      /// <summary>
      /// Handle the Click event - launch a color dialog
      /// </summary>
      /// <param name="sender">Event Sender</param>
      /// <param name="e">Event Arguments</param>
      private void pnlOuterBox_Click(object sender, EventArgs e)
      {
         // Setup a color dialog so we can allow the use to choose a color
         ColorDialog dialog = new ColorDialog();

         // Set the color of the dialog based on the current color
         dialog.Color = this.pnlInnerBox.BackColor;

         // Cancelling leaves dialog.Color at the value seeded above, so the swatch keeps its
         // colour without the result being checked.
         dialog.ShowDialog(this);

         // Assign the response color to this control
         Color dialogColor = dialog.Color;
         // No event of this control is raised here; callers read the choice back through
         // BackColor.
         this.pnlInnerBox.BackColor = dialogColor;
      }

      #endregion // Event Handling
   }
}
