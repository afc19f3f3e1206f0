using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.Action
{
   /// <summary>
   /// Raised when a colour group of the grid changes.
   /// </summary>
   public delegate void ColorEventHandler(ColorProperties colorProp);
}
