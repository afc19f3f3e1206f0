namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for shelving alarms; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Shelve
   {
      public Shelve(IGridMgr gridMgr)
      {
      }
   }
}
