using System;
using System.Linq;
using ElleLix.AlarmGrid.Common.Constants;
using Infragistics.Win.UltraWinGrid;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Fills the grid's status bar (mode, counts, shown rows, query, connection, time zone) and
   /// tells whether the display is frozen.
   /// </summary>
   public class AlarmStatusManager
   {
      private readonly AlarmClient m_Grid;

      public AlarmStatusManager(AlarmClient grid)
      {
         m_Grid = grid;
      }

      private AlarmStatusBar StatusBar
      {
         get { return m_Grid.Controls.OfType<AlarmStatusBar>().FirstOrDefault(); }
      }

      public bool IsFrozen()
      {
         object freeze = m_Grid.UIContext == null ? null : m_Grid.UIContext.GetParameter(ContextKey.IsFreeze.ToString());
         return freeze is bool && (bool)freeze;
      }

      /// <summary>
      /// 1-based index of the first row shown; 0 when no row is shown.
      /// </summary>
      public int GetIndexOfFirstVisibleRow()
      {
         VisibleRow row = VisibleRows().FirstOrDefault();
         return row == null ? 0 : row.Row.Index + 1;
      }

      /// <summary>
      /// 1-based index of the last row shown; 0 when no row is shown.
      /// </summary>
      public int GetIndexOfLastVisibleRow()
      {
         VisibleRow row = VisibleRows().LastOrDefault(r => r.Row != null && r.Row.IsDataRow);
         return row == null ? 0 : row.Row.Index + 1;
      }

      private VisibleRow[] VisibleRows()
      {
         UltraGrid grid = m_Grid.GetGridEAC();
         if (grid == null || grid.ActiveRowScrollRegion == null)
            return new VisibleRow[0];
         return grid.ActiveRowScrollRegion.VisibleRows.Where(r => r.Row != null).ToArray();
      }

      /// <summary>
      /// Fills every field of the status bar from the grid and shows it.
      /// </summary>
      public void SetStatusBarData()
      {
         AlarmStatusBar bar = StatusBar;
         if (bar == null)
            return;
         bar.SetDesignTimeMode(m_Grid.DesignTimeMode);
         bar.SetStatusBarType((AlarmControlType)m_Grid.ClientMode);
         bar.Frozen = IsFrozen();
         bar.QueryName = m_Grid.FavoritesName;
         bar.FilterName = m_Grid.FavoritesFilterName;
         // A historical query is shown a page at a time: positions count from the query's first row.
         int page = m_Grid.IsDistributeAlarm() || m_Grid.m_currentposition < 0 ? 0 : m_Grid.m_currentposition;
         int from = GetIndexOfFirstVisibleRow(), to = GetIndexOfLastVisibleRow();
         bar.DisplayItemAll = Math.Max(m_Grid.RowCount, m_Grid.IsDistributeAlarm() ? 0 : m_Grid.PagedRowCount);
         bar.DisplayItemFrom = from == 0 ? 0 : page + from;
         bar.DisplayItemTo = to == 0 ? 0 : page + to;
         AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = m_Grid.AlarmProvider;
         int unackRtn, unack, ack, events, shelved, newest, percent, total, queried, hidden, rules, added, changed;
         if (m_Grid.IsDistributeAlarm() && provider != null && provider.SFGetStatistics(out unackRtn, out unack, out ack, out events, out shelved, out newest))
            bar.UnackedAlarms = unack + unackRtn;
         if (m_Grid.IsDistributeAlarm() && provider != null && provider.GetStatistics(out percent, out total, out queried, out hidden, out rules, out added, out changed))
            bar.SuppressedAlarms = hidden;
         bar.DBName = m_Grid.Database.Name;
         bar.ServerName = m_Grid.Database.ServerName;
         bar.ServerConnectionStatus = m_Grid.UIContext.GetParameter(ContextKey.ConnectStatus.ToString()) as string;
         bar.TimeZone = m_Grid.m_aaSelectedTimeZone;
         bar.BindData();
      }

      public void SetDisconnectInfo()
      {
         SetConnectStatus(ConnectStatus.NotConnected);
      }

      public void SetInprogressInfo()
      {
         SetConnectStatus(ConnectStatus.InProgress);
      }

      /// <summary>
      /// Shows how far the current query has got (percent, from the UI context).
      /// </summary>
      public void SetPercentData()
      {
         AlarmStatusBar bar = StatusBar;
         object percent = m_Grid.UIContext.GetParameter(ContextKey.Statistics.ToString());
         if (bar == null || !(percent is int))
            return;
         bar.QueryProgress = (int)percent;
         bar.BindData();
      }

      private void SetConnectStatus(ConnectStatus status)
      {
         m_Grid.UIContext.AddParameter(ContextKey.ConnectStatus.ToString(), status.ToString());
         SetStatusBarData();
      }
   }
}
