namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// InvalidColumnException: user error raised by the configuration pages and the filter parser.
   /// </summary>
   public class InvalidColumnException : UserException
   {
      public InvalidColumnException(string msg)
         : base(msg)
      {
      }
   }
}
