/*
 * Holds the direction of four sort levels, true meaning descending, optionally tied to the grid
 * that uses them.
 */
namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Direction of the four sort columns: true is descending.
   /// </summary>
   public class SortOrder
   {
      public SortOrder()
      {
      }

      public SortOrder(AlarmClient grid)
      {
         ControlGrid = grid;
      }

      public AlarmClient ControlGrid { get; set; }
      public bool First { get; set; }
      public bool Second { get; set; }
      public bool Third { get; set; }
      public bool Fourth { get; set; }

      public SortOrder Clone()
      {
         // A shallow copy: the four flags become independent, but the copy shares the same
         // ControlGrid instance.
         return (SortOrder)MemberwiseClone();
      }
   }
}
