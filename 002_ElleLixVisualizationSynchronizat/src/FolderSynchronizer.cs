/*
 * Copies changes from a source folder tree into a destination folder tree in the background,
 * staging copied files in a per-moniker folder under the system temp path. StartSyncOperation
 * marks the shared status as transferring and runs SynchronizeFolders on a thread-pool thread.
 * That method waits for the source to settle, has FolderDiff compute the difference, and copies
 * modified files from the source into the temp folder. Then, in the merging phase, it deletes and
 * creates destination folders, deletes destination files, copies the staged files into the
 * destination, and removes the temp folder. Status, last error and cancel state live in one
 * SyncOperationInfo object, and each read or write of them locks that object. A cancel request
 * sets a flag that the worker checks between steps and before each file or folder operation, and
 * CancelSyncOperation waits until the worker reports that it stopped.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Collections;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Threading;
using ElleLix.Diagnostics;

namespace ElleLix.Visualization.Synchronization
{
   internal class FolderSynchronizer : ISyncFolderInternal
   {
      #region Member Variables

      /// <summary>
      /// Sleep used between retries of a failed operation and, multiplied by the registry factor,
      /// between source-folder samples. Every sleep reads the field anew, so a change through
      /// RetryWaitPeriod applies to the next wait of a running operation.
      /// </summary>
      private int m_iRetryWaitPeriod = FolderSyncMgr.WAIT_PERIOD;
      private string m_strMoniker = string.Empty;
      private string m_strSrcFolderPath = string.Empty;
      private string m_strDestFolderPath = string.Empty;
      /// <summary>
      /// Staging folder, formed from Path.GetTempPath() combined with the moniker; two
      /// synchronizers with the same moniker use the same folder.
      /// </summary>
      private string m_strTempFolderPath = string.Empty;
      private string[] m_astrExcludedFiles;
      /// <summary>
      /// One FolderDiff serves every run; its lists hold the latest diff and drive all later copy
      /// and delete steps.
      /// </summary>
      private FolderDiff m_FolderDiff;

      /// <summary>
      /// Also serves as the lock object for all shared state; it is assigned only in the
      /// constructor, so every thread locks the same instance.
      /// </summary>
      private SyncOperationInfo m_SyncOperationInfo;
      #endregion

      #region Constructors

      internal FolderSynchronizer(string strMoniker, string strSrcPath, string strDestPath, string[] astrExcludedFiles)
      {
         m_strMoniker = strMoniker;
         m_strSrcFolderPath = strSrcPath.ToUpper();
         m_strDestFolderPath = strDestPath.ToUpper();
         // Upper-cased because FolderDiff matches exclusions by suffix on upper-cased file names.
         m_astrExcludedFiles = ToUpperStringArray(astrExcludedFiles);
         
         m_strTempFolderPath = Path.Combine(Path.GetTempPath(), m_strMoniker);
         
         m_SyncOperationInfo = new SyncOperationInfo(ESyncOperationStatus.eSyncIdle);
         m_FolderDiff = new FolderDiff(m_strSrcFolderPath, m_strDestFolderPath, m_astrExcludedFiles);
      }

      internal FolderSynchronizer(string strMoniker, string strSrcPath, string strDestPath, string[] astrExcludedFiles, int iRetryWaitPeriod) :
         this(strMoniker, strSrcPath, strDestPath, astrExcludedFiles)
      {
         // The chained constructor sets everything else first; only the retry period differs.
         m_iRetryWaitPeriod = iRetryWaitPeriod;
      }

      #endregion

      #region Methods
      /// <summary>
      /// This method starts the folder synchronization in the background and 
      /// returns an integer value corresponiding to the start status
      /// </summary>
      /// <param name="strErrorMessage">[out]Error message if any</param>
      /// <returns>An integer value representing the operaion status</returns>
      /// <remarks>This is one of the member methods of Folder Synchronization 
      /// interface to external world.NoError = 0,InvalidFolderPath = 1,GenericError = 2,
      /// OperationAlreadyStarted = 3</remarks>
      ESyncErrorCode ISyncFolderInternal.StartSyncOperation(out string strErrorMessage)
      {
         Logger.LogTrace("Enter ISyncFolderInternal.StartSyncOperation");
         ESyncErrorCode syncErroCd = ESyncErrorCode.eNoError;
         strErrorMessage = string.Empty;

         // A start while a run is transferring or merging is refused, and that run goes on.
         lock (m_SyncOperationInfo)
         {
            if (m_SyncOperationInfo.OperationStatus == ESyncOperationStatus.eSyncTransferring || m_SyncOperationInfo.OperationStatus == ESyncOperationStatus.eSyncMerging)
            {
               strErrorMessage = Strings.GetString("IDS_SYNCOP_ALREADY_STARTED");
               Logger.LogTrace("Exit ISyncFolderInternal.StartSyncOperation : " + strErrorMessage);
               return ESyncErrorCode.eSyncOperationAlreadyStarted;
            }
            // The status is set inside the same lock as the check, so two concurrent starts cannot
            // both pass it.
            m_SyncOperationInfo.OperationStatus = ESyncOperationStatus.eSyncTransferring;
         }

         MethodInvoker DelSynchronizeFolders;
         // The delegate itself is passed as the async state so the callback can call EndInvoke on
         // it.
         DelSynchronizeFolders = new MethodInvoker(this.SynchronizeFolders);

         // Runs SynchronizeFolders on a thread-pool thread.
         DelSynchronizeFolders.BeginInvoke(new AsyncCallback(FolderSyncCompleteCallBack), DelSynchronizeFolders);

         // Returns no error as soon as the worker is queued; progress and failures are seen
         // through GetSyncOperationStatus.
         Logger.LogTrace("Exit ISyncFolderInternal.StartSyncOperation");
         return syncErroCd;
      }

      /// <summary>
      /// This methods cancels an ongoing folder synchronization operation
      /// </summary>
      /// <param name="strErrorMessage">[out]Error message if any</param>
      /// <returns>An integer value representing the cancellation status</returns>
      /// <remarks>This is one of the member methods of Folder Synchronization 
      /// interface to external world.NoError = 0,CancellationFailed = 1,
      /// OperationNotStarted = 2</remarks>
      ESyncErrorCode ISyncFolderInternal.CancelSyncOperation(out string strErrorMessage)
      {
         Logger.LogTrace("Enter ISyncFolderInternal.CancelSyncOperation");
         ESyncErrorCode syncErroCd = ESyncErrorCode.eNoError;
         strErrorMessage = string.Empty;

         try
         {
            // The status is read once under the lock, and the switch acts on that snapshot.
            ESyncOperationStatus opStatus = this.OperationStatus;

            switch (opStatus)
            {
               case ESyncOperationStatus.eSyncTransferring:
               case ESyncOperationStatus.eSyncMerging:
               {
                  // The setter also sets FolderDiff.OperationCancelled, so a diff in progress
                  // stops at its next folder.
                  this.OperationCancelStatus = ESyncOpCancelStatus.eSyncOpCancelRequested;
                  // Polls until the worker acknowledges at one of its cancel checkpoints or the
                  // run reaches Complete. The calling thread blocks for that whole time, checking
                  // once per retry period.
                  while (OperationCancelStatus != ESyncOpCancelStatus.eSyncOpCancelComplete && OperationStatus != ESyncOperationStatus.eSyncComplete)
                  {
                     Thread.Sleep(m_iRetryWaitPeriod);
                     Logger.LogTrace("Waiting for folder synchronization cancellation");
                  }

                  // The worker returns early on cancel without removing the staging folder, so it
                  // is removed here. Both cancel state and status are then reset, so a new start
                  // is accepted.
                  DeleteTempFolder();
                  OperationCancelStatus = ESyncOpCancelStatus.eSyncOpNotCancelled;
                  OperationStatus = ESyncOperationStatus.eSyncIdle;
                  Logger.LogTrace("Folder synchronization cancelled sucessfully");
                  break;
               }
               case ESyncOperationStatus.eSyncComplete:
               {
                  //Already Over. No need to cancel
                  break;
               }
               default:
               {
                  // Idle status, including after a run that ended with an exception, is reported
                  // as not started.
                  syncErroCd = ESyncErrorCode.eSyncOperationNotStarted;
                  strErrorMessage = Strings.GetString("IDS_SYNCOP_NOT_STARTED");
                  break;
               }
            }
         }

         catch (Exception eCancelFolderSync)
         {
            // The failure text combines the message and stack trace, and it is both logged and
            // returned to the caller.
            strErrorMessage = eCancelFolderSync.Message + " : " + eCancelFolderSync.StackTrace;
            Logger.LogError(strErrorMessage);
            syncErroCd = ESyncErrorCode.eSyncOperationFailed;
         }

         Logger.LogTrace("Exit ISyncFolderInternal.CancelSyncOperation : "+strErrorMessage);
         return syncErroCd;
      }
 
      /// <summary>
      /// This method returns the status of any ongoing folder sync. operation 
      /// </summary>
      /// <param name="strErrorMessage">[out] Gets the error message in case of any error</param>
      /// <returns>An integer value representing the status of the 
      /// ongoing operation</returns>
      /// <remarks>This is one of the member methods of Folder Synchronization 
      /// interface to external world.NotRunning = 0,Calculating = 1,
      /// FileTransfer = 2,MergeInProgressMerge = 3,ComeplteWithSuccess = 4,
      /// CompleteWithError = 5</remarks>
      ESyncOperationStatus ISyncFolderInternal.GetSyncOperationStatus(out string strErrorMessage)
      {
         // Status and last error are read under one lock, so they describe the same moment.
         return this.GetSyncOperationInfo(out strErrorMessage);
      }


      /// <summary>
      /// This property gets or sets the time period after which the file 
      /// operations are retried. The operation is retried in case the source 
      /// or destination files or folders are being accessed exclusively for 
      /// some other reason.
      /// </summary>
      int ISyncFolderInternal.RetryWaitPeriod
      {
         get { return m_iRetryWaitPeriod; }
         set { m_iRetryWaitPeriod = value; }
      }


      #endregion

      #region Internal methods
      private ESyncOperationStatus GetSyncOperationInfo(out string strErrorMessage)
      {
         ESyncOperationStatus syncOpStatus = ESyncOperationStatus.eSyncIdle;

         lock (m_SyncOperationInfo)
         {
            syncOpStatus = m_SyncOperationInfo.OperationStatus;
            strErrorMessage = m_SyncOperationInfo.LastError;
         }

         return syncOpStatus;
      }

      private void SetSyncOperationInfo(ESyncOperationStatus eOpStatus, string strLastError)
      {
         lock (m_SyncOperationInfo)
         {
            m_SyncOperationInfo.OperationStatus = eOpStatus;
            // Null error text is stored as empty.
            m_SyncOperationInfo.LastError = strLastError == null ? string.Empty : strLastError;
         }
      }

      /// <summary>
      /// Runs after SynchronizeFolders returns. EndInvoke completes the asynchronous call, and
      /// anything it throws is discarded. SynchronizeFolders catches its own exceptions, so
      /// failures reach callers through the status, not through this callback.
      /// </summary>
      private void FolderSyncCompleteCallBack(IAsyncResult asyncRes)
      {
         Logger.LogTrace("Enter FolderSyncCompleteCallBack");
         if (asyncRes != null)
         {
            try
            {
               MethodInvoker DelSynchronizeFolders = (MethodInvoker)asyncRes.AsyncState;
               DelSynchronizeFolders.EndInvoke(asyncRes);
               Logger.LogTrace("EndInvoke Called");
            }
            // Adding an empty Catch to avoid message saying "EndInvoke called explicitly from async callback."
            catch
            {
            }
         }
         Logger.LogTrace("Exit FolderSyncCompleteCallBack");
      }

      /// <summary>
      /// Each cancel checkpoint returns without changing the status, leaving it transferring or
      /// merging for CancelSyncOperation to reset to idle.
      /// </summary>
      private void SynchronizeFolders()
      {
         Logger.LogTrace("Enter SynchronizeFolders");
         
         try
         {
            SetSyncOperationInfo(ESyncOperationStatus.eSyncTransferring, string.Empty);

            // lastFileCount starts at 0, so with, for example, 3 top-level files at the first
            // sample, the loop still runs once: it records 3, sleeps, and ends when the next
            // sample is 3 or fewer.
            int lastFileCount = 0;
            DirectoryInfo srcDirInfo = new DirectoryInfo(m_strSrcFolderPath);
            int nFiles = srcDirInfo.GetFiles().Length;
            int waitTime = IsReadFolderSyncWaitTime();
            // Waits until the source holds at least one top-level file and the count stops growing
            // between two samples. If the folder stays empty, this loop ends only on a cancel. With a 1000 ms
            // retry period and the default multiplier of 50, each sample is 50 s apart.
            while (nFiles == 0 || lastFileCount < nFiles)
            {
               if (OperationCancelStatus == ESyncOpCancelStatus.eSyncOpCancelRequested)
               {
                  OperationCancelStatus = ESyncOpCancelStatus.eSyncOpCancelComplete;
                  return;
               }
               lastFileCount = nFiles;
               Thread.Sleep(m_iRetryWaitPeriod * waitTime);
               nFiles = srcDirInfo.GetFiles().Length;
            }

            // Computes the diff from the settled source; this call retries internally until a pass
            // succeeds.
            this.FindDiffgram();

            if (OperationCancelStatus == ESyncOpCancelStatus.eSyncOpCancelRequested)
            {
               OperationCancelStatus = ESyncOpCancelStatus.eSyncOpCancelComplete;
               return;
            }

            // Modified files are first staged, so the merge copies from a snapshot and source
            // changes made after this point do not reach the destination in this run.
            this.CreateTempFolder();
            this.SynchronizeTempFolder();

            if (OperationCancelStatus == ESyncOpCancelStatus.eSyncOpCancelRequested)
            {
               OperationCancelStatus = ESyncOpCancelStatus.eSyncOpCancelComplete;
               return;
            }

            // Status moves to merging only now; start requests stay refused in both phases.
            SetSyncOperationInfo(ESyncOperationStatus.eSyncMerging, string.Empty);

            this.SynchronizeDestinationFolder();

            if (OperationCancelStatus == ESyncOpCancelStatus.eSyncOpCancelRequested)
            {
               OperationCancelStatus = ESyncOpCancelStatus.eSyncOpCancelComplete;
               return;
            }

            // The staging folder is removed here only on the success path; the cancel paths leave
            // it for CancelSyncOperation.
            this.DeleteTempFolder();
            // The Complete status is set only on the success path. An exception ends the operation
            // as idle, with the error message in LastError.
            SetSyncOperationInfo(ESyncOperationStatus.eSyncComplete, string.Empty);
         }
         catch(Exception eSyncFolder)
         {
            Logger.LogError("Exception caught in SynchronizeFolders method");
            Logger.LogError(eSyncFolder.Message);
            SetSyncOperationInfo(ESyncOperationStatus.eSyncIdle, eSyncFolder.Message);
         }

         Logger.LogTrace("Exit SynchronizeFolders");
      }

      /// <summary>
      /// Drops entries that Strings.IsValidString rejects and upper-cases the rest, e.g. {"a.log"}
      /// becomes {"A.LOG"}. A null array yields an empty one.
      /// </summary>
      private string[] ToUpperStringArray(string[] astr)
      {
         ArrayList al = new ArrayList();
         if (astr != null)
         {
            foreach (string str in astr)
            {
               if (Strings.IsValidString(str) == true)
               {
                  al.Add(str.ToUpper());
               }
            }
         }

         return (string[])al.ToArray(typeof(string));
      }

      /// <summary>
      /// Retries the whole diff after each exception, sleeping one retry period between attempts,
      /// until one pass completes. Meanwhile LastError holds the latest failure message, so status
      /// callers can see why. A cancel during the diff makes FolderDiff return an empty diff
      /// without an exception, which ends the loop.
      /// </summary>
      private void FindDiffgram()
      {
         bool bRetry = true;

         SetSyncOperationInfo(ESyncOperationStatus.eSyncTransferring, string.Empty);

         while (bRetry == true)
         {
            try
            {
               DirectoryInfo srcFolder = new DirectoryInfo(m_strSrcFolderPath);
               DirectoryInfo destFolder = new DirectoryInfo(m_strDestFolderPath);
               m_FolderDiff.FindDiffgram(srcFolder, destFolder);
               this.LastError = string.Empty;
               bRetry = false;
            }
            catch (Exception e)
            {
               this.LastError = e.Message;
            }

            if (bRetry == true)
            {
               Thread.Sleep(m_iRetryWaitPeriod);
            }
         }
      }

      /// <summary>
      /// A failure here is only logged; CopyFile creates each missing parent folder itself, so
      /// staging copies can still go ahead.
      /// </summary>
      private void CreateTempFolder()
      {
         try
         {
            //Create Temp folder
            //Temp folder is created in the system temp folder.
            // For Win2k3 it is %USERPROFILE%\Local Settings\Temp
            // For WinXP it is %USERPROFILE%\Local Settings\Temp
            // For Win2k it is %SYSTEMDRIVE%\Temp
            // For Vista it is %USERPROFILE%\AppData\Local\Temp
            if (Strings.IsValidString(m_strTempFolderPath) == true && Directory.Exists(m_strTempFolderPath) == false)
            {
               Directory.CreateDirectory(m_strTempFolderPath);
               Logger.LogTrace("Temporary folder created : " + m_strTempFolderPath);
            }
         }
         catch (Exception e)
         {
            Logger.LogError("Exception caught when creating temporary folder : " + m_strTempFolderPath);
            Logger.LogError(e.Message);
         }
      }

      /// <summary>
      /// Read-only is cleared on top-level files before the recursive delete. A failure is logged
      /// as a warning, and the folder stays.
      /// </summary>
      private void DeleteTempFolder()
      {
         try
         {
            //Delete the temporary folder.
            if (Strings.IsValidString(m_strTempFolderPath) == true && Directory.Exists(m_strTempFolderPath) == true)
            {
               File.SetAttributes(m_strTempFolderPath, FileAttributes.Normal);
               DirectoryInfo di = new DirectoryInfo(m_strTempFolderPath);
               foreach (FileInfo fi in di.GetFiles())
               {
                  fi.Attributes &= ~FileAttributes.ReadOnly;
               }
               Directory.Delete(m_strTempFolderPath, true);
               Logger.LogTrace("Temporary folder deleted : " + m_strTempFolderPath);
            }
         }
         catch (Exception e)
         {
            Logger.LogWarning("Exception caught when deleting temporary folder : " + m_strTempFolderPath);
            Logger.LogWarning(e.Message);
         }
      }

      /// <summary>
      /// Stages each modified file under the same relative path in the temp folder, which is the
      /// layout the later temp-to-destination copy expects.
      /// </summary>
      private void SynchronizeTempFolder()
      {
         CopyModifiedFiles(m_strSrcFolderPath, m_strTempFolderPath);
      }

      /// <summary>
      /// Folder changes come before file changes, so deleted folders are gone and created folders
      /// exist before files are deleted or copied.
      /// </summary>
      private void SynchronizeDestinationFolder()
      {
         SyncUpFolders(m_strDestFolderPath);
         SyncUpFiles(m_strTempFolderPath, m_strDestFolderPath);
      }

      /// <summary>
      /// Each step runs only while no cancel has been requested; a cancel between them skips the
      /// rest.
      /// </summary>
      private void SyncUpFolders(string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            if (this.OperationCancelStatus == ESyncOpCancelStatus.eSyncOpNotCancelled)
            {
               DeleteFolders(strDestFolderPath);
            }
            if (this.OperationCancelStatus == ESyncOpCancelStatus.eSyncOpNotCancelled)
            {
               CreateFolders(strDestFolderPath);
            }
         }
      }

      private void SyncUpFiles(string strSrcFolderPath, string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            if (this.OperationCancelStatus == ESyncOpCancelStatus.eSyncOpNotCancelled)
            {
               DeleteFiles(strDestFolderPath);
            }
            if (this.OperationCancelStatus == ESyncOpCancelStatus.eSyncOpNotCancelled)
            {
               CopyModifiedFiles(strSrcFolderPath, strDestFolderPath);
            }
         }
      }

      /// <summary>
      /// Each listed path is retried, sleeping one retry period between attempts, until it succeeds
      /// or a cancel is requested. The index advances only on success, so later paths wait behind
      /// one that keeps failing.
      /// </summary>
      private void DeleteFolders(string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            string strFolder;
            string[] astrDeletedFolders = m_FolderDiff.DeletedFolders;
            for (int i = 0; i < astrDeletedFolders.Length; )
            {
               if (this.OperationCancelStatus != ESyncOpCancelStatus.eSyncOpNotCancelled)
               {
                  break;
               }

               strFolder = astrDeletedFolders[i];

               if (DeleteFolder(Path.Combine(strDestFolderPath, strFolder)) == false)
               {
                  Thread.Sleep(m_iRetryWaitPeriod);
               }
               else
               {
                  i = i + 1;
               }
            }
         }
      }

      /// <summary>
      /// Same retry pattern as DeleteFolders, walking the sorted list so each parent folder is
      /// created before its subfolders.
      /// </summary>
      private void CreateFolders(string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            string strFolder;
            string[] astrCreatedFolders = m_FolderDiff.CreatedFolders;
            for (int i = 0; i < astrCreatedFolders.Length; )
            {
               if (this.OperationCancelStatus != ESyncOpCancelStatus.eSyncOpNotCancelled)
               {
                  break;
               }

               strFolder = astrCreatedFolders[i];
               if (CreateFolder(Path.Combine(strDestFolderPath, strFolder)) == false)
               {
                  Thread.Sleep(m_iRetryWaitPeriod);
               }
               else
               {
                  i = i + 1;
               }
            }
         }
      }

      /// <summary>
      /// The paths are relative to the destination root and are combined here with
      /// strDestFolderPath; the same retry pattern applies.
      /// </summary>
      private void DeleteFiles(string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            string strFile;
            string[] astrDeletedFiles = m_FolderDiff.DeletedFiles;
            for (int i = 0; i < astrDeletedFiles.Length; )
            {
               if (this.OperationCancelStatus != ESyncOpCancelStatus.eSyncOpNotCancelled)
               {
                  break;
               }

               strFile = astrDeletedFiles[i];
               if (DeleteFile(Path.Combine(strDestFolderPath, strFile)) == false)
               {
                  Thread.Sleep(m_iRetryWaitPeriod);
               }
               else
               {
                  i = i + 1;
               }
            }
         }
      }

      /// <summary>
      /// Used twice: source to staging, then staging to destination. Each relative path from the
      /// diff is combined with both roots, e.g. "A\B.TXT" under the source root and under the temp
      /// root.
      /// </summary>
      private void CopyModifiedFiles(string strSrcFolderPath, string strDestFolderPath)
      {
         if (m_FolderDiff != null)
         {
            string strRelativePath;
            string srcFullFileName;
            string destFullFileName;

            string[] astrModifiedFiles = m_FolderDiff.ModifiedFiles;
            for (int i = 0; i < astrModifiedFiles.Length;)
            {
               if (this.OperationCancelStatus != ESyncOpCancelStatus.eSyncOpNotCancelled)
               {
                  break;
               }

               strRelativePath = astrModifiedFiles[i];
               srcFullFileName = Path.Combine(strSrcFolderPath, strRelativePath);
               destFullFileName = Path.Combine(strDestFolderPath, strRelativePath);
               Logger.LogTrace("CopyModifiedFiles: Before copy file - Source - " + "'" + srcFullFileName + "', Destination - " + "'" + destFullFileName + "'");

               if (CopyFile(srcFullFileName, destFullFileName) == false)
               {
                  Thread.Sleep(m_iRetryWaitPeriod);
               }
               else
               {
                  Logger.LogTrace("CopyModifiedFiles: After copy file - Source - " + "'" + srcFullFileName + "', Destination - " + "'" + destFullFileName + "'");
                  i = i + 1;
               }
            }
         }
      }

      /// <summary>
      /// A missing folder counts as success, so an already removed folder does not stall the retry
      /// loop. The folder's attributes are set to normal before the delete.
      /// </summary>
      private bool DeleteFolder(string strFolderPath)
      {
         bool bRetVal = false;

         try
         {
            if (Directory.Exists(strFolderPath))
            {
               File.SetAttributes(strFolderPath, FileAttributes.Normal);
               Directory.Delete(strFolderPath, true);
            }
            this.LastError = string.Empty;
            bRetVal = true;
         }
         catch (Exception e)
         {
            this.LastError = e.Message;
         }

         return bRetVal;
      }

      /// <summary>
      /// An existing folder is deleted with all its contents and then recreated, so the result is
      /// an empty folder.
      /// </summary>
      private bool CreateFolder(string strFolderPath)
      {
         bool bRetVal = false;

         try
         {
            if (Directory.Exists(strFolderPath))
            {
               File.SetAttributes(strFolderPath, FileAttributes.Normal);
               Directory.Delete(strFolderPath, true);
            }

            Directory.CreateDirectory(strFolderPath);

            this.LastError = string.Empty;
            bRetVal = true;
         }
         catch (Exception e)
         {
            this.LastError = e.Message;
         }

         return bRetVal;
      }

      /// <summary>
      /// A missing file counts as success; attributes are reset to normal first so a read-only file
      /// can be deleted.
      /// </summary>
      private bool DeleteFile(string strFileName)
      {
         bool bRetVal = false;

         try
         {
            if (File.Exists(strFileName) == true)
            {
               File.SetAttributes(strFileName, FileAttributes.Normal);
               File.Delete(strFileName);
            }

            this.LastError = string.Empty;
            bRetVal = true;
         }
         catch (Exception e)
         {
            this.LastError = e.Message;
         }

         return bRetVal;
      }

      /// <summary>
      /// Creates the destination's parent folder when needed. An existing destination is
      /// overwritten only when FolderDiff finds that it differs in write time or attributes, and
      /// its attributes are cleared first so a read-only copy can be replaced. A missing
      /// destination is copied without overwrite. Any failure returns false and leaves the message
      /// in LastError for the caller's retry loop.
      /// </summary>
      private bool CopyFile(string strSrcFileName, string strDestFileName)
      {
         bool bRetVal = false;

         try
         {
            FileInfo fiDestFile = new FileInfo(strDestFileName);
            if (fiDestFile.Directory.Exists == false)
            {
               Directory.CreateDirectory(fiDestFile.Directory.FullName);
            }

            if (File.Exists(strDestFileName))
            {
               if (m_FolderDiff.AreFilesIdentical(strSrcFileName, strDestFileName) == false)
               {
                  File.SetAttributes(strDestFileName, FileAttributes.Normal);
                  File.Copy(strSrcFileName, strDestFileName, true);
               }
            }
            else
            {
               File.Copy(strSrcFileName, strDestFileName);
            }

            this.LastError = string.Empty;
            bRetVal = true;
         }
         catch (Exception e)
         {
            this.LastError = e.Message;
         }

         return bRetVal;
      }

      /// <summary>
      /// Gets the value of the FolderSyncWaitTime registry setting,
      /// which multiplies the retry wait period while waiting for the source folder.
      /// </summary>
      private static int IsReadFolderSyncWaitTime()
      {
         //read FolderSyncWaitTime only the first time.
         if (m_folderSyncWaitTime_ValueRead)
         {
            return m_folderSyncWaitTime;
         }
         // Read from HKEY_LOCAL_MACHINE under READ_FROM_GR on the first call and cached in static
         // fields shared by all instances; a missing key or value gives 50.
         RegistryKey objRegKeyExtSrv = null;
         //default value of folder sync wait time is 50
         int iRetryWaitTime = 50;
         try
         {
            objRegKeyExtSrv = Registry.LocalMachine.OpenSubKey(READ_FROM_GR, false);

            if (objRegKeyExtSrv != null)
            {
               // A value that is not a DWORD makes the cast throw InvalidCastException, a
               // SystemException, so the catch below keeps the default 50.
               iRetryWaitTime = (int)objRegKeyExtSrv.GetValue("FolderSyncWaitTime", 50);
            }
         }
         catch (SystemException ex)
         {
            Logger.LogTrace(String.Format("Reading FolderSyncWaitTime registry key failed for the following reason: '{0}'", ex.ToString()));
         }
         finally
         {
            if (objRegKeyExtSrv != null)
            {
               objRegKeyExtSrv.Close();
            }
         }
         m_folderSyncWaitTime_ValueRead = true;
         m_folderSyncWaitTime = iRetryWaitTime;
         return m_folderSyncWaitTime;
      }

      #endregion

      #region Properties

      private static int m_folderSyncWaitTime = 50;
      private static bool m_folderSyncWaitTime_ValueRead = false;
      private const string READ_FROM_GR = @"SOFTWARE\ElleLix\Framework\GR";

      private ESyncOperationStatus OperationStatus
      {
         get
         {
            ESyncOperationStatus eOperationStatus;

            lock (m_SyncOperationInfo)
            {
               eOperationStatus = m_SyncOperationInfo.OperationStatus;
            }

            return eOperationStatus;
         }

         set
         {
            lock (m_SyncOperationInfo)
            {
               m_SyncOperationInfo.OperationStatus = value;
            }
         }
      }

      /// <summary>
      /// Each retry loop writes this on every failure and success, so it reflects the most recent
      /// file operation.
      /// </summary>
      private string LastError
      {
         get
         {
            string strLastError;

            lock (m_SyncOperationInfo)
            {
               strLastError = m_SyncOperationInfo.LastError;
            }

            return strLastError;
         }

         set
         {
            lock (m_SyncOperationInfo)
            {
               m_SyncOperationInfo.LastError = value;
            }
         }
      }

      private ESyncOpCancelStatus OperationCancelStatus
      {
         get
         {
            ESyncOpCancelStatus eOperationCancelStatus = ESyncOpCancelStatus.eSyncOpNotCancelled;

            lock (m_SyncOperationInfo)
            {
               eOperationCancelStatus = m_SyncOperationInfo.OperationCancelStatus;
            }

            return eOperationCancelStatus;
         }

         set
         {
            lock (m_SyncOperationInfo)
            {
               m_SyncOperationInfo.OperationCancelStatus = value;
               // The FolderDiff flag is set inside the same lock, so both change together. Every
               // state other than not-cancelled, including cancel-complete, counts as cancelled
               // for the diff.
               m_FolderDiff.OperationCancelled = (value == ESyncOpCancelStatus.eSyncOpNotCancelled ? false : true);
            }
         }
      }
      #endregion
   }

}
