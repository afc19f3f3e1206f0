namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// Status of a sync operation: NotRunning = 0, FileTransfer = 2, Merge = 3,
   /// CompleteWithSuccess = 4. The eSyncOperationStatus* names are the ones the outside world uses.
   /// </summary>
   public enum ESyncOperationStatus
   {
      eSyncIdle = 0,
      eSyncOperationStatusIdle = eSyncIdle,
      eSyncTransferring = 2,
      eSyncMerging = 3,
      eSyncComplete = 4,
      eSyncOperationStatusComplete = eSyncComplete
   }
}
