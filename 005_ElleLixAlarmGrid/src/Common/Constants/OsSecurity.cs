namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Operating-system security setting of the application.
   /// </summary>
   public enum OsSecurity
   {
      NotSecured,
      Secured
   }
}
