namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for unshelving alarms; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Unshelve
   {
      public Unshelve(IGridMgr gridMgr)
      {
      }
   }
}
