using ElleLix.AlarmGrid.UI.Shared.Util;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// A manager of one concern of the grid.
   /// </summary>
   public class BaseManager
   {
      public AlarmClient GridControl { get; set; }

      /// <summary>
      /// Shows an error unless the grid hides errors; it is always logged.
      /// </summary>
      public void DisplayErrorMessage(string message)
      {
         MessageUtil.LogErrorMessage(message);
         if (GridControl == null || !GridControl.HideErrors)
            MessageUtil.DisplayErrorMessage(message);
      }
   }
}
