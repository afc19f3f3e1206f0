using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Timers;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.HistClient.Util;
using IUndoRedo = ElleLix.Visualization.GraphicLibraryPublic.IUndoRedo;
using ElleLix.HistClient.Database;
using ElleLix.AlarmGrid.Common.Localization;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.DatabaseAccess;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Methods;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Grid.Property;
using ElleLix.AlarmGrid.UI.Scripting;
using ElleLix.AlarmGrid.UI.Shared.Base;
using ElleLix.AlarmGrid.UI.Shared.Context;
using ElleLix.AlarmGrid.UI.Shared.Delegates;
using ElleLix.AlarmGrid.UI.Shared.Item;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.AlarmGrid.UI.Shared.Util;
using Common = ElleLix.AlarmGrid.Common.Constants;
using UIDefine = ElleLix.AlarmGrid.UI.Grid.Constants.Define;
using uiLogString = ElleLix.AlarmGrid.Common.Constants.UILogString;
using aaTimeRangePicker;
using ElleLix.AlarmGrid.UI.Scripting.AlarmClientMethods;
using ElleLix.AlarmGrid.Common.Util;
using Entity = ElleLix.AlarmGrid.Entity;
using System.Linq;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.ComponentModel.Design;
using System.Web.Script.Serialization;
using Infragistics.Win.UIElementOperations;
using System.ComponentModel.Design.Serialization;

namespace ElleLix.AlarmGrid.UI.Grid
{
    [ToolboxItem(typeof(EACToolboxItem))]
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl,
        IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {
        // Error code for access permission.
        public const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Win32 error code for a logon failure caused by an unknown user name or a bad password.
        /// </summary>
        public const int ERROR_LOGON_FAILURE = 1326;

        // default SQL server port number
        public const int DEFAULT_SQLPORT = 1433;

        #region Members
        /// <summary>
        /// Null until a caller stores column metadata. Readers of LastSavedValues must handle null.
        /// </summary>
        private List<ElleLix.AlarmGrid.Entity.Configuration.Column> lastSavedValues = null;
        private bool lastSavedRetrieveUsingREST = false;

        internal Entity.Configuration.Filter UpdatedAlarmQuery;

        private const string INTOUCH_INI = "INTOUCH.INI";
        private const string INTOUCH = "InTouch";
        private const string IDEMANAGEDAPP = "IdeManagedApp";
        private const string ISOSSECUIRTY = "EnableEACSecurityCheck";
        private const string MODERNREPOSITORY = "RepositoryName";

        private string m_HistInstDataDictName;

        public bool LastSavedRetrieveUsingREST
        {   
            get { return lastSavedRetrieveUsingREST; }
            set { lastSavedRetrieveUsingREST = value; }
        }
        /// <summary>
        /// This stores values for the columns
        /// These values contain custom sort, filter, hide, order metadata that must be restored on alarm mode change
        /// </summary>
        public List<Entity.Configuration.Column> LastSavedValues
        {
            get { return lastSavedValues; }
            set { lastSavedValues = value; }
        }

        /// <summary>
        /// CurrentServerName is exposed to VTA to check node status
        /// </summary>
        public string CurrentServerName { get; set; }

        /// <summary>
        /// Enable security check
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsEnableEACSecurityCheck { get; set; }

        /// <summary>
        /// Property to record if filter needs an update
        /// (more updates prevod than columns added)
        /// </summary>
        private bool m_ColumnFilterStatus = false;   
        /// <summary>
        /// Tells callers whether the column filter needs an update. The flag is only changed
        /// through SetColumnFilterStatus.
        /// </summary>
        public bool GetColumnFilterStatus()
        {
            return m_ColumnFilterStatus;   
        }
        public void SetColumnFilterStatus(bool flag)
        {
            m_ColumnFilterStatus = flag;
        }

        #region DataBinding
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// provides support for [Bindable] property in the DataSchema (e.g. AlarmClient, $user, [AckMessage] property = "$user.AckMessage")
        /// raised by the DesignerHost.CT_DataBindingNotify event (see WinformClientHost.cs)
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // copy the EventHandler instance from PropertyChanged to an instance variable to avoid the thread race condition
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            // The handler is copied to a local before the null test, so a subscriber removed on
            // another thread between the test and the call cannot cause a NullReferenceException.
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// bFromQueryFav is used to check if queryfavorites is loaded from query
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool BFromQueryFav
        {
            get
            {
                return bFromQueryFav;
            }
            set
            {
                bFromQueryFav = value;
            }
        }
        /// <summary>
        /// this property can be used for InTouch project.
        /// </summary>
        private bool isRuntimeModeChanged = false;
        /// <summary>
        /// designtime property 
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal bool DesignTimeMode
        {
            get
            {
                // While a graphic site is attached, its DesignMode wins. The setter then has no
                // visible effect; m_DesignTimeMode is only the fallback for when no site exists.
                if (m_graphicSite != null)
                    return m_graphicSite.DesignMode;
                else
                    return m_DesignTimeMode;
            }
            set
            {
                // Only changes the fallback value read when m_graphicSite is null.
                m_DesignTimeMode = value;
            }
        }
        /// <summary>
        /// Default Sort Column
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal string DefaultFirstSortColumn
        {
            get { return defaultFirstSortColumn; }
            set { defaultFirstSortColumn = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal string DefaultSecondSortColumn
        {
            get { return defaultSecondSortColumn; }
            set { defaultSecondSortColumn = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal string DefaultThirdSortColumn
        {
            get { return defaultThirdSortColumn; }
            set { defaultThirdSortColumn = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal string DefaultFourthSortColumn
        {
            get { return defaultFourthSortColumn; }
            set { defaultFourthSortColumn = value; }
        }
        /// <summary>
        /// Default Sort Order
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal bool DefaultFirstSortOrder
        {
            get { return defaultFirstSortOrder; }
            set { defaultFirstSortOrder = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal bool DefaultSecondSortOrder
        {
            get { return defaultSecondSortOrder; }
            set { defaultSecondSortOrder = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal bool DefaultThirdSortOrder
        {
            get { return defaultThirdSortOrder; }
            set { defaultThirdSortOrder = value; }
        }
        [System.ComponentModel.Browsable(false)]
        internal bool DefaultFourthSortOrder
        {
            get { return defaultFourthSortOrder; }
            set { defaultFourthSortOrder = value; }
        }

        /// <summary>
        /// overwrite the queries files with the default design-time .xml files.
        /// </summary>
        [NeedSerializeAttribute("AlarmControlGrid.OverwriteDesigntimeQueriesFilters")]
        [System.ComponentModel.Browsable(false)]
        internal bool OverwriteDesigntimeQueriesFilters
        {
            get { return m_OverwritedesigntimequeriesNfilters; }
            set { m_OverwritedesigntimequeriesNfilters = value; }
        }

        /// <summary>
        /// GetViewHandle() being replaced by this method for .NET 4.0 targeting
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetViewerHandle() 
        { 
            // Returns IntPtr.Zero until some instance has been constructed inside a "view"
            // process. After that it returns the handle stored by the most recently constructed
            // one.
            return m_ViewHandle;
        }
        #endregion

        #endregion

        #region Internal Members

        /// <summary>
        /// only set from the AlarmClientEditor when user changes the value
        /// </summary>
        internal bool bAlarmQueryChanged = false;

        // A pointer to the grid manager.
        private IGridMgr gridMgr = null;

        /// <summary>
        /// Lock object used by code in other parts of this class; it is created once per control.
        /// </summary>
        Object lockobj = new Object();

        #region grid states flags

        #region alarm counter

        // hide the alarms hidden by the filter row or having the state of Hide
        // due to an advance filter rule.
        private int m_hiddenAlarms = 0;

        // hide the alarms hidden by the filter row.
        private int m_hiddenAlarmFilters = 0;

        // total number of alarms(dataTable counts)
        private int m_totalAlarms = 0;

        // active alarm
        private int m_activeAlarms = 0;

        // actual query alarm (query from database or connection)
        private int m_actualQueryAlarms = 0;

        // new alarms count (DisplayColumns is NewState = new, color = orange)
        private int m_newAlarms = 0;

        // ack alarms
        private int m_ackAlarms = 0;

        //flashing index
        private int m_idxNewest = 0;
        
        #endregion

        // How many unack alarms exist (DisplayColumns is AckState = Unack, color = yellow)
        int m_unackAlarms = 0;

        // How many unack rtn alarms exist (DisplayColumns is AckState = Unack, AlarmState = RTN, color = red)
        int m_unackRtnAlarms = 0;

        int m_SelectCount = 0;
        /// <summary>
        /// -1 means no first selected index has been recorded yet.
        /// </summary>
        int m_FirstIndex = -1;
        Boolean m_UpIndex = false;
        Int32 m_OldIndex = 0;

        // Given the loading process (e.g. many alarms, hiding, sorting) is slow, 
        // we want to know if the control is loading before showing it.
        private Boolean isLoading = false;

        /// <summary>
        /// The default priority range is 1 to 999 inclusive, so every priority is shown until a
        /// narrower range is set.
        /// </summary>
        private int m_nFromPriority = 1;
        private int m_nToPriority = 999;

        private List<int> m_previousSelectedRows = null;
        private List<int> m_apiSelectedRows = null;
        private List<int> m_ShiftSelectedRows = null;
	
        // true if the starting process is running, false indicates starting process is done.
        private Boolean isStarting = false;

        // for Bindable Fields in running mode.
        [System.ComponentModel.Browsable(false)]
        internal Boolean isBinding = false;
        [System.ComponentModel.Browsable(false)]
        internal Boolean bConnect = true;

        /// <summary>
        /// indicate if datasource changed between Online and Historical
        /// </summary>
        internal Boolean isHistoricalMode = false;

        /// <summary>
        /// Determines if user is in design mode. Otherwise, it is in runtime mode.
        /// </summary>
        private bool m_DesignTimeMode = true;

        // Used to track the InTouchIni updation
        uint m_PreLangID = 0;

        // if the m_IntouchIniWatcher is under disposing
        bool m_bInTouchIniWatcherDisposed = false;

        //Property to validate the column window in constructor 
        PropertyControl.ColumnsDetailControl columnsDetailsControl = null;

        /// <summary>
        /// Sorting criteria
        /// </summary>
        private string defaultFirstSortColumn = string.Empty;
        private string defaultSecondSortColumn = string.Empty;
        private string defaultThirdSortColumn = string.Empty;
        private string defaultFourthSortColumn = string.Empty;
        private bool defaultFirstSortOrder = false;
        private bool defaultSecondSortOrder = false;
        private bool defaultThirdSortOrder = false;
        private bool defaultFourthSortOrder = false;

        /// <summary>
        /// this flag is used to check if favorite has be Executed
        /// </summary>
        private bool bFromQueryFav = false;

        #endregion

        #region Public Members

        // Localization
        private LocalizationHelper m_LocHelper = new LocalizationHelper();

        // UI context.
        private IContext m_UIContext;

        // GridManager.ColorsManager.
        private ColorManager m_ColorManager;

        // Grid control
        private AlarmClient m_AlarmControlGrid = null;

        // Pointer to the ColumnsDetailControl.
        private ColumnsManager m_ColumnsManager;

        // Pointer to the SortingManager.
        private SortingManager m_SortingManager;

        // Pointer to the TimeFormatManager.
        private TimeFormatManager m_TimeFormatManager;

        // Pointer to the RuntimeBehaviorManager.
        private RuntimeBehaviorManager m_RuntimeBehaviorManager;

        // Pointer to the AlarmStatusManager.
        private AlarmStatusManager m_AlarmStatusManager;

        // Pointer to the timer manager.
        private TimerManager m_TimerManager;

        // Pointer to the hidden rule manager;
        private HideRuleManager m_HideRuleManager;

        // Pointer to the hidden alarm management
        private HideAlarmManager m_HideAlarmManager;

        /// <summary>
        /// Pointer to the product configuration things
        /// </summary>
        private EACConfiguration eacConfiguration;

        //defining the number of "by default rendered" columns
        private const int m_columns = 26;

        // Pointer to the context menu
        internal EACContextMenu contextMenu;
       
        // Monitor the file status of InTouch.ini, add a callback function
        private FileSystemWatcher m_InTouchIniWatcher;

        // a String to record AlarmQuery before the change.
        // when custom string is loaded, it is "System".
        private string m_PreviousAlarmQuery;

        // The m_QueryFilters stores a list of filter strings associated with each column. This data is
        // used to generate the UI display, issue queries and serialize the queries to the file. However,
        // it is also used in the other direction to update the column filter status with the latest
        // information in the database. In this case, it doesn't really store a query list. Instead IT STORES
        // THE RESULTS RETURNED FROM ALARMPROVIDERCOM.GetAllAlarms(...). AN ADDITIONAL COLUMN NAME
        // IS IN THE DATA RETURNED THAT MATCHES THE "index" COLUMN NAME IN THIS COLLECTION. THIS ROW
        // MUST BE STRIPPED OUT SO THAT THE DATA CAN BE SERIALIZED WITHOUT THE ADDITIONAL "index"
        // COLUMN.
        // THIS IS THE CURRENT COLUMN FILTER
        private Entity.Configuration.FilterProperty m_QueryFilters;

        // Time Format Type.
        internal Common.Constants.TimeFormatType m_TimeFormatType = Common.Constants.TimeFormatType.USENETFORMAT;

        // TimeFormat Object.
        private Methods.TimeFormat m_TimeFormat;

        //TimeFormat Object.
        private Properties.TimeZone1 m_TimeZone;

        // old TimeZone
        internal string m_oldtimezone;

        //sortorder
        private Properties.SortColumn m_SortColumn_Internal;

        private Properties.SortColumnDisplayName m_SortColumnDisplayName;

        private Properties.SortOrder m_SortOrder;

        private Properties.TimeRangePicker m_TimeRangePicker;

        // Ack Property.
        private Methods.Ack m_Ack;

        // Shelve property.
        private Methods.Shelve m_Shelve;

        //Unshelve property.
        private Methods.Unshelve m_Unshelve;

        // Favorites property.
        private Methods.Favorite m_Favorites;

        // Hide property.
        private Methods.Hide m_Hide;

        // Select property
        private Methods.Select m_Select;

         // Toggle property
        private Methods.Toggle m_Toggle;

        // Show property.
        private Methods.Show m_Show;

        #region XML element/attribute name for serialization
        /// <summary>
        /// XML attribute name for authentication type.
        /// </summary>

        const string m_xmlAttr_AuthenticationType = "AuthenticationType";

        
        /// <summary>
        /// XML attribute name for database name.
        /// </summary>
        const string m_xmlAtt_DatabseName = "DatabaseName";

        /// <summary>
        /// XML attribute name for historian server name.
        /// </summary>
        const string m_xmlAtt_ServerName = "ServerName";


        //To Save User Name
        const string m_xmlAtt_UserName = "UserName";
        //To Save Password
        const string m_xmlAtt_Password = "Password";
        //To Save Encrypted
        const string m_xmlAtt_Encrypted = "Encrypted";
        //To Save Domain
        const string m_xmlAtt_Domain = "Domain";

        //To save UsingREST
        const string m_xmlAtt_usingREST = "UsingREST";
        /// <summary>
        /// XML element name for Duration.
        /// </summary>
        const string m_xmlElm_Duration = "Duration";

        /// <summary>
        /// XML element name for custom duration.
        /// </summary>
        const string m_xmlElm_CustomDuration = "CustomDuration";

        /// <summary>
        /// XML element name for end time.
        /// </summary>
        const string m_xmlElm_EndTime = "EndTime";

        /// <summary>
        /// These names are written into, and read back from, saved configuration. Renaming one
        /// means files saved earlier no longer match it.
        /// </summary>
        const string XMLElementColumns = "Columns";
        const string XMLElementDisplayName = "DisplayName";
        const string XMLElementIsVisible = "IsVisible";
        const string XMLElementWidth = "Width";
        const string XMLElementFirstSort = "FirstSortColumn";
        const string XMLElementSecondSort = "SecondSortColumn";
        const string XMLElementThirdSort = "ThirdSortColumn";
        const string XMLElementFourthSort = "FourthSortColumn";
        const string XMLAttributeSort = "Sort";
        const string XMLAttributeOriginalName = "OriginalName";
        const string XMLColumn = "Column";
        const string XMLElementSorting = "Sorting";

        #endregion

        #region string constant
        const string SortOrderAscending = "Ascending";
        const string SortOrderDescending = "Descending";
        #endregion
        #endregion

        #region constant
        // Sorting criteria
        // Define the attribute type for sorting
        #region Sorting 
        private bool m_AllowColumnResize = true;
        /// <summary>
        /// 0 is the default auto-resume duration.
        /// </summary>
        private Int32 m_AutoResumeDuration = 0;
        private bool m_AutoScroll = false;
        private bool m_DisableFileBrowsing = true;        
        private bool m_AlaramQueryChangeAtDesignTime = false;

        private string m_ConnectStatus = "";
        private string m_Domain = "";

        //Palceholder to set default favorites, used to display "Favorites : Default"
        internal string m_FavoritesName = "Default";
        internal string m_FavoritesFilterName = string.Empty;
        internal string m_LastRunningFilterName = string.Empty;

        private bool m_FlashUnAckAlarms = false;
        private string m_Font = "Arial";
        /// <summary>
        /// Opaque light grey, ARGB (255, 241, 241, 241), the same default as the window color.
        /// Gridlines therefore blend into the background until one of the two is changed.
        /// </summary>
        private Color m_GridColor = Color.FromArgb(255, 241, 241, 241);
        private bool m_HideErrors = false;
        /// <summary>
        /// Default row limit for database queries: 100 records.
        /// </summary>
        private Int32 m_MaxDatabaseRecords = 100;
        private Int32 m_NewAlarmEventMode = 0;
        private bool m_QueryStartup = true;
        private bool m_RetainHidden = false;
        /// <summary>
        /// Kept as the enum member's name, "Multiple", not as the enum value, so any comparison
        /// against it has to use names.
        /// </summary>
        private string m_RowSelection = Common.Constants.RowSelectionType.Multiple.ToString();
        private bool m_ShowContextMenu = true;
        private bool m_ShowGrid = false;
        private bool m_ShowHeading = true;
        private bool m_ShowRowHeader = false;
        private bool m_ShowGroupByHeader = false;
        private bool m_ShowStatusBar = true;
        /// <summary>
        /// Starts from the .NET default format supplied by TimeFormatManager, matching the
        /// USENETFORMAT default of m_TimeFormatType.
        /// </summary>
        internal string m_TimeFormat_Format = TimeFormatManager.GetDetaultNetFormat();
        private bool m_UpdateToCurrentTime = true;
        private bool m_Visible = true;
        /// <summary>
        /// Matches the GridColor default; the no-records label also takes this color through the
        /// WindowColor setter.
        /// </summary>
        private Color m_WindowColor = Color.FromArgb(255,241,241,241);
       
        /// <summary>
        /// DisableQueryFilterFileButtons is exposed to VTA to disable query filter buttons
        /// </summary>
        private bool m_DisableQueryFilterFileButtons = false;
        #endregion

        Properties.ShelveColor shelveColor = new Properties.ShelveColor();

        #region SaveUserQueryFilterFiles

        private bool m_SaveUserQueriesNFilters = true;      
        /// <summary>
        /// Stored with the %localappdata% token unexpanded. It has to be expanded with the
        /// environment before it can be used as a file system path.
        /// </summary>
        private string m_SaveUserQNFPath 
            = "%localappdata%\\Galleto";
        
        //option to overwrite the design-Time created .xml files
        private bool m_OverwritedesigntimequeriesNfilters = true;

        #endregion

        #region SmartCard

        //AckComment
        Properties.AckComment m_AckComment = new Properties.AckComment();
        //AckSignature
        Properties.AckSignature m_AckSignature = null;
        //IsSignatureComment
        Boolean m_IsSignatureComment = false;
        //Singature Operator opertion
        private String m_SigLoginOperatorName = String.Empty;
        private String m_SigLoginOpeatorDomain = String.Empty;
        private Boolean m_IsSmartCardLogin = false;

        //Shelve Signature
        private Boolean m_ShelveSignature = false;
        #endregion

        //Database property    
        private Properties.Database m_Database = null;

        //Context Menu 
        Properties.ContextMenu m_ContextMenu = new Properties.ContextMenu();

        // grid control showing the alarms
        private EACGrid grdEAC;

        // contol for the Alarm Status bar which contains the totals/new alarms etc
        private AlarmStatusBar staAlarmStatusBar;
        private System.ComponentModel.IContainer components = null;
        private bool m_OnHideFlag = false;

        //Used to store the info available in the expression
        private List<Properties.ExpressionData> m_ExpressionDataList = new List<Properties.ExpressionData>();

        /// <summary>
        /// shows if there are any errors
        /// </summary>
        private bool m_hasErrors = false;
        /// <summary>
        /// this is used when u need to insert a row, add property at runtime
        /// </summary>
        private Entity.Alarm.Alarm m_newAlarm = null;
       
        private int m_iPercentQuery = 0;

        /// <summary>
        /// To query the data from SQL DB.
        /// </summary>
        private ISQLDataProvider sqlAlarmProvider = null;

        private System.Windows.Forms.Timer timer1;

        private System.Windows.Forms.Timer timer2;

        private System.Windows.Forms.Timer timer3;

        private System.Windows.Forms.Timer timer4;

        private bool isTimerCreated = false;

        /// <summary>
        /// -1 means no current row position.
        /// </summary>
        internal Int32 m_currentposition = -1;

        private System.Windows.Forms.Label lblNoRecordMessage;
        internal System.Windows.Forms.BindingSource bindingSource1;
        internal Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        #endregion

        #region Host services
        private IGraphicSite m_graphicSite;
        private IUndoRedoService m_UndoService;
        private IUpdateErrorStatus m_StatusService;
        private IExpressionSubscription m_SubscriptionService;
        private IExpressionCreator m_expCreator;
        private IContainerHost m_containerHost;
        #endregion

        #region PrivateMembers

        /// <summary>
        /// Default alarm query used until the configuration supplies another.
        /// </summary>
        private string m_AlarmQuery = "\\InTouch!$System";

        // Grid Region color of AlarmClient which displays on Designer toolbar
        private AlarmColor m_AlarmColor = new AlarmColor();
        // Grid Region color of AlarmClient which displays on Designer toolbar
        private EventColor m_EventColor = new EventColor();
        // Grid Region color of AlarmClient which displays on Designer toolbar
        private HeadingColor m_HeadingColor = new HeadingColor();
        // Grid Region color of AlarmClient which displays on Designer toolbar
        private NoRecordsMessage m_NoRecordsMessage = new NoRecordsMessage();

        /// <summary>
        /// Holds Square Brackets Params to AlarmQuery
        /// </summary>
        private string m_CurrentAreaRef = "";

        private string m_CurrentTagRef = "";

        /// <summary>
        /// Alarm control type.
        /// </summary>
        private Common.Constants.AlarmControlType m_ClientMode = Common.Constants.AlarmControlType.CurrentAlarms;

        public event StartUpDelegate Startup;
        public event ShutdownDelegate ShutDown;

        public event NewAlarmDelegate NewAlarm;

        public event OnChangeDelegate OnChange;

        public event OnAlarmModeChanged modeChanged;

        /// <summary>
        /// The surrounding spaces keep joined clauses apart: "A" + AND_OPERATOR + "B" gives "A AND
        /// B".
        /// </summary>
        const string AND_OPERATOR = " AND ";
        #endregion

        private RequestType requestType;

        private DateTime dtLastAlarmAccess;

        private EACConfiguration.HistorianNode _historianNode;
        #endregion

        #region XML Tag Name
        /// <summary>
        /// Root element name of the persisted configuration. Changing it breaks reading files
        /// written before the change.
        /// </summary>
        private const string XMLNodeName = "AlarmClient";

        // attribute
        private const string XMLAlarmMode = "AlarmMode";
        private const string XMLClientMode = "ClientMode";

        private const string XMLAlarmQuery = "AlarmQuery";

        // grid property
        private const string XMLColumnDetails = "ColumnDetails";
        private const string XMLRuntimeBehavior = "RuntimeBehavior";
        private const string XMLQueryFilter = "QueryFilters";

        // other property
        private const string XMLTimeSettings = "TimeSettings";
        private const string XmlTimeZone = "TimeZone";
        private const string XmlTimeFormat = "TimeFormat";
        private const string XmlUseNETFormat = "UseNETFormat";

        private const string XMLShowHeading = "ShowHeading";
        private const string XMLShowGrid = "ShowGrid";
        private const string XMLShowStatusBar = "ShowStatusBar";
        private const string XMLQueryOnStartup = "QueryOnStartup";
        private const string XMLAutoscrollToNewAlarms = "AutoscrollToNewAlarms";
        private const string XMLHideErrorsWarnings = "HideErrorsWarnings";
        private const string XMLAllowColumnResizing = "AllowColumnResizing";
        private const string XMLRetainHidden = "RetainHidden";
        private const string XMLAutoResume = "AutoResume";
        private const string XMLDisableFileBrowsing = "DisableFileBrowsing";
        private const string XMLAlaramQueryChangeAtDesignTime = "AlaramQueryChangeAtDesignTime";

        #region Save User QueryFilter FileOption

        private const string XMLSaveUserQueriesFilters = "SaveUserQueriesFilters";
        private const string XMLUserQueryFilterFilePath = "FilePath";

        #endregion

        #region OverWrite Design-time Files Option

        private const string XMLOverwriteDesignTimeQueriesFilters
            = "OverwriteDesignTimeQueriesFilters";

        #endregion
              
        private const string XMLCustomNoRecordsMsg = "CustomNoRecordsMessage";

        // client(row) selection.
        private const string XMLRowSelection = "RowSelection";

        #region Smart Card

        private const string XMLRequiresAckSignature = "RequiresAckSignature";
        private const string XMLRequiresShelveSignature = "RequiresShelveSignature";

        #endregion

        private const string XMLContextMenu = "ContextMenu";
        private const string XMLShowMenu = "ShowMenu";
        private const string XMLMinPriority = "MinPriority";
        private const string XMLMaxPriority = "MaxPriority";

        private const string XMLMessage = "Message";

        private const string XMLDefaultAckCommnet = "DefaultAckComment";
        private const string XMLUseDefaultAckCommnet = "UseDefaultAckComment";

        private const string XMLDatabaseConnectivity = "DatabaseConnectivity";
        private const string XMLOtherSettings = "OtherSetting";

        private const string XMLMaximumRecords = "MaximumRecords";
        private const string XMLTimeRange = "TimeRange";
        #endregion

        #region Public property for designer (bindable only in title in the Collection Editor)
        private Entity.Configuration.ColorsProperty m_ColorsProperty;
        private Entity.Configuration.RuntimeBehaviorProperty m_RuntimeBehaviorProperty;
      

        private UnredoEntity.AlarmModeEntity m_alarmModeEntity;
        private UnredoEntity.TimeFormatAndZoneEntity m_timeFormatAndZoneEntity;
        private UnredoEntity.ColumnsDetailEntity m_columnsDetailEntity;

        #endregion

        private AlarmMgrDataProviderCOM.AlarmMgrDataProvider alarmProvider = null;

        private System.Data.DataTable m_runtimetable;

        private System.Data.DataTable m_runtimeFilteredtable;

        private System.Data.DataTable m_backupTable;

        private System.Data.DataTable m_bindedtable;

        #region starting
        private bool isClosing = false;
        #endregion

        #region start using by scripting attribute

        String m_SubscribeAlarmQuery;
       
        private bool isRetrieve = false;
        private bool isAlarmHandled = true;
        private bool isAlarmProviderSubscribed = false;
        private bool isAlarmProviderSubscribedForShelvedAlarms = false;
        private bool isNewAlarmTriggered = false;

        private bool m_ReSubscribeAlarms = false;


        private string _serverConnected = string.Empty;

        private bool isClientTimeZone = false;

        /// <summary>
        /// ishutdown if the system is trying to shutdown
        /// </summary>
        private bool isShutdown = false;

        int rowCount = 0;

        /// <summary>
        /// ishandledunack to check if the unack is been handled
        /// </summary>
        private bool isHandledUnackFlashing = false;

        //This flag is used to check if REST API has to be used to query the data from modern server instead of SQL
        bool bRetrieveUsingREST = false;

        bool isRESTflagChanged = false;

        bool isReferenceSubscribed = false;
        #endregion

        #region time zone
        //This flag is used to update the useraccess file
        internal ElleLix.HistClient.Util.aaTimeZone m_aaSelectedTimeZone = null;

        //This flag is used to store the old timezone.
        internal ElleLix.HistClient.Util.aaTimeZone m_aaOldTimeZone = null;
        #endregion

        /// <summary>
        /// Constructor of AlarmClient class.
        /// </summary>
        public AlarmClient()
        {
            InitializeComponent();
            // Gestures are turned off before Initial configures the grid, so touch gestures never
            // reach grid interaction on operator screens.
            grdEAC.GesturesEnabled = DefaultableBoolean.False;
            // Must run after InitializeComponent, because Initial dereferences grdEAC and its
            // DisplayLayout.
            Initial();  // Initializes the alarm control

            // allow users to register the handler for when user clicks requery in the statusbar
            staAlarmStatusBar.StatusBar_RequaryEvent += new System.EventHandler(StatusBar_Requary);


            //Get the "Group By prompt text"
            try
            {
                // If the localized prompt cannot be read, the failure is logged and the grid keeps
                // its built-in group-by prompt.
                grdEAC.DisplayLayout.GroupByBox.Prompt = StringUtil.GetLocalizationString("GroupByPromt");
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("Get group by promt error: " + ex.Message);
            }

            eacConfiguration = new EACConfiguration();
            if (this.DesignMode == false)
            {

                // Read once at construction. Later changes to the security setting are not picked
                // up by an existing control.
                IsEnableEACSecurityCheck = IsAdvancedWithSecurityApp();

                Process pro = Process.GetCurrentProcess();
                // The handle and the window message IDs below are set only when the host process
                // is named "view". In any other host the message IDs keep their defaults and
                // m_ViewHandle keeps whatever an earlier instance stored.
                if (pro.ProcessName == "view")
                {
                    // m_ViewHandle is static, as GetViewerHandle shows, so one value is shared by
                    // every AlarmClient in the process. Each instance built inside a process named
                    // "view" overwrites it with that process's main window handle.
                    m_ViewHandle = pro.MainWindowHandle;
                    // get the view handle
                    m_ValidateOSUserForAckOrShelveMessageID =
                        UI.CommonControl.Win32.RegisterWindowMessage("validateOSUserForAckOrShelve");
                    m_ValidateIntouchUserForAckOrShelveMessageID =
                        UI.CommonControl.Win32.RegisterWindowMessage("validateIntouchUserForAckOrShelve");
                    m_ValidateSmartCardUserForAckOrShelveMessageID =
                        UI.CommonControl.Win32.RegisterWindowMessage("validateSmartCardUserForAckOrShelve");

                    m_SetCurrentSmartCardUserInfoMessage =
                        UI.CommonControl.Win32.RegisterWindowMessage("SetCurrentSmartCardUserInfoMessage");
                }
            }


        }

        /// <summary>
        /// Initialize all the managers.
        /// </summary>
        private void Initial()
        {
            // Both flags are raised before any manager is created. Nothing in this method clears
            // them.
            isLoading = true;
            isStarting = true;
            #region [initialize properties]            

            m_UIContext = new UIContext();
            m_ColorManager = new ColorManager(this);
            m_ColumnsManager = new ColumnsManager(this);
            m_SortingManager = new SortingManager(this);
            m_TimeFormatManager = new TimeFormatManager(this);
            m_RuntimeBehaviorManager = new RuntimeBehaviorManager(this);
            m_AlarmStatusManager = new AlarmStatusManager(this);
            m_TimerManager = new TimerManager(this);
            #endregion

            // The grid reference is simply this control.
            m_AlarmControlGrid = this;

            // Set up the hide rule
            m_HideRuleManager = new HideRuleManager(this);
            m_HideAlarmManager = new HideAlarmManager(this);

            m_SortColumn_Internal = new Properties.SortColumn(this);
            m_SortOrder = new Properties.SortOrder(this);
            m_TimeZone = new Properties.TimeZone1(this);
            // First time
            Entity.Configuration.ConfigInformation config = new Entity.Configuration.ConfigInformation();
            // A new ConfigInformation is registered on every call, so calling Initial again
            // replaces the previous configuration.
            UIContext.AddParameter(Common.Constants.ContextKey.ConfigInfo.ToString(), config);

            // set Click Action
           grdEAC.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            // Created after the sort and time-zone property objects above.
            gridMgr = new GridMgr(this);

            // context menu initialisation
            contextMenu = new EACContextMenu(this);

            // Only at design time are the default columns built and bound, so the designer surface
            // shows a column layout before any data exists.
            if (DesignTimeMode)
            {
                GetDefaultColumnList();
                m_ColumnsManager.BindColumns();
            }

            // All three color objects report through ColorChanged, which repaints the grid. An
            // object left unsubscribed would change its value without any visible effect.
            m_AlarmColor.ColorEvent += new ColorEventHandler(ColorChanged);
            m_EventColor.ColorEvent += new ColorEventHandler(ColorChanged);
            m_HeadingColor.ColorEvent += new ColorEventHandler(ColorChanged);
            // Assumes the layout already has at least one row scroll region; index 0 throws if the
            // collection is empty.
            grdEAC.DisplayLayout.RowScrollRegions[0].Scrollbar = Scrollbar.Show;

            columnsDetailsControl = new ColumnsDetailControl();
        }

        /// <summary>
        /// Initialize all the managers for runtime
        /// </summary>
        private void InitialRuntime()
        {
            isLoading = true;
            isStarting = true;

            // Replaces the UI context built in Initial, so any parameters added there are
            // discarded. The managers not rebuilt here (colors, sorting, time format, timers, hide
            // rules) keep the references they were given at construction.
            m_UIContext = new UIContext();

            Entity.Configuration.ConfigInformation config = new Entity.Configuration.ConfigInformation();
            // A fresh ConfigInformation is registered, so configuration held under this key by the
            // previous context is not carried over.
            m_UIContext.AddParameter(Common.Constants.ContextKey.ConfigInfo.ToString(), config);
            
            // The columns manager is rebuilt against the new context; the other managers are not.
            m_ColumnsManager = new ColumnsManager(this);

            // The ini watcher is started only from this runtime path, never from Initial.
            MonitorInTouchIni(); // Used to watch the LocaleID in InTouch.ini.
        }

        /// <summary>
        /// Monitor the InTouch\InTouch.ini
        /// OnChanged: Change Localized InTouchAlarms--System tag alias
        /// </summary>
        private void MonitorInTouchIni()
        {
            // Design time never watches the ini, so the designer never re-localizes from the
            // runtime settings file.
            if (DesignTimeMode == false)
            {
                try
                {
                    if (m_LocHelper.IsInInTouchPath() == true)
                    {
                        // only monitor intouch service
                        m_InTouchIniWatcher = new FileSystemWatcher();
                        // The watcher is created only when the helper reports an InTouch path, so
                        // outside InTouch the control never follows language changes.
                        m_InTouchIniWatcher.Path = AlmCmtLocalization.InTouchAppPath;
                        m_InTouchIniWatcher.Filter = "InTouch.ini";
                        // Only LastWrite is watched, so a rename or delete of InTouch.ini does not
                        // trigger a language refresh. A single save can raise more than one
                        // Changed event; the m_PreLangID comparison makes the repeats no-ops.
                        m_InTouchIniWatcher.NotifyFilter = NotifyFilters.LastWrite;

                        // Add event handler        
                        m_InTouchIniWatcher.Changed += new FileSystemEventHandler(InTouchIni_OnChanged);

                        // Begin watching     
                        m_InTouchIniWatcher.EnableRaisingEvents = true;
                        // Set to main thread, Solve cross call issues
                        m_InTouchIniWatcher.SynchronizingObject = this;
                    }
                }
                catch (Exception err)
                {
                    // A failure to set up the watcher is only logged. The control keeps running in
                    // its current language and never follows later ini changes.
                    MessageUtil.LogWarningMessage(err.ToString());
                }
            }
        }

        /// <summary>
        /// Callback after InTouch.ini changes
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void InTouchIni_OnChanged(Object source, FileSystemEventArgs e)
        {

            try
            {
                // during disposing monitoring stream, not process
                if (DesignTimeMode == false)
                {
                    // Events can still arrive while the watcher is being torn down. This flag
                    // stops them from touching localization state during that window.
                    if (m_bInTouchIniWatcherDisposed == false)
                    {
                        // INTouchIni is not released, process
                        uint langID = m_LocHelper.GetCurrentLanguageID();
                        // Get the default localization LCID
                        CultureInfo ci = Util.GetDefaultCultureInfo();
                        // if there is default localization, and user change the Intouch local ID 
                        // so we need to set the LocalizationHelper set to false, so the InTouch language setting in .ini 
                        // file will be loaded.
                        if (ci.LCID == langID)
                        {
                            // When the ini language equals the default culture's LCID, the
                            // helper's localization-change flag is cleared so the language from
                            // the ini file is loaded, not a previously chosen one. For example,
                            // with a default LCID of 1033 and an ini language ID of 1033, the flag
                            // is reset.
                            LocHelper.IsLocalizationChange = false;
                        }
                        // The current LangID!=Pre LangID, which is changed by user
                        if (m_PreLangID != langID)
                        {
                            // rebinding IO
                            RefreshLocalizedContent();
                            // Recorded only after RefreshLocalizedContent returns. If the refresh
                            // throws, m_PreLangID keeps the old ID and the next write to the ini
                            // retries. Because it starts at 0, the first change event with any
                            // non-zero language ID always triggers a refresh.
                            m_PreLangID = langID;
                        }
                    }// !m_bInTouchIniWatcherDisposed
                }// RuntimeMode
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed so that a bad read of the ini file does
                // not escape the file-change callback and reach the UI message loop.
                MessageUtil.LogTraceMessage("AlarmClient::InTouchIni_OnChanged:" + ex.Message);
            }
        }

        #region Internal property

        /// <summary>
        /// Localization helper.
        /// </summary>
        internal LocalizationHelper LocHelper
        {
            // The InTouch.ini handler reads the helper through this property, so replacing the
            // helper also changes which language state that handler compares and resets.
            get { return m_LocHelper; }
            set { m_LocHelper = value; }
        }

        #endregion

        #region Public Properties

        #region Common category

        #region Grid Color
        /// <summary>
        /// Window color.
        /// </summary>
        /// <value>The window color.</value>
        [NeedSerializeAttribute("AlarmControlGrid.WindowColor")]
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Color WindowColor
        {
            get
            {
                return m_WindowColor;
            }
            set
            {
                m_WindowColor = value;
                // keep the no-record label in the window color
                lblNoRecordMessage.BackColor = value;
                // Routed through ColorChanged so the grid colors are reapplied and the control is
                // invalidated.
                ColorChanged(Common.Constants.ColorProperties.WindowColor);
            }
        }
        /// <summary>
        /// Grid color.
        /// </summary>
        /// <value>The grid color.</value>
        [NeedSerializeAttribute("AlarmControlGrid.GridColor")]
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Color GridColor
        {
            get
            {
                return m_GridColor;
            }
            set
            {
                m_GridColor = value;
                // Same path as WindowColor, but no label needs recoloring here.
                ColorChanged(Common.Constants.ColorProperties.GridColor);
            }
        }
        #endregion
        #endregion

        #endregion


        #region Color manager
        #region ColorChange

        /// <summary>
        /// Color changed.
        /// </summary>
        /// <param name="colorProp">The color prop.</param>
        private void ColorChanged(Common.Constants.ColorProperties colorProp)
        {
            ColorManager.SetGridControlColor(colorProp);
            // Invalidate makes the new colors show without waiting for the next data update.
            this.Invalidate();
        }
        #endregion
        #endregion

        #region Data source
        /// <summary>
        /// Switches to REST retrieval when the database is the history blocks source.
        /// </summary>
        internal void CheckDataSource()
        {
            // Exact name match, ignoring case under the current culture. "history blocks" switches
            // to REST retrieval, while "History Blocks 2" or any other name switches back to SQL.
            // This method always overwrites RetrieveUsingREST, so a value set earlier by hand does
            // not survive it.
            if (this.Database.Name.Equals("History Blocks", System.StringComparison.CurrentCultureIgnoreCase))
            {
                RetrieveUsingREST = true;
            }
            else
            {
                RetrieveUsingREST = false;
            }
        }
        #endregion

        #region hide
        /// <summary>
        /// Raises the OnChange event.
        /// </summary>
        internal void CallOnChangeEvent()
        {
            // With no subscriber, nothing is raised.
            if (OnChange != null)
            {
                OnChange();
            }
        }
        #endregion
    }
}
