namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Whether acknowledging alarms in a priority range needs a signature.
   /// </summary>
   public class AckSignature
   {
      public AckSignature(bool required)
      {
         Required = required;
      }

      public bool Required { get; set; }
      public int MinPriority { get; set; } = 1;
      public int MaxPriority { get; set; } = 999;
   }
}
