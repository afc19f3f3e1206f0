namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// One synchronization between a fixed source and destination, as FolderSyncMgr drives it.
   /// </summary>
   internal interface ISyncFolderInternal
   {
      ESyncErrorCode StartSyncOperation(out string strErrorMessage);

      ESyncErrorCode CancelSyncOperation(out string strErrorMessage);

      ESyncOperationStatus GetSyncOperationStatus(out string strErrorMessage);

      int RetryWaitPeriod { get; set; }
   }
}
