/*
 * Turns the grid's operator commands into calls on the alarm manager's provider. Acknowledge and
 * shelve build one filter string from a set of records and pass it to SFAckA or SFShelveA, after
 * SetOperator has named who acts. Hide instead writes one suppression record per new rule. Each of
 * these ends by asking the grid to rebind. The record sets all come from AllRecords, which reads
 * rows 0 to RowCount-1 through GetAlarm: the selected rows are those carrying the provider's
 * selection flag, and the visible rows are cut out by the status manager's 1-based indices.
 * Connection, freezing, queries, sorting and dialogs are passed on to the grid and its managers;
 * GridMgr keeps no state besides the grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Logic.RuleManager;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.AlarmGrid.UI.Shared.Util;
using Infragistics.Win.UltraWinGrid;

namespace ElleLix.AlarmGrid.UI.Grid
{
   /// <summary>
   /// Carries out the grid's operations. Acknowledge, shelve, select and hide work on the live
   /// alarm list of the alarm manager (ClientMode 1 and 2) and apply to all alarms, the rows shown,
   /// the selected rows, or the groups, priorities, severities or tags of the selected rows.
   /// </summary>
   public class GridMgr : IGridMgr
   {
      private readonly AlarmClient m_Grid;

      public GridMgr(AlarmClient grid)
      {
         m_Grid = grid;
      }

      /// <summary>
      /// The grid the manager works on.
      /// </summary>
      internal AlarmClient Grid
      {
         get { return m_Grid; }
      }

      /// <summary>
      /// This is read from the grid on every use and may be null; Ack, Shelve and Hide return early
      /// when it is.
      /// </summary>
      private AlarmMgrDataProvider Provider
      {
         get { return m_Grid.AlarmProvider; }
      }

      public void AboutBox()
      {
         using (AboutForm form = new AboutForm())
            form.ShowDialog(m_Grid);
      }

      #region acknowledge

      public void AckAll(string comment)
      {
         // The empty string is passed through as the filter. Only a null filter makes Ack skip the
         // call.
         Ack(string.Empty, comment);
      }

      public void AckVisible(string comment)
      {
         // When no row is shown, RowsFilter gives null and nothing is sent to the provider.
         Ack(RowsFilter(VisibleRecords(), IdCondition), comment);
      }

      public void AckSelected(string comment)
      {
         Ack(RowsFilter(SelectedRecords(), IdCondition), comment);
      }

      public void AckSelectedGroup(string comment)
      {
         // There is one clause per distinct provider/group pair. For example, selected rows in
         // groups A, A and B on provider p give "((Provider = 'p' AND Group = 'A') OR (Provider =
         // 'p' AND Group = 'B'))".
         Ack(RowsFilter(SelectedRecords(), GroupCondition), comment);
      }

      public void AckSelectedPriority(string comment)
      {
         Ack(RowsFilter(SelectedRecords(), PriorityCondition), comment);
      }

      public void AckSelectedTag(string comment)
      {
         Ack(RowsFilter(SelectedRecords(), TagCondition), comment);
      }

      public void AckGroup(string provider, string group, string comment)
      {
         Ack("(Provider = " + Quote(provider) + " AND Group = " + Quote(group) + ")", comment);
      }

      private void Ack(string filter, string comment)
      {
         // A null filter stands for an empty record set.
         if (Provider == null || filter == null)
            return;
         // The operator must be set before SFAckA so that the acknowledgement is recorded under
         // them.
         SetOperator();
         Provider.SFAckA(filter, comment);
         m_Grid.RebindForAck();
      }

      #endregion

      #region shelve (a duration of 0 unshelves)

      public void ShelveAll(string comment, string duration, string reason)
      {
         Shelve(string.Empty, comment, duration, reason);
      }

      public void ShelveVisible(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(VisibleRecords(), IdCondition), comment, duration, reason);
      }

      public void ShelveSelected(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(SelectedRecords(), IdCondition), comment, duration, reason);
      }

      public void ShelveSelectedGroup(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(SelectedRecords(), GroupCondition), comment, duration, reason);
      }

      public void ShelveSelectedPriority(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(SelectedRecords(), PriorityCondition), comment, duration, reason);
      }

      /// <summary>
      /// The severity of an alarm is the colour band its priority falls in.
      /// </summary>
      public void ShelveSelectedSeverity(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(SelectedRecords(), SeverityCondition), comment, duration, reason);
      }

      public void ShelveSelectedTag(string comment, string duration, string reason)
      {
         Shelve(RowsFilter(SelectedRecords(), TagCondition), comment, duration, reason);
      }

      /// <summary>
      /// The comment (the shelve form's command text) goes with the change to the alarm manager.
      /// </summary>
      private void Shelve(string filter, string comment, string duration, string reason)
      {
         if (Provider == null || filter == null)
            return;
         SetOperator();
         // Duration text that doesn't parse goes to the provider as 0 hours.
         Provider.SFShelveA(filter, ParseHours(duration), reason, comment);
         m_Grid.RebindForShelve();
      }

      /// <summary>
      /// A shelve duration in hours as the shelve form writes it (current culture, "F"); anything else is 0.
      /// </summary>
      private static double ParseHours(string duration)
      {
         double hours;
         // For example, "2.5" in a culture that uses "." as the decimal point gives 2.5, while
         // null or "" fails to parse and gives 0.
         return double.TryParse(duration, NumberStyles.Float, CultureInfo.CurrentCulture, out hours) ? hours : 0;
      }

      #endregion

      #region hide

      public void HideAll()
      {
         // Every row of the live list becomes a rule of its own.
         Hide(AllRecords(), HideRuleType.Record);
      }

      public void HideVisible()
      {
         Hide(VisibleRecords(), HideRuleType.Record);
      }

      public void HideSelected()
      {
         Hide(SelectedRecords(), HideRuleType.Record);
      }

      public void HideSelectedGroup()
      {
         Hide(SelectedRecords(), HideRuleType.Group);
      }

      public void HideSelectedPriority()
      {
         Hide(SelectedRecords(), HideRuleType.Priority);
      }

      public void HideSelectedTag()
      {
         Hide(SelectedRecords(), HideRuleType.Tag);
      }

      public void UnHideAll()
      {
         // The order matches Hide: the rules change first, then the grid rebinds, then the change
         // event is raised.
         m_Grid.HideRuleManager.UnHideAll();
         m_Grid.RebindForHide();
         m_Grid.CallOnChangeEvent();
      }

      /// <summary>
      /// Gives the alarm manager the hide rule of each record that its rules don't cover yet: the
      /// record itself, or its tag (over the grid's priority range), its priority or its group
      /// (RuleManager's rules).
      /// </summary>
      private void Hide(List<AlarmRecord> records, HideRuleType type)
      {
         if (Provider == null)
            return;
         // The held list starts with the rules the provider already has, so a rule already in
         // place is not written again.
         RuleManager rules = new RuleManager();
         List<HideRule> held = new List<HideRule>();
         SupressAlarmRecord record = new SupressAlarmRecord();
         // GetSupressedAlarmRecord returns false once the index passes the last rule, which ends
         // the loop.
         for (int i = 0; Provider.GetSupressedAlarmRecord(ref record, i); i++)
            held.Add(ToHideRule(record));
         foreach (AlarmRecord a in records)
         {
            // A Record rule is built straight from the record, with its own priority as both
            // bounds. Priority rules also use the record's priority for both bounds (an alarm at
            // 500 gives 500..500). Tag and group rules use the grid's FromPriority..ToPriority
            // range.
            List<HideRule> list = type == HideRuleType.Record
               ? new List<HideRule> { new HideRule { Item = type.ToString(), Node = a.ar_Node, Provider = a.ar_Provider, Group = a.ar_Group, Name = a.ar_Name, Class = a.ar_Class, Type = a.ar_Type, FromPriority = a.ar_Priority, ToPriority = a.ar_Priority } }
               : type == HideRuleType.Priority
               ? rules.GetHideRuleListFromParameters(a.ar_Node, a.ar_Provider, a.ar_Group, a.ar_Priority, a.ar_Priority, a.ar_Name, type)
               : rules.GetHideRuleListFromParameters(a.ar_Node, a.ar_Provider, a.ar_Group, m_Grid.FromPriority, m_Grid.ToPriority, a.ar_Name, type);
            foreach (HideRule rule in list.Where(r => !rules.HideRuleInHideRuleList(r, held)))
            {
               // SupressTypes is indexed by the HideRuleType's integer value, so the array's order
               // must follow that enum. The provider is written as "\\node\provider", which
               // ToHideRule splits back apart.
               Provider.SFSupressAlarm(new SupressAlarmRecord
               {
                  SupressAlarmType = SupressTypes[(int)type],
                  AlarmProvider = @"\\" + rule.Node + @"\" + rule.Provider,
                  AlarmGroup = rule.Group,
                  AlarmName = rule.Name ?? string.Empty,
                  AlarmClass = rule.Class ?? string.Empty,
                  AlarmType = rule.Type ?? string.Empty,
                  FromPriority = rule.FromPriority,
                  ToPriority = rule.ToPriority
               });
               // Adding the new rule to held stops a second record from writing the same rule in
               // this call. For example, two selected rows of group G under HideSelectedGroup give
               // one rule.
               held.Add(rule);
            }
         }
         // The grid rebinds and the change event is raised once, after all the rules are written,
         // and not once per rule.
         m_Grid.RebindForHide();
         m_Grid.CallOnChangeEvent();
      }

      /// <summary>
      /// The alarm manager's kind of rule for each HideRuleType.
      /// </summary>
      private static readonly SupressType[] SupressTypes = { SupressType.SUPRESS_TYPE_ALARM, SupressType.SUPRESS_TYPE_TAG, SupressType.SUPRESS_TYPE_GROUP, SupressType.SUPRESS_TYPE_PRIORITY };

      private static HideRule ToHideRule(SupressAlarmRecord record)
      {
         // Null text fields become empty strings, the same values Hide writes for a missing name,
         // class or type.
         return new HideRule
         {
            Item = ((HideRuleType)Array.IndexOf(SupressTypes, record.SupressAlarmType)).ToString(),
            Node = HideAlarmManager.GetNodeFromScriptProvider(record.AlarmProvider),
            Provider = HideAlarmManager.GetProviderFromScriptProvider(record.AlarmProvider),
            Group = record.AlarmGroup ?? string.Empty,
            Name = record.AlarmName ?? string.Empty,
            Class = record.AlarmClass ?? string.Empty,
            Type = record.AlarmType ?? string.Empty,
            FromPriority = record.FromPriority,
            ToPriority = record.ToPriority
         };
      }

      #endregion

      #region connection, display and queries

      public void Connect()
      {
         m_Grid.StartQueryAlarms(m_Grid.RetainHidden);
      }

      public void Disconnect()
      {
         // The polling stops with the subscription (Connect starts both again); the live rows go.
         m_Grid.StopTimer();
         m_Grid.DeSubscribe();
         m_Grid.ClearCurrentData();
         // In distributed-alarm mode, the grid's data source is also emptied to 0 rows before the
         // status bar shows "not connected".
         if (m_Grid.IsDistributeAlarm())
            m_Grid.ultraDataSource1.Rows.SetCount(0);
         m_Grid.AlarmStatusManager.SetDisconnectInfo();
      }

      public void Requery()
      {
         m_Grid.StartRequery();
      }

      /// <summary>
      /// Back to the configured view: the configured columns, not frozen, nothing selected, the configured sort,
      /// queried again.
      /// </summary>
      public void Reset()
      {
         List<Column> configured = m_Grid.UIContext.GetParameter(ContextKey.OrigialColumnList.ToString()) as List<Column>;
         // When the context holds no original column list, the current columns stay as they are.
         if (configured != null)
         {
            m_Grid.ColumnsManager.AddColumnListToContext(m_Grid.ColumnsManager.CloneColumnList(configured));
            m_Grid.ColumnsManager.BindColumns();
         }
         // Requery runs last, after the columns, the freeze, the selection and the sort have all
         // been reset.
         FreezeDisplay(false);
         m_Grid.UnSelectAll();
         ResetSortCriteria();
         Requery();
      }

      public void FreezeDisplay(bool freeze)
      {
         // Unfreezing a frozen display goes through UnFreezeAlarms, which clears the flag, rebinds
         // and updates the status bar itself; the return skips a second update.
         if (!freeze && m_Grid.AlarmStatusManager.IsFrozen())
         {
            m_Grid.RuntimeBehaviorManager.UnFreezeAlarms();
            return;
         }
         m_Grid.UIContext.AddParameter(ContextKey.IsFreeze.ToString(), freeze);
         m_Grid.AlarmStatusManager.SetStatusBarData();
         // A frozen display resumes by itself after the auto-resume duration (the property starts its timer).
         if (freeze && m_Grid.AutoResumeDuration > 0)
            m_Grid.AutoResumeDuration = m_Grid.AutoResumeDuration;
      }

      /// <summary>
      /// The text of a column in a row (1 is the first row); empty when there is no such cell.
      /// </summary>
      public string GetItem(int rowNumber, string columnName)
      {
         UltraGrid grid = m_Grid.GetGridEAC();
         // Row numbers count from 1, so rowNumber 1 reads grid.Rows[0].
         if (rowNumber < 1 || rowNumber > grid.Rows.Count)
            return string.Empty;
         return CellText(grid.Rows[rowNumber - 1], columnName);
      }

      public string GetSelectedItem(string columnName)
      {
         // Only the first selected row is read.
         UltraGridRow row = m_Grid.GetGridEAC().Selected.Rows.FirstOrDefault();
         return row == null ? string.Empty : CellText(row, columnName);
      }

      private string CellText(UltraGridRow row, string columnName)
      {
         UltraGridBand band = m_Grid.GetGridEAC().DisplayLayout.Bands[0];
         // The column key is matched ignoring case, and its position in band 0 is used as the cell
         // index.
         for (int i = 0; i < band.Columns.Count; i++)
         {
            if (string.Equals(band.Columns[i].Key, columnName, StringComparison.OrdinalIgnoreCase))
               return row.Cells[i].Text;
         }
         return string.Empty;
      }

      public string GetLastError()
      {
         return m_Grid.UIContext.GetLastError();
      }

      /// <summary>
      /// Scrolls: "Top"/"Home" to the first row, "Bottom"/"End" to the last; repeat is how often.
      /// </summary>
      public void MoveWindow(string option, int repeat)
      {
         RowScrollRegion region = m_Grid.GetGridEAC().ActiveRowScrollRegion;
         if (region == null)
            return;
         // Any option other than "bottom" or "end" (ignoring case and surrounding spaces),
         // including null, scrolls to the first row. A repeat of 0 or less still scrolls once.
         string o = (option ?? string.Empty).Trim().ToLowerInvariant();
         RowScrollAction action = o == "bottom" || o == "end" ? RowScrollAction.LastRow : RowScrollAction.FirstRow;
         for (int i = 0; i < Math.Max(1, repeat); i++)
            region.Scroll(action);
      }

      public void RunQuery(string queryFilterName, bool applyAsFilter)
      {
         if (applyAsFilter)
            m_Grid.FavoritesFilterName = queryFilterName;
         else
            m_Grid.Favorite = queryFilterName;
      }

      public void RunQueryFromFile(string fileName, string queryFilterName, bool applyAsFilter)
      {
         // The file is appended before the name is run, so the name can refer to a query or filter
         // from the file.
         LoadQueryFilterFile(fileName, FilterImportType.Append.ToString());
         RunQuery(queryFilterName, applyAsFilter);
      }

      /// <summary>
      /// Adds the queries and filters of an exported file to the grid's; "Overwrite" replaces the
      /// ones of the same name.
      /// </summary>
      public void LoadQueryFilterFile(string fileName, string overrideOptions)
      {
         FilterList favorites = m_Grid.QueryFilters.FavoriteFilters;
         FilterList imported = favorites.Import(fileName);
         // An unreadable file leaves the favourites unchanged and sets the text that GetLastError
         // returns.
         if (imported == null)
         {
            m_Grid.UIContext.SetLastError("Cannot read " + fileName);
            return;
         }
         // With any option other than "Overwrite", an imported filter is added even when one of
         // the same name exists.
         bool overwrite = string.Equals(overrideOptions, FilterImportType.Overwrite.ToString(), StringComparison.OrdinalIgnoreCase);
         foreach (Filter filter in imported)
         {
            Filter existing = favorites.GetFilterByName(filter.FilterName);
            if (existing != null && overwrite)
               favorites[favorites.IndexOf(existing)] = filter;
            else
               favorites.AddFilter(filter);
         }
      }

      /// <summary>
      /// Sorts by the configured sort columns again; without any, the alarm list takes its own order.
      /// </summary>
      public void ResetSortCriteria()
      {
         // A null default sort column becomes an empty string.
         m_Grid.SortColumn_Internal = new Properties.SortColumn(m_Grid) { First = m_Grid.DefaultFirstSortColumn ?? string.Empty, Second = m_Grid.DefaultSecondSortColumn ?? string.Empty, Third = m_Grid.DefaultThirdSortColumn ?? string.Empty, Fourth = m_Grid.DefaultFourthSortColumn ?? string.Empty };
         m_Grid.SortOrder = new Properties.SortOrder(m_Grid) { First = m_Grid.DefaultFirstSortOrder, Second = m_Grid.DefaultSecondSortOrder, Third = m_Grid.DefaultThirdSortOrder, Fourth = m_Grid.DefaultFourthSortOrder };
         m_Grid.SortingManager.SortColumns();
         // In distributed-alarm mode with no first sort column, the provider's sort is cleared
         // using the current culture's LCID. The change is then notified with whether the display
         // is not frozen.
         if (string.IsNullOrEmpty(m_Grid.SortColumn_Internal.First) && m_Grid.IsDistributeAlarm() && Provider != null)
         {
            Provider.SFSetSortA(string.Empty, CultureInfo.CurrentCulture.LCID);
            m_Grid.NotifyChange(!m_Grid.AlarmStatusManager.IsFrozen());
         }
      }

      /// <summary>
      /// Sorts by the visible column at the index (0 is the first), ascending.
      /// </summary>
      public void SetSort(int columnIndex)
      {
         // The index counts only visible columns, in their Order. For example, with visible
         // columns of Order 2 and 5, index 1 picks the one of Order 5.
         List<Column> visible = m_Grid.ColumnsManager.GetColumnList().Where(c => c.IsVisible).OrderBy(c => c.Order).ToList();
         if (columnIndex < 0 || columnIndex >= visible.Count)
            return;
         SetSortCriteria(SortingManager.GenerateSortingRule(visible[columnIndex].ColumnName, false, m_Grid.IsDistributeAlarm()));
      }

      public bool SetSortCriteria(string sortString)
      {
         return m_Grid.SortingManager.SetSortRules(sortString);
      }

      #endregion

      #region dialogs

      public void ShowHidden()
      {
         // Each dialog is modal, owned by the grid, and disposed when it closes.
         using (HiddenAlarmsForm form = new HiddenAlarmsForm(m_Grid))
            form.ShowDialog(m_Grid);
      }

      public void ShowQueryFavorites()
      {
         using (QueryFiltersForm form = new QueryFiltersForm { GridControl = m_Grid })
            form.ShowDialog(m_Grid);
      }

      public void ShowSort()
      {
         using (RuntimeSortingForm form = new RuntimeSortingForm(m_Grid))
            form.ShowDialog(m_Grid);
      }

      /// <summary>
      /// Shows the Statistics dialog with the counts of the live alarm list.
      /// </summary>
      public void ShowStatistics()
      {
         using (StatisticsForm form = new StatisticsForm(m_Grid))
            form.ShowDialog(m_Grid);
      }

      #endregion

      #region rows of the live list

      /// <summary>
      /// The operator the next change is recorded under: the one who just signed the action's
      /// dialog, otherwise the operator logged in.
      /// </summary>
      private void SetOperator()
      {
         OperatorValues(out string name, out string fullName, out string domain);
         // When the action's dialog took a signature, the signer's name is used as both name and
         // full name. The flag is cleared so the next action falls back to the logged-in operator.
         if (m_Grid.IsSignatureComment)
         {
            name = fullName = m_Grid.SigLoginOperatorName ?? string.Empty;
            domain = m_Grid.SigLoginOpeatorDomain ?? string.Empty;
            m_Grid.IsSignatureComment = false;
         }
         // The local machine name is sent as the operator's node.
         Provider.SFSetOperator(name, fullName, domain, Environment.MachineName);
      }

      private void OperatorValues(out string name, out string fullName, out string domain)
      {
         // A missing or non-string context value becomes an empty string.
         name = m_Grid.UIContext.GetParameter(ContextKey.LoginOperator.ToString()) as string ?? string.Empty;
         fullName = m_Grid.UIContext.GetParameter(ContextKey.LoginOperatorName.ToString()) as string ?? string.Empty;
         domain = m_Grid.UIContext.GetParameter(ContextKey.LoginOperatorDomain.ToString()) as string ?? string.Empty;
      }

      private List<AlarmRecord> AllRecords()
      {
         List<AlarmRecord> list = new List<AlarmRecord>();
         // With no provider the list is empty. Rows whose record is null are skipped, so list
         // positions can lag behind row indices.
         for (int i = 0; Provider != null && i < m_Grid.RowCount; i++)
         {
            AlarmRecord record = Provider.GetAlarm(i);
            if (record != null)
               list.Add(record);
         }
         return list;
      }

      private List<AlarmRecord> SelectedRecords()
      {
         // Selection is read from the provider's flag, not from the grid's Selected rows.
         return AllRecords().Where(a => a.ar_AlmSelected != 0).ToList();
      }

      private List<AlarmRecord> VisibleRecords()
      {
         int first = m_Grid.AlarmStatusManager.GetIndexOfFirstVisibleRow();
         int last = m_Grid.AlarmStatusManager.GetIndexOfLastVisibleRow();
         List<AlarmRecord> all = AllRecords();
         // Visible rows 5..12 give Skip(4).Take(8). A first index of 0 means no row is shown and
         // gives an empty list.
         return first < 1 ? new List<AlarmRecord>() : all.Skip(first - 1).Take(last - first + 1).ToList();
      }

      /// <summary>
      /// The records' conditions joined by OR; null (nothing to do) when there are no records.
      /// </summary>
      private static string RowsFilter(List<AlarmRecord> records, Func<AlarmRecord, string> condition)
      {
         // Distinct drops repeated clauses, and no records give null, which the callers treat as
         // nothing to do.
         List<string> parts = records.Select(condition).Distinct().ToList();
         return parts.Count == 0 ? null : "(" + string.Join(" OR ", parts) + ")";
      }

      private static string IdCondition(AlarmRecord a)
      {
         // The invariant culture keeps ids and priorities free of culture-specific digit grouping.
         return "AlarmID = " + Quote(a.ar_AlarmID.ToString(CultureInfo.InvariantCulture));
      }

      private static string GroupCondition(AlarmRecord a)
      {
         return "(Provider = " + Quote(a.ar_Provider) + " AND Group = " + Quote(a.ar_Group) + ")";
      }

      private static string PriorityCondition(AlarmRecord a)
      {
         return "Priority = " + Quote(a.ar_Priority.ToString(CultureInfo.InvariantCulture));
      }

      private static string TagCondition(AlarmRecord a)
      {
         return "(Provider = " + Quote(a.ar_Provider) + " AND Group = " + Quote(a.ar_Group) + " AND Name = " + Quote(a.ar_Name) + ")";
      }

      private string SeverityCondition(AlarmRecord a)
      {
         Properties.Acknowledge bands = m_Grid.AlarmColor.Ack;
         // Band 0 is skipped, and the first band holding the priority wins. For example, band 1 of
         // 1..250 and priority 100 give "(Priority >= '1' AND Priority <= '250')". With no
         // matching band, the exact priority is used.
         for (int i = 1; i < bands.FromPri.Length; i++)
         {
            if (a.ar_Priority >= bands.FromPri[i] && a.ar_Priority <= bands.ToPri[i])
               return "(Priority >= " + Quote(bands.FromPri[i].ToString(CultureInfo.InvariantCulture)) + " AND Priority <= " + Quote(bands.ToPri[i].ToString(CultureInfo.InvariantCulture)) + ")";
         }
         return PriorityCondition(a);
      }

      private static string Quote(string value)
      {
         // Inner quotes are doubled: O'Neil becomes 'O''Neil', and null becomes ''.
         return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
      }

      #endregion
   }
}
