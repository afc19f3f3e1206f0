/*
 * Cancellation progress of a sync operation; SyncOperationInfo starts each one at
 * eSyncOpNotCancelled.
 */
namespace ElleLix.Visualization.Synchronization
{
   internal enum ESyncOpCancelStatus
   {
      eSyncOpNotCancelled = 0,
      eSyncOpCancelRequested = 1,
      eSyncOpCancelComplete = 2
   }
}
