namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Look of the grid.
   /// </summary>
   public enum ActiveView
   {
      Classic,
      Modern
   }
}
