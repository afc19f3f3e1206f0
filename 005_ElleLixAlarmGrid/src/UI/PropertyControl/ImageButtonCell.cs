/*
 * Draws an image button inside DataGridView cells. ImageButtonCell serves only as a container for
 * three nested types. The abstract cell tracks an enabled flag and a push-button state, and picks
 * a white or black image from that state. The column installs the concrete detail cell as its
 * template. The detail cell's Paint fills the background, draws the border, shrinks the cell
 * rectangle by fixed offsets and hands the state and image to ButtonRenderer.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Threading;
using System.Drawing;
using System.Windows.Interop;


using ElleLix.AlarmGrid.Common.Log;
 
using ElleLix.AlarmGrid.Properties;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    /// <summary>
    /// The outer class has no state, and its constructor does nothing.
    /// </summary>
    class ImageButtonCell
    {
        public ImageButtonCell()
        {

        }

        /// <summary>
        /// Holds the state shared by image button cells. Subclasses read ButtonState and
        /// ButtonImage when painting.
        /// </summary>
        public abstract class DataGridViewImageButtonCell : System.Windows.Forms.DataGridViewButtonCell
        {
            /// <summary>
            /// The enabled flag and buttonState are stored separately. Setting ButtonState directly
            /// leaves the flag unchanged, so the two can disagree.
            /// </summary>
            private bool benabled;
            protected PushButtonState buttonState;
            protected Image buttonImagewhite;
            protected Image buttonImageblack;

            protected DataGridViewImageButtonCell()
            {
                this.benabled = false;
                // Cells start Disabled, which ButtonImage maps through its default case to the
                // black image.
                buttonState = PushButtonState.Disabled;
                buttonImageblack = Resources.ic_more_horiz_black_18pt;
                buttonImagewhite = Resources.ic_more_horiz_white_18pt;

            }
            public bool Enabled
            {
                set
                {
                    this.benabled = value;
                    // Enabling selects Hot and disabling selects Normal, so after any Enabled
                    // assignment the state is never Disabled.
                    buttonState = value ? PushButtonState.Hot : PushButtonState.Normal;
                }
                get
                {
                    return this.benabled;
                }
            }
            public PushButtonState ButtonState
            {
                set
                {
                    this.buttonState = value;
                }
                get
                {
                    return this.buttonState;
                }
            }
            public System.Drawing.Image ButtonImage
            {
                get
                {
                    // Only Hot yields the white image. Every other state, including Disabled,
                    // yields the black one.
                    switch (buttonState)
                    {
                        case PushButtonState.Hot:
                            return buttonImagewhite;
                        case PushButtonState.Normal:
                            return buttonImageblack;
                        case PushButtonState.Pressed:
                            return buttonImageblack;
                        case PushButtonState.Default:
                            return buttonImageblack;
                        default:
                            return buttonImageblack;
                    }
                }
            }            
        }

        public class DataGridViewImageButtonDetailColumn : System.Windows.Forms.DataGridViewButtonColumn
        {
            public DataGridViewImageButtonDetailColumn()
            {
                this.CellTemplate = new ImageButtonCell.DataGridViewImageButtonDetailCell();
                // The column is fixed at 50 pixels and cannot be resized, so the cell width that
                // the painting offsets subtract from stays constant.
                this.Width = 50;
                this.Resizable = DataGridViewTriState.False;
            }
        }

        public class DataGridViewImageButtonDetailCell : ImageButtonCell.DataGridViewImageButtonCell
        {
            /// <summary>
            /// Pixel offsets used by Paint. Offset1 and Offset2 shrink the height and width, and
            /// Offset3 shifts the origin up and left.
            /// </summary>
            private int Offset1 = 19;
            private int Offset2 = 41;
            private int Offset3 = 1;
            private int imagexpos = 12;
            private int imageypos = 2;
            private int imagesize = 18;

            public DataGridViewImageButtonDetailCell()
            {
            }            
            
            protected override void Paint(System.Drawing.Graphics graphics, 
                System.Drawing.Rectangle clipBounds, 
                System.Drawing.Rectangle cellBounds, int rowIndex, 
                DataGridViewElementStates elementState, 
                object value, object formattedValue, string errorText, 
                DataGridViewCellStyle cellStyle, 
                DataGridViewAdvancedBorderStyle advancedBorderStyle, 
                DataGridViewPaintParts paintParts)
            {

                // The background is filled only when the caller asks for that paint part. The
                // brush is disposed right after use.
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    SolidBrush cellBackground = new SolidBrush(cellStyle.BackColor);
                    graphics.FillRectangle(cellBackground, cellBounds);
                    cellBackground.Dispose();
                }
                // The border is painted only when every paint part is requested, so partial
                // repaints skip it.
                if ((paintParts & DataGridViewPaintParts.All) == DataGridViewPaintParts.All)
                {
                    this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }
                
                Rectangle buttonArea = cellBounds;
                 // BorderWidths returns the left and top border widths in X and Y, and the right
                 // and bottom widths in Width and Height.
                 Rectangle buttonAdjustment = this.BorderWidths(advancedBorderStyle);
                 buttonArea.X += buttonAdjustment.X-Offset3;
                 buttonArea.Y += buttonAdjustment.Y-Offset3;
                 // Example: in a 50-wide cell with a 1-pixel right border, the width becomes 50 -
                 // (1 + 41) = 8.
                 buttonArea.Height -= buttonAdjustment.Height + Offset1;
                 buttonArea.Width -= buttonAdjustment.Width + Offset2;
                 
                 // The image rectangle is 18 by 18, set 12 pixels right and 2 pixels down from the
                 // button area's corner.
                 Rectangle r2 = new Rectangle(buttonArea.X + imagexpos,
                                              buttonArea.Y + imageypos,
                                              imagesize, imagesize);
                // False suppresses the focus rectangle. The button's look follows ButtonState, and
                // the image follows the same state through ButtonImage.
                ButtonRenderer.DrawButton(graphics, buttonArea, this.ButtonImage,
                    r2, false, this.ButtonState);
                
            }
        }
    }
}
