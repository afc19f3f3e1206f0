namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for toggling the selection of alarms; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Toggle
   {
      public Toggle(IGridMgr gridMgr)
      {
      }
   }
}
