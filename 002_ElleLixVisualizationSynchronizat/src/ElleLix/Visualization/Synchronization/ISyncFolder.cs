namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// Folder synchronization as the outside world uses it: each operation is named by a moniker,
   /// and a completed operation stays complete until its completion is acknowledged.
   /// </summary>
   public interface ISyncFolder
   {
      ESyncErrorCode StartSyncOperation(string strMoniker, string strSrcPath, string strDestPath, string[] astrExcludedFiles, out string strErrorMessage);

      ESyncErrorCode CancelSyncOperation(string strMoniker, out string strErrorMessage);

      ESyncOperationStatus GetSyncOperationStatus(string strMoniker, out string strErrorMessage);

      ESyncErrorCode AcknowledgeSyncCompletion(string strMoniker, out string strErrorMessage);
   }
}
