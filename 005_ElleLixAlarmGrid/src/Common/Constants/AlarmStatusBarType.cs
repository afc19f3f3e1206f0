namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Kind of data the status bar reports.
   /// </summary>
   public enum AlarmStatusBarType
   {
      Current,
      Historical
   }
}
