namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// How the alarm database is signed in to.
   /// </summary>
   public enum SQLServerAuthenticationMode
   {
      WindowsIntegratedMode,
      WindowsAccountMode,
      SqlServerMode
   }
}
