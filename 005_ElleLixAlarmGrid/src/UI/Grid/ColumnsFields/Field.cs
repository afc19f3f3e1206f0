namespace ElleLix.AlarmGrid.UI.Grid.ColumnsFields
{
   /// <summary>
   /// A field of the grid columns. No member is used; the grid files name the class only in a using directive.
   /// </summary>
   internal static class Field
   {
   }
}
