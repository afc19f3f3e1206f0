using ElleLix.AlarmGrid.UI.Shared.Util;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Checks of grid property values.
   /// </summary>
   public class ValidationAction
   {
      /// <summary>
      /// Priorities go from 1 to 999; other values are logged and refused.
      /// </summary>
      public static bool ValidatePriority(int priority)
      {
         if (priority >= 1 && priority <= 999)
            return true;
         MessageUtil.LogWarningMessage("Invalid priority " + priority + "; the range is 1 to 999.");
         return false;
      }
   }
}
