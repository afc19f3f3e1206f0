namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Helpers of the grid managers. No member is used; the grid files name the class only in a using directive.
   /// </summary>
   internal static class Utility
   {
   }
}
