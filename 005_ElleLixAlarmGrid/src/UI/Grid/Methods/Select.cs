namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for selecting alarms; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Select
   {
      public Select(IGridMgr gridMgr)
      {
      }
   }
}
