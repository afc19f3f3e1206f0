/*
 * Edits an alarm grid's client mode on a property page. A five-entry combo box picks current,
 * recent or one of three historical modes, and one of two child query-setting controls is shown to
 * match. Assigning GridControl loads the grid's stored mode into the combo. The combo's change
 * handler then checks the active filter, refreshes columns, switches REST retrieval and stages an
 * AlarmModeEntity in the grid's UI context. SaveData, called by Commit, builds a new entity from
 * both child controls and assigns it to the grid. Cancel restores the REST flag and column
 * snapshot taken when the grid was assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElleLix.Visualization.GraphicLibraryPublic;
using System.ComponentModel;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.UnredoEntity;

using ElleLix.AlarmGrid.Common.Data;

using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    internal class AlarmModeControl : UserControl, IBaseControl, ICustomConfigurationControl
    {
        /// <summary>
        /// Last accepted mode. The change handler compares the new selection against it to decide
        /// on column refreshes and filter checks, and only updates it once the switch is accepted.
        /// </summary>
        private AlarmControlType m_AlarmControlType;
        private ComboBox cmbClientMode;
        private DistributeQuerySettingControl ctlDistributeQuerySettingControl;
        private DBQuerySettingControl ctlDBQuerySettingControl;
        private Panel panel1;
        public Label lblClientMode;
        private AlarmClient m_gridControl = null;
        /// <summary>
        /// Set only by Validate and reported through HasErrors.
        /// </summary>
        private bool m_haserror = false;
        private IContainer components = null;

        // FACTORY ASSIGNETS YOU THE GRID
        private AlarmModeControl()
        {
            InitializeComponent();
        }

        public AlarmModeControl(AlarmClient alarmControlGrid)
        {
            InitializeComponent();
            // Runs after InitializeComponent has wired the combo handler, so the LoadData call
            // inside the setter can raise it with m_gridControl already set.
            GridControl = alarmControlGrid;
        }
        
        private void cmbClientMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            AlarmControlType type;
            // The flag is captured before the switch overwrites it, so columns are rebuilt only
            // when the change crosses between live and historical modes.
            bool isHistoricModeBeforeChangeMode = GridControl.isHistoricalMode;
            switch (cmbClientMode.SelectedIndex)
            {
                // These cases must follow the item order added in InitializeComponent: indices 0
                // and 1 are live modes, and indices 2 to 4 are historical. An index of -1 falls to
                // default and acts as CurrentAlarms.
                case 0:
                    type = AlarmControlType.CurrentAlarms;
                    GridControl.isHistoricalMode = false;
                    break;
                case 1:
                    type = AlarmControlType.RecentAlarmsAndEvents;
                    GridControl.isHistoricalMode = false;
                    break;
                case 2:
                    type = AlarmControlType.HistoricalAlarms;
                    GridControl.isHistoricalMode = true;
                    break;
                case 3:
                    type = AlarmControlType.HistoricalEvents;
                    GridControl.isHistoricalMode = true;
                    break;
                case 4:
                    type = AlarmControlType.HistoricalAlarmsAndEvents;
                    GridControl.isHistoricalMode = true;
                    break;
                default:
                    type = AlarmControlType.CurrentAlarms;
                    GridControl.isHistoricalMode = false;
                    break;
            }

            // Update the Column List based on Alarm Mode.
            if (m_AlarmControlType != type && (isHistoricModeBeforeChangeMode != GridControl.isHistoricalMode))
            {
                m_gridControl.AlarmModeChanged();
                m_gridControl.ModifyColumnList();
                m_gridControl.UpdateColumnList();
            }

            // Verify filter in case they select an invalid filter first, then change the mode
            Filter filter;
            // A staged temporary filter takes priority. Picking it up also marks the query as
            // changed, so later reads use UpdatedAlarmQuery. Without one, the edited query is used
            // if flagged, otherwise the saved default filter.
            if (GridControl.UIContext.GetParameter(ContextKey.TempDefaultFilter.ToString()) == null)
            {
                if (!GridControl.bAlarmQueryChanged)
                    filter = GridControl.QueryFilters.DefaultFilter;
                else
                    filter = GridControl.UpdatedAlarmQuery;
            }
            else
            {
                filter = (Filter)GridControl.UIContext.GetParameter(ContextKey.TempDefaultFilter.ToString());
                GridControl.UpdatedAlarmQuery = filter;
                GridControl.bAlarmQueryChanged = true;
            }

            // Only a move from a historical mode back to a live mode checks the filter against the
            // grid's current columns. A failing filter with blank criteria is still allowed
            // through.
            if ((type == AlarmControlType.CurrentAlarms || type == AlarmControlType.RecentAlarmsAndEvents) &&
                (m_AlarmControlType == AlarmControlType.HistoricalAlarms ||
                 m_AlarmControlType == AlarmControlType.HistoricalEvents ||
                 m_AlarmControlType == AlarmControlType.HistoricalAlarmsAndEvents) )
            {
                QueryFilterConverter filterParser = new QueryFilterConverter(GridControl.ColumnsManager.GetColumnList());
                if (!filterParser.ValidateFilter(filter))
                {
                    if (filter.FilterCriteria.Trim() != "")
                    {
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_UnableToSwitchAlarmMode", new object[] { type.ToString() }));
                        // The revert assumes each mode's integer value is one more than its combo
                        // index. Setting SelectedIndex re-enters this handler for the old entry,
                        // and this call then returns before m_AlarmControlType or the staged
                        // entity change.
                        cmbClientMode.SelectedIndex = (int)m_AlarmControlType - 1;
                        return;
                    }
                }
            }
            else
            {
                if ((m_AlarmControlType == AlarmControlType.CurrentAlarms || m_AlarmControlType == AlarmControlType.RecentAlarmsAndEvents) &&
                   (type == AlarmControlType.HistoricalAlarms ||
                   type == AlarmControlType.HistoricalEvents || 
                   type == AlarmControlType.HistoricalAlarmsAndEvents))
                {
                    // Moving from a live mode to a historical one drops any staged temporary
                    // default filter.
                    GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
                }
            }
            

            m_AlarmControlType = type;
            ChangeMode(type);

            AlarmModeEntity alarmMode = new AlarmModeEntity(GridControl);
            alarmMode.ClientMode = cmbClientMode.SelectedIndex;
            // Stages the combo index, not the enum value, as ClientMode. SaveData later stores the
            // enum value instead.
            GridControl.UIContext.AddParameter(ContextKey.TempClientModeEntity.ToString(), alarmMode);

            // Types whose integer value is at most 2 turn REST retrieval off. If it was on, the
            // default column list is rebuilt and IsRESTflagChanged is raised, so SaveData rebinds
            // columns.
            if ((int)type <= 2)
            {
                // If we changed from REST to Other mode throw flag for column BuildDefaultColumnList
                if (GridControl.RetrieveUsingREST)
                {
                    GridControl.IsRESTflagChanged = true;
                    GridControl.BuildDefaultColumnList();
                }
                GridControl.RetrieveUsingREST = false;
            }
            else
            {
                // For the other types, REST is switched on only when the grid's database is named
                // "History Blocks", compared case-insensitively in the current culture.
                if (GridControl.Database.Name.Equals("History Blocks", StringComparison.CurrentCultureIgnoreCase) && !GridControl.RetrieveUsingREST)
                {
                    GridControl.RetrieveUsingREST = true;
                    GridControl.IsRESTflagChanged = true;                    
                }                    
            }
        }
        
        /// <summary>
        /// Uses the combo index, not the type argument. Indices 0 and 1 show the distribute control
        /// and 2 to 4 show the DB control, so one is visible at a time.
        /// </summary>
        private void ChangeMode(AlarmControlType type)
        {
            ctlDistributeQuerySettingControl.Visible = (cmbClientMode.SelectedIndex < 2);
            ctlDBQuerySettingControl.Visible = (cmbClientMode.SelectedIndex > 1);
        }

        public void LoadData()
        {
            // Each mode is set before the combo, so the change handler sees no mode change. A
            // ClientMode that matches none of the five types leaves the combo selection unchanged.
            m_AlarmControlType = (AlarmControlType)GridControl.ClientMode;
            ctlDistributeQuerySettingControl.LoadData(GridControl);
            ctlDBQuerySettingControl.LoadData(GridControl);

            if (m_AlarmControlType == AlarmControlType.CurrentAlarms)
                cmbClientMode.SelectedIndex = 0;

            if (m_AlarmControlType == AlarmControlType.RecentAlarmsAndEvents)
                cmbClientMode.SelectedIndex = 1;

            if (m_AlarmControlType == AlarmControlType.HistoricalAlarms)
                cmbClientMode.SelectedIndex = 2;

            if (m_AlarmControlType == AlarmControlType.HistoricalEvents)
                cmbClientMode.SelectedIndex = 3;

            if (m_AlarmControlType == AlarmControlType.HistoricalAlarmsAndEvents)
                cmbClientMode.SelectedIndex = 4;

            AlarmModeEntity alarmMode = new AlarmModeEntity(GridControl);
            alarmMode.ClientMode = cmbClientMode.SelectedIndex;
            GridControl.UIContext.AddParameter(ContextKey.TempClientModeEntity.ToString(), alarmMode);
        }

        /// <summary>
        /// Assembles a fresh AlarmModeEntity from both child controls and assigns it to the grid.
        /// Failures in either child save are swallowed, so the entity is assigned with whatever
        /// fields were filled before the exception.
        /// </summary>
        public void SaveData()
        {
            AlarmModeEntity alarmMode = new AlarmModeEntity(GridControl);
            // The enum is directly assigned as saving the decimal value
            alarmMode.ClientMode = (int)m_AlarmControlType;
            
            var isAlarmQueryChanged = false;
            try
            {
                ctlDistributeQuerySettingControl.SaveData(GridControl, ref alarmMode);
                // The query is reprocessed only when it differs from the grid's current entity or
                // REST retrieval is on.
                isAlarmQueryChanged = (alarmMode.AlarmQuery != GridControl.AlarmModeEntity.AlarmQuery);              

                // Bugzilla 39428: Only re-calculate query when Alarm Query is altered
                if (isAlarmQueryChanged || GridControl.RetrieveUsingREST)
                {

                    List<Column> columnList = GridControl.ColumnsManager.GetColumnList();

                    // Bugzilla 816662 - Check if Retrieve using REST, required column are present, return the REST columns, add them to manager.
                    if (GridControl.RetrieveUsingREST && columnList.Count < GridControl.BuildDefaultColumnList().Count)
                    {
                        columnList.AddRange(GridControl.RESTColumns);                    
                        GridControl.ColumnsManager.AddColumnListToContext(columnList);
                    }
                    QueryFilterConverter converter = new QueryFilterConverter(GridControl.ColumnsManager.GetColumnList());
                    if (converter.ValidateQueries(alarmMode.AlarmQuery))
                    {
                        // Only non-REST queries are converted into filter script for the default
                        // filter. In both cases the favorites' default filter is then synced to
                        // the default filter's criteria.
                        if (!GridControl.RetrieveUsingREST)
                        {
                            FilterRootNode filter = converter.ConvertQuery(alarmMode.AlarmQuery);
                            GridControl.QueryFilters.DefaultFilter.FilterCriteria = filter.GetScriptForSave();
                        }
                        if (m_gridControl.QueryFilters.DefaultFilter.FilterCriteria != m_gridControl.QueryFilters.FavoriteFilters.GetDefaultFilter().FilterCriteria)
                        {
                            m_gridControl.QueryFilters.FavoriteFilters.GetDefaultFilter().FilterCriteria = 
                                        m_gridControl.QueryFilters.DefaultFilter.FilterCriteria;
                        }                        
                    }
                }
            }
            catch
            {

            }
            
            try
            {
                ctlDBQuerySettingControl.SaveData(GridControl, ref alarmMode);
            }
            catch
            {

            }
          
            GridControl.AlarmModeEntity = alarmMode;

            // When the REST flag flipped, the column details are rebuilt from the default list
            // while keeping the previous sort column and order, then the columns are rebound.
            if (GridControl.IsRESTflagChanged)
            {
                ColumnsDetailEntity detail = new ColumnsDetailEntity();
                detail.ColumnList = GridControl.BuildDefaultColumnList();
                detail.SortColumn = GridControl.ColumnsDetailEntity.SortColumn;
                detail.SortOrder = GridControl.ColumnsDetailEntity.SortOrder;
                GridControl.ColumnsDetailEntity = detail;
                GridControl.ColumnsManager.BindColumns();                            
            }            

            // Clears the entity staged by the change handler and LoadData once it has been
            // committed to the grid.
            GridControl.UIContext.DeleteParameter(ContextKey.TempClientModeEntity.ToString());
        }

        #region IBaseControl Members

        public AlarmClient GridControl
        {
            get
            {
                return m_gridControl;
            }
            // Assigning loads the grid's settings into this control and snapshots the REST flag
            // for Cancel. The column snapshot is taken only if none exists yet, so an earlier
            // snapshot survives reassignment.
            set
            {
                m_gridControl = value;
                LoadData();
                m_gridControl.LastSavedRetrieveUsingREST = m_gridControl.RetrieveUsingREST;
                if (m_gridControl.LastSavedValues == null || m_gridControl.LastSavedValues.Count == 0)
                {
                    m_gridControl.LastSavedValues = m_gridControl.ColumnsManager.GetColumnList();
                }
            }
        }

        /// <summary>
        /// Restores the REST flag and columns only when a snapshot exists. Both staged context keys
        /// are always removed.
        /// </summary>
        public void Cancel()
        {
            if (GridControl.LastSavedValues != null)
            {
                GridControl.RetrieveUsingREST = GridControl.LastSavedRetrieveUsingREST;
                GridControl.ColumnsManager.AddColumnListToContext(GridControl.LastSavedValues);
            }
           
            GridControl.UIContext.DeleteParameter(ContextKey.TempClientModeEntity.ToString());
            GridControl.UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
        }

        /// <summary>
        /// Dropping the staged entity before LoadData makes the reload start from the grid's saved
        /// mode. In live modes it then calls the distribute control's txtAlarmQuery_Leave directly
        /// with null arguments.
        /// </summary>
        public void Clear()
        {
            GridControl.UIContext.DeleteParameter(ContextKey.TempClientModeEntity.ToString());
            LoadData();
            if (m_AlarmControlType == AlarmControlType.CurrentAlarms || m_AlarmControlType == AlarmControlType.RecentAlarmsAndEvents)
            {
                ctlDistributeQuerySettingControl.txtAlarmQuery_Leave(null,null);
            }
        }

        public void Commit()
        {
            SaveData();
            GridControl.UIContext.DeleteParameter(ContextKey.TempClientModeEntity.ToString());
        }

        public bool HasErrors
        {
            get
            {
                return m_haserror;
            }
        }

        #endregion

        #region ICustomConfigurationControl Members

        /// <summary>
        /// The editor site argument is not used. Loading is followed by the same visibility logic a
        /// VisibleChanged event would run.
        /// </summary>
        public void Initialize(ICustomConfigurationSite editorSite)
        {
            LoadData();
            AlarmModeControl_VisibleChanged(null, null);
        }

        public void UpdateThemeColors()
        {
        }

        /// <summary>
        /// Only the child for the active mode is checked. Errors are detected by exception, and any
        /// exception, whatever its type, sets HasErrors.
        /// </summary>
        public void Validate()
        {
            try
            {
                if (m_AlarmControlType == AlarmControlType.CurrentAlarms || m_AlarmControlType == AlarmControlType.RecentAlarmsAndEvents)
                    ctlDistributeQuerySettingControl.ValidateData();
                else
                    ctlDBQuerySettingControl.ValidateData();

                m_haserror = false;
            }
            catch ( Exception )
            {
                m_haserror = true;
            }
        }        

        #endregion

        // Bug number: 40845
        private void AlarmModeControl_VisibleChanged(object sender, EventArgs e)
        {
            // Forwards to the distribute control only while this control is visible and a live
            // mode is active.
            if (this.Visible)
            {
                if (m_AlarmControlType == AlarmControlType.CurrentAlarms || m_AlarmControlType == AlarmControlType.RecentAlarmsAndEvents)
                {
                    ctlDistributeQuerySettingControl.DistributeQuerySettingControl_VisibleChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// The five combo items come from resources in this order, and the change handler's case
        /// indices depend on it. The change handler is attached here, so selections made later by
        /// LoadData raise it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmModeControl));
            this.lblClientMode = new Label();
            this.cmbClientMode = new ComboBox();
            this.panel1 = new Panel();
            this.ctlDistributeQuerySettingControl = new DistributeQuerySettingControl();
            this.ctlDBQuerySettingControl = new DBQuerySettingControl();
            this.SuspendLayout();
            // 
            // lblClientMode
            // 
            resources.ApplyResources(this.lblClientMode, "lblClientMode");
            this.lblClientMode.Name = "lblClientMode";
            // 
            // cmbClientMode
            // 
            this.cmbClientMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbClientMode.FormattingEnabled = true;
            this.cmbClientMode.Items.AddRange(new object[] {
                resources.GetString("cmbClientMode.Items"),
                resources.GetString("cmbClientMode.Items1"),
                resources.GetString("cmbClientMode.Items2"),
                resources.GetString("cmbClientMode.Items3"),
                resources.GetString("cmbClientMode.Items4")});
            resources.ApplyResources(this.cmbClientMode, "cmbClientMode");
            this.cmbClientMode.Name = "cmbClientMode";
            this.cmbClientMode.SelectedIndexChanged += new EventHandler(this.cmbClientMode_SelectedIndexChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ctlDistributeQuerySettingControl
            // 
            resources.ApplyResources(this.ctlDistributeQuerySettingControl, "ctlDistributeQuerySettingControl");
            this.ctlDistributeQuerySettingControl.Name = "ctlDistributeQuerySettingControl";
            // 
            // ctlDBQuerySettingControl
            // 
            resources.ApplyResources(this.ctlDBQuerySettingControl, "ctlDBQuerySettingControl");
            this.ctlDBQuerySettingControl.Name = "ctlDBQuerySettingControl";
            // 
            // AlarmModeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cmbClientMode);
            this.Controls.Add(this.lblClientMode);
            this.Controls.Add(this.ctlDBQuerySettingControl);
            this.Controls.Add(this.ctlDistributeQuerySettingControl);
            this.Controls.Add(this.panel1);
            this.Name = "AlarmModeControl";
            this.VisibleChanged += new EventHandler(this.AlarmModeControl_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
