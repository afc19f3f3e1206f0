namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for showing the grid's dialogs; the operations themselves are carried out by the grid manager.
   /// </summary>
   public class Show
   {
      public Show(IGridMgr gridMgr)
      {
      }
   }
}
