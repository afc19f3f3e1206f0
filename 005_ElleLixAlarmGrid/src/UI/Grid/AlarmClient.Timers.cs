/*
 * Polls an alarm provider on timers and keeps the alarm grid, its counters and its time display in
 * step with it. timer1 sends one request per tick based on requestType: subscribe, unsubscribe,
 * fetch active alarms, or fetch alarm changes. The isAlarmHandled flag and dtLastAlarmAccess make
 * sure only one fetch is outstanding, with a one-minute timeout. timer2 calls UpdateAlarms, which
 * reads provider statistics and calls NotifyChange when counts move; NotifyChange rebuilds the
 * snapshot rows and starts timer3. timer3 follows changes to the machine's time zone. The
 * remaining helpers convert or reformat time columns and build row filters from hide rules and the
 * selected query.
 */
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Constant;
using ElleLix.AlarmGrid.UI.BaseClass;
using ElleLix.AlarmGrid.UI.EventAlarmClient.InfanceAlarmService;
using ElleLix.AlarmGrid.UI.EventAlarmClient.ServiceGateway;
using ElleLix.AlarmGrid.UI.Grid.Alarms;
using ElleLix.AlarmGrid.UI.Grid.AlarmGridEditor;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.QueryForm;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using IUndoRedo = ElleLix.Visualization.GraphicLibraryPublic.IUndoRedo;
using ArchestrA.Security;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.Grid
{
	public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
	{
		private void timer1_Tick(object sender, EventArgs e)
		{
			// The timer is stopped first so a tick can't overlap the one still running. Only the
			// branches that want another poll turn it back on.
			this.timer1.Enabled = false;
			// Once closing has begun the timer stays off and the provider is not called.
			if (this.isClosing)
			{
				return;
			}
			lock (this)
			{
				// A fetch still unhandled after more than a minute is logged as a timeout. For
				// example, one issued 65 seconds ago passes the 60-second test. The flag is then
				// forced to true so a fresh request can go out below.
				if (!this.isAlarmHandled && DateUtil.GetLocalCurrentTime() - this.dtLastAlarmAccess > TimeSpan.FromMinutes(1.0))
				{
					MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Alarm_Provider_Timeout", new object[0]));
					this.isAlarmHandled = true;
				}
				if (this.requestType.Equals(AlarmClient.RequestType.Subscribe))
				{
					// The references in the query are resolved before subscribing with the
					// configured priority range. This branch does not re-enable the timer.
					string query = this.GetQuery();
					query = this.ReplaceRef(query);
					this.SubscribeAlarms(query, this.m_nFromPriority, this.m_nToPriority, true);
				}
				else if (this.requestType.Equals(AlarmClient.RequestType.Desubscribe))
				{
					// The timer is already off from the start of the tick, so a failed unsubscribe
					// is only logged and is not retried here.
					if (!this.alarmProvider.UnSubscribeAlarm())
					{
						MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Desubscribe_Error", new object[0]));
					}
					else
					{
						this.timer1.Enabled = false;
					}
				}
				else if (this.requestType.Equals(AlarmClient.RequestType.ActiveAlarm))
				{
					// A new active-alarm fetch starts only after the previous one was handled. The
					// flag is then cleared and the time stamped for the timeout check above.
					// Otherwise the timer is re-armed to check again.
					if (this.isAlarmHandled)
					{
						this.alarmProvider.GetActiveAlarmsAsync();
						this.timer1.Enabled = false;
						this.isAlarmHandled = false;
						this.dtLastAlarmAccess = DateUtil.GetLocalCurrentTime();
					}
					else
					{
						this.timer1.Enabled = true;
					}
				}
				else if (this.isAlarmHandled)
				{
					// Any other request type polls for alarm changes, using the same
					// one-outstanding-request handshake.
					this.alarmProvider.GetAlarmChangesAsync();
					this.timer1.Enabled = false;
					this.isAlarmHandled = false;
					this.dtLastAlarmAccess = DateUtil.GetLocalCurrentTime();
				}
				else
				{
					this.timer1.Enabled = true;
				}
			}
		}

		private void timer2_Tick(object sender, EventArgs e)
		{
			// Stops the request timer, then refreshes statistics and rows through UpdateAlarms.
			this.timer1.Enabled = false;
			this.UpdateAlarms();
		}

		public void NotifyChange(bool bCreateSnapshot = true)
		{
			// While the control is starting, nothing is refreshed unless the query startup flag is
			// set.
			if (!this.m_QueryStartup && this.isStarting)
			{
				return;
			}
			bool hasNewAlarm = false;
			this.ultraDataSource1.ResetCachedValues();
			// Clearing each Tag removes the Alarm that UpdateCurrentValue reads from a row, so
			// stale rows get no current-value update.
			foreach (UltraDataRow ultraDataRow in this.ultraDataSource1.Rows)
			{
				ultraDataRow.Tag = null;
			}
			if (bCreateSnapshot && this.alarmProvider != null)
			{
				uint snapshotCount = 0u;
				// The snapshot size becomes both the grid row count and the active alarm count.
				// Passing false skips this, and row count and statistics keep their old values.
				this.alarmProvider.SFCreateSnapshot(0, ref snapshotCount);
				this.rowCount = (int)snapshotCount;
				this.m_activeAlarms = (int)snapshotCount;
				this.ultraDataSource1.Rows.SetCount(this.rowCount);
				int unackRtnCount;
				int unackCount;
				int ackCount;
				int otherCount;
				int extraCount;
				// The previous unacknowledged, not-returned count is m_unackAlarms minus
				// m_unackRtnAlarms. Example: 5 minus 2 is 3, and a new unackCount of 4 makes
				// hasNewAlarm true. The test is skipped while m_unackAlarms is negative.
				// m_idxNewest is also filled here for auto-scroll.
				if (this.alarmProvider.SFGetStatistics(out unackRtnCount, out unackCount, out ackCount, out otherCount, out extraCount, out this.m_idxNewest))
				{
					if (this.m_unackAlarms >= 0)
					{
						hasNewAlarm = (this.m_unackAlarms - this.m_unackRtnAlarms >= 0 && this.m_unackAlarms - this.m_unackRtnAlarms < unackCount);
					}
					this.m_ackAlarms = ackCount;
					this.m_unackRtnAlarms = unackRtnCount;
					this.m_unackAlarms = unackRtnCount + unackCount;
				}
				this.m_AlarmStatusManager.SetStatusBarData();
				this.grdEAC.Selected.Rows.Clear();
				if (!this.isHandledUnackFlashing)
				{
					this.HandleUnackFlashTimer();
				}
			}
			// Tells the bound grid that the whole row list changed so it re-reads every row.
			this.ultraDataSource1.Rows.NotifyListReset();
			this.HandleNoRecordWarning();
			// Scrolls only when a new alarm was detected, to the row index the statistics reported
			// as newest.
			if (this.m_AutoScroll && this.grdEAC.Rows.Count > 0 && hasNewAlarm)
			{
				UltraGridRow row = this.grdEAC.Rows[this.m_idxNewest];
				this.grdEAC.ActiveRowScrollRegion.ScrollRowIntoView(row);
			}
			// timer3 is started on the first notify and then left running.
			if (this.timer3 != null && !this.timer3.Enabled)
			{
				this.timer3.Enabled = true;
			}
			if (hasNewAlarm)
			{
				this.TriggerNewAlarmEvent();
			}
		}

		private void timer3_Tick(object sender, EventArgs e)
		{
			if (this.isClientTimeZone)
			{
				// Cached time zone data is cleared so TimeZoneInfo.Local reflects a change made on
				// the machine. The names are compared without regard to case.
				TimeZoneInfo.ClearCachedData();
				string standardName = TimeZoneInfo.Local.StandardName;
				if (string.Compare(this.m_TimeZone.m_TimeZone, standardName, true) != 0)
				{
					this.SetTimeZone(standardName);
				}
			}
			if (!this.isReferenceSubscribed)
			{
				// The reference subscription starts once, on the first tick that finds it not yet
				// done.
				this.StartSubscribeReference();
				this.isReferenceSubscribed = true;
			}
		}

		internal void RefreshTimeFormatAndZone()
		{
			// Applies the zone conversion to both the runtime table and the bound table.
			this.RefreshTableTimeByZone(this.m_runtimetable);
			this.RefreshTableTimeByZone(this.m_bindedtable);
		}

		internal void RefreshTimeFormat()
		{
			this.RefreshTableTimeByFormat(this.m_runtimetable);
			this.RefreshTableTimeByFormat(this.m_bindedtable);
		}

		private void RefreshTableTimeByZone(DataTable dt)
		{
			// In design mode the rows hold text times: each is parsed with the UI culture and
			// reformatted, and a row that fails is logged and left as is. At runtime the DateTime
			// values are shifted from m_oldtimezone to the current zone, so the old zone must
			// already be recorded. With a null table in design mode nothing happens.
			if (this.DesignTimeMode)
			{
				if (dt != null)
				{
					IFormatProvider currentUICulture = CultureInfo.CurrentUICulture;
					foreach (object obj in dt.Rows)
					{
						DataRow dataRow = (DataRow)obj;
						try
						{
							dataRow["TimeLCT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeLCT"], currentUICulture));
							dataRow["TimeOAT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeOAT"], currentUICulture));
							dataRow["TimeLCTOAT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeLCTOAT"], currentUICulture));
							if (!dataRow["UTCTime"].Equals(DBNull.Value))
							{
								dataRow["UTCTime"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["UTCTime"], currentUICulture));
							}
						}
						catch (Exception ex)
						{
							MessageUtil.LogTraceMessage("Message:" + ex.Message + " Stack Trace:" + ex.StackTrace);
						}
					}
					// Accepting changes keeps the rewritten cells from appearing as pending edits.
					dt.AcceptChanges();
					return;
				}
			}
			else
			{
				if (dt != null)
				{
					aaServers aaServers = new aaServers();
					foreach (object obj2 in dt.Rows)
					{
						DataRow dataRow2 = (DataRow)obj2;
						dataRow2["TimeLCT"] = this.TimeFormatManager.GetNewTime((DateTime)dataRow2["TimeLCT"], aaServers, this.m_TimeZone.m_TimeZone, this.m_oldtimezone);
						dataRow2["TimeOAT"] = this.TimeFormatManager.GetNewTime((DateTime)dataRow2["TimeOAT"], aaServers, this.m_TimeZone.m_TimeZone, this.m_oldtimezone);
						dataRow2["TimeLCTOAT"] = this.TimeFormatManager.GetNewTime((DateTime)dataRow2["TimeLCTOAT"], aaServers, this.m_TimeZone.m_TimeZone, this.m_oldtimezone);
						if (!dataRow2["UTCTime"].Equals(DBNull.Value))
						{
							dataRow2["UTCTime"] = this.TimeFormatManager.GetNewTime((DateTime)dataRow2["UTCTime"], aaServers, this.m_TimeZone.m_TimeZone, this.m_oldtimezone);
						}
					}
				}
				// The runtime display format is reapplied to every DateTime column of the first
				// band, even when the table is null.
				foreach (UltraGridColumn ultraGridColumn in this.GetGridEAC().DisplayLayout.Bands[0].Columns)
				{
					if (ultraGridColumn.DataType == typeof(DateTime))
					{
						ultraGridColumn.Format = this.TimeFormatManager.GetShowTimeFormat();
					}
				}
			}
		}

		private void RefreshTableTimeByFormat(DataTable dt)
		{
			// The design-time branch matches the zone refresh but has no try block, so a parse
			// error leaves the method. At runtime only column formats change and stored values
			// stay as they are.
			if (this.DesignTimeMode)
			{
				if (dt != null)
				{
					IFormatProvider currentUICulture = CultureInfo.CurrentUICulture;
					foreach (object obj in dt.Rows)
					{
						DataRow dataRow = (DataRow)obj;
						dataRow["TimeLCT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeLCT"], currentUICulture));
						dataRow["TimeOAT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeOAT"], currentUICulture));
						dataRow["TimeLCTOAT"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["TimeLCTOAT"], currentUICulture));
						if (!dataRow["UTCTime"].Equals(DBNull.Value))
						{
							dataRow["UTCTime"] = this.TimeFormatManager.GetTimeString(Convert.ToDateTime(dataRow["UTCTime"], currentUICulture));
						}
					}
					dt.AcceptChanges();
					return;
				}
			}
			else
			{
				foreach (UltraGridColumn ultraGridColumn in this.GetGridEAC().DisplayLayout.Bands[0].Columns)
				{
					if (ultraGridColumn.DataType == typeof(DateTime))
					{
						ultraGridColumn.Format = this.TimeFormatManager.GetShowTimeFormat();
					}
				}
			}
		}

		private string GetTableFilter()
		{
			// The hide-rule filter is combined with the selected query's script after expression
			// values are substituted. Example: "A" and "B" give "A And (B)". If either part is
			// blank, the other is returned alone.
			string filter = this.HideRuleManager.GetRowFilter();
			Filter runtimeQuery = this.GetRuntimeQuery();
			runtimeQuery.ReplaceSqlScript(this.m_ExpressionDataList);
			if (filter.Trim() == "")
			{
				filter = runtimeQuery.FilterScript;
			}
			else if (runtimeQuery.FilterScript.Trim() != "")
			{
				filter = filter + " And (" + runtimeQuery.FilterScript + ")";
			}
			return filter;
		}

		private string GetTableFilter4Reference()
		{
			string rowFilter = this.HideRuleManager.GetRowFilter();
			return rowFilter;
		}

		internal Filter GetRuntimeQuery()
		{
			// "Default" is matched without regard to case. A favorite name that isn't found falls
			// back to the default filter.
			if (this.Favorite.ToLower() == "Default".ToLower())
			{
				return this.QueryFilters.DefaultFilter;
			}
			return this.QueryFilters.FavoriteFilters.GetFilterByName(this.Favorite.ToLower()) ?? this.QueryFilters.DefaultFilter;
		}

		internal Filter GetRuntimeFilter()
		{
			Filter filter;
			// The first call remembers the selected filter's name, and later calls look up that
			// name. The result can be null.
			if (string.IsNullOrEmpty(this.m_FavoritesFilterName))
			{
				this.QueryFilters.GetAllFilters();
				filter = this.QueryFilters.GetSelectedFilter();
				if (filter != null)
				{
					this.m_FavoritesFilterName = filter.FilterName;
				}
			}
			else
			{
				filter = this.QueryFilters.GetAllFilters().GetFilterByName(this.m_FavoritesFilterName.ToLower());
			}
			return filter;
		}

		internal string GetTimeZoneStandardName(string sDisplayName)
		{
			// For an unknown display name an error is shown and an empty string is returned.
			aaTimeZone timeZoneByDisplayName = this.TimeFormatManager.GetTimeZoneByDisplayName(new aaServers(), sDisplayName);
			if (timeZoneByDisplayName == null)
			{
				this.RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_InvalidTimeZone", new object[] { sDisplayName }));
				return string.Empty;
			}
			return timeZoneByDisplayName.StandardName;
		}

		internal bool SetTimeZone(string newtimezone)
		{
			if (!this.TimeFormatManager.CheckTimeZone(null, newtimezone))
			{
				return false;
			}
			// The old name is saved before it is overwritten, because RefreshTableTimeByZone
			// converts from it. An empty name, old or new, stands for the local time zone.
			this.m_oldtimezone = this.m_TimeZone.m_TimeZone;
			this.m_TimeZone.m_TimeZone = newtimezone;
			aaServers aaServers = new aaServers();
			if (newtimezone.Trim() == "")
			{
				this.m_aaSelectedTimeZone = aaServers.TimeZones.LocalTimeZone;
			}
			else
			{
				this.m_aaSelectedTimeZone = this.TimeFormatManager.GetTimeZone(aaServers, newtimezone);
			}
			if (this.m_oldtimezone.Trim() == "")
			{
				this.m_aaOldTimeZone = aaServers.TimeZones.LocalTimeZone;
			}
			else
			{
				this.m_aaOldTimeZone = this.TimeFormatManager.GetTimeZone(aaServers, this.m_oldtimezone);
			}
			this.AlarmStatusManager.SetStatusBarData();
			// At design time the tables are not converted here. Only the status bar is updated.
			if (!this.DesignTimeMode)
			{
				this.RefreshTimeFormatAndZone();
			}
			return true;
		}

		private bool ValidateConfigData()
		{
			// Problems are only logged, and the method returns true in every case. For
			// non-distributed alarms a missing server name is a warning, while a missing database
			// name or user ID is an error. The user ID is checked only without Windows Integrated
			// authentication.
			if (!this.IsDistributeAlarm())
			{
				if (this.Database.Authentication == "Windows Integrated")
				{
					if (string.IsNullOrEmpty(this.Database.Name))
					{
						MessageUtil.LogErrorMessage(EAC_Error.Error_NoDBName);
					}
					if (string.IsNullOrEmpty(this.Database.ServerName))
					{
						MessageUtil.LogWarningMessage(EAC_Error.Error_NoServerName);
					}
				}
				else
				{
					if (string.IsNullOrEmpty(this.Database.Name))
					{
						MessageUtil.LogErrorMessage(EAC_Error.Error_NoDBName);
					}
					if (string.IsNullOrEmpty(this.Database.ServerName))
					{
						MessageUtil.LogWarningMessage(EAC_Error.Error_NoServerName);
					}
					if (string.IsNullOrEmpty(this.Database.UserID))
					{
						MessageUtil.LogErrorMessage(EAC_Error.Error_NoUserName);
					}
				}
			}
			if (!this.ColumnsManager.Validate())
			{
				MessageUtil.LogErrorMessage(EAC_Error.Error_InvalidColumnSet);
			}
			if (!this.SortingManager.Validate())
			{
				MessageUtil.LogErrorMessage(EAC_Error.Error_InvalidSortSet);
			}
			return true;
		}

		internal string GetCurrentQueryWithoutReference()
		{
			string query = "";
			// If building the query fails, the error is logged and reference replacement runs on
			// an empty query.
			try
			{
				query = this.GetQuery();
			}
			catch (Exception ex)
			{
				MessageUtil.LogTraceMessage("GetCurrentQueryWithoutReference get query error: " + ex.Message);
			}
			query = this.ReplaceReferenceQuery(query);
			return query;
		}

		private void UpdateCurrentValue()
		{
			VisibleRowsCollection visibleRows = this.GetGridEAC().ActiveRowScrollRegion.VisibleRows;
			// Only rows currently scrolled into view are updated, and only when the current value
			// column is shown.
			if (visibleRows != null && visibleRows.Count > 0 && this.ColumnsManager.IsCurrentValueVisible())
			{
				foreach (VisibleRow visibleRow in visibleRows)
				{
					UltraDataRow ultraDataRow = visibleRow.Row.ListObject as UltraDataRow;
					if (ultraDataRow != null)
					{
						Alarm alarm = ultraDataRow.Tag as Alarm;
						if (alarm != null)
						{
							string currentValue = string.Empty;
							string quality = string.Empty;
							bool isBoolean = false;
							// An alarm value of "true" or "false", in any case, makes the current
							// value be read as boolean. The cell is written only when the lookup
							// succeeds.
							if (alarm.m_Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) || alarm.m_Value.Equals("false", StringComparison.InvariantCultureIgnoreCase))
							{
								isBoolean = true;
							}
							if (this.GetCurrentValueAndQuality(ref alarm, ref currentValue, ref quality, isBoolean))
							{
								ultraDataRow["CurrentValue"] = currentValue;
							}
						}
					}
				}
			}
		}

		internal void UpdateAlarms()
		{
			int percent;
			int totalCount;
			int actualQueryCount;
			int hiddenCount;
			int hiddenFilterCount;
			int newCount;
			int changeCount;
			// Counts are considered changed when the hidden, total, actual-query or new count
			// differs, or when changeCount is positive. The hidden filter count is stored but
			// doesn't trigger a refresh.
			bool statistics = this.alarmProvider.GetStatistics(out percent, out totalCount, out actualQueryCount, out hiddenCount, out hiddenFilterCount, out newCount, out changeCount);
			if (statistics)
			{
				this.m_SelectCount = this.alarmProvider.SelectAlarmCount(0, totalCount);
				bool isChanged = this.m_hiddenAlarms != hiddenCount || this.m_totalAlarms != totalCount || this.m_actualQueryAlarms != actualQueryCount || this.m_newAlarms != newCount || changeCount > 0;
				this.m_hiddenAlarmFilters = hiddenFilterCount;
				this.m_hiddenAlarms = hiddenCount;
				this.m_totalAlarms = totalCount;
				this.m_actualQueryAlarms = actualQueryCount;
				this.m_newAlarms = newCount;
				if (isChanged)
				{
					// While the stored percent is 0 and there are no active alarms, 0 stays shown.
					// If NotifyChange then finds active alarms, the real percent is taken.
					// Example: percent 40 with 12 snapshot rows stores 40 and updates the status
					// bar. A frozen grid passes false, so m_activeAlarms does not change.
					if (this.m_iPercentQuery == 0 && this.m_activeAlarms == 0)
					{
						this.UpdateStatPerc(this.m_iPercentQuery);
					}
					else
					{
						this.m_iPercentQuery = percent;
						this.UpdateStatPerc(percent);
					}
					this.NotifyChange(!this.AlarmStatusManager.IsFrozen());
					if (this.m_iPercentQuery == 0 && this.m_activeAlarms > 0)
					{
						this.m_iPercentQuery = percent;
						this.UpdateStatPerc(percent);
						this.AlarmStatusManager.SetPercentData();
					}
				}
				else if (this.m_iPercentQuery != percent)
				{
					this.m_iPercentQuery = percent;
					this.UpdateStatPerc(percent);
					this.AlarmStatusManager.SetPercentData();
				}
			}
			// Current values are refreshed on every call, even when the statistics could not be
			// read.
			this.UpdateCurrentValue();
		}
	}
}
