namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Keys of the values kept in the UI context.
   /// </summary>
   public enum ContextKey
   {
      ConfigInfo,
      VisibleAlarm,
      OrigialColumnList,
      LastError,
      ConnectStatus,
      IsFreeze,
      Statistics,
      LoginOperator,
      LoginOperatorName,
      LoginOperatorDomain,
      TempClientModeEntity,
      TempDefaultFilter,
      TempRuntimeBehaviorsEntity
   }
}
