namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for hiding alarms; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Hide
   {
      public Hide(IGridMgr gridMgr)
      {
      }
   }
}
