namespace ElleLix.AlarmGrid.Logic.RuleManager
{
   /// <summary>
   /// Matching of alarms against hide rules.
   /// </summary>
   public interface IRuleManager
   {
   }
}
