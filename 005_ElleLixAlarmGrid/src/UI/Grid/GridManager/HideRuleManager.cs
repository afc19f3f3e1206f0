using System.Collections.Generic;
using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// The hide rules of the grid, kept by the alarm manager: the row filter that leaves hidden
   /// alarms out of a table of alarms, and unhiding.
   /// </summary>
   public class HideRuleManager
   {
      private readonly AlarmClient m_Grid;

      public HideRuleManager(AlarmClient grid)
      {
         m_Grid = grid;
      }

      /// <summary>
      /// A row filter that keeps the alarms no hide rule matches; empty when there are no rules.
      /// </summary>
      public string GetRowFilter()
      {
         AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         if (provider == null)
            return string.Empty;
         List<string> rules = new List<string>();
         SupressAlarmRecord rule = new SupressAlarmRecord();
         for (int i = 0; provider.GetSupressedAlarmRecord(ref rule, i); i++)
         {
            List<string> parts = new List<string>();
            Add(parts, "Provider", HideAlarmManager.GetProviderFromScriptProvider(rule.AlarmProvider));
            Add(parts, "Group", rule.AlarmGroup);
            if (rule.SupressAlarmType == SupressType.SUPRESS_TYPE_TAG || rule.SupressAlarmType == SupressType.SUPRESS_TYPE_ALARM)
               Add(parts, "Name", rule.AlarmName);
            if (rule.SupressAlarmType == SupressType.SUPRESS_TYPE_ALARM)
               Add(parts, "Type", rule.AlarmType);
            if (rule.SupressAlarmType != SupressType.SUPRESS_TYPE_GROUP)
               parts.Add("Priority >= " + rule.FromPriority + " AND Priority <= " + rule.ToPriority);
            if (parts.Count > 0)
               rules.Add("NOT (" + string.Join(" AND ", parts) + ")");
         }
         return string.Join(" AND ", rules);
      }

      /// <summary>
      /// Removes every hide rule.
      /// </summary>
      public void UnHideAll()
      {
         AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         if (provider != null)
            provider.UnSupressAll();
      }

      private static void Add(List<string> parts, string column, string value)
      {
         if (!string.IsNullOrEmpty(value))
            parts.Add("[" + column + "] = '" + value.Replace("'", "''") + "'");
      }
   }
}
