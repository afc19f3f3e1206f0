/*
 * Turns the configured column list and alarm objects into grid columns and table rows for the
 * alarm grid, and reads alarms back from grid rows. Most methods start from GetColumnList, which
 * takes the column list from the configuration object stored in the grid's UI context and throws
 * when that object is absent or the list is empty. BindColumns chooses one of two paths. The
 * virtual path adds typed columns to the grid's UltraDataSource. The normal path builds a
 * DataTable from the alarm list stored under the VisibleAlarm context key. CopyAlarmToRow fills
 * each row with localized Class, Type and State text and puts the untranslated values in the Bak
 * columns, which GetAlarmFromDataRow reads back. At design time, sample alarms are put into that
 * same context key first, so the normal path has rows to show.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.ErrorHandler;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Renderer;
using ElleLix.AlarmGrid.UI.Shared.Context;
using ElleLix.AlarmGrid.UI.Shared.Security;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.SmartCardAL.Security;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
    /// <summary>
    /// Declares no fields of its own beyond the GridControl it is given. Every lookup goes back to
    /// the configuration in the grid's UI context, so changes made there are seen on the next call.
    /// </summary>
    public class ColumnsManager : BaseManager {
        /// <summary>
        /// Private, so code outside the class cannot make a manager without a grid. The public
        /// constructor below sets GridControl, which every other method uses.
        /// </summary>
        private ColumnsManager() { }

        /// <summary>
        /// Builds a new list of the same length and order, holding each entry's Clone() result.
        /// Whether the copies share data with the originals depends on Column.Clone. If Clone
        /// returns something that is not a Column, the as cast puts null in that slot instead of
        /// throwing.
        /// </summary>
        public List<Column> CloneColumnList(List<Column> oldColumnList) {
            List<Column> newList = new List<Column>();
            foreach (Column c in oldColumnList) {
                Column one = c.Clone() as Column;
                newList.Add(one);
            }
            return newList;
        }

        /// <summary>
        /// Stores the grid control. Every other member reaches the UI context, the grid layout and
        /// the helper managers through it.
        /// </summary>
        public ColumnsManager(AlarmClient controlGrid) { GridControl = controlGrid; }

        /// <summary>
        /// Returns the configuration's own ColumnList, not a copy, so a caller that changes a
        /// Column changes the shared configuration; BindColumnsforNonVituralMode hides InAlarm and
        /// AckState this way. Throws UserException when the configuration is missing, or when the
        /// list is null or has no entries. Every method below that calls it therefore fails the
        /// same way on an empty configuration.
        /// </summary>
        public List<Column> GetColumnList()
        {
            IContext context = GridControl.UIContext;
            // The context key is the enum name as a string. The as cast turns a missing entry, or
            // an object of another type, into null, and both cases end in the exception below.
            ConfigInformation configInfo = context.GetParameter(ContextKey.ConfigInfo.ToString()) as ConfigInformation;
            if (configInfo == null) {
                throw new UserException("Cannot find the Configuration Context");
            }

            List<Column> columnList = configInfo.ColumnList;
            if (columnList == null || !(columnList.Count > 0)) {
                throw new UserException("Cannot find the columns in the column list");
            }

            return columnList;
        }

        /// <summary>
        /// Replaces the column list on the configuration object already stored in the context, then
        /// stores that same object again under the same key. Throws UserException when no
        /// configuration is stored, so this method cannot create one.
        /// </summary>
        public void AddColumnListToContext(List<Column> columnList)
        {
            IContext context = GridControl.UIContext;
            ConfigInformation configInfo = context.GetParameter(ContextKey.ConfigInfo.ToString()) as ConfigInformation;
            if (configInfo == null)
            {
                throw new UserException("Cannot find the Configuration Context");
            }
            
            configInfo.ColumnList = columnList;
            context.AddParameter(ContextKey.ConfigInfo.ToString(), configInfo);

        }

        /// <summary>
        /// Used with the virtual-mode data source, whose rows carry their Alarm in the Tag
        /// property. Returns null when the grid row is not backed by an UltraDataRow or its Tag
        /// holds no Alarm, so callers must check the result.
        /// </summary>
        public Alarm GetAlarmFromRow(Infragistics.Win.UltraWinGrid.UltraGridRow row) {
            Infragistics.Win.UltraWinDataSource.UltraDataRow dr = row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
            Alarm alarm = null;

            if (dr != null)
                alarm = dr.Tag as Alarm;

            return alarm;

        }
        

        /// <summary>
        /// Rebuilds an Alarm from a row laid out by CopyAlarmToRow. Each listed column must exist
        /// in the row's table, or the DataRow indexer throws. DBNull becomes an empty string
        /// through ToString. That is enough for the text fields, but it makes the int.Parse and
        /// decimal.Parse calls below throw FormatException for Priority, User1 and User2.
        /// </summary>
        public Alarm GetAlarmFromDataRow(DataRow row) {
            Alarm alarm = new Alarm();
            alarm.AlarmDuration = row["AlarmDuration"].ToString();
            alarm.Group = row["Group"].ToString();
            DateTime lct;
            // The return value of GetCultureDate is not checked; whatever it assigns to the out
            // value becomes the last changed time.
            Util.GetCultureDate(Convert.ToString(row["TimeLCT"]), out lct);
            alarm.LastChangedTime = lct;
            alarm.Limit = row["Limit"].ToString();
            alarm.Node = row["Node"].ToString();
            alarm.Operator = row["Operator"].ToString();
            alarm.OperatorDomain = row["OperatorDomain"].ToString();
            alarm.OperatorFullName = row["OperatorFullName"].ToString();
            alarm.OperatorNode = row["OperatorNode"].ToString();
            DateTime t;
            Util.GetCultureDate(Convert.ToString(row["TimeOAT"]), out t);
            alarm.OriginalAlarmTime = t;
            // Priority must hold integer text such as "500". A value like "500.0", or an empty
            // cell, throws here.
            alarm.Priority = int.Parse(row["Priority"].ToString());
            alarm.Provider = row["Provider"].ToString();
            alarm.TagName = row["Name"].ToString();

            DateTime tlcToat;
            Util.GetCultureDate(Convert.ToString(row["TimeLCTOAT"]), out tlcToat);
            alarm.Time = tlcToat;
            alarm.UnAckDuration = row["UnAckDuration"].ToString();
            alarm.User1 = decimal.Parse(row["User1"].ToString());
            alarm.User2 = decimal.Parse(row["User2"].ToString());
            alarm.User3 = row["User3"].ToString();
            // UTCTime keeps the Alarm's default when the cell is DBNull, which is what
            // CopyAlarmToRow writes for UTC times before the year 2000.
            if (row["UTCTime"] != DBNull.Value) {
                DateTime utct;
                Util.GetCultureDate(Convert.ToString(row["UTCTime"]), out utct);
                alarm.UTCTime = utct;
            }

            alarm.Value = row["Value"].ToString();



            // Class, State, Type and both comments come from the Bak columns. The display columns
            // of the same names hold localized text, while the Bak columns keep the values as they
            // were on the Alarm.
            alarm.AlarmID = row["AlarmID"].ToString();
            alarm.Class = row["ClassBak"].ToString();
            alarm.State = row["StateBak"].ToString();
            alarm.Type = row["TypeBak"].ToString();
            alarm.TagComment = row["TagCommentBak"].ToString();
            alarm.AlarmComment = row["AlarmCommentBak"].ToString();
            alarm.InAlarm = row["InAlarm"].ToString();
            alarm.AckState = row["AckState"].ToString();

            return alarm;
        }

    
        /// <summary>
        /// Fills the VisibleAlarm context entry with sample alarms for the designer. The first
        /// switch adds four alarms for CurrentAlarms, HistoricalAlarms and the two
        /// alarms-and-events modes. The second switch adds one event for the two alarms-and-events
        /// modes and HistoricalEvents. So the alarms-and-events modes get five rows, CurrentAlarms
        /// and HistoricalAlarms four, HistoricalEvents one, and any other mode an empty list.
        /// </summary>
        internal void BindDesignTimeData() {
            List<Alarm> list = new List<Alarm>();
            // Any exception while building samples is logged and swallowed. The list built so far
            // is still stored below, so the grid may show fewer samples, but binding goes on.
            try {
                // ClientMode is cast to the enum. A mode not listed in either switch falls through
                // both and adds nothing.
                switch((AlarmControlType)GridControl.ClientMode) {
                    case AlarmControlType.CurrentAlarms:
                    case AlarmControlType.HistoricalAlarms:
                    case AlarmControlType.HistoricalAlarmsAndEvents:
                    case AlarmControlType.RecentAlarmsAndEvents:
                        for(int i = 0; i <= 3; i++) {
                            Alarm alarm = null;
                            // The concrete type follows the grid's distributed-alarm setting, so
                            // the subtype's extra fields can be filled further down.
                            if(GridControl.IsDistributeAlarm()) {
                                alarm = new DistributeAlarm();
                            } else {
                                alarm = new DBAlarm();
                            }
                            alarm.Time = DateUtil.GetLocalCurrentTime();
                            alarm.OriginalAlarmTime = DateUtil.GetLocalCurrentTime();
                            alarm.LastChangedTime = DateUtil.GetLocalCurrentTime();
                            // Each pass gives one of the four acknowledgement states with a
                            // matching limit type: i=0 is ACK with LoLo, i=1 ACK_RTN with Lo, i=2
                            // UNACK with HiHi, and i=3 UNACK_RTN with Hi.
                            switch(i) {
                                case 0:
                                    alarm.State = AlarmState.ACK.ToString();
                                    alarm.Class = AlarmClass.Alarm.ToString();
                                    alarm.Type = AlarmType.LoLo.ToString();
                                    break;
                                case 1:
                                    alarm.State = AlarmState.ACK_RTN.ToString();
                                    alarm.Class = AlarmClass.Alarm.ToString();
                                    alarm.Type = AlarmType.Lo.ToString();
                                    break;
                                case 2:
                                    alarm.State = AlarmState.UNACK.ToString();
                                    alarm.Class = AlarmClass.Alarm.ToString();
                                    alarm.Type = AlarmType.HiHi.ToString();
                                    break;
                                case 3:
                                    alarm.State = AlarmState.UNACK_RTN.ToString();
                                    alarm.Class = AlarmClass.Alarm.ToString();
                                    alarm.Type = AlarmType.Hi.ToString();
                                    break;
                            }

                            // Priorities rise with the index: 100, 200, 300 and 400 for i from 0
                            // to 3.
                            alarm.Priority = 100 * (i + 1);
                            alarm.TagName = StringUtil.GetLocalizationString("SampleTag");
                            alarm.Group = StringUtil.GetLocalizationString("SampleGroup");
                            alarm.Provider = StringUtil.GetLocalizationString("SampleProvider");
                            alarm.Value = "100";
                            alarm.Limit = "123";
                            alarm.Operator = "";
                            alarm.OperatorFullName = "";
                            alarm.OperatorNode = "";
                            alarm.OperatorDomain = "";
                            alarm.TagComment = "";
                            alarm.AlarmComment = "";
                            alarm.User1 = 0M;
                            alarm.User2 = 0M;
                            alarm.User3 = "";
                            alarm.UnAckDuration = "1:00:00";
                            alarm.AlarmDuration = "0:02:00";
                            alarm.UTCTime = DateUtil.GetUTCCurrentTime();
                            alarm.Node = StringUtil.GetLocalizationString("SampleNode");

                            // Only a DistributeAlarm has CurrentValue and Quality. The cast relies
                            // on IsDistributeAlarm giving the same answer as when the type was
                            // chosen. CurrentValue runs 80, 160, 240 and 320 across the four
                            // samples.
                            if(GridControl.IsDistributeAlarm()) {
                                ((alarm as DistributeAlarm)).CurrentValue = 80 * (i + 1);
                                ((alarm as DistributeAlarm)).Quality = 1;
                            }
                            list.Add(alarm);
                        }
                        break;
                }

                // The event sample is added after the alarm samples, so in the combined modes it
                // is the fifth entry.
                switch((AlarmControlType)GridControl.ClientMode) {
                    case AlarmControlType.HistoricalAlarmsAndEvents:
                    case AlarmControlType.RecentAlarmsAndEvents:
                    case AlarmControlType.HistoricalEvents:
                        Alarm alarm3 = null;
                        if(GridControl.IsDistributeAlarm()) {
                            alarm3 = new DistributeAlarm();
                        } else {
                            alarm3 = new DBAlarm();
                        }
                        alarm3.Time = DateUtil.GetLocalCurrentTime();
                        alarm3.OriginalAlarmTime = DateUtil.GetLocalCurrentTime();
                        alarm3.LastChangedTime = DateUtil.GetLocalCurrentTime();
                        // The event has an empty state, class Event, type SYSTEM and priority 999,
                        // which sets it apart from the four alarm samples.
                        alarm3.State = "";
                        alarm3.Class = AlarmClass.Event.ToString();
                        alarm3.Type = "SYSTEM";
                        alarm3.Priority = 999;
                        alarm3.TagName = StringUtil.GetLocalizationString("SampleTag");
                        alarm3.Group = StringUtil.GetLocalizationString("SampleGroup");
                        alarm3.Provider = StringUtil.GetLocalizationString("SampleProvider");
                        alarm3.Value = "";
                        alarm3.Limit = "0";
                        alarm3.Operator = "";
                        alarm3.OperatorFullName = "";
                        alarm3.OperatorNode = "";
                        alarm3.OperatorDomain = "";
                        alarm3.TagComment = "";
                        alarm3.AlarmComment = "";
                        alarm3.User1 = 0M;
                        alarm3.User2 = 0M;
                        alarm3.User3 = "";
                        alarm3.UnAckDuration = "1:00:00";
                        alarm3.AlarmDuration = "0:02:00";
                        alarm3.UTCTime = DateUtil.GetUTCCurrentTime();
                        alarm3.Node = StringUtil.GetLocalizationString("SampleNode");
                        if(GridControl.IsDistributeAlarm()) {
                            ((alarm3 as DistributeAlarm)).CurrentValue = new decimal(100);
                            ((alarm3 as DistributeAlarm)).Quality = 1;
                        }
                        list.Add(alarm3);
                        break;
                }
            } catch(Exception exp) {
                MessageUtil.LogTraceMessage("Bind design time sample data error: "+exp.Message);
            }

            // Stored after the try, so the context entry is replaced even when sample building
            // failed part way. BindColumnsforNonVituralMode reads the list from here.
            GridControl.UIContext.AddParameter(ContextKey.VisibleAlarm.ToString(), list);
        }

        /// <summary>
        /// Rebuilds the grid columns from the configuration. isBinding stays raised for the whole
        /// rebuild and is lowered afterwards whether or not the bind failed, because the catch only
        /// logs. At design time the sample data is stored first and the normal path is taken, so
        /// the designer never uses the virtual data source.
        /// </summary>
        public void BindColumns()
        {
            GridControl.isBinding = true;

            if (GridControl.DesignTimeMode)
            {
                BindDesignTimeData();
            }

            try
            {
                if (!GridControl.DesignTimeMode && GridControl.IsDistributeAlarm())
                {
                    // Virtual mode
                    BindColumnsforVituralMode();
                }
                else
                {
                    // Normal mode
                    BindColumnsforNonVituralMode();
                }

                
            }
            catch (Exception ex) {
                // Errors from either bind path end here and are only traced. The grid keeps
                // whatever columns were set up before the failure.
                MessageUtil.LogTraceMessage("BindColumns() error:" + ex.Message);
            }
            GridControl.isBinding = false;
            // Both the control and the inner grid are repainted after isBinding is lowered.
            GridControl.Invalidate();
            GridControl.GetGridEAC().Invalidate();

        }

        /// <summary>
        /// Used for Virtual Column Mode
        /// </summary>
        private void BindColumnsforVituralMode()
        {
            // The grid is bound to the UltraDataSource first. The loop then clears and re-adds the
            // source's band columns, and reads each one back from the grid's first band by the key
            // it was just added with.
            this.GridControl.GetGridEAC().DataSource = GridControl.ultraDataSource1;

            this.GridControl.ultraDataSource1.Band.Columns.Clear();
            List<Column> columnList = this.GetColumnList();
            Type type = typeof(String);
           

            // A column named Priority, in any letter case, becomes Int32 whatever its configured
            // type. Any other Numeric column becomes Single, and every remaining column becomes
            // String.
            foreach (Column column in columnList)
            {
                // hardcoded check "Priority" for int32 column
                if (String.Compare(column.ColumnName, GridColumnName.Priority.ToString(), true) == 0)
                {                   
                    type = typeof(System.Int32);
                }
                else if(column.Type == ColumnType.Numeric)
                {
                    type = typeof(System.Single);
                }
                else
                {
                    type = typeof(System.String);
                }
                // There is no Contains check on this path, unlike the DataTable path, so the
                // configuration must not repeat column names here.
                this.GridControl.ultraDataSource1.Band.Columns.Add(column.ColumnName, type);
                this.GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns[column.ColumnName].Width = column.Width;
                this.GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns[column.ColumnName].Header.Caption = column.DisplayName;

                // Width and caption are set for every column here, hidden ones included. The
                // normal path skips them for hidden columns.
                if (!column.IsVisible)
                {
                    this.GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns[column.ColumnName].Hidden = true;
                }            
            }             

            // Sorting and colors run once the band holds every configured column.
            this.GridControl.SortingManager.SortColumns();
            this.GridControl.ColorManager.SetGridControlColor(ColorProperties.All);

            // this should be last
            this.GridControl.RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.All);
            
        }

        /// <summary>
        /// Used for Non- Virtual Column Mode
        /// </summary>
        private void BindColumnsforNonVituralMode()
        {
            // Builds a DataTable whose first columns follow the configuration order and whose last
            // five are the Bak copies. It fills the table from the VisibleAlarm list and binds it
            // to the grid unless BFromQueryFav is set.
            List<Column> columnList = this.GetColumnList();
            List<Alarm> visibleAlarm = new List<Alarm>();


            // The list is copied so the rows below are built from a fixed set of entries. With no
            // entry in the context, the empty list is kept and the table gets columns but no rows.
            if (this.GridControl.UIContext.GetParameter(ContextKey.VisibleAlarm.ToString()) != null)
            {
                visibleAlarm = new List<Alarm>(this.GridControl.UIContext.GetParameter(ContextKey.VisibleAlarm.ToString()) as List<Alarm>);
            }

            DataTable alarmTable = new DataTable("Table");
            Type type = typeof(String);
            // Same type mapping as the virtual path. A repeated column name is skipped, which
            // keeps a single DataColumn for it. The positional loop below pairs grid columns with
            // configuration entries correctly only while names are unique.
            foreach (Column column in columnList)
            {
                // hardcoded check "Priority" for int32 column
                if (String.Compare(column.ColumnName, GridColumnName.Priority.ToString(), true) == 0)
                {                   
                    type = typeof(System.Int32);
                }
                else if(column.Type == ColumnType.Numeric)
                {
                    type = typeof(System.Single);
                }
                else
                {
                    type = typeof(System.String);
                }

                if (!alarmTable.Columns.Contains(column.ColumnName))
                {
                    DataColumn dc = new DataColumn(column.ColumnName, type);
                    alarmTable.Columns.Add(dc);
                }
            }


            // The Bak columns are added after all configured columns, so configured column i stays
            // table column i. The configuration must not contain columns with these names, or Add
            // throws DuplicateNameException.
            DataColumn stateBak = new DataColumn(GridColumnNameBak.StateBak.ToString(), typeof(String));
            DataColumn classBak = new DataColumn(GridColumnNameBak.ClassBak.ToString(), typeof(String));
            DataColumn typeBak = new DataColumn(GridColumnNameBak.TypeBak.ToString(), typeof(String));
            DataColumn tagCommentBak = new DataColumn(GridColumnNameBak.TagCommentBak.ToString(), typeof(String));
            DataColumn alarmCommentBak = new DataColumn(GridColumnNameBak.AlarmCommentBak.ToString(), typeof(String));


            alarmTable.Columns.Add(stateBak);
            alarmTable.Columns.Add(classBak);
            alarmTable.Columns.Add(typeBak);
            alarmTable.Columns.Add(tagCommentBak);
            alarmTable.Columns.Add(alarmCommentBak);


            if (visibleAlarm != null)
            {
                // The status bar is refreshed through the grid's own AlarmStatusManager before
                // rows are added, and again through a new manager after binding.
                GridControl.AlarmStatusManager.SetStatusBarData();
                foreach (Alarm alarm in visibleAlarm)
                {
                    // Each row is built from the table's own schema by CreateNewRowFromalarm and
                    // added in list order, so the grid order matches the context list before
                    // sorting.
                    alarmTable.Rows.Add(this.CreateNewRowFromalarm(alarmTable, alarm));

                }
            }
            var grid = GridControl.GetGridEAC();
            // When BFromQueryFav is set, the table is built but never bound. The grid keeps its
            // current data source, layout and status bar.
            if (!GridControl.BFromQueryFav)
            {
                grid.DataSource = null;
                grid.DataSource = alarmTable;

                // Configured column i is matched with grid column i by position. Grid columns past
                // the end of the configuration list are the Bak columns, which the key-based pass
                // below handles.
                int columnLength = grid.DisplayLayout.Bands[0].Columns.Count;

                for (int i = 0; i <= columnLength - 1; i++)
                {
                    if (i < columnList.Count)
                    {
                        // InAlarm and AckState are marked invisible on the Column objects
                        // themselves. Because GetColumnList returns the configuration's own list,
                        // this change stays in the shared configuration.
                        if (columnList[i].ColumnName.Equals("InAlarm", StringComparison.OrdinalIgnoreCase) ||
                            columnList[i].ColumnName.Equals("AckState", StringComparison.OrdinalIgnoreCase))
                        {
                            columnList[i].IsVisible = false;
                        }
                        // Hidden columns keep the grid's default width and caption; only visible
                        // columns get the configured width and display name.
                        if (!columnList[i].IsVisible)
                        {
                            grid.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                        }
                        else
                        {
                            grid.DisplayLayout.Bands[0].Columns[i].Width = columnList[i].Width;
                            grid.DisplayLayout.Bands[0].Columns[i].Header.Caption = columnList[i].DisplayName;
                        }
                    }
                }

                // A second, key-based pass hides the Bak copies, AlarmID, InAlarm and AckState by
                // case-insensitive key, whatever the configuration says about them.
                foreach (var column in grid.DisplayLayout.Bands[0].Columns)
                {
                    string columnKey = column.Key.ToLower();
                    if (columnKey == GridColumnNameBak.ClassBak.ToString().ToLower()
                        || columnKey == GridColumnNameBak.StateBak.ToString().ToLower()
                        || columnKey == GridColumnNameBak.TypeBak.ToString().ToLower()
                        || columnKey == GridColumnNameBak.AlarmCommentBak.ToString().ToLower()
                        || columnKey == GridColumnNameBak.TagCommentBak.ToString().ToLower()
                        || columnKey == GridColumnName.AlarmID.ToString().ToLower()
                        || columnKey == GridColumnName.InAlarm.ToString().ToLower()
                        || columnKey == GridColumnName.AckState.ToString().ToLower()
                        )
                    {
                        column.Hidden = true;
                    }
                }

                // Sorting and colors are applied to the newly bound band.
                this.GridControl.SortingManager.SortColumns();
                this.GridControl.ColorManager.SetGridControlColor(ColorProperties.All);

                // this should be last
                this.GridControl.RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.All);

                this.GridControl.Invalidate();
                this.GridControl.GetGridEAC().Invalidate();

                // A new AlarmStatusManager is created for this grid to refresh the status bar once
                // the rows are in place.
                AlarmStatusManager alarmStatusManager = new AlarmStatusManager(GridControl);
                alarmStatusManager.SetStatusBarData();
            }
        }

        /// <summary>
        /// Reapplies the configuration to the band already bound to the grid, without touching its
        /// data. Like the normal bind, it pairs configured column i with grid column i. Grid
        /// columns past the configuration's length are checked against the Bak names instead.
        /// isBinding is lowered only when the method reaches its end.
        /// </summary>
        public void BindHeader()
        {
            this.GridControl.isBinding = true;
            List<Column> columnList = this.GetColumnList();
            int oldColumnLength = columnList.Count;

            UltraGridBand ugBand = this.GridControl.GetGridEAC().DisplayLayout.Bands[0];
            int newColumnLength = ugBand.Columns.Count;

            for (int i = 0; i <= newColumnLength - 1; i++)
            {
                // AlarmID is hidden by key before the positional rules run. A visible configured
                // entry at the same position only sets width and caption, so it does not unhide
                // the column.
                if (String.Compare(ugBand.Columns[i].Key, GridColumnName.AlarmID.ToString(), true) == 0)
                {
                    ugBand.Columns[i].Hidden = true;
                }

                if (i < oldColumnLength)
                {
                    if (!columnList[i].IsVisible)
                    {
                        ugBand.Columns[i].Hidden = true;
                    }
                    else
                    {
                        ugBand.Columns[i].Width = columnList[i].Width;
                        ugBand.Columns[i].Header.Caption = columnList[i].DisplayName;
                    }
                }
                else
                {
                    // Keys are lower-cased on both sides, so a grid column named CLASSBAK matches
                    // ClassBak.
                    string header = ugBand.Columns[i].Key.ToLower();
                    if (header == GridColumnNameBak.ClassBak.ToString().ToLower()
                    || header == GridColumnNameBak.StateBak.ToString().ToLower()
                    || header == GridColumnNameBak.TypeBak.ToString().ToLower()
                    || header == GridColumnNameBak.AlarmCommentBak.ToString().ToLower()
                    || header == GridColumnNameBak.TagCommentBak.ToString().ToLower())
                    {
                        ugBand.Columns[i].Hidden = true;
                    }
                }

            }

            // The key-based passes run after the positional loop, so the internal columns end up
            // hidden even when they fall inside the configured range.
            foreach (var column in ugBand.Columns)
            {
                string columnKey = column.Key.ToLower();
                if (columnKey == GridColumnNameBak.ClassBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.StateBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TypeBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.AlarmCommentBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TagCommentBak.ToString().ToLower()
                    || columnKey == GridColumnName.AlarmID.ToString().ToLower())
                {
                    column.Hidden = true;
                }
            }

            // This pass reads the band again through the grid, and it also hides InAlarm and
            // AckState.
            foreach (var column in this.GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns)
            {
                string columnKey = column.Key.ToLower();
                if (columnKey == GridColumnNameBak.ClassBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.StateBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TypeBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.AlarmCommentBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TagCommentBak.ToString().ToLower()
                    || columnKey == GridColumnName.AlarmID.ToString().ToLower()
                    || columnKey == GridColumnName.InAlarm.ToString().ToLower()
                    || columnKey == GridColumnName.AckState.ToString().ToLower()
                    )
                {
                    column.Hidden = true;
                }
            }

            // Here basic behavior is applied before sorting, the reverse of the order used on the
            // bind paths.
            this.GridControl.RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.All);
            this.GridControl.SortingManager.SortColumns();
            this.GridControl.isBinding = false;
        }

        /// <summary>
        /// Creates a row with the table's schema through NewRow and fills it with CopyAlarmToRow.
        /// The row is not added to the table; the caller does that. GetColumnList is still called
        /// first, so a missing or empty configuration throws before any row is made.
        /// </summary>
        public DataRow CreateNewRowFromalarm(DataTable dt, Alarm alarm)
        {
            List<Column> columnList = this.GetColumnList();
            DataRow row = dt.NewRow();

            return this.CopyAlarmToRow(row, alarm);
        }

        /// <summary>
        /// Writes one Alarm into a row of a table built by InitAlarmTable or the normal bind path,
        /// and returns the same row. Every column written by name outside SetColumnValue must
        /// exist, or the indexer throws ArgumentException. The lock keeps two callers of this
        /// method from filling the same row at once.
        /// </summary>
        public DataRow CopyAlarmToRow(DataRow row, Alarm alarm)
        {
            // When both the SQL interface and query over REST are on, several times are stored as
            // raw DateTime values without time-zone conversion, as the branches below show.
            bool _executeDefaultQueryMode = GridControl.IsSQLInteraceEnabled() && GridControl.IsQueryOverREST();
            lock( row ) {
                row["Name"] = alarm.TagName;
                row["AlarmDuration"] = alarm.AlarmDuration;
                row["Group"] = alarm.Group;
                row["Limit"] = alarm.Limit;
                row["Node"] = alarm.Node;
                row["Operator"] = alarm.Operator;
                row["OperatorDomain"] = alarm.OperatorDomain;
                row["OperatorFullName"] = alarm.OperatorFullName;
                row["OperatorNode"] = alarm.OperatorNode;
                row["Priority"] = alarm.Priority;
                row["Provider"] = alarm.Provider;
                row["UnAckDuration"] = alarm.UnAckDuration;
                row["User1"] = alarm.User1;
                row["User2"] = alarm.User2;
                row["User3"] = alarm.User3;
                row["Value"] = alarm.Value;
                

                row["AlarmID"] = alarm.AlarmID;

                // The localization key is the state, trimmed and upper-cased; for example "
                // ack_rtn" becomes "ACK_RTN". If State is null the call throws, and the catch
                // falls back to alarm.State.
                string localizedState = "";
                try
                {
                    localizedState = StringUtil.GetLocalizationString("" + alarm.State.ToString().Trim().ToUpper());

                }
                catch
                {
                    localizedState = alarm.State;
                }
                // Class, Type and State get localized text for display. The untranslated values go
                // to the Bak columns below so they can be read back.
                row["Class"]=GridControl.LocHelper.GetLocalizedClass(alarm.Class);
                row["Type"]=GridControl.LocHelper.GetLocalizedType(alarm.Type);
                row["State"]=GridControl.LocHelper.GetLocalizedState(alarm.State, localizedState);
                // add localize tag comment and alarm comment for display
                row["TagComment"] = GridControl.LocHelper.GetLocalizedTagComment(alarm.TagName, alarm.TagComment);
                // This tests the untranslated type, as the comment key does. For Application Server
                // alarms whose type text contains HI or LO, the comment key becomes tag name plus
                // type. For example, "Tank1" and "HiHi" give "Tank1.HiHi".
                if (string.Compare(alarm.Provider, "Application Server", StringComparison.OrdinalIgnoreCase) == 0
                    && (alarm.Type.ToUpper().Contains("HI") || alarm.Type.ToUpper().Contains("LO")))
                {
                    row["AlarmComment"] = GridControl.LocHelper.GetLocalizedAlarmComment(alarm.TagName+ "." + alarm.Type.Trim(), alarm.Provider, alarm.Group, alarm.AlarmComment == null ? "" : alarm.AlarmComment);
                }
                else
                {
                    row["AlarmComment"] = GridControl.LocHelper.GetLocalizedAlarmComment(alarm.TagName, alarm.Provider, alarm.Group, alarm.AlarmComment == null ? "" : alarm.AlarmComment);
                }
                // These untranslated copies are what GetAlarmFromDataRow reads for Class, State,
                // Type and both comments.
                row["StateBak"] = alarm.State;
                row["ClassBak"] = alarm.Class;
                row["TypeBak"] = alarm.Type;
                row["TagCommentBak"] = alarm.TagComment;
                row["AlarmCommentBak"] = alarm.AlarmComment;

                // At design time all four time columns receive formatted strings. This fits
                // InitAlarmTable, which makes Time columns String in design mode.
                if (GridControl.DesignTimeMode)
                {
                    row["TimeLCT"] = GridControl.TimeFormatManager.GetTimeString(alarm.LastChangedTime);
                    row["TimeOAT"] = GridControl.TimeFormatManager.GetTimeString(alarm.OriginalAlarmTime);
                    row["TimeLCTOAT"] = GridControl.TimeFormatManager.GetTimeString(alarm.Time);
                    row["UTCTime"] = GridControl.TimeFormatManager.GetTimeString(alarm.UTCTime);

                    // Translate the design time sample data
                    try
                    {
                        // The sample alarms carry enum names such as LoLo or ACK_RTN, so they are
                        // localized directly here, replacing the LocHelper values written above.
                        // If one lookup throws, the columns already set keep their values and the
                        // error is only traced.
                        row["Class"] = StringUtil.GetLocalizationString("" + alarm.Class);
                        row["Type"] = StringUtil.GetLocalizationString("" + alarm.Type);
                        row["State"] = StringUtil.GetLocalizationString("" + alarm.State);

                    }
                    catch (Exception ex)
                    {
                        MessageUtil.LogTraceMessage("Translate the design time sample data error:" + ex.Message);
                    }
                }
                else
                {

                    // Client modes whose integer value is 2 or less use GetTimeByZone. Higher
                    // modes use GetTimeFromUTCByZone instead.
                    if ((int)GridControl.ClientMode <= 2)
                    {
                        row["TimeLCT"] = GridControl.TimeFormatManager.GetTimeByZone(alarm.LastChangedTime);
                        row["TimeOAT"] = GridControl.TimeFormatManager.GetTimeByZone(alarm.OriginalAlarmTime);
                        row["TimeLCTOAT"] = GridControl.TimeFormatManager.GetTimeByZone(alarm.Time);
                        
                        // A UTC time before the year 2000 is stored as DBNull, so the cell shows
                        // nothing; this includes an unset DateTime, whose year is 1.
                        // GetAlarmFromDataRow skips DBNull when reading it back.
                        if (alarm.UTCTime.Year < 2000)
                        {
                            //best way to give us non-existent time
                            row["UTCTime"] = DBNull.Value;
                        }
                        else
                        { 
                            row["UTCTime"] = GridControl.TimeFormatManager.GetTimeByZone(alarm.UTCTime); 
                        }
                    }
                    else
                    {
                        // A one-second span steps back any time whose millisecond part is 999
                        // before conversion; for example 08:30:15.999 becomes 08:30:14.999. Each
                        // time is tested separately.
                        TimeSpan span = new TimeSpan(0, 0, 0, 1, 0);
                        if (alarm.LastChangedTime.Millisecond == 999)
                        {
                            row["TimeLCT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.LastChangedTime.Subtract(span));
                        }
                        else
                        {
                            if (!_executeDefaultQueryMode) {
                                row["TimeLCT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.LastChangedTime);
                            } else {
                                // event's taking too long to handle for table adaptor query and binding
                                row["TimeLCT"] = alarm.LastChangedTime;
                            }
                        }

                        if (alarm.OriginalAlarmTime.Millisecond == 999)
                        {
                            row["TimeOAT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.OriginalAlarmTime.Subtract(span));
                        }
                        else
                        {
                            // A failed conversion of the origination time is swallowed and leaves
                            // TimeOAT unset, which is DBNull on a row fresh from NewRow.
                            // Alarm_OriginationTime below then copies that value.
                            try
                            {
                                if (!_executeDefaultQueryMode) {
                                    row["TimeOAT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.OriginalAlarmTime);
                                } else {
                                    // event's taking too long to handle for table adaptor query and binding
                                    row["TimeOAT"] = alarm.OriginalAlarmTime;
                                }
                            }
                            catch { }
                        }

                        if (alarm.Time.Millisecond == 999)
                        {
                            row["TimeLCTOAT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.Time.Subtract(span));
                        }
                        else
                        {
                            if (!_executeDefaultQueryMode) {
                                row["TimeLCTOAT"] = GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.Time);
                            } else {
                                // event's taking too long to handle for table adaptor query and binding
                                row["TimeLCTOAT"] = alarm.Time;
                            }
                        }

                        

                        // Unlike the local times, UTCTime is stored without zone conversion on
                        // this path. It is only stepped back a second when its millisecond part is
                        // 999.
                        if (alarm.UTCTime.Year < 2000)
                        {
                            //best way to give us non-existent time
                            row["UTCTime"] = DBNull.Value;
                        }
                        else
                        {
                            if (alarm.UTCTime.Millisecond == 999)
                            {
                                row["UTCTime"] = alarm.UTCTime.Subtract(span);
                            }
                            else
                            {
                                row["UTCTime"] = alarm.UTCTime;
                            }
                        }

                        // These extra fields are written only for client modes 3 and up that are
                        // retrieved over REST. SetColumnValue skips any name the table lacks, so
                        // the configured columns decide which fields reach the grid.
                        if ((int)GridControl.ClientMode >= 3 && GridControl.RetrieveUsingREST)
                        {
                            SetColumnValue(row, "ValueString", alarm.Value);
                            SetColumnValue(row, "Alarm_ID", alarm.AlarmID);
                            SetColumnValue(row, "Alarm_State", alarm.State);
                            SetColumnValue(row, "Alarm_Class", alarm.Class);
                            SetColumnValue(row, "Alarm_Type", alarm.Alarm_Type);
                            SetColumnValue(row, "Alarm_InAlarm", alarm.Alarm_InAlarm);
                            SetColumnValue(row, "Alarm_Acknowledged", alarm.Alarm_Acknowledged);
                            SetColumnValue(row, "Alarm_Condition", alarm.Alarm_Condition);
                            SetColumnValue(row, "Alarm_LimitString", alarm.Alarm_LimitString);
                            SetColumnValue(row, "Alarm_UnAckDurationMs", alarm.Alarm_UnAckDuration);
                            SetColumnValue(row, "Alarm_DurationMs", alarm.Alarm_Duration);

                            SetColumnValue(row, "Alarm_IsSilenced", alarm.Alarm_IsSilenced);
                            // Copies the TimeOAT cell written above, so this line must stay after
                            // that assignment. It carries the converted or the raw time, depending
                            // on the query mode.
                            SetColumnValue(row, "Alarm_OriginationTime", row["TimeOAT"]);
                            SetColumnValue(row, "Alarm_IsShelved", alarm.Alarm_IsShelved);
                            // Shelve start time and ShelveDuration are written only when a start
                            // time was set. Otherwise those cells keep whatever the row already
                            // held.
                            if (alarm.Alarm_ShelveStartTimeUTC > DateTime.MinValue)
                            {
                                SetColumnValue(row, "Alarm_ShelveStartTime", GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.Alarm_ShelveStartTimeUTC));
                                SetColumnValue(row, "ShelveDuration", alarm.ShelveDuration);
                            }
                            SetColumnValue(row, "Alarm_ShelveDurationMs", alarm.Alarm_ShelveDurationMs);
                            SetColumnValue(row, "Alarm_ShelveReason", alarm.Alarm_ShelveReason);

                            SetColumnValue(row, "Alarm_TagType", alarm.Alarm_TagType);

                            SetColumnValue(row, "User_NodeName", alarm.User_NodeName);
                            SetColumnValue(row, "User_Account", alarm.User_Account);
                            SetColumnValue(row, "User_Name", alarm.User_Name);
                            SetColumnValue(row, "User_Agent", alarm.User_Agent);

                            SetColumnValue(row, "Verifier_NodeName", alarm.Verifier_NodeName);
                            SetColumnValue(row, "Verifier_Account", alarm.Verifier_Account);
                            SetColumnValue(row, "Verifier_Name", alarm.Verifier_Name);
                            SetColumnValue(row, "Verifier_Agent", alarm.Verifier_Agent);

                            SetColumnValue(row, "Source_ProcessVariable", alarm.Source_ProcessVariable);
                            SetColumnValue(row, "Source_Units", alarm.Source_ProcessVariable_Units);
                            SetColumnValue(row, "Source_ConditionVariable", alarm.Source_ConditionVariable);

                            SetColumnValue(row, "Source_Object", alarm.Source_Object);
                            SetColumnValue(row, "Source_HierarchicalObject", alarm.Source_HierarchicalObject);
                            // Source_Area takes the alarm's Group, and Provider_NodeName below
                            // takes Node.
                            SetColumnValue(row, "Source_Area", alarm.Group);
                            SetColumnValue(row, "Source_HierarchicalArea", alarm.Source_HierarchicalArea);
                            SetColumnValue(row, "Source_Engine", alarm.Source_Engine);
                            SetColumnValue(row, "Source_Platform", alarm.Source_Platform);

                            // If the table has a Type column, this overwrites the localized type
                            // written earlier with the raw value.
                            SetColumnValue(row, "Type", alarm.Type);

                            SetColumnValue(row, "Provider_NodeName", alarm.Node);

                            SetColumnValue(row, "Provider_InstanceName", alarm.Provider_InstanceNames);
                            SetColumnValue(row, "Provider_SystemVersion", alarm.Provider_SystemVersion);
                            SetColumnValue(row, "Provider_ApplicationName", alarm.Provider_ApplicationName);
                            SetColumnValue(row, "Provider_System", alarm.Provider_System);

                            SetColumnValue(row, "Severity", alarm.Severity);
                            SetColumnValue(row, "Comment", alarm.Comment);

                            // Conversion failures for EventTime and ReceivedTime are swallowed and
                            // leave those cells unchanged, so one bad time does not stop the rest
                            // of the row.
                            try
                            {
                                if (!_executeDefaultQueryMode) {
                                    SetColumnValue(row, "EventTime", GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.EventTime));
                                } else {
                                    SetColumnValue(row, "EventTime", alarm.EventTime);
                                }
                            }
                            catch { }
                            SetColumnValue(row, "InTouchType", alarm.IntouchType);
                            SetColumnValue(row, "ID", alarm.ID);
                            try
                            {
                                if (!_executeDefaultQueryMode) {
                                    SetColumnValue(row, "ReceivedTime", GridControl.TimeFormatManager.GetTimeFromUTCByZone(alarm.ReceivedTime));
                                } else {
                                    SetColumnValue(row, "ReceivedTime", alarm.ReceivedTime);
                                }
                            }
                            catch { }

                            SetColumnValue(row, "IsAlarm", alarm.IsAlarm);
                            SetColumnValue(row, "PreviousValueString", alarm.PreviousValueString);
                            SetColumnValue(row, "EventTimeUTCOffsetMins", alarm.EventTimeUTCOffsetMins);
                        }
                    }
                }
            
            }

            return row;
        }

        /// <summary>
        /// Writes only when the row's table has the named column, so optional fields can be offered
        /// to any table layout without throwing for absent ones.
        /// </summary>
        private void SetColumnValue(DataRow row, string columnName, object value)
        {
            if (row.Table.Columns.Contains(columnName))
            {
                row[columnName] = value;
            }
        }

        /// <summary>
        /// At design time, loads sample alarms into the context and returns false. At runtime, only
        /// raises isBinding and returns true; AfterDataBind is the method here that lowers it
        /// again.
        /// </summary>
        public Boolean StartDataBind()
        {
            if (GridControl.DesignTimeMode)
            {
                BindDesignTimeData();
                return false;
            }
            else
            {
                GridControl.isBinding = true;
                return true;
            }
        }


        /// <summary>
        /// Builds an empty table with the configured columns followed by the five Bak columns, the
        /// layout CopyAlarmToRow expects. Priority is matched case-sensitively here, unlike on the
        /// bind paths. Time columns become DateTime at runtime but String at design time. All other
        /// columns, Numeric ones included, are String.
        /// </summary>
        public DataTable InitAlarmTable()
        {
            List<Column> columnList = this.GetColumnList();
            DataTable alarmTable = new DataTable("Table");
            foreach (Column column in columnList)
            {
                DataColumn dc;
                if (column.ColumnName.Equals(GridColumnName.Priority.ToString()))
                {
                   
                    dc = new DataColumn(column.ColumnName, typeof(Int32));
                }
                else if (column.Type == ColumnType.Time && !GridControl.DesignTimeMode)
                {
                    dc = new DataColumn(column.ColumnName, typeof(DateTime));
                }
                else
                {
                    dc = new DataColumn(column.ColumnName, typeof(String));
                }
                
                // A repeated column name keeps only its first DataColumn. A configured column with
                // a Bak name would make the Add calls below throw.
                if (!alarmTable.Columns.Contains(dc.ColumnName))
                {
                    alarmTable.Columns.Add(dc);
                }
            }

            alarmTable.Columns.Add(new DataColumn(GridColumnNameBak.StateBak.ToString(), typeof(String)));
            alarmTable.Columns.Add(new DataColumn(GridColumnNameBak.ClassBak.ToString(), typeof(String)));
            alarmTable.Columns.Add(new DataColumn(GridColumnNameBak.TypeBak.ToString(), typeof(String)));
            alarmTable.Columns.Add(new DataColumn(GridColumnNameBak.TagCommentBak.ToString(), typeof(String)));
            alarmTable.Columns.Add(new DataColumn(GridColumnNameBak.AlarmCommentBak.ToString(), typeof(String)));

            return alarmTable;
        }

        /// <summary>
        /// Reads the VisibleAlarm list from the context and turns it into a table. When there is no
        /// list, or the entry is not a List&lt;Alarm&gt;, the result has the full column layout and
        /// no rows.
        /// </summary>
        public DataTable ConvertVisibleAlarmTable()
        {
            List<Alarm> visibleAlarm = GridControl.UIContext.GetParameter(ContextKey.VisibleAlarm.ToString()) as List<Alarm>;
            DataTable dataTable = ConvertAlarmTable(visibleAlarm);
            return dataTable;
            
        }

        /// <summary>
        /// Returns the first stored alarm whose AlarmID equals the given one by string value.
        /// Returns null when there is no stored list or no match. The search is linear over the
        /// whole list.
        /// </summary>
        public Alarm GetVisibleAlarmExist(Alarm alarm)
        {
            List<Alarm> visibleAlarm = GridControl.UIContext.GetParameter(ContextKey.VisibleAlarm.ToString()) as List<Alarm>;
            if (visibleAlarm != null)
            {
                foreach (var _alarm in visibleAlarm)
                {
                    if (_alarm.AlarmID == alarm.AlarmID) return _alarm;
                }
            }
            return null;
        }
        /// <summary>
        /// Rows are added in list order, and a null list gives an empty table. Each row is filled
        /// by CopyAlarmToRow, so the same mode and time rules apply as in the normal bind.
        /// </summary>
        internal DataTable ConvertAlarmTable(List<Alarm> alarmList)
        {
            List<Column> columnList = this.GetColumnList();
            DataTable newTable = InitAlarmTable();

            if (alarmList != null)
            {
                foreach (Alarm alarm in alarmList)
                {
                    DataRow row = newTable.NewRow();
                   
                    newTable.Rows.Add(this.CopyAlarmToRow(row, alarm));

               }
            }
            return newTable;
        }

        /// <summary>
        /// Applies the configuration to the band after a runtime bind. Grid columns are matched to
        /// configured ones by key through GetColumn, not by position, so column order in the data
        /// source does not matter. Grid columns with no configured entry keep their defaults unless
        /// a key pass below hides them.
        /// </summary>
        public void AfterDataBind()
        {
            List<Column> columnList = this.GetColumnList();
            UltraGridBand ugBand = this.GridControl.GetGridEAC().DisplayLayout.Bands[0];
            int newColumnLength = ugBand.Columns.Count;
            String localizedName = "";

            GridControl.isBinding = true;

            // c is looked up again for each grid column; null means the key has no configured
            // entry.
            Column c;
            for (int i = 0; i <= newColumnLength - 1; i++)
            {
                c = GetColumn(columnList, ugBand.Columns[i].Key);
                if (c != null)
                {
                    if (c.IsVisible)
                    {

                        ugBand.Columns[i].Width = c.Width;
                        ugBand.Columns[i].Header.Caption = c.DisplayName;
                    }
                    else
                    {
                        ugBand.Columns[i].Hidden = true;
                    }
                }
            }

            foreach (var column in this.GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns)
            {
                string columnKey = column.Key.ToLower();
                if (columnKey == GridColumnNameBak.ClassBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.StateBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TypeBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.AlarmCommentBak.ToString().ToLower()
                    || columnKey == GridColumnNameBak.TagCommentBak.ToString().ToLower()
                    || columnKey == GridColumnName.AlarmID.ToString().ToLower())
                {
                    column.Hidden = true;
                }
                // DateTime columns, which InitAlarmTable creates for Time columns at runtime, get
                // their display format from the time format manager.
                if (column.DataType == typeof(System.DateTime))
                {
                    column.Format = GridControl.TimeFormatManager.GetShowTimeFormat();
                }
            }

            GridControl.ColorManager.SetGridControlColor(ColorProperties.All);
            GridControl.RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.All);
            // Lowering isBinding here ends the bind that StartDataBind began.
            GridControl.isBinding = false;
        }        


        /// <summary>
        /// Trims the argument, then compares names ignoring case, so " priority " finds a Priority
        /// column. A null argument throws NullReferenceException.
        /// </summary>
        public bool HasColumn(string ColumnName)
        {
            List<Column> columnList = this.GetColumnList();
            string columnname = ColumnName.Trim();

            foreach (Column column in columnList)
                if (String.Compare(column.ColumnName, columnname, true) == 0) return true;

            return false;
        }

        /// <summary>
        /// Checks the original display name first, then the localized one, both ignoring case. The
        /// literal "TagName" is accepted even when no column matches. GetColumnByDisplay differs:
        /// for that text it still needs a column named name.
        /// </summary>
        public bool HasColumnByDisplay(string DisplayName)
        {
            string displayname = DisplayName.Trim();
            List<Column> columnList = this.GetColumnList();

            // first try original display name
            foreach (Column column in columnList)
                if (String.Compare(column.OriginalDisplayName, displayname, true) == 0)
                {
                    return true;
                }

            // second try localized display name
            foreach (Column column in columnList)
                if (String.Compare(column.DisplayName, displayname, true) == 0) return true;

            if (String.Compare(displayname, "TagName",true) == 0)
            {
                return true;
            }

            return false;
        }

        

        /// <summary>
        /// The first match wins when names repeat. Entries are not checked for null, so a null
        /// entry throws when the loop reaches it.
        /// </summary>
        public Column GetColumn(List<Column> columnlist, string columnname)
        {
            columnname = columnname.Trim();
            foreach (Column column in columnlist)
            {
                if (String.Compare(column.ColumnName, columnname,true) == 0) return column;
            }
            return null;
        }

        /// <summary>
        /// Returns the first visible entry in configuration order, stepping over null entries.
        /// Returns null when every column is hidden.
        /// </summary>
        public Column GetFirstVisibleColumn()
        {
            List<Column> columnList = this.GetColumnList();
            foreach (Column column in columnList)
            {
                if (null != column && column.IsVisible)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetColumn, run over the current configured list.
        /// </summary>
        public Column GetColumnByName(string columnname)
        {
            List<Column> columnlist = this.GetColumnList();
            return GetColumn(columnlist, columnname);

        }
        public Column GetColumnByDisplay(string displayname)
        {
            List<Column> columnlist = this.GetColumnList();          
            return GetColumnByDisplay(columnlist, displayname);

        }

        /// <summary>
        /// Looks up in three passes, each returning the first hit: original display name, then
        /// localized display name, then, for the text TagName, the column whose ColumnName is name.
        /// For example, "tagname" with no display-name match returns the name column.
        /// </summary>
        public Column GetColumnByDisplay(List<Column> columnlist, string displayname)
        {
            displayname = displayname.Trim();
            foreach (Column column in columnlist)
            {
                if (String.Compare(column.OriginalDisplayName, displayname, true) == 0)
                {
                    return column;
                }
            }
            foreach (Column column in columnlist)
            {
                if (String.Compare(column.DisplayName, displayname, true) == 0)
                {
                    return column;
                }
            }
            if (String.Compare(displayname, "TagName", true) == 0)
            {
                foreach (Column column in columnlist)
                {
                    if (String.Compare(column.ColumnName, "name", true) == 0)
                    {
                        return column;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always false for grids that are not distributed-alarm grids, whatever the configuration
        /// says. Otherwise true when a column named currentvalue or quality, in any letter case, is
        /// visible.
        /// </summary>
        public bool IsCurrentValueOrQualityVisible()
        {
            if (!GridControl.IsDistributeAlarm())
            {
                return false;
            }
            List<Column> columnlist = this.GetColumnList();
            foreach(Column column in columnlist)
            {
                if (String.Compare(column.ColumnName, "currentvalue", true) == 0 ||
                    String.Compare(column.ColumnName, "quality", true) == 0)
                {
                    if (column.IsVisible)
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Same test as IsCurrentValueOrQualityVisible, but it looks only at currentvalue.
        /// </summary>
        public bool IsCurrentValueVisible()
        {
            if (!GridControl.IsDistributeAlarm())
            {
                return false;
            }
            List<Column> columnlist = this.GetColumnList();
            foreach (Column column in columnlist)
            {
                if (String.Compare(column.ColumnName, "currentvalue", true) == 0)
                {
                    if (column.IsVisible)
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Returns false when any column's display name is empty or whitespace, or when no column
        /// is visible. An empty or missing column list throws from GetColumnList instead of
        /// returning false, and a null DisplayName throws NullReferenceException.
        /// </summary>
        internal bool Validate()
        {
            bool hasVisibleColumn = false;
            List<Column> columnlist = this.GetColumnList();
            foreach (Column column in columnlist)
            {
                if (column.DisplayName.Trim() == "") return false;

                if (column.IsVisible) hasVisibleColumn = true;
            }
            
            if (!hasVisibleColumn) return false;

            return true;
        }
    }
}
