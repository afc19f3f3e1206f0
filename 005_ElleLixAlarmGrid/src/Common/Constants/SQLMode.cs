namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Kind of alarm database found by the connection check.
   /// </summary>
   public enum SQLMode
   {
      Error,
      Detailed,
      Consolidated
   }
}
