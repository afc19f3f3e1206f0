/*
 * Keeps a local copy of a view application in step with a network share and tells the platform
 * when a copy finishes. Initialize supplies the site used for all attribute access, and Startup
 * must follow: it reads the tag name and share path, builds the destination folder, registers the
 * platform's GR.FileTransferCompleted reference and lists the folder in applist.ini. SetHandler
 * turns writes to attribute 105 into a sync request and writes to 104 into a checked undeploy.
 * Each Execute call starts a pending sync, publishes its status, finishes completed copies and
 * schedules viewer reconnection requests.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using ArchestrA.MessageExchange;
using ArchestrA.MessageExchange.Internal;
using ArchestrA.Diagnostics;

namespace Archestra.Visualization.InTouchViewAppRuntimePrimitive
{
    using System.IO;
    using ElleLix.Core;
    using ArchestrA.Security;
    using ElleLix.Visualization.Synchronization;
    using ViewCommonRuntimeLib;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("2D64A648-6F02-44F7-A8EC-0936C6D199DC")]
    [ProgId("ArchestrA.InTouchViewAppRuntime.1")]
    public class aaInTouchViewAppRuntime :  System.IDisposable,
                                            IPrimitiveRuntime,
                                            IPrimitiveDeployment2,
                                            IMxCallback
    {
        //***********************************************************
        // DLL IMPORTS
        //***********************************************************

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern bool WritePrivateProfileString(string Section,
                        string KeyName, string Value, string FileName);

        /// <summary>
        /// The return value is the number of characters copied, which callers ignore; each caller
        /// passes nSize equal to its StringBuilder capacity, and a longer stored value is cut to
        /// fit that buffer.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern UInt32 GetPrivateProfileString(
                        String lpAppName,
                        String lpKeyName,
                        String lpDefault,
                        System.Text.StringBuilder lpReturnedString,
                        UInt32 nSize,
                        String lpFileName);

        //***********************************************************
        // MEMBER VARIABLES.
        //***********************************************************

        private IPrimitiveRuntimeSite2 m_Site2 = null;
        /// <summary>
        /// m_Site carries every attribute read and write in this class; m_Site2 is the same object
        /// seen through the second site interface, is null when the site lacks it, and is used only
        /// by OkToUndeploy.
        /// </summary>
        private IPrimitiveRuntimeSite m_Site = null;

        private ElleLix.Visualization.SystemInterop.IViewEngineUtility m_VEUtil;

        /// <summary>
        /// Copied from Startup's ref arguments; platformName forms the GR.FileTransferCompleted
        /// reference name and the second element of the value written to it.
        /// </summary>
        private tagPlatformRegistrationInformation m_platformInfo;
        private tagClusterRegistrationInformation m_clusterInfo;
        private Int16 m_primitiveId;

        /// <summary>
        /// Set equal to the tag name in Startup; it keys every synchronizer call and forms the name
        /// of the semaphore that AssociatedViewIsRunning looks for.
        /// </summary>
        string m_SynchronizationMoniker;
        string m_DestinationFolder;
        /// <summary>
        /// Set by SetHandler on a true write to attribute 105 and cleared by Execute only after the
        /// share was found and a sync was started, so a missing share leaves the request pending
        /// and it is retried on later calls.
        /// </summary>
        bool m_FileSyncNeeded;
        /// <summary>
        /// True from Startup until the first completed sync writes IdeManagedInitialDeployment=1;
        /// every later completion writes 0.
        /// </summary>
        bool m_IsInitialDeployment;
        /// <summary>
        /// Set when a sync starts and cleared once the marker file and INI keys are written, so
        /// that work runs once per completed sync even though the synchronizer keeps reporting
        /// Complete over several Execute calls.
        /// </summary>
        bool m_FsmFileIsOld;
        string m_GRSharePath;
        string m_Tagname;
        /// <summary>
        /// Starts one day in the past so the first share check in Execute passes the 10-second
        /// throttle at once.
        /// </summary>
        DateTime m_LastTimeShareChecked = DateTime.Now - TimeSpan.FromDays(1);

        /// <summary>
        /// Created with the instance, so synchronizer calls work even before Startup, though they
        /// then use a null moniker.
        /// </summary>
        ISyncFolder m_FolderSynchronizer = new ElleLix.Visualization.Synchronization.FolderSyncMgr();

        private IMxSystemConnection m_mxConnection;
        /// <summary>
        /// Obtained by SystemRegisterReference in Startup, released in Shutdown, and matched
        /// against hRef in OnSetAttributeResult.
        /// </summary>
        Int32 m_GRFileTransferCompletedHandle;

        private ISecurityChecker m_securityChecker;

        // limiting the flags indicating the state of the Notification, Idle/InProgress/Delivered
        private enum GRNotificationState {
            /// <summary>
            /// No write to GR.FileTransferCompleted is outstanding; Execute may send one when the
            /// sync is complete.
            /// </summary>
            Idle,
            /// <summary>
            /// A write has been sent and its OnSetAttributeResult callback has not arrived; Execute
            /// sends nothing more.
            /// </summary>
            InProgress,
            /// <summary>
            /// The write succeeded; Execute sends nothing more until a new sync resets the state to
            /// Idle.
            /// </summary>
            Delivered
        }
        /// <summary>
        /// Written by Execute and by OnSetAttributeResult; together they make sure only one write
        /// to the GR reference is in flight at a time.
        /// </summary>
        private GRNotificationState m_GRNotificationState;

        /// <summary>
        /// Static, so the registry flag is read once per process and shared by every instance; the
        /// second field records that the read has happened, even if it failed.
        /// </summary>
        static bool m_isPlatFormObjectEnabled;
        static bool m_isPlatFormObjectEnabled_ValueRead;

        /// <summary>
        /// Registry subkey under HKEY_LOCAL_MACHINE that IsReadFromPlatformObjectEnabled opens
        /// read-only to find the ReadFromPlatformObject value.
        /// </summary>
        const String READ_FROM_PLATFORMOBJECT = @"SOFTWARE\ArchestrA\Framework\ClusterInformation";

        /// <summary>
        /// Sets up logging and the view engine utility COM object that Dispose releases; the custom
        /// log flag cookie feeds LogCustomMessage, and m_bLogCustom starts true so Execute logs
        /// detailed status until the first notification is delivered.
        /// </summary>
        public aaInTouchViewAppRuntime()
        {
            Logger.LogSetIdentityName("InTouchViewAppRuntimePrimitive");
            Logger.LogTrace("InTouchViewAppRuntime Contructor");
            m_VEUtil = new ElleLix.Visualization.SystemInterop.ViewEngineUtilityClass();
            m_Site2 = null;
            m_Site = null;
            m_customLogCookie = Logger.LogRegisterCustomFlag("DeployStatus");
            m_bLogCustom = true;
        }

        //************************************************************
        // destructor
        //************************************************************

        ~aaInTouchViewAppRuntime()
        {
			// The finalizer only logs; Dispose calls GC.SuppressFinalize, so this warning appears
			// only for instances that were never disposed.
			Logger.LogWarning(GetType().FullName + " instance not properly disposed");
        }
        //************************************************************
        // Execute
        //************************************************************
        DateTime NextReconnectionAttemptTime = DateTime.MaxValue;
        /// <summary>
        /// Drives the work on each call: starts a requested sync, reads the sync status, publishes
        /// it to attributes 106 and 102, and on completion writes the marker file and INI keys,
        /// notifies the GR reference and drops the share connection, then runs
        /// MonitorInTouchConnection. Fields carry state between calls, so each step may finish on a
        /// later call.
        /// </summary>
        public void Execute()
        {
            // Any exception is logged here and not passed to the host; the steps after the
            // throwing line are skipped for this call and run again on the next one.
            try
            {
                if (m_FileSyncNeeded)
                {
                    Logger.LogTrace("synchronization Needed for ITViewApp");

                    ESyncOperationStatus syncOperationStatus;

                    string ErrorMessage;
                    // Status is read before starting so that a sync still running or completed
                    // from an earlier request is cancelled and the new request restarts from the
                    // beginning.
                    syncOperationStatus = m_FolderSynchronizer.GetSyncOperationStatus(m_SynchronizationMoniker, out ErrorMessage);

                    Logger.LogTrace("Execute:SyncOperationStatus - " + syncOperationStatus.ToString() + "'");
                    LogCustomMessage(String.Format("Execute:GetSyncOperationStatus when FileSync is needed: ErrorMessage = {0}", ErrorMessage));

                    //if a sync operation is not idle clear the synchronization process and start a new one
                    if (syncOperationStatus != ESyncOperationStatus.eSyncOperationStatusIdle)
                    {
                        // An empty ErrorMessage means the cancel succeeded; any other text is only
                        // logged and the new sync is still attempted.
                        m_FolderSynchronizer.CancelSyncOperation(m_SynchronizationMoniker, out ErrorMessage);
                        if (ErrorMessage != "")
                        {
                            Logger.LogWarning("CancelSyncOperation error: " + ErrorMessage);
                        }
                    }

                    // The timestamp is taken before the share check, so when the share is missing
                    // the check repeats at most every 10 seconds; for example a request at t=0
                    // with the share offline is retried at about t=10, t=20 and so on until the
                    // share appears.
                    if (DateTime.Now - m_LastTimeShareChecked >= TimeSpan.FromSeconds(10))
                    {
                        m_LastTimeShareChecked = DateTime.Now;        // prevent spinning

                        // Nothing is connected or started, and m_FileSyncNeeded stays true, unless
                        // the share path is visible from this machine.
                        if (Directory.Exists(m_GRSharePath))
                        {
                            if (!Directory.Exists(m_DestinationFolder))
                            {
                                // CreateDirectory also creates any missing parent folders of the
                                // destination.
                                Directory.CreateDirectory(m_DestinationFolder);
                            }

                            // The empty local name asks WNetAddConnection2 for a connection with
                            // no drive letter, and the null user name and password make it use the
                            // current user's credentials.
                            NetResource nr = new NetResource();
                            nr.dwType = 1;
                            nr.lpLocalName = string.Empty;
                            nr.lpRemoteName = m_GRSharePath;
                            nr.lpProvider = null;
                            string userName = null;
                            string passWord = null;

                            int res = 0;
                            // The arguments follow the Win32 order of password, then user name; a
                            // nonzero result is only logged and the sync is started anyway.
                            res = WNetWrapper.WNetAddConnection2(ref nr, passWord, userName, 1);
                            if (res == 0)
                            {
                                Logger.LogTrace("Added Connection to Share " + m_GRSharePath);
                            }
                            else
                            {
                                Logger.LogWarning(String.Format("Add Connection to Share error {0} connecting to the specified share : {1}", res, m_GRSharePath));
                            }

                            //prepare the sync operation
                            string[] exclusions = new string[] { "retentiv.x", "appchngd.fsm", "retentiv.d", "retentiv.a", "retentiv.s", "retentiv.h", "retentiv.t", "linkdefs.ini", "tbox.ini", "wm.ini", "itocx.cfg", "bk", "wvw", "lgh", "idx", "log", "lok", "fsm", "wbk", "cbk", "dbk", "gbk", "nbk", "SSD_", "MappingTable.aaBak" };
                            // The synchronizer copies from the share into the destination folder
                            // under this moniker, leaving out entries that match the exclusions;
                            // appchngd.fsm is on that list, and this class writes that file itself
                            // after each completed sync.
                            m_FolderSynchronizer.StartSyncOperation(m_SynchronizationMoniker, m_GRSharePath, m_DestinationFolder, exclusions, out ErrorMessage);
                            Logger.LogTrace("StartSyncOperation started");

                            // Resetting to Idle lets the completion of this new sync be reported
                            // even if the previous one had already reached Delivered.
                            m_GRNotificationState = GRNotificationState.Idle;

                            m_FsmFileIsOld = true;
                            // Cleared last, so if StartSyncOperation throws, the request stays
                            // pending and Execute tries again after the throttle interval.
                            m_FileSyncNeeded = false;
                        }
                    }
                }

                //Check for status regardless
                ESyncOperationStatus syncStatus;

                string sErrorMessage;
                // Read on every call, whether or not a sync was started above, so the published
                // attributes follow the synchronizer's own state.
                syncStatus = m_FolderSynchronizer.GetSyncOperationStatus(m_SynchronizationMoniker, out sErrorMessage);

                if( m_bLogCustom )
                {
                    LogCustomMessage(System.String.Format("Execute:GetSyncOperationStatus: ErrorMessage = {0}, SyncOperationStatus = {1}", sErrorMessage, syncStatus.ToString()));
                }

                //Write ErrorMessage to Attribute
                SetAttribute(106, sErrorMessage);

                // Complete counts as non-idle here, so attribute 102 stays true for as long as the
                // synchronizer reports Complete.
                bool boolSyncStatus = (ESyncOperationStatus.eSyncOperationStatusIdle != syncStatus);

                // Write SyncStatus to platform
                SetAttribute(102, boolSyncStatus);

                if (boolSyncStatus)
                {
                    Logger.LogTrace("SyncOperationStatus: " + syncStatus.ToString());
                }

                // Only the Complete status runs the finishing steps below; every other status just
                // publishes the attributes.
                bool fileTransfferCompleted = (syncStatus == ESyncOperationStatus.eSyncOperationStatusComplete);

                if (m_bLogCustom)
                {
                    LogCustomMessage(String.Format("Execute:Preparing for setting FileTransferCompleted to GR: TransferCompleted = {0}, GR Notification State = {1}", fileTransfferCompleted.ToString(), m_GRNotificationState.ToString()));

                    // m_bLogCustom is set true only in the constructor, so once a delivery has
                    // been logged the detailed status messages stop for the rest of this
                    // instance's life.
                    if (m_GRNotificationState == GRNotificationState.Delivered)
                    {
                        m_bLogCustom = false;
                    }
                }

                //Write FileTransferCompleted to GR Section of platform
                if (fileTransfferCompleted)
                {
                    //Write .fsm file.
                    if (m_FsmFileIsOld)
                    {
                        // Deleting and then creating leaves an empty appchngd.fsm with a fresh
                        // timestamp; the using block disposes the returned writer at once so the
                        // file is not left open.
                        if (File.Exists(m_DestinationFolder + @"\appchngd.fsm"))
                        {
                            File.Delete(m_DestinationFolder + @"\appchngd.fsm");
                        }

                        using (File.CreateText(m_DestinationFolder + @"\appchngd.fsm"))
                        {
                        }


                        // Mark the app as being managed by the IDE via INTOUCH.INI
                        WritePrivateProfileString("InTouch",
                                                  "IdeManagedApp",
                                                  "2",    //signal both real time and viewer
                                                  m_DestinationFolder + @"\" + "INTOUCH.INI");

                        // Declare the path to be the destination folder.
                        WritePrivateProfileString("InTouch",
                                                  "IdeManagedAppMasterPath",
                                                  m_DestinationFolder,
                                                  m_DestinationFolder + @"\" + "INTOUCH.INI");

                        // Writes 1 only for the first completed sync after Startup and 0 for every
                        // later one.
                        WritePrivateProfileString("InTouch",
                                                  "IdeManagedInitialDeployment",
                                                  m_IsInitialDeployment ? "1" : "0",
                                                  m_DestinationFolder + @"\" + "INTOUCH.INI");
                        m_IsInitialDeployment = false;

                        // Clearing the flag keeps the file and INI writes from repeating while the
                        // status stays Complete over later calls.
                        m_FsmFileIsOld = false;
                    }

                    //Write GR.FileTransferCompleted
                    //we can not write GR.FileTransferCompleted unless the previous call is completed.
                    switch (m_GRNotificationState)
                    {
                        // The value is an array whose element 1 is the tag name and element 2 is
                        // the platform name, sent to the GR.FileTransferCompleted reference
                        // registered in Startup.
                        case GRNotificationState.Idle:
                            IMxValue  mxValue = new MxValueClass();
                            IMxValue  mxElementValue = new MxValueClass();
                            mxElementValue.PutString(m_Tagname);
                            mxValue.PutElement(1, mxElementValue);
                            mxElementValue.PutString(m_platformInfo.platformName);
                            mxValue.PutElement(2, mxElementValue);

                            Logger.LogInfo("Writing to GR.FileTransferCompleted");

                            // The state moves to InProgress before the call, so a result callback
                            // that arrives during SystemSetAttribute is not overwritten; passing
                            // this makes OnSetAttributeResult receive that result.
                            m_GRNotificationState = GRNotificationState.InProgress;
                            m_mxConnection.SystemSetAttribute(m_GRFileTransferCompletedHandle, mxValue, this);
                            break;
                        // While a write is outstanding or already delivered, nothing is sent, so
                        // at most one write is in flight.
                        case GRNotificationState.InProgress:
                            break;
                        case GRNotificationState.Delivered:
                            break;
                    }

                    // This disconnect runs on every call while the status is Complete, not only
                    // once, which is why the not-connected result is treated as normal below.
                    int res = 0;
                    NetResource nr2 = new NetResource();
                    string machineName = System.Environment.MachineName;
                    nr2.dwType = 1;
                    nr2.lpLocalName = string.Empty;
                    nr2.lpRemoteName = m_GRSharePath;
                    nr2.lpProvider = null;

                    Logger.LogTrace("RemoveShare for share" + m_GRSharePath);

                    // fForce is false, so Windows does not close the connection while files on it
                    // are still open and returns an error code instead, which is only traced.
                    res = WNetWrapper.WNetCancelConnection2(nr2.lpRemoteName, 1, false);
                    switch (res)
                    {
                        case 0:  // NO_ERROR
                            break;
                        case 2250:
                            // ERROR_NOT_CONNECTED: the connection does not exist.
                            break;
                        default:
                            Logger.LogTrace("Cancel Connection error " + res + " disconnecting to the specified resource : " + nr2.lpRemoteName);
                            break;
                    }
                }
                // Runs on every call, including calls with no sync activity.
                MonitorInTouchConnection();
            }
            catch (Exception e)
            {
             // Only the message and stack trace are logged; Execute still returns normally.
             ArchestrA.Diagnostics.Logger.LogError(e.Message);
             ArchestrA.Diagnostics.Logger.LogError(e.StackTrace);
            }
        }

        /// <summary>
        /// Watches the viewer through AssociatedViewIsRunning and, while it runs and no undeploy is
        /// pending, writes true to proxy attribute 108 at most every 5 seconds, with the first
        /// write 2 seconds after the viewer appears. Trace: the viewer appears at t=0, so Next=t+2;
        /// at t=1 nothing happens; at t=2 the write is made and Next=7; the next write is at t=7.
        /// DateTime.MaxValue in NextReconnectionAttemptTime means no attempt is scheduled.
        /// </summary>
        private void MonitorInTouchConnection()
        {
            // check for pending undeploy notify
            // don't connect during undeploy setup
            bool pendingUndeployNotify = (Int32)GetProxyAttribute(104) == 2; // InProgress

            // Read once, so the same value drives the decision below and is stored in
            // LastViewIsRunning at the end.
            bool CurrentViewIsRunning = AssociatedViewIsRunning;           

            if (!CurrentViewIsRunning)
            {
                // Clearing the target means the next appearance of the viewer starts again with
                // the 2-second settle delay.
                NextReconnectionAttemptTime = DateTime.MaxValue;            // start again when view restarts
            }
            else if (pendingUndeployNotify)
            {
                // While an undeploy notification is pending, no reconnect is requested, because
                // OkToUndeploy is deciding whether the view is in use.
                NextReconnectionAttemptTime = DateTime.MaxValue;
            }
            else
            {
                TimeSpan retryInterval = TimeSpan.FromSeconds(5);
                TimeSpan DelayToLetViewStabilize = TimeSpan.FromSeconds(2);

                // On the first tick after the viewer appears, the attempt is pushed 2 seconds out
                // so the view can settle; on later ticks a cleared target is reset to now, otherwise
                // the scheduled retry time is kept.
                if (!LastViewIsRunning)                             // when view first starts
                {
                    NextReconnectionAttemptTime = DateTime.UtcNow + DelayToLetViewStabilize;     // wait for view to stabilize
                }
                else if (NextReconnectionAttemptTime == DateTime.MaxValue)
                {
                    // Reached when the viewer was already running but no attempt was scheduled,
                    // for example after a pending undeploy ended; the attempt is then made on this
                    // same call.
                    NextReconnectionAttemptTime = DateTime.UtcNow;
                }

                // The second test catches the clock moving backwards: if Next=now+5 and the clock
                // jumps back 10 seconds, the gap becomes 15 seconds, which is over the 5-second
                // interval, so the attempt fires and the schedule resets instead of stalling.
                if (DateTime.UtcNow >= NextReconnectionAttemptTime 
                    || (NextReconnectionAttemptTime != DateTime.MaxValue && NextReconnectionAttemptTime - DateTime.UtcNow > retryInterval) // stop spinning thread if clock went backwards.
                    )
                {
                    Logger.LogTrace("Attempting to automatically reconnect to View");
                    // Each write of true to proxy attribute 108 is one reconnection request, and
                    // the next is scheduled a full retry interval later.
                    SetProxyAttribute(108, true);
                    NextReconnectionAttemptTime = DateTime.UtcNow + retryInterval;
                }
            }
            // Saved for the next call, so a change from not running to running is seen as the
            // viewer first starting.
            LastViewIsRunning = CurrentViewIsRunning;
        }
        #region IPrimitiveRuntime Members
        //************************************************************
        // Intialize
        //************************************************************

        public void Initialize(Int16 primitiveId, IPrimitiveRuntimeSite pSite)
        {
            try
            {
                Logger.LogTrace("Enter Initialize()");
                // Initialize must run before Startup and Execute, because every attribute helper
                // reads m_Site, and GetAttributeString quietly returns an empty string while the
                // site is missing.
                m_primitiveId = primitiveId;

                // The as-cast leaves m_Site2 null when the site does not implement the second
                // interface; OkToUndeploy then fails inside its own catch.
                m_Site2 = pSite as IPrimitiveRuntimeSite2;

                m_Site = pSite;
            }
            catch (System.Exception e)
            {
            ArchestrA.Diagnostics.Logger.LogError(e.Message);
            }
            Logger.LogTrace("Exit Initialize");
        }

        //************************************************************
        // Startup
        //************************************************************

        /// <summary>
        /// Called by the platform once after Initialize with its services and registration. The
        /// object's tag name (common attribute 106) names the synchronization and the application
        /// folder under the root path; the application is copied there from the share that
        /// attribute 101 names, and the folder is listed in applist.ini.
        /// </summary>
        public void Startup(IMxSystemConnection pMxConnection,
                            ISecurityChecker pSecurityChecker,
                            ref tagPlatformRegistrationInformation pPlatformInfo,
                            ref tagClusterRegistrationInformation pClusterInfo)
        {
            try
            {
                Logger.LogTrace("Enter Startup()");
                m_mxConnection = pMxConnection;
                m_securityChecker = pSecurityChecker;
                m_platformInfo = pPlatformInfo;
                m_clusterInfo = pClusterInfo;

                // The tag name comes from common primitive 2; GetAttributeString returns an empty
                // string on failure, which would give an empty moniker and make the destination
                // folder equal to RootPath itself.
                m_Tagname = GetAttributeString(106, true);
                m_SynchronizationMoniker = m_Tagname;
                m_GRSharePath = GetAttributeString(101, false);
                // Path.Combine joins the registry root path and the tag name, for example root
                // "D:\Root" and tag "View1" give "D:\Root\View1"; if the root is empty, the result
                // is just the relative tag name.
                m_DestinationFolder = Path.Combine(RootPath, m_Tagname);
                m_IsInitialDeployment = true;

                // The reference name is the platform name followed by ".GR.FileTransferCompleted";
                // the handle is needed before Execute can notify completion.
                m_GRFileTransferCompletedHandle = m_mxConnection.SystemRegisterReference(m_platformInfo.platformName + ".GR.FileTransferCompleted");

                // Must come after m_DestinationFolder is set, since the list entry is that folder;
                // if an earlier step throws, the folder is not listed and only an error is logged.
                AddFileToAppManagerList();
            }
            catch (System.Exception e)
            {
            ArchestrA.Diagnostics.Logger.LogError(e.Message);
            }
            Logger.LogTrace("Exit Startup");
        }

        //************************************************************
        // Shutdown
        //************************************************************
        public void Shutdown()
        {
            Logger.LogTrace("enter Shutdown1");
            // Not wrapped in a try, so a failure while unregistering reaches the caller; Dispose
            // does not release this handle.
            m_mxConnection.SystemUnregisterReference(m_GRFileTransferCompletedHandle);
            Logger.LogTrace("exit Shutdown1");
        }
        #endregion


        //************************************************************
        // SetHandler
        //************************************************************
        public void SetHandler(ref AttributeHandle pHandle,
                               ref SetInfo pInfo,
                                    IMxValue pMxValue,
                               ref MxStatus pStatus)
        {
            // The host calls this when an attribute of this primitive is written; pStatus starts
            // as success, and only the cases below change it to report a failure back to the
            // writer.
            Logger.LogTrace("enter SetHandler");
            bool bSetState = false;

            try
            {
                // Initialize this so we can catch it being set.
                pStatus.success = 1;
                pStatus.Category    = MxStatusCategory.MxCategoryDefault;
                pStatus.detail		= 0;

                Logger.LogTrace("shAttributeId = " + pHandle.shAttributeId);

                switch (pHandle.shAttributeId)
                {
                    // Undeploy request: it is acted on only for MX API calls, and the value must
                    // be a string holding a GUID security token; writes from any other context are
                    // accepted with no effect.
                    case 104:
                        Logger.LogTrace("UndeployNotify attribute set");

                        if (pInfo.callContext == ECALLCONTEXTFLAG.MX_API_CALL)
                        {
                            if (pMxValue.GetDataType() == MxDataType.MxString)
                            {
                                try
                                {
                                    // A string that is not a valid GUID throws here, and the inner
                                    // catch reports invalid data in pStatus.
                                    Guid tokenHandle = new Guid(pMxValue.GetString());
                                    string attributeName = GetAttributeString(106, true);
                                    EPERMISSION_ACCESS eAccessAllowed;

                                    // Permission is checked against the tag name read from common
                                    // attribute 106 with the configure classification; the answer
                                    // comes back in eAccessAllowed and is checked below.
                                    m_securityChecker.CheckOperationPermission(tokenHandle, attributeName, MxSecurityClassification.MxSecurityClassificationConfigure, out eAccessAllowed);

                                    // OkToUndeploy runs first and always writes its response, even
                                    // when access is denied; it returns true only when the viewer
                                    // is not running, so a running viewer keeps its files.
                                    if (OkToUndeploy(ref pStatus) && eAccessAllowed == EPERMISSION_ACCESS.PERMISSION_GRANTED)
                                    {
                                        string ErrorMessage;
                                        if (m_FolderSynchronizer.GetSyncOperationStatus(m_SynchronizationMoniker, out ErrorMessage) != ESyncOperationStatus.eSyncOperationStatusIdle)
                                        {
                                            m_FolderSynchronizer.CancelSyncOperation(m_SynchronizationMoniker, out ErrorMessage);
                                            if (ErrorMessage != "")
                                            {
                                                Logger.LogWarning("CancelSyncOperation error: " + ErrorMessage);
                                            }
                                        }

                                        // The list entry is removed before the folder is deleted,
                                        // so the app list no longer points at the folder while it
                                        // is being removed.
                                        RemoveFileFromAppManagerList();

                                        // Nuke the files.
                                        if (Directory.Exists(m_DestinationFolder))
                                        {
                                            // The delete is recursive; a file that is still in use
                                            // makes it throw, and the inner catch then reports the
                                            // invalid-data status even though the list entry is
                                            // already gone.
                                            Directory.Delete(m_DestinationFolder, true);
                                        }
                                    }
                                }
                                catch
                                {
                                    pStatus.success = 0;
                                    pStatus.Category = MxStatusCategory.MxCatInvalidDataValue;
                                    pStatus.detail = 0x3ed;
                                }
                            }
                            else
                            {
                                pStatus.success = 0;
                                pStatus.Category = MxStatusCategory.MxCatInvalidDataValue;
                                pStatus.detail = 0x3ed;
                            }

                        }
                        break;

                    // Start-synchronization request: only a boolean true from an MX API call sets
                    // the flag that Execute acts on; false leaves any pending request in place.
                    case 105:

                        LogCustomMessage("START: SetHandler on idx_StartSynchronization");

                        // Writes false to attribute 104 of primitive 2 on every write to 105,
                        // before the context and type checks.
                        SetAttributeEx(104, 2, bSetState);
                        
                        if (pInfo.callContext == ECALLCONTEXTFLAG.MX_API_CALL)
                        {
                            if (pMxValue.GetDataType() == MxDataType.MxBoolean)
                            {
                                if (pMxValue.GetBoolean())
                                {
                                    m_FileSyncNeeded = true;
                                }
                            }
                            else
                            {
                                pStatus.success = 0;
                                pStatus.Category = MxStatusCategory.MxCatInvalidDataValue;
                                pStatus.detail = 0x3ed;
                            }
                        }

                        LogCustomMessage(System.String.Format("m_FileSyncNeeded = {0}", m_FileSyncNeeded.ToString()));
                        LogCustomMessage("END: SetHandler on idx_StartSynchronization");
                        break;

                    default:
                        // not an attribute we care about.
                        break;
                }
            }
            catch (System.Exception e)
            {
             // An exception here is only logged; pStatus keeps whatever was set before it, which
             // may still be success.
             ArchestrA.Diagnostics.Logger.LogError(e.Message);
            }
            Logger.LogTrace("exit SetHandler()");
        }

        //************************************************************
        // GetSTatus
        //************************************************************
        public string GetStatusDescription(Int16 shDetailedErrorCode)
        {
            // Returns null for any detail code, so no text is supplied for the codes this class
            // puts in pStatus.
            Logger.LogTrace( "enter GetStatusDescription" );
            Logger.LogTrace("exit GetStatusDescription");
            return null;
        }

        //*****************************************************************************
        // SetScanState
        // Arguments: bool bOnScan
        // Comment:	 When the Object is Off Scan, all the input Attribute are on hold,
        //			 you should set certain status as though you are getting it from
        //			 the device
        //*****************************************************************************
        public void SetScanState(bool bOnScan)
        {
            // When we go Off-Scan, ie Disabled, then the input Attributes will not be updated
            Logger.LogTrace("enter SetScanState()");

            try
            {
                // The scan state is only traced; nothing else in this class changes with it.
                Logger.LogTrace("bOnScan = " + bOnScan);
            }
            catch (System.Exception e)
            {
             ArchestrA.Diagnostics.Logger.LogError(e.Message);
            }
            Logger.LogTrace("exit SetScanState");
        }


        #region IDisposable Members

        public void Dispose()
        {
			Logger.LogTrace("InTouchViewAppRuntime: enter dispose");
			

			try
            {
				// Marshal.ReleaseComObject returns the remaining count on the runtime wrapper, so
				// each loop runs until that count reaches zero and the underlying COM object is
				// let go however many times it was marshalled; the fields are then nulled so a
				// second Dispose skips them.
				if (m_VEUtil != null)
				{
				    Logger.LogTrace("InTouchViewAppRuntime: disposing m_VEUtil");

					while(Marshal.ReleaseComObject(m_VEUtil)>0);
					m_VEUtil = null;
				}
				if (m_Site2 != null)
				{
				    Logger.LogTrace("InTouchViewAppRuntime: disposing m_Site2");
					while(Marshal.ReleaseComObject(m_Site2)>0);
					m_Site2 = null;
				}
				if (m_Site != null)
				{
				    Logger.LogTrace("InTouchViewAppRuntime: disposing m_Site");
					while(Marshal.ReleaseComObject(m_Site)>0);
					m_Site = null;
				}
			}
			catch (Exception oException)
			{
				Logger.LogError(String.Format("Error: '{0}' failed for the following reason: '{1}'",
												GetType().FullName, 
												oException.ToString()));
			}
			// Suppressing finalization stops the finalizer's not-disposed warning for this
			// properly disposed instance.
			GC.SuppressFinalize(this);
			Logger.LogTrace("InTouchViewAppRuntime: Exit Dispose");
        }
		#endregion

		#region IPrimitiveDeployment2 Members

        //****************************************
        // This is called when IDE delivers all 
        // files to the runtime machine
        //****************************************
        public void GetPrimitiveInfo2(out string pFilename, out string pResourceName)
        {
            // Reports the path of this assembly and the name of the resource embedded in it, so
            // the host can find the primitive's deployment data.
            Logger.LogTrace("enter GetPrimitiveInfo2");
                    
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            pFilename = myAssembly.Location;
            pResourceName = "InTouchViewAppRuntimeServer.Resource1.resources";

            Logger.LogTrace( myAssembly.Location );
            Logger.LogTrace( pResourceName );

            Logger.LogTrace("exit GetPrimitiveInfo2");
        }


		#endregion

        /// <summary>
        /// applist.ini holds an AppCount value and keys App00000 up to App{AppCount-1}; the folder
        /// is added only if no entry matches it, compared case-insensitively by upper-casing.
        /// Example: AppCount=2 with no match writes AppCount=3 and App00002=destination.
        /// </summary>
        private void AddFileToAppManagerList()
        {
            string AppListPath = aaInTouchViewAppRuntime.AppListPath();
            Int32 AppsInList = NumberOfManagedAppsInList();
            bool bAddToList = true;

            for (Int32 index = 0; index < AppsInList; index++)
            {
                string myAppString = ManagedAppPath(AppListPath, index);
                if (myAppString.ToUpper() == m_DestinationFolder.ToUpper())
                {
                    bAddToList = false;
                    break;
                }
            }

            if (bAddToList)
            {
                WritePrivateProfileString("InTouch",
                                          "AppCount",
                                          Convert.ToString(AppsInList + 1),
                                          AppListPath);

                WritePrivateProfileString("InTouch",
                                          String.Format("App{0:D5}", AppsInList),
                                          m_DestinationFolder,
                                          AppListPath);
            }
        }
        /// <summary>
        /// Formats the key with five digits, so index 7 reads App00007; a missing key gives an
        /// empty string, and values of 1000 characters or more are cut to the buffer.
        /// </summary>
        private static string ManagedAppPath(string AppListIniPath, Int32 index)
        {
            System.Text.StringBuilder defaultReturn = new System.Text.StringBuilder(1000);

            GetPrivateProfileString("InTouch",
                                     String.Format("App{0:D5}", index),
                                     "",
                                     defaultReturn,
                                     1000,
                                     AppListIniPath);

            return defaultReturn.ToString();
        }

        /// <summary>
        /// A missing file or key returns the default "0"; a non-numeric value makes Convert.ToInt32
        /// throw FormatException, which reaches the caller's catch.
        /// </summary>
        private static Int32 NumberOfManagedAppsInList()
        {
            System.Text.StringBuilder defaultReturn = new System.Text.StringBuilder(100);

            GetPrivateProfileString("InTouch",
                                     "AppCount",
                                     "0",
                                     defaultReturn,
                                     100,
                                     aaInTouchViewAppRuntime.AppListPath());

            return Convert.ToInt32(defaultReturn.ToString());
        }

        /// <summary>
        /// Points to a fixed relative path under the machine-wide application data folder.
        /// </summary>
        private static string AppListPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Wonderware\InTouch\applist.ini";
        }

        /// <summary>
        /// The result is cached in the static fields after the first call, whether or not the read
        /// worked; a missing key or a value of 0 gives false, and any other integer gives true.
        /// </summary>
        private static bool IsReadFromPlatformObjectEnabled()
        {
            if (m_isPlatFormObjectEnabled_ValueRead)
            {
                return m_isPlatFormObjectEnabled;
            }

            Microsoft.Win32.RegistryKey platformObjectRegKey = null;
            int readPlatformObjectEnabled = 0;

            try
            {
                platformObjectRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(READ_FROM_PLATFORMOBJECT, false);

                if (platformObjectRegKey != null)
                {
                    // A value that is not stored as a DWORD makes the int cast throw
                    // InvalidCastException, a SystemException, so it is logged below and read as
                    // false.
                    readPlatformObjectEnabled = (int)platformObjectRegKey.GetValue("ReadFromPlatformObject", 0);
                }
            }
            catch (System.SystemException ex)
            {
                ArchestrA.Diagnostics.Logger.LogTrace(String.Format("Reading ReadFromPlatformObject registry key failed for the following reason: '{0}'", ex.ToString()));
            }
            finally
            {
                if (platformObjectRegKey != null)
                { 
                    platformObjectRegKey.Close();
                }
            }

            m_isPlatFormObjectEnabled_ValueRead = true;
            m_isPlatFormObjectEnabled = readPlatformObjectEnabled == 0 ? false : true;

  
            return m_isPlatFormObjectEnabled;
        }

        /// <summary>
        /// Rebuilds the list without the destination folder and with no gaps. Example: App00000=A,
        /// App00001=B, App00002=C with B as the destination clears all three keys, then writes
        /// App00000=A, App00001=C and AppCount=2; every duplicate of the destination is dropped.
        /// </summary>
        private void RemoveFileFromAppManagerList()
        {
            string AppListPath = aaInTouchViewAppRuntime.AppListPath();
            Int32 AppsInList = NumberOfManagedAppsInList();
            string[] newApps = new string[AppsInList];
            Int32 newAppCount = 0;

            for (Int32 index = 0; index < AppsInList; index++)
            {
                string myAppString = ManagedAppPath(AppListPath, index);
                if (myAppString.ToUpper() != m_DestinationFolder.ToUpper())
                {
                    newApps[newAppCount++] = myAppString;
                }
            }

            // The surviving entries are held in newApps before this clears the file, because the
            // clear rereads AppCount and deletes every old key.
            RemoveAllFilesFromAppManagerList();

            for (Int32 index = 0; index < newAppCount; index++)
            {
                // Entries are renumbered from zero so the keys stay contiguous with the new
                // AppCount.
                WritePrivateProfileString("InTouch", String.Format("App{0:D5}", index), newApps[index], AppListPath);
            }

            WritePrivateProfileString("InTouch", "AppCount", newAppCount.ToString(), AppListPath);
        }

        /// <summary>
        /// Passing null as the value makes WritePrivateProfileString delete each App key; AppCount
        /// is then reset to 0.
        /// </summary>
        private void RemoveAllFilesFromAppManagerList()
        {
            string AppListPath = aaInTouchViewAppRuntime.AppListPath();
            Int32 AppsInList = NumberOfManagedAppsInList();

            for (Int32 index = 0; index < AppsInList; index++)
            {
                WritePrivateProfileString("InTouch",
                                          String.Format("App{0:D5}", index),
                                          null,
                                          AppListPath);
            }

            WritePrivateProfileString("InTouch", "AppCount", "0", AppListPath);
        }

        /// <summary> 
        /// Get the String  representation of the root path of the common files
        /// </summary>
        private string RootPath
        {
            // Reads RootPath from the framework key under HKEY_LOCAL_MACHINE, opened with write
            // access; when the key is absent, the empty string is returned.
            get
            {
                string pathStr = "";
                Microsoft.Win32.RegistryKey archestrakey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Archestra\Framework", true);

                if (archestrakey != null)
                {
                    pathStr = archestrakey.GetValue("RootPath").ToString();
                    archestrakey.Close();
                }
                return pathStr;
            }
        }

        /// <summary>
        /// Reports through the site's system set-out value whether the viewer is in use, and
        /// returns true when it is not running. On any error it marks pStatus as an operation error
        /// and still returns true.
        /// </summary>
        bool OkToUndeploy(ref MxStatus pStatus)
        {
            Logger.LogTrace("OkToUndeploy called");

            try
            {
                bool iAmRunning = AssociatedViewIsRunning;
                Logger.LogTrace("AssociatedViewIsRunning = " + iAmRunning.ToString());

                // A null m_Site2 or a site without the internal interface makes this step fail,
                // and the catch below handles it.
                IInternalPrimitiveRuntimeSite iIPRS = (IInternalPrimitiveRuntimeSite)m_Site2;
                IMxValue mxValue = iIPRS.GetSystemSetOutMxValue();
                Logger.LogTrace("GetSystemSetOutMxValue succeeded");
                                
                byte[] ByteValue = null;
                System.IO.MemoryStream olemem = new System.IO.MemoryStream();
                using (System.IO.BinaryWriter stm = new System.IO.BinaryWriter(olemem))
                {
                    if (olemem != null && stm != null)
                    {
                        ViewAppUndeployResponseType ResponseType =
                            iAmRunning ? ViewAppUndeployResponseType.CheckInUse : ViewAppUndeployResponseType.ShutdownView;

                        // The buffer is a 4-byte little-endian Int32 response type followed by the
                        // empty string, which BinaryWriter writes as a single zero length byte,
                        // giving 5 bytes in all.
                        stm.Write((Int32)ResponseType);
                        stm.Write("");
                    }

                    ByteValue = olemem.ToArray();
                    // The bytes are stored in the set-out value as a custom structure tagged 255
                    // for the undeploy caller to read.
                    mxValue.PutCustomStructVB(255, ref ByteValue);
                    olemem.SetLength(0);
                    olemem.Close();
                    olemem = null;
                    stm.Close();

                    return (!iAmRunning);
                }
            }
            catch (System.Exception e)
            {
				Logger.LogError(e.Source + ": " + e.Message);
                pStatus.success = 0;
                pStatus.Category = MxStatusCategory.MxCatOperationError;
                pStatus.detail = 0x3f1;
                return true;
            }
        }

        /// <summary>
        /// Holds the viewer state from the previous MonitorInTouchConnection call; it starts false,
        /// so a viewer already running at the first call is handled as just started.
        /// </summary>
        bool LastViewIsRunning;

        /// <summary>
        /// Tests for a named global semaphore built from the lowercased moniker, for example
        /// moniker "View1" gives "Global\Viewer:view1"; before Startup the moniker is null and this
        /// throws.
        /// </summary>
        bool AssociatedViewIsRunning
        {
            get
            {
                return ProcessSemaphore.Exists(@"Global\Viewer:" + m_SynchronizationMoniker.ToLower());
            }
        }

        /// <summary>
        /// Write a value to the platform.
        /// </summary>
        /// <param name="AttributeID">Attribute ID relative to the runtime primitive</param>
        /// <param name="newValue">bool, int, float, string.  Must correspond to attribute's declared quality.</param>
        private void SetAttribute(Int16 AttributeID,
                                       object newValue)
        {
			// Writes to primitive 100 and accepts only boxed int, float, bool or string values,
			// checked by exact type, so a short or double is rejected; a null value reaches the
			// else branch and throws on GetType. Attribute 106 here belongs to primitive 100, not
			// to the common primitive that holds the tag name.
			MxValue fromValue = new MxValueClass();
            AttributeHandle attrHandle = new AttributeHandle();
            attrHandle.shAttributeId = AttributeID;
            attrHandle.shPrimitiveId = 100; // our supplementary attributes are at the beginning of the attribute list.
            attrHandle.shPropertyId  = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
            attrHandle.shIndex1 = -1;

            if (newValue is int)
            {
                fromValue.PutInteger((int)newValue);
            }
            else if (newValue is float)
            {
                fromValue.PutFloat((float)newValue);
            }
            else if (newValue is bool)
            {
                fromValue.PutBoolean((bool)newValue);
            }
            else if (newValue is string)
            {
                fromValue.PutString((string)newValue);
            }
            else
            {
                throw new Exception( "Unsupported type passed to InTouchViewAppRuntime.SetAttribute(): "
                                        + newValue.GetType().ToString() );
            }
            m_Site.SetAttribute(ref attrHandle, fromValue);
        }

        private void SetAttributeEx(Int16 AttributeID,
                                    Int16 PrimitiveId,
                                    object newValue)
        {
            // Same conversion rules as SetAttribute, but the caller picks the primitive; it is
            // used for proxy primitive 101 and for primitive 2.
            Logger.LogEntryExit("enter SetAttributeEx");
            MxValue fromValue = new MxValueClass();
            AttributeHandle attrHandle = new AttributeHandle();
            attrHandle.shAttributeId = AttributeID;
            attrHandle.shPrimitiveId = PrimitiveId;
            attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
            attrHandle.shIndex1 = -1;

            if (newValue is int)
            {
                fromValue.PutInteger((int)newValue);
            }
            else if (newValue is float)
            {
                fromValue.PutFloat((float)newValue);
            }
            else if (newValue is bool)
            {
                fromValue.PutBoolean((bool)newValue);
            }
            else if (newValue is string)
            {
                fromValue.PutString((string)newValue);
            }
            else
            {
                throw new Exception("Unsupported type passed to InTouchViewAppRuntime.SetAttribute(): "
                                        + newValue.GetType().ToString());
            }
            m_Site.SetAttribute(ref attrHandle, fromValue);
            Logger.LogEntryExit("exit SetAttributeEx");
        }

        /// <summary>
        /// Set true only in the constructor and cleared by Execute after a delivery is logged; it
        /// gates the detailed status messages.
        /// </summary>
        bool m_bLogCustom;
        /// <summary>
        /// Cookie from LogRegisterCustomFlag in the constructor, passed to every LogCustom call.
        /// </summary>
        int m_customLogCookie;

        /// <summary>
        /// Read a value from the platform.
        /// </summary>
        /// <param name="AttributeID">Attribute Id relative to the runtime primitive</param>
        private object GetAttribute(Int16 AttributeID)
        {
			// Reads from primitive 100 and unboxes by the returned MxDataType; any type other than
			// integer, float, boolean or string throws.
			MxValue returnVal = new MxValueClass();
            AttributeHandle attrHandle = new AttributeHandle();
            attrHandle.shAttributeId = AttributeID;
            attrHandle.shPrimitiveId = 100; // our supplementary attributes are at the beginning of the attribute list.
            attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
            attrHandle.shIndex1 = -1;

            m_Site.GetAttribute(ref attrHandle, returnVal);

            switch (returnVal.GetDataType())
            {
                case MxDataType.MxInteger: return returnVal.GetInteger();
                case MxDataType.MxFloat: return returnVal.GetFloat();
                case MxDataType.MxBoolean: return returnVal.GetBoolean();
                case MxDataType.MxString: return returnVal.GetString();
				default:
                    throw new Exception("Unsupported type passed to InTouchViewAppRuntime.SetAttribute(): " 
                                        + returnVal.GetType().ToString());
            }
        }

		/// <summary>
		/// Like GetAttribute but reads from the proxy primitive, and a qualified enum comes back as
		/// an integer, which is what MonitorInTouchConnection relies on when it unboxes attribute
		/// 104 to Int32.
		/// </summary>
		private object GetProxyAttribute(Int16 AttributeID)
		{
			MxValue returnVal = new MxValueClass();
			AttributeHandle attrHandle = new AttributeHandle();
			attrHandle.shAttributeId = AttributeID;
			attrHandle.shPrimitiveId = ProxyPrimitiveID;
			attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
			attrHandle.shIndex1 = -1;

			m_Site.GetAttribute(ref attrHandle, returnVal);

			switch (returnVal.GetDataType())
			{
				case MxDataType.MxInteger:
				case MxDataType.MxQualifiedEnum:
					return returnVal.GetInteger();
				case MxDataType.MxFloat: return returnVal.GetFloat();
				case MxDataType.MxBoolean: return returnVal.GetBoolean();
				case MxDataType.MxString: return returnVal.GetString();
				default:
					throw new Exception("Unsupported type passed to InTouchViewAppRuntime.SetAttribute(): "
										+ returnVal.GetType().ToString());
			}
		}

		/// <summary>
		/// Primitive id used by GetProxyAttribute and SetProxyAttribute for the proxy's attributes.
		/// </summary>
		const int ProxyPrimitiveID = 101;

		/// <summary>
		/// Forwards to SetAttributeEx with the proxy primitive id, so the same type rules apply.
		/// </summary>
		void SetProxyAttribute(Int16 AttributeID,
									object newValue)
		{
			SetAttributeEx(AttributeID, ProxyPrimitiveID, newValue);
		}

        /// <summary>
        /// Reads a string attribute that is declared in the InTouchViewApp object.
        /// If the attribute is less than 33 characters long, you can read it using
        /// this function.  TraceFlags is 32 characters long, so it should be the longest
        /// 
        /// </summary>
        /// <param name="AttributeID"></param>
        /// <returns></returns>
        private string GetAttributeString(Int16 AttributeID,
                                          bool  bCommonAttribute)
        {
            // On any failure the error is logged and the empty string is returned, so callers
            // cannot tell a failed read from an empty value; common attributes live on primitive 2
            // and this object's own on primitive 100.
            string sReturnVal = string.Empty;

            try
            {
				MxValue returnVal = new MxValueClass();

                AttributeHandle attrHandle = new AttributeHandle();
                attrHandle.shAttributeId = AttributeID;
                
                if (bCommonAttribute)
                {
                    attrHandle.shPrimitiveId = 2;
                }
                else
                {
                    attrHandle.shPrimitiveId = 100; // our supplementary attributes are at the beginning of the attribute list.
                }

                attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
                attrHandle.shIndex1 = -1;

                m_Site.GetAttribute(ref attrHandle, returnVal);
                sReturnVal = returnVal.GetString();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(returnVal);
            }
            catch (System.Exception e)
            {
                Logger.LogError("GetAttributeString failed on attributeID " + AttributeID + ": " + e.ToString());
            }

            return sReturnVal;
        }


        /// <summary>
        /// Sets a string attribute that is declared in the InTouchViewApp object.
        /// </summary>
        /// <param name="AttributeID"></param>
        /// <returns></returns>
        private bool SetAttributeString(string sValue,
                                        Int16 AttributeID,
                                        bool bCommonAttribute)
        {
            // Uses the same primitive choice as GetAttributeString and returns false after
            // logging, instead of throwing, when the write fails.
            try
            {
				MxValue setValue = new MxValueClass();
                AttributeHandle attrHandle = new AttributeHandle();
                attrHandle.shAttributeId = AttributeID;

                if (bCommonAttribute)
                {
                    attrHandle.shPrimitiveId = 2;
                }
                else
                {
                    attrHandle.shPrimitiveId = 100; // our supplementary attributes are at the beginning of the attribute list.
                }

                attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
                attrHandle.shIndex1 = -1;

                setValue.PutString(sValue);
                m_Site.SetAttribute(ref attrHandle, setValue);
                return true;
            }
            catch (System.Exception e)
            {
                Logger.LogError("SetAttributeString failed on attributeID " + AttributeID + ": " + e.ToString());
            }

            return false;
        }


        private int GetAttributeInt(Int16 AttributeID,
                                    bool bCommonAttribute)
        {
            // Returns 0 after logging when the read fails, which looks the same as a stored value
            // of 0.
            int iReturnVal = 0;

            try
            {
				MxValue returnVal = new MxValueClass();
                AttributeHandle attrHandle = new AttributeHandle();
                attrHandle.shAttributeId = AttributeID;

                if (bCommonAttribute)
                {
                    attrHandle.shPrimitiveId = 2;
                }
                else
                {
                    attrHandle.shPrimitiveId = 100; // our supplementary attributes are at the beginning of the attribute list.
                }

                attrHandle.shPropertyId = 10;  // The value of PropertyId is 10 (Values) for normal attribute updates. <aarch.h>
                attrHandle.shIndex1 = -1;

                m_Site.GetAttribute(ref attrHandle, returnVal);
                iReturnVal = returnVal.GetInteger();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(returnVal);
            }
            catch (System.Exception e)
            {
                Logger.LogError("GetAttributeInt failed on attributeID " + AttributeID + ": " + e.ToString());
            }

            return iReturnVal;
        }

        private void LogCustomMessage(string CustomMessage)
        {
            // Tags every message with the custom flag registered in the constructor.
            Logger.LogCustom(m_customLogCookie, CustomMessage);
        }

        #region IMxCallback Members

        /// <summary>
        /// Data-change notifications are ignored.
        /// </summary>
        public void OnDataChange(int userData)
        {
        }

        /// <summary>
        /// Receives the result of the SystemSetAttribute call made by Execute. Failure returns the
        /// state to Idle so the write is sent again on the next Execute while the sync is still
        /// Complete; success marks it Delivered and acknowledges the completion to the
        /// synchronizer. A result for any other handle throws back to the caller.
        /// </summary>
        public void OnSetAttributeResult(int hRef, ref MxStatus pMxStatus, string pStatusDescription, IMxValue pMxValueOut)
        {
            if (hRef == m_GRFileTransferCompletedHandle)
            {
                // Idle is set first so that only a successful result moves the state on to
                // Delivered.
                m_GRNotificationState = GRNotificationState.Idle;
                if (pMxStatus.success == 0)
                {
                    Logger.LogInfo("Write to GR.FileTransferCompleted failed: Cat=" + pMxStatus.Category + " DetectedBy=" + pMxStatus.detectedBy + " Code=" + pMxStatus.detail);
                }
                else
                {
                    Logger.LogInfo("Write to GR.FileTransferCompleted was delivered successfully");
                    m_GRNotificationState = GRNotificationState.Delivered;

                    string sErrorMessage;

                    // Acknowledge to the File Sync Manager that we have received the file transfer notification.
                    ESyncErrorCode syncErrorCode;
                    // Acknowledging tells the synchronizer, under the same moniker, that the
                    // completion has been reported; a failure is only logged and the state stays
                    // Delivered.
                    syncErrorCode = m_FolderSynchronizer.AcknowledgeSyncCompletion(m_SynchronizationMoniker, out sErrorMessage);

                    if (syncErrorCode != ESyncErrorCode.eSyncErrorCodeSuccess)
                    {
                        Logger.LogWarning(sErrorMessage);
                    }
                }
            }
            else
            {
                throw new System.Exception("Unexpected MxCallback received in InTouchViewAppRuntime");
            }
        }

        #endregion
    }
}
