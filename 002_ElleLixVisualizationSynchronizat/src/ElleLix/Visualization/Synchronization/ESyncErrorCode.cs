namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// Result of a sync call: NoError = 0, CancellationFailed = 1, OperationNotStarted = 2,
   /// OperationAlreadyStarted = 3.
   /// eSyncErrorCodeSuccess is the name the outside world uses for eNoError.
   /// </summary>
   public enum ESyncErrorCode
   {
      eNoError = 0,
      eSyncErrorCodeSuccess = eNoError,
      eSyncOperationFailed = 1,
      eSyncOperationNotStarted = 2,
      eSyncOperationAlreadyStarted = 3
   }
}
