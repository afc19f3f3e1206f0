namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The message the grid shows when it has no records.
   /// </summary>
   public class NoRecordsMessage
   {
      public bool Enabled { get; set; }
      public string Message { get; set; } = string.Empty;
   }
}
