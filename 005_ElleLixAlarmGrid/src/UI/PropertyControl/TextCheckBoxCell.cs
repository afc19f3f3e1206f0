// Added for Mono: Mono's DataGridViewCheckBoxCell shows and toggles bool values only, so a cell holding its TrueValue
// or FalseValue (the "true"/"false" texts of ColumnsDetailControl) looked neither ticked nor unticked, a click always
// ticked it, and the value stored was a bool. This cell shows and toggles the state such a value stands for and stores
// the TrueValue or FalseValue, as .NET's check-box cell does.
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    public class TextCheckBoxCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            bool shown = Show(value);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (shown)
                EditingCellValueChanged = false;
        }

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            Show(Value);
            base.OnContentClick(e);
        }

        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        {
            Show(Value);
            base.OnKeyUp(e, rowIndex);
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            return base.SetValue(rowIndex, value is bool ? ((bool)value ? TrueValue : FalseValue) : value);
        }

        // Mono's cell shows and toggles its edited value while that is marked changed: a text value is handed over
        // as that (unless the cell is being changed already). True when it was handed over.
        private bool Show(object value)
        {
            if (EditingCellValueChanged || !(value is string))
                return false;
            EditingCellFormattedValue = Equals(value, TrueValue);
            EditingCellValueChanged = true;
            return true;
        }
    }
}
