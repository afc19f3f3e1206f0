namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Position of a sort column.
   /// </summary>
   public enum SortColumnIndex
   {
      First,
      Second,
      Third,
      Fourth
   }
}
