namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// Text shown when the grid has no records.
   /// </summary>
   public class CustomMessageProperty
   {
      public string CustomMessage { get; set; }
   }
}
