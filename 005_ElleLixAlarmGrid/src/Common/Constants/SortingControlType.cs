namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Where the sorting control is shown.
   /// </summary>
   public enum SortingControlType
   {
      DesignTime,
      RunTime
   }
}
