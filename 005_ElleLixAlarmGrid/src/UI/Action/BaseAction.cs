using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.UI.Action
{
   /// <summary>
   /// An action on a grid.
   /// </summary>
   public class BaseAction
   {
      public AlarmClient GridControl { get; set; }
   }
}
