using System.Collections.Generic;

namespace ElleLix.AlarmGrid.Entity.Alarm
{
   /// <summary>
   /// Header of one page of historian events: the record count, the property name to index map
   /// and the token of the next page.
   /// </summary>
   public class SlimEventHeader
   {
      public int Count { get; set; }
      public Dictionary<string, int> propertyNames { get; set; }
      public string skipToken { get; set; }
   }
}
