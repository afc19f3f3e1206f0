namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Colour groups whose change repaints the grid.
   /// </summary>
   public enum ColorProperties
   {
      None,
      AlarmColor,
      EventColor,
      HeadingColor,
      GridColor,
      WindowColor,
      All
   }
}
