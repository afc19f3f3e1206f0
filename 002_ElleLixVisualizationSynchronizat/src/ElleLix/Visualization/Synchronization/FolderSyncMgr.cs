/*
 * Routes every folder-sync request to a per-moniker synchronizer kept in a locked dictionary.
 * Start looks up the moniker's current synchronizer and its status, replaces it when it is not
 * transferring or merging, then starts whichever one is registered. Cancel and status pass
 * straight through to it, with a missing moniker read as not started or idle. Acknowledge removes
 * the entry only once its status is complete, so a later status query reads idle.
 */
using System.Collections.Generic;
using ElleLix.Diagnostics;

namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// Keeps one FolderSynchronizer per moniker. A start replaces the moniker's previous
   /// synchronizer unless that one is still running; acknowledging a completed operation drops
   /// it, so the moniker reads idle again.
   /// </summary>
   public class FolderSyncMgr : ISyncFolder
   {
      /// <summary>
      /// Default retry period of the file operations, in milliseconds.
      /// </summary>
      internal const int WAIT_PERIOD = 1000;

      /// <summary>
      /// Maps each moniker to its synchronizer; every access goes through a lock on this
      /// dictionary, and Find returns null for an unknown moniker.
      /// </summary>
      private readonly Dictionary<string, ISyncFolderInternal> m_Synchronizers = new Dictionary<string, ISyncFolderInternal>();

      public ESyncErrorCode StartSyncOperation(string strMoniker, string strSrcPath, string strDestPath, string[] astrExcludedFiles, out string strErrorMessage)
      {
         Logger.LogTrace("FolderSyncMgr.StartSyncOperation : " + strMoniker);
         ISyncFolderInternal synchronizer = Find(strMoniker);
         string strStatusError;
         ESyncOperationStatus status = synchronizer == null ? ESyncOperationStatus.eSyncIdle : synchronizer.GetSyncOperationStatus(out strStatusError);
         // A moniker whose copy is still transferring or merging keeps its synchronizer, which refuses the start.
         if (status != ESyncOperationStatus.eSyncTransferring && status != ESyncOperationStatus.eSyncMerging)
         {
            // When the status is idle or complete, a fresh synchronizer replaces the entry, so a
            // completed operation that was never acknowledged is dropped here.
            synchronizer = new FolderSynchronizer(strMoniker, strSrcPath, strDestPath, astrExcludedFiles);
            lock (m_Synchronizers)
            {
               m_Synchronizers[strMoniker] = synchronizer;
            }
         }
         // Runs outside the lock; the error code and message come from whichever synchronizer is
         // now registered.
         return synchronizer.StartSyncOperation(out strErrorMessage);
      }

      public ESyncErrorCode CancelSyncOperation(string strMoniker, out string strErrorMessage)
      {
         ISyncFolderInternal synchronizer = Find(strMoniker);
         if (synchronizer == null)
         {
            strErrorMessage = Strings.GetString("IDS_SYNCOP_NOT_STARTED");
            return ESyncErrorCode.eSyncOperationNotStarted;
         }
         return synchronizer.CancelSyncOperation(out strErrorMessage);
      }

      public ESyncOperationStatus GetSyncOperationStatus(string strMoniker, out string strErrorMessage)
      {
         ISyncFolderInternal synchronizer = Find(strMoniker);
         if (synchronizer == null)
         {
            // An unknown moniker is idle with no error, which is how StartSyncOperation treats it
            // too.
            strErrorMessage = string.Empty;
            return ESyncOperationStatus.eSyncIdle;
         }
         return synchronizer.GetSyncOperationStatus(out strErrorMessage);
      }

      public ESyncErrorCode AcknowledgeSyncCompletion(string strMoniker, out string strErrorMessage)
      {
         ISyncFolderInternal synchronizer = Find(strMoniker);
         // When the lookup fails, the status call is skipped; in both cases the message is
         // overwritten below.
         if (synchronizer == null || synchronizer.GetSyncOperationStatus(out strErrorMessage) != ESyncOperationStatus.eSyncComplete)
         {
            strErrorMessage = Strings.GetString("IDS_SYNCOP_NOT_STARTED");
            return ESyncErrorCode.eSyncOperationNotStarted;
         }
         lock (m_Synchronizers)
         {
            m_Synchronizers.Remove(strMoniker);
         }
         Logger.LogTrace("FolderSyncMgr.AcknowledgeSyncCompletion : " + strMoniker);
         return ESyncErrorCode.eNoError;
      }

      private ISyncFolderInternal Find(string strMoniker)
      {
         ISyncFolderInternal synchronizer;
         lock (m_Synchronizers)
         {
            // A null moniker makes TryGetValue throw ArgumentNullException.
            m_Synchronizers.TryGetValue(strMoniker, out synchronizer);
         }
         return synchronizer;
      }
   }
}
