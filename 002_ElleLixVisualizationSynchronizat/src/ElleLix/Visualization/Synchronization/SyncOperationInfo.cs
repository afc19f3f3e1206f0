namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// The state of one sync operation. It is a class because FolderSynchronizer locks on it.
   /// </summary>
   internal class SyncOperationInfo
   {
      internal ESyncOperationStatus OperationStatus;
      internal string LastError = string.Empty;
      internal ESyncOpCancelStatus OperationCancelStatus = ESyncOpCancelStatus.eSyncOpNotCancelled;

      internal SyncOperationInfo(ESyncOperationStatus eOpStatus)
      {
         OperationStatus = eOpStatus;
      }
   }
}
