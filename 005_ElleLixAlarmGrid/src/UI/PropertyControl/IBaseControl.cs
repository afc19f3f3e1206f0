using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
   /// <summary>
   /// A configuration page of the grid.
   /// </summary>
   internal interface IBaseControl
   {
      AlarmClient GridControl { get; set; }
      bool HasErrors { get; }
      void Commit();
      void Cancel();
      void Clear();
   }
}
