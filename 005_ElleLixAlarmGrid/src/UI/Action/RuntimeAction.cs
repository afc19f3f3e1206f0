/*
 * Exposes the alarm grid's toolbar, acknowledge, hide, shelve and unshelve commands to script
 * callers, forwarding each one to an IGridMgr built over the AlarmClient given to the constructor.
 * The constructor reads the security setup once: smart card detection from the InTouch application
 * folder, the grid's signed-ack flag, the InTouch security mode (cached in a static on
 * AlarmClient, so shared by every grid in the process) and, for some modes, the Galaxy
 * authentication mode. Each acknowledge method records its AlarmACKType in eAckType before calling
 * GetComment, which uses that type, the alarms' priorities and the login state to choose a
 * standard or a signed comment dialog. A Cancel result stops the command. Shelve and unshelve
 * commands follow the same pattern through GetShelveComment, which also returns a duration and a
 * reason, and hide commands are refused while the runtime filter is over its limit.
 */
#region Reference
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using ArchestrA.Utility;
using ArchestrA.Security;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.SaveRestore;
using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.UserAccess;
using ElleLix.AlarmGrid.Common.Localization;
using aaAFCommonTypes;
#endregion

namespace ElleLix.AlarmGrid.UI.Action
{
    /// <summary>
    /// This class is all external interface available to InTouch Script for Alarm Grid client.
    /// </summary>
    public class RuntimeAction : BaseAction
    {
        #region Private Members
        /// <summary>
        /// Built in the constructor over the same AlarmClient; every toolbar, acknowledge, hide,
        /// shelve and unshelve command ends in a call on this object.
        /// </summary>
        private IGridMgr                    gridMgr = null;
        /// <summary>
        /// Each Ack method sets this just before GetComment runs, because
        /// IsAlarmsInSignedAckPriorityRange reads it to decide which rows are checked against the
        /// signed priority range: all rows, visible rows, the rows of a named group, or the
        /// selected rows.
        /// </summary>
        private AlarmACKType                eAckType = AlarmACKType.AckNone;
        /// <summary>
        /// Assigned at the start of each shelve command to that command's type.
        /// </summary>
        private AlarmShelveType             eShelveType = AlarmShelveType.ShelveNone;
        /// <summary>
        /// Assigned at the start of each unshelve command to that command's type.
        /// </summary>
        private AlarmUnshelveType           eUnshelveType = AlarmUnshelveType.UnshelveNone;
        /// <summary>
        /// True only when the InTouch application's menu.bin passes the byte scan and SecConfig.xml
        /// names ArchestrA security, or OS security with an access control list attribute. It is
        /// read once in the constructor, and the smart card variant of the signed dialogs is chosen
        /// only when this and m_bAreSmartConditionsMeet are both true.
        /// </summary>
        private bool                        m_bIsSmartCardEnable = false;
        /// <summary>
        /// Decided in the constructor from the security mode: true for OS security, true on the
        /// ArchestrA or empty-path branch when the Galaxy mode involves a smart card, and false for
        /// no security or InTouch security.
        /// </summary>
        private bool                        m_bAreSmartConditionsMeet = false;
        /// <summary>
        /// Mirrors GridControl.AckSignature.Required as read in the constructor. GetComment needs
        /// it to be true before it shows any signed dialog.
        /// </summary>
        private bool                        m_bIsSignedACKEnable = false;
        /// <summary>
        /// Filled by IsAnyUserLoggedIn from the UI context and copied into the signed dialogs so
        /// that the logged-in operator is prefilled.
        /// </summary>
        private string                      m_loginUserName = string.Empty;
        /// <summary>
        /// Filled by IsAnyUserLoggedIn when the context holds a domain. It is never cleared, so it
        /// can keep a domain from an earlier call.
        /// </summary>
        private string                      m_loginUserDomain = string.Empty;
        /// <summary>
        /// Set as a side effect of the signed priority range checks (true when more than one row is
        /// in the checked set) and passed to both signed dialog constructors. The AckGroup check
        /// and the shelve path do not update it, so they see the value left by the last check that
        /// ran.
        /// </summary>
        private bool                        m_IsMultipleAlarms = false;

        /// <summary>
        /// When true, GetComment preloads m_standardAckComment into the signed acknowledge dialog
        /// through UpdateComment. It is set from outside through standardAckStatus.
        /// </summary>
        private bool                        m_standardAckStatus = false;
        private string                      m_standardAckComment = string.Empty;

        /// <summary>
        /// Group name used by AckGroup and by its signed priority check. Only the group name takes
        /// part in that check, not the provider.
        /// </summary>
        private string                      m_strAckGroup = string.Empty;
        private string                      m_strAckProvider = string.Empty;
                
        private bool                        m_standardShelveStatus = false;
        private string                      m_standardShelveComment = string.Empty;
        /// <summary>
        /// Filled by GetGalaxyAuthenticationMode only on the ArchestrA or empty-path branch of the
        /// constructor, and otherwise keeps its initial value. It decides smart card eligibility,
        /// takes part in GetComment's signing test, and is passed to every signed dialog.
        /// </summary>
        private EAUTHMODE                   m_eAuthenticateMode = new EAUTHMODE();
        #endregion

        #region Public Properties
        // Default Constructor
        private RuntimeAction()
        {
        }

        /// <summary>
        /// Set or get AckGroup while call AckGroup function
        /// </summary>
        public string AckGroupName
        {
            // AckGroup reads this, and so does the signed priority check, so a script must set it
            // before calling AckGroup. An empty value makes that check return false.
            get { return m_strAckGroup; }
            set { m_strAckGroup = value; }
        }

        /// <summary>
        /// Set or get ProviderName while call AckGroup function
        /// </summary>
        public string AckProviderName
        {
            // Passed to gridMgr.AckGroup together with the group name. The signed priority check
            // does not look at it.
            get { return m_strAckProvider; }
            set { m_strAckProvider = value; }
        }
      
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlGrid"></param>
        public RuntimeAction( AlarmClient    controlGrid)
        {
            // GridControl must be assigned first, because both GridMgr and IsSignedAckEnable read
            // the grid.
            GridControl = controlGrid;
            gridMgr = new GridMgr(controlGrid);
            
            // Read Security mode only one time
            m_bIsSmartCardEnable = IsSmartCardAuthenticationConfigured();
            // IsSignedAckEnable already sets this field when a signature is required. This
            // assignment also leaves it false when no signature is required.
            m_bIsSignedACKEnable = IsSignedAckEnable();
            // Cache Intouch Security mode
            AlarmClient.m_eIntouchSecMode = GetConfiguredInTouchSecurity();

            // An empty InTouchAppPath is treated like ArchestrA security. The Galaxy
            // authentication mode is fetched first because AreSmartConditionsMet reads
            // m_eAuthenticateMode.
            if (string.IsNullOrEmpty(AlmCmtLocalization.InTouchAppPath) || AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eArchestrA)
            {
                GetGalaxyAuthenticationMode();
                m_bAreSmartConditionsMeet = AreSmartConditionsMet();
            }
            else if ((AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eNone)
                || (AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eInTouch))
            {
                // No security and InTouch security never allow the smart card dialog variant,
                // whatever m_bIsSmartCardEnable says.
                m_bAreSmartConditionsMeet = false;
            }
            else if (AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eOS)
            {
                // OS security counts as meeting the smart card conditions without asking the
                // Galaxy. A mode matched by none of these branches leaves the flag at its initial
                // false.
                m_bAreSmartConditionsMeet = true;
            }
                       
        }
        #endregion

        #region Tool Bar Button Interface
        /// <summary>
        /// Toolbar button Freeze
        /// </summary>
        public void Freeze()
        {
            // Reads the current frozen state from the status manager and passes its opposite, so
            // each call toggles between frozen and live display.
            bool bFreeze = GridControl.AlarmStatusManager.IsFrozen();
            bFreeze = !bFreeze;;
            gridMgr.FreezeDisplay(bFreeze);
        }

        /// <summary>
        /// Toolbar button Filter
        /// </summary>
        public void QueryFilters()
        {
            // Opens the query favorites through the grid manager, with no security or comment
            // step.
            gridMgr.ShowQueryFavorites();
        }

        /// <summary>
        /// Toolbar button Requery
        /// </summary>
        public void Requery()
        {
            // ClientMode values up to 2 rerun the query; higher values call Connect instead.
            if (GridControl.ClientMode <= 2)
                gridMgr.Requery();
            else
                gridMgr.Connect();
        }

        /// <summary>
        /// Toolbar button Reset
        /// </summary>
        public void ResetWidths()
        {
            // Delegates the column-width reset to the grid manager.
            gridMgr.Reset();
        }

        /// <summary>
        /// Toolbar button Sort
        /// </summary>
        public void Sort()
        {
            // Opens the sort dialog through the grid manager.
            gridMgr.ShowSort();
        }

        /// <summary>
        /// Toolbar button Statistics
        /// </summary>
        public void Statistics()
        {
            // Opens the statistics display through the grid manager.
            gridMgr.ShowStatistics();
        }
        #endregion

        #region Ack Action
        /// <summary>
        /// Ack All filtered alarms
        /// </summary>
        public void AckAll(bool bFiredFromScript = false)
        {
            // Must be set before GetComment, which reads it to pick the rows (here every grid row)
            // for the signed priority check.
            eAckType = AlarmACKType.AckAll;
            // Starts as OK, so it stays OK whenever GetComment returns a default comment without
            // showing a dialog.
            DialogResult retVal = DialogResult.OK;

            string comment = GetComment(ref retVal, bFiredFromScript);
            // Only Cancel aborts. Any other dialog result still acknowledges, using the returned
            // comment.
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckAll(comment);
        }

        /// <summary>
        /// Ack selected alarms
        /// </summary>
        public void AckSelected(bool bFiredFromScript = false)
        {
            // Returns without a dialog when the provider counts no unacknowledged alarms. The
            // other Ack commands do not make this check.
            if (!HasUnackedAlarm())
                return;
            // For this type the signed check scans the selected rows.
            eAckType = AlarmACKType.AckSelected;
            DialogResult retVal = DialogResult.OK;

            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckSelected(comment);
        }

        /// <summary>
        /// Ack all alarms that are within the selected group(s), setting all that criteria as the filter
        /// </summary> 
        public void AckSelectedGroups(bool bFiredFromScript = false)
        {
            // Checked against the signed range through the selected rows, the same as AckSelected.
            eAckType = AlarmACKType.AckSelectedGroup;
            DialogResult retVal = DialogResult.OK;
            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckSelectedGroup(comment);
        }

        /// <summary>
        /// Ack alarms from the same specified group.
        /// Provider Name and Group Name should be specified from sctipt.
        /// Uasge: 
        ///             rtAction.AckProviderName = "Galaxy";
        ///             rtAction.AckGroupName = "Corporate"; 
        ///             rtAction.AckGroup();
        /// </summary>
        public void AckGroup(bool bFiredFromScript = false)
        {
            // The signed check for this type scans every grid row for the group named in
            // m_strAckGroup and does not update m_IsMultipleAlarms.
            eAckType = AlarmACKType.AckGroup;
            DialogResult retVal = DialogResult.OK;
            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            // Uses the provider and group names preset through AckProviderName and AckGroupName.
            gridMgr.AckGroup(m_strAckProvider, m_strAckGroup, comment);
        }

        /// <summary>
        /// Ack all alarms that are within the selected priorities, setting all that criteria as the filter
        /// </summary>
        public void AckSelectedPriorities(bool bFiredFromScript = false)
        {
            // Signed range check uses the selected rows.
            eAckType = AlarmACKType.AckSelectedPriorites;
            DialogResult retVal = DialogResult.OK;

            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckSelectedPriority(comment);
        }
        /// <summary>
        /// Ack all alarms that are within the selected tags, setting all that criteria as the filter
        /// </summary>
        public void AckSelectedTags(bool bFiredFromScript = false)
        {
            // Signed range check uses the selected rows.
            eAckType = AlarmACKType.AckSelectedTags;
            DialogResult retVal = DialogResult.OK;

            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckSelectedTag(comment);
        }

        /// <summary>
        /// Ack all alarms that are visible, setting all that criteria as the filter
        /// </summary>
        public void AckVisible(bool bFiredFromScript = false)
        {
            // For this type the signed check covers only rows in the active scroll region's
            // visible set.
            eAckType = AlarmACKType.AckVisible;
            DialogResult retVal = DialogResult.OK;

            string comment = GetComment(ref retVal, bFiredFromScript);
            if (retVal == DialogResult.Cancel)
                return;
            gridMgr.AckVisible(comment);
        }

        #endregion

        #region Hide Action
        /// <summary>
        /// Hide All filtered alarms
        /// </summary>
        public void HideAll()
        {
            // IsExceedFilterLimit shows the hiding-limit error itself, so this method just does
            // nothing when the limit is exceeded.
            if (IsExceedFilterLimit() == false)
            {
                this.gridMgr.HideAll();
            }
        }

        /// <summary>
        /// Hide selected alarms
        /// </summary>
        public void HideSelected()
        {
            // Same filter-limit gate as HideAll.
            if (IsExceedFilterLimit() == false)
            {
                this.gridMgr.HideSelected();
            }
        }

        /// <summary>
        /// Hide all alarms that are within the selected group(s), setting all that criteria as the filter
        /// </summary>
        public void HideSelectedGroups()
        {
            if (IsExceedFilterLimit() == false)
            {
                this.gridMgr.HideSelectedGroup();
            }
        }

        /// <summary>
        /// Hide all alarms that are within the selected priorities, setting all that criteria as the filter
        /// </summary>
        public void HideSelectedPriorities()
        {
            if (IsExceedFilterLimit() == false)
            {
                this.gridMgr.HideSelectedPriority();
            }
        }

        /// <summary>
        /// Hide selected alarms, setting all tag name of all of these alarms as the filter
        /// </summary>
        public void HideSelectedTags()
        {
            if (IsExceedFilterLimit() == false)
            {                
                this.gridMgr.HideSelectedTag();
            }
        }

        /// <summary>
        /// Hide all alarms that are visible (ignore scrolling), setting all that criteria as the filter
        /// </summary>
        public void HideVisible()
        {
            if (IsExceedFilterLimit() == false)
            {
                this.gridMgr.HideVisible();
            }
        }

        /// <summary>
        /// Show Hidden Alarm dialog
        /// </summary>
        public void ShowHidden()
        {
            // Showing hidden alarms is not gated by the filter limit.
            gridMgr.ShowHidden();
        }

        /// <summary>
        /// UnHide All filtered alarms
        /// </summary>
        public void UnhideAll()
        {
            // Unhiding is not gated by the filter limit either, unlike the hide commands.
            gridMgr.UnHideAll();
        }

        #endregion

        #region Shelve Action
        /// <summary>
        /// Runs the dialog in shelve mode (ShelveMode true) through GetShelveComment and reduces
        /// its result to OK or Cancel. The out comment and the two ref strings return the dialog's
        /// command string, duration and reason.
        /// </summary>
        private DialogResult ShelveComment(out string comment, ref string ShelveDuration, ref string ShelveReason)
        {
            DialogResult retVal = DialogResult.OK;
            // The ref values are cleared before the dialog runs. GetShelveComment then overwrites
            // them from the form even on Cancel, and callers ignore them in that case.
            ShelveDuration = "";
            ShelveReason = "";
            comment = GetShelveComment(ref retVal, true, ref ShelveDuration, ref ShelveReason);
            // Every result other than Cancel, such as Abort or No, is reported as OK and the
            // shelve goes ahead.
            if (retVal == DialogResult.Cancel)
                return DialogResult.Cancel;

            return DialogResult.OK;
        }

        /// <summary>
        /// Shelve selected alarms
        /// </summary>
        public void ShelveSelected()
        {
            eShelveType = AlarmShelveType.ShelveSelected;
            
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";

            
            // gridMgr runs only on OK. The three strings passed on come from the dialog, not from
            // the empty initial values.
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelected(comment, ShelveDuration, ShelveReason);
            }
                   
        }

     
        /// <summary>
        ///  Shelve all filtered alarms
        /// </summary>
        public void ShelveAll()
        {
            eShelveType = AlarmShelveType.ShelveAll;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {                
                gridMgr.ShelveAll(comment, ShelveDuration, ShelveReason);
            }
        }

       
        /// <summary>
        ///  Shelve all alarms that are within the selected group(s), setting all that criteria as the filter
        /// </summary>
        public void ShelveSelectedGroups()
        {
            eShelveType = AlarmShelveType.ShelveSelectedGroup;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {                
                gridMgr.ShelveSelectedGroup(comment, ShelveDuration, ShelveReason);
            }
        }

      
        /// <summary>
        /// Shelve all alarms that are within the selected priorities, setting all that criteria as the filter  
        /// </summary>  
        public void ShelveSelectedPriorities()
        {
            eShelveType = AlarmShelveType.ShelveSelectedPriorites;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedPriority(comment, ShelveDuration, ShelveReason);
            }
        }

     
        /// <summary>
        /// Shelve all alarms that are within the selected severities, setting all that criteria as the filter
        /// </summary>
       
        public void ShelveSelectedSeverities()
        {
            // Severities can be shelved, but there is no matching acknowledge command.
            eShelveType = AlarmShelveType.ShelveSelectedSeverities;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedSeverity(comment, ShelveDuration, ShelveReason);
            }
        }

       
        /// <summary>
        /// Shelve selected alarms, setting all tag name of all of these alarms as the filter
        /// </summary>
      
        public void ShelveSelectedTags()
        {
            eShelveType = AlarmShelveType.ShelveSelectedTags;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {                
                gridMgr.ShelveSelectedTag(comment, ShelveDuration, ShelveReason);
            }
        }

        /// <summary>
        /// Shelve all alarms that are visible (ignore scrolling), setting all that criteria as the filter
        /// </summary>

        public void ShelveVisible()
        {
            eShelveType = AlarmShelveType.ShelveVisible;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (ShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveVisible(comment, ShelveDuration, ShelveReason);
            }
        }
        #endregion

        #region UnShelve Action
        /// <summary>
        /// Same as ShelveComment except that it passes false, which GetShelveComment stores in the
        /// form's ShelveMode before showing it.
        /// </summary>
        private DialogResult UnShelveComment(out string comment, ref string ShelveDuration, ref string ShelveReason)
        {
            DialogResult retVal = DialogResult.OK;
            ShelveDuration = "";
            ShelveReason = "";
            comment = GetShelveComment(ref retVal, false, ref ShelveDuration, ref ShelveReason);
            if (retVal == DialogResult.Cancel)
                return DialogResult.Cancel;

            return DialogResult.OK;
        }

        /// <summary>
        /// Unshelve selected alarms
        /// </summary>
        public void UnshelveSelected()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveSelected;

            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";


            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                // The unshelve commands reuse the gridMgr Shelve* calls, passing on the strings
                // that the form produced in unshelve mode.
                gridMgr.ShelveSelected(comment, ShelveDuration, ShelveReason);
            }            
        }

      
        /// <summary>
        /// Unshelve all filtered alarms
        /// </summary>
        public void UnshelveAll()
        {

            eUnshelveType = AlarmUnshelveType.UnshelveAll;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                // Same reuse of the shelve call, applied to all filtered alarms.
                gridMgr.ShelveAll(comment, ShelveDuration, ShelveReason);
            }
        }

       
        /// <summary>
        /// Unshelve all alarms that are within the selected group(s), setting all that criteria as the filter
        /// </summary>
        public void UnshelveSelectedGroups()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveSelectedGroup;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedGroup(comment, ShelveDuration, ShelveReason);
            }
        }      
        

       
        /// <summary>
        ///  Unshelve all alarms that are within the selected priorities, setting all that criteria as the filter 
        /// </summary>
       
        public void UnshelveSelectedPriorities()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveSelectedPriorites;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedPriority(comment, ShelveDuration, ShelveReason);
            }
        }
      
        /// <summary>
        /// Unshelve all alarms that are within the selected severities, setting all that criteria as the filter
        /// </summary>
        public void UnshelveSelectedSeverities()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveSelectedSeverities;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedSeverity(comment, ShelveDuration, ShelveReason);
            }
        }

       
        /// <summary>
        /// Unshelve selected alarms, setting all tag name of all of these alarms as the filter
        /// </summary>
        public void UnshelveSelectedTags()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveSelectedTags;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveSelectedTag(comment, ShelveDuration, ShelveReason);
            }
        }
        
       
        /// <summary>
        /// Unshelve all alarms that are visible (ignore scrolling), setting all that criteria as the filter 
        /// </summary>
        public void UnshelveVisible()
        {
            eUnshelveType = AlarmUnshelveType.UnshelveVisible;
            string comment;
            string ShelveDuration = "";
            string ShelveReason = "";
            if (UnShelveComment(out comment, ref ShelveDuration, ref ShelveReason) == DialogResult.OK)
            {
                gridMgr.ShelveVisible(comment, ShelveDuration, ShelveReason);
            }
        }
        #endregion
        
        #region Signed Acknowledgement Methods
        /// <summary>
        /// This method is used to detect smart card authentication confiugration in Intouch security
        /// or archestra security.
        /// </summary>
        private bool IsSmartCardAuthenticationConfigured()
        {
            // Result starts false and only the XML branch below can set it.
            bool isSmartCardEnabled = false;
            bool isSigAcken = false;

            // With no application folder there is no menu.bin or SecConfig.xml to inspect, so the
            // result is false.
            if (string.IsNullOrEmpty(AlmCmtLocalization.InTouchAppPath))
            {
                return false;
            }

            try
            {
                string InTouchAppsPath = AlmCmtLocalization.InTouchAppPath;
                string InTouchAppsMenuPath = InTouchAppsPath + "\\menu.bin";

                if (!File.Exists(InTouchAppsMenuPath))
                {
                    // menu.bin not found
                    return false;
                }

                // The whole file is read into memory at once. The cast of the stream length to int
                // limits this to files under 2 GB.
                using (BinaryReader fileReader = new BinaryReader(File.OpenRead(InTouchAppsMenuPath)))
                {
                    int bytesToRead = (int)fileReader.BaseStream.Length;

                    byte[] buf = fileReader.ReadBytes(bytesToRead);

                    // Scans for the first byte equal to 'g' whose byte two positions later is 1. A
                    // 'g' in the last two bytes fails the bounds test, and a 'g' without a 1 does
                    // not stop the scan.
                    for (int i = 0; i < buf.Length; i++)
                    {
                        if (buf[i] == 'g')
                        {
                            if (i + 2 < buf.Length)
                            {
                                if (1 == buf[i + 2])
                                {
                                    isSigAcken = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isSigAcken)
                {
                    // SecConfig.xml is consulted only after the menu.bin scan succeeds. A missing
                    // file leaves the result false.
                    string AuthConfigFile = InTouchAppsPath + "\\SecConfig.xml";

                    string authenticationType = String.Empty;

                    if (File.Exists(AuthConfigFile))
                    {
                        // parse XML and detect Security Type and Authentication Type
                        XmlDocument doc = new XmlDocument();
                        doc.Load(AuthConfigFile);
                        XmlElement root = doc.DocumentElement;

                        // Unlike GetConfiguredInTouchSecurity, this parse requires
                        // AuthenticationType to be the root's first child. A comment node or
                        // another element placed before it makes the result false.
                        if (root != null && root.Name.Equals("SecurityConfiguration"))
                        {
                            XmlNode node = root.FirstChild;

                            if (node != null && node.Name.Equals("AuthenticationType"))
                            {
                                authenticationType = node.InnerText;

                                // ArchestrA security enables smart card support. InTouch security
                                // and any other value leave it off.
                                if (authenticationType.Equals("ArchestrA_Security"))
                                {
                                    isSmartCardEnabled = true;
                                }
                                else if (authenticationType.Equals("OS_Security"))
                                {
                                    // The loop breaks after its first pass, so only the element's
                                    // first attribute is examined. The attribute's value is not
                                    // looked at, whereas GetConfiguredInTouchSecurity requires it
                                    // to be non-empty.
                                    foreach (XmlAttribute attribute in node.Attributes)
                                    {
                                        if (attribute.Name.Equals("AccessControlListFilename"))
                                        {
                                            isSmartCardEnabled = true;
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read or parse errors are logged as a trace and the method returns what it had so
                // far.
                MessageUtil.LogTraceMessage("IsSmartCardAuthenticationConfigured error: " + ex.ToString());
            }

            return isSmartCardEnabled;
        }

        /// <summary>
        /// Returns whether the grid's AckSignature requires a signature and sets
        /// m_bIsSignedACKEnable to true when it does. It never clears the field, and a null grid
        /// gives false.
        /// </summary>
        internal bool IsSignedAckEnable()
        {   
            bool isSignedAckEnabled = false;
            if (GridControl != null)
            {
                if (GridControl.AckSignature.Required == true)
                {
                    m_bIsSignedACKEnable = isSignedAckEnabled = true;
                }
            }
            return isSignedAckEnabled;
        }

        /// <summary>
        /// This method is to get current login information from Common UI context
        /// </summary>
        /// <returns>current login</returns>
        private bool IsAnyUserLoggedIn()
        {
            bool result = false;
            // The operator-name parameter gates the lookup, but LoginOperator is read first.
            // LoginOperatorName is used only when LoginOperator is missing or empty.
            if(GridControl.UIContext.GetParameter(ContextKey.LoginOperatorName.ToString()) != null )
            {
                m_loginUserName = (GridControl.UIContext.GetParameter(ContextKey.LoginOperator.ToString()) ?? string.Empty).ToString();
                if(String.Empty == m_loginUserName)
                {
                    if (GridControl.UIContext.GetParameter(ContextKey.LoginOperatorName.ToString()) != null)
                    {
                        m_loginUserName = GridControl.UIContext.GetParameter(ContextKey.LoginOperatorName.ToString()).ToString();
                    }
                }
            }
            // The domain is read independently of the name and is not cleared when absent.
            if(GridControl.UIContext.GetParameter(ContextKey.LoginOperatorDomain.ToString()) != null)
            {
                m_loginUserDomain = GridControl.UIContext.GetParameter(ContextKey.LoginOperatorDomain.ToString()).ToString();

            }
            // m_loginUserName is not reset at the start, so when the name parameter is missing the
            // result depends on a name stored by an earlier call.
            if (string.Empty != m_loginUserName)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Retrieves the Galaxy Authentication Mode using the ArchestrA.Security API.
        /// This function is used only when Intouch security is configured or there is no security configured at all.
        /// </summary>
        private void GetGalaxyAuthenticationMode()
        {
            try
            {
                // Asks the ArchestrA.Security authenticator for the mode, with an empty string as
                // the first argument. On failure the error is logged and m_eAuthenticateMode keeps
                // its previous value.
                EAUTHMODE authMode = new EAUTHMODE();

                UserAuthenticatorClass usrAuthentication = new UserAuthenticatorClass();

                usrAuthentication.GetAuthenticationMode("", out authMode);

                m_eAuthenticateMode = authMode;

            }
            catch (Exception e)
            {
                MessageUtil.LogErrorMessage("GetGalaxyAuthenticatioMode of RuntimeAction class. Error: " + e.ToString());
            }
        }

        /// <summary>
        /// Maps the AuthenticationType element of SecConfig.xml in the application folder to an
        /// INTOUCHSECMODE. A missing file, a missing element or an unknown value gives eNone.
        /// Example: "OS_Security" with a non-empty AccessControlListFilename attribute gives eOS,
        /// but with that attribute empty or absent it gives eNone.
        /// </summary>
        private INTOUCHSECMODE GetConfiguredInTouchSecurity()
        {
            INTOUCHSECMODE retVal = INTOUCHSECMODE.eNone;  
            try
            {
                string InTouchAppsPath = AlmCmtLocalization.InTouchAppPath;
                // When InTouchAppPath is empty, Path.Combine returns just the file name, so the
                // file is looked up relative to the current directory. A null path throws inside
                // the try and ends as eNone.
                string SecurityConfigPath = Path.Combine(InTouchAppsPath,"SecConfig.xml");
                string authenticationType = string.Empty;
                if (File.Exists(SecurityConfigPath))
                {
                    XPathDocument xpdoc = new XPathDocument(SecurityConfigPath);
                    XPathNavigator navigator = xpdoc.CreateNavigator();
                    // The XPath takes the first matching element anywhere in the document, so here
                    // its position among the root's children does not matter.
                    XPathNavigator node = navigator.SelectSingleNode("//SecurityConfiguration/AuthenticationType");
                    if (node != null)
                    {
                        authenticationType = node.Value;
                        switch (authenticationType)
                        {
                            case "ArchestrA_Security":
                                retVal = INTOUCHSECMODE.eArchestrA;
                                break;
                            case "InTouch_Security":
                                retVal = INTOUCHSECMODE.eInTouch;
                                break;
                            case "OS_Security":
                                {
                                    if (node.HasAttributes)
                                    {
                                        string accessControlListFileName = node.GetAttribute("AccessControlListFilename", "");
                                        if (!string.IsNullOrEmpty(accessControlListFileName))
                                        {
                                            retVal = INTOUCHSECMODE.eOS;
                                        }
                                    }
                                    break;
                                }
                            default:
                                retVal = INTOUCHSECMODE.eNone;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at info level and the method still returns a mode, eNone
                // unless one was already chosen.
                MessageUtil.LogInfoMessage("GetConfiguredInTouchSecurity error: " + ex.ToString());                
            }            
            return retVal;
        }

        /// <summary>
        /// This method is to check whether the Alarms falls between signed priority range
        /// </summary>
        /// <returns>true if valid else false</returns>
        internal bool IsAlarmsInSignedAckPriorityRange(AlarmACKType eAlarmSelection)
        {
            // Dispatches on the ack type. AckAll checks every row, AckVisible the rows in the
            // active scroll region, AckGroup the named group, and the four selection-based types
            // the selected rows. AckNone and any other type, including AckSelectedGroup's siblings
            // not listed, give false, which GetComment treats as outside the signed range.
            bool retVal = false;
            if (eAlarmSelection != AlarmACKType.AckNone)
            {
                switch (eAlarmSelection)
                {
                    case AlarmACKType.AckAll:
                        retVal = SignedPriorityRange_AckAll();
                        break;
                    case AlarmACKType.AckVisible:
                        retVal = SignedPriorityRange_AckVisible();
                        break;
                    case AlarmACKType.AckGroup:
                        retVal = IsAlarmGroupInSignedAckPriorityRange(m_strAckGroup, AlarmACKType.AckGroup);
                        break;

                    case AlarmACKType.AckSelected:
                    case AlarmACKType.AckSelectedGroup:
                    case AlarmACKType.AckSelectedPriorites:
                    case AlarmACKType.AckSelectedTags:
                        retVal = SignedPriorityRange_AckSelected();
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true if any grid row holds an alarm whose Group equals sGroup exactly
        /// (case-sensitive) and whose priority is in the signed range. Only AckGroup is handled;
        /// any other type returns false.
        /// </summary>
        internal bool IsAlarmGroupInSignedAckPriorityRange(string sGroup, AlarmACKType eAlarmGroup)
        {
            bool retVal = false;                        

            // The selected alarm to ack comes with no sGroup
            if (sGroup == string.Empty)
                return retVal;
            else if (eAlarmGroup == AlarmACKType.AckGroup)
            {
                // Scans all rows of the grid, not only the selection, and stops at the first
                // match.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in GridControl.GetGridEAC().Rows)
                {
                    Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow = row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
                    if (dataRow != null)
                    {                        
                        ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm = dataRow.Tag as ElleLix.AlarmGrid.Entity.Alarm.Alarm;                  
                        if (alarm != null && alarm.Group == sGroup && ValidateSignedPriority(alarm.Priority))
                        {
                            return true;
                        }
                    }
                }
                return false;        
            }
            return retVal;
        }

        private bool ValidateSignedPriority(int iPriorityVal)
        {
            // Both bounds are inclusive. With MinPriority 1 and MaxPriority 500, priorities 1 and
            // 500 pass, while 0 and 501 fail.
            if (iPriorityVal >= GridControl.AckSignature.MinPriority && iPriorityVal <= GridControl.AckSignature.MaxPriority)
            {
                return true;  
            }
            return false;
        }

        private bool SignedPriorityRange_AckAll()
        {
            // m_IsMultipleAlarms is set from the row count before scanning, so it is updated even
            // when no row is in range: two or more rows give true, zero or one gives false.
            if (GridControl.GetGridEAC().Rows.Count > 1)
                m_IsMultipleAlarms = true;
            else
                m_IsMultipleAlarms = false;

            // Rows without an UltraDataRow or without an Alarm in its Tag are skipped. The first
            // alarm in range returns true.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in GridControl.GetGridEAC().Rows)
            {
                Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow = row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
                if (dataRow != null)
                {
                    ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm = dataRow.Tag as ElleLix.AlarmGrid.Entity.Alarm.Alarm;
                    if (alarm != null && ValidateSignedPriority(alarm.Priority))
                    {
                        return true; 
                    }
                }
            }
            return false;
        }

        private bool SignedPriorityRange_AckSelected()
        {
            // Example: three selected rows with priorities 900, 50 and 700 and a signed range of 1
            // to 100 set m_IsMultipleAlarms to true and return true at the second row.
            if (GridControl.GetGridEAC().Selected.Rows.Count > 1)
            {
                m_IsMultipleAlarms = true;
            }
            else
            {
                m_IsMultipleAlarms = false;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in GridControl.GetGridEAC().Selected.Rows)
            {
                Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow = row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
                if (dataRow != null)
                {
                    ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm = dataRow.Tag as ElleLix.AlarmGrid.Entity.Alarm.Alarm;
                    if (alarm != null && ValidateSignedPriority(alarm.Priority))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool SignedPriorityRange_AckVisible()
        {
            // Only rows currently in the active scroll region count, so alarms scrolled out of
            // view neither set the multiple-alarms flag nor qualify for signing.
            if (GridControl.GetGridEAC().ActiveRowScrollRegion.VisibleRows.Count > 1)
            {
                m_IsMultipleAlarms = true;
            }
            else
            {
                m_IsMultipleAlarms = false;
            }

            foreach (Infragistics.Win.UltraWinGrid.VisibleRow visibleRow in GridControl.GetGridEAC().ActiveRowScrollRegion.VisibleRows)
            {
                Infragistics.Win.UltraWinDataSource.UltraDataRow dataRow = visibleRow.Row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
                if (dataRow != null)
                {
                    ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm = dataRow.Tag as ElleLix.AlarmGrid.Entity.Alarm.Alarm;
                    if (alarm != null && ValidateSignedPriority(alarm.Priority))
                    {
                        return true; 
                    }
                }
            }
            return false;
        }

        private bool AreSmartConditionsMet()
        {
            // Only the two Galaxy modes that involve a smart card count; every other mode gives
            // false.
            if (m_eAuthenticateMode == EAUTHMODE.eAUTHMODE_SMARTCARD_AND_PASSWORD || m_eAuthenticateMode == EAUTHMODE.eAUTHMODE_SMARTCARD_OR_PASSWORD)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks for an acknowledge comment and sets dialogResult, which the caller checks for
        /// Cancel. When signing applies, out-of-range alarms with a logged-in operator get a
        /// standard comment prefixed "Std ACK - "; otherwise a signed dialog is shown and its
        /// comment gets the prefix "Signed ACK - ". Without signing, a standard comment is prefixed
        /// only when SuppressRequireAckSignature is 0. In the standard paths, a configured default
        /// comment is used without showing any dialog.
        /// </summary>
        private string GetComment(ref DialogResult dialogResult, bool bFiredFromScript)
        {
            string comment = string.Empty;
            AckSignedCommentForm ack = null;

            try
            {
                bool bIsAnyUserLoggedIn = IsAnyUserLoggedIn();
                // Relies on eAckType having been set by the caller. It also updates
                // m_IsMultipleAlarms, which the signed dialog constructor below reads.
                bool isAlarmInSignedAckRange = this.IsAlarmsInSignedAckPriorityRange(eAckType);

                // True when InTouchAppPath is null or empty. Together with a Galaxy mode other
                // than none, it enables signing when no application path is configured.
                bool bIsInTouchAppSecTypeRegistered = string.IsNullOrEmpty(AlmCmtLocalization.InTouchAppPath);

                // Signing applies when signed ack is required and either the InTouch security mode
                // is not eNone, or the path is empty and the Galaxy mode is not none. The single &
                // operators evaluate all three operands but give the same result as &&.
                if ((this.m_bIsSignedACKEnable && (AlarmClient.m_eIntouchSecMode != INTOUCHSECMODE.eNone))
                    || (this.m_bIsSignedACKEnable & bIsInTouchAppSecTypeRegistered & (m_eAuthenticateMode != EAUTHMODE.eAUTHMODE_NONE)))
                {                    
                    // When no operator is logged in, out-of-range alarms still fall through to the
                    // signed dialog below.
                    if (isAlarmInSignedAckRange == false)
                    {
                        if (bIsAnyUserLoggedIn == true)
                        {
                            // A default comment skips the standard dialog and is used with result
                            // OK.
                            if (GridControl.AckComment.UseDefault)                                
                            {
                                dialogResult = DialogResult.OK;
                                comment = GridControl.AckComment.DefaultValue;
                            }
                            else
                            {
                                using (AckCommentFrom form = new AckCommentFrom())
                                {
                                    if (bFiredFromScript && GridControl.ParentForm == null)
                                        SendMessageToView();//To ensure that adding of view uses the message queue

                                    dialogResult = form.ShowDialog(GridControl.ParentForm);
                                    comment = form.Comment;
                                }
                            }
                            // Returns from inside the try; the finally still runs, with ack still
                            // null on this path.
                            return "Std ACK - " + comment;
                        }
                    }
                    // The smart card form is used only when both the file-based check and the
                    // security-mode check passed.
                    if (m_bIsSmartCardEnable && m_bAreSmartConditionsMeet)
                    {
                        ack = new AckSignedCommentForm(true, m_IsMultipleAlarms, m_eAuthenticateMode);
                    }
                    else
                    {
                        ack = new AckSignedCommentForm(false, m_IsMultipleAlarms, m_eAuthenticateMode);
                    }
                    // Here a default comment only prefills the signed dialog, which is still
                    // shown, unlike the standard paths where the default skips the dialog.
                    if (GridControl.AckComment.UseDefault)                        
                    {
                        if (ack != null)
                            ack.Comment = GridControl.AckComment.DefaultValue;
                    }
                    if (ack != null)
                    {
                        // Without a logged-in operator the dialog's user fields keep whatever the
                        // form sets by itself.
                        if (bIsAnyUserLoggedIn)
                        {
                            ack.UserName = m_loginUserName;
                            ack.DomainName = m_loginUserDomain;
                            ack.LoggedUserName = m_loginUserName;
                            ack.IsUserLogged = bIsAnyUserLoggedIn;                            
                        }
                        // Set before the dialog opens and not reset here, even if the dialog is
                        // then cancelled.
                        GridControl.IsSignatureComment = true;

                        // A standard-ack choice stored earlier through standardAckStatus seeds the
                        // dialog with standardAckComment.
                        if (m_standardAckStatus)
                        {
                            ack.UpdateComment(standardAckComment);
                        }

                        if (bFiredFromScript && GridControl.ParentForm == null)
                            SendMessageToView();//To ensure that adding of view uses the message queue

                        // Shown modally with GridControl.ParentForm as owner. The result is passed
                        // back to the caller through the ref parameter.
                        dialogResult = ack.ShowDialog(GridControl.ParentForm);
                      
                        //Update signature user name and domain name to CommandManager, to allow redo after login with different user name.
                        GridControl.SigLoginOperatorName = ack.UserName;
                        // The name, domain and smart card flag are copied back after the dialog
                        // closes, whatever its result, so the grid holds the credentials entered
                        // in the dialog, which may differ from the logged-in operator.
                        GridControl.SigLoginOpeatorDomain = ack.DomainName;
                        GridControl.IsSmartCardLogin = ack.IsSmartCardConfigured;

                        // The prefix is added even on Cancel, but the caller discards the comment
                        // in that case.
                        comment = "Signed ACK - " + ack.Comment;
                    }
                }
                else
                {
                    // Signing does not apply here. A default comment is returned with OK and no
                    // dialog.
                    if (GridControl.AckComment.UseDefault)                     
                    {
                        dialogResult = DialogResult.OK;
                        comment = GridControl.AckComment.DefaultValue;
                    }
                    else
                    {
                        // Unlike the standard path in the signed branch, the message is posted
                        // before the form is created.
                        if (bFiredFromScript && GridControl.ParentForm == null)
                            SendMessageToView();//To ensure that adding of view uses the message queue

                        using (AckCommentFrom form = new AckCommentFrom())
                        {
                            dialogResult = form.ShowDialog(GridControl.ParentForm);
                            comment = form.Comment;
                        }
                    }
                    // A nonzero SuppressRequireAckSignature setting in InTouch.ini leaves this
                    // comment without the "Std ACK - " prefix. The signed branch always prefixes.
                    if (SuppressRequireAckSignature == 0)
                        comment = "Std ACK - " + comment;
                }
            }
            finally
            {
                // Disposes the signed dialog on every exit, including exceptions. The standard
                // forms are disposed by their using blocks.
                if (ack != null)
                {
                    ack.Dispose();
                }
            }
            return comment;
        }

        /// <summary>
        /// Cached value of the InTouch.ini setting, static and so shared by all instances.
        /// </summary>
        private static uint m_SuppressRequireAckSignature = 0;
        /// <summary>
        /// Read lazily on first access through GetPrivateProfileInt with a default of 0, then
        /// cached for the process. A missing InTouch.ini caches 0. If reading throws, the value is
        /// set to 0 but the read flag stays false, so the next access tries again.
        /// </summary>
        public  static uint SuppressRequireAckSignature
        {
            get 
            {
                if (!supressAckRequiredRead)
                {
                    try
                    {
                        string AppRootDir = AlmCmtLocalization.InTouchAppPath;
                        string m_szFileName = @"InTouch.ini";
                        // When InTouchAppPath is empty, the combined path is just InTouch.ini in
                        // the current directory. A null path throws and is caught below.
                        string IniFile = Path.Combine(AppRootDir, m_szFileName);
                        if (File.Exists(IniFile))
                            m_SuppressRequireAckSignature = (uint)NativeMethods.GetPrivateProfileInt("InTouch", "SuppressRequireAckSignature", 0, IniFile);
                        else
                            m_SuppressRequireAckSignature = 0;
                        supressAckRequiredRead = true;
                    }
                    catch (Exception ex)
                    {
                        //Initialize the varriable and log the message
                        m_SuppressRequireAckSignature = 0;
                        Common.Log.Logger.GetLog().Trace("Error occurs when get SuppressRequireAckSignature: " + ex.ToString());
                    }
                }
                return m_SuppressRequireAckSignature; 
            }
        }
        /// <summary>
        /// Set only after a read that did not throw. Because it is static and never reset, later
        /// edits to InTouch.ini are not seen while the process runs.
        /// </summary>
        private static bool supressAckRequiredRead = false;
        #endregion

        #region Standard Acknowledgement Methods
        /// <summary>
        /// This varible contaiins information if the user has chosen standard acknowledgemetn
        /// for the alarm when there is signed ack configured
        /// </summary>
        internal bool standardAckStatus
        {
            // GetComment reads the backing field to decide whether to seed the signed dialog.
            set { m_standardAckStatus = value;}
            get { return m_standardAckStatus;}
        }

        internal string standardAckComment
        {
            // The comment that GetComment passes to the signed dialog's UpdateComment when
            // standardAckStatus is true.
            set { m_standardAckComment = value;}
            get { return m_standardAckComment;}
        }   
        #endregion

        #region Standard Shelve Methods
            /// <summary>
            /// This varible contaiins information if the user has chosen standard shelve / unshelve
            /// for the alarm when there is signed shelve configured
            /// </summary>
            internal bool ShelveSignatureRequired
            {
                // Read from the grid on every call, unlike the ack signature flag cached in the
                // constructor. Returns false when there is no grid.
                get
                {
                    if (GridControl != null)
                    {
                        return GridControl.RequiresShelveSignature;
                    }
                    return false;
                }
            }

            internal bool StandardShelveStatus
            {
                set { m_standardShelveStatus = value; }
                get { return m_standardShelveStatus; }
            }

            internal string StandardShelveComment
            {
                set { m_standardShelveComment = value; }
                get { return m_standardShelveComment; }
            }
        
            /// <summary>
            /// Shows the shelve or unshelve dialog, signed or standard, and returns its command
            /// string, setting ShelveDuration and ShelveReason from the same form. ShelveMode is
            /// passed to the form as given: true from ShelveComment, false from UnShelveComment.
            /// Unlike GetComment, there is no priority range check and no default-comment shortcut,
            /// so whenever signing applies the signed dialog is shown.
            /// </summary>
            private string GetShelveComment(ref DialogResult dialogResult, bool ShelveMode, ref string ShelveDuration, ref string ShelveReason)
            {
                string comment = string.Empty;
                ShelveCommentForm ack = null;

                try
                {
                    bool bIsAnyUserLoggedIn = IsAnyUserLoggedIn();                    
                    
                    bool bIsInTouchAppSecTypeRegistered = string.IsNullOrEmpty(AlmCmtLocalization.InTouchAppPath);

                    // Same security test as GetComment, with ShelveSignatureRequired in place of
                    // the signed-ack flag.
                    if ((this.ShelveSignatureRequired && (AlarmClient.m_eIntouchSecMode != INTOUCHSECMODE.eNone)) 
                        || (this.ShelveSignatureRequired & bIsInTouchAppSecTypeRegistered & (m_eAuthenticateMode != EAUTHMODE.eAUTHMODE_NONE)))
                    {
                                            
                        // m_IsMultipleAlarms here is whatever the last acknowledge range check
                        // left, because the shelve path does not recompute it.
                        if(m_bIsSmartCardEnable && m_bAreSmartConditionsMeet)
                        {
                            ack = new ShelveCommentForm(true, m_IsMultipleAlarms, m_eAuthenticateMode);
                        }
                        else    
                        {
                            ack = new ShelveCommentForm(false, m_IsMultipleAlarms, m_eAuthenticateMode);
                        } 
                        ack.ShelveMode = ShelveMode;
                        if (ack != null)
                        {
                            if (bIsAnyUserLoggedIn)
                            {
                                ack.UserName = m_loginUserName;
                                ack.DomainName = m_loginUserDomain;
                                ack.LoggedUserName = m_loginUserName;
                                ack.IsUserLogged = bIsAnyUserLoggedIn;
                                
                            }
                            // As in GetComment, set before the dialog and not reset on cancel.
                            GridControl.IsSignatureComment = true;
                            
                            dialogResult = ack.ShowDialog(GridControl.ParentForm);

                            //Update signature user name and domain name to CommandManager, to allow redo after login with different user name.
                            GridControl.SigLoginOperatorName = ack.UserName;
                            // Credentials are copied back to the grid whatever the dialog result.
                            GridControl.SigLoginOpeatorDomain = ack.DomainName;
                            GridControl.IsSmartCardLogin = ack.IsSmartCardConfigured;

                            // The command string, duration and reason are taken from the form even
                            // on Cancel. ShelveComment's callers ignore them in that case.
                            comment = ack.ShelveCommandString;
                            ShelveDuration = ack.DurationString;
                            ShelveReason = ack.Reason;
                        }
                    }
                    else   
                    {
                        // The standard form uses its parameterless constructor and gets no login
                        // details. The login lookup above is only used by the signed branch.
                        using (ShelveCommentForm form = new ShelveCommentForm())
                        {
                            form.ShelveMode = ShelveMode;
                            dialogResult = form.ShowDialog(GridControl.ParentForm);
                            comment = form.ShelveCommandString;
                            ShelveDuration = form.DurationString;
                            ShelveReason = form.Reason;
                        }
                    }
                }
                finally
                {
                    // Only the signed form needs disposing here; the standard form is disposed by
                    // its using block.
                    if (ack != null)
                    {
                        ack.Dispose();
                    }
                }
                return comment;
            }

            internal bool HasUnackedAlarm()
            {
                // Counts the provider's unacknowledged-alarm model set. Any nonzero count means
                // true.
                AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = GridControl.AlarmProvider;
                int modelSetName = (int)AlarmModelSetName.UnackedAlarm;
                uint CountToReturn = (UInt32)0;
                // The count comes back through the ref argument and the call's return value is not
                // checked. The count starts at 0, so the result is false unless the provider
                // writes a nonzero count.
                provider.SFGetListCount(modelSetName, ref CountToReturn);

                return (CountToReturn != 0);
            }

            /// <summary>
            /// This methid is to check whether there is any alarm in Hidden Mode
            /// </summary>
            /// <returns></returns>
            internal bool AnyHiddenAlarm()
            {
                // Same count query against the hidden-alarm model set.
                AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = GridControl.AlarmProvider;
                int modelSetName = (int)AlarmModelSetName.AnyHiddenAlarms;
                uint CountToReturn = (UInt32)0;
                provider.SFGetListCount(modelSetName, ref CountToReturn);               

                return (CountToReturn != 0);
            }

            /// <summary>
            /// This method is to check whether there are and alarm in shelved state present in the list
            /// </summary>
            /// <returns></returns>
            internal bool CanUnshelveAlarm()
            {
                // Same count query against the shelved-alarm model set.
                AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = GridControl.AlarmProvider;
                int modelSetName = (int)AlarmModelSetName.AnyShelvedAlarms;
                uint CountToReturn = (UInt32)0;
                provider.SFGetListCount(modelSetName, ref CountToReturn);

                return (CountToReturn != 0);
            }

            /// <summary>
            /// This method is to check whether there are and alarm in unshelved state present in the list
            /// </summary>
            /// <returns></returns>
            internal bool CanShelveAlarm()
            {
                // Same count query against the unshelved-alarm model set.
                AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = GridControl.AlarmProvider;
                int modelSetName = (int)AlarmModelSetName.AnyUnshelvedAlarms;
                uint CountToReturn = (UInt32)0;
                provider.SFGetListCount(modelSetName, ref CountToReturn);
                return (CountToReturn != 0);
            }
            #endregion

        #region Filter Limit Method
            /// <summary>
            /// Asks RuntimeBehaviorManager whether the current filter is over its limit. When it
            /// is, the hiding-limit error is shown before returning, so the hide commands only need
            /// to skip their call.
            /// </summary>
            private bool IsExceedFilterLimit()
            {
                // Check whether the input filter exceeded filter limitation
                bool bRes = this.GridControl.RuntimeBehaviorManager.IsFilterExceedLimit();
                if(bRes)
                {
                    MessageUtil.ShowErrorMessage(EAC_Error.Error_HidingLimitExceed);
                }

                return bRes;
            }
        #endregion
        #region Send Message to View
        /// <summary>
        /// Posts a fixed message id with zero parameters to the current process's main window.
        /// Callers do this just before opening a modal dialog from a script call when the grid has
        /// no parent form.
        /// </summary>
        private void SendMessageToView()
        {
            Process proc = Process.GetCurrentProcess();
            // PostMessage only queues the message and returns at once; that window's message loop
            // handles it later.
            Win32.PostMessage(proc.MainWindowHandle, 1118u, (IntPtr)0, (IntPtr)0);
           
        }
        #endregion
    }
}
