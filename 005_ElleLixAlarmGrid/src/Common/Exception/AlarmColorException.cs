namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// AlarmColorException: user error raised by the configuration pages and the filter parser.
   /// </summary>
   public class AlarmColorException : UserException
   {
      public AlarmColorException(string msg)
         : base(msg)
      {
      }
   }
}
