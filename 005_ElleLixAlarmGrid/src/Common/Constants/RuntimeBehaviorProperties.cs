namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Run-time behaviour settings whose change updates the grid.
   /// </summary>
   public enum RuntimeBehaviorProperties
   {
      ShowGrid,
      ShowHeading,
      ShowGroupByHeader,
      AllowColumnResize,
      RowSelection,
      All
   }
}
