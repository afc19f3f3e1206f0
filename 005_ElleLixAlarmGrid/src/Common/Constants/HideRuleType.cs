namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// What a hide rule matches on.
   /// </summary>
   public enum HideRuleType
   {
      Record,
      Tag,
      Group,
      Priority
   }
}
