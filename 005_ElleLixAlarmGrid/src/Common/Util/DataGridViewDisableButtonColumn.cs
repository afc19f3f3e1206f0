/*
 * Supplies a button column whose read-only cells look disabled: the column installs a custom cell
 * template, and the cell's Paint override replaces the normal button with a disabled one.
 */
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// Button column whose cells can be shown disabled (read-only cells are drawn greyed and ignore clicks).
   /// </summary>
   public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
   {
      public DataGridViewDisableButtonColumn()
      {
         // New cells in the column are cloned from this template, so each one gets the
         // read-only-aware painting.
         CellTemplate = new DataGridViewDisableButtonCell();
      }

      private class DataGridViewDisableButtonCell : DataGridViewButtonCell
      {
         protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
         {
            if (!ReadOnly)
            {
               base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
               return;
            }
            // Draws the background, borders and other parts but leaves out the button face and its
            // text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
               paintParts & ~(DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ContentBackground));
            // A disabled button with no text is drawn over the whole cell, so the value is not
            // shown.
            ButtonRenderer.DrawButton(graphics, cellBounds, System.Windows.Forms.VisualStyles.PushButtonState.Disabled);
         }
      }
   }
}
