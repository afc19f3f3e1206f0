namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Advanced filters of the grid. No member is used; the grid files name the class only in a using directive.
   /// </summary>
   internal static class AdvancedFilterManager
   {
   }
}
