using System;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Default comment offered when the operator acknowledges alarms.
   /// </summary>
   public class AckComment : IDisposable
   {
      public string DefaultValue { get; set; } = string.Empty;
      public bool UseDefault { get; set; }

      public AckComment Clone()
      {
         return (AckComment)MemberwiseClone();
      }

      public void Dispose()
      {
      }
   }
}
