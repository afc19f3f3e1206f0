using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// User control for displaying a small color box for providing a color palette
   /// </summary>
   internal partial class TrueTableColorBox : UserControl
   {
      #region Constructor
      /// <summary>
      /// Default constructor
      /// </summary>
      public TrueTableColorBox()
      {
         InitializeComponent();
      }
      #endregion

      #region Event Handling
      /// <summary>
      /// Handle the Click event - launch a color dialog
      /// </summary>
      /// <param name="sender">Event Sender</param>
      /// <param name="e">Event Arguments</param>
      private void pnlInnerBox_Click( object sender, EventArgs e )
      {
         // Setup a color dialog so we can allow the use to choose a color
         ColorDialog dialog = new ColorDialog();

         // Set the color of the dialog based on the current color
         dialog.Color = this.pnlInnerBox.BackColor;

         // Cancelling leaves dialog.Color at the value seeded from the panel, so the swatch stays
         // unchanged.
         dialog.ShowDialog(this);

         // Assign the response color to this control
         Color dialogColor = dialog.Color;
         // No event is raised here; the chosen colour is only read back through BackColor.
         this.pnlInnerBox.BackColor = dialogColor;
      }
      #endregion // Event Handling
      #region public methods
      /// <summary>
      /// Hides the base property to simplify getting/setting the background color of the box
      /// </summary>
      new public System.Drawing.Color BackColor
      {
         // Because BackColor is hidden with new, access through a Control or UserControl reference
         // returns the control's own background instead of the inner panel colour.
         get
         {
            return this.pnlInnerBox.BackColor;
         }
         set
         {
            this.pnlInnerBox.BackColor = value;
         }
      }
      #endregion // public method

      #region Event Handling
      /// <summary>
      /// Handle the MouseEnter event of the inner color panel. Change the border color
      /// of the outer panel to improve the visual cue given to the user
      /// that this is a live control
      /// </summary>
      /// <param name="sender">Event Sender</param>
      /// <param name="e">Event Arguments</param>
      private void pnlInnerBox_MouseEnter( object sender, EventArgs e )
      {
         // Same highlight as ColorBox. The outer and inner panels share both hover handlers, so
         // passing from one onto the other leaves the border highlighted.
         Color borderColor = Color.FromArgb( 173, 173, 209 );
         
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
      private void pnlInnerBox_MouseLeave( object sender, EventArgs e )
      {
         // Adjust the border color of the outer panel back to the default
         this.pnlOuterBox.BackColor = Color.White;
      }
      #endregion // Event Handling
    }
}
