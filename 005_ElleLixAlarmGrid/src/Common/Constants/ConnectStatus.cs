namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Connection state shown in the status bar.
   /// </summary>
   public enum ConnectStatus
   {
      NotConnected,
      InProgress,
      Connected
   }
}
