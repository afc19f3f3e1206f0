namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// Sort settings of the grid; the sort columns and orders themselves are kept by the grid
   /// properties SortColumn and SortOrder.
   /// </summary>
   public class Sort
   {
   }
}
