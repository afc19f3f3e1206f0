namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for the queries and filters; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Favorite
   {
      public Favorite(IGridMgr gridMgr)
      {
      }
   }
}
