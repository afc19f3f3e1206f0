namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The up to four sort columns of the grid, by column name.
   /// </summary>
   public class SortColumn
   {
      public SortColumn(AlarmClient grid)
      {
         ControlGrid = grid;
      }

      public AlarmClient ControlGrid { get; set; }
      public string First { get; set; } = string.Empty;
      public string Second { get; set; } = string.Empty;
      public string Third { get; set; } = string.Empty;
      public string Fourth { get; set; } = string.Empty;

      public SortColumn Clone()
      {
         return (SortColumn)MemberwiseClone();
      }
   }
}
