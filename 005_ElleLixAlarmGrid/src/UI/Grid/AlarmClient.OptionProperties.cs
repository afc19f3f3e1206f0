using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Localization;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Common;
using ElleLix.AlarmGrid.Mediator;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.GridManagerFactory;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.AlarmGrid.UI.Shared.Context;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid
{
    /// <summary>
    /// Master class of the Alarm events Client.
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged,
        IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {     
        #region Contain Color Properties

        /// <summary>
        /// Contain Alarm color property
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AlarmColor")]
        [Browsable(false)]
        public AlarmColor AlarmColor
        {
            get
            {
                // Without an assigned object, a new default instance is returned on every call and
                // is not stored. Changes made to that returned object are not kept and raise no
                // ColorChanged.
                if (m_AlarmColor == null)
                    return new AlarmColor();
                else
                    return m_AlarmColor;
            }
            set
            {
                this.m_AlarmColor = value;
                // Subscribing to the assigned object makes its later changes reach ColorChanged.
                // The direct call applies the new colors at once. The value must not be null,
                // because accessing its event would throw NullReferenceException.
                this.m_AlarmColor.ColorEvent += ColorChanged;
                ColorChanged(ColorProperties.AlarmColor);                
            }
        }


        /// <summary>
        /// Contain Event color property
        /// </summary>
        [NeedSerialize("AlarmControlGrid.EventColor")]
        [Browsable(false)]
        public EventColor EventColor
        {
            get
            {
                if (m_EventColor == null)
                    return new EventColor();
                else
                    return m_EventColor;
            }
            set
            {
                m_EventColor = value; 
                // Same pattern as AlarmColor: a null value throws here, and the direct call
                // applies the colors at once.
                this.m_EventColor.ColorEvent += ColorChanged;
                ColorChanged(ColorProperties.EventColor);                

            }
        }
        /// <summary>
        /// Contain heading color property
        /// </summary>
        [NeedSerialize("AlarmControlGrid.HeadingColor")]
        [Browsable(false)]
        public HeadingColor HeadingColor
        {
            get
            {
                if (m_HeadingColor == null)
                    return new HeadingColor();
                else
                    return m_HeadingColor;
            }
            set
            {
                m_HeadingColor = value;
                // Same pattern as AlarmColor: a null value throws here, and the direct call
                // applies the colors at once.
                this.m_HeadingColor.ColorEvent += ColorChanged;
                ColorChanged(ColorProperties.HeadingColor);
           
            }
        }
        /// <summary>
        /// Contain shelve color property
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShelveColor")]
        [Browsable(false)]
        public ShelveColor ShelveColor
        {
            get
            {
                // Unlike the other color properties, this returns the field as is, including null.
                // It raises no color change.
                return shelveColor;
            }
            set
            {
                shelveColor = value;
           
            }
        }


        #endregion

        #region Contain FlashUnAckAlarms

        /// <summary>
        /// Attribute indicates whether to flash of the unacknowledged alarms 
        /// flash on and off until they are acknowledged or return to the normal state.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.FlashUnAckAlarms")]
        [Browsable(false)]
        public bool FlashUnAckAlarms
        {
            get
            {
                return m_FlashUnAckAlarms;
            }

            set
            {
                // The value is stored before the loading check, so it is kept during the
                // design-time load. Only the timer decision is deferred.
                m_FlashUnAckAlarms = value;

                //Do this after the design-time load is complete or runtime
                if (isLoading)
                    return;


                // Flashing runs only at runtime, in a distribute mode, with at least one row. In
                // every other case the timer is stopped.
                if (m_FlashUnAckAlarms && !DesignTimeMode && IsDistributeAlarm() && RowCount > 0)
                {
                    m_TimerManager.StartFlashUnAckTimer(1);
                }
                else
                {
                    m_TimerManager.StopFlashUnAckTimer();
                    // The normal color for unacknowledged rows is reapplied after the timer stops.
                    m_ColorManager.SetNormalColor4Unack();
                }
                this.Invalidate();
            }
        }

        #endregion

        #region Contain ShowHeading

        /// <summary>
        /// Attribute indicates whether to show the headings of columns
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShowHeading")]
        [Browsable(false)]
        public bool ShowHeading
        {
            get
            {
                return m_ShowHeading;
            }
            set
            {

                m_ShowHeading = value;


                // Unlike ShowGroupByHeader, this is applied at design time as well as at runtime.
                m_RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.ShowHeading);
                this.Invalidate();
            }
        }

        #endregion

        #region Contain ShowGroupByHeader

        /// <summary>
        /// Attribute indicates whether to show the group-by header
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShowGroupByHeader")]
        [Browsable(false)]
        public bool ShowGroupByHeader
        {
            get
            {
                return m_ShowGroupByHeader;
            }
            set
            {
                m_ShowGroupByHeader = value;
                // IPTS 177842.  Do not attempt to call ChangeGridBasic with grdEAC when it hasn't been instantiated and trying to obtain its layout.
                if (!DesignTimeMode)
                {
                    // At design time the value is only stored. It takes effect when the grid
                    // applies it at runtime.
                    m_RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.ShowGroupByHeader);
                    this.Invalidate();                    
                }
            }
        }

        #endregion

        #region Contain ShowStatusBar

        /// <summary>
        /// Attribute indicates whether to show the status of Alarm bar
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShowStatusBar")]
        [Browsable(false)]
        public bool ShowStatusBar
        {
            get
            {
                return m_ShowStatusBar;
            }
            set
            {

                m_ShowStatusBar = value;              

                staAlarmStatusBar.Visible = value;
                // Showing or hiding the status bar changes the space left for the grid. The resize
                // handler is called directly with null arguments, so it must not depend on sender
                // or event arguments.
                this.AlarmControlGrid_Resize(null, null);
                this.Invalidate();
            }
        }

        #endregion

        #region Contain ShowGrid

        /// <summary>
        /// Attribute indicates whether to show the borders of the grid
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShowGrid")]
        [Browsable(false)]
        public bool ShowGrid
        {
            get
            {
                return m_ShowGrid;
            }
            set
            {

                m_ShowGrid = value;
                m_RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.ShowGrid);
                this.Invalidate();
            }
        }

        #endregion

        #region Contain NoRecordMessage

        /// <summary>
        /// Attribute indicates If no data display because of filtering or user's action, 
        /// what message show on the grid
        /// </summary>
        [NeedSerialize("AlarmControlGrid.NoRecordMessage")]
        [Browsable(false)]
        public NoRecordsMessage NoRecordsMessage
        {
            get
            {
                return m_NoRecordsMessage;

            }
            set
            {
                m_NoRecordsMessage = value;
            }
        }

        #endregion

        #region Contain ShowContextMenu

        /// <summary>
        /// Attribute indicates whether to show the right-click menu
        /// </summary>
        [NeedSerialize("AlarmControlGrid.ShowContextMenu")]
        [Browsable(false)]
        public bool ShowContextMenu
        {
            get
            {
                return m_ShowContextMenu;

            }
            set
            {
                m_ShowContextMenu = value;
            }
        }
        #endregion

        #region Contain QueryStartup

        /// <summary>
        /// Attribute indicates whether to query historyh data when the visualization startup
        /// </summary>
        [NeedSerialize("AlarmControlGrid.QueryStartup")]
        [Browsable(false)]
        public bool QueryStartup
        {
            get
            {
                return m_QueryStartup;

            }
            set
            {
                m_QueryStartup = value;
            }
        }
        #endregion

        #region Contain HideErrors

        /// <summary>
        /// Attribute indicates whether to hide error messages of Alarm Client
        /// </summary>
        [NeedSerialize("AlarmControlGrid.HideErrors")]
        [Browsable(false)]
        public bool HideErrors
        {
            get
            {
                return m_HideErrors;

            }
            set
            {
                m_HideErrors = value;
            }
        }
        #endregion

        #region Contain RetainHidden

        /// <summary>
        /// Attribute indicates whether to hide the alarms that are hidden by hide rule.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.RetainHidden")]
        [Browsable(false)]
        public bool RetainHidden
        {
            get
            {
                return m_RetainHidden;

            }
            set
            {
                m_RetainHidden = value;
            }
        }
        #endregion

        #region Contain AutoScroll

        /// <summary>
        /// Attribute indicates whether to scroll the grid automatically to the most recent
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AutoScroll")]
        [Browsable(false)]
        public bool AutoScroll
        {
            get
            {
                return m_AutoScroll;

            }
            set
            {
                m_AutoScroll = value;
            }
        }
        #endregion

        #region Contain DisableFileBrowsing

        /// <summary>
        /// Attribute indicates whether to export disable or not
        /// </summary>
        [NeedSerialize("AlarmControlGrid.DisableFileBrowsing")]
        [Browsable(false)]
        public bool DisableFileBrowsing
        {
            get
            {
                return m_DisableFileBrowsing;

            }
            set
            {
                m_DisableFileBrowsing = value;
            }
        }
        #endregion

        #region Contain AlaramQueryChagneAtDesignTime
        /// <summary>
        /// Attribute indicates whether AlarmClient has done some operation (like change column, change queryies)
        /// which can make a balk DataSource type unavailable.
        /// There are three scenario which will set parameter set to false after generation.
        /// (1) When switching data source mode. Typically,after switching mode, DataSource packge must be generated.
        /// (2)  After build DataSource packge, the balk DataSource type is 
        /// (3) When saving custom attribut uder balk DataSource Mode, DataSource package will be generated automatically.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AlaramQueryChagneAtDesignTime")]
        [Browsable(false)]
        internal bool AlaramQueryChangeAtDesignTime
        {
            get
            {
                return m_AlaramQueryChangeAtDesignTime;
            }
            set
            {
                m_AlaramQueryChangeAtDesignTime = value;
            }
        }
        #endregion

        #region Contain SaveUserQueriesNFilters

        /// <summary>
        /// Attribute indicates whether to save user queries and filters.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.SaveUserQueryFilter")]
        [Browsable(false)]
        public bool SaveUserQueryFilter
        {
            get
            {
                return m_SaveUserQueriesNFilters;

            }
            set
            {
                m_SaveUserQueriesNFilters = value;
            }
        }


        /// <summary>
        /// A property defines the saving file path of user queries and filters
        /// </summary>
        [NeedSerialize("AlarmControlGrid.UserQueryFilterFilePath")]
        [Browsable(false)]
        public string UserQueryFilterFilePath
        {
            get
            {
                return m_SaveUserQNFPath;
            }
            set
            {
                m_SaveUserQNFPath = value;
            }
        }
        #endregion

        #region Contain RowSelection

        /// <summary>
        /// Attribute indicates the selectable rows of the grid..
        /// </summary>
        [NeedSerialize("AlarmControlGrid.RowSelection")]
        [Browsable(false)]
        public string RowSelection
        {
            get
            {

                // Null is reported as an empty string, so callers need no null check.
                if (m_RowSelection == null)
                    return "";
                else
                    return m_RowSelection;
            }
            set
            {
                m_RowSelection = value;
                // This is applied in every mode, including at design time.
                m_RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.RowSelection);
                this.Invalidate();

            }
        }
        #endregion

        #region Contain AllowColumnResize

        /// <summary>
        /// Attribute indicates whether to allow column resize or not
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AllowColumnResize")]
        [Browsable(false)]
        public bool AllowColumnResize
        {
            get
            {
                return m_AllowColumnResize;

            }
            set
            {
                m_AllowColumnResize = value;
                m_RuntimeBehaviorManager.ChangeGridBasic(RuntimeBehaviorProperties.AllowColumnResize);
                this.Invalidate();

            }
        }
        #endregion

        #region Contain AutoResumeDuration
        /// <summary>
        /// Returns the raw field, including -1, which the public getter maps to 0.
        /// </summary>
        internal int AutoResumeDurationInternal
        {
            get 
            { 
                return m_AutoResumeDuration; 
            }
        }

        /// <summary>
        /// Attribute indicates the auto resume duration.The auto resume duration periods set how
        /// long the Alarm Client into a pause or frozen state. The Alarm Client will automatically
        /// continue scrolling at the end of the set period.
        /// </summary>
        [NeedSerialize("AlarmControlGrid.AutoResumeDuration")]
        [Browsable(false)]
        public int AutoResumeDuration
        {
            get
            {
                // The stored value -1 is reported as 0 to callers of the public property.
                // AutoResumeDurationInternal still exposes the raw value.
                if (m_AutoResumeDuration == -1)
                {
                    return 0;
                }
                return m_AutoResumeDuration;
                
            }
            set
            {
                m_AutoResumeDuration = value;
                // Timer should not start during configuration
                if (m_AutoResumeDuration > 0 && !DesignTimeMode && m_AlarmStatusManager.IsFrozen())
                {
                    m_TimerManager.StartAutoResumeTimer(m_AutoResumeDuration);
                }
                else
                {
                    m_TimerManager.StopAutoResumeTimer();
                    // A duration of 0 at runtime while frozen resumes scrolling at once. A
                    // negative value such as -1 only stops the timer and leaves the grid frozen.
                    if (m_AutoResumeDuration == 0 && !DesignTimeMode && m_AlarmStatusManager.IsFrozen())
                        m_RuntimeBehaviorManager.UnFreezeAlarms();
                }

                this.Invalidate();
            }
        }
        #endregion              
       
        /// <summary>
        /// ColumnsManager class use to do all processing related to columns.
        /// </summary>
        [Browsable(false)]
        internal ColumnsManager ColumnsManager
        {
            get { return m_ColumnsManager; }
        }

        /// <summary>
        /// HideRuleManager class use to do all processing related to hide rules.
        /// </summary>
        [Browsable(false)]
        internal HideRuleManager HideRuleManager
        {
            get { return m_HideRuleManager; }
        }

        /// <summary>
        /// SortingManager class use to do all processing related to sorting grid.
        /// </summary>
        [Browsable(false)]
        internal SortingManager SortingManager
        {
            get { return m_SortingManager; }
        }

        /// <summary>
        /// AlarmStatusManager class use to do all processing related to get the statistical information of Alarm.
        /// </summary>
        [Browsable(false)]
        internal AlarmStatusManager AlarmStatusManager
        {
            get {return m_AlarmStatusManager;}
        }

        /// <summary>
        /// ColorManager class use to do all processing related to set the related color of grid.
        /// </summary>
        [Browsable(false)]
        internal ColorManager ColorManager
        {
            get { return m_ColorManager; }
        }	   

        /// <summary>
        /// Get the Main Control AlarmGrid
        /// </summary>
        internal UltraGrid GetGridEAC()
        {
            return grdEAC;
        }

        /// <summary>
        /// Get the Control's UltraDataSource
        /// </summary>
        internal UltraDataSource GetGridDataSource()
        {
            return ultraDataSource1;
        }

        /// <summary>
        /// Get the control's StatusBar
        /// </summary>
        internal AlarmStatusBar GetStatusBar()
        {
            return staAlarmStatusBar;
        }

        /// <summary>
        /// Class used to build the grid
        /// </summary>
        [Browsable(false)]
        internal IGridMgr GridManager
        {
            get
            {
                return gridMgr;
            }
        }

        /// <summary>
        /// Class used to set the time format of displayed alarms
        /// </summary>
        [Browsable(false)]
        internal TimeFormatManager TimeFormatManager
        {
            get
            {
                return m_TimeFormatManager;
            }
        }

        /// <summary>
        /// Class used to set the behavior of grid alarms at runtime
        /// </summary>
        [Browsable(false)]
        internal RuntimeBehaviorManager RuntimeBehaviorManager
        {
            get
            {
                return m_RuntimeBehaviorManager;
            }
        }

        /// <summary>
        /// Context is like a bag, contains runtime parameters such as filters.
        /// </summary>
        [Browsable(false)]
        internal IContext UIContext
        {
            get
            {
                return m_UIContext;
            }
        }

        /// <summary>
        /// Specify whether it is a live mode or a distribute mode.
        /// </summary>
        [Browsable(false)]
        internal bool IsDistributeAlarm()
        {
            // Only RealtimeWithHistInterface and Repository count as distribute modes. Every other
            // ClientMode value gives false.
            if ((ClientMode == (int)(AlarmClientMode.RealtimeWithHistInterface)) ||
                (ClientMode == (int)(AlarmClientMode.Repository)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Notify AlarmClient the mode was changed
        /// </summary>
        internal void AlarmModeChanged()
        {
            // modeChanged is null when nothing has subscribed, and invoking it then would throw
            // NullReferenceException.
            if (modeChanged != null)
            {
                modeChanged();
            }
        }

        /// <summary>
        /// Get the default column list and save to UI context
        /// </summary>
        internal void GetDefaultColumnList()
        {
            // Reuses the existing ConfigInformation so its other settings are kept. Only the
            // column list is replaced.
            ConfigInformation data = this.m_UIContext.GetParameter(ContextKey.ConfigInfo.ToString()) as ConfigInformation;
            if (data == null)
            {
                data = new ConfigInformation();
            }

            data.ColumnList = BuildDefaultColumnList();

            // The existing entry is removed before the updated object is added under the same key.
            if (m_UIContext.GetParameter(ContextKey.ConfigInfo.ToString()) != null)
            {
                m_UIContext.DeleteParameter(ContextKey.ConfigInfo.ToString());
            }

            m_UIContext.AddParameter(ContextKey.ConfigInfo.ToString(), data);
        }

        /// <summary>
        /// During user changes retrieval provider between 
        /// GRPC or REST, the list of columns that are defined for each
        /// query should be updated.
        /// </summary>
        internal void UpdateColumnList()
        {
            // Need to reflect any new column changes as defined by REST or GRPC

            // Avoid triggering warning messages during data type resolution when mode changed
            if (columnsDetailsControl != null)
            {
                // The flag is passed on before the property change is raised, so the control
                // already has it when listeners react.
                columnsDetailsControl.isRuntimeModeChanged = isRuntimeModeChanged;
            }

            OnPropertyChanged("RetrieveUsingREST");
        }

        /// <summary>
        /// Get the default column list based on the exisitng config info. 
        /// Modify the state of the InAlarm and AckState columns.      
        /// </summary>
        internal void ModifyColumnList()
        {
            // Reuses the existing ConfigInformation, falling back to a new one, so its other
            // settings survive the column rebuild.
            ConfigInformation data = this.m_UIContext.GetParameter(ContextKey.ConfigInfo.ToString()) as ConfigInformation;
            if (data == null)
            {
                data = new ConfigInformation();
            }

            var oldColumnList = new List<Column>();
            // This holds the reference to the previous list. BuildDefaultColumnList below replaces
            // data.ColumnList, so the old entries stay readable for the copy.
            oldColumnList = data.ColumnList;

            // Needs to be updated since changing the runtime retrieval provider
            // may affect the columns that are shown
            data.ColumnList = BuildDefaultColumnList();


            // Copies the first m_columns entries of the previous list over the new defaults, while
            // later positions keep the defaults. Both lists must hold at least m_columns items, or
            // the indexer throws ArgumentOutOfRangeException. For example, with m_columns = 5,
            // indexes 0–4 keep the old Column objects.
            for (var i = 0; i < m_columns; i++)
            {
                data.ColumnList[i] = oldColumnList[i];
            }

            // SingleOrDefault throws if more than one column matches case-insensitively. Hiding
            // happens after the copy, so even a copied InAlarm column ends up hidden.
            var columnInAlarm = data.ColumnList.SingleOrDefault(x => x.ColumnName.Equals("InAlarm", StringComparison.OrdinalIgnoreCase));

            if (columnInAlarm != null)
            {
                columnInAlarm.IsVisible = false;
            }

            // The same rules as for InAlarm apply: more than one match throws, and the hide
            // overrides the copied state.
            var columnAckState = data.ColumnList.SingleOrDefault(x => x.ColumnName.Equals("AckState", StringComparison.OrdinalIgnoreCase));

            if (columnAckState != null)
            {
                columnAckState.IsVisible = false;
            }

            // The existing entry is removed before the updated object is added under the same key.
            if (m_UIContext.GetParameter(ContextKey.ConfigInfo.ToString()) != null)
            {
                m_UIContext.DeleteParameter(ContextKey.ConfigInfo.ToString());
            }

            m_UIContext.AddParameter(ContextKey.ConfigInfo.ToString(), data);
        }

        /// <summary>
        /// Code to determine whether the active view is Advanced with security or not
        /// </summary>
        /// <returns></returns>
        internal bool IsAdvancedWithSecurityApp() 
        {
            // Returns true only when every check passes: an InTouch path is found, the ini view
            // setting equals ActiveView.Modern, the OS security setting equals
            // OsSecurity.NotSecured, and the repository entry is not empty. Any other result, or
            // any exception while reading, gives false.
            try
            {
                uint isOsSearch;
                uint valueOfIsOsSecurity = 0;
                string isMr = string.Empty;
                // An empty or null path skips every ini read, and the method returns false.
                string IntouchPath = AlmCmtLocalization.GetIntouchPath();
                // The capacity here must match the size passed to GetPrivateProfileString below.
                // Changing one without the other lets the call be told the buffer is larger than
                // it is.
                StringBuilder sBuffer = new StringBuilder(32767);
                if (!string.IsNullOrEmpty(IntouchPath))
                {
                    string iniPath = Path.Combine(IntouchPath, INTOUCH_INI);

                    //This if condition is to see if ActiveView is Modern(3)
                    isOsSearch = NativeMethods.GetPrivateProfileInt(INTOUCH, IDEMANAGEDAPP, 0, iniPath);
                    // GetPrivateProfileInt returns the supplied default when the key or file is
                    // missing, so an absent setting is compared as 0.
                    if(isOsSearch == (uint)(ActiveView.Modern))
                    {
                        //isOsSecurity returns 0 (Checkbox is disabled) 
                        //returns 1 (Checkbox is enabled)
                        //isOsSecurity is disabled by default
                        valueOfIsOsSecurity = NativeMethods.GetPrivateProfileInt(INTOUCH, ISOSSECUIRTY, 0, iniPath);

                        //If isOSSecurity is checked (enabled) that means it isSecured, otherwise not secured
                        if(valueOfIsOsSecurity == (uint)(OsSecurity.NotSecured))
                        {                            
                            // The default is an empty string, so a missing key leaves the buffer
                            // empty, isMr has length 0, and the method returns false.
                            NativeMethods.GetPrivateProfileString(INTOUCH, MODERNREPOSITORY, "", sBuffer, 32767, iniPath);
                            isMr = sBuffer.ToString();

                            //Parameter is () when user didn't enter something
                            //And parameter length is 0 in that case
                            return (isMr.Length > 0);
                        }
                    }
                }
            }
            catch
            {
            }

            //If none of these conditions are met return false
            return false;
        }

        /// <summary>
        /// Returns true when the historical filter text contains LIKE in any letter case. For
        /// example, "Area like 'Tank%'" gives true. A null filter or null FilterValue throws inside
        /// the try block, and the result is false.
        /// </summary>
        internal bool IsSQLInteraceEnabled()
        {
            
            try
            {
                Filter historicalFilter = GetHistoricalQuery();

                string queryFilter = historicalFilter.FilterValue;
                // This is a plain substring test on the upper-cased text. It checks for the word
                // anywhere in the filter, not only as an operator.
                return queryFilter.ToUpper().Contains("LIKE");
            }
            catch (Exception)
            {
                //Do nothing
            }
            return false;
        }
    }
}
