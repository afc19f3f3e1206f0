namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// A rule that hides alarms: by record, tag, group or priority range (Item names which), limited
   /// to a node, provider, group, class and type.
   /// </summary>
   public class HideRule
   {
      public string Name { get; set; }
      public string Item { get; set; }
      public string Node { get; set; }
      public string Provider { get; set; }
      public string Group { get; set; }
      public string Class { get; set; }
      public string Type { get; set; }
      public int FromPriority { get; set; }
      public int ToPriority { get; set; }
   }
}
