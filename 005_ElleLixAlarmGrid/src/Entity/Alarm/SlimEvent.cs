using System.Collections.Generic;

namespace ElleLix.AlarmGrid.Entity.Alarm
{
   /// <summary>
   /// One page of historian events in the compact form: a header and, per event, the values by
   /// property index.
   /// </summary>
   public class SlimEvent
   {
      public SlimEventHeader header { get; set; }
      public List<Dictionary<int, object>> propertyValues { get; set; }
   }
}
