/*
 * Selects rows of the alarm manager's live list by row index. Each selection goes to the
 * provider's SFSelectAlarm with one of three modes. The group, priority and tag selections scan
 * rows 0 to RowCount-1 through GetAlarm and select each record that matches. The static helpers
 * split provider strings of the form "\\node\provider", and HideRuleManager and GridMgr use them
 * as well.
 */
using System;
using AlarmMgrDataProviderCOM;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Selects live alarm rows in the alarm manager's list (the rows an acknowledge, shelve or hide
   /// of "selected" alarms applies to).
   /// </summary>
   public class HideAlarmManager
   {
      /// <summary>
      /// Mode values passed to SFSelectAlarm as its second argument.
      /// </summary>
      private const int DESELECT = 0;
      private const int SELECT = 1;
      private const int TOGGLE = 2;
      private readonly AlarmClient m_Grid;

      public HideAlarmManager(AlarmClient grid)
      {
         m_Grid = grid;
      }

      /// <summary>
      /// The node of a script provider "\\node\provider"; empty when it names none.
      /// </summary>
      public static string GetNodeFromScriptProvider(string provider)
      {
         // Leading backslashes are stripped first. For example, "\\n1\p" becomes "n1\p", the slash
         // is at index 2, and the result is "n1". "\\p" has no further slash and gives an empty
         // string.
         string s = (provider ?? string.Empty).TrimStart('\\');
         int slash = s.IndexOf('\\');
         return slash < 0 ? string.Empty : s.Substring(0, slash);
      }

      /// <summary>
      /// The provider of a script provider "\\node\provider" (or "\\provider").
      /// </summary>
      public static string GetProviderFromScriptProvider(string provider)
      {
         // "\\n1\p" gives "p", "\\p" gives "p", and null gives an empty string.
         string s = (provider ?? string.Empty).TrimStart('\\');
         int slash = s.IndexOf('\\');
         return slash < 0 ? s : s.Substring(slash + 1);
      }

      /// <summary>
      /// Applies a selection type (see HideAlarmCare.AlarmSelectionType) to the rows from..to.
      /// </summary>
      public void SelectAlarmEntry(object selectionType, int from, int to)
      {
         AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         if (provider == null)
            return;
         // The Toggle bit wins over Reset, and the Range bit plays no part in the mode. For
         // example, Range | Reset = 0x21: the Toggle bit is clear and the Reset bit is set, so the
         // mode is SELECT. Clear (0) gives DESELECT.
         int type = Convert.ToInt32(selectionType);
         int mode = (type & (int)HideAlarmCare.AlarmSelectionType.Toggle) != 0 ? TOGGLE : (type & (int)HideAlarmCare.AlarmSelectionType.Reset) != 0 ? SELECT : DESELECT;
         // A negative from is raised to 0, and a to below from makes no call. For example,
         // ToggleAll(0) passes to = -1 and changes nothing.
         for (int i = Math.Max(0, from); i <= to; i++)
            provider.SFSelectAlarm(i, mode);
      }

      public bool SelectItem(int index)
      {
         SelectAlarmEntry(HideAlarmCare.AlarmSelectionType.Reset, index, index);
         // The result reports only whether a provider exists; the index is not checked against the
         // rows.
         return m_Grid.AlarmProvider != null;
      }

      public void ToggleAll(int count)
      {
         SelectAlarmEntry(HideAlarmCare.AlarmSelectionType.Toggle, 0, count - 1);
      }

      public void ToggleItem(int index)
      {
         SelectAlarmEntry(HideAlarmCare.AlarmSelectionType.Toggle, index, index);
      }

      public bool SelectionBasedOnGroup(string provider, string group)
      {
         return SelectWhere(a => Matches(a, provider, group));
      }

      public bool SelectionBasedOnPriority(string provider, string group, int fromPriority, int toPriority)
      {
         // Both priority bounds are inclusive.
         return SelectWhere(a => Matches(a, provider, group) && a.ar_Priority >= fromPriority && a.ar_Priority <= toPriority);
      }

      public bool SelectionBasedOnTag(string provider, string group, string tag, int fromPriority, int toPriority)
      {
         // The tag is compared with the record's ar_Name, ignoring case.
         return SelectWhere(a => Matches(a, provider, group) && string.Equals(a.ar_Name, tag, StringComparison.OrdinalIgnoreCase)
            && a.ar_Priority >= fromPriority && a.ar_Priority <= toPriority);
      }

      /// <summary>
      /// Deselects every row; gives how many were selected.
      /// </summary>
      public int OnSelectionClear()
      {
         AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         if (provider == null)
            return 0;
         int count = 0;
         // The selected rows are counted before the provider call, so the result is the number
         // selected before clearing.
         for (int i = 0; i < m_Grid.RowCount; i++)
         {
            AlarmRecord record = provider.GetAlarm(i);
            if (record != null && record.ar_AlmSelected != 0)
               count++;
         }
         provider.SFSelectAlarm(-1, DESELECT);
         return count;
      }

      /// <summary>
      /// An empty provider or group matches any record. The provider argument may be in script
      /// form, and only its provider part is compared, so the node is ignored.
      /// </summary>
      private static bool Matches(AlarmRecord a, string provider, string group)
      {
         return (string.IsNullOrEmpty(provider) || string.Equals(a.ar_Provider, GetProviderFromScriptProvider(provider), StringComparison.OrdinalIgnoreCase))
            && (string.IsNullOrEmpty(group) || string.Equals(a.ar_Group, group, StringComparison.OrdinalIgnoreCase));
      }

      /// <summary>
      /// Matching rows are only added to the selection; rows that don't match keep their state.
      /// Returns true when at least one row matched.
      /// </summary>
      private bool SelectWhere(Func<AlarmRecord, bool> match)
      {
         AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         if (provider == null)
            return false;
         bool any = false;
         for (int i = 0; i < m_Grid.RowCount; i++)
         {
            AlarmRecord record = provider.GetAlarm(i);
            if (record != null && match(record))
            {
               provider.SFSelectAlarm(i, SELECT);
               any = true;
            }
         }
         return any;
      }
   }
}
