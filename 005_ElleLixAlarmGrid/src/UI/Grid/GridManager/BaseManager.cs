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
      /// Logs an error and shows it unless the grid hides errors.
      /// </summary>
      public void DisplayErrorMessage(string message)
      {
         if (GridControl != null && GridControl.HideErrors)
            MessageUtil.LogErrorMessage(message);
         else
            MessageUtil.DisplayErrorMessage(message);
      }
   }
}
