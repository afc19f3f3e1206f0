namespace ElleLix.AlarmGrid.UI.Grid.Constants
{
   /// <summary>
   /// Definitions of the grid UI. No member is used; the grid files name the class only in a using directive.
   /// </summary>
   internal static class Define
   {
   }
}
